// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The dock manager of the main windows: split panes docked at its edges or floating, the document area in its center,
// and the layout (which panes are shown, where, how large) saved to and loaded from an XML file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace Infragistics.Windows.DockManager
{
    /// <summary>
    /// Where a split pane of a dock manager starts.
    /// </summary>
    public enum InitialPaneLocation
    {
        /// <summary>At the left edge.</summary>
        DockedLeft = 0,

        /// <summary>At the top edge.</summary>
        DockedTop,

        /// <summary>At the right edge.</summary>
        DockedRight,

        /// <summary>At the bottom edge.</summary>
        DockedBottom,

        /// <summary>In a window of its own.</summary>
        DockableFloating,

        /// <summary>In a window of its own.</summary>
        FloatingOnly,
    }

    /// <summary>
    /// Docks split panes at its edges (or floats them in windows) around its content, the document area.
    /// </summary>
    public class XamDockManager : ContentControl
    {
        #region Const
        private const string LAYOUT_ROOT = "DockLayout";
        private const double DEFAULT_DOCKED_SIZE = 250;
        #endregion

        #region Dependency properties
        /// <summary>Where a split pane starts.</summary>
        public static readonly DependencyProperty InitialLocationProperty = DependencyProperty.RegisterAttached(
            "InitialLocation", typeof(InitialPaneLocation), typeof(XamDockManager),
            new FrameworkPropertyMetadata(InitialPaneLocation.DockedLeft, OnInitialLocationChanged));

        private static readonly DependencyPropertyKey ActivePanePropertyKey = DependencyProperty.RegisterReadOnly(
            "ActivePane", typeof(ContentPane), typeof(XamDockManager), new FrameworkPropertyMetadata(null));

        /// <summary>The active pane.</summary>
        public static readonly DependencyProperty ActivePaneProperty = ActivePanePropertyKey.DependencyProperty;
        #endregion

        #region Member
        private static readonly ControlTemplate s_template = CreateTemplate();
        private readonly ObservableCollection<SplitPane> m_panes = new ObservableCollection<SplitPane>();
        private readonly List<SplitPane> m_logicalPanes = new List<SplitPane>();
        private readonly Dictionary<SplitPane, Window> m_floatingWindows = new Dictionary<SplitPane, Window>();
        private DockPanel m_dock;
        #endregion

        /// <summary>
        /// Creates a dock manager.
        /// </summary>
        public XamDockManager()
        {
            this.Template = s_template;
            m_panes.CollectionChanged += this.Panes_CollectionChanged;
            this.Loaded += (sender, e) => this.ArrangePanes();
            this.Unloaded += (sender, e) => this.CloseFloatingWindows();
        }

        #region Property
        /// <summary>The split panes docked at the edges or floating.</summary>
        public ObservableCollection<SplitPane> Panes
        {
            get { return m_panes; }
        }

        /// <summary>The active pane (the one holding the keyboard focus, or activated last).</summary>
        public ContentPane ActivePane
        {
            get { return (ContentPane)this.GetValue(ActivePaneProperty); }
            internal set
            {
                ContentPane old = this.ActivePane;
                if (old == value)
                {
                    return;
                }

                if (old != null)
                {
                    old.IsActivePane = false;
                }

                this.SetValue(ActivePanePropertyKey, value);
                if (value != null)
                {
                    value.IsActivePane = true;
                }
            }
        }

        /// <summary>Where a split pane starts.</summary>
        public static InitialPaneLocation GetInitialLocation(DependencyObject p_element)
        {
            return (InitialPaneLocation)p_element.GetValue(InitialLocationProperty);
        }

        /// <summary>Sets where a split pane starts.</summary>
        public static void SetInitialLocation(DependencyObject p_element, InitialPaneLocation p_value)
        {
            p_element.SetValue(InitialLocationProperty, p_value);
        }

        /// <summary>The split panes as logical children, with the content.</summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                List<object> children = new List<object>(m_logicalPanes);
                IEnumerator content = base.LogicalChildren;
                while (content != null && content.MoveNext())
                {
                    children.Add(content.Current);
                }

                return children.GetEnumerator();
            }
        }
        #endregion

        #region Panes
        /// <summary>
        /// The dock manager a pane belongs to (through its containers or its floating window).
        /// </summary>
        internal static XamDockManager GetDockManager(DependencyObject p_element)
        {
            DependencyObject current = p_element;
            while (current != null)
            {
                XamDockManager manager = current as XamDockManager;
                if (manager != null)
                {
                    return manager;
                }

                PaneToolWindow toolWindow = current as PaneToolWindow;
                if (toolWindow != null)
                {
                    return toolWindow.Manager;
                }

                DependencyObject parent = LogicalTreeHelper.GetParent(current);
                if (parent == null && current is Visual)
                {
                    parent = VisualTreeHelper.GetParent(current);
                }

                current = parent;
            }

            return null;
        }

        /// <summary>
        /// Every content pane of the manager: in the split panes and in the document area.
        /// </summary>
        internal List<ContentPane> GetContentPanes()
        {
            List<ContentPane> panes = new List<ContentPane>();
            foreach (SplitPane splitPane in m_panes)
            {
                CollectPanes(splitPane, panes);
            }

            CollectPanes(this.Content as DependencyObject, panes);
            return panes;
        }

        private static void CollectPanes(DependencyObject p_element, List<ContentPane> p_panes)
        {
            if (p_element == null)
            {
                return;
            }

            ContentPane pane = p_element as ContentPane;
            if (pane != null)
            {
                if (!p_panes.Contains(pane))
                {
                    p_panes.Add(pane);
                }

                return;
            }

            foreach (object child in LogicalTreeHelper.GetChildren(p_element))
            {
                CollectPanes(child as DependencyObject, p_panes);
            }
        }

        private void Panes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.ArrangePanes();
        }

        private static void OnInitialLocationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SplitPane splitPane = d as SplitPane;
            XamDockManager manager = splitPane != null ? GetDockManager(splitPane) : null;
            if (manager != null)
            {
                manager.ArrangePanes();
            }
        }

        /// <summary>
        /// Docks the split panes at the edges their location names, the others in floating windows.
        /// </summary>
        internal void ArrangePanes()
        {
            if (m_dock == null)
            {
                this.ApplyTemplate();
                m_dock = this.GetTemplateChild("PART_Dock") as DockPanel;
                if (m_dock == null)
                {
                    return;
                }
            }

            UIElement center = m_dock.Children.Count > 0 ? m_dock.Children[m_dock.Children.Count - 1] : null;
            foreach (SplitPane splitPane in m_logicalPanes.ToList())
            {
                m_dock.Children.Remove(splitPane);
                this.RemoveLogicalChild(splitPane);
            }

            m_logicalPanes.Clear();
            foreach (KeyValuePair<SplitPane, Window> pair in m_floatingWindows.ToList())
            {
                if (!m_panes.Contains(pair.Key) || !IsFloating(GetInitialLocation(pair.Key)))
                {
                    ((ContentControl)pair.Value.Content).Content = null;
                    pair.Value.Close();
                    m_floatingWindows.Remove(pair.Key);
                }
            }

            int insertAt = 0;
            foreach (SplitPane splitPane in m_panes)
            {
                InitialPaneLocation location = GetInitialLocation(splitPane);
                if (IsFloating(location))
                {
                    this.ShowFloating(splitPane);
                    continue;
                }

                DockPanel.SetDock(splitPane, location == InitialPaneLocation.DockedTop ? Dock.Top
                                           : location == InitialPaneLocation.DockedRight ? Dock.Right
                                           : location == InitialPaneLocation.DockedBottom ? Dock.Bottom
                                           : Dock.Left);
                bool sideways = location == InitialPaneLocation.DockedLeft || location == InitialPaneLocation.DockedRight;
                if (sideways && double.IsNaN(splitPane.Width))
                {
                    splitPane.Width = DEFAULT_DOCKED_SIZE;
                }
                else if (!sideways && double.IsNaN(splitPane.Height))
                {
                    splitPane.Height = DEFAULT_DOCKED_SIZE;
                }

                this.AddLogicalChild(splitPane);
                m_logicalPanes.Add(splitPane);
                m_dock.Children.Insert(Math.Min(insertAt, center != null ? m_dock.Children.IndexOf(center) : m_dock.Children.Count), splitPane);
                insertAt++;
            }
        }

        private static bool IsFloating(InitialPaneLocation p_location)
        {
            return p_location == InitialPaneLocation.DockableFloating || p_location == InitialPaneLocation.FloatingOnly;
        }

        /// <summary>
        /// Shows a split pane in a window owned by the manager's window.
        /// </summary>
        private void ShowFloating(SplitPane p_splitPane)
        {
            Window owner = Window.GetWindow(this);
            if (owner == null || !owner.IsLoaded)
            {
                return;
            }

            Window window;
            if (!m_floatingWindows.TryGetValue(p_splitPane, out window))
            {
                PaneToolWindow toolWindow = new PaneToolWindow(this) { Content = p_splitPane };
                window = new Window
                {
                    Owner = owner,
                    Content = toolWindow,
                    ShowInTaskbar = false,
                    WindowStyle = WindowStyle.ToolWindow,
                    Width = double.IsNaN(p_splitPane.Width) ? 300 : p_splitPane.Width,
                    Height = double.IsNaN(p_splitPane.Height) ? 300 : p_splitPane.Height,
                    Title = string.Empty,
                };
                m_floatingWindows.Add(p_splitPane, window);
            }

            if (!window.IsVisible)
            {
                window.Show();
            }
        }

        private void CloseFloatingWindows()
        {
            foreach (Window window in m_floatingWindows.Values.ToList())
            {
                ((ContentControl)window.Content).Content = null;
                window.Close();
            }

            m_floatingWindows.Clear();
        }

        /// <summary>
        /// A dock panel: the split panes along its edges, the content in the middle.
        /// </summary>
        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.Name = "PART_Dock";
            dock.SetValue(DockPanel.LastChildFillProperty, true);
            FrameworkElementFactory content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.ContentSourceProperty, "Content");
            dock.AppendChild(content);
            ControlTemplate template = new ControlTemplate(typeof(XamDockManager)) { VisualTree = dock };
            template.Seal();
            return template;
        }
        #endregion

        #region Layout file
        /// <summary>
        /// Writes the layout as XML: per split pane its location and size, per content pane its name,
        /// whether it is shown and whether it is the active one.
        /// </summary>
        public void SaveLayout(Stream stream)
        {
            XElement root = new XElement(LAYOUT_ROOT, new XAttribute("version", "1"));
            for (int i = 0; i < m_panes.Count; i++)
            {
                SplitPane splitPane = m_panes[i];
                root.Add(new XElement("SplitPane",
                    new XAttribute("index", i),
                    new XAttribute("name", splitPane.Name ?? string.Empty),
                    new XAttribute("location", GetInitialLocation(splitPane)),
                    new XAttribute("width", ToText(splitPane.ActualWidth > 0 ? splitPane.ActualWidth : splitPane.Width)),
                    new XAttribute("height", ToText(splitPane.ActualHeight > 0 ? splitPane.ActualHeight : splitPane.Height))));
            }

            foreach (ContentPane pane in this.GetContentPanes().Where(p => !string.IsNullOrEmpty(p.Name)))
            {
                root.Add(new XElement("ContentPane",
                    new XAttribute("name", pane.Name),
                    new XAttribute("visibility", pane.Visibility),
                    new XAttribute("isActive", pane.IsActivePane)));
            }

            new XDocument(root).Save(stream);
        }

        /// <summary>
        /// Reads a layout written by SaveLayout and applies it to the panes of the same names.
        /// </summary>
        /// <exception cref="InvalidDataException">The XML is not a layout of this dock manager</exception>
        public void LoadLayout(Stream stream)
        {
            XElement root = XDocument.Load(stream).Root;
            if (root == null || root.Name.LocalName != LAYOUT_ROOT)
            {
                throw new InvalidDataException("The file is not a dock layout (root element " + LAYOUT_ROOT + " expected).");
            }

            foreach (XElement element in root.Elements("SplitPane"))
            {
                string name = (string)element.Attribute("name");
                int index;
                SplitPane splitPane = !string.IsNullOrEmpty(name)
                    ? m_panes.FirstOrDefault(p => p.Name == name)
                    : (int.TryParse((string)element.Attribute("index"), NumberStyles.Integer, CultureInfo.InvariantCulture, out index) && index >= 0 && index < m_panes.Count ? m_panes[index] : null);
                if (splitPane == null)
                {
                    continue;
                }

                InitialPaneLocation location;
                if (Enum.TryParse((string)element.Attribute("location"), out location))
                {
                    SetInitialLocation(splitPane, location);
                }

                double size;
                if (double.TryParse((string)element.Attribute("width"), NumberStyles.Float, CultureInfo.InvariantCulture, out size) && size > 0)
                {
                    splitPane.Width = size;
                }

                if (double.TryParse((string)element.Attribute("height"), NumberStyles.Float, CultureInfo.InvariantCulture, out size) && size > 0 &&
                    location != InitialPaneLocation.DockedLeft && location != InitialPaneLocation.DockedRight)
                {
                    splitPane.Height = size;
                }
            }

            List<ContentPane> panes = this.GetContentPanes();
            ContentPane active = null;
            foreach (XElement element in root.Elements("ContentPane"))
            {
                string name = (string)element.Attribute("name");
                ContentPane pane = panes.FirstOrDefault(p => p.Name == name);
                if (pane == null)
                {
                    continue;
                }

                Visibility visibility;
                if (Enum.TryParse((string)element.Attribute("visibility"), out visibility))
                {
                    pane.Visibility = visibility;
                }

                if ((string)element.Attribute("isActive") == bool.TrueString)
                {
                    active = pane;
                }
            }

            this.ArrangePanes();
            if (active != null && active.Visibility == Visibility.Visible)
            {
                active.Activate();
            }
        }

        private static string ToText(double p_value)
        {
            return double.IsNaN(p_value) ? "NaN" : p_value.ToString("R", CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
