/*
 * Menu command handlers for the chart, all static, each fetching the chart data from
 * App.Doc.MainFrame.ChartView.ChartData and acting on it. The visibility and selection commands
 * keep three copies of the same cursor flags in step: the chart's Cursors object,
 * App.Doc.CursorInfo, and the menu view-model's Visibility properties. The chart's value is
 * handled first and then copied outward. The Reverse methods flip a chart flag, while the Set
 * methods only push the chart's current flags out to the other two copies without changing them.
 * Zoom commands step the axis grid counts by 4 within fixed bounds, and ScaleExpand narrows the
 * selected series' vertical scale.
 */
namespace CMTimeChart.Common
{
    public partial class ChartControl
    {
        #region Event - Menu

        /// <summary>
        /// ｶｰｿﾙAの表示/非表示切替
        /// </summary>
        public static void ReverseCursorVisibledA()
        {
            // The chart flag is flipped first, and CursorInfo and the menu then copy its new
            // value, so true ends as Visible in the menu and false as Collapsed.
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            chartData.Cursors.CursorVisibledA = !chartData.Cursors.CursorVisibledA;
            App.Doc.CursorInfo.CursorVisibledA = chartData.Cursors.CursorVisibledA;
            App.Doc.MainFrameVM.Menu.CursorAVisibility = (chartData.Cursors.CursorVisibledA) ? 
                System.Windows.Visibility.Visible : 
                System.Windows.Visibility.Collapsed;
        }
        
        /// <summary>
        /// ｶｰｿﾙBの表示/非表示切替
        /// </summary>
        public static void ReverseCursorVisibledB()
        {
            // Same flip-then-copy order as cursor A, applied to the B flag and the B menu item.
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            chartData.Cursors.CursorVisibledB = !chartData.Cursors.CursorVisibledB;
            App.Doc.CursorInfo.CursorVisibledB = chartData.Cursors.CursorVisibledB;
            App.Doc.MainFrameVM.Menu.CursorBVisibility = (chartData.Cursors.CursorVisibledB) ?
                System.Windows.Visibility.Visible :
                System.Windows.Visibility.Collapsed;
        }
        
        /// <summary>
        /// TrigﾗｲﾝとAB間のﾗｲﾝの表示/非表示切替
        /// </summary>
        public static void ReverseCursorVisibledT()
        {
            // Same flip-then-copy order for the T flag and its menu item.
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            chartData.Cursors.CursorVisibledT = !chartData.Cursors.CursorVisibledT;
            App.Doc.CursorInfo.CursorVisibledT = chartData.Cursors.CursorVisibledT;
            App.Doc.MainFrameVM.Menu.CursorTVisibility = (chartData.Cursors.CursorVisibledT) ?
                System.Windows.Visibility.Visible :
                System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// ｶｰｿﾙAの表示/非表示ｽﾃｰﾀｽをLoad時に適用
        /// </summary>
        public static void SetCursorVisibledA()
        {
            // Unlike ReverseCursorVisibledA, the chart flag is not changed; its existing value,
            // for example one just loaded, is copied to CursorInfo and the menu so the three
            // agree.
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            App.Doc.CursorInfo.CursorVisibledA = chartData.Cursors.CursorVisibledA;
            App.Doc.MainFrameVM.Menu.CursorAVisibility = (chartData.Cursors.CursorVisibledA) ?
                System.Windows.Visibility.Visible :
                System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// ｶｰｿﾙBの表示/非表示ｽﾃｰﾀｽをLoad時に適用
        /// </summary>
        public static void SetCursorVisibledB()
        {
            // Copies the B flag outward without flipping it, as SetCursorVisibledA does for A.
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            App.Doc.CursorInfo.CursorVisibledB = chartData.Cursors.CursorVisibledB;
            App.Doc.MainFrameVM.Menu.CursorBVisibility = (chartData.Cursors.CursorVisibledB) ?
                System.Windows.Visibility.Visible :
                System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// TrigﾗｲﾝとAB間のﾗｲﾝの表示/非表示ｽﾃｰﾀｽをLoad時に適用
        /// </summary>
        public static void SetCursorVisibledT()
        {
            // Copies the T flag outward without flipping it.
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            App.Doc.CursorInfo.CursorVisibledT = chartData.Cursors.CursorVisibledT;
            App.Doc.MainFrameVM.Menu.CursorTVisibility = (chartData.Cursors.CursorVisibledT) ?
                System.Windows.Visibility.Visible :
                System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// ｶｰｿﾙAを選択状態にする
        /// </summary>
        public static void CursorSelectA()
        {
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            // While simultaneous selection is on, the call does nothing, so A and B keep whatever
            // selection flags they had; otherwise A becomes selected and B deselected in the
            // chart, the menu and CursorInfo together.
            if (!chartData.Cursors.SimultaneousSelection)
            {
                chartData.Cursors.CursorSelectedA = true;
                App.Doc.MainFrameVM.Menu.CursorSelectAVisibility = System.Windows.Visibility.Visible;
                App.Doc.CursorInfo.CursorSelectedA = true;
                chartData.Cursors.CursorSelectedB = false;
                App.Doc.MainFrameVM.Menu.CursorSelectBVisibility = System.Windows.Visibility.Collapsed;
                App.Doc.CursorInfo.CursorSelectedB = false;
            }
        }

        /// <summary>
        /// ｶｰｿﾙBを選択状態にする
        /// </summary>
        public static void CursorSelectB()
        {
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            // Mirror of CursorSelectA: skipped during simultaneous selection, otherwise B is
            // selected and A cleared in all three places.
            if (!chartData.Cursors.SimultaneousSelection)
            {
                chartData.Cursors.CursorSelectedA = false;
                App.Doc.MainFrameVM.Menu.CursorSelectAVisibility = System.Windows.Visibility.Collapsed;
                App.Doc.CursorInfo.CursorSelectedA = false;
                chartData.Cursors.CursorSelectedB = true;
                App.Doc.MainFrameVM.Menu.CursorSelectBVisibility = System.Windows.Visibility.Visible;
                App.Doc.CursorInfo.CursorSelectedB = true;
            }
        }

        /// <summary>
        /// ｶｰｿﾙA、B同時選択の表示/非表示切替
        /// </summary>
        public static void ReverseSelectAB()
        {
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            // Flipped and written to the chart before anything else, so the CursorSelectA and
            // CursorSelectB calls below see the new value; their guard would make them do nothing
            // if it were still true.
            chartData.Cursors.SimultaneousSelection = !chartData.Cursors.SimultaneousSelection;
            App.Doc.MainFrameVM.Menu.CursorSelectABVisibility = (chartData.Cursors.SimultaneousSelection) ?
                System.Windows.Visibility.Visible :
                System.Windows.Visibility.Collapsed;
            App.Doc.CursorInfo.SimultaneousSelection = chartData.Cursors.SimultaneousSelection;
            // When simultaneous selection has just been turned off, a single cursor is reselected:
            // A if its chart flag is still set, otherwise B, so a state where neither was selected
            // also ends with B selected.
            if (!chartData.Cursors.SimultaneousSelection)
            {
                if (chartData.Cursors.CursorSelectedA)
                {
                    ChartControl.CursorSelectA();
                    App.Doc.MainFrameVM.Menu.CursorSelectBVisibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    App.Doc.MainFrameVM.Menu.CursorSelectAVisibility = System.Windows.Visibility.Collapsed;
                    ChartControl.CursorSelectB();
                }
            }
        }

        /// <summary>
        /// ｶｰｿﾙA、B同時選択の表示/非表示ｽﾃｰﾀｽをLoad時に適用
        /// </summary>
        public static void SetSelectAB()
        {
            // Same as ReverseSelectAB without the flip: the loaded SimultaneousSelection value is
            // shown in the menu and CursorInfo, and when it is off the single-selection state is
            // rebuilt from CursorSelectedA, falling back to B.
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            App.Doc.MainFrameVM.Menu.CursorSelectABVisibility = (chartData.Cursors.SimultaneousSelection) ?
                System.Windows.Visibility.Visible :
                System.Windows.Visibility.Collapsed;
            App.Doc.CursorInfo.SimultaneousSelection = chartData.Cursors.SimultaneousSelection;
            if (!chartData.Cursors.SimultaneousSelection)
            {
                if (chartData.Cursors.CursorSelectedA)
                {
                    ChartControl.CursorSelectA();
                    App.Doc.MainFrameVM.Menu.CursorSelectBVisibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    App.Doc.MainFrameVM.Menu.CursorSelectAVisibility = System.Windows.Visibility.Collapsed;
                    ChartControl.CursorSelectB();
                }
            }
        }

        /// <summary>
        /// ｶｰｿﾙAを表示領域内に収める位置に移動する
        /// </summary>
        public static void CursorMoveA()
        {
            // Delegates to the chart data, naming cursor A as the target and Over as the position
            // mode; CursorMoveB and CursorMoveT differ only in the target.
            App.Doc.MainFrame.ChartView.ChartData.SetViewPosition(
                TimeChartComponent.TimeChartData.ViewTargets.CursorA, TimeChartComponent.TimeChartData.ViewPositions.Over);
        }

        /// <summary>
        /// ｶｰｿﾙBを表示領域内に収める位置に移動する
        /// </summary>
        public static void CursorMoveB()
        {
            App.Doc.MainFrame.ChartView.ChartData.SetViewPosition(
                TimeChartComponent.TimeChartData.ViewTargets.CursorB, TimeChartComponent.TimeChartData.ViewPositions.Over);
        }

        /// <summary>
        /// TirgﾗｲﾝとAB間のﾗｲﾝを表示領域内に収める位置に移動する
        /// </summary>
        public static void CursorMoveT()
        {
            App.Doc.MainFrame.ChartView.ChartData.SetViewPosition(
                TimeChartComponent.TimeChartData.ViewTargets.CursorT, TimeChartComponent.TimeChartData.ViewPositions.Over);
        }

        /// <summary>
        /// 時間軸の拡大(ｽｹｰﾙ増、ﾏｽ目減)
        /// </summary>
        public static void XAxisExpand()
        {
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            // Expanding removes 4 grid cells but never goes below 10: a count of 14 becomes 10,
            // while 13 is left alone because 9 would fall under the minimum, so the step is
            // skipped rather than clamped.
            if (10 <= (chartData.XAxis.XAxisViewGridCount - 4))
            {
                chartData.XAxis.XAxisViewGridCount -= 4;
            }
        }

        /// <summary>
        /// 時間軸の縮小(ｽｹｰﾙ減、ﾏｽ目増)
        /// </summary>
        public static void XAxisReduce()
        {
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            // The time axis tops out at 1000 cells: 996 can grow to 1000, but 997 stays put since
            // 1001 would pass the limit.
            if ((chartData.XAxis.XAxisViewGridCount + 4) <= 1000)
            {
                chartData.XAxis.XAxisViewGridCount += 4;
            }
        }

        /// <summary>
        /// 値軸の拡大(ｽｹｰﾙ増、ﾏｽ目減)
        /// </summary>
        public static void YAxisExpand()
        {
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            // Same lower bound of 10 as the time axis, with the same skip-instead-of-clamp rule.
            if (10 <= (chartData.YAxis.YAxisViewGridCount - 4))
            {
                chartData.YAxis.YAxisViewGridCount -= 4;
            }
        }

        /// <summary>
        /// 値軸の縮小(ｽｹｰﾙ減、ﾏｽ目増)
        /// </summary>
        public static void YAxisReduce()
        {
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            // The value axis allows up to 100000 cells, far more than the time axis limit of 1000.
            if ((chartData.YAxis.YAxisViewGridCount + 4) <= 100000)
            {
                chartData.YAxis.YAxisViewGridCount += 4;
            }
        }

        /// <summary>
        /// 全体に対する拡大(ｽｹｰﾙ増、ﾏｽ目減)
        /// </summary>
        public static void WholeExpand()
        {
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            // Both axes must have room for the step before either changes, so the two move
            // together or not at all: with X at 12 and Y at 50, X would fall to 8, and neither
            // axis is touched.
            if ((10 <= (chartData.YAxis.YAxisViewGridCount - 4)) &&
                (10 <= (chartData.XAxis.XAxisViewGridCount - 4)))
            {
                chartData.XAxis.XAxisViewGridCount -= 4;
                chartData.YAxis.YAxisViewGridCount -= 4;
            }
        }

        /// <summary>
        /// 全体に対する縮小(ｽｹｰﾙ減、ﾏｽ目増)
        /// </summary>
        public static void WholeReduce()
        {
            TimeChartComponent.TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
            // Same all-or-nothing rule for growing, using each axis's own upper limit.
            if (((chartData.YAxis.YAxisViewGridCount + 4) <= 100000) &&
                ((chartData.XAxis.XAxisViewGridCount + 4) <= 1000))
            {
                chartData.XAxis.XAxisViewGridCount += 4;
                chartData.YAxis.YAxisViewGridCount += 4;
            }
        }

        /// <summary>
        /// 縦軸ｽｹｰﾙ最大最小値を拡大する
        /// </summary>
        public static void ScaleExpand()
        {
            // Only the currently selected series is rescaled; with no selection the command
            // returns without changes.
            TimeChartComponent.SeriesData series = App.Doc.MainFrame.ChartView.ChartData.GetSelectedSeries();
            if (series == null)
            {
                return;
            }
            // The logging device is looked up by the series' primary key so its DeviceType can be
            // passed to the helpers below.
            Models.LoggingDevice device = App.Doc.TriggerConditionDataList.GetDevice(series.Series.PrimaryKey);
            // Being dynamic, the arithmetic is resolved at run time on the scale values' actual
            // types. Dividing each bound by 4 before subtracting keeps an integer difference
            // within the type's range even with bounds at opposite extremes; with max 100 and min
            // 0 the range is 25 - 0 = 25, a quarter of the span.
            dynamic range = series.Series.ScaleMaxValue / 4 - series.Series.ScaleMinValue / 4;
            // With integer values a small span can give zero, e.g. max 3 and min 0 give 0 - 0, so
            // the step passed below is never less than 1.
            if (range < 1)
            {
                range = 1;
            }
            // The new maximum comes from subWithLimit and the new minimum from addWithLimit, both
            // called with the device type and the same range.
            dynamic maxValue = subWithLimit(device.DeviceType, series.Series.ScaleMaxValue, range);
            dynamic minValue = addWithLimit(device.DeviceType, series.Series.ScaleMinValue, range);
            // A maximum that does not exceed the minimum would leave an empty or inverted scale,
            // so the command stops and the old bounds stay.
            if (maxValue <= minValue)
            {
                return;
            }
            // If neither bound changed, the setters are not called at all.
            if ((series.Series.ScaleMaxValue == maxValue) && (series.Series.ScaleMinValue == minValue))
            {
                return;
            }
            // Both bounds are written only once both have passed the checks above.
            series.Series.ScaleMaxValue = maxValue;
            series.Series.ScaleMinValue = minValue;
        }

        #endregion
    }
}
