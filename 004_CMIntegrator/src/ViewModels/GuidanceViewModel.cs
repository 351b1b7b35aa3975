/*
 * Mirrors the guidance text of one of a set of registered docking panes into the bindable
 * Information property. AddRelatedPane hooks each pane's visibility and keyboard-focus events, and
 * both lead to UpdateGuidance. UpdateGuidance picks the pane's view model, records when the pane
 * was focused, and subscribes to that view model's PropertyChanged so later GuidanceInformation
 * changes show up. When a pane is hidden, the guidance is cleared and the pane with the latest
 * recorded focus time, if any, takes over.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace CMIntegrator.ViewModels
{
    public class GuidanceViewModel : Livet.ViewModel
    {
        private string m_strGuidance = string.Empty;
        List<Infragistics.Windows.DockManager.ContentPane> relatedPanesList = new List<Infragistics.Windows.DockManager.ContentPane>();
        /// <summary>
        /// DateTime.MinValue marks a pane that has not been focused since it was added or last
        /// hidden; such panes are never chosen as the fallback.
        /// </summary>
        Dictionary<Infragistics.Windows.DockManager.ContentPane, DateTime> lastFocusDateList = new Dictionary<Infragistics.Windows.DockManager.ContentPane, DateTime>();

        /// <summary>
        /// The view model whose PropertyChanged is currently handled; ClearGuidance unsubscribes
        /// from it and sets it to null.
        /// </summary>
        ViewModelBase relatedViewModelBase = null;

        public string Information
        {
            get { return m_strGuidance; }
            set
            {
                // Skipping equal values avoids raising PropertyChanged when nothing changed.
                if (m_strGuidance == value)
                    return;
                m_strGuidance = value;
                RaisePropertyChanged("Information");
            }
        }

        public void AddRelatedPane(Infragistics.Windows.DockManager.ContentPane relatedPane)
        {
            // Panes whose content is not a ContentControl with a ViewModelBase DataContext are
            // ignored and get no handlers.
            if (!((relatedPane.Content is System.Windows.Controls.ContentControl) && (((System.Windows.Controls.ContentControl)relatedPane.Content).DataContext is ViewModelBase)))
                return;

            // Removing before adding keeps a single handler per event on the pane.
            relatedPane.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(RelatedPane_IsVisibleChanged);
            relatedPane.IsVisibleChanged += new DependencyPropertyChangedEventHandler(RelatedPane_IsVisibleChanged);
            relatedPane.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(RelatedPane_GotKeyboardFocus);
            relatedPane.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(RelatedPane_GotKeyboardFocus);
            relatedPanesList.Add(relatedPane);
            lastFocusDateList.Add(relatedPane, DateTime.MinValue);

            // A pane that is already visible becomes the guidance source at once.
            if (relatedPane.Visibility == Visibility.Visible)
                UpdateGuidance(relatedPane);
        }

        public void UpdateGuidance(Infragistics.Windows.DockManager.ContentPane sourcePane)
        {
            System.Windows.Controls.ContentControl pane = sourcePane.Content as System.Windows.Controls.ContentControl;
            ViewModelBase viewModel = null;
            if (pane.DataContext is ViewModelBase)
                viewModel = pane.DataContext as ViewModelBase;
            else
                return;

            // For this list type, guidance comes from its inner PositioningSettingViewModel, not
            // from the list itself.
            if (viewModel is PositioningSettingViewModelList)
                this.relatedViewModelBase = (viewModel as PositioningSettingViewModelList).PositioningSettingViewModel;
            else
                this.relatedViewModelBase = viewModel;

            // The timestamp is keyed by the pane, not the view model, and is what the fallback
            // ordering uses.
            lastFocusDateList[sourcePane] = DateTime.Now;
            Information = relatedViewModelBase.GuidanceInformation;
            relatedViewModelBase.PropertyChanged -= new PropertyChangedEventHandler(GuidanceViewModel_PropertyChanged);
            relatedViewModelBase.PropertyChanged += new PropertyChangedEventHandler(GuidanceViewModel_PropertyChanged);
        }

        public void ClearGuidance()
        {
            if (this.relatedViewModelBase != null)
            {
                this.relatedViewModelBase.PropertyChanged -= new PropertyChangedEventHandler(GuidanceViewModel_PropertyChanged);
                this.relatedViewModelBase = null;
            }

            Information = string.Empty;
        }

        public void RemoveRelatedPane(Infragistics.Windows.DockManager.ContentPane relatedPane)
        {
            relatedPane.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(RelatedPane_IsVisibleChanged);
            relatedPane.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(RelatedPane_GotKeyboardFocus);
            relatedPanesList.Remove(relatedPane);
            lastFocusDateList.Remove(relatedPane);
        }

        public void RemoveRelatedPane(string paneName)
        {
            Infragistics.Windows.DockManager.ContentPane removePane = relatedPanesList.FirstOrDefault(x => x.Name == paneName);
            if (removePane != null)
                RemoveRelatedPane(removePane);
        }

        private void GuidanceViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other property are ignored.
            if (e.PropertyName != "GuidanceInformation")
                return;
            this.Information = (sender as ViewModelBase).GuidanceInformation;
        }

        void RelatedPane_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Infragistics.Windows.DockManager.ContentPane pane = sender as Infragistics.Windows.DockManager.ContentPane;

            if ((bool)e.NewValue)
            {
                UpdateGuidance(pane);
                return;
            }

            // Resetting the hidden pane's time to MinValue keeps it out of the fallback search
            // below.
            ClearGuidance();
            lastFocusDateList[pane] = DateTime.MinValue;

            // Example: A focused at 10:00, B at 10:05, C just hidden. C is reset to MinValue, so B
            // comes first and its guidance is shown.
            List<KeyValuePair<Infragistics.Windows.DockManager.ContentPane, DateTime>> sortedLastFocusDate
                = (from x in lastFocusDateList
                   where x.Value != DateTime.MinValue
                   orderby x.Value descending
                   select x).ToList();
            if (sortedLastFocusDate.Count > 0)
            {
                Infragistics.Windows.DockManager.ContentPane nextPane = sortedLastFocusDate[0].Key;
                UpdateGuidance(nextPane);
            }
        }

        void RelatedPane_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // GotKeyboardFocus is a bubbling routed event, so focusing any element inside the pane
            // also lands here.
            UpdateGuidance(sender as Infragistics.Windows.DockManager.ContentPane);
        }
    }
}
