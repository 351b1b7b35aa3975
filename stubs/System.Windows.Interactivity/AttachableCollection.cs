// Stand-in for System.Windows.Interactivity (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A collection of behaviours, triggers or actions that share one associated element:
    /// items added while the collection is attached are attached too, removed ones are detached.
    /// Being a Freezable it hands its inheritance context (DataContext) on to its items.
    /// </summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        /// <summary>The items attached at the moment.</summary>
        private readonly List<T> m_attached = new List<T>();

        /// <summary>
        /// Constructor.
        /// </summary>
        protected AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        /// <summary>
        /// The element the items are attached to.
        /// </summary>
        public DependencyObject AssociatedObject { get; private set; }

        /// <summary>
        /// Attaches the collection and all its items to an element.
        /// </summary>
        public void Attach(DependencyObject p_obj)
        {
            if (p_obj == AssociatedObject)
            {
                return;
            }
            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("The collection is already attached to another element.");
            }
            AssociatedObject = p_obj;
            foreach (T item in this)
            {
                AttachItem(item);
            }
        }

        /// <summary>
        /// Detaches all items and the collection.
        /// </summary>
        public void Detach()
        {
            foreach (T item in m_attached.ToArray())
            {
                DetachItem(item);
            }
            AssociatedObject = null;
        }

        /// <summary>
        /// Follows additions and removals.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (T item in m_attached.ToArray())
                {
                    DetachItem(item);
                }
                foreach (T item in this)
                {
                    AttachItem(item);
                }
                return;
            }
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    DetachItem(item);
                }
            }
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    AttachItem(item);
                }
            }
        }

        /// <summary>
        /// Attaches one item when the collection is attached.
        /// </summary>
        private void AttachItem(T p_item)
        {
            if (AssociatedObject == null || m_attached.Contains(p_item))
            {
                return;
            }
            p_item.Attach(AssociatedObject);
            m_attached.Add(p_item);
        }

        /// <summary>
        /// Detaches one item.
        /// </summary>
        private void DetachItem(T p_item)
        {
            if (m_attached.Remove(p_item))
            {
                p_item.Detach();
            }
        }
    }

    /// <summary>
    /// The behaviours of an element (Interaction.Behaviors).
    /// </summary>
    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        /// <summary>Freezable: creates an empty instance.</summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    /// <summary>
    /// The triggers of an element (Interaction.Triggers).
    /// </summary>
    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        /// <summary>Freezable: creates an empty instance.</summary>
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerCollection();
        }
    }

    /// <summary>
    /// The actions of a trigger.
    /// </summary>
    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        /// <summary>Freezable: creates an empty instance.</summary>
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerActionCollection();
        }
    }
}
