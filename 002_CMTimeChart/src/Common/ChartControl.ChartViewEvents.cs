/*
 * Connects the time chart view's events to the application document in both directions.
 * SetStringTable fills the chart's string table with resource texts and needs the main frame's
 * chart view to exist already. The chart, axis, cursor and series change handlers read the changed
 * property from the sender and copy it into App.Doc.DisplaySetting, App.Doc.CursorInfo or the
 * matching LoggingDevice, and most cases write only when the stored value differs.
 * ChartView_FunctionRequest sends zoom and scale commands from senders other than the chart view
 * to the matching methods of this class. SeriesSelect and ChangeVisibled work the other way,
 * pushing a choice made in the application onto a chart series found by device primary key.
 */
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Windows.Media.TextFormatting;
using System.Drawing;
using System.Linq;
using System.ComponentModel;
using CMTimeChart.Properties;
using TimeChartComponent;
using System.Windows.Threading;
using System.Windows.Controls;
using Brush = System.Drawing.Brush;
using Color = System.Drawing.Color;
using FontFamily = System.Windows.Media.FontFamily;
using Point = System.Windows.Point;
using Microsoft.Win32.SafeHandles;
using CMTimeChart.Models;

namespace CMTimeChart.Common
{
    /// <summary>
    /// グラフ表示制御。
    /// </summary>
    public partial class ChartControl
    {
        /// <summary>
        /// 文字列テーブルー設定
        /// </summary>
        public static void SetStringTable()
        {
            // The chart data is read once through App.Doc.MainFrame.ChartView, so this must run
            // after the main frame and its chart view are created, or this line throws a
            // NullReferenceException before any text is set; every assignment below writes into
            // this object's StringTable.
            TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;

            // ラフ表示領域右クリックメニューの文言「グリッドの表示」
            chartData.StringTable.ContextMenuGrids = Resources.TC1000_00_00210;
            // グラフ表示領域右クリックメニューの文言「期間拡大」
            chartData.StringTable.ContextMenuXAxisExpand = Resources.TC1000_00_00240;
            // グラフ表示領域右クリックメニューの文言「期間縮小」
            chartData.StringTable.ContextMenuXAxisReduce = Resources.TC1000_00_00250;
            // グラフ表示領域右クリックメニューの文言「スケール拡大」
            chartData.StringTable.ContextMenuYAxisExpand = Resources.TC1000_00_00220;
            // グラフ表示領域右クリックメニューの文言「スケール縮小」
            chartData.StringTable.ContextMenuYAxisReduce = Resources.TC1000_00_00230;
            // グラフ表示領域右クリックメニューの文言「全体拡大」
            chartData.StringTable.ContextMenuWholeExpand = Resources.TC1000_00_00260;
            // グラフ表示領域右クリックメニューの文言「全体縮小」
            chartData.StringTable.ContextMenuWholeReduce = Resources.TC1000_00_00270;
            // グラフ表示領域右クリックメニューの文言「スケール設定」
            chartData.StringTable.ContextMenuScale = Resources.TC1000_00_00280;
            // グラフ表示領域右クリックメニューの文言「スケール拡大」
            chartData.StringTable.ContextMenuScaleExpand = Resources.TC1000_00_00340;
            // グラフ表示領域右クリックメニューの文言「スケール縮小」
            chartData.StringTable.ContextMenuScaleReduce = Resources.TC1000_00_00350;
            // グラフ表示領域右クリックメニューの文言「スケール上げ」
            chartData.StringTable.ContextMenuScaleRaise = Resources.TC1000_00_00310;
            // グラフ表示領域右クリックメニューの文言「スケール下げ」
            chartData.StringTable.ContextMenuScaleLower = Resources.TC1000_00_00320;
            // ラフ表示領域右クリックメニューの文言「カーソル表示」
            chartData.StringTable.ContextMenuVisible = Resources.TC0100_00_02500;
            // ラフ表示領域右クリックメニューの文言「カーソルA表示」
            chartData.StringTable.ContextMenuVisibleCursorA = Resources.TC1000_00_00420;
            // ラフ表示領域右クリックメニューの文言「カーソルB表示」
            chartData.StringTable.ContextMenuVisibleCursorB = Resources.TC1000_00_00430;
            // ラフ表示領域右クリックメニューの文言「カーソルT表示」
            chartData.StringTable.ContextMenuVisibleCursorT = Resources.TC1000_00_00440;
            // ラフ表示領域右クリックメニューの文言「カーソル選択」
            chartData.StringTable.ContextMenuSelect = Resources.TC0100_00_02510;
            // ラフ表示領域右クリックメニューの文言「カーソルA選択」
            chartData.StringTable.ContextMenuSelectCursorA = Resources.TC1000_00_00460;
            // ラフ表示領域右クリックメニューの文言「カーソルB選択」
            chartData.StringTable.ContextMenuSelectCursorB = Resources.TC1000_00_00470;
            // ラフ表示領域右クリックメニューの文言「カーソルAB同時選択」
            chartData.StringTable.ContextMenuSimultaneousSelection = Resources.TC1000_00_00480;
            // ラフ表示領域右クリックメニューの文言「カーソル移動」
            chartData.StringTable.ContextMenuMoveTo = Resources.TC0100_00_02520;
            // ラフ表示領域右クリックメニューの文言「カーソルA移動」
            chartData.StringTable.ContextMenuMoveToCursorA = Resources.TC1000_00_00500;
            // ラフ表示領域右クリックメニューの文言「カーソルB移動」
            chartData.StringTable.ContextMenuMoveToCursorB = Resources.TC1000_00_00510;
            // ラフ表示領域右クリックメニューの文言「カーソルT移動」
            chartData.StringTable.ContextMenuMoveToCursorT = Resources.TC1000_00_00520;
            // ラフ表示領域右クリックメニューの文言「先頭へ移動」
            chartData.StringTable.ContextMenuMoveToTop = "先頭へ移動";
            // ラフ表示領域右クリックメニューの文言「後尾へ移動」
            chartData.StringTable.ContextMenuMoveToEnd = "後尾へ移動";
            // ラフ表示領域右クリックメニューの文言「ここに移動」
            chartData.StringTable.ContextMenuMoveHere = Resources.TC0100_00_02530;
            // ラフ表示領域右クリックメニューの文言「カーソルA移動」
            chartData.StringTable.ContextMenuMoveCursorA = Resources.TC1000_00_00500;
            // ラフ表示領域右クリックメニューの文言「カーソルB移動」
            chartData.StringTable.ContextMenuMoveCursorB = Resources.TC1000_00_00510;
            // コンテキストメニューの文言「サンプリング間隔」
            chartData.StringTable.LabelSamplingInterval = Resources.TC0100_00_02540;
            // コンテキストメニューの文言「サンプル数」
            chartData.StringTable.ComboSampleNumber = Resources.TC0100_00_02550;
            // コンテキストメニューの文言「1ms毎」
            chartData.StringTable.ComboElapsedTimesMillisecond = Resources.TC0100_00_02560;
            // コンテキストメニューの文言「1s毎」
            chartData.StringTable.ComboElapsedTimesSecond = Resources.TC0100_00_02570;
            // コンテキストメニューの文言「1分毎」
            chartData.StringTable.ComboElapsedTimesMinutes = Resources.TC0100_00_02580;
            // コンテキストメニューの文言「1時間毎」
            chartData.StringTable.ComboElapsedTimesHour = Resources.TC0100_00_02590;
        }
        #region ChartView.ChartPropertyChanged
        /// <summary>
        /// Handles chart-wide color changes. The event's PropertyIndex chooses which single color
        /// is copied from the sender into the display settings; indices not listed fall out of the
        /// switch with no effect.
        /// </summary>
        public static void ChartView_ChartPropertyChanged(ChartDataProperty sender, ChartPropertyChangedEventArgs e)
        {
            // Only the property named by the index is read from the sender, so one event updates
            // exactly one setting even though the sender carries every color.
            switch (e.PropertyIndex)
            {
                case TimeChartData.ChartViewPropertyIndex.BackgroundColor:
                    // The setting is written only when it differs from the chart's value, so an
                    // event that repeats the current color leaves DisplaySetting untouched.
                    if (App.Doc.DisplaySetting.BackgroundColor != sender.BackgroundColor)
                    {
                        App.Doc.DisplaySetting.BackgroundColor = sender.BackgroundColor;
                    }
                    break;

                case TimeChartData.ChartViewPropertyIndex.ChartPanelColor:
                    if (App.Doc.DisplaySetting.ChartPanelColor != sender.ChartPanelColor)
                    {
                        App.Doc.DisplaySetting.ChartPanelColor = sender.ChartPanelColor;
                    }
                    break;

                case TimeChartData.ChartViewPropertyIndex.GridLineColor:
                    if (App.Doc.DisplaySetting.GridLineColor != sender.GridLineColor)
                    {
                        App.Doc.DisplaySetting.GridLineColor = sender.GridLineColor;
                    }
                    break;

                case TimeChartData.ChartViewPropertyIndex.ScaleLineColor:
                    // The chart has a single scale line color, and it is stored as the X scale
                    // line color; no Y scale color is touched here.
                    if (App.Doc.DisplaySetting.XScaleLineColor != sender.ScaleLineColor)
                    {
                        App.Doc.DisplaySetting.XScaleLineColor = sender.ScaleLineColor;
                    }
                    break;

                case TimeChartData.ChartViewPropertyIndex.MessageColor:
                    if (App.Doc.DisplaySetting.MessageColor != sender.MessageColor)
                    {
                        App.Doc.DisplaySetting.MessageColor = sender.MessageColor;
                    }
                    break;
            }
        }
        #endregion

        #region ChartView.XAxisPropertyChanged
        /// <summary>
        /// Handles X axis changes. Grid data count, visible grid count, unit type and unit value
        /// are copied from the sender into the display settings by property index, each only when
        /// it changed.
        /// </summary>
        public static void ChartView_XAxisPropertyChanged(XAxisDataProperty sender, XAxisPropertyChangedEventArgs e)
        {
            switch (e.PropertyIndex)
            {
                case TimeChartData.XAxisPropertyIndex.XAxisGridDataCount:
                    if (App.Doc.DisplaySetting.XAxisGridDataCount != sender.XAxisGridDataCount)
                    {
                        App.Doc.DisplaySetting.XAxisGridDataCount = sender.XAxisGridDataCount;
                    }
                    break;

                case TimeChartData.XAxisPropertyIndex.XAxisViewGridCount:
                    if (App.Doc.DisplaySetting.XAxisViewGridCount != sender.XAxisViewGridCount)
                    {
                        App.Doc.DisplaySetting.XAxisViewGridCount = sender.XAxisViewGridCount;
                    }
                    break;

                case TimeChartData.XAxisPropertyIndex.XAxisUnitType:
                    // The chart's unit type is cast to DisplaySetting.UnitTypes, which converts by
                    // underlying numeric value, so the two enums must keep the same numbers for
                    // each unit or the stored unit will be a different member.
                    if (App.Doc.DisplaySetting.XAxisUnitType != (DisplaySetting.UnitTypes)sender.XAxisUnitType)
                    {
                        App.Doc.DisplaySetting.XAxisUnitType = (DisplaySetting.UnitTypes)sender.XAxisUnitType;
                    }
                    break;

                case TimeChartData.XAxisPropertyIndex.XAxisUnitValue:
                    if (App.Doc.DisplaySetting.XAxisUnitValue != sender.XAxisUnitValue)
                    {
                        App.Doc.DisplaySetting.XAxisUnitValue = sender.XAxisUnitValue;
                    }
                    break;
            }
        }
        #endregion

        #region ChartView.YAxisPropertyChanged
        /// <summary>
        /// Handles Y axis changes. Total and visible grid counts are copied from the sender into
        /// the display settings; other indices are ignored.
        /// </summary>
        public static void ChartView_YAxisPropertyChanged(YAxisDataProperty sender, YAxisPropertyChangedEventArgs e)
        {
            switch (e.PropertyIndex)
            {
                case TimeChartData.YAxisPropertyIndex.YAxisTotalGridCount:
                    // The chart's total grid count is kept in the setting named YAxisMaxGridCount.
                    if (App.Doc.DisplaySetting.YAxisMaxGridCount != sender.YAxisTotalGridCount)
                    {
                        App.Doc.DisplaySetting.YAxisMaxGridCount = sender.YAxisTotalGridCount;
                    }
                    break;

                case TimeChartData.YAxisPropertyIndex.YAxisViewGridCount:
                    // A change to the visible grid count also copies the total grid count first,
                    // so YAxisMaxGridCount is brought up to date before YAxisViewGridCount is
                    // written, even if no separate total change was reported.
                    if (App.Doc.DisplaySetting.YAxisMaxGridCount != sender.YAxisTotalGridCount)
                    {
                        App.Doc.DisplaySetting.YAxisMaxGridCount = sender.YAxisTotalGridCount;
                    }
                    if (App.Doc.DisplaySetting.YAxisViewGridCount != sender.YAxisViewGridCount)
                    {
                        App.Doc.DisplaySetting.YAxisViewGridCount = sender.YAxisViewGridCount;
                    }
                    break;
            }
        }
        #endregion

        #region ChartView.CursorPropertyChanged
        /// <summary>
        /// Handles cursor changes from the chart. Positions and colors are copied into CursorInfo
        /// and DisplaySetting, while visibility and selection changes call helper methods with this
        /// handler detached from the chart view's CursorPropertyChanged event.
        /// </summary>
        public static void ChartView_CursorPropertyChanged(CursorDataProperty sender, CursorPropertyChangedEventArgs e)
        {
            // The chart view is held so the visibility and selection cases can detach and reattach
            // this handler on the same event.
            TimeChartView chartView = App.Doc.MainFrame.ChartView;
            switch (e.PropertyIndex)
            {
                case TimeChartData.CursorPropertyIndex.CursorA:
                    // A cursor position is stored only when it moved; the stored value is then
                    // used to refresh device cursor information for the same cursor.
                    if (App.Doc.CursorInfo.CursorDataA != sender.CursorDataA)
                    {
                        App.Doc.CursorInfo.CursorDataA = sender.CursorDataA;
                        // CursorInfo is updated before this call, so the update sees the new
                        // position of cursor A, both in the document and as the passed argument.
                        UpdateDeviceCursolInfoFromCursolPosition(CommonConst.EnumTargetCursors.CursorA, sender.CursorDataA);
                    }
                    break;

                case TimeChartData.CursorPropertyIndex.CursorB:
                    if (App.Doc.CursorInfo.CursorDataB != sender.CursorDataB)
                    {
                        App.Doc.CursorInfo.CursorDataB = sender.CursorDataB;
                        UpdateDeviceCursolInfoFromCursolPosition(CommonConst.EnumTargetCursors.CursorB, sender.CursorDataB);
                    }
                    break;

                case TimeChartData.CursorPropertyIndex.CursorT:
                    if (App.Doc.CursorInfo.CursorDataT != sender.CursorDataT)
                    {
                        App.Doc.CursorInfo.CursorDataT = sender.CursorDataT;
                        UpdateDeviceCursolInfoFromCursolPosition(CommonConst.EnumTargetCursors.CursorT, sender.CursorDataT);
                    }
                    break;

                case TimeChartData.CursorPropertyIndex.CursorColorA:
                    if (App.Doc.DisplaySetting.CursorALineColor != sender.CursorColorA)
                    {
                        App.Doc.DisplaySetting.CursorALineColor = sender.CursorColorA;
                    }
                    break;

                case TimeChartData.CursorPropertyIndex.CursorColorB:
                    if (App.Doc.DisplaySetting.CursorBLineColor != sender.CursorColorB)
                    {
                        App.Doc.DisplaySetting.CursorBLineColor = sender.CursorColorB;
                    }
                    break;

                case TimeChartData.CursorPropertyIndex.CursorColorT:
                    if (App.Doc.DisplaySetting.CursorTLineColor != sender.CursorColorT)
                    {
                        App.Doc.DisplaySetting.CursorTLineColor = sender.CursorColorT;
                    }
                    break;

                // Visibility cases do not copy any value here; the helper method decides what to
                // change.
                case TimeChartData.CursorPropertyIndex.CursorVisibledA:
                    // Removing a new delegate works because delegate equality compares the target
                    // method, so this detaches the existing subscription; while it is detached,
                    // any CursorPropertyChanged event raised during the helper call does not reach
                    // this handler and cannot loop back into it.
                    chartView.CursorPropertyChanged -= new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    SetCursorVisibledA();
                    // The handler is reattached right after the helper returns, so later cursor
                    // changes from the chart are handled again; if the helper throws, the handler
                    // stays detached.
                    chartView.CursorPropertyChanged += new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    break;

                case TimeChartData.CursorPropertyIndex.CursorVisibledB:
                    chartView.CursorPropertyChanged -= new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    SetCursorVisibledB();
                    chartView.CursorPropertyChanged += new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    break;

                case TimeChartData.CursorPropertyIndex.CursorVisibledT:
                    chartView.CursorPropertyChanged -= new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    SetCursorVisibledT();
                    chartView.CursorPropertyChanged += new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    break;

                case TimeChartData.CursorPropertyIndex.CursorSelectedA:
                    // The selection flag is stored in CursorInfo before CursorSelectA runs, so the
                    // helper sees the chart's current selection state.
                    App.Doc.CursorInfo.CursorSelectedA = sender.CursorSelectedA;
                    chartView.CursorPropertyChanged -= new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    CursorSelectA();
                    chartView.CursorPropertyChanged += new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    break;

                case TimeChartData.CursorPropertyIndex.CursorSelectedB:
                    App.Doc.CursorInfo.CursorSelectedB = sender.CursorSelectedB;
                    // The menu's cursor B selection item follows the flag: Visible when cursor B
                    // is selected, Collapsed when it is not.
                    App.Doc.MainFrameVM.Menu.CursorSelectBVisibility = sender.CursorSelectedB ? Visibility.Visible : Visibility.Collapsed;
                    chartView.CursorPropertyChanged -= new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    CursorSelectB();
                    chartView.CursorPropertyChanged += new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    break;

                case TimeChartData.CursorPropertyIndex.SimultaneousSelection:
                    App.Doc.CursorInfo.SimultaneousSelection = sender.SimultaneousSelection;
                    // The simultaneous A and B selection item in the menu is shown or collapsed
                    // from the same flag that is stored in CursorInfo on the line above.
                    App.Doc.MainFrameVM.Menu.CursorSelectABVisibility = sender.SimultaneousSelection ? Visibility.Visible : Visibility.Collapsed;
                    chartView.CursorPropertyChanged -= new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    SetSelectAB();
                    chartView.CursorPropertyChanged += new CursorPropertyChangedEventHandler(ChartView_CursorPropertyChanged);
                    break;

                // Any other cursor property index is ignored.
                default:
                    break;
            }
        }
        #endregion

        #region ChartView.SeriesPropertyChanged
        /// <summary>
        /// Handles per-series changes from the chart. The series' primary key finds the logging
        /// device, and the property index decides whether a device list row is highlighted or a
        /// device field is overwritten from the series.
        /// </summary>
        public static void ChartView_SeriesPropertyChanged(SeriesDataProperty sender, SeriesPropertyChangedEventArgs e)
        {
            // This local reads the chart data, but no case below uses it.
            TimeChartData p_DocData = App.Doc.MainFrame.ChartView.ChartData;

            // The series key is narrowed to ushort, the key type used for lookups in the trigger
            // condition device list.
            ushort p_DevicePrimaryKey = (ushort)sender.PrimaryKey;

            LoggingDevice targetDevice = App.Doc.TriggerConditionDataList.GetDevice((ushort)p_DevicePrimaryKey);

            // A series with no matching device stops here, so none of the cases below run for it,
            // including the highlight for a selection.
            if (targetDevice == null)
            {
                return;
            }

            switch (e.PropertyIndex)
            {
                // A selection first clears the selections in both the word and bit device grids,
                // so at most one row stays highlighted across the two lists.
                case TimeChartData.SeriesPropertyIndex.Selected:
                    App.Doc.DeviceListVM.XamDataGridInViewForWordDevice.DeSelectAllRecords();
                    App.Doc.DeviceListVM.XamDataGridInViewForBitDevice.DeSelectAllRecords();
                    // 監視デバイスリストから選択中の項目をハイライト表示します。
                    switch (targetDevice.DeviceType)
                    {
                        // Bit devices are highlighted in the bit device grid.
                        case LoggingDevice.EnumDeviceType.BIT:

                            App.Doc.DeviceListVM.XamDataGridInViewForBitDevice.SelectRowByDevicePrimaryKey(p_DevicePrimaryKey);
                            break;

                        // All four word types, unsigned and signed, 16 and 32 bit, are highlighted
                        // in the word device grid; a device of any other type is left with no row
                        // selected after the clearing above.
                        case LoggingDevice.EnumDeviceType.U16:
                        case LoggingDevice.EnumDeviceType.U32:
                        case LoggingDevice.EnumDeviceType.I16:
                        case LoggingDevice.EnumDeviceType.I32:

                            App.Doc.DeviceListVM.XamDataGridInViewForWordDevice.SelectRowByDevicePrimaryKey(p_DevicePrimaryKey);
                            break;
                    }
                    break;

                case TimeChartData.SeriesPropertyIndex.SeriesName:
                    // The series name shown on the chart is stored as the device description.
                    if (targetDevice.Description != sender.SeriesName)
                    {
                        targetDevice.Description = sender.SeriesName;
                    }
                    break;

                case TimeChartData.SeriesPropertyIndex.Color:
                    if (targetDevice.GraphColor != sender.SeriesColor)
                    {
                        targetDevice.GraphColor = sender.SeriesColor;
                    }
                    break;

                // The new maximum is cast to long before it is stored in the device.
                case TimeChartData.SeriesPropertyIndex.Max:
                    if (targetDevice.ScaleMaxValue != sender.ScaleMaxValue)
                    {
                        targetDevice.ScaleMaxValue = (long)sender.ScaleMaxValue;
                    }
                    break;

                case TimeChartData.SeriesPropertyIndex.Min:
                    if (targetDevice.ScaleMinValue != sender.ScaleMinValue)
                    {
                        targetDevice.ScaleMinValue = (long)sender.ScaleMinValue;
                    }
                    break;

                // The minimum grid index is copied unchanged, unlike the maximum below.
                case TimeChartData.SeriesPropertyIndex.ScaleMinIndex:
                    if (targetDevice.ScaleMinGrid != sender.ScaleMinGrid)
                    {
                        targetDevice.ScaleMinGrid = sender.ScaleMinGrid;
                    }
                    break;

                // The device keeps its maximum grid one above the chart's index. The comparison
                // subtracts 1 so both sides are in chart terms, and the store adds 1 back: a chart
                // index of 9 is saved as 10, and a device value of 10 counts as equal to 9 so
                // nothing is written.
                case TimeChartData.SeriesPropertyIndex.ScaleMaxIndex:
                    if (targetDevice.ScaleMaxGrid - 1 != sender.ScaleMaxGrid)
                    {
                        targetDevice.ScaleMaxGrid = sender.ScaleMaxGrid + 1;
                    }
                    break;

                case TimeChartData.SeriesPropertyIndex.ScaleInterval:
                    // The scale interval is cast to int before it is stored in the device.
                    if (targetDevice.YAxisSCaleInterval != sender.ScaleInterval)
                    {
                        targetDevice.YAxisSCaleInterval = (int)sender.ScaleInterval;
                    }
                    break;

                // Series visibility on the chart is stored as the device's IsDrawOnGraph flag.
                case TimeChartData.SeriesPropertyIndex.Visibled:
                    if (targetDevice.IsDrawOnGraph != sender.Visibled)
                    {
                        targetDevice.IsDrawOnGraph = sender.Visibled;
                    }
                    break;

                // Any other series property index returns without changing the device.
                default:
                    return;
            }
        }
        #endregion

        #region ChartView.SeriesPropertyChangeRequest
        public static void ChartView_SeriesPropertyChangeRequest(SeriesDataProperty sender, SeriesPropertyChangeRequestEventArgs e)
        {
        }
        #endregion

        /// <summary> Chartボタンが押下された時の処理 </summary>
        public static void ChartView_SystemKeyPressed(object sender, SystemKeyPressedEventArgs e)
        {
        }

        /// <summary>
        /// TimeChartViewのCommand発行
        /// </summary>
        public static void ChartView_FunctionRequest(object sender, FunctionRequestEventArgs e)
        {
            // Commands raised by a TimeChartView itself are ignored here; only commands from other
            // senders are routed to the methods below.
            if (sender is TimeChartView)
            {
                // TimeChartView自身からのCommand発行はここでは処理しない（処理対象外のCommand）
                return;
            }
            else
            {
                // Each command calls one zoom or scale method of this class; a command not listed
                // falls out of the switch with no effect.
                switch (e.Command)
                {
                    case RequestCommands.Y_Expand:
                        YAxisExpand();
                        break;

                    case RequestCommands.Y_Reduce:
                        YAxisReduce();
                        break;

                    case RequestCommands.X_Expand:
                        XAxisExpand();
                        break;

                    case RequestCommands.X_Reduce:
                        XAxisReduce();
                        break;

                    case RequestCommands.Whole_Expand:
                        WholeExpand();
                        break;

                    case RequestCommands.Whole_Reduce:
                        WholeReduce();
                        break;

                    case RequestCommands.Scale_Expand:
                        ScaleExpand();
                        break;

                    case RequestCommands.Scale_Reduce:
                        ScaleReduce();
                        break;

                    case RequestCommands.Scale_Raise:
                        ScaleRaise();
                        break;

                    case RequestCommands.Scale_Lower:
                        ScaleLower();
                        break;

                    // The time scale commands are separate from X_Expand and X_Reduce and call
                    // their own methods.
                    case RequestCommands.Time_Scale_Expand:
                        TimeScaleExpand();
                        break;

                    case RequestCommands.Time_Scale_Reduce:
                        TimeScaleReduce();
                        break;
                }
            }
        }
        #region 系列にかかわる関連メソッド
        /// <summary>
        /// 系列選択
        /// </summary>
        /// <param name="p_DevicePrimaryKey">デバイスのプライマリーキー。</param>
        public static void SeriesSelect(ushort p_DevicePrimaryKey)
        {
            // The first series whose key matches is used; if no series has this key, nothing
            // happens.
            var series = App.Doc.MainFrame.ChartView.ChartData.Series.FirstOrDefault(x => x.Series.PrimaryKey == p_DevicePrimaryKey);

            if (series != null)
            {
                // The series is only ever set to selected here, and other series are not
                // deselected by this method. If the chart reports this through
                // SeriesPropertyChanged, the Selected case above highlights the device's row.
                series.Series.Selected = true;
            }
        }

        /// <summary>
        /// 系列表示変更
        /// </summary>
        /// <param name="p_DevicePrimaryKey">デバイスのプライマリーキー。</param>
        /// <param name="p_visibled">true(表示)、false(非表示)。</param>
        public static void ChangeVisibled(ushort p_DevicePrimaryKey, bool p_visibled)
        {
            // The series is found by the same key lookup as in SeriesSelect; an unknown key
            // changes nothing.
            var series = App.Doc.MainFrame.ChartView.ChartData.Series.FirstOrDefault(x => x.Series.PrimaryKey == p_DevicePrimaryKey);

            if (series != null)
            {
                // Setting Visibled changes the chart series. If the chart reports this change
                // back, the Visibled case above writes IsDrawOnGraph only when it differs, so the
                // device flag is not rewritten with the same value.
                series.Series.Visibled = p_visibled;
            }
        }
        #endregion
    }
}
