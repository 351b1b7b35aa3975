/*
 * Shifts the selected series' scale window upward by a quarter of its span, doing nothing when no
 * series is selected or the shifted bounds are invalid or unchanged.
 */
using CMTimeChart.Models;
using CMTimeChart.Properties;
using TimeChartComponent;
using System.Windows;
using System.Windows.Threading;

namespace CMTimeChart.Common
{
    public partial class ChartControl
    {
        /// <summary>
        /// スケールを上げます
        /// </summary>
        public static void ScaleRaise()
        {
            SeriesData series = App.Doc.MainFrame.ChartView.ChartData.GetSelectedSeries();
            if (series == null)
            {
                return;
            }
            LoggingDevice device = App.Doc.TriggerConditionDataList.GetDevice(series.Series.PrimaryKey);

            // A quarter of the span, at least 1: max 100 and min 0 give 25, moving the window to
            // 25–125.
            dynamic range = series.Series.ScaleMaxValue / 4 - series.Series.ScaleMinValue / 4;
            if (range < 1)
            {
                range = 1;
            }

            dynamic max = addWithLimit(device.DeviceType, series.Series.ScaleMaxValue, range);
            dynamic min = addWithLimit(device.DeviceType, series.Series.ScaleMinValue, range);
            // Abort if addWithLimit leaves max not above min.
            if (max <= min)
            {
                return;
            }

            // Skip assignment when neither bound would change.
            if (series.Series.ScaleMaxValue == max && series.Series.ScaleMinValue == min)
            {
                return;
            }

            series.Series.ScaleMaxValue = max;
            series.Series.ScaleMinValue = min;
        }
    }
}
