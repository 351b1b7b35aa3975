// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 001 (XamPieChart).
// The data chart: the licensed product whose licence the charts (XamPieChart) ask for. There is no licence here,
// so creating one is refused with a LicenseException.
using System.ComponentModel;
using System.Windows.Controls;
using Infragistics.Shared;
using Infragistics.Windows.Licensing;

namespace Infragistics.Controls.Charts
{
    /// <summary>
    /// The data chart; its licence covers the charts.
    /// </summary>
    [UltraLicense("XamDataChart", UltraLicenseAttribute.WpfProductType.DataChart)]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    public class XamDataChart : Control
    {
        /// <summary>
        /// Creates the chart once its licence is validated (throws LicenseException without one).
        /// </summary>
        public XamDataChart()
        {
            Infragistics.Windows.Utilities.ValidateLicense(typeof(XamDataChart), this);
        }
    }
}
