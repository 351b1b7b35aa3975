/*
 * Moves the selected series' Y-axis scale and steps the chart's X-axis time scale through fixed
 * lists of values. It also lays out the Y-axis grid bands of visible series, either all stacked on
 * the same span or one after another. Every method works on the chart data reached through
 * App.Doc.MainFrame.ChartView.ChartData and changes it in place. The two layout methods pass any
 * exception to CommonFunc.ProcException instead of throwing it.
 */
using System;
using System.Linq;
using CMTimeChart.Models;
using CMIntegrator.Common;
using TimeChartComponent;

namespace CMTimeChart.Common
{
    public partial class ChartControl
    {
        /// <summary>
        /// Moves the selected series' scale bounds by a quarter of the current span, and does
        /// nothing when no series is selected.
        /// </summary>
        public static void ScaleLower()
        {
            SeriesData l_SelectedSeries = App.Doc.MainFrame.ChartView.ChartData.GetSelectedSeries();
            if (l_SelectedSeries == null)
            {
                return;
            }

            // The device is looked up by the series key only so its DeviceType can be passed to
            // subWithLimit with each bound.
            LoggingDevice l_Dev = App.Doc.TriggerConditionDataList.GetDevice(l_SelectedSeries.Series.PrimaryKey);

            // The step is max/4 - min/4, with each bound divided by 4 before the subtraction: for
            // max 100 and min 0 the step is 25.
            dynamic l_Diff = l_SelectedSeries.Series.ScaleMaxValue / 4 - l_SelectedSeries.Series.ScaleMinValue / 4;
            // A step below 1 is raised to 1. For max 2 and min 0 the step is 0 with integer
            // division or 0.5 otherwise, and it becomes 1 either way.
            if (l_Diff < 1)
            {
                l_Diff = 1;
            }
            dynamic l_ToMax = subWithLimit(l_Dev.DeviceType, l_SelectedSeries.Series.ScaleMaxValue, l_Diff);
            dynamic l_ToMin = subWithLimit(l_Dev.DeviceType, l_SelectedSeries.Series.ScaleMinValue, l_Diff);

            // 最大値が最小値以下になる場合は処理しない
            if (l_ToMax <= l_ToMin)
            {
                return;
            }

            // 変化がない場合は処理しない
            if (l_SelectedSeries.Series.ScaleMaxValue == l_ToMax && l_SelectedSeries.Series.ScaleMinValue == l_ToMin)
            {
                return;
            }


            // Both bounds are written only after every check has passed, so the series never holds
            // half of an update.
            l_SelectedSeries.Series.ScaleMaxValue = l_ToMax;
            l_SelectedSeries.Series.ScaleMinValue = l_ToMin;
        }

        /// <summary>
        /// Steps the X-axis unit value one entry back in the list for the current unit type. A
        /// value that is not in the list, or that is already the first entry, is left as it is.
        /// </summary>
        public static void TimeScaleExpand()
        {
            TimeChartData l_ChartData = App.Doc.MainFrame.ChartView.ChartData;

            // The lists are in ascending order, so index - 1 gives the next smaller value and
            // index + 1 the next larger one.
            uint[] l_MilliScaleList = new uint[] {500, 1000};
            uint[] l_SecScaleList = new uint[] {1, 2, 3, 4, 5, 6, 10, 15, 30};
            uint[] l_MinScaleList = new uint[] {1, 2, 3, 4, 5, 6, 10, 15, 30};
            uint[] l_HourScaleList = new uint[] {1, 2, 3, 4, 6, 12, 24};

            switch (l_ChartData.XAxis.XAxisUnitType)
            {
                case TimeChartData.XAxisUnitTypes.Millisec:
                    for (int l_Index = 0; l_Index < l_MilliScaleList.Length; l_Index++)
                    {
                        if (l_MilliScaleList[l_Index] == l_ChartData.XAxis.XAxisUnitValue)
                        {
                            // Index 0 is the first entry, so there is no smaller value to move to:
                            // 500 ms stays at 500, and 1000 ms becomes 500.
                            if (l_Index != 0)
                            {
                                l_ChartData.XAxis.XAxisUnitValue = (int)l_MilliScaleList[l_Index - 1];
                            }
                            break;
                        }
                    }
                    break;

                case TimeChartData.XAxisUnitTypes.SecKeep:
                case TimeChartData.XAxisUnitTypes.SecSaveData:
                    // The seconds units are not tied to a list and count down by one, with 1 as
                    // the floor.
                    if (l_ChartData.XAxis.XAxisUnitValue > 1)
                    {
                        l_ChartData.XAxis.XAxisUnitValue--;
                    }
                    break;

                // The Min unit type looks its value up in l_SecScaleList. That list holds the same
                // numbers as l_MinScaleList.
                case TimeChartData.XAxisUnitTypes.Min:
                    for (int l_Index = 0; l_Index < l_SecScaleList.Length; l_Index++)
                    {
                        if (l_SecScaleList[l_Index] == l_ChartData.XAxis.XAxisUnitValue)
                        {
                            if (l_Index != 0)
                            {
                                l_ChartData.XAxis.XAxisUnitValue = (int)l_SecScaleList[l_Index - 1];
                            }
                            break;
                        }
                    }
                    break;

                case TimeChartData.XAxisUnitTypes.Hour:
                    for (int l_Index = 0; l_Index < l_MinScaleList.Length; l_Index++)
                    {
                        if (l_MinScaleList[l_Index] == l_ChartData.XAxis.XAxisUnitValue)
                        {
                            if (l_Index != 0)
                            {
                                l_ChartData.XAxis.XAxisUnitValue = (int)l_MinScaleList[l_Index - 1];
                            }
                            break;
                        }
                    }
                    break;

                // For Day the value steps through the hour list: 6 becomes 4, and 1 stays at 1.
                case TimeChartData.XAxisUnitTypes.Day:
                    for (int l_Index = 0; l_Index < l_HourScaleList.Length; l_Index++)
                    {
                        if (l_HourScaleList[l_Index] == l_ChartData.XAxis.XAxisUnitValue)
                        {
                            if (l_Index != 0)
                            {
                                l_ChartData.XAxis.XAxisUnitValue = (int)l_HourScaleList[l_Index - 1];
                            }
                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Mirror of TimeScaleExpand that moves one entry forward in the same lists. Values that
        /// are not listed, and values at the last entry, are left unchanged.
        /// </summary>
        public static void TimeScaleReduce()
        {
            TimeChartData l_ChartData = App.Doc.MainFrame.ChartView.ChartData;

            uint[] l_MilliScaleList = new uint[] {500, 1000};
            uint[] l_SecScaleList = new uint[] {1, 2, 3, 4, 5, 6, 10, 15, 30};
            uint[] l_MinScaleList = new uint[] {1, 2, 3, 4, 5, 6, 10, 15, 30};
            uint[] l_HourScaleList = new uint[] {1, 2, 3, 4, 6, 12, 24};

            switch (l_ChartData.XAxis.XAxisUnitType)
            {
                case TimeChartData.XAxisUnitTypes.Millisec:
                    for (int l_Index = 0; l_Index < l_MilliScaleList.Length; l_Index++)
                    {
                        if (l_MilliScaleList[l_Index] == l_ChartData.XAxis.XAxisUnitValue)
                        {
                            // Checking against Length stops the step at the last entry: 1000 ms
                            // stays at 1000, while 500 becomes 1000.
                            if (l_Index + 1 != l_MilliScaleList.Length)
                            {
                                l_ChartData.XAxis.XAxisUnitValue = (int)l_MilliScaleList[l_Index + 1];
                            }
                            break;
                        }
                    }
                    break;

                case TimeChartData.XAxisUnitTypes.SecKeep:
                case TimeChartData.XAxisUnitTypes.SecSaveData:
                    // The seconds units count up by one, with 1000 as the ceiling.
                    if (l_ChartData.XAxis.XAxisUnitValue < 1000)
                    {
                        l_ChartData.XAxis.XAxisUnitValue++;
                    }
                    break;

                case TimeChartData.XAxisUnitTypes.Min:
                    for (int l_Index = 0; l_Index < l_SecScaleList.Length; l_Index++)
                    {
                        if (l_SecScaleList[l_Index] == l_ChartData.XAxis.XAxisUnitValue)
                        {
                            if (l_Index + 1 != l_SecScaleList.Length)
                            {
                                l_ChartData.XAxis.XAxisUnitValue = (int)l_SecScaleList[l_Index + 1];
                            }
                            break;
                        }
                    }
                    break;

                case TimeChartData.XAxisUnitTypes.Hour:
                    for (int l_Index = 0; l_Index < l_MinScaleList.Length; l_Index++)
                    {
                        if (l_MinScaleList[l_Index] == l_ChartData.XAxis.XAxisUnitValue)
                        {
                            if (l_Index + 1 != l_MinScaleList.Length)
                            {
                                l_ChartData.XAxis.XAxisUnitValue = (int)l_MinScaleList[l_Index + 1];
                            }
                            break;
                        }
                    }
                    break;

                // For Day, 6 becomes 12 and 24 stays at 24.
                case TimeChartData.XAxisUnitTypes.Day:
                    for (int l_Index = 0; l_Index < l_HourScaleList.Length; l_Index++)
                    {
                        if (l_HourScaleList[l_Index] == l_ChartData.XAxis.XAxisUnitValue)
                        {
                            if (l_Index + 1 != l_HourScaleList.Length)
                            {
                                l_ChartData.XAxis.XAxisUnitValue = (int)l_HourScaleList[l_Index + 1];
                            }
                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// 選択中のデータ系列に紐づくデバイスを取得
        /// </summary>
        /// <returns>紐づくデバイス情報 対象なしはnullを返す</returns>
        public static LoggingDevice GetSelectedSeriesDevice()
        {
            SeriesData l_SelectedSeries = App.Doc.MainFrame.ChartView.ChartData.GetSelectedSeries();
            if (l_SelectedSeries == null)
            {
                return null;
            }
            // This can still give null if GetDevice finds no device for the key, and callers must
            // handle both null cases.
            LoggingDevice l_Dev = App.Doc.TriggerConditionDataList.GetDevice(l_SelectedSeries.Series.PrimaryKey);
            return l_Dev;
        }

        /// <summary>
        /// Places every visible series on the same grid span starting at 0, so the series overlay
        /// one another. With YAxisViewGridCount 10, each series gets grids 0 to 8 with a count of
        /// 9.
        /// </summary>
        public static void SetHoverDisp()
        {
            try
            {
                TimeChartData l_TimeChartData = App.Doc.MainFrame.ChartView.ChartData;
                for (int i = 0; i < l_TimeChartData.Series.Count(); i++)
                {
                    SeriesData l_SeriData = l_TimeChartData.Series[i];
                    // Hidden series keep their current grid settings.
                    if (!l_SeriData.Series.Visibled)
                    {
                        continue;
                    }
                    l_SeriData.Series.SetScaleGrid(0, (int)(App.Doc.DisplaySetting.YAxisViewGridCount - 2), (uint)(App.Doc.DisplaySetting.YAxisViewGridCount - 1));
                }
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, false);
            }
        }

        /// <summary>
        /// Stacks visible series into separate grid bands, walking the series list forward or
        /// backward as p_Ascending selects. When p_KeepGridCount is true, each series keeps its
        /// existing band height instead of getting an equal share.
        /// </summary>
        public static void SetAlignDisp(bool p_Ascending, bool p_KeepGridCount = false)
        {
            try
            {
                TimeChartData l_TimeChartData = App.Doc.MainFrame.ChartView.ChartData;
                int l_VisibleCount = 0;
                int l_Start = 0;
                foreach (SeriesData l_SeriData in l_TimeChartData.Series)
                {
                    if (l_SeriData.Series.Visibled)
                    {
                        l_VisibleCount++;
                    }
                }
                // With no visible series the share computed below would divide by zero, so the
                // method returns before it.
                if (l_VisibleCount == 0)
                {
                    return;
                }
                //Y軸最大グリッド数を表示データ数で分割して１Yデータが占有するグリッド数を算出
                int l_YDivIndex = App.Doc.DisplaySetting.YAxisViewGridCount / l_VisibleCount - 1;
                // Example: 10 view grids and 3 visible series give 10/3 - 1 = 2 grids each. With 6
                // series, 10/6 - 1 = 0, which is raised to 1.
                if (l_YDivIndex < 1 ){
                    //Y軸最大グリッド数以上のデータを表示しようとしている状態
                    l_YDivIndex = 1;
                }

                int l_MaxGrid = 0;
                int l_GridCount = 0;
                for (int i = 0; i < l_TimeChartData.Series.Count(); i++)
                {
                    // When descending, the loop reads the list from the end, so the last series
                    // gets the band that starts at 0.
                    int l_Index = p_Ascending ? i : l_TimeChartData.Series.Count() - 1 - i;
                    SeriesData l_SeriData = l_TimeChartData.Series[l_Index];
                    if (!l_SeriData.Series.Visibled)
                    {
                        continue;
                    }
                    //表示チャートの情報(Y軸最小グリッド/Y軸最大グリッド)を設定
                    l_GridCount = p_KeepGridCount
                                    ? l_SeriData.Series.ScaleMaxGrid - l_SeriData.Series.ScaleMinGrid + 1
                                    : l_YDivIndex;

                    l_SeriData.Series.SetScaleGrid(l_Start, l_Start + (l_GridCount - 1), (uint)l_GridCount);

                    if (!p_KeepGridCount)
                    {
                        // The scale interval is set to the band height only when the layout is
                        // recomputed, which keeps it in line with the new grid count.
                        l_SeriData.Series.ScaleInterval = (uint)l_GridCount;
                    }

                    // This reads the value back from the series after SetScaleGrid. Bands only
                    // move upward, so the last visible series processed ends up holding the
                    // highest grid.
                    l_MaxGrid = l_SeriData.Series.ScaleMaxGrid;

                    // The extra +1 leaves one empty grid between bands. With 3 series of 2 grids
                    // the bands are 0–1, 3–4 and 6–7.
                    l_Start += l_GridCount + 1;
                }
                //グリッド位置がY軸の表示枠を超えた場合はスクロールで表示されるよう設定
                if (l_MaxGrid > App.Doc.DisplaySetting.YAxisViewGridCount - 1)
                {
                    l_TimeChartData.YAxis.YAxisViewGridCount = App.Doc.DisplaySetting.YAxisViewGridCount;
                    l_TimeChartData.YAxis.YAxisTotalGridCount = App.Doc.DisplaySetting.YAxisMaxGridCount;
                }
            }
            catch(Exception ex)
            {
                CommonFunc.ProcException(ex, false);
            }
        }
    }
}
