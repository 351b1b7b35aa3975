using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using Infragistics.Controls.Charts;
using Infragistics;
using Infragistics.Shared;
using Infragistics.Windows.Licensing;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Runtime.CompilerServices;


namespace Infragistics.Controls.Charts
{
    [WidgetModule("PieChart")]



	[UltraLicense("XamPieChart", UltraLicenseAttribute.WpfProductType.DataChart)]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [MainWidget("PieChart")]



    public class XamPieChart : PieChartBase
    {
        internal override PieChartBaseView CreateView()
        {
            return new XamPieChartView(this);
        }

        internal override void OnViewCreated(PieChartBaseView view)
        {
            base.OnViewCreated(view);

            this.PieChartView = (XamPieChartView)view;
        }

        internal XamPieChartView PieChartView
        {
            get;
            set;
        }

        static XamPieChart()
        {
            Themes.ThemeManager.RegisterControl(typeof(XamPieChart));
        }

        /// <summary>
        /// Initializes an instance of the XamPieChart control.
        /// </summary>
        public XamPieChart()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                new CommandBase();
            }

            DefaultStyleKey = typeof(XamPieChart);

            Infragistics.Windows.Utilities.ValidateLicense(typeof(XamDataChart), this);
        }
    }

    internal class XamPieChartView : PieChartBaseView
    {
        protected XamPieChart PieChartModel { get; set; }

        public XamPieChartView(XamPieChart model)
            : base(model)
        {
            this.PieChartModel = model;
        }
    }
}
