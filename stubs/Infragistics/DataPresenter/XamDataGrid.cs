// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The grid control the programs derive their grids from.
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// A grid of records laid out as ViewSettings say.
    /// </summary>
    public class XamDataGrid : DataPresenterBase
    {
        private GridViewSettings m_viewSettings;

        /// <summary>Creates an empty grid.</summary>
        public XamDataGrid()
        {
            this.ViewSettings = new GridViewSettings();
        }

        /// <summary>How the records are laid out.</summary>
        public GridViewSettings ViewSettings
        {
            get { return m_viewSettings; }
            set
            {
                if (m_viewSettings != null)
                {
                    m_viewSettings.Changed -= this.ViewSettings_Changed;
                }

                m_viewSettings = value ?? new GridViewSettings();
                m_viewSettings.Changed += this.ViewSettings_Changed;
                this.OnOrientationChanged();
            }
        }

        /// <summary>The orientation of ViewSettings.</summary>
        internal override Orientation LayoutOrientation
        {
            get { return m_viewSettings != null ? m_viewSettings.Orientation : Orientation.Vertical; }
        }

        private void ViewSettings_Changed(object sender, System.EventArgs e)
        {
            this.OnOrientationChanged();
        }
    }
}
