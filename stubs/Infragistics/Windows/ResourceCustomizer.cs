// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The programs replace the controls' texts (menus, tooltips, validation messages) with their own translations.
using System.Collections.Generic;

namespace Infragistics.Windows
{
    /// <summary>
    /// Texts of a control library that the application replaces by name.
    /// </summary>
    internal class ResourceCustomizer
    {
        private readonly Dictionary<string, string> m_strings = new Dictionary<string, string>();
        private readonly object m_lock = new object();

        /// <summary>
        /// Replaces the text of the given name.
        /// </summary>
        public void SetCustomizedString(string p_name, string p_value)
        {
            lock (m_lock)
            {
                if (p_value == null)
                {
                    m_strings.Remove(p_name);
                }
                else
                {
                    m_strings[p_name] = p_value;
                }
            }
        }

        /// <summary>
        /// The text of the given name: the replacement where one was set, p_default otherwise.
        /// </summary>
        public string GetCustomizedString(string p_name, string p_default)
        {
            lock (m_lock)
            {
                string value;
                return m_strings.TryGetValue(p_name, out value) ? value : p_default;
            }
        }
    }
}
