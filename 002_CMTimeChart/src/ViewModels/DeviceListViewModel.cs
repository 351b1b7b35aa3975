/*
 * Presents the word and bit devices of every trigger as two flat lists for the device list grids,
 * and lets the user narrow them to one trigger. UpdateWordDeviceList and UpdateBitDeviceList
 * rebuild the lists by copying each device of each trigger in App.Doc.TriggerConditionDataList
 * into a display object; they also write the computed max and min back to the source device.
 * Setting TriggerNo adjusts the chart's X-axis unit value and cursor T from the chosen trigger's
 * sampling interval. It then tags every copy and source device with the selection and raises
 * notifications, so the list getters, which filter on that number, are read again.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;

using CMTimeChart.Models;

using Livet.Commands;

using CMTimeChart.Common;


using CMTimeChart.Properties;
using static CMIntegrator.Common.WrapMewtocolDLL;

using TimeChartComponent;

#endregion using

namespace CMTimeChart.ViewModels
{
    /// <summary>
    /// デバイス一覧テーブルViewModel
    /// </summary>
    public class DeviceListViewModel : ViewModelBase
    {
        #region フィールド

        /// <summary>
        /// トリガNoに対して「すべて」を意味する値（これよりも小さな値を実際のトリガに対する番号として使うこと）
        /// </summary>
        public const ushort TARGET_TRIGGERNO_ALL = 65535;

        /// <summary>
        /// トリガNoの対象
        /// </summary>
        private ushort m_TriggerNo = TARGET_TRIGGERNO_ALL;

        /// <summary>
        /// ワード値デバイスリスト
        /// </summary>
        private DeviceListViewLoggingDeviceList m_WordDeviceList;

        /// <summary>
        /// ビット値デバイスリスト
        /// </summary>
        private DeviceListViewLoggingDeviceList m_BitDeviceList;

        #region コマンド用のフィールド

        /// <summary>
        /// 色 変更コマンド
        /// </summary>
        private ListenerCommand<string> m_ColorChangeCommand;

        #endregion コマンド用のフィールド

        #endregion フィールド

        #region コンストラクタ

        /// <summary>
        /// 既定のコンストラクタ
        /// </summary>
        public DeviceListViewModel()
            : base()
        {
            // Registers this instance on the shared document so other code reaches it through
            // App.Doc.DeviceListVM; a later instance replaces an earlier one.
            App.Doc.DeviceListVM = this;

            // Both lists exist from construction on, so the getters and remaining-size properties
            // have a list to read before the first rebuild.
            m_WordDeviceList = new DeviceListViewLoggingDeviceList();
            m_BitDeviceList = new DeviceListViewLoggingDeviceList();
        }

        #endregion コンストラクタ

        #region プロパティ

        /// <summary>
        /// トリガ番号
        /// </summary>
        public ushort TriggerNo
        {
            get
            {
                return m_TriggerNo;
            }
            set
            {
                // An unchanged selection skips all the chart and list work below.
                if (m_TriggerNo == value)
                {
                    return;
                }
                m_TriggerNo = value;

                // トリガNoが変わったので、リストとX軸目盛間隔を更新
                if (m_TriggerNo == DeviceListViewModel.TARGET_TRIGGERNO_ALL)
                {
                    // Starts at 0 and keeps the largest interval. With two triggers holding data
                    // at intervals 100 and 500, the axis unit becomes 500; if no trigger holds
                    // data, it stays 0.
                    int axisInterval = 0;

                    // ここは正の値から始まる前提で初期化します。
                    foreach (TriggerConditionsData item in App.Doc.TriggerConditionDataList)
                    {
                        // Triggers without logged data are skipped, so an unused trigger cannot
                        // widen the axis.
                        if (item.LoggingData != null)
                        {
                            // ワードデータもしくはビットデータが存在していたらX軸目盛間隔の最大値を取得
                            if (item.LoggingData.LoggingDataListForWordOrDwordList.Count > 0
                            || item.LoggingData.LoggingDataListForBitList.Count > 0)
                            {
                                // The interval is requested in the current X-axis unit type, so
                                // the value matches the unit the axis displays.
                                axisInterval = (int)Math.Max(axisInterval, item.GetSamplingInterval(App.Doc.DisplaySetting.XAxisUnitType));
                            }
                        }
                    }
                    TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;
                    // In sampling-number mode the axis unit is left as it is; every other unit
                    // type takes the widest interval found.
                    if (App.Doc.DisplaySetting.XAxisUnitType != DisplaySetting.UnitTypes.SamplingNumber)
                    {
                        chartData.XAxis.XAxisUnitValue = axisInterval;
                    }

                    // カーソルTの値を更新
                    int sampleIntervalFastestUs = (int)App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].GetSamplingInterval(DisplaySetting.UnitTypes.ElapsedTime_US);
                    if (App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].TriggerMode != TriggerConditionsData.EnumTriggerMode.Auto)
                    {
                        // The microsecond interval is divided by the communication cycle in
                        // integer arithmetic before it scales the trigger position. An interval of
                        // 1000 with a cycle of 250 gives 4, so position 10 puts the cursor at 40;
                        // an interval shorter than the cycle gives 0.
                        chartData.Cursors.CursorDataT = (int)App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].TriggerPosition * (sampleIntervalFastestUs / (int)App.CommunicationCycle);
                    }
                    else
                    {
                        chartData.Cursors.CursorDataT = 0;
                    }
                }
                else
                {
                    int axisInterval = 0;

                    // A single trigger is looked up by TriggerInnerNo, not by list position. If
                    // none matches, or it holds no logged data, the chart is left unchanged.
                    TriggerConditionsData tmpTriggerData = App.Doc.TriggerConditionDataList.FirstOrDefault(x => x.TriggerInnerNo == m_TriggerNo);
                    if (tmpTriggerData != null && tmpTriggerData.LoggingData != null)
                    {
                        if (tmpTriggerData.LoggingData.LoggingDataListForWordOrDwordList.Count > 0
                        || tmpTriggerData.LoggingData.LoggingDataListForBitList.Count > 0)
                        {
                            TimeChartData chartData = App.Doc.MainFrame.ChartView.ChartData;

                            axisInterval = (int)tmpTriggerData.GetSamplingInterval(App.Doc.DisplaySetting.XAxisUnitType);

                            // Unlike the all view, this branch sets the axis unit for every unit
                            // type, sampling number included.
                            chartData.XAxis.XAxisUnitValue = axisInterval;

                            int sampleIntervalFastestUs = (int)tmpTriggerData.GetSamplingInterval(DisplaySetting.UnitTypes.ElapsedTime_US);
                            if (tmpTriggerData.TriggerMode != TriggerConditionsData.EnumTriggerMode.Auto)
                            {
                                // Same scaling as the all view, but taken from this trigger's
                                // interval and position.
                                chartData.Cursors.CursorDataT = (int)tmpTriggerData.TriggerPosition * (sampleIntervalFastestUs / (int)App.CommunicationCycle);
                            }
                            else
                            {
                                chartData.Cursors.CursorDataT = 0;
                            }
                        }
                    }
                }

                // 表示切替
                foreach (DeviceListViewLoggingDevice itemA in m_WordDeviceList)
                {
                    // Every display copy gets the selection, whether or not it belongs to the
                    // chosen trigger.
                    itemA.DeviceListTargetTriggerNo = m_TriggerNo;
                }

                // 表示切替
                foreach (TriggerConditionsData item in App.Doc.TriggerConditionDataList)
                {
                    // The source devices of every trigger are tagged as well, not just the display
                    // copies.
                    foreach (LoggingDevice item2 in item.DeviceListForWordAndDword)
                    {
                        item2.DeviceListTargetTriggerNo = m_TriggerNo;
                    }
                }

                // 表示切替
                foreach (DeviceListViewLoggingDevice itemA in m_BitDeviceList)
                {
                    itemA.DeviceListTargetTriggerNo = m_TriggerNo;
                }

                // 表示切替
                foreach (TriggerConditionsData item in App.Doc.TriggerConditionDataList)
                {
                    foreach (LoggingDevice item2 in item.DeviceListForBit)
                    {
                        item2.DeviceListTargetTriggerNo = m_TriggerNo;
                    }
                }

                // WordDeviceList and BitDeviceList are raised so that bindings call their getters
                // again and receive the list filtered for the new number.
                RaisePropertyChanged("TriggerNo");
                RaisePropertyChanged("WordDeviceList");
                RaisePropertyChanged("BitDeviceList");
            }
        }

        /// <summary>
        /// ワード値デバイスリスト
        /// </summary>
        public DeviceListViewLoggingDeviceList WordDeviceList
        {
            get
            {
                // In the all view the bound collection is the backing list itself, so rebuilds
                // appear in place.
                if (m_TriggerNo == TARGET_TRIGGERNO_ALL)
                {
                    return m_WordDeviceList;
                }
                else
                {
                    // For one trigger, a new collection of the matching items is built on every
                    // read. The items are shared with the backing list, so edits to an item show
                    // in both, but a later rebuild shows only after this property is read again.
                    DeviceListViewLoggingDeviceList dataList = new DeviceListViewLoggingDeviceList();
                    foreach (DeviceListViewLoggingDevice item in m_WordDeviceList.Where(x => x.TriggerNo == m_TriggerNo).ToList())
                    {
                        dataList.Add(item);
                    }
                    return dataList; ;
                }
            }
        }

        /// <summary>
        /// ビット取得デバイスリスト
        /// </summary>
        public DeviceListViewLoggingDeviceList BitDeviceList
        {
            get
            {
                if (m_TriggerNo == TARGET_TRIGGERNO_ALL)
                {
                    return m_BitDeviceList;
                }
                else
                {
                    DeviceListViewLoggingDeviceList dataList = new DeviceListViewLoggingDeviceList();
                    // Same filtering as WordDeviceList, applied to the bit devices.
                    foreach (DeviceListViewLoggingDevice item in m_BitDeviceList.Where(x => x.TriggerNo == m_TriggerNo).ToList())
                    {
                        dataList.Add(item);
                    }
                    return dataList; ;
                }
            }
        }

        /// <summary>
        /// トリガNoの選択肢
        /// </summary>
        public List<KeyValuePair<string, ushort>> SelectableTrigerNoItems
        {
            get
            {
                // Produces 17 entries: "All" mapped to TARGET_TRIGGERNO_ALL, then labels "1" to
                // "16" mapped to trigger numbers 0 to 15. A new list is built on each read.
                List<KeyValuePair<string, ushort>> selections = new List<KeyValuePair<string, ushort>>();

                selections.Add(new KeyValuePair<string, ushort>("All", TARGET_TRIGGERNO_ALL));
                for (ushort i = 0; i < 16; i++)
                {
                    selections.Add(new KeyValuePair<string, ushort>((i + 1).ToString(), i));
                }
                return selections;
            }
        }

        #endregion プロパティ

        #region コマンド用のプロパティ

        /// <summary>
        /// 色 変更用 コマンド
        /// </summary>
        public ListenerCommand<string> ColorChangeCommand
        {
            get
            {
                if (m_ColorChangeCommand == null)
                {
                    // Created on first read and reused afterwards, so all bindings share one
                    // command instance.
                    m_ColorChangeCommand = new ListenerCommand<string>(ExecuteColorChange, CanExecuteColorChange);
                }
                return m_ColorChangeCommand;
            }
        }

        #endregion コマンド用のプロパティ

        #region その他

        /// <summary>
        /// 残ワードサイズ
        /// </summary>
        public short WordDeviceRemainWordSize
        {
            get
            {
                // Counts down from a budget of 256. The result is cast to short, so a total of 260
                // gives -4.
                ushort totalSize = m_WordDeviceList.GetTotalUseSize();
                return (short)(256 - totalSize);
            }
        }

        /// <summary>
        /// ビットデバイス残ビット数
        /// </summary>
        public short BitDeviceRemainBitSize
        {
            get
            {
                // Same 256-unit budget as the word list, applied to bit devices.
                ushort totalSize = m_BitDeviceList.GetTotalUseSize();
                return (short)(256 - totalSize);
            }
        }

        /// <summary>
        /// ワードデバイスリストビューのグリッド
        /// </summary>
        public XamDataGridEx XamDataGridInViewForWordDevice
        {
            get;
            set;
        }

        /// <summary>
        /// ビットデバイスリストビューのグリッド
        /// </summary>
        public XamDataGridEx XamDataGridInViewForBitDevice
        {
            get;
            set;
        }

        #endregion その他

        #region メソッド

        #region コマンド用のメソッド

        /// <summary>
        /// 色変更を実行
        /// </summary>
        /// <param name="p_Parameter"></param>
        public void ExecuteColorChange(string p_Parameter)
        {
        }

        /// <summary>
        /// 色変更が実行可能か判定します
        /// </summary>
        /// <returns>判定結果</returns>
        public bool CanExecuteColorChange()
        {
            return true;
        }

        #endregion コマンド用のメソッド

        /// <summary>
        /// ワード型デバイスリストオブジェクトを再構築
        /// </summary>
        public void UpdateWordDeviceList()
        {
            // Rebuilds from scratch: the list is created if missing and always emptied, so devices
            // removed from the triggers do not remain.
            if (m_WordDeviceList == null)
            {
                m_WordDeviceList = new DeviceListViewLoggingDeviceList();
            }
            m_WordDeviceList.Clear();

            // SerialNo restarts at 1 on each rebuild and keeps counting across triggers. Three
            // devices on the first trigger get 1 to 3, and the next trigger's first device gets 4.
            ushort serialNo = 0;

            foreach (TriggerConditionsData item in App.Doc.TriggerConditionDataList)
            {
                foreach (LoggingDevice itemB in item.DeviceListForWordAndDword)
                {
                    // A separate display object is built for each source device by copying its
                    // properties one by one. A LoggingDevice property not listed here does not
                    // reach the grid, and the bit rebuild keeps its own copy of this list.
                    DeviceListViewLoggingDevice dataItem = new DeviceListViewLoggingDevice();
                    dataItem.DevicePrimaryKey = itemB.DevicePrimaryKey;
                    dataItem.AxisNo = itemB.AxisNo;
                    dataItem.CompValue = itemB.CompValue;
                    dataItem.Description = itemB.Description;
                    dataItem.DeviceAddressLower = itemB.DeviceAddressLower;
                    dataItem.DeviceAddressUpper = itemB.DeviceAddressUpper;
                    dataItem.DeviceIndexNo = itemB.DeviceIndexNo;
                    dataItem.DevicesReference = itemB.DevicesReference;
                    dataItem.DeviceType = itemB.DeviceType;
                    dataItem.GraphColor = itemB.GraphColor;
                    dataItem.IsDrawOnGraph = itemB.IsDrawOnGraph;
                    dataItem.IsEnabledDeviceType = itemB.IsEnabledDeviceType;
                    dataItem.IsEnabledUseBitPosition = itemB.IsEnabledUseBitPosition;
                    dataItem.IsTargetFixValVisibility = itemB.IsTargetFixValVisibility;
                    dataItem.IsTargetMcUnitVisibility = itemB.IsTargetMcUnitVisibility;
                    dataItem.IsTargetSlaveVisibility = itemB.IsTargetSlaveVisibility;
                    dataItem.LoggingTarget = itemB.LoggingTarget;
                    dataItem.MainIndex = itemB.MainIndex;
                    dataItem.NodeAddress = itemB.NodeAddress;
                    dataItem.SubIndex = itemB.SubIndex;
                    // The owning trigger's inner number is stored on the copy; the WordDeviceList
                    // filter compares against this value.
                    dataItem.TriggerNo = item.TriggerInnerNo;
                    dataItem.UseBitPosition = itemB.UseBitPosition;

                    // #111 Add 2012/01/31 for 複数トリガ対応
                    dataItem.SerialNo = ++serialNo;

                    dataItem.Value_A = itemB.Value_A;
                    dataItem.Value_B = itemB.Value_B;
                    dataItem.Value_B_A = itemB.Value_B_A;
                    dataItem.Value_T = itemB.Value_T;
                    dataItem.ScaleMaxGrid = itemB.ScaleMaxGrid;
                    dataItem.ScaleMaxValue = itemB.ScaleMaxValue;
                    dataItem.ScaleMinGrid = itemB.ScaleMinGrid;
                    dataItem.ScaleMinValue = itemB.ScaleMinValue;
                    dataItem.YAxisSCaleInterval = itemB.YAxisSCaleInterval;

                    // Max and min are computed only when the trigger has logged word data;
                    // otherwise both are set to 0.
                    if (item.LoggingData != null && item.LoggingData.LoggingDataListForWordOrDwordList.Count() > 0)
                    {
                        decimal maxValue, minValue;
                        item.LoggingData.GetMaxMinValue(dataItem.DeviceType, dataItem.DeviceIndexNo, out maxValue, out minValue);
                        // The computed range is written to the source device as well as to the
                        // copy, so a rebuild also refreshes the source's MaxValue and MinValue.
                        itemB.MaxValue = maxValue;
                        itemB.MinValue = minValue;

                        dataItem.MaxValue = itemB.MaxValue;
                        dataItem.MinValue = itemB.MinValue;
                    }
                    else
                    {
                        itemB.MaxValue = 0;
                        itemB.MinValue = 0;

                        dataItem.MaxValue = itemB.MaxValue;
                        dataItem.MinValue = itemB.MinValue;
                    }

                    m_WordDeviceList.Add(dataItem);
                }
            }
            // The main frame's download command is asked to re-check whether it can run now that
            // the device set may have changed.
            App.Doc.MainFrameVM.RaiseCanExecuteDownloadTriggerConditionsData();
            RaisePropertyChanged("WordDeviceList");
            // The remaining size depends on the rebuilt list, so it is announced along with it.
            RaisePropertyChanged("WordDeviceRemainWordSize");
        }

        /// <summary>
        /// ビット型デバイスリストオブジェクトを再構築
        /// </summary>
        public void UpdateBitDeviceList()
        {
            // Mirrors UpdateWordDeviceList over DeviceListForBit, with its own serial numbering
            // that also starts again at 1.
            if (m_BitDeviceList == null)
            {
                m_BitDeviceList = new DeviceListViewLoggingDeviceList();
            }
            m_BitDeviceList.Clear();

            ushort serialNo = 0;

            foreach (TriggerConditionsData item in App.Doc.TriggerConditionDataList)
            {
                foreach (LoggingDevice itemB in item.DeviceListForBit)
                {
                    DeviceListViewLoggingDevice dataItem = new DeviceListViewLoggingDevice();
                    dataItem.DevicePrimaryKey = itemB.DevicePrimaryKey;
                    dataItem.AxisNo = itemB.AxisNo;
                    dataItem.CompValue = itemB.CompValue;
                    dataItem.DeviceAddressLower = itemB.DeviceAddressLower;
                    dataItem.DeviceAddressUpper = itemB.DeviceAddressUpper;
                    dataItem.DeviceIndexNo = itemB.DeviceIndexNo;
                    dataItem.DevicesReference = itemB.DevicesReference;
                    dataItem.DeviceType = itemB.DeviceType;
                    dataItem.GraphColor = itemB.GraphColor;
                    dataItem.IsDrawOnGraph = itemB.IsDrawOnGraph;
                    dataItem.IsEnabledDeviceType = itemB.IsEnabledDeviceType;
                    dataItem.IsEnabledUseBitPosition = itemB.IsEnabledUseBitPosition;
                    dataItem.IsTargetFixValVisibility = itemB.IsTargetFixValVisibility;
                    dataItem.IsTargetMcUnitVisibility = itemB.IsTargetMcUnitVisibility;
                    dataItem.IsTargetSlaveVisibility = itemB.IsTargetSlaveVisibility;
                    dataItem.LoggingTarget = itemB.LoggingTarget;
                    dataItem.MainIndex = itemB.MainIndex;
                    dataItem.NodeAddress = itemB.NodeAddress;
                    dataItem.SubIndex = itemB.SubIndex;
                    dataItem.TriggerNo = item.TriggerInnerNo;
                    dataItem.UseBitPosition = itemB.UseBitPosition;
                    dataItem.Description = itemB.Description;

                    // #111 Add 2012/01/31 for 複数トリガ対応
                    dataItem.SerialNo = ++serialNo;

                    dataItem.Value_A = itemB.Value_A;
                    dataItem.Value_B = itemB.Value_B;
                    dataItem.Value_B_A = itemB.Value_B_A;
                    dataItem.Value_T = itemB.Value_T;
                    dataItem.ScaleMaxGrid = itemB.ScaleMaxGrid;
                    dataItem.ScaleMaxValue = itemB.ScaleMaxValue;
                    dataItem.ScaleMinGrid = itemB.ScaleMinGrid;
                    dataItem.ScaleMinValue = itemB.ScaleMinValue;
                    dataItem.YAxisSCaleInterval = itemB.YAxisSCaleInterval;

                    // Here the test is on the bit data list, so a trigger that holds only word
                    // data gets its bit devices' range set to 0.
                    if (item.LoggingData != null && item.LoggingData.LoggingDataListForBitList.Count() > 0)
                    {
                        decimal maxValue, minValue;
                        item.LoggingData.GetMaxMinValue(dataItem.DeviceType, dataItem.DeviceIndexNo, out maxValue, out minValue);
                        itemB.MaxValue = maxValue;
                        itemB.MinValue = minValue;

                        dataItem.MaxValue = itemB.MaxValue;
                        dataItem.MinValue = itemB.MinValue;
                    }
                    else
                    {
                        itemB.MaxValue = 0;
                        itemB.MinValue = 0;

                        dataItem.MaxValue = itemB.MaxValue;
                        dataItem.MinValue = itemB.MinValue;
                    }

                    m_BitDeviceList.Add(dataItem);
                }
            }
            // Same command re-check and notifications as the word rebuild, for the bit list and
            // the remaining bit count.
            App.Doc.MainFrameVM.RaiseCanExecuteDownloadTriggerConditionsData();
            RaisePropertyChanged("BitDeviceList");
            RaisePropertyChanged("BitDeviceRemainBitSize");
        }

        #endregion メソッド
    }
}
