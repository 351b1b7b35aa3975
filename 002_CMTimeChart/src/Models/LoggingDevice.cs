/*
 * Holds the settings and on-screen state of one logged device for a time chart: which target it
 * reads (a McUnit device, a Slave object or a fixed value), its address split into upper and lower
 * 32-bit halves, its graph color, its display-range settings and its latest measured values.
 * Property setters raise Livet change notifications and keep dependent UI flags in step. Changing
 * LoggingTarget toggles which input groups are visible and enabled, and changing DeviceType
 * recomputes the allowed scale range. Draw-on-graph changes are mirrored into the matching device
 * of the owning trigger condition, found through App.Doc, and are pushed to ChartControl. Static
 * helpers pack and unpack addresses, and the copy constructor and CheckIsDifference let a caller
 * edit a copy and then decide whether the graph must be rebuilt.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Xml.Serialization;
using CMTimeChart.Common;
using CMIntegrator.Common;

namespace CMTimeChart.Models
{
    /// <summary>
    /// データロギングデバイス
    /// </summary>
    public class LoggingDevice : Livet.NotificationObject
    {
        #region メンバ定義
        // データロギング情報
        private ushort m_DevicePrimaryKey = 0;              // データロギング対象デバイス
        /// <summary>
        /// Paired with m_TriggerNo, this number is the key for finding this device's entry in the
        /// trigger condition's device lists and in its logging data lists.
        /// </summary>
        private ushort m_DeviceIndexNo;                     // ロギング対象のデバイスNo(トリガ条件内のどの対象デバイスかを区別)
        private ushort m_TriggerNo;                         // トリガNo
        private EnumLoggingTarget m_LoggingTarget = EnumLoggingTarget.None; // ロギング対象機器
        private ushort m_NodeAddress;                       // ロギング対象機器=Slave時のみ使用
        private EnumDeviceType m_DeviceType = EnumDeviceType.BIT;           // デバイス種別
        /// <summary>
        /// The meaning depends on the target. For McUnit it holds the device address, for Slave it
        /// holds the main index, and for FixedValue it holds the value itself.
        /// </summary>
        private UInt32 m_DeviceAddressUpper;                // デバイスアドレス（上位32bit）
        /// <summary>
        /// For McUnit this holds the bit position of a BIT device, or 0 for word types. For Slave
        /// it holds the sub index times 0x10000 plus the bit position, as built by
        /// GetDeviceAddressForSlave.
        /// </summary>
        private UInt32 m_DeviceAddressLower;                // デバイスアドレス（下位32bit）
        private Color m_GraphColor;                         // グラフ描画色
        private UInt32 m_MainIndex;                         // Slave Objectのメインインデックス
        private ushort m_SubIndex;                          // Slave Objectのサブインデックス
        private ushort m_UseBitPosition;                    // DI、DO使用時の使用ビット位置
        /// <summary>
        /// The value 65535 acts as "no filter" in the DeviceListTargetTriggerNo setter: with it,
        /// the chart visibility follows IsDrawOnGraph whatever the trigger.
        /// </summary>
        private ushort m_DeviceListTargetTriggerNo = 65535; // デバイスリスト表示対象トリガ番号
        /// <summary>
        /// This starts at 1, the same value the AxisNo getter returns when the reference has no
        /// selectable axis items.
        /// </summary>
        private ushort m_AxisNo = 1;                        // 軸番、I/O機器番号

        /// <summary>
        /// ChangeIsDrawGraphNoRaisePropertyChanged also writes this field, without any notification
        /// or chart update.
        /// </summary>
        private bool m_IsDrawOnGraph;                       // グラフ上にプロットするかしないか
        private UInt32 m_CompValue;                         // 取得値の比較用

        // 画面入力補助用のメンバ
        private Visibility m_IsTargetMcUnitVisibility;      // 対象機器が、McUnitの時には、入力補助テキストボックス群を表示する
        private Visibility m_IsTargetSlaveVisibility;       // 対象機器が、Slaveの時には、入力補助テキストボックス群を表示する
        private bool m_IsEnabledDeviceType;                 // デバイス種別(U16, I16, U32, 等のリスト)が操作可能か
        private Visibility m_IsTargetFixValVisibility;      // 対象機器が、固定値の時には、入力補助テキストボックス群を表示する
        private bool m_IsEnabledUseBitPosition;             // 使用ビット位置テキストボックスが操作可能か
        private DevicesReference m_DevicesReference;        // デバイスリファレンス
        /// <summary>
        /// Each read of Description or DescriptionDispSet overwrites this field, so it holds
        /// whichever string was computed last.
        /// </summary>
        private string m_Description;
        // 表示範囲設定タブの入力項目をデバイスごとに設定できるようにするために用意

        // 表示範囲の設定方法(DataType範囲、Value値、ユーザ指定範囲)
        private EnumDispRangeSetting m_DispRangeSet;
        private Int64 m_ScaleMinValue;
        private Int64 m_ScaleMaxValue;
        private Int32 m_ScaleMinGrid;
        private Int32 m_ScaleMaxGrid;
        private Int32 m_YAxisSCaleInterval;

        // 測定値表示パネル用
        private decimal m_Value_T;
        private decimal m_Value_A;
        private decimal m_Value_B;
        private decimal m_Value_B_A;
        private decimal m_MaxValue;
        private decimal m_MinValue;

        // 各表示範囲設定の入力可能範囲
        private Int64 m_ScaleValue_MaxLimit;
        private Int64 m_ScaleValue_MinLimit;
        #endregion

        #region デバイス種別Enumeration
        /// <summary>
        /// デバイス種別Enumeration
        /// </summary>
        public enum EnumDeviceType : int
        {
            /// <summary>16Bit符号無し整数</summary>
            U16 = 0x00,
            /// <summary>16Bit符号付き整数</summary>
            I16 = 0x8000,
            /// <summary>32Bit符号無し整数</summary>
            U32 = 0x01,
            /// <summary>32Bit符号付き整数</summary>
            I32 = 0x8001,
            /// <summary>単独ビット位置指定</summary>
            BIT = 0x04,
            /// <summary>固定値</summary>
            FixedValue = 0x1000,
            /// <summary>未設定</summary>
            None = 0xFFFF,
        }
        #endregion

        #region ロギング対象機器Enumeration
        /// <summary>
        /// ロギング対象機器Enumeration
        /// </summary>
        public enum EnumLoggingTarget : int
        {
            /// <summary>McUnit</summary>
            McUnit = 0x0000,
            /// <summary>Slave</summary>
            Slave = 0x0001,
            /// <summary>固定値</summary>
            FixedValue = 0x1000,
            /// <summary>未設定</summary>
            None = 0xFFFF,
        }
        #endregion

        #region 表示範囲設定Enumeration
        /// <summary>
        /// 表示範囲設定Enumeration
        /// </summary>
        public enum EnumDispRangeSetting
        {
            /// <summary>DataType範囲</summary>
            DataTypeRange,
            /// <summary>Value値</summary>
            ValueRange,
            /// <summary>ユーザ指定範囲</summary>
            UserRange,
        }
        #endregion

        #region プロパティ定義
        /// <summary>
        /// データロギング対象デバイス
        /// </summary>
        public ushort DevicePrimaryKey
        {
            // DevicePrimaryKey is the key passed to ChartControl.ChangeVisibled to show or hide
            // this device's series.
            get { return m_DevicePrimaryKey; }
            set
            {
                // A same-value assignment returns early so no change notification is raised. The
                // plain setters that follow use the same guard.
                if (m_DevicePrimaryKey == value) return;

                m_DevicePrimaryKey = value;
                RaisePropertyChanged("DevicePrimaryKey");
            }
        }

        /// <summary>
        /// ロギング対象のデバイスNo(トリガ条件内のどの対象デバイスかを区別)
        /// </summary>
        public ushort DeviceIndexNo
        {
            get { return m_DeviceIndexNo; }
            set
            {
                if (m_DeviceIndexNo == value) return;

                m_DeviceIndexNo = value;
                RaisePropertyChanged("DeviceIndexNo");
            }
        }

        /// <summary>
        /// トリガNo(内部)
        /// </summary>
        public ushort TriggerNo
        {
            get { return m_TriggerNo; }
            set
            {
                if (m_TriggerNo == value) return;

                m_TriggerNo = value;
                RaisePropertyChanged("TriggerNo");
            }
        }

        /// <summary>
        /// トリガNo(画面表示用)
        /// </summary>
        public ushort DisplayTriggerNo
        {
            // The internal number is zero-based and the displayed one is one-based, so TriggerNo 0
            // shows as 1. The ushort cast wraps 65535 + 1 to 0.
            get { return (ushort)(m_TriggerNo + 1); }
        }

        /// <summary>
        /// ロギング対象機器=SlaveのNodeAddress(内部)
        /// </summary>
        public ushort NodeAddress
        {
            get { return m_NodeAddress; }
            set
            {
                if (m_NodeAddress == value) return;

                m_NodeAddress = value;
                RaisePropertyChanged("NodeAddress");
            }
        }

        /// <summary>
        /// 選択可能最大のNodeAddress
        /// </summary>
        public long NodeAddress_MaxLimit
        {
            // These are fixed input bounds for NodeAddress: 1 to 192 for NumericTextBox, while
            // NumericTextBoxBehavior gets 0 as its lower bound.
            get { return 192; }
        }

        /// <summary>
        /// 選択可能最小のNodeAddress
        /// NumericTextBoxで使用
        /// </summary>
        public long NodeAddress_MinLimit
        {
            get { return 1; }
        }

        /// <summary>
        /// 選択可能最小のNodeAddress
        /// NumericTextBoxBehaviorで使用
        /// </summary>
        public long NodeAddress_MinLimitForNumericTextBoxBehavior
        {
            get { return 0; }
        }

        /// <summary>
        /// ロギング対象機器
        /// </summary>
        public EnumLoggingTarget LoggingTarget
        {
            get { return m_LoggingTarget; }
            set
            {
                if (m_LoggingTarget == value) return;

                // The new target is stored first. The branches below then read it and reconfigure
                // visibility, enabled flags and, for McUnit, the device type and bit position.
                m_LoggingTarget = value;
                RaisePropertyChanged("LoggingTarget");
                if (m_LoggingTarget == EnumLoggingTarget.McUnit)
                {
                    // The null test must come first because SelectedDeviceItemNo reads through
                    // m_DevicesReference. It is null during the copy constructor, so that path
                    // skips this lookup.
                    if ((this.DevicesReference != null) && (SelectedDeviceItemNo != 0))
                    {
                        DevicesReference.TDEVICE_REFERENCE devInfo;
                        this.DevicesReference.getDeviceInfo(SelectedDeviceItemNo, out devInfo);
                        // This assignment goes through the DeviceType property, so it also
                        // recomputes the scale limits and IsEnabledUseBitPosition. The
                        // getDeviceInfo result code is not checked here.
                        DeviceType = (EnumDeviceType)devInfo.datatype;
                        UseBitPosition = devInfo.startBitPosition;
                    }
                    IsTargetMcUnitVisibility = Visibility.Visible;
                    IsTargetSlaveVisibility = Visibility.Collapsed;
                    IsTargetFixValVisibility = Visibility.Collapsed;

                    // For McUnit the type and bit position come from the device reference, so both
                    // inputs are locked. These assignments run after the DeviceType setter, so
                    // they override the bit-position flag that setter chose.
                    IsEnabledDeviceType = false;
                    IsEnabledUseBitPosition = false;
                }
                else if (m_LoggingTarget == EnumLoggingTarget.Slave)
                {
                    IsTargetMcUnitVisibility = Visibility.Collapsed;
                    IsTargetSlaveVisibility = Visibility.Visible;
                    IsTargetFixValVisibility = Visibility.Collapsed;

                    IsEnabledDeviceType = true;
                    // For a Slave the bit-position box is enabled only for BIT devices. For
                    // example, U16 leaves it disabled and BIT enables it.
                    IsEnabledUseBitPosition = (DeviceType == EnumDeviceType.BIT);
                }
                else if (m_LoggingTarget == EnumLoggingTarget.FixedValue)
                {
                    // The FixedValue branch changes only visibility. IsEnabledDeviceType and
                    // IsEnabledUseBitPosition keep their previous values.
                    IsTargetMcUnitVisibility = Visibility.Collapsed;
                    IsTargetSlaveVisibility = Visibility.Collapsed;
                    IsTargetFixValVisibility = Visibility.Visible;
                }
                else
                {
                    // For None or any other value, all three input groups are shown and both
                    // inputs are enabled.
                    IsTargetMcUnitVisibility = Visibility.Visible;
                    IsTargetSlaveVisibility = Visibility.Visible;
                    IsTargetFixValVisibility = Visibility.Visible;

                    IsEnabledDeviceType = true;
                    IsEnabledUseBitPosition = true;
                }

                // These notifications are raised even when the values did not change.
                // IsTargetFixVal has no setter, so this is the only place its change is announced.
                RaisePropertyChanged("IsEnabledDeviceType");
                RaisePropertyChanged("IsEnabledUseBitPosition");
                RaisePropertyChanged("IsTargetFixVal");
            }
        }

        /// <summary>
        /// デバイス種別
        /// </summary>
        public EnumDeviceType DeviceType
        {
            get { return m_DeviceType; }
            set
            {
                // Assigning the current type still recomputes the limits. Without this, assigning
                // the default BIT to a fresh instance would leave both limits at 0.
                if (m_DeviceType == value)
                {
                    ScaleValue_LimitSet();
                    RaisePropertyChanged("ScaleValue_MaxLimit");
                    RaisePropertyChanged("ScaleValue_MinLimit");

                    return;
                }
                m_DeviceType = value;
                RaisePropertyChanged("DeviceType");
                // Only a BIT device uses a bit position, so the bit-position input is enabled for
                // BIT and disabled for every other type.
                if (m_DeviceType == EnumDeviceType.BIT)
                {
                    IsEnabledUseBitPosition = true;
                }
                else
                {
                    IsEnabledUseBitPosition = false;
                }

                // The limits are recomputed after the type is stored because ScaleValue_LimitSet
                // reads this.DeviceType.
                ScaleValue_LimitSet();
                RaisePropertyChanged("ScaleValue_MaxLimit");
                RaisePropertyChanged("ScaleValue_MinLimit");

            }
        }

        /// <summary>
        /// デバイスアドレス（上位32bit）
        /// </summary>
        public UInt32 DeviceAddressUpper
        {
            get { return m_DeviceAddressUpper; }
            set
            {
                if (m_DeviceAddressUpper == value) return;

                m_DeviceAddressUpper = value;
                RaisePropertyChanged("DeviceAddressUpper");
            }
        }

        /// <summary>
        /// デバイスアドレス（下位32bit）
        /// </summary>
        public UInt32 DeviceAddressLower
        {
            get { return m_DeviceAddressLower; }
            set
            {
                if (m_DeviceAddressLower == value) return;

                m_DeviceAddressLower = value;
                RaisePropertyChanged("DeviceAddressLower");
            }
        }

        /// <summary>
        /// グラフ描画色
        /// </summary>
        public Color GraphColor
        {
            get { return m_GraphColor; }
            set
            {
                if (m_GraphColor == value) return;

                m_GraphColor = value;
                RaisePropertyChanged("GraphColor");
            }
        }

        /// <summary>
        /// デバイスリスト表示対象トリガ番号
        /// </summary>
        public ushort DeviceListTargetTriggerNo
        {
            get { return m_DeviceListTargetTriggerNo; }
            set
            {
                if (m_DeviceListTargetTriggerNo == value) return;

                m_DeviceListTargetTriggerNo = value;

                // When the filter is 65535 or equals this device's TriggerNo, the series follows
                // IsDrawOnGraph. For example, with TriggerNo 2, filter 2 shows the series if
                // IsDrawOnGraph is true, while filter 3 hides it.
                if ((m_DeviceListTargetTriggerNo == 65535) ||
                    (m_DeviceListTargetTriggerNo == m_TriggerNo))
                {
                    ChartControl.ChangeVisibled(DevicePrimaryKey, IsDrawOnGraph);
                }
                else
                {
                    ChartControl.ChangeVisibled(DevicePrimaryKey, false);
                }

                RaisePropertyChanged("DeviceListTargetTriggerDisplayNo");
            }
        }

        /// <summary>
        /// グラフ上にプロットするかしないか
        /// </summary>
        public bool IsDrawOnGraph
        {
            get { return m_IsDrawOnGraph; }
            set
            {
                if (m_IsDrawOnGraph == value) return;

                // The field is stored before the mirror step, so the chart call below uses the new
                // value.
                m_IsDrawOnGraph = value;

                // 同じトリガ条件内にある同一デバイスがBitデバイスか否かを判断
                TriggerConditionsData tcd = App.Doc.TriggerConditionDataList.FirstOrDefault(x => x.TriggerInnerNo == TriggerNo);
                // If no trigger condition has this TriggerNo, nothing is mirrored, but the
                // notification and chart update below still run.
                if (tcd != null)
                {
                    LoggingDevice srcTargetDevice;
                    // Word and dword types are mirrored into the word/dword list and BIT into the
                    // bit list. FixedValue and None match no case and are not mirrored.
                    switch (DeviceType)
                    {
                        case EnumDeviceType.U16:
                        case EnumDeviceType.U32:
                        case EnumDeviceType.I16:
                        case EnumDeviceType.I32:
                            {
                                // The matching device is the one with the same DeviceIndexNo. It
                                // is updated through the field-only method, so no notification is
                                // raised on it.
                                srcTargetDevice = tcd.DeviceListForWordAndDword.FirstOrDefault(x => x.DeviceIndexNo == this.DeviceIndexNo);
                                if (srcTargetDevice != null)
                                {
                                    (srcTargetDevice).ChangeIsDrawGraphNoRaisePropertyChanged(value);
                                }
                                break;
                            }
                        case EnumDeviceType.BIT:
                            {
                                // BIT devices are looked up in the separate bit list by the same
                                // DeviceIndexNo rule.
                                srcTargetDevice = tcd.DeviceListForBit.FirstOrDefault(x => x.DeviceIndexNo == this.DeviceIndexNo);
                                if (srcTargetDevice != null)
                                {
                                    (srcTargetDevice).ChangeIsDrawGraphNoRaisePropertyChanged(value);
                                }
                            }
                            break;
                    }
                }

                // After this notification, the series keyed by DevicePrimaryKey is shown or hidden
                // directly from the new value, without consulting DeviceListTargetTriggerNo.
                RaisePropertyChanged("IsGraphDraw");
                //ChartにonOff情報を伝える
                Common.ChartControl.ChangeVisibled(this.DevicePrimaryKey, (bool)value);
            }
        }

        /// <summary>
        /// グラフ描画チェックボックスの活性条件
        /// </summary>
        public bool IsEnableDrawOnGraphCheckBox
        {
            get
            {
                // This returns true only when logged samples already exist for this device in its
                // trigger condition. Otherwise it returns false.
                bool isEnab = false;

                // 同じトリガ条件内にある同一デバイスがBitデバイスか否かを判断
                TriggerConditionsData tcd = App.Doc.TriggerConditionDataList.FirstOrDefault(x => x.TriggerInnerNo == TriggerNo);
                // If no trigger condition has this TriggerNo, there is nothing to plot, so the
                // check box stays disabled.
                if (tcd == null)
                {
                    return false;
                }
                if (tcd.LoggingData != null)
                {
                    // Word and BIT types are looked up in different logging lists. FixedValue and
                    // None match no case and leave the result false.
                    switch (DeviceType)
                    {
                        case EnumDeviceType.U16:
                        case EnumDeviceType.U32:
                        case EnumDeviceType.I16:
                        case EnumDeviceType.I32:
                            {
                                if (tcd.LoggingData.LoggingDataListForWordOrDwordList != null)
                                {
                                    // Bit以外
                                    LoggingData.TLoggingDataListForDWord targetData =
                                         tcd.LoggingData.LoggingDataListForWordOrDwordList.FirstOrDefault(x => x.deviceIndexNo == DeviceIndexNo);
                                    // The check box is enabled only when the entry with this
                                    // DeviceIndexNo has a non-null list holding at least one
                                    // sample.
                                    if (targetData.loggingDataList != null && targetData.loggingDataList.Count<uint>() > 0)
                                    {
                                        isEnab = true;
                                    }
                                }
                                break;
                            }
                        case EnumDeviceType.BIT:
                            {
                                if (tcd.LoggingData.LoggingDataListForBitList != null)
                                {
                                    // Bit
                                    LoggingData.TLoggingDataListForBit targetData =
                                        tcd.LoggingData.LoggingDataListForBitList.FirstOrDefault(x => x.deviceIndexNo == DeviceIndexNo);
                                    // This is the same test against the bit logging list, whose
                                    // samples are ushort values.
                                    if (targetData.loggingDataList != null && targetData.loggingDataList.Count<ushort>() > 0)
                                    {
                                        isEnab = true;
                                    }
                                }
                            }
                            break;
                    }
            }
                return isEnab;
        }
    }

        /// <summary>
        /// Slave Objectのメインインデックス
        /// </summary>
        public UInt32 MainIndex
        {
            get { return m_MainIndex; }
            set
            {
                if (m_MainIndex == value) return;

                m_MainIndex = value;
                RaisePropertyChanged("MainIndex");
            }
        }

        /// <summary>
        /// Slave Objectのメインインデックス(文字列型)
        /// </summary>
        public string MainIndexString
        {
            get 
            {
                // The getter prefixes "0x" to the uppercased CommonFunc.ConvHexStr text, a form
                // the setter below accepts back.
                string hex = "0x" + CommonFunc.ConvHexStr(m_MainIndex, 4, string.Empty).ToUpper();
                return hex;
            }
            set
            {
                UInt32 wkMainIndex = 0;
                // Parsing first lowercases the text and removes "0x", then reads hex. For example,
                // "0x1A00" becomes "1a00", which parses to 6656.
                if (!UInt32.TryParse(value.ToLower().Replace("0x", string.Empty), System.Globalization.NumberStyles.AllowHexSpecifier,
                                          null, out wkMainIndex))
                {
                    // Unparsable text is ignored: the stored index stays unchanged and nothing is
                    // raised.
                    return;
                }

                // 変わりがなければ、何もしない
                if (m_MainIndex == wkMainIndex) { return; }
                m_MainIndex = wkMainIndex;

                // MainIndex and MainIndexString are two views of the same field, so both are
                // announced.
                RaisePropertyChanged("MainIndex");
                RaisePropertyChanged("MainIndexString");
            }
        }

        /// <summary>
        /// Slave Objectのサブインデックス
        /// </summary>
        public ushort SubIndex
        {
            get { return m_SubIndex; }
            set
            {
                if (m_SubIndex == value) return;

                m_SubIndex = value;
                RaisePropertyChanged("SubIndex");
            }
        }

        /// <summary>
        /// Slave Objectのサブインデックス(文字列型)
        /// </summary>
        public string SubIndexString
        {
            get
            {
                // This is the same format as MainIndexString, but with 2 passed to ConvHexStr for
                // the shorter sub index.
                string hex = "0x" + CommonFunc.ConvHexStr(m_SubIndex, 2, string.Empty).ToUpper();
                return hex;
            }
            set
            {
                ushort wkMainIndex = 0;
                // The text is parsed as hex into a ushort. For example, "0x0A" gives 10, while
                // "1FFFF" does not fit in a ushort, fails to parse and is ignored.
                if (!ushort.TryParse(value.ToLower().Replace("0x", string.Empty), System.Globalization.NumberStyles.AllowHexSpecifier, 
                                          null, out wkMainIndex))
                {
                    return;
                }

                // 変わりがなければ、何もしない
                if (m_SubIndex == wkMainIndex) { return; }
                m_SubIndex = wkMainIndex;

                // SubIndex and SubIndexString are both announced because they share m_SubIndex.
                RaisePropertyChanged("SubIndex");
                RaisePropertyChanged("SubIndexString");
            }
        }

        /// <summary>
        /// DI、DO使用時の使用ビット位置
        /// </summary>
        public ushort UseBitPosition
        {
            get { return m_UseBitPosition; }
            set
            {
                if (m_UseBitPosition == value) return;

                m_UseBitPosition = value;
                RaisePropertyChanged("UseBitPosition");
            }
        }

        /// <summary>
        /// 軸番、I/O機器番号
        /// </summary>
        public ushort AxisNo
        {
            get
            {
                //軸番（定義から外れていたら、先頭の値を返す）
                if (this.DevicesReference.SelectableAxisNoItems != null)
                {
                    // The stored axis is checked against the reference's selectable items. If the
                    // lookup yields Key 0, the first item's key is returned instead. For example,
                    // with keys 1, 2 and 3 and a stored 5, the getter returns 1.
                    if (this.DevicesReference.SelectableAxisNoItems.FirstOrDefault(x => x.Key == m_AxisNo).Key == 0)
                    {
                        return this.DevicesReference.SelectableAxisNoItems[0].Key;
                    }
                    return m_AxisNo;
                }
                else
                {
                    // When the reference has no selectable item list, axis 1 is reported whatever
                    // was stored.
                    return 1;
                }
            }
            set
            {
                // The setter stores any value, so the getter can still report a different axis
                // after a set.
                if (m_AxisNo == value) return;

                m_AxisNo = value;
                RaisePropertyChanged("AxisNo");
            }
        }

        /// <summary>
        /// 取得値の比較用
        /// </summary>
        public UInt32 CompValue
        {
            get { return m_CompValue; }
            set
            {
                if (m_CompValue == value) return;

                m_CompValue = value;
                RaisePropertyChanged("CompValue");
            }
        }


        /// <summary>
        /// デバイスリファレンス
        /// </summary>
        public DevicesReference DevicesReference
        {
            get { return m_DevicesReference; }
            set
            {
                if (m_DevicesReference == value) return;

                m_DevicesReference = value;
                RaisePropertyChanged("DevicesReference");
            }
        }

        /// <summary>
        /// 対象機器が、McUnitの時には、入力補助テキストボックス群を表示する
        /// </summary>
        public Visibility IsTargetMcUnitVisibility
        {
            get { return m_IsTargetMcUnitVisibility; }
            set
            {
                if (m_IsTargetMcUnitVisibility == value) return;

                m_IsTargetMcUnitVisibility = value;
                RaisePropertyChanged("IsTargetMcUnitVisibility");
            }
        }

        /// <summary>
        /// 対象機器が、Slaveの時には、入力補助テキストボックス群を表示する
        /// </summary>
        public Visibility IsTargetSlaveVisibility
        {
            get { return m_IsTargetSlaveVisibility; }
            set
            {
                if (m_IsTargetSlaveVisibility == value) return;

                m_IsTargetSlaveVisibility = value;
                RaisePropertyChanged("IsTargetSlaveVisibility");
            }
        }

        /// <summary>
        /// 対象機器が、固定値の時には、入力補助テキストボックス群を表示する
        /// </summary>
        public Visibility IsTargetFixValVisibility
        {
            get { return m_IsTargetFixValVisibility; }
            set
            {
                if (m_IsTargetFixValVisibility == value) return;

                m_IsTargetFixValVisibility = value;
                RaisePropertyChanged("IsTargetFixValVisibility");
            }
        }

        /// <summary>
        /// 対象機器が、固定値ではない時には、「固定値ではない」が「True」になる
        /// </summary>
        public bool IsTargetFixVal
        {
            get { return (LoggingTarget != LoggingDevice.EnumLoggingTarget.FixedValue); }
        }

        /// <summary>
        /// デバイス種別(U16, I16, U32, 等のリスト)が操作可能か
        /// </summary>
        public bool IsEnabledDeviceType
        {
            get { return m_IsEnabledDeviceType; }
            set
            {
                if (m_IsEnabledDeviceType == value) return;

                m_IsEnabledDeviceType = value;
                RaisePropertyChanged("IsEnabledDeviceType");
            }
        }

        /// <summary>
        /// 使用ビット位置テキストボックスが操作可能か
        /// </summary>
        public bool IsEnabledUseBitPosition
        {
            get { return m_IsEnabledUseBitPosition; }
            set
            {
                if (m_IsEnabledUseBitPosition == value) return;

                m_IsEnabledUseBitPosition = value;
                RaisePropertyChanged("IsEnabledUseBitPosition");
            }
        }

        /// <summary>
        /// 「デバイス名」を取得する。
        /// ロギング対象機器によって、戻り値が異なるので注意
        /// </summary>
        public string Description
        {
            get
            {
                string ret = string.Empty;

                switch (LoggingTarget)
                {
                    case LoggingDevice.EnumLoggingTarget.McUnit:
                        // For McUnit and Slave, an upper address of 0 leaves the name empty.
                        if (DeviceAddressUpper != 0)
                        {
                            // Only devices that are resolved per axis get an axis prefix followed
                            // by a colon before the device name.
                            if (DeviceInfo.isNotByAxis == false)
                            {
                                // Axis numbers up to 100 use one resource format. Higher numbers
                                // use another with 100 subtracted, so AxisNo 103 is formatted with
                                // 3.
                                if (AxisNo <= 100)
                                {
                                    ret = String.Format(Properties.Resources.TC1000_00_01700, AxisNo);
                                }
                                else
                                {
                                    ret = String.Format(Properties.Resources.TC1000_00_01690, AxisNo - 100);
                                }
                                ret += ":";
                            }
                            ret += DeviceInfo.deviceName;
                        }
                        break;
                    case LoggingDevice.EnumLoggingTarget.Slave:
                        if (DeviceAddressUpper != 0)
                        {
                            // For example, NodeAddress 5, MainIndex 0x2000 and SubIndex 1 give
                            // "Slave(5) 0x2000:01".
                            ret = "Slave(" + NodeAddress.ToString() + ") 0x" + String.Format("{0:X4}", MainIndex) + ":" + String.Format("{0:X2}", SubIndex);
                            if (DeviceType == LoggingDevice.EnumDeviceType.BIT)
                            {
                                // A BIT device appends its bit position, so bit 3 turns the
                                // example above into "Slave(5) 0x2000:01:b3".
                                ret = ret + ":b" + UseBitPosition.ToString();
                            }
                        }
                        break;
                    case LoggingDevice.EnumLoggingTarget.FixedValue:
                        // A fixed value shows a resource label, a colon and the value from
                        // DeviceAddressUpper in decimal.
                        ret = CMTimeChart.Properties.Resources.TC0100_00_01470 + ":" + DeviceAddressUpper.ToString();
                        break;
                }
                // The getter always recomputes the name and caches it. A value passed to the
                // setter only affects the equality check and the notification until the next read.
                m_Description = ret;
                return m_Description;
            }
            set 
            {
                if (m_Description == value) return;
                m_Description = value;
                RaisePropertyChanged("Description");
            }
        }


        /// <summary>
        /// 「デバイス名」を取得する。(画面入力補助用)
        /// ロギング対象機器によって、戻り値が異なるので注意
        /// </summary>
        public string DescriptionDispSet
        {
            get
            {
                string ret = string.Empty;

                // The name starts with a one-based trigger number of at least two digits. For
                // example, TriggerNo 0 gives "T01:" and TriggerNo 11 gives "T12:".
                ret = "T" + (TriggerNo + 1).ToString("00") + ":";

                switch (LoggingTarget)
                {
                    case LoggingDevice.EnumLoggingTarget.McUnit:
                        if (DeviceAddressUpper != 0)
                        {
                            if (DeviceInfo.isNotByAxis == false)
                            {
                                if (AxisNo <= 100)
                                {
                                    ret += String.Format(Properties.Resources.TC1000_00_01700, AxisNo);
                                }
                                else
                                {
                                    ret += String.Format(Properties.Resources.TC1000_00_01690, AxisNo - 100);
                                }
                                ret += ":";
                            }
                            ret += DeviceInfo.deviceName;
                        }
                        break;
                    case LoggingDevice.EnumLoggingTarget.Slave:
                        if (DeviceAddressUpper != 0)
                        {
                            // The Slave and FixedValue parts are the same as in Description, but
                            // appended after the trigger prefix.
                            ret = ret + "Slave(" + NodeAddress.ToString() + ") 0x" + String.Format("{0:X4}", MainIndex) + ":" + String.Format("{0:X2}", SubIndex);
                            if (DeviceType == LoggingDevice.EnumDeviceType.BIT)
                            {
                                ret = ret + ":b" + UseBitPosition.ToString();
                            }
                        }
                        break;
                    case LoggingDevice.EnumLoggingTarget.FixedValue:
                        ret = ret + CMTimeChart.Properties.Resources.TC0100_00_01470 + ":" + DeviceAddressUpper.ToString();
                        break;
                }
                m_Description = ret;
                return m_Description;
            }
            // This setter writes the same m_Description field as Description and raises the
            // "Description" name.
            set
            {
                if (m_Description == value) return;
                m_Description = value;
                RaisePropertyChanged("Description");
            }
        }

        /// <summary>
        /// デバイス情報取得
        /// </summary>
        public DevicesReference.TDEVICE_REFERENCE DeviceInfo
        {
            get
            {
                // Each read builds a fresh DevicesReference and resolves from the current
                // NodeAddress, DeviceType and both address halves, so no instance state of
                // m_DevicesReference is used.
                DevicesReference devicesReference = new DevicesReference();

                DevicesReference.TDEVICE_REFERENCE devInfo;

                ushort nullConvVal;

                // The second out value from resolveDeviceInfo is discarded. Only the resolved
                // device record is returned.
                devicesReference.resolveDeviceInfo(NodeAddress, DeviceType, DeviceAddressUpper, DeviceAddressLower, out devInfo, out nullConvVal);

                return devInfo;

            }

        }
        /// <summary>
        /// SelectedDeviceClassification
        /// </summary>
        [XmlIgnore]
        public DevicesReference.EnumDevicesReFerenceClassfication SelectedDeviceClassification
        {
            // This property has no field of its own: it reads and writes through
            // m_DevicesReference, and XmlIgnore keeps it out of XML serialization.
            get { return m_DevicesReference.SelectedDeviceClassification; }
            set
            {
                if (m_DevicesReference.SelectedDeviceClassification == value) return;
                m_DevicesReference.SelectedDeviceClassification = value;
                RaisePropertyChanged("SelectedDeviceClassification");
                // A new classification can change the selected item and the selectable axes that
                // the AxisNo getter reads, so both are re-announced.
                RaisePropertyChanged("SelectedDeviceItemNo");
                RaisePropertyChanged("AxisNo");
                //取得したいデバイスを変更した際はデータタイプと使用ビットも変更する
                if(LoggingTarget == EnumLoggingTarget.McUnit)
                {
                    DevicesReference.TDEVICE_REFERENCE devInfo;
                    // Type and bit position are copied only for McUnit, and only when
                    // getDeviceInfo returns 0.
                    if (m_DevicesReference.getDeviceInfo(m_DevicesReference.SelectedDeviceItemNo, out devInfo) == 0)
                    {
                        // The fields are written directly, so unlike the DeviceType setter this
                        // does not recompute the scale limits or IsEnabledUseBitPosition.
                        m_DeviceType = (EnumDeviceType)devInfo.datatype;
                        m_UseBitPosition = devInfo.startBitPosition;
                        RaisePropertyChanged("DeviceType");
                        RaisePropertyChanged("UseBitPosition");
                    }
                }
            }
        }

        /// <summary>
        /// SelectedDeviceItemNo
        /// </summary>
        [XmlIgnore]
        public ushort SelectedDeviceItemNo
        {
            // This also delegates to m_DevicesReference, and XmlIgnore keeps it out of XML
            // serialization.
            get { return m_DevicesReference.SelectedDeviceItemNo; }
            set {
                if (m_DevicesReference.SelectedDeviceItemNo == value) return;
                m_DevicesReference.SelectedDeviceItemNo = value;
                RaisePropertyChanged("SelectedDeviceItemNo");
                // The AxisNo getter depends on the reference's current selection, so AxisNo is
                // re-announced.
                RaisePropertyChanged("AxisNo");
                //取得したいデバイスを変更した際はデータタイプと使用ビットも変更する
                if (LoggingTarget == EnumLoggingTarget.McUnit)
                {
                    DevicesReference.TDEVICE_REFERENCE devInfo;
                    // Same rule as for the classification: for McUnit, the result is copied to the
                    // fields only when getDeviceInfo returns 0.
                    if (m_DevicesReference.getDeviceInfo(m_DevicesReference.SelectedDeviceItemNo, out devInfo) == 0)
                    {
                        m_DeviceType = (EnumDeviceType)devInfo.datatype;
                        m_UseBitPosition = devInfo.startBitPosition;
                        RaisePropertyChanged("DeviceType");
                        RaisePropertyChanged("UseBitPosition");
                    }
                }
            }
        }

        /// <summary>
        /// 表示範囲の設定方法
        /// </summary>
        public EnumDispRangeSetting DispRangeSet
        {
            get { return m_DispRangeSet; }
            set
            {
                if (m_DispRangeSet == value) return;
                m_DispRangeSet = value;
                RaisePropertyChanged("DispRangeSet");
            }
        }

        /// <summary>
        /// ユーザ指定範囲-min
        /// </summary>
        public Int64 ScaleMinValue
        {
            get { return m_ScaleMinValue; }
            set
            {
                if (m_ScaleMinValue == value) return;
                m_ScaleMinValue = value;
                RaisePropertyChanged("ScaleMinValue");
            }
        }

        /// <summary>
        /// ユーザ指定範囲-max
        /// </summary>
        public Int64 ScaleMaxValue
        {
            get { return m_ScaleMaxValue; }
            set
            {
                if (m_ScaleMaxValue == value) return;
                m_ScaleMaxValue = value;
                RaisePropertyChanged("ScaleMaxValue");
            }
        }

        /// <summary>
        /// 表示範囲の最小設定値（デバイス種別ごと）を取得する
        /// </summary>
        public long ScaleValue_MinLimit
        {
            get { return m_ScaleValue_MinLimit; }
        }

        /// <summary>
        /// 表示範囲の最大設定値（デバイス種別ごと）を取得する
        /// </summary>
        public long ScaleValue_MaxLimit
        {
            get
            {
                return m_ScaleValue_MaxLimit;
            }
        }

        /// <summary>
        /// グリッド最大設定値の最小設定値
        /// </summary>
        public long ScaleMaxGrid_MinLimit
        {
            get { return 0; }
        }

        /// <summary>
        /// グリッド最大設定値の最大設定値
        /// </summary>
        public long ScaleMaxGrid_MaxLimit
        {
            // The upper limit follows the global display setting. For example, a YAxisMaxGridCount
            // of 10 allows ScaleMaxGrid from 0 to 9.
            get { return (App.Doc.DispSetDialogVM.DisplaySetting.YAxisMaxGridCount - 1); }
        }

        /// <summary>
        /// グリッド最小設定値の最小設定値
        /// </summary>
        public long ScaleMinGrid_MinLimit
        {
            get { return 0; }
        }

        /// <summary>
        /// グリッド最小設定値の最大設定値
        /// </summary>
        public long ScaleMinGrid_MaxLimit
        {
            // The minimum grid must stay below the maximum. For example, a ScaleMaxGrid of 6
            // allows ScaleMinGrid up to 5.
            get { return (ScaleMaxGrid - 1); }
        }
        /// <summary>
        /// Y軸-グリッドの最大値を指定します。
        /// </summary>
        public int ScaleMaxGrid
        {
            get { return m_ScaleMaxGrid; }
            set 
            {
                if (m_ScaleMaxGrid == value) return;
                m_ScaleMaxGrid = value;
                RaisePropertyChanged("ScaleMaxGrid");
                // Both the interval limit and the minimum-grid limit are computed from
                // ScaleMaxGrid, so both are re-announced.
                RaisePropertyChanged("YAxisSCaleInterval_MaxLimit");
                RaisePropertyChanged("ScaleMinGrid_MaxLimit");
            }
        }
        /// <summary>
        /// Y軸-グリッドの最小値を指定します。
        /// </summary>
        public int ScaleMinGrid
        {
            get { return m_ScaleMinGrid; }
            set 
            {
                if (m_ScaleMinGrid == value) return;
                m_ScaleMinGrid = value;
                RaisePropertyChanged("ScaleMinGrid");
                // Only the interval limit depends on the minimum grid, so only that limit is
                // re-announced here.
                RaisePropertyChanged("YAxisSCaleInterval_MaxLimit");
            }
        }
        /// <summary>
        /// Y軸-グリッド間隔の値を指定します。
        /// </summary>
        public int YAxisSCaleInterval
        {
            get { return m_YAxisSCaleInterval; }
            set 
            {
                if (m_YAxisSCaleInterval == value) return;
                m_YAxisSCaleInterval = value;
                RaisePropertyChanged("YAxisSCaleInterval");
            }
        }
        /// <summary>
        /// Y軸-グリッド間隔最大設定値
        /// </summary>
        public long YAxisSCaleInterval_MaxLimit
        {
            // The interval cannot exceed the span between the grids. For example, a max grid of 6
            // and a min grid of 2 allow an interval from 1 to 4.
            get { return (m_ScaleMaxGrid - m_ScaleMinGrid); ; }
        }

        /// <summary>
        /// Y軸-グリッド間隔最小設定値
        /// </summary>
        public long YAxisSCaleInterval_MinLimit
        {
            get { return 1; }
        }
        /// <summary>
        /// Y軸-測定値T
        /// </summary>
        public decimal Value_T
        {
            get { return m_Value_T; }
            set 
            {
                if (m_Value_T == value) return;
                m_Value_T = value;
                RaisePropertyChanged("Value_T");
            }
        }
        /// <summary>
        /// Y軸-測定値A
        /// </summary>
        public decimal Value_A
        {
            get { return m_Value_A; }
            set 
            {
                if (m_Value_A == value) return;
                m_Value_A = value;
                RaisePropertyChanged("Value_A");
            }
        }
        /// <summary>
        /// Y軸-測定値B
        /// </summary>
        public decimal Value_B
        {
            get { return m_Value_B; }
            set 
            {
                if (m_Value_B == value) return;
                m_Value_B = value;
                RaisePropertyChanged("Value_B");
            }
        }
        /// <summary>
        /// Y軸-測定値B-A
        /// </summary>
        public decimal Value_B_A
        {
            get { return m_Value_B_A; }
            set 
            {
                if (m_Value_B_A == value) return;
                m_Value_B_A = value;
                RaisePropertyChanged("Value_B_A");
            }
        }
        /// <summary>
        /// Y軸-測定値最大
        /// </summary>
        public decimal MaxValue
        {
            get { return m_MaxValue; }
            set 
            {
                if (m_MaxValue == value) return;
                m_MaxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }
        /// <summary>
        /// Y軸-測定値最小
        /// </summary>
        public decimal MinValue
        {
            get { return m_MinValue; }
            set 
            {
                if (m_MinValue == value) return;
                m_MinValue = value;
                RaisePropertyChanged("MinValue");
            }
        }
        #endregion

        #region コンストラクタ等
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public LoggingDevice()
        {
            // Creating the reference here lets SelectedDeviceClassification, SelectedDeviceItemNo
            // and AxisNo delegate to it without a null reference.
            this.DevicesReference = new DevicesReference();
        }

        /// <summary>
        /// 異なるインスタンスを生成するコンストラクタ
        /// </summary>
        /// <param name="p_srcLoggingDevice"></param>
        public LoggingDevice(LoggingDevice p_srcLoggingDevice)
        {
            // The copy is built through the public setters, so their side effects run.
            // m_DevicesReference stays null until near the end, and DispRangeSet and
            // DeviceListTargetTriggerNo are not copied.
            this.DevicePrimaryKey = p_srcLoggingDevice.DevicePrimaryKey;
            // This reads the source's AxisNo getter, so the fallback rule has already been applied
            // to the copied value.
            this.AxisNo = p_srcLoggingDevice.AxisNo;
            this.CompValue = p_srcLoggingDevice.CompValue;
            // The source's Description getter recomputes the name, and that text is stored in the
            // copy's cache.
            this.Description = p_srcLoggingDevice.Description;
            this.DeviceAddressLower = p_srcLoggingDevice.DeviceAddressLower;
            this.DeviceAddressUpper = p_srcLoggingDevice.DeviceAddressUpper;
            this.DeviceIndexNo = p_srcLoggingDevice.DeviceIndexNo;
            // The type is set before LoggingTarget, so the Slave branch of that setter sees the
            // copied type. Setting it also fills the scale limits, even for the default BIT.
            this.DeviceType = p_srcLoggingDevice.DeviceType;
            this.GraphColor = p_srcLoggingDevice.GraphColor;
            // When the source has this flag set, the setter runs and mirrors it into the trigger
            // condition list. It also calls ChartControl.ChangeVisibled for the copied
            // DevicePrimaryKey.
            this.IsDrawOnGraph = p_srcLoggingDevice.IsDrawOnGraph;
            this.IsEnabledDeviceType = p_srcLoggingDevice.IsEnabledDeviceType;
            this.IsTargetFixValVisibility = p_srcLoggingDevice.IsTargetFixValVisibility;
            this.IsTargetMcUnitVisibility = p_srcLoggingDevice.IsTargetMcUnitVisibility;
            this.IsTargetSlaveVisibility = p_srcLoggingDevice.IsTargetSlaveVisibility;
            // The reference is still null here, so the McUnit branch skips the device lookup. The
            // branch can still overwrite the enabled and visibility flags copied above.
            this.LoggingTarget = p_srcLoggingDevice.LoggingTarget;
            this.MainIndex = p_srcLoggingDevice.MainIndex;
            this.NodeAddress = p_srcLoggingDevice.NodeAddress;
            this.SubIndex = p_srcLoggingDevice.SubIndex;
            this.TriggerNo = p_srcLoggingDevice.TriggerNo;
            this.UseBitPosition = p_srcLoggingDevice.UseBitPosition;

            // This re-derives the bit-position flag from the copied type after LoggingTarget has
            // changed it. For example, a McUnit BIT device ends with the flag enabled.
            this.IsEnabledUseBitPosition = (p_srcLoggingDevice.DeviceType == EnumDeviceType.BIT) ? true : false;

            Value_A = p_srcLoggingDevice.Value_A;
            Value_B = p_srcLoggingDevice.Value_B;
            Value_T = p_srcLoggingDevice.Value_T;
            Value_B_A = p_srcLoggingDevice.Value_B_A;

            MaxValue = p_srcLoggingDevice.MaxValue;
            MinValue = p_srcLoggingDevice.MinValue;

            this.ScaleMaxGrid = p_srcLoggingDevice.ScaleMaxGrid;
            this.ScaleMaxValue = p_srcLoggingDevice.ScaleMaxValue;
            this.ScaleMinGrid = p_srcLoggingDevice.ScaleMinGrid;
            this.ScaleMinValue = p_srcLoggingDevice.ScaleMinValue;
            this.YAxisSCaleInterval = p_srcLoggingDevice.YAxisSCaleInterval;

            // The copy gets its own reference instance, and only the selected classification and
            // item number are carried over.
            this.DevicesReference = new DevicesReference();
            this.DevicesReference.SelectedDeviceClassification = p_srcLoggingDevice.DevicesReference.SelectedDeviceClassification;
            this.DevicesReference.SelectedDeviceItemNo = p_srcLoggingDevice.DevicesReference.SelectedDeviceItemNo;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// McUnitデバイスを指定しアドレスを算出する(static版)
        /// </summary>
        /// <param name="p_umAddress"></param>
        /// <param name="p_useBitPosition"></param>
        /// <param name="p_deviceType"></param>
        /// <param name="p_upperAddress"></param>
        /// <param name="p_lowerAddress"></param>
        /// <returns></returns>
        public static bool GetDeviceAddressForMcUnit(UInt32 p_umAddress, UInt16 p_useBitPosition, EnumDeviceType p_deviceType, out UInt32 p_upperAddress, out UInt32 p_lowerAddress)
        {
            p_upperAddress = 0;
            p_lowerAddress = 0;
            bool isSuccess = false;

            // The upper half is assigned before the type check, so on a false return it still
            // holds p_umAddress while the lower half is 0.
            p_upperAddress = p_umAddress;

            switch (p_deviceType)
            {
                case EnumDeviceType.U16:
                case EnumDeviceType.U32:
                case EnumDeviceType.I16:
                case EnumDeviceType.I32:
                    p_lowerAddress = 0;
                    isSuccess = true;
                    break;
                case EnumDeviceType.BIT:
                    // For BIT the lower half is just the bit position. For example, bit 7 gives a
                    // lower address of 7, and word types give 0.
                    p_lowerAddress = p_useBitPosition;
                    isSuccess = true;
                    break;
                // FixedValue and None return false.
                default:
                    isSuccess = false;
                    break;
            }

            return isSuccess;
        }

        /// <summary>
        /// Slaveデバイスを指定しアドレスを算出する(static版)
        /// </summary>
        /// <param name="p_mainIndex"></param>
        /// <param name="p_subIndex"></param>
        /// <param name="p_useBitPosition"></param>
        /// <param name="p_deviceType"></param>
        /// <param name="p_upperAddress"></param>
        /// <param name="p_lowerAddress"></param>
        /// <returns></returns>
        public static bool GetDeviceAddressForSlave(UInt32 p_mainIndex, UInt16 p_subIndex, UInt16 p_useBitPosition, EnumDeviceType p_deviceType, out UInt32 p_upperAddress, out UInt32 p_lowerAddress)
        {
            p_upperAddress = 0;
            p_lowerAddress = 0;
            bool isSuccess = false;

            p_upperAddress = p_mainIndex;

            switch (p_deviceType)
            {
                case EnumDeviceType.U16:
                case EnumDeviceType.U32:
                case EnumDeviceType.I16:
                case EnumDeviceType.I32:
                    // The sub index goes into the top 16 bits of the lower half. For example, sub
                    // index 2 gives 0x20000.
                    p_lowerAddress = ((UInt32)p_subIndex) * 0x10000;
                    isSuccess = true;
                    break;
                case EnumDeviceType.BIT:
                    // The bit position occupies the low 16 bits. For example, sub index 2 and bit
                    // 5 give 0x20005.
                    p_lowerAddress = ((UInt32)p_subIndex) * 0x10000 + p_useBitPosition;
                    isSuccess = true;
                    break;
                default:
                    isSuccess = false;
                    break;
            }

            return isSuccess;
        }

        /// <summary>
        /// 固定値デバイスを指定してアドレスを算出する(static版)
        /// </summary>
        /// <param name="p_fixedValue"></param>
        /// <param name="p_upperAddress"></param>
        /// <param name="p_lowerAddress"></param>
        /// <returns></returns>
        public static bool GetDeviceAddressForFixedValue(long p_fixedValue, out UInt32 p_upperAddress, out UInt32 p_lowerAddress)
        {
            // The long is cast to UInt32, which keeps its low 32 bits, so -1 becomes 4294967295.
            return GetDeviceAddressForFixedValue((UInt32)p_fixedValue, out p_upperAddress, out p_lowerAddress);
        }

        /// <summary>
        /// 固定値デバイスを指定してアドレスを算出する(static版)
        /// </summary>
        /// <param name="p_fixedValue"></param>
        /// <param name="p_upperAddress"></param>
        /// <param name="p_lowerAddress"></param>
        /// <returns></returns>
        public static bool GetDeviceAddressForFixedValue(UInt32 p_fixedValue, out UInt32 p_upperAddress, out UInt32 p_lowerAddress)
        {
            p_upperAddress = 0;
            p_lowerAddress = 0;
            bool isSuccess = false;

            // The value is stored whole in the upper half with a lower half of 0, and the method
            // returns true for any input.
            p_upperAddress = p_fixedValue;
            p_lowerAddress = 0;
            isSuccess = true;

            return isSuccess;
        }

        /// <summary>
        /// DeviceAddressから、Slaveのインデックス、サブインデックスを算出する(static版)
        /// </summary>
        /// <param name="p_deviceType"></param>
        /// <param name="p_upperAddress"></param>
        /// <param name="p_lowerAddress"></param>
        /// <param name="p_mainIndex"></param>
        /// <param name="p_subIndex"></param>
        /// <param name="p_useBitPosition"></param>
        /// <returns></returns>
        public static bool GetSlaveIndexFromDeviceAddress(EnumDeviceType p_deviceType, UInt32 p_upperAddress, UInt32 p_lowerAddress,
            out UInt32 p_mainIndex, out ushort p_subIndex, out ushort p_useBitPosition)
        {
            p_mainIndex = 0;
            p_subIndex = 0;
            p_useBitPosition = 0;
            bool isSuccess = false;

            try
            {
                p_mainIndex = p_upperAddress;
                // This reverses GetDeviceAddressForSlave: the lower half 0x20005 masks to 0x20000,
                // and dividing by 0x10000 gives sub index 2.
                p_subIndex = (ushort)((p_lowerAddress & (UInt32)0xFFFF0000) / 0x10000);
                switch (p_deviceType)
                {
                    case EnumDeviceType.U16:
                    case EnumDeviceType.U32:
                    case EnumDeviceType.I16:
                    case EnumDeviceType.I32:
                        p_useBitPosition = 0;
                        isSuccess = true;
                        break;
                    case EnumDeviceType.BIT:
                        // For BIT the low 16 bits give the bit position, so 0x20005 yields bit 5.
                        // Word types report bit 0.
                        p_useBitPosition = (ushort)(p_lowerAddress & (UInt32)0x0000FFFF);
                        isSuccess = true;
                        break;
                    default:
                        p_useBitPosition = 0;
                        isSuccess = false;
                        break;
                }
            }
            catch (Exception)
            {
                // Any exception is turned into a false return, with the outputs left as already
                // assigned.
                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// IsDrawOnGraphを直接プロパティを変更することなく更新 (内部のメンバのみ更新する)
        /// </summary>
        /// <param name="p_Value"></param>
        public void ChangeIsDrawGraphNoRaisePropertyChanged(bool p_Value)
        {
            // Only the field changes: no notification is raised, nothing is mirrored and the chart
            // is not updated. IsDrawOnGraph calls this on the list copy it finds.
            m_IsDrawOnGraph = p_Value;
        }

        /// <summary>
        /// 表示デバイスに差異が発生したか否かを判断し
        /// グラフ情報の再生成を判断するものです
        /// </summary>
        /// <param name="p_tgtDevice"></param>
        /// <param name="p_IsOnlyColorDifference"></param>
        /// <returns></returns>
        public bool CheckIsDifference(LoggingDevice p_tgtDevice,out bool p_IsOnlyColorDifference)
        {
            p_IsOnlyColorDifference = false;
            bool isDifference = false;

            //表示色の差異がある
            if ((isDifference == false) && (this.GraphColor != p_tgtDevice.GraphColor))
            {
                isDifference = true;
                p_IsOnlyColorDifference = true;
            }
            // Type, node address or either address half differing means the plotted data itself
            // differs, so the out flag is false.
            if ((isDifference == false) && (this.DeviceType != p_tgtDevice.DeviceType))
            {
                isDifference = true;
                p_IsOnlyColorDifference = false;
            }
            if ((isDifference == false) && (this.NodeAddress != p_tgtDevice.NodeAddress))
            {
                isDifference = true;
                p_IsOnlyColorDifference = false;
            }
            if ((isDifference == false) && (this.DeviceAddressUpper != p_tgtDevice.m_DeviceAddressUpper))
            {
                isDifference = true;
                p_IsOnlyColorDifference = false;
            }
            if ((isDifference == false) && (this.DeviceAddressLower != p_tgtDevice.m_DeviceAddressLower))
            {
                isDifference = true;
                p_IsOnlyColorDifference = false;
            }

            return isDifference;
        }

        /// <summary>
        /// This exposes the inherited notification so other classes can refresh a binding by name,
        /// such as a computed property that has no setter.
        /// </summary>
        public void RaisePropertyChangedForOuter(string p_tgtPropertyName)
        {
            this.RaisePropertyChanged(p_tgtPropertyName);
        }
        #endregion
        #region プライベートメソッド
        /// <summary>
        /// 表示範囲設定の最大値・最小値の設定可能範囲を設定する
        /// </summary>
        private void ScaleValue_LimitSet()
        {
            // The limits follow the value range of each type. BIT is limited to 0 and 1.
            switch (this.DeviceType)
            {
                case EnumDeviceType.U16:
                    m_ScaleValue_MaxLimit = 65535;
                    m_ScaleValue_MinLimit = 0;
                    break;
                case EnumDeviceType.U32:
                    m_ScaleValue_MaxLimit = 4294967295;
                    m_ScaleValue_MinLimit = 0;
                    break;
                case EnumDeviceType.I16:
                    m_ScaleValue_MaxLimit = 32767;
                    m_ScaleValue_MinLimit = -32768;
                    break;
                case EnumDeviceType.I32:
                    m_ScaleValue_MaxLimit = 2147483647;
                    m_ScaleValue_MinLimit = -2147483648;
                    break;
                case EnumDeviceType.BIT:
                    m_ScaleValue_MaxLimit = 1;
                    m_ScaleValue_MinLimit = 0;
                    break;
                // FixedValue and None leave the previous limits in place.
                default:
                    //画面入力補助用の設定なので、何もしない
                    break;
            }
        }
        #endregion
    }
}
