// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The panes of the main windows: a content with a header, shown in a split pane or as a tab of a tab group.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Windows.DockManager.Events;

namespace Infragistics.Windows.DockManager
{
    /// <summary>
    /// What closing a pane does.
    /// </summary>
    public enum PaneCloseAction
    {
        /// <summary>The pane is hidden (Visibility Collapsed) and can be shown again.</summary>
        HidePane = 0,

        /// <summary>The pane is taken out of its container.</summary>
        RemovePane,
    }

    /// <summary>
    /// Commands of a content pane.
    /// </summary>
    public static class ContentPaneCommands
    {
        /// <summary>Closes the pane as its CloseAction says.</summary>
        public static readonly RoutedCommand Close = new RoutedCommand("Close", typeof(ContentPaneCommands));
    }

    /// <summary>
    /// A pane: a content with a header, placed in a SplitPane, a TabGroupPane or a DocumentContentHost.
    /// </summary>
    public class ContentPane : HeaderedContentControl
    {
        #region Dependency properties
        /// <summary>Template of the header shown on the pane's tab.</summary>
        public static readonly DependencyProperty TabHeaderTemplateProperty = DependencyProperty.Register(
            "TabHeaderTemplate", typeof(DataTemplate), typeof(ContentPane), new FrameworkPropertyMetadata(null));

        /// <summary>What closing the pane does.</summary>
        public static readonly DependencyProperty CloseActionProperty = DependencyProperty.Register(
            "CloseAction", typeof(PaneCloseAction), typeof(ContentPane), new FrameworkPropertyMetadata(PaneCloseAction.HidePane));

        /// <summary>Whether the pane's close button is shown.</summary>
        public static readonly DependencyProperty CloseButtonVisibilityProperty = DependencyProperty.Register(
            "CloseButtonVisibility", typeof(Visibility), typeof(ContentPane), new FrameworkPropertyMetadata(Visibility.Visible));

        private static readonly DependencyPropertyKey IsActivePanePropertyKey = DependencyProperty.RegisterReadOnly(
            "IsActivePane", typeof(bool), typeof(ContentPane), new FrameworkPropertyMetadata(false));

        /// <summary>Whether the pane is its dock manager's active pane.</summary>
        public static readonly DependencyProperty IsActivePaneProperty = IsActivePanePropertyKey.DependencyProperty;
        #endregion

        private static readonly ControlTemplate s_template = CreateTemplate();

        /// <summary>
        /// Creates a pane.
        /// </summary>
        public ContentPane()
        {
            this.Template = s_template;
            this.CommandBindings.Add(new CommandBinding(ContentPaneCommands.Close,
                (sender, e) => { this.Close(); e.Handled = true; },
                (sender, e) => { e.CanExecute = true; e.Handled = true; }));
        }

        #region Property
        /// <summary>Template of the header shown on the pane's tab.</summary>
        public DataTemplate TabHeaderTemplate
        {
            get { return (DataTemplate)this.GetValue(TabHeaderTemplateProperty); }
            set { this.SetValue(TabHeaderTemplateProperty, value); }
        }

        /// <summary>What closing the pane does.</summary>
        public PaneCloseAction CloseAction
        {
            get { return (PaneCloseAction)this.GetValue(CloseActionProperty); }
            set { this.SetValue(CloseActionProperty, value); }
        }

        /// <summary>Whether the pane's close button is shown.</summary>
        public Visibility CloseButtonVisibility
        {
            get { return (Visibility)this.GetValue(CloseButtonVisibilityProperty); }
            set { this.SetValue(CloseButtonVisibilityProperty, value); }
        }

        /// <summary>Whether the pane is its dock manager's active pane.</summary>
        public bool IsActivePane
        {
            get { return (bool)this.GetValue(IsActivePaneProperty); }
            internal set { this.SetValue(IsActivePanePropertyKey, value); }
        }
        #endregion

        /// <summary>Raised when the pane was closed.</summary>
        public event EventHandler<PaneClosedEventArgs> Closed;

        #region Method
        /// <summary>
        /// Makes the pane the active one: shown, its tab selected, the keyboard focus in its content.
        /// </summary>
        /// <returns>true when the pane is active</returns>
        public bool Activate()
        {
            if (this.Visibility != Visibility.Visible)
            {
                this.Visibility = Visibility.Visible;
            }

            TabGroupPane tabGroup = this.Parent as TabGroupPane;
            if (tabGroup != null)
            {
                tabGroup.SelectedItem = this;
                tabGroup.UpdateLayout();
            }

            Window window = Window.GetWindow(this);
            if (window != null && !window.IsActive && window.IsVisible)
            {
                window.Activate();
            }

            UIElement content = this.Content as UIElement;
            bool focused = content != null && content.Focusable ? content.Focus() : false;
            if (!focused)
            {
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }

            XamDockManager manager = XamDockManager.GetDockManager(this);
            if (manager != null)
            {
                manager.ActivePane = this;
            }

            return this.IsActivePane || manager == null;
        }

        /// <summary>
        /// Runs a command of the pane.
        /// </summary>
        /// <returns>true when the command ran</returns>
        public bool ExecuteCommand(RoutedCommand p_command)
        {
            if (p_command == ContentPaneCommands.Close)
            {
                return this.Close();
            }

            return false;
        }

        /// <summary>
        /// Closes the pane: taken out of its container (RemovePane) or hidden (HidePane); raises Closed.
        /// </summary>
        private bool Close()
        {
            XamDockManager manager = XamDockManager.GetDockManager(this);
            if (this.CloseAction == PaneCloseAction.RemovePane)
            {
                DependencyObject parent = this.Parent;
                TabGroupPane tabGroup = parent as TabGroupPane;
                SplitPane splitPane = parent as SplitPane;
                ContentControl host = parent as ContentControl;
                if (tabGroup != null)
                {
                    tabGroup.Items.Remove(this);
                }
                else if (splitPane != null)
                {
                    splitPane.Panes.Remove(this);
                }
                else if (host != null && host.Content == this)
                {
                    host.Content = null;
                }
            }
            else
            {
                this.Visibility = Visibility.Collapsed;
            }

            if (manager != null && manager.ActivePane == this)
            {
                manager.ActivePane = null;
            }

            EventHandler<PaneClosedEventArgs> handler = this.Closed;
            if (handler != null)
            {
                handler(this, new PaneClosedEventArgs());
            }

            return true;
        }

        /// <summary>
        /// The keyboard focus came into the pane: it becomes the active pane.
        /// </summary>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if ((bool)e.NewValue)
            {
                XamDockManager manager = XamDockManager.GetDockManager(this);
                if (manager != null)
                {
                    manager.ActivePane = this;
                }
            }
        }

        /// <summary>
        /// The pane's look: its header with a close button above the content (the header is hidden in a tab group,
        /// whose tab shows it).
        /// </summary>
        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.SetValue(DockPanel.LastChildFillProperty, true);

            FrameworkElementFactory headerBar = new FrameworkElementFactory(typeof(DockPanel));
            headerBar.Name = "PART_Header";
            headerBar.SetValue(DockPanel.DockProperty, Dock.Top);
            headerBar.SetValue(Panel.BackgroundProperty, new SolidColorBrush(Color.FromRgb(0xE8, 0xEC, 0xF2)));

            FrameworkElementFactory closeButton = new FrameworkElementFactory(typeof(Button));
            closeButton.Name = "PART_Close";
            closeButton.SetValue(DockPanel.DockProperty, Dock.Right);
            closeButton.SetValue(ContentControl.ContentProperty, "×");
            closeButton.SetValue(Control.PaddingProperty, new Thickness(4, 0, 4, 0));
            closeButton.SetValue(UIElement.FocusableProperty, false);
            closeButton.SetValue(ButtonBase.CommandProperty, ContentPaneCommands.Close);
            closeButton.SetValue(UIElement.VisibilityProperty, new TemplateBindingExtension(CloseButtonVisibilityProperty));
            headerBar.AppendChild(closeButton);

            FrameworkElementFactory header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            header.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 2, 4, 2));
            headerBar.AppendChild(header);
            dock.AppendChild(headerBar);

            FrameworkElementFactory content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.ContentSourceProperty, "Content");
            dock.AppendChild(content);

            ControlTemplate template = new ControlTemplate(typeof(ContentPane)) { VisualTree = dock };
            template.Seal();
            return template;
        }

        /// <summary>
        /// Shows the header bar unless the pane is a tab of a tab group, and the close button's tooltip.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Button closeButton = this.GetTemplateChild("PART_Close") as Button;
            if (closeButton != null)
            {
                closeButton.ToolTip = Infragistics.Windows.DockManager.Resources.Customizer.GetCustomizedString("CloseButtonToolTip", "Close");
            }

            this.UpdateHeaderBar();
        }

        /// <summary>The pane moved: the header bar shows or hides.</summary>
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            this.UpdateHeaderBar();
        }

        private void UpdateHeaderBar()
        {
            FrameworkElement headerBar = this.GetTemplateChild("PART_Header") as FrameworkElement;
            if (headerBar != null)
            {
                headerBar.Visibility = this.Parent is TabGroupPane ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        #endregion
    }
}
