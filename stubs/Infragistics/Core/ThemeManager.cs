// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 001 (XamPieChart).
// The controls register themselves once (their static constructors), so that a theme applied later reaches them.
using System;
using System.Collections.Generic;

namespace Infragistics.Themes
{
    /// <summary>
    /// Keeps the control types that take the Infragistics themes.
    /// </summary>
    public static class ThemeManager
    {
        private static readonly List<Type> s_controls = new List<Type>();
        private static readonly object s_lock = new object();

        /// <summary>
        /// Registers a control type (once; a second registration is ignored).
        /// </summary>
        public static void RegisterControl(Type p_controlType)
        {
            if (p_controlType == null)
            {
                throw new ArgumentNullException("p_controlType");
            }

            lock (s_lock)
            {
                if (!s_controls.Contains(p_controlType))
                {
                    s_controls.Add(p_controlType);
                }
            }
        }
    }
}
