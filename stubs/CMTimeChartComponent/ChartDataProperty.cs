// Stand-in for CMTimeChartComponent (not served here): written from its callers in CMTimeChart.
// The colours of the chart's view.
using System.Windows.Media;

namespace TimeChartComponent
{
    /// <summary>
    /// The colours of the view; each change raises the view's ChartPropertyChanged.
    /// </summary>
    public class ChartDataProperty
    {
        #region Field
        private readonly TimeChartData m_Owner;
        private Color m_BackgroundColor = Colors.LightSlateGray;
        private Color m_ChartPanelColor = Colors.Black;
        private Color m_GridLineColor = Colors.DarkGray;
        private Color m_ScaleLineColor = Colors.White;
        private Color m_MessageColor = Colors.White;
        #endregion

        internal ChartDataProperty(TimeChartData p_Owner)
        {
            m_Owner = p_Owner;
        }

        #region Property
        /// <summary>The colour around the chart panel.</summary>
        public Color BackgroundColor
        {
            get { return m_BackgroundColor; }
            set { if (m_BackgroundColor != value) { m_BackgroundColor = value; this.Raise(TimeChartData.ChartViewPropertyIndex.BackgroundColor); } }
        }

        /// <summary>The colour of the chart panel, behind the series.</summary>
        public Color ChartPanelColor
        {
            get { return m_ChartPanelColor; }
            set { if (m_ChartPanelColor != value) { m_ChartPanelColor = value; this.Raise(TimeChartData.ChartViewPropertyIndex.ChartPanelColor); } }
        }

        /// <summary>The colour of the grid lines.</summary>
        public Color GridLineColor
        {
            get { return m_GridLineColor; }
            set { if (m_GridLineColor != value) { m_GridLineColor = value; this.Raise(TimeChartData.ChartViewPropertyIndex.GridLineColor); } }
        }

        /// <summary>The colour of the time scale line along the panel's bottom.</summary>
        public Color ScaleLineColor
        {
            get { return m_ScaleLineColor; }
            set { if (m_ScaleLineColor != value) { m_ScaleLineColor = value; this.Raise(TimeChartData.ChartViewPropertyIndex.ScaleLineColor); } }
        }

        /// <summary>The colour of the view's messages.</summary>
        public Color MessageColor
        {
            get { return m_MessageColor; }
            set { if (m_MessageColor != value) { m_MessageColor = value; this.Raise(TimeChartData.ChartViewPropertyIndex.MessageColor); } }
        }
        #endregion

        private void Raise(TimeChartData.ChartViewPropertyIndex p_Index)
        {
            m_Owner.OnChartPropertyChanged(this, p_Index);
        }
    }
}
