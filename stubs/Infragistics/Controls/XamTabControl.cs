// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005 (ribbon).
// The tab control of the ribbon's tabs. While the backstage (ApplicationMenu2010) is open no tab is selected;
// when it closes, the tab selected before comes back.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Controls
{
    /// <summary>
    /// A tab control that can be left without a selected tab, and selects its previous tab again when that is no longer allowed.
    /// </summary>
    public class XamTabControl : TabControl
    {
        #region Member
        private bool m_allowNullSelectedItem;
        #endregion

        #region Property
        /// <summary>
        /// Whether the control may stay without a selected tab. Set back to false, it selects a tab again
        /// (PreviouslySelectedItem where that is still one of its tabs, the first selectable tab otherwise).
        /// </summary>
        internal bool AllowNullSelectedItem
        {
            get { return m_allowNullSelectedItem; }
            set
            {
                m_allowNullSelectedItem = value;
                if (!value)
                {
                    this.VerifySelectedItem();
                }
            }
        }

        /// <summary>The tab selected before the current one (kept when the selection is cleared).</summary>
        internal object PreviouslySelectedItem { get; set; }

        /// <summary>The height of the row of tab headers: the highest shown tab header.</summary>
        internal double TabHeaderHeight
        {
            get
            {
                double height = 0;
                for (int i = 0, count = this.Items.Count; i < count; i++)
                {
                    FrameworkElement header = this.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;
                    if (header != null && header.IsVisible && header.ActualHeight > height)
                    {
                        height = header.ActualHeight;
                    }
                }

                return height;
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Remembers the tab that loses the selection, and selects a tab again where no selection is allowed.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (e.RemovedItems.Count > 0)
            {
                this.PreviouslySelectedItem = e.RemovedItems[0];
            }

            if (this.SelectedItem == null && !m_allowNullSelectedItem)
            {
                this.VerifySelectedItem();
            }
        }

        /// <summary>
        /// Selects a tab where none is selected and none may be missing.
        /// </summary>
        private void VerifySelectedItem()
        {
            if (m_allowNullSelectedItem || this.SelectedItem != null || this.Items.Count == 0)
            {
                return;
            }

            object item = this.PreviouslySelectedItem;
            if (item == null || !this.Items.Contains(item) || !this.IsSelectable(item))
            {
                item = null;
                foreach (object candidate in this.Items)
                {
                    if (this.IsSelectable(candidate))
                    {
                        item = candidate;
                        break;
                    }
                }
            }

            if (item != null)
            {
                this.SetCurrentValue(SelectedItemProperty, item);
            }
        }

        /// <summary>
        /// Whether a tab can be selected: its header (where already made) is enabled and not collapsed.
        /// </summary>
        private bool IsSelectable(object p_item)
        {
            UIElement header = (p_item as UIElement) ?? this.ItemContainerGenerator.ContainerFromItem(p_item) as UIElement;
            return header == null || (header.IsEnabled && header.Visibility != Visibility.Collapsed);
        }
        #endregion
    }
}
