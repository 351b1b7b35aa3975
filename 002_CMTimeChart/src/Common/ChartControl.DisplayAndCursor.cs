//******************************************************************************
// タイムチャート表示用のフレームワーク初期化処理クラス
//******************************************************************************
using System;
using System.Linq;
using System.Windows;

using TimeChartComponent;

namespace CMTimeChart.Common
{
    /// <summary>
    /// タイムチャート表示用のフレームワーク初期化処理クラスの実装です
    /// </summary>
    public partial class ChartControl
    {
        #region メソッド

        /// <summary>
        /// 指定されたデータに基づいて各値を設定します。
        /// </summary>
        public static void SetDisplaySetting()
        {
            // Without a loaded document there is nothing to copy, so the chart keeps whatever
            // settings it already had.
            if (App.Doc == null) return;

            // Copies the document's display settings into the chart's own data object, one
            // property at a time, so the chart shows the same settings as the document.
            TimeChartData td = App.Doc.MainFrame.ChartView.ChartData;

            // X軸設定
            td.XAxis.XAxisGridDataCount = App.Doc.DisplaySetting.XAxisGridDataCount;
            td.XAxis.XAxisViewGridCount = App.Doc.DisplaySetting.XAxisViewGridCount;
            // The numeric value of the document's unit type is cast straight to the chart's enum,
            // so the two enums must keep the same numeric values.
            td.XAxis.XAxisUnitType = (TimeChartData.XAxisUnitTypes)App.Doc.DisplaySetting.XAxisUnitType;
            // Y軸設定
            td.YAxis.YAxisViewGridCount = App.Doc.DisplaySetting.YAxisViewGridCount;
            // The chart's total grid count is taken from the document's maximum grid count.
            td.YAxis.YAxisTotalGridCount = App.Doc.DisplaySetting.YAxisMaxGridCount;
            // 色設定
            td.ChartView.BackgroundColor = App.Doc.DisplaySetting.BackgroundColor;
            td.ChartView.ChartPanelColor = App.Doc.DisplaySetting.ChartPanelColor;
            td.ChartView.GridLineColor = App.Doc.DisplaySetting.GridLineColor;
            // The chart has a single scale line color, which comes from the document's X scale
            // line color.
            td.ChartView.ScaleLineColor = App.Doc.DisplaySetting.XScaleLineColor;
            td.Cursors.CursorColorA = App.Doc.DisplaySetting.CursorALineColor;
            td.Cursors.CursorColorB = App.Doc.DisplaySetting.CursorBLineColor;
            td.Cursors.CursorColorT = App.Doc.DisplaySetting.CursorTLineColor;
            td.ChartView.MessageColor = App.Doc.DisplaySetting.MessageColor;
        }

        /// <summary>
        /// 指定されたデータに基づいてカーソル設定を設定します。
        /// </summary>
        public static void SetCursorInfo()
        {
            // Nothing is copied when no document is loaded.
            if (App.Doc == null) return;

            // Copies cursor A, B and T positions, their visibility and the A/B selection flags
            // from the document into the chart.
            TimeChartData td = App.Doc.MainFrame.ChartView.ChartData;

            // カーソル情報
            td.Cursors.CursorDataA = App.Doc.CursorInfo.CursorDataA;
            td.Cursors.CursorDataB = App.Doc.CursorInfo.CursorDataB;
            td.Cursors.CursorDataT = App.Doc.CursorInfo.CursorDataT;
            td.Cursors.CursorVisibledA = App.Doc.CursorInfo.CursorVisibledA;
            td.Cursors.CursorVisibledB = App.Doc.CursorInfo.CursorVisibledB;
            td.Cursors.CursorVisibledT = App.Doc.CursorInfo.CursorVisibledT;
            td.Cursors.CursorSelectedA = App.Doc.CursorInfo.CursorSelectedA;
            td.Cursors.CursorSelectedB = App.Doc.CursorInfo.CursorSelectedB;
            // The simultaneous-selection flag goes to the chart together with the A and B
            // selection flags it works with.
            td.Cursors.SimultaneousSelection = App.Doc.CursorInfo.SimultaneousSelection;
        }

        /// <summary>
        /// 指定されたデータに基づいてデバイス毎情報を設定します。
        /// </summary>
        public static void SetDisplayDeviceSetting()
        {
            // Nothing happens when no document is loaded.
            if (App.Doc == null) return;

            // Walks every series shown in the chart and copies scale settings from the device
            // whose key matches the series' PrimaryKey.
            foreach (SeriesData sdata in App.Doc.MainFrame.ChartView.ChartData.Series)
            {
                SeriesDataProperty sdp = sdata.Series;
                CMTimeChart.Models.LoggingDevice tgtDevice = App.Doc.TriggerConditionDataList.GetDevice(sdp.PrimaryKey);
                // Series without a matching device are left unchanged.
                if (tgtDevice != null)
                {
                    sdp.ScaleMaxValue = tgtDevice.ScaleMaxValue;
                    sdp.ScaleMinValue = tgtDevice.ScaleMinValue;
                    // The series' max grid is set one below the device's value; for example, a
                    // device ScaleMaxGrid of 10 gives a series ScaleMaxGrid of 9.
                    sdp.ScaleMaxGrid = tgtDevice.ScaleMaxGrid - 1;
                    sdp.ScaleMinGrid = tgtDevice.ScaleMinGrid;
                    // The device's Y axis scale interval is cast to uint for the series.
                    sdp.ScaleInterval = (uint)tgtDevice.YAxisSCaleInterval;
                }
            }
            return;
        }

        /// <summary>
        /// 波形スケールの最大・最小値を更新する
        /// </summary>
        public static void UpdateSeriesScaleMinMaxValue()
        {
            // Nothing happens when no document is loaded.
            if (App.Doc == null) return;

            // For each shown series that has a matching device, sets the scale range from the
            // device's recorded maximum and minimum values.
            foreach (SeriesData sdata in App.Doc.MainFrame.ChartView.ChartData.Series)
            {
                SeriesDataProperty sdp = sdata.Series;
                CMTimeChart.Models.LoggingDevice tgtDevice = App.Doc.TriggerConditionDataList.GetDevice(sdp.PrimaryKey);
                if (tgtDevice != null)
                {
                    // Bit series get a fixed pair of values (max 0, min 1), and continue skips the
                    // range logic below.
                    if (sdp.DataType == TimeChartData.DataTypes.Bit)
                    {
                        sdp.ScaleMaxValue = 0;
                        sdp.ScaleMinValue = 1;
                        continue;
                    }

                    // When max equals min the range would have zero height, so it is widened by
                    // one step.
                    if (tgtDevice.MaxValue == tgtDevice.MinValue)
                    {
                        // p_DeviceMax holds the largest value the device type can hold, so the
                        // code knows whether widening upward would pass that limit; for types not
                        // listed here it stays 0.
                        long p_DeviceMax = 0;
                        switch (tgtDevice.DeviceType)
                        {
                            case CMTimeChart.Models.LoggingDevice.EnumDeviceType.U16:
                                p_DeviceMax = 0x0000000000FFFF;
                                break;
                            case CMTimeChart.Models.LoggingDevice.EnumDeviceType.I16:
                                p_DeviceMax = 0x0000000000007FFF;
                                break;
                            case CMTimeChart.Models.LoggingDevice.EnumDeviceType.U32:
                                p_DeviceMax = 0x00000000FFFFFFFF;
                                break;
                            case CMTimeChart.Models.LoggingDevice.EnumDeviceType.I32:
                                p_DeviceMax = 0x000000007FFFFFFF;
                                break;
                        }
                        // At or near the type's upper limit the range is widened downward, so the
                        // maximum stays inside the type. For example, U16 with max = min = 65535
                        // gives the range 65534..65535, while max = min = 100 goes to the else
                        // branch and gives 100..101.
                        if (tgtDevice.MaxValue >= p_DeviceMax - 1)
                        {
                            sdp.ScaleMaxValue = (long)tgtDevice.MaxValue;
                            sdp.ScaleMinValue = (long)tgtDevice.MinValue - 1;
                        }
                        else
                        {
                            sdp.ScaleMaxValue = (long)tgtDevice.MaxValue + 1;
                            sdp.ScaleMinValue = (long)tgtDevice.MinValue;
                        }
                    }
                    else
                    {
                        // Distinct max and min values are used as they are.
                        sdp.ScaleMaxValue = (long)tgtDevice.MaxValue;
                        sdp.ScaleMinValue = (long)tgtDevice.MinValue;
                    }
                }
            }
        }

        /// <summary>
        /// 時刻（タイムスケール）情報からデバイスのデータ配列のインデックスに変換する
        /// </summary>
        /// <param name="p_tgtDevicePrimaryKey">UShort デバイスの主キー</param>
        /// <param name="p_ScaleTimeIndex">[IN] Int 時刻情報</param>
        /// <param name="p_DeviceDataIndex">[OUT] UShort デバイスデータのインデックス</param>
        /// <returns>正常時：true/異常時：false</returns>
        public static bool ConvDeviceDataIndexFromScaleTimeIndex(ushort p_tgtDevicePrimaryKey, int p_ScaleTimeIndex, out ushort p_DeviceDataIndex)
        {
            // The out value is 0 on every failure path.
            p_DeviceDataIndex = 0;
            // Each device belongs to one trigger condition set, found through its TriggerNo; the
            // sampling settings of that set decide how time indexes map onto the device's data.
            CMTimeChart.Models.LoggingDevice tgtDevice = App.Doc.TriggerConditionDataList.GetDevice(p_tgtDevicePrimaryKey);
            if (tgtDevice == null)
            {
                return false;
            }

            CMTimeChart.Models.TriggerConditionsData tcd = App.Doc.TriggerConditionDataList[tgtDevice.TriggerNo];
            if (tcd == null)
            {
                return false;
            }

            // １スキャン当たりの表示データ数（DataCnt）＝表示単位期間（CycleTime）÷サンプリングデータ数（SmpDataCnt）×1000÷通信周期時間
            ushort p_dataCnt = (ushort)((tcd.SamplingPeriod * 1000 / tcd.SamplingDataCount) / (ushort)App.CommunicationCycle);

            // デバイスデータの配列インデックスは、CursorDataAを[１スキャン当たりの表示データ数]で割った値
            p_DeviceDataIndex = (ushort)(p_ScaleTimeIndex / p_dataCnt);

            return true;
        }
        
        /// <summary>
        /// カーソルの位置座標からデバイス毎情報を設定します。（測定値、スケールの更新）
        /// </summary>
        /// <param name="p_tgtCursol">Int 対象のカーソル</param>
        /// <param name="p_CursorData">Int カーソルの位置</param>
        public static void UpdateDeviceCursolInfoFromCursolPosition(CommonConst.EnumTargetCursors p_tgtCursol, int p_CursorData)
        {
            // For every shown series, reads the stored sample at the cursor position and writes it
            // into the device model and into its row in the device list view.
            foreach (SeriesData sdata in App.Doc.MainFrame.ChartView.ChartData.Series)
            {
                ushort tgtDevicePrimaryKey = (ushort)sdata.Series.PrimaryKey;
                CMTimeChart.Models.LoggingDevice tgtDevice = App.Doc.TriggerConditionDataList.GetDevice(tgtDevicePrimaryKey);
                // Series with no device, or whose device has no trigger condition set, are
                // skipped, so their values stay unchanged.
                if (tgtDevice == null)
                {
                    continue;
                }

                CMTimeChart.Models.TriggerConditionsData tcd = App.Doc.TriggerConditionDataList[tgtDevice.TriggerNo];
                if (tcd == null)
                {
                    continue;
                }


                // １スキャン当たりの表示データ数（DataCnt）＝表示単位期間（CycleTime）÷サンプリングデータ数（SmpDataCnt）×1000÷通信周期時間
                ushort dataCnt = (ushort)((tcd.SamplingPeriod * 1000 / tcd.SamplingDataCount) / (ushort)App.CommunicationCycle);

                // デバイスデータの配列インデックスは、CursorDataAを[１スキャン当たりの表示データ数]で割った値
                ushort DeviceDataIndex = (ushort)(p_CursorData / dataCnt);

                // tmpData stays 0 when the device's list is null, when the index is past the end,
                // or when the device type is not handled below.
                uint tmpData = 0;
                                
                switch (tgtDevice.DeviceType)
                {
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.U16:
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.I16:
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.U32:
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.I32:
                        // All word and double-word types share one list of uint samples, picked by
                        // matching the device's primary key; the sign and width are applied later.
                        CMTimeChart.Models.LoggingData.TLoggingDataListForDWord LoggingDataListForDWord = tcd.LoggingData.LoggingDataListForWordOrDwordList.FirstOrDefault(x => x.devicePrimaryKey == tgtDevice.DevicePrimaryKey);
                        if (LoggingDataListForDWord.loggingDataList != null)
                        {
                            // An index past the stored data reads as 0, so no out-of-range read
                            // happens.
                            if (LoggingDataListForDWord.loggingDataList.Count > DeviceDataIndex)
                            {
                                tmpData = LoggingDataListForDWord.loggingDataList[DeviceDataIndex];
                            }
                            else
                            {
                                tmpData = 0;
                            }
                        }
                        break;
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.BIT:
                        // Bit devices are read from a separate list, picked by primary key in the
                        // same way.
                        CMTimeChart.Models.LoggingData.TLoggingDataListForBit LoggingDataListForBit = tcd.LoggingData.LoggingDataListForBitList.FirstOrDefault(x => x.devicePrimaryKey == tgtDevice.DevicePrimaryKey);
                        if (LoggingDataListForBit.loggingDataList != null)
                        {
                            if (LoggingDataListForBit.loggingDataList.Count > DeviceDataIndex)
                            {
                                tmpData = LoggingDataListForBit.loggingDataList[DeviceDataIndex];
                            }
                            else
                            {
                                tmpData = 0;
                            }
                        }
                        break;
                }

                decimal value = 0;

                // The raw uint is read again according to the device type. For example, for I16 a
                // raw 0xFFFF becomes -1 and for I32 a raw 0xFFFFFFFF becomes -1, while U16 keeps
                // only the low 16 bits and U32 keeps the whole value.
                switch (tgtDevice.DeviceType)
                {
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.U16:
                        value = (UInt16)tmpData;
                        break;
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.I16:
                        value = (Int16)tmpData;
                        break;
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.U32:
                        value = tmpData;
                        break;
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.I32:
                        value = (Int32)tmpData;
                        break;
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.BIT:
                        // Any nonzero bit sample shows as 1.
                        value = (tmpData > 0) ? 1 : 0;
                        break;
                }

                // The value goes into the slot of the cursor that moved. Each of the three cases
                // also looks in the bit or word list view, depending on the device type, for the
                // row with the same primary key.
                switch (p_tgtCursol)
                {
                    case CommonConst.EnumTargetCursors.CursorA:
                        tgtDevice.Value_A = value;
                        if (tgtDevice.DeviceType == CMTimeChart.Models.LoggingDevice.EnumDeviceType.BIT)
                        {
                            CMTimeChart.Models.DeviceListViewLoggingDevice MatchedDeviceForBit = App.Doc.DeviceListVM.BitDeviceList.FirstOrDefault(x => x.DevicePrimaryKey == tgtDevice.DevicePrimaryKey);
                            if (MatchedDeviceForBit != null)
                            {
                                MatchedDeviceForBit.Value_A = value;
                                // B − A is recomputed as soon as A changes, so the difference
                                // column never lags behind the cursors.
                                MatchedDeviceForBit.Value_B_A = MatchedDeviceForBit.Value_B - MatchedDeviceForBit.Value_A;
                            }
                        }
                        else
                        {
                            CMTimeChart.Models.DeviceListViewLoggingDevice MatchedDeviceForWord = App.Doc.DeviceListVM.WordDeviceList.FirstOrDefault(x => x.DevicePrimaryKey == tgtDevice.DevicePrimaryKey);
                            if (MatchedDeviceForWord != null)
                            {
                                MatchedDeviceForWord.Value_A = value;
                                MatchedDeviceForWord.Value_B_A = MatchedDeviceForWord.Value_B - MatchedDeviceForWord.Value_A;
                            }
                        }
                        break;
                    case CommonConst.EnumTargetCursors.CursorB:
                        tgtDevice.Value_B = value;
                        if (tgtDevice.DeviceType == CMTimeChart.Models.LoggingDevice.EnumDeviceType.BIT)
                        {
                            CMTimeChart.Models.DeviceListViewLoggingDevice MatchedDeviceForBit = App.Doc.DeviceListVM.BitDeviceList.FirstOrDefault(x => x.DevicePrimaryKey == tgtDevice.DevicePrimaryKey);
                            if (MatchedDeviceForBit != null)
                            {
                                MatchedDeviceForBit.Value_B = value;
                                // Moving cursor B also recomputes B − A, with the same rule as for
                                // A.
                                MatchedDeviceForBit.Value_B_A = MatchedDeviceForBit.Value_B - MatchedDeviceForBit.Value_A;
                            }
                        }
                        else
                        {
                            CMTimeChart.Models.DeviceListViewLoggingDevice MatchedDeviceForWord = App.Doc.DeviceListVM.WordDeviceList.FirstOrDefault(x => x.DevicePrimaryKey == tgtDevice.DevicePrimaryKey);
                            if (MatchedDeviceForWord != null)
                            {
                                MatchedDeviceForWord.Value_B = value;
                                MatchedDeviceForWord.Value_B_A = MatchedDeviceForWord.Value_B - MatchedDeviceForWord.Value_A;
                            }
                        }
                        break;
                    case CommonConst.EnumTargetCursors.CursorT:
                        // Cursor T only updates its own value; the B − A difference does not
                        // depend on it.
                        tgtDevice.Value_T = value;
                        if (tgtDevice.DeviceType == CMTimeChart.Models.LoggingDevice.EnumDeviceType.BIT)
                        {
                            CMTimeChart.Models.DeviceListViewLoggingDevice MatchedDeviceForBit = App.Doc.DeviceListVM.BitDeviceList.FirstOrDefault(x => x.DevicePrimaryKey == tgtDevice.DevicePrimaryKey);
                            if (MatchedDeviceForBit != null)
                            {
                                MatchedDeviceForBit.Value_T = value;
                            }
                        }
                        else
                        {
                            CMTimeChart.Models.DeviceListViewLoggingDevice MatchedDeviceForWord = App.Doc.DeviceListVM.WordDeviceList.FirstOrDefault(x => x.DevicePrimaryKey == tgtDevice.DevicePrimaryKey);
                            if (MatchedDeviceForWord != null)
                            {
                                MatchedDeviceForWord.Value_T = value;
                            }
                        }
                        break;
                }
            }
            return;
        }

        public static void JumpCursor(CommonConst.EnumTimeScaleUnitType p_tgtTimeScaleUnitType, int p_JumpValue)
        {
            // Negative jump values are ignored, and the cursors stay where they are.
            int CursorData = 0;
            if (p_JumpValue < 0)
            {
                return;
            }

            // Turns the jump value into a chart time index. Unit types not listed here leave
            // CursorData at 0.
            switch (p_tgtTimeScaleUnitType)
            {
                case CommonConst.EnumTimeScaleUnitType.NumberOfSampling:
                    // Sample numbers count from 1, while indexes count from 0, so sample 1 maps to
                    // index 0.
                    CursorData = p_JumpValue - 1;
                    break;
                case CommonConst.EnumTimeScaleUnitType.Microsecond:
                    CursorData = p_JumpValue / (int)App.CommunicationCycle;
                    break;
                case CommonConst.EnumTimeScaleUnitType.Millisecond:
                    // The multiplication is done in long, so a large millisecond value cannot
                    // overflow before the division; for example, 3 with CommunicationCycle 500
                    // gives 3000 / 500 = 6.
                    CursorData = (int)((long)p_JumpValue * 1000 / (int)App.CommunicationCycle);
                    break;
                case CommonConst.EnumTimeScaleUnitType.Second:
                    // The division happens before the final × 1000, so the remainder is lost. For
                    // example, 2 s with cycle 300 gives 2000 / 300 = 6, then 6000. The minute and
                    // hour cases work the same way, with larger multipliers in int arithmetic.
                    CursorData = p_JumpValue * 1000 / (int)App.CommunicationCycle * 1000;
                    break;
                case CommonConst.EnumTimeScaleUnitType.Minute:
                    CursorData = p_JumpValue * 1000 / (int)App.CommunicationCycle * 1000 * 60;
                    break;
                case CommonConst.EnumTimeScaleUnitType.Hour:
                    CursorData = p_JumpValue * 1000 / (int)App.CommunicationCycle * 1000 * 60 * 60;
                    break;
            }
            TimeChartData ChartData = App.Doc.MainFrame.ChartView.ChartData;

            // A target beyond the number of scale times is pulled back to the last index, Count −
            // 1.
            if (ChartData.XAxis.XAxisScaleTimes.Count < CursorData)
            {
                CursorData = ChartData.XAxis.XAxisScaleTimes.Count - 1;
            }

            // ジャンプ先のカーソルが未選択ならば選択状態にする
            if (!ChartData.Cursors.CursorSelectedA && !ChartData.Cursors.CursorSelectedB)
            {
                // Cursor A is chosen by default, so the jump always moves a cursor.
                ChartData.Cursors.CursorSelectedA = true;
            }

            // Cursor A takes priority when both A and B are selected. The cursor is placed first
            // and then the view is scrolled to the same index.
            if (ChartData.Cursors.CursorSelectedA)
            {
                ChartData.SetCursorPosition(TimeChartData.TargetCursors.Cursor_A, CursorData);
                ChartData.SetViewPosition(CursorData);
            }
            else if (ChartData.Cursors.CursorSelectedB)
            {
                ChartData.SetCursorPosition(TimeChartData.TargetCursors.Cursor_B, CursorData);
                ChartData.SetViewPosition(CursorData);
            }
        }

        /// <summary>デバイス検索
        /// </summary>
        /// <param name="p_searchDirection">検索方向</param>
        public static bool FindContinue(CommonConst.EnumSearchDirection p_searchDirection)
        {
            // Repeats the last recorded search from the current cursor position, using the stored
            // search type, device and values.
            TimeChartData ChartData = App.Doc.MainFrame.ChartView.ChartData;
            // 検索可能なデバイスがない場合
            if (ChartData == null || ChartData.Series == null)
            {
                // The stored key is reset to 0 on each failure below, and key 0 is also rejected
                // further down, so later calls fail at once until a new search is recorded.
                App.Doc.LastSearchDevicePrimaryKey = 0;
                return false;
            }

            // 波形が表示されている中に、最後に検索していたデバイスが表示されていれば、そのデバイスを検索対象とする。
            SeriesData existSeries = ChartData.Series.FirstOrDefault(x => x.Series.PrimaryKey == App.Doc.LastSearchDevicePrimaryKey);

            // 波形が表示されていない場合
            if (existSeries == null || existSeries.Series.PrimaryKey == 0)
            {
                App.Doc.LastSearchDevicePrimaryKey = 0;
                return false;
            }

            // 最後に検索していたデバイスが、設定ファイルに無い場合
            if (App.Doc.TriggerConditionDataList.GetDevice(App.Doc.LastSearchDevicePrimaryKey) == null)
            {
                App.Doc.LastSearchDevicePrimaryKey = 0;
                return false;
            }

            int p_CursorData = 0;

            // The start position comes from cursor A if it is selected, otherwise from cursor B if
            // selected, otherwise from cursor A. Find uses the same rule.
            if (ChartData.Cursors.CursorSelectedA)
            {
                p_CursorData = ChartData.Cursors.CursorDataA;
            }
            else if (ChartData.Cursors.CursorSelectedB)
            {
                p_CursorData = ChartData.Cursors.CursorDataB;
            }
            else
            {
                p_CursorData = ChartData.Cursors.CursorDataA;
            }

            ushort lastFindDeviceDataIndex = 0;
            // The cursor time index is converted to the device's sample index before searching,
            // and the search is dropped if that conversion fails.
            if (!ChartControl.ConvDeviceDataIndexFromScaleTimeIndex(App.Doc.LastSearchDevicePrimaryKey, p_CursorData, out lastFindDeviceDataIndex))
            {
                return false;
            }

            // The search runs in the requested direction, but the stored search settings are not
            // changed here.
            return Find(App.Doc.LastSearchType, App.Doc.LastSearchDevicePrimaryKey, App.Doc.LastSearchValue1, App.Doc.LastSearchValue2, lastFindDeviceDataIndex, p_searchDirection);
        }

        /// <summary>デバイス検索
        /// </summary>
        /// <param name="p_SearchType">検索タイプ</param>
        /// <param name="p_tgtDevicePrimaryKey">検索対象デバイスの主キー</param>
        /// <param name="p_Value1">検索値１</param>
        /// <param name="p_Value2">検索値２</param>
        /// <param name="p_searchDirection">検索方向</param>
        public static bool Find(CommonConst.EnumSearchType p_SearchType, ushort p_tgtDevicePrimaryKey, long p_Value1, long p_Value2, CommonConst.EnumSearchDirection p_searchDirection)
        {
            // Runs a new search from the current cursor, then records its settings so FindContinue
            // can repeat it.
            TimeChartData ChartData = App.Doc.MainFrame.ChartView.ChartData;
            int p_CursorData = 0;

            // A selected cursor A comes first, then a selected B, and A is the fallback.
            if (ChartData.Cursors.CursorSelectedA)
            {
                p_CursorData = ChartData.Cursors.CursorDataA;
            }
            else if (ChartData.Cursors.CursorSelectedB)
            {
                p_CursorData = ChartData.Cursors.CursorDataB;
            }
            else
            {
                p_CursorData = ChartData.Cursors.CursorDataA;
            }

            ushort p_DeviceDataIndex = 0;
            // If the device or its trigger condition set cannot be found, the method returns false
            // before any search settings are recorded.
            if (!ConvDeviceDataIndexFromScaleTimeIndex(p_tgtDevicePrimaryKey, p_CursorData, out p_DeviceDataIndex))
            {
                return false;
            }

            bool isDetected = Find(p_SearchType, p_tgtDevicePrimaryKey, p_Value1, p_Value2, p_DeviceDataIndex, p_searchDirection);

            // The settings are recorded whether or not a match was found, so a later FindContinue
            // repeats this search even after a miss.
            if (App.Doc != null)
            {
                App.Doc.LastSearchIsEnable = true;
                App.Doc.LastSearchType = p_SearchType;
                App.Doc.LastSearchDevicePrimaryKey = p_tgtDevicePrimaryKey;
                App.Doc.LastSearchValue1 = p_Value1;
                App.Doc.LastSearchValue2 = p_Value2;
                App.Doc.LastSearchDirection = p_searchDirection;
            }

            return isDetected;
        }

        #endregion
    }
}
