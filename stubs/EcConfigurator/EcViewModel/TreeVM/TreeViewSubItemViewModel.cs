// Stand-in for the EtherCAT configurator library (EcViewModel.TreeVM; not served here): written from its callers in CMIntegrator.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace EcViewModel.TreeVM
{
    /// <summary>
    /// An item of the configurator's device tree: the I/O devices root, a master device or a slave.
    /// Items added to Children get this item as their Parent.
    /// </summary>
    public class TreeViewSubItemViewModel : INotifyPropertyChanged
    {
        /// <summary>The child items.</summary>
        private readonly ChildCollection m_children;

        /// <summary>The item that holds this one.</summary>
        private TreeViewSubItemViewModel m_parent;

        /// <summary>Whether the item is selected in the tree.</summary>
        private bool m_isSelected;

        /// <summary>Whether the item is expanded in the tree.</summary>
        private bool m_isExpanded = true;

        /// <summary>
        /// Makes an item without children.
        /// </summary>
        public TreeViewSubItemViewModel()
        {
            m_children = new ChildCollection(this);
            m_children.CollectionChanged += OnChildrenChanged;
        }

        /// <summary>
        /// Raised after a property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The child items.
        /// </summary>
        public ObservableCollection<TreeViewSubItemViewModel> Children
        {
            get { return m_children; }
        }

        /// <summary>
        /// The item that holds this one (null for a root or a loose item).
        /// </summary>
        public TreeViewSubItemViewModel Parent
        {
            get { return m_parent; }
        }

        /// <summary>
        /// Text of the item in the tree.
        /// </summary>
        public virtual string DisplayName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Whether the item is selected in the tree.
        /// </summary>
        public bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                if (m_isSelected != value)
                {
                    m_isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Whether the item is expanded in the tree.
        /// </summary>
        public bool IsExpanded
        {
            get { return m_isExpanded; }
            set
            {
                if (m_isExpanded != value)
                {
                    m_isExpanded = value;
                    RaisePropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// The configurator the item belongs to (through the I/O devices root), or null for a loose item.
        /// </summary>
        public MainDialogViewModel Owner
        {
            get
            {
                TreeViewSubItemViewModel item = this;
                while (item.m_parent != null)
                {
                    item = item.m_parent;
                }
                IoDevicesViewModel root = item as IoDevicesViewModel;
                return root == null ? null : root.TreeOwner;
            }
        }

        /// <summary>
        /// Raises PropertyChanged for a property.
        /// </summary>
        /// <param name="p_propertyName">name of the property</param>
        protected void RaisePropertyChanged(string p_propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(p_propertyName));
            }
        }

        /// <summary>
        /// Marks the configuration of the tree this item sits in as changed.
        /// </summary>
        protected void MarkConfigurationChanged()
        {
            TreeViewSubItemViewModel item = this;
            while (item.m_parent != null)
            {
                item = item.m_parent;
            }
            IoDevicesViewModel root = item as IoDevicesViewModel;
            if (root != null)
            {
                root.ConfigurationChanged = true;
            }
        }

        /// <summary>
        /// Sets or clears the Parent of added and removed children and marks the configuration changed.
        /// </summary>
        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (TreeViewSubItemViewModel item in e.OldItems)
                {
                    if (item.m_parent == this)
                    {
                        item.m_parent = null;
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (TreeViewSubItemViewModel item in e.NewItems)
                {
                    item.m_parent = this;
                }
            }
            MarkConfigurationChanged();
        }

        /// <summary>
        /// The children of an item: clearing them also clears their Parent (the Reset it raises names no items).
        /// </summary>
        private sealed class ChildCollection : ObservableCollection<TreeViewSubItemViewModel>
        {
            /// <summary>The item that holds the children.</summary>
            private readonly TreeViewSubItemViewModel m_holder;

            /// <summary>
            /// Makes the empty children of an item.
            /// </summary>
            /// <param name="p_holder">the item</param>
            public ChildCollection(TreeViewSubItemViewModel p_holder)
            {
                m_holder = p_holder;
            }

            /// <summary>
            /// Clears the Parent of every child, then the children.
            /// </summary>
            protected override void ClearItems()
            {
                foreach (TreeViewSubItemViewModel item in this)
                {
                    if (item.m_parent == m_holder)
                    {
                        item.m_parent = null;
                    }
                }
                base.ClearItems();
            }
        }
    }
}
