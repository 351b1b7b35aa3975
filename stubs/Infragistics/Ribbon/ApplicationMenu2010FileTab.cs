// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ApplicationMenu2010: the backstage is placed below its File tab). Compiled into InfragisticsWindows (005).
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// The File tab that the ribbon shows in its application menu site in the Office2010 mode: it shows the backstage's
    /// caption and opens or closes the backstage.
    /// </summary>
    public class ApplicationMenu2010FileTab : Button
    {
        #region Member
        private readonly ApplicationMenu2010 m_menu;
        #endregion

        /// <summary>
        /// Creates the File tab of p_menu.
        /// </summary>
        internal ApplicationMenu2010FileTab(ApplicationMenu2010 p_menu)
        {
            m_menu = p_menu;
            this.SetBinding(ContentProperty, new Binding("Caption") { Source = p_menu });
        }

        #region Property
        /// <summary>The backstage the tab opens.</summary>
        internal ApplicationMenu2010 Menu
        {
            get { return m_menu; }
        }
        #endregion

        #region Method
        /// <summary>
        /// Opens the backstage, or closes it when open.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            if (m_menu.IsOpen)
            {
                m_menu.Close();
            }
            else
            {
                m_menu.Show();
            }
        }
        #endregion
    }
}
