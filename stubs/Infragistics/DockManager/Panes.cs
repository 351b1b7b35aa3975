// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The containers of the panes: tab groups, split panes, the document area and floating windows.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using Infragistics.Windows.DockManager.Events;

namespace Infragistics.Windows.DockManager
{
    /// <summary>
    /// Panes shown as tabs.
    /// </summary>
    public class TabGroupPane : TabControl
    {
        /// <summary>
        /// Creates a tab group; a Close command from a tab header closes the tab's pane.
        /// </summary>
        public TabGroupPane()
        {
            this.CommandBindings.Add(new CommandBinding(ContentPaneCommands.Close,
                this.Close_Executed,
                (sender, e) => { e.CanExecute = this.FindPane(e.Parameter, e.OriginalSource) != null; e.Handled = true; }));
        }

        /// <summary>
        /// A pane's tab shows the pane's header with its TabHeaderTemplate, and is hidden with the pane.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            TabItem tab = element as TabItem;
            ContentPane pane = item as ContentPane;
            if (tab == null || pane == null)
            {
                return;
            }

            tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("Header") { Source = pane });
            tab.SetBinding(HeaderedContentControl.HeaderTemplateProperty, new Binding("TabHeaderTemplate") { Source = pane });
            tab.SetBinding(UIElement.VisibilityProperty, new Binding("Visibility") { Source = pane });
        }

        private void Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ContentPane pane = this.FindPane(e.Parameter, e.OriginalSource);
            if (pane != null)
            {
                pane.ExecuteCommand(ContentPaneCommands.Close);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The pane a Close command is for: the parameter, or the pane of the tab it came from.
        /// </summary>
        private ContentPane FindPane(object p_parameter, object p_source)
        {
            ContentPane pane = p_parameter as ContentPane;
            if (pane != null)
            {
                return pane;
            }

            TabItem tab = p_source is DependencyObject
                ? Utilities.GetAncestorFromType((DependencyObject)p_source, typeof(TabItem), false) as TabItem
                : null;
            if (tab != null)
            {
                return this.ItemContainerGenerator.ItemFromContainer(tab) as ContentPane;
            }

            return this.SelectedItem as ContentPane;
        }
    }

    /// <summary>
    /// Panes side by side or one above the other, with splitters between them.
    /// </summary>
    [ContentProperty("Panes")]
    public class SplitPane : Grid
    {
        /// <summary>Vertical: the panes side by side; Horizontal: one above the other.</summary>
        public static readonly DependencyProperty SplitterOrientationProperty = DependencyProperty.Register(
            "SplitterOrientation", typeof(Orientation), typeof(SplitPane),
            new FrameworkPropertyMetadata(Orientation.Horizontal, (d, e) => ((SplitPane)d).Rebuild()));

        private readonly ObservableCollection<FrameworkElement> m_panes = new ObservableCollection<FrameworkElement>();

        /// <summary>Creates an empty split pane.</summary>
        public SplitPane()
        {
            m_panes.CollectionChanged += this.Panes_CollectionChanged;
        }

        /// <summary>The panes (content panes, tab groups, split panes).</summary>
        public ObservableCollection<FrameworkElement> Panes
        {
            get { return m_panes; }
        }

        /// <summary>Vertical: the panes side by side; Horizontal: one above the other.</summary>
        public Orientation SplitterOrientation
        {
            get { return (Orientation)this.GetValue(SplitterOrientationProperty); }
            set { this.SetValue(SplitterOrientationProperty, value); }
        }

        private void Panes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            DependencyPropertyDescriptor visibility = DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(FrameworkElement));
            foreach (FrameworkElement pane in e.OldItems ?? new FrameworkElement[0])
            {
                visibility.RemoveValueChanged(pane, this.Pane_VisibilityChanged);
            }

            foreach (FrameworkElement pane in e.NewItems ?? new FrameworkElement[0])
            {
                visibility.AddValueChanged(pane, this.Pane_VisibilityChanged);
            }

            this.Rebuild();
        }

        private void Pane_VisibilityChanged(object sender, EventArgs e)
        {
            this.Rebuild();
        }

        /// <summary>
        /// Puts the panes in the grid's cells, a splitter between two shown ones; hidden panes take no space.
        /// </summary>
        private void Rebuild()
        {
            this.Children.Clear();
            this.RowDefinitions.Clear();
            this.ColumnDefinitions.Clear();
            bool sideBySide = this.SplitterOrientation == Orientation.Vertical;
            int place = 0;
            bool previousShown = false;
            foreach (FrameworkElement pane in m_panes)
            {
                bool shown = pane.Visibility != Visibility.Collapsed;
                if (shown && previousShown)
                {
                    GridSplitter splitter = new GridSplitter
                    {
                        ResizeBehavior = GridResizeBehavior.PreviousAndNext,
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Stretch,
                        Focusable = false,
                    };
                    if (sideBySide)
                    {
                        splitter.Width = 4;
                        this.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        Grid.SetColumn(splitter, place);
                    }
                    else
                    {
                        splitter.Height = 4;
                        this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        Grid.SetRow(splitter, place);
                    }

                    this.Children.Add(splitter);
                    place++;
                }

                GridLength size = shown ? new GridLength(1, GridUnitType.Star) : GridLength.Auto;
                if (sideBySide)
                {
                    this.ColumnDefinitions.Add(new ColumnDefinition { Width = size });
                    Grid.SetColumn(pane, place);
                    Grid.SetRow(pane, 0);
                }
                else
                {
                    this.RowDefinitions.Add(new RowDefinition { Height = size });
                    Grid.SetRow(pane, place);
                    Grid.SetColumn(pane, 0);
                }

                this.Children.Add(pane);
                place++;
                previousShown |= shown;
            }
        }
    }

    /// <summary>
    /// The document area of a dock manager (its center).
    /// </summary>
    public class DocumentContentHost : ContentControl
    {
    }

    /// <summary>
    /// The content of the window of a floating split pane.
    /// </summary>
    public class PaneToolWindow : ContentControl
    {
        internal PaneToolWindow(XamDockManager p_manager)
        {
            this.Manager = p_manager;
        }

        /// <summary>The dock manager of the pane.</summary>
        internal XamDockManager Manager { get; private set; }
    }
}

// A namespace, so that "using Infragistics.Windows.DockManager;" brings no second "Resources" beside the programs' own.
namespace Infragistics.Windows.DockManager.Resources
{
    /// <summary>
    /// The dock manager's replaceable texts (CloseButtonToolTip ...).
    /// </summary>
    public static class Customizer
    {
        private static readonly ResourceCustomizer s_strings = new ResourceCustomizer();

        /// <summary>Replaces the text of the given name (null: back to the default).</summary>
        public static void SetCustomizedString(string p_name, string p_value)
        {
            s_strings.SetCustomizedString(p_name, p_value);
        }

        /// <summary>The text of the given name: the replacement where one was set, p_default otherwise.</summary>
        public static string GetCustomizedString(string p_name, string p_default)
        {
            return s_strings.GetCustomizedString(p_name, p_default);
        }
    }
}

namespace Infragistics.Windows.DockManager.Events
{
    /// <summary>A pane was closed.</summary>
    public class PaneClosedEventArgs : RoutedEventArgs
    {
    }
}
