// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ApplicationMenu2010 fits the backstage into the host's areas; IRibbonWindow). Compiled into InfragisticsWindows (005).
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// The content of a ribbon window: the ribbon at the top (RibbonAreaMargin around it) and the window's content
    /// below (BackgroundAreaMargin around it).
    /// </summary>
    public class RibbonWindowContentHost : ContentControl
    {
        #region Dependency properties
        /// <summary>The ribbon at the top.</summary>
        public static readonly DependencyProperty RibbonProperty = DependencyProperty.Register(
            "Ribbon", typeof(XamRibbon), typeof(RibbonWindowContentHost), new FrameworkPropertyMetadata(null, OnRibbonChanged));

        /// <summary>The margin around the content area (below the ribbon).</summary>
        public static readonly DependencyProperty BackgroundAreaMarginProperty = DependencyProperty.Register(
            "BackgroundAreaMargin", typeof(Thickness), typeof(RibbonWindowContentHost), new FrameworkPropertyMetadata(new Thickness()));

        /// <summary>The margin around the ribbon.</summary>
        public static readonly DependencyProperty RibbonAreaMarginProperty = DependencyProperty.Register(
            "RibbonAreaMargin", typeof(Thickness), typeof(RibbonWindowContentHost), new FrameworkPropertyMetadata(new Thickness()));
        #endregion

        #region Member
        private static readonly ControlTemplate s_template = CreateTemplate();
        #endregion

        /// <summary>
        /// Creates the host.
        /// </summary>
        public RibbonWindowContentHost()
        {
            this.Template = s_template;
            this.Focusable = false;
        }

        #region Property
        /// <summary>The ribbon at the top.</summary>
        public XamRibbon Ribbon
        {
            get { return (XamRibbon)this.GetValue(RibbonProperty); }
            set { this.SetValue(RibbonProperty, value); }
        }

        /// <summary>The margin around the content area.</summary>
        public Thickness BackgroundAreaMargin
        {
            get { return (Thickness)this.GetValue(BackgroundAreaMarginProperty); }
            set { this.SetValue(BackgroundAreaMarginProperty, value); }
        }

        /// <summary>The margin around the ribbon.</summary>
        public Thickness RibbonAreaMargin
        {
            get { return (Thickness)this.GetValue(RibbonAreaMarginProperty); }
            set { this.SetValue(RibbonAreaMarginProperty, value); }
        }

        /// <summary>Whether the ribbon's theme is Office 2013.</summary>
        public bool IsOffice2013Theme
        {
            get { return this.Ribbon != null && this.Ribbon.IsOffice2013Theme; }
        }

        /// <summary>The height of the caption area at the host's top: the ribbon's caption (0 without a ribbon).</summary>
        public double CaptionHeightResolved
        {
            get { return this.Ribbon != null ? (double)this.Ribbon.GetValue(XamRibbon.CaptionHeightProperty) : 0.0; }
        }

        /// <summary>The content and the ribbon.</summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                ArrayList children = new ArrayList();
                IEnumerator content = base.LogicalChildren;
                while (content != null && content.MoveNext())
                {
                    children.Add(content.Current);
                }

                if (this.Ribbon != null)
                {
                    children.Add(this.Ribbon);
                }

                return children.GetEnumerator();
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// The host that p_element lies in (null where it lies in none).
        /// </summary>
        public static RibbonWindowContentHost GetContentHost(DependencyObject p_element)
        {
            return p_element == null ? null : Utilities.GetAncestorFromType(p_element, typeof(RibbonWindowContentHost), true) as RibbonWindowContentHost;
        }

        /// <summary>
        /// The ribbon docked at the top, the content below.
        /// </summary>
        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory dock = new FrameworkElementFactory(typeof(DockPanel));
            dock.SetValue(DockPanel.LastChildFillProperty, true);

            FrameworkElementFactory ribbon = new FrameworkElementFactory(typeof(ContentPresenter));
            ribbon.SetValue(DockPanel.DockProperty, Dock.Top);
            ribbon.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(RibbonProperty));
            ribbon.SetValue(FrameworkElement.MarginProperty, new TemplateBindingExtension(RibbonAreaMarginProperty));
            dock.AppendChild(ribbon);

            FrameworkElementFactory background = new FrameworkElementFactory(typeof(Border));
            background.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            background.SetValue(FrameworkElement.MarginProperty, new TemplateBindingExtension(BackgroundAreaMarginProperty));
            FrameworkElementFactory content = new FrameworkElementFactory(typeof(ContentPresenter));
            background.AppendChild(content);
            dock.AppendChild(background);

            return new ControlTemplate(typeof(RibbonWindowContentHost)) { VisualTree = dock };
        }
        #endregion

        #region Events
        private static void OnRibbonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RibbonWindowContentHost host = (RibbonWindowContentHost)d;
            if (e.OldValue != null)
            {
                host.RemoveLogicalChild(e.OldValue);
            }

            if (e.NewValue != null)
            {
                host.AddLogicalChild(e.NewValue);
            }
        }
        #endregion
    }
}
