// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ApplicationMenu2010, ElementKeyTipProvider). Compiled into InfragisticsWindows (005): it uses that assembly's own types
// (RibbonMode, ApplicationMenuMode, IRibbonWindow, ApplicationMenu2010 ...).
// The ribbon: its caption, the quick access toolbar, the application menu site (the File tab of the backstage) and the tabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// The ribbon: tabs (RibbonTabItem) and, at their left, the application menu (ApplicationMenu2010 in the Office2010 mode).
    /// </summary>
    public class XamRibbon : Control
    {
        #region Const
        /// <summary>Below this window width the ribbon hides itself (where auto-hide is enabled).</summary>
        private const double AUTO_HIDE_WIDTH = 300;

        /// <summary>Below this window height the ribbon hides itself (where auto-hide is enabled).</summary>
        private const double AUTO_HIDE_HEIGHT = 250;

        private const string PART_SELECTED_CONTENT_HOST = "PART_SelectedContentHost";
        #endregion

        #region Dependency properties
        /// <summary>The ribbon an element belongs to (inherited from the ribbon down to its elements).</summary>
        public static readonly DependencyProperty RibbonProperty = DependencyProperty.RegisterAttached(
            "Ribbon", typeof(XamRibbon), typeof(XamRibbon),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>Which application menu the ribbon shows: the Office 2007 menu or the Office 2010 backstage.</summary>
        public static readonly DependencyProperty ApplicationMenuModeProperty = DependencyProperty.Register(
            "ApplicationMenuMode", typeof(ApplicationMenuMode), typeof(XamRibbon),
            new FrameworkPropertyMetadata(ApplicationMenuMode.Office2007, OnApplicationMenuChanged));

        /// <summary>The backstage shown in the Office2010 mode.</summary>
        public static readonly DependencyProperty ApplicationMenu2010Property = DependencyProperty.Register(
            "ApplicationMenu2010", typeof(ApplicationMenu2010), typeof(XamRibbon),
            new FrameworkPropertyMetadata(null, OnApplicationMenuChanged));

        /// <summary>Whether the ribbon hides itself in a window too small for it (never while the backstage is open).</summary>
        public static readonly DependencyProperty AutoHideEnabledProperty = DependencyProperty.Register(
            "AutoHideEnabled", typeof(bool), typeof(XamRibbon),
            new FrameworkPropertyMetadata(KnownBoxes.TrueBox, OnAutoHideEnabledChanged, CoerceAutoHideEnabled));

        /// <summary>The caption shown above the tabs.</summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            "Caption", typeof(string), typeof(XamRibbon), new FrameworkPropertyMetadata(null, OnCaptionChanged));

        private static readonly DependencyPropertyKey CaptionHeightPropertyKey = DependencyProperty.RegisterReadOnly(
            "CaptionHeight", typeof(double), typeof(XamRibbon), new FrameworkPropertyMetadata(0.0));

        /// <summary>The height of the caption area above the tabs (0 without a caption).</summary>
        public static readonly DependencyProperty CaptionHeightProperty = CaptionHeightPropertyKey.DependencyProperty;

        /// <summary>Whether only the tab headers are shown, not the selected tab's content.</summary>
        public static readonly DependencyProperty IsMinimizedProperty = DependencyProperty.Register(
            "IsMinimized", typeof(bool), typeof(XamRibbon), new FrameworkPropertyMetadata(KnownBoxes.FalseBox, OnIsMinimizedChanged));

        /// <summary>Where the quick access toolbar lies: above or below the tabs.</summary>
        public static readonly DependencyProperty QuickAccessToolbarLocationProperty = DependencyProperty.Register(
            "QuickAccessToolbarLocation", typeof(QuickAccessToolbarLocation), typeof(XamRibbon),
            new FrameworkPropertyMetadata(QuickAccessToolbarLocation.AboveRibbon, OnQuickAccessToolbarLocationChanged));

        /// <summary>The name of the ribbon's theme (the Theme of a ribbon resource set, e.g. "Office2013").</summary>
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register(
            "Theme", typeof(string), typeof(XamRibbon), new FrameworkPropertyMetadata(null));
        #endregion

        #region Member
        private static readonly Dictionary<string, string> s_strings = new Dictionary<string, string>
        {
            { "ApplicationMenuDefaultKeyTip", "F" },
        };

        private readonly DockPanel m_root;
        private readonly TextBlock m_caption;
        private readonly ToolBar m_quickAccessToolbar;
        private readonly ContentControl m_applicationMenuSite;
        private readonly XamTabControl m_tabControl;
        private readonly ObservableCollection<RibbonTabItem> m_tabs = new ObservableCollection<RibbonTabItem>();
        private readonly KeyTipManager m_keyTipManager = new KeyTipManager();
        private Window m_window;
        #endregion

        /// <summary>
        /// Runs a method (on the dispatcher).
        /// </summary>
        internal delegate void MethodInvoker();

        /// <summary>
        /// Creates the ribbon: caption, quick access toolbar, application menu site and tabs.
        /// </summary>
        public XamRibbon()
        {
            this.SetValue(RibbonProperty, this);

            m_caption = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, Visibility = Visibility.Collapsed };
            m_caption.SizeChanged += (sender, e) => this.SetValue(CaptionHeightPropertyKey, m_caption.ActualHeight);
            DockPanel.SetDock(m_caption, Dock.Top);

            m_quickAccessToolbar = new ToolBar();
            ((INotifyCollectionChanged)m_quickAccessToolbar.Items).CollectionChanged += (sender, e) => this.VerifyQatVisibility();
            DockPanel.SetDock(m_quickAccessToolbar, Dock.Top);

            m_applicationMenuSite = new ContentControl { VerticalAlignment = VerticalAlignment.Top, Focusable = false };
            DockPanel.SetDock(m_applicationMenuSite, Dock.Left);

            m_tabControl = new XamTabControl { ItemsSource = m_tabs };
            m_tabControl.SelectionChanged += this.TabControl_SelectionChanged;
            m_tabControl.Loaded += (sender, e) => this.UpdateMinimized();

            DockPanel tabRow = new DockPanel();
            tabRow.Children.Add(m_applicationMenuSite);
            tabRow.Children.Add(m_tabControl);

            m_root = new DockPanel();
            m_root.Children.Add(m_caption);
            m_root.Children.Add(m_quickAccessToolbar);
            m_root.Children.Add(tabRow);
            this.AddLogicalChild(m_root);
            this.AddVisualChild(m_root);

            this.Loaded += this.XamRibbon_Loaded;
            this.Unloaded += this.XamRibbon_Unloaded;
            this.VerifyQatVisibility();
        }

        #region Property
        /// <summary>Which application menu the ribbon shows.</summary>
        public ApplicationMenuMode ApplicationMenuMode
        {
            get { return (ApplicationMenuMode)this.GetValue(ApplicationMenuModeProperty); }
            set { this.SetValue(ApplicationMenuModeProperty, value); }
        }

        /// <summary>The backstage shown in the Office2010 mode (its File tab stands left of the tabs).</summary>
        public ApplicationMenu2010 ApplicationMenu2010
        {
            get { return (ApplicationMenu2010)this.GetValue(ApplicationMenu2010Property); }
            set { this.SetValue(ApplicationMenu2010Property, value); }
        }

        /// <summary>Whether the ribbon hides itself in a window too small for it.</summary>
        public bool AutoHideEnabled
        {
            get { return (bool)this.GetValue(AutoHideEnabledProperty); }
            set { this.SetValue(AutoHideEnabledProperty, value); }
        }

        /// <summary>The caption shown above the tabs.</summary>
        public string Caption
        {
            get { return (string)this.GetValue(CaptionProperty); }
            set { this.SetValue(CaptionProperty, value); }
        }

        /// <summary>Whether only the tab headers are shown.</summary>
        public bool IsMinimized
        {
            get { return (bool)this.GetValue(IsMinimizedProperty); }
            set { this.SetValue(IsMinimizedProperty, value); }
        }

        /// <summary>Where the quick access toolbar lies.</summary>
        public QuickAccessToolbarLocation QuickAccessToolbarLocation
        {
            get { return (QuickAccessToolbarLocation)this.GetValue(QuickAccessToolbarLocationProperty); }
            set { this.SetValue(QuickAccessToolbarLocationProperty, value); }
        }

        /// <summary>The quick access toolbar: the tools always at hand (shown when it holds any).</summary>
        public ToolBar QuickAccessToolbar
        {
            get { return m_quickAccessToolbar; }
        }

        /// <summary>The name of the ribbon's theme.</summary>
        public string Theme
        {
            get { return (string)this.GetValue(ThemeProperty); }
            set { this.SetValue(ThemeProperty, value); }
        }

        /// <summary>The ribbon's tabs.</summary>
        public ObservableCollection<RibbonTabItem> Tabs
        {
            get { return m_tabs; }
        }

        /// <summary>The selected tab (null while the backstage is open).</summary>
        public RibbonTabItem SelectedTab
        {
            get { return m_tabControl.SelectedItem as RibbonTabItem; }
        }

        /// <summary>The site left of the tabs that holds the application menu (the backstage's File tab).</summary>
        public ContentControl ApplicationMenuSite
        {
            get { return m_applicationMenuSite; }
        }

        /// <summary>Whether the theme is Office 2013.</summary>
        public bool IsOffice2013Theme
        {
            get { return string.Equals(this.Theme, "Office2013", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>The tab control holding the tabs.</summary>
        internal XamTabControl RibbonTabControl
        {
            get { return m_tabControl; }
        }

        /// <summary>The window of the ribbon where it is a ribbon window.</summary>
        internal IRibbonWindow RibbonWindow
        {
            get { return Window.GetWindow(this) as IRibbonWindow; }
        }

        /// <summary>
        /// What the ribbon is doing with the keyboard: key tips shown or pending, or Normal. The stand-in's ribbon
        /// shows no key tips of its own (see KeyTipManager), so it is in the Normal mode.
        /// </summary>
        internal RibbonMode Mode
        {
            get { return m_keyTipManager.IsActive ? RibbonMode.KeyTipsActive : RibbonMode.Normal; }
        }

        /// <summary>The key tips shown over the ribbon.</summary>
        internal KeyTipManager KeyTipManager
        {
            get { return m_keyTipManager; }
        }

        /// <summary>The caption area, quick access toolbar and tabs, and the backstage.</summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                ApplicationMenu2010 menu = this.ApplicationMenu2010;
                return (menu == null ? new object[] { m_root } : new object[] { m_root, menu }).GetEnumerator();
            }
        }

        /// <summary>Number of visual children: the ribbon's panel.</summary>
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }
        #endregion

        #region Method
        /// <summary>
        /// The ribbon an element belongs to.
        /// </summary>
        public static XamRibbon GetRibbon(DependencyObject p_element)
        {
            return (XamRibbon)p_element.GetValue(RibbonProperty);
        }

        /// <summary>
        /// The ribbon's text of the given name (the name itself where there is none).
        /// </summary>
        internal static string GetString(string p_name)
        {
            string text;
            return s_strings.TryGetValue(p_name, out text) ? text : p_name;
        }

        /// <summary>
        /// Shows the quick access toolbar where it holds tools, and, below the tabs, only while a tab is shown
        /// (the backstage leaves no tab selected).
        /// </summary>
        internal void VerifyQatVisibility()
        {
            bool visible = m_quickAccessToolbar.Items.Count > 0 &&
                (this.QuickAccessToolbarLocation == QuickAccessToolbarLocation.AboveRibbon || this.SelectedTab != null);
            m_quickAccessToolbar.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>The ribbon's panel.</summary>
        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return m_root;
        }

        /// <summary>
        /// The File tab of the backstage in the site in the Office2010 mode; the backstage follows the mode.
        /// </summary>
        private void UpdateApplicationMenuSite()
        {
            ApplicationMenu2010 menu = this.ApplicationMenu2010;
            ApplicationMenu2010FileTab fileTab = m_applicationMenuSite.Content as ApplicationMenu2010FileTab;
            if (menu != null && this.ApplicationMenuMode == ApplicationMenuMode.Office2010)
            {
                if (fileTab == null || fileTab.Menu != menu)
                {
                    m_applicationMenuSite.Content = new ApplicationMenu2010FileTab(menu);
                }
            }
            else
            {
                m_applicationMenuSite.Content = null;
            }

            if (menu != null)
            {
                menu.CoerceValue(ApplicationMenu2010.IsOpenProperty);
            }
        }

        /// <summary>
        /// Shows or hides the selected tab's content.
        /// </summary>
        private void UpdateMinimized()
        {
            m_tabControl.ApplyTemplate();
            UIElement content = m_tabControl.Template == null ? null : m_tabControl.Template.FindName(PART_SELECTED_CONTENT_HOST, m_tabControl) as UIElement;
            if (content != null)
            {
                content.Visibility = this.IsMinimized ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the ribbon in a window smaller than AUTO_HIDE_WIDTH x AUTO_HIDE_HEIGHT, where auto-hide is enabled.
        /// </summary>
        private void UpdateAutoHide()
        {
            bool hide = this.AutoHideEnabled && m_window != null &&
                (m_window.ActualWidth < AUTO_HIDE_WIDTH || m_window.ActualHeight < AUTO_HIDE_HEIGHT);
            m_root.Visibility = hide ? Visibility.Collapsed : Visibility.Visible;
        }
        #endregion

        #region Events
        private static void OnApplicationMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XamRibbon ribbon = (XamRibbon)d;
            if (e.Property == ApplicationMenu2010Property)
            {
                ApplicationMenu2010 oldMenu = e.OldValue as ApplicationMenu2010;
                if (oldMenu != null)
                {
                    oldMenu.Close();
                    ribbon.RemoveLogicalChild(oldMenu);
                }

                ApplicationMenu2010 newMenu = e.NewValue as ApplicationMenu2010;
                if (newMenu != null)
                {
                    ribbon.AddLogicalChild(newMenu);
                }
            }

            ribbon.UpdateApplicationMenuSite();
        }

        private static object CoerceAutoHideEnabled(DependencyObject d, object p_value)
        {
            ApplicationMenu2010 menu = ((XamRibbon)d).ApplicationMenu2010;
            return menu != null && menu.IsOpen ? KnownBoxes.FalseBox : p_value;
        }

        private static void OnAutoHideEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamRibbon)d).UpdateAutoHide();
        }

        private static void OnCaptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XamRibbon ribbon = (XamRibbon)d;
            string caption = (string)e.NewValue;
            ribbon.m_caption.Text = caption;
            if (string.IsNullOrEmpty(caption))
            {
                ribbon.m_caption.Visibility = Visibility.Collapsed;
                ribbon.SetValue(CaptionHeightPropertyKey, 0.0);
            }
            else
            {
                ribbon.m_caption.Visibility = Visibility.Visible;
            }
        }

        private static void OnIsMinimizedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamRibbon)d).UpdateMinimized();
        }

        private static void OnQuickAccessToolbarLocationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XamRibbon ribbon = (XamRibbon)d;
            DockPanel.SetDock(ribbon.m_quickAccessToolbar,
                (QuickAccessToolbarLocation)e.NewValue == QuickAccessToolbarLocation.BelowRibbon ? Dock.Bottom : Dock.Top);
            ribbon.VerifyQatVisibility();
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource == m_tabControl)
            {
                this.VerifyQatVisibility();
            }
        }

        /// <summary>
        /// Follows the size of the window (auto-hide); the backstage may open once the ribbon is loaded.
        /// </summary>
        private void XamRibbon_Loaded(object sender, RoutedEventArgs e)
        {
            m_window = Window.GetWindow(this);
            if (m_window != null)
            {
                m_window.SizeChanged += this.Window_SizeChanged;
            }

            this.UpdateAutoHide();
            if (this.ApplicationMenu2010 != null)
            {
                this.ApplicationMenu2010.CoerceValue(ApplicationMenu2010.IsOpenProperty);
            }
        }

        private void XamRibbon_Unloaded(object sender, RoutedEventArgs e)
        {
            if (m_window != null)
            {
                m_window.SizeChanged -= this.Window_SizeChanged;
                m_window = null;
            }
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.UpdateAutoHide();
        }
        #endregion
    }
}
