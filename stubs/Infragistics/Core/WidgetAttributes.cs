// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 001 (XamPieChart).
// Marks of the controls shared with Infragistics' other platforms: the module a control's widget belongs to, and its main widget.
using System;

namespace Infragistics
{
    /// <summary>
    /// The widget module a control belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class WidgetModuleAttribute : Attribute
    {
        private readonly string m_moduleName;

        /// <summary>
        /// Names the module.
        /// </summary>
        public WidgetModuleAttribute(string p_moduleName)
        {
            m_moduleName = p_moduleName;
        }

        /// <summary>The module's name.</summary>
        public string ModuleName
        {
            get { return m_moduleName; }
        }
    }

    /// <summary>
    /// The main widget of a control.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class MainWidgetAttribute : Attribute
    {
        private readonly string m_widgetName;

        /// <summary>
        /// Names the widget.
        /// </summary>
        public MainWidgetAttribute(string p_widgetName)
        {
            m_widgetName = p_widgetName;
        }

        /// <summary>The widget's name.</summary>
        public string WidgetName
        {
            get { return m_widgetName; }
        }
    }
}
