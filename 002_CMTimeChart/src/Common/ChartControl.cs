/*
 * Widens the selected series' axis range outward by a quarter of its span, adjusted per device
 * type by the limit helpers, and writes back only a valid, changed range.
 */
using CMTimeChart.Models;
using System.Windows;
using System.Windows.Controls;

namespace CMTimeChart.Common
{
    public partial class ChartControl
    {
        /// <summary>
        /// スケール縮小
        /// </summary>
        public static void ScaleReduce()
        {
            var series = App.Doc.MainFrame.ChartView.ChartData.GetSelectedSeries();
            if (series == null)
            {
                return;
            }
            LoggingDevice device = App.Doc.TriggerConditionDataList.GetDevice(series.Series.PrimaryKey);
            // Max 100 and min 0 give a step of 25, so the range becomes -25 to 125.
            dynamic scaleUnit = series.Series.ScaleMaxValue / 4 - series.Series.ScaleMinValue / 4; //とりあえずスケール小をメインに目盛りは4分割で見る
            // A span under 4 can yield a step below 1, so it is raised to 1 to keep the bounds
            // moving.
            if(scaleUnit<1)
            {
                scaleUnit = 1;
            }
            dynamic addScaleValue = addWithLimit(device.DeviceType, series.Series.ScaleMaxValue, scaleUnit);
            dynamic subScaleValue = subWithLimit(device.DeviceType, series.Series.ScaleMinValue, scaleUnit);
            // Bounds that meet or cross after limiting would make an empty axis, so nothing is
            // applied.
            if (addScaleValue <= subScaleValue)
            {
                return;
            }
            if(series.Series.ScaleMaxValue == addScaleValue 
                && series.Series.ScaleMinValue == subScaleValue)
            {
                //変更無し
                return;
            }
            series.Series.ScaleMaxValue = addScaleValue;
            series.Series.ScaleMinValue = subScaleValue;
        }
    }
}
