/*
 * A view model for a time chart's display-settings dialog. It edits a cloned copy of the
 * document's display settings and a list of per-device rows built from the document's trigger
 * data, checks both, and writes them back to the document and the chart. The constructor registers
 * the instance on App.Doc, builds the rows and matches each row's Y-axis interval to its grid
 * span. Selecting a row sets the dialog's range mode, which can overwrite the row's scale bounds.
 * Apply and OK share the same checks and write-back, and OK also sets Result and closes; the align
 * and hover commands change the chart first and then copy its grid values back into the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Livet.Commands;

using CMTimeChart.Models;
using System.Collections.ObjectModel;

namespace CMTimeChart.ViewModels
{
    /// <summary>
    /// 表示設定ダイアログのViewModel
    /// </summary>
    public class DispSetDialogViewModel : ViewModelBase
    {
        #region メンバ

        /// <summary>
        /// 機器情報
        /// </summary>
        private LoggingDevice m_LoggingDevice;

        /// <summary>
        /// 表示設定情報
        /// </summary>
        private DisplaySetting m_DisplaySetting;

        /// <summary>
        /// カーソル情報
        /// </summary>
        private CursorInfo m_CursorInfo;

        /// <summary>
        /// 設定ボタン押下時に保持 True＝OK,False＝Cancel
        /// </summary>
        private bool m_result;

        /// <summary>
        /// Deviceタブで表示する、ワードデバイスとビットデバイスのリスト
        /// </summary>
        private DeviceListViewLoggingDeviceList m_WordBitDeviceList;

        /// <summary>
        /// 適用のコマンド
        /// </summary>
        private ViewModelCommand m_ApplyCommand;

        /// <summary>
        /// 表示範囲を昇順にならべるのコマンド
        /// </summary>
        private ViewModelCommand m_AlignDispAscCommand;

        /// <summary>
        /// 表示範囲を降順にならべるのコマンド
        /// </summary>
        private ViewModelCommand m_AlignDispDescCommand;

        /// <summary>
        /// マウスホバー系動作を切り替えるコマンド
        /// </summary>
        private ViewModelCommand m_HoverDispCommand;
        
        /// <summary>
        /// ListViewで選択されている行（アイテム）
        /// </summary>
        private DeviceListViewLoggingDevice m_SelectedItem;

        /// <summary>
        /// 表示範囲設定の現在の設定値
        /// </summary>
        private LoggingDevice.EnumDispRangeSetting m_DispRangeSet = LoggingDevice.EnumDispRangeSetting.UserRange;
        #endregion
        #region コンストラクタ

        /// <summary>
        /// 表示設定ダイアログのコンストラクタ
        /// </summary>
        public DispSetDialogViewModel()
        {
            // Publishes this instance on the shared document, replacing any earlier reference, so
            // other code can reach the open dialog through App.Doc.DispSetDialogVM.
            App.Doc.DispSetDialogVM = this;

            // This has to run before AdjustYScaleInterval. That method loops over
            // WordBitDeviceList, and the field holding the list stays null until
            // UpdateBitWordDeviceList first creates it.
            UpdateBitWordDeviceList();

            // Makes each row's YAxisSCaleInterval equal to ScaleMaxGrid minus ScaleMinGrid before
            // the user sees the Device tab.
            AdjustYScaleInterval();

            // 現在の表示設定で初期化
            if (App.Doc == null)
            {
                return;
            }
            // The dialog edits the object returned by Clone rather than the document's own
            // instance, so changes on the General tab reach App.Doc only when ExecuteApply or
            // ExecuteOK assigns DisplaySetting back.
            this.DisplaySetting = (DisplaySetting)App.Doc.DisplaySetting.Clone();

        #endregion
        }
        #region 公開プロパティ
        #region 仮措置
        /// <summary>
        /// Holds the outcome of the dialog: false by default, and set to true by ExecuteOK after a
        /// successful write-back. Nothing in this class sets it back to false, and the setter
        /// raises no change notification.
        /// </summary>
        public bool Result
        {
            get
            {
                return m_result;
            }
            set
            {
                m_result = value;
            }
        }
        #endregion
        #region LoggingDevice変更通知プロパティ
        public LoggingDevice LoggingDevice
        {
            get
            {
                return m_LoggingDevice;
            }
            set
            {
                // Assigning the same reference returns early, so no PropertyChanged event fires.
                // The other notifying properties in this class follow the same pattern.
                if (m_LoggingDevice == value)
                {
                    return;
                }

                m_LoggingDevice = value;
                this.RaisePropertyChanged("LoggingDevice");
            }
        }

        #endregion

        #region DisplaySetting変更通知プロパティ
        /// <summary>
        /// 表示設定
        /// </summary>
        public DisplaySetting DisplaySetting
        {
            get
            {
                return m_DisplaySetting;
            }
            set
            {
                // Reference comparison only. Assigning an equal but different DisplaySetting
                // instance still replaces the field and notifies the view.
                if (m_DisplaySetting == value)
                {
                    return;
                }

                m_DisplaySetting = value;
                this.RaisePropertyChanged("DisplaySetting");
            }
        }
        #endregion

        #region CursorInfo変更通知プロパティ
        public CursorInfo CursorInfo
        {
            get
            {
                return m_CursorInfo;
            }
            set
            {
                if (m_CursorInfo == value)
                {
                    return;
                }

                m_CursorInfo = value;
                this.RaisePropertyChanged("CursorInfo");
            }
        }
        #endregion

        #region UnitTypesItems変更通知プロパティ
        /// <summary>
        /// Ｘ軸の単位を示すアイテムのリストを取得する
        /// </summary>
        public ObservableCollection< KeyValuePair<string, DisplaySetting.UnitTypes> > UnitTypesItems
        {
            get
            {
                // Each read builds a new collection with five pairs, in the order ElapsedTime_US,
                // _MS, _S, _M, _H. The display text of each pair comes from the localized
                // resources, so a binding that re-reads the property gets a fresh but equal list.
                return new ObservableCollection<KeyValuePair<string, DisplaySetting.UnitTypes>>()
                { 
                    new KeyValuePair<string, DisplaySetting.UnitTypes>(
                        Properties.Resources.TC0100_00_02940, 
                        DisplaySetting.UnitTypes.ElapsedTime_US),

                    new KeyValuePair<string, DisplaySetting.UnitTypes>(
                        Properties.Resources.TC0100_00_01660,
                        DisplaySetting.UnitTypes.ElapsedTime_MS),

                    new KeyValuePair<string, DisplaySetting.UnitTypes>(
                        Properties.Resources.TC0100_00_01670, 
                        DisplaySetting.UnitTypes.ElapsedTime_S),

                    new KeyValuePair<string, DisplaySetting.UnitTypes>(
                        Properties.Resources.TC0100_00_01680, 
                        DisplaySetting.UnitTypes.ElapsedTime_M),

                    new KeyValuePair<string, DisplaySetting.UnitTypes>(
                        Properties.Resources.TC0100_00_01690, 
                        DisplaySetting.UnitTypes.ElapsedTime_H)
                };
            }
        }
        #endregion

        #region SelectableTrigerNoItems変更通知プロパティ
        /// <summary>
        /// カーソルT基準のコンボボックスで表示可能なトリガ番号のリストを取得する
        /// </summary>
        public List<KeyValuePair<string, ushort>> SelectableTrigerNoItems
        {
            get
            {
                // Builds 16 entries whose keys are one-based strings and whose values are
                // zero-based numbers. For example, listNo 0 gives ("1", 0) and listNo 15 gives
                // ("16", 15). The value is the trigger index, and the key is only for display.
                List<KeyValuePair<string, ushort>> selectableTrigerNoItems = new List<KeyValuePair<string, ushort>>();
                for (ushort listNo = 0; listNo < 16; ++listNo)
                {
                    selectableTrigerNoItems.Add(
                        new KeyValuePair<string, ushort>(
                            (listNo + 1).ToString(),
                            listNo));
                }
                return selectableTrigerNoItems;
            }
        }
        #endregion

        #region WordBitDeviceList変更通知プロパティ
        /// <summary>
        /// Deviceタブで表示する、ビットデバイスワードデバイスのリストのプロパティ
        /// </summary>
        public DeviceListViewLoggingDeviceList WordBitDeviceList
        {
            get
            {
                // Returns the collection created by UpdateBitWordDeviceList. That method writes
                // the field directly and raises the notification itself, so the setter below only
                // runs when outside code assigns a different instance.
                return m_WordBitDeviceList;
            }
            set
            {
                if (m_WordBitDeviceList == value)
                {
                    return;
                }
                m_WordBitDeviceList = value;
                this.RaisePropertyChanged("WordBitDeviceList");
            }
        }
        #endregion

        /// <summary>
        /// The row selected in the Device tab's list view. Changing it also resets the dialog-level
        /// DispRangeSet: BIT rows get DataTypeRange and all other types get UserRange. The row's
        /// own DispRangeSet value, copied from the document, is not read here.
        /// </summary>
        public DeviceListViewLoggingDevice SelectedItem
        {
            get
            {
                return m_SelectedItem;
            }
            set
            {
                if (m_SelectedItem == value)
                {
                    return;
                }

                m_SelectedItem = value;
                this.RaisePropertyChanged("SelectedItem");

                // A cleared selection only refreshes IsSelectedItemDeviceBIT. It returns before
                // the range-mode logic below, which reads SelectedItem and needs a row.
                if (m_SelectedItem == null)
                {
                    this.RaisePropertyChanged("IsSelectedItemDeviceBIT");
                    return;
                }

                // Asks the newly selected row to raise change events for its limit properties, so
                // bound editors re-read the minimum and maximum allowed for this row.
                m_SelectedItem.RaisePropertyChangedForOuter("ScaleValue_MinLimit");
                m_SelectedItem.RaisePropertyChangedForOuter("ScaleValue_MaxLimit");

                // The assignment goes through the DispRangeSet setter, which returns early when
                // the value does not change. Moving from one BIT row to another therefore leaves
                // the scale values alone. For a BIT row, DataTypeRange reaches the default branch
                // of the setter's switch, so the row's scale values also stay as they are.
                if (m_SelectedItem.DeviceType == LoggingDevice.EnumDeviceType.BIT)
                {
                    DispRangeSet = LoggingDevice.EnumDispRangeSetting.DataTypeRange;
                }
                else
                {
                    DispRangeSet = LoggingDevice.EnumDispRangeSetting.UserRange;
                }


                // These are raised here even if the DispRangeSet setter already raised its own
                // event, so the view always re-evaluates both after a selection change.
                this.RaisePropertyChanged("IsSelectedItemDeviceBIT");
                this.RaisePropertyChanged("DispRangeSet");

            }
        }

        /// <summary>
        /// Dialog-level range mode for the selected row. DataTypeRange and ValueRange overwrite
        /// that row's ScaleMaxValue and ScaleMinValue. UserRange leaves whatever the user typed.
        /// </summary>
        public LoggingDevice.EnumDispRangeSetting DispRangeSet
        {
            get
            {
                return m_DispRangeSet;
            }
            set
            {
                // Re-selecting the current mode does nothing, so the scale values are only
                // rewritten when the mode actually changes.
                if (m_DispRangeSet == value)
                {
                    return;
                }

                m_DispRangeSet = value;
                this.RaisePropertyChanged("DispRangeSet");
            

                // This branch and the ValueRange branch below dereference SelectedItem, so both
                // modes may only be chosen while a row is selected.
                if (m_DispRangeSet == LoggingDevice.EnumDispRangeSetting.DataTypeRange)
                {
                    // デバイス仕様範囲に変更する場合
                    switch( SelectedItem.DeviceType ) 
	                {
                        // Fills in the full numeric range of the device type. For U16 the scale
                        // becomes 0 to 65535, and for I16 it becomes -32768 to 32767. These are
                        // the same bounds that CheckIsErrorForDeviceTabInputValue accepts for each
                        // type.
                        case LoggingDevice.EnumDeviceType.U16:
                            SelectedItem.ScaleMaxValue = 65535; 
                            SelectedItem.ScaleMinValue = 0; 
                            break;

                        case LoggingDevice.EnumDeviceType.I16:
                            SelectedItem.ScaleMaxValue = 32767; 
                            SelectedItem.ScaleMinValue = -32768; 
                            break;

                        // The 32-bit limits are assigned as long literals. 4294967295 is above
                        // int's range, so the scale properties must hold at least a long for this
                        // assignment to compile.
                        case LoggingDevice.EnumDeviceType.U32:
                            SelectedItem.ScaleMaxValue = 4294967295; 
                            SelectedItem.ScaleMinValue = 0; 
                            break;

                        case LoggingDevice.EnumDeviceType.I32:
                            SelectedItem.ScaleMaxValue = 2147483647; 
                            SelectedItem.ScaleMinValue = -2147483648;
                            break;
   
		                // BIT and any other type keep their current scale values, and
		                // CheckIsErrorForDeviceTabInputValue also skips them.
		                default:
                            break;
	                }    
                }
                else if(m_DispRangeSet == LoggingDevice.EnumDispRangeSetting.ValueRange)
                {
                    // 計測値範囲に変更する場合
                    SelectedItem.ScaleMaxValue = (long)SelectedItem.MaxValue; 
                    // ValueRange takes the row's measured maximum and minimum, converted to long,
                    // as the new scale bounds. For example, a measured MaxValue of 1200 and
                    // MinValue of -50 give a scale of -50 to 1200.
                    SelectedItem.ScaleMinValue = (long)SelectedItem.MinValue;
                }

                // The mode change can switch the manual range editors between allowed and not
                // allowed, so this flag is refreshed after every real change.
                this.RaisePropertyChanged("IsDispRangeMaxMinValue");

            }
        }

        /// <summary>
        /// Returns true when no row is selected or when the selected row is not a BIT device. It
        /// returns false only for a selected BIT row.
        /// </summary>
        public bool IsSelectedItemDeviceBIT
        {
            get
            {
                if (SelectedItem == null)
                {
                    return true;
                }

                return ( SelectedItem.DeviceType != LoggingDevice.EnumDeviceType.BIT );
            }
        }

        /// <summary>
        /// True only when IsSelectedItemDeviceBIT is true and the dialog's mode is UserRange. For
        /// example, a selected I32 row in UserRange gives true, the same row in ValueRange gives
        /// false, and a BIT row always gives false.
        /// </summary>
        public bool IsDispRangeMaxMinValue
        {
            get
            {
                bool value = false;

                if (IsSelectedItemDeviceBIT &&
                    DispRangeSet == LoggingDevice.EnumDispRangeSetting.UserRange)
                {
                    value = true;
                }
                return value;
            }
        }

        public bool IsLoggingDeviceData
        {
            get
            {
                // Asks the document's trigger list whether any logging data exists. The value is
                // recomputed on every read and is never cached here.
                return App.Doc.TriggerConditionDataList.CheckIsExistLoggingData();
            }
        }
        #region ApplyCommand
        /// <summary>
        /// 適用のコマンド
        /// </summary>
        public ViewModelCommand ApplyCommand
        {
            get
            {
                // Each command is created on first read and kept, so every binding shares one
                // instance tied to the Execute and CanExecute methods below.
                if (m_ApplyCommand == null)
                {
                    m_ApplyCommand = new ViewModelCommand(ExecuteApply, CanExecuteApply);
                }
                return m_ApplyCommand;
            }
        }
        #endregion

        #region AlignDispAscCommand変更通知プロパティ

        /// <summary>
        /// 表示範囲を昇順にならべるのコマンド
        /// </summary>
        public ViewModelCommand AlignDispAscCommand
        {
            get
            {
                if (m_AlignDispAscCommand == null)
                {
                    m_AlignDispAscCommand = new ViewModelCommand(ExecuteAlignDispAsc, CanExecuteAlignDispAsc);
                }
                return m_AlignDispAscCommand;
            }
        }
        #endregion

        #region AlignDispDescCommand変更通知プロパティ

        /// <summary>
        /// 表示範囲を降順にならべるのコマンド
        /// </summary>
        public ViewModelCommand AlignDispDescCommand
        {
            get
            {
                if (m_AlignDispDescCommand == null)
                {
                    m_AlignDispDescCommand = new ViewModelCommand(ExecuteAlignDispDesc, CanExecuteAlignDispDesc);
                }
                return m_AlignDispDescCommand;
            }
        }


        #endregion

        /// <summary>
        /// マウスホバー系動作を切り替えるコマンド
        /// </summary>
        public ViewModelCommand HoverDispCommand
        {
            get
            {
                if (m_HoverDispCommand == null)
                {
                    m_HoverDispCommand = new ViewModelCommand(ExecuteHoverDisp, CanExecuteHoverDisp);
                }
                return m_HoverDispCommand;
            }
        }
        #endregion

        #region 初期化
        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize()
        {
        }
        #endregion

        #region パブリック メソッド
        /// <summary>
        /// WordBitDeviceListをドキュメントデータから構築する
        /// </summary>
        public void UpdateBitWordDeviceList()
        {
            // The collection is created only once. Later calls clear and refill the same object,
            // so anything holding a reference to it sees the rebuilt contents.
            if (m_WordBitDeviceList == null)
            {
                m_WordBitDeviceList = new DeviceListViewLoggingDeviceList();
            }

            m_WordBitDeviceList.Clear();

            // A running number shared by every trigger and by both device loops. Because of the
            // pre-increment at each row, the first row gets 1. For example, trigger A with two
            // word devices and one bit device gets 1, 2 and 3, and the next trigger's first row
            // gets 4.
            ushort serialNo = 0;
            // ドキュメントデータからBitWordイテムのリストを作成する。
            // 取り込んだ表示用の値群（10トリガの最大値、最小値などを含む）はデバイスリストView用のモデルに格納している。
            // XAMLのDataTrigger内での最大値取得ができなかったため、デバイスリストViewの
            // モデルクラスに移しかえた。
            foreach (TriggerConditionsData trigger in App.Doc.TriggerConditionDataList)
            {
                // 機器の追加（ワードデバイスとダブルワードデバイス）
                foreach (LoggingDevice loggingDevice in trigger.DeviceListForWordAndDword)
                {
                    // ロギングデータがない場合は、追加しないようにする。（2012/09/14）
                    if (!App.Doc.TriggerConditionDataList.
                        CheckIsExistLoggingDataByDevicePrimaryKey(loggingDevice.DevicePrimaryKey))
                    {
                        // Devices whose primary key has no logging data in any trigger get no row,
                        // so the Device tab lists only devices with recorded data.
                        continue;
                    }

                    DeviceListViewLoggingDevice deviceListViewLoggingDevice =
                        new DeviceListViewLoggingDevice();

                    // Each row is a new DeviceListViewLoggingDevice filled property by property
                    // from the document's LoggingDevice. Edits in the dialog change only these
                    // rows until ExecuteApply or ExecuteOK passes them to SetDevice with
                    // DevicePrimaryKey.
                    deviceListViewLoggingDevice.DevicePrimaryKey = loggingDevice.DevicePrimaryKey;
                    deviceListViewLoggingDevice.AxisNo = loggingDevice.AxisNo;

                    deviceListViewLoggingDevice.CompValue = loggingDevice.CompValue;
                    deviceListViewLoggingDevice.Description = loggingDevice.Description;
                    deviceListViewLoggingDevice.DescriptionDispSet = loggingDevice.DescriptionDispSet;
                    deviceListViewLoggingDevice.DeviceAddressLower = loggingDevice.DeviceAddressLower;
                    deviceListViewLoggingDevice.DeviceAddressUpper = loggingDevice.DeviceAddressUpper;
                    deviceListViewLoggingDevice.DeviceIndexNo = loggingDevice.DeviceIndexNo;
                    deviceListViewLoggingDevice.DevicesReference = loggingDevice.DevicesReference;
                    deviceListViewLoggingDevice.DeviceType = loggingDevice.DeviceType;
                    deviceListViewLoggingDevice.GraphColor = loggingDevice.GraphColor;
                    deviceListViewLoggingDevice.IsDrawOnGraph = loggingDevice.IsDrawOnGraph;
                    deviceListViewLoggingDevice.IsEnabledDeviceType = loggingDevice.IsEnabledDeviceType;
                    deviceListViewLoggingDevice.IsEnabledUseBitPosition = loggingDevice.IsEnabledUseBitPosition;
                    deviceListViewLoggingDevice.IsTargetFixValVisibility = loggingDevice.IsTargetFixValVisibility;
                    deviceListViewLoggingDevice.IsTargetMcUnitVisibility = loggingDevice.IsTargetMcUnitVisibility;
                    deviceListViewLoggingDevice.IsTargetSlaveVisibility = loggingDevice.IsTargetSlaveVisibility;
                    deviceListViewLoggingDevice.LoggingTarget = loggingDevice.LoggingTarget;
                    deviceListViewLoggingDevice.MainIndex = loggingDevice.MainIndex;
                    deviceListViewLoggingDevice.NodeAddress = loggingDevice.NodeAddress;
                    deviceListViewLoggingDevice.SubIndex = loggingDevice.SubIndex;
                    // The row's trigger number comes from the loop's trigger, not from the device,
                    // so the same device under two triggers produces two rows with different
                    // TriggerNo values.
                    deviceListViewLoggingDevice.TriggerNo = trigger.TriggerInnerNo;
                    deviceListViewLoggingDevice.UseBitPosition = loggingDevice.UseBitPosition;

                    deviceListViewLoggingDevice.SerialNo = ++serialNo;

                    // 10トリガまでのデバイスの最大値、最小値を求める
                    deviceListViewLoggingDevice.Value_A = loggingDevice.Value_A;
                    // The measured values and the max and min are copied into the row, which gives
                    // the ValueRange mode and the range checks the numbers they compare against.
                    deviceListViewLoggingDevice.Value_B = loggingDevice.Value_B;
                    deviceListViewLoggingDevice.Value_B_A = loggingDevice.Value_B_A;
                    deviceListViewLoggingDevice.Value_T = loggingDevice.Value_T;
                    deviceListViewLoggingDevice.MaxValue = loggingDevice.MaxValue;
                    deviceListViewLoggingDevice.MinValue = loggingDevice.MinValue;

                    // 表示範囲変更関連の値を格納
                    deviceListViewLoggingDevice.DispRangeSet = loggingDevice.DispRangeSet;
                    // The scale bounds, grid bounds and Y-axis interval copied here are what the
                    // Device tab edits and what CheckIsErrorForDeviceTabInputValue later checks.
                    deviceListViewLoggingDevice.ScaleMinValue = loggingDevice.ScaleMinValue;
                    deviceListViewLoggingDevice.ScaleMaxValue = loggingDevice.ScaleMaxValue;
                    deviceListViewLoggingDevice.ScaleMinGrid = loggingDevice.ScaleMinGrid;
                    deviceListViewLoggingDevice.ScaleMaxGrid = loggingDevice.ScaleMaxGrid;
                    deviceListViewLoggingDevice.YAxisSCaleInterval = loggingDevice.YAxisSCaleInterval;

                    // 生成した表示モデルを追加する。
                    m_WordBitDeviceList.Add(deviceListViewLoggingDevice);
                }

                // 機器の追加（ビットデバイス）
                foreach (LoggingDevice loggingDevice in trigger.DeviceListForBit)
                {
                    // ロギングデータがない場合は、追加しないようにする。（2012/09/14）
                    if (!App.Doc.TriggerConditionDataList.
                        CheckIsExistLoggingDataByDevicePrimaryKey(loggingDevice.DevicePrimaryKey))
                    {
                        continue;
                    }

                    DeviceListViewLoggingDevice deviceListViewLoggingDevice =
                        new DeviceListViewLoggingDevice();

                    // Bit devices get the same property copy as word devices, in a slightly
                    // different order. Within each trigger they are added after all of that
                    // trigger's word and dword rows, so the list is grouped by trigger with word
                    // rows first.
                    deviceListViewLoggingDevice.DevicePrimaryKey = loggingDevice.DevicePrimaryKey;
                    deviceListViewLoggingDevice.AxisNo = loggingDevice.AxisNo;
                    deviceListViewLoggingDevice.CompValue = loggingDevice.CompValue;
                    deviceListViewLoggingDevice.DeviceAddressLower = loggingDevice.DeviceAddressLower;
                    deviceListViewLoggingDevice.DeviceAddressUpper = loggingDevice.DeviceAddressUpper;
                    deviceListViewLoggingDevice.DeviceIndexNo = loggingDevice.DeviceIndexNo;
                    deviceListViewLoggingDevice.DevicesReference = loggingDevice.DevicesReference;
                    deviceListViewLoggingDevice.DeviceType = loggingDevice.DeviceType;
                    deviceListViewLoggingDevice.GraphColor = loggingDevice.GraphColor;
                    deviceListViewLoggingDevice.IsDrawOnGraph = loggingDevice.IsDrawOnGraph;
                    deviceListViewLoggingDevice.IsEnabledDeviceType = loggingDevice.IsEnabledDeviceType;
                    deviceListViewLoggingDevice.IsEnabledUseBitPosition = loggingDevice.IsEnabledUseBitPosition;
                    deviceListViewLoggingDevice.IsTargetFixValVisibility = loggingDevice.IsTargetFixValVisibility;
                    deviceListViewLoggingDevice.IsTargetMcUnitVisibility = loggingDevice.IsTargetMcUnitVisibility;
                    deviceListViewLoggingDevice.IsTargetSlaveVisibility = loggingDevice.IsTargetSlaveVisibility;
                    deviceListViewLoggingDevice.LoggingTarget = loggingDevice.LoggingTarget;
                    deviceListViewLoggingDevice.MainIndex = loggingDevice.MainIndex;
                    deviceListViewLoggingDevice.NodeAddress = loggingDevice.NodeAddress;
                    deviceListViewLoggingDevice.SubIndex = loggingDevice.SubIndex;
                    deviceListViewLoggingDevice.TriggerNo = trigger.TriggerInnerNo;
                    deviceListViewLoggingDevice.UseBitPosition = loggingDevice.UseBitPosition;
                    deviceListViewLoggingDevice.Description = loggingDevice.Description;
                    deviceListViewLoggingDevice.DescriptionDispSet = loggingDevice.DescriptionDispSet;
                    deviceListViewLoggingDevice.SerialNo = ++serialNo;

                    // 10トリガまでのデバイスの最大値、最小値を求める
                    deviceListViewLoggingDevice.Value_A = loggingDevice.Value_A;
                    deviceListViewLoggingDevice.Value_B = loggingDevice.Value_B;
                    deviceListViewLoggingDevice.Value_B_A = loggingDevice.Value_B_A;
                    deviceListViewLoggingDevice.Value_T = loggingDevice.Value_T;
                    deviceListViewLoggingDevice.MaxValue = loggingDevice.MaxValue;
                    deviceListViewLoggingDevice.MinValue = loggingDevice.MinValue;

                    // 表示範囲変更関連の値を格納
                    deviceListViewLoggingDevice.DispRangeSet = loggingDevice.DispRangeSet;
                    deviceListViewLoggingDevice.ScaleMinValue = loggingDevice.ScaleMinValue;
                    deviceListViewLoggingDevice.ScaleMaxValue = loggingDevice.ScaleMaxValue;
                    deviceListViewLoggingDevice.ScaleMinGrid = loggingDevice.ScaleMinGrid;
                    deviceListViewLoggingDevice.ScaleMaxGrid = loggingDevice.ScaleMaxGrid;
                    deviceListViewLoggingDevice.YAxisSCaleInterval = loggingDevice.YAxisSCaleInterval;

                    // 生成した表示モデルを追加する。
                    m_WordBitDeviceList.Add(deviceListViewLoggingDevice);
                }

            }



            // Raised by hand because the field was written directly, without the property setter.
            // Even a first-time creation would otherwise leave bindings unaware of the new list.
            this.RaisePropertyChanged("WordBitDeviceList");
        }

        public void AdjustYScaleInterval()
        {
            // For every row whose interval differs from its grid span, this sets the interval to
            // that span. For example, ScaleMinGrid 2 and ScaleMaxGrid 8 give YAxisSCaleInterval 6,
            // and rows that already match are not assigned.
            foreach (DeviceListViewLoggingDevice deviceListViewLoggingDevice in WordBitDeviceList)
            {
                if (deviceListViewLoggingDevice.YAxisSCaleInterval != 
                    (deviceListViewLoggingDevice.ScaleMaxGrid - deviceListViewLoggingDevice.ScaleMinGrid))
                {
                    deviceListViewLoggingDevice.YAxisSCaleInterval = 
                        (deviceListViewLoggingDevice.ScaleMaxGrid - deviceListViewLoggingDevice.ScaleMinGrid);
                }
            }
        }
        #endregion

        #region プライベート メソッド
        /// <summary>
        /// 適用ボタンを押下した際の動作
        /// </summary>
        public void ExecuteApply()
        {
            // The two checks run in order: General tab first, then Device tab. The first error
            // found is shown in a warning box and the method returns before anything is written to
            // the document, so the document stays unchanged.
            string errorMassege;

            // 入力値のチェックを行う
            if (CheckIsErrorForGeneralTabInputValue(out errorMassege))
            {
                System.Windows.MessageBox.Show(
                    errorMassege,
                    CMTimeChart.Properties.Resources.TC0100_00_01820,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);

                return;
            }



            // This is only reached when the General tab passed, so at most one message box appears
            // per click.
            if (CheckIsErrorForDeviceTabInputValue(out errorMassege))
            {
                System.Windows.MessageBox.Show(
                    errorMassege,
                    CMTimeChart.Properties.Resources.TC0100_00_01820,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);

                return;
            }



            // 表示設定値をドキュメントのデータに適用する
            App.Doc.DisplaySetting = (DisplaySetting)this.DisplaySetting.Clone();

            // デバイスタブで設定された値をオリジナルの機器リストに適応させる。
            // Viewからは、DeviceListViemLoggingDevice型で受け取るため、LoggingDevice型に変換して、
            // オリジナルの機器リストのメンバを更新する。
            foreach (DeviceListViewLoggingDevice deviceListViewLoggingDevice in WordBitDeviceList)
            {
                // Pushes each edited row back to the document device with the same primary key.
                // The rows themselves stay in the dialog, so further edits and another Apply keep
                // working from them.
                App.Doc.TriggerConditionDataList.SetDevice(
                    deviceListViewLoggingDevice.DevicePrimaryKey,
                    deviceListViewLoggingDevice);
            }

            // チャート画面の表示設定を適用する。
            CMTimeChart.Common.ChartControl.SetDisplaySetting();

            // Starts at 0 and keeps the largest sampling interval found, in the current X-axis
            // unit. With TriggerNo 65535 (all triggers) every trigger is scanned; for example,
            // intervals 10, 50 and 20 give 50. Otherwise only the trigger at index TriggerNo is
            // read. The comparison is done in long and the result is cast back to int.
            int maxSamplingInterval = 0;

            // 全トリガ表示の場合は全トリガのサンプリング間隔の最大値を求める
            if( App.Doc.DeviceListVM.TriggerNo == 65535)
            {
                // The loop reads App.Doc.DisplaySetting.XAxisUnitType, which was just replaced
                // with the dialog's settings, so the interval uses the unit chosen in this dialog.
                foreach (TriggerConditionsData triggerConditionData in App.Doc.TriggerConditionDataList)
                {
                    maxSamplingInterval = (int)Math.Max(
                        (long)maxSamplingInterval,
                        (long)triggerConditionData.GetSamplingInterval(
                            App.Doc.DisplaySetting.XAxisUnitType));
                }
            }
            else
            {
                // チャート画面に表示するトリガのサンプリング間隔を算出する
                maxSamplingInterval = (int)Math.Max(
                    (long)maxSamplingInterval,
                        (long)App.Doc.TriggerConditionDataList[
                                App.Doc.DeviceListVM.TriggerNo].GetSamplingInterval(
                                    App.Doc.DisplaySetting.XAxisUnitType));
            }

            // チャート画面の表示設定を格納する
            TimeChartComponent.TimeChartData chartData =
                App.Doc.MainFrame.ChartView.ChartData;

            // X軸の単位に経過時間設定してある場合のみ、X軸の単位の値の取得処理を行う
            if (App.Doc.DisplaySetting.XAxisUnitType != DisplaySetting.UnitTypes.ElapsedTime_US)
            {
                // The X-axis unit value is only changed for units other than ElapsedTime_US. For
                // ElapsedTime_US the chart keeps its current value.
                chartData.XAxis.XAxisUnitValue = maxSamplingInterval;
            }

            // Xaxisゼロ線基準のカーソルT相対時間については、再計測したXUnitの値を再計算します
            if (App.Doc.DeviceListVM.TriggerNo == 65535)
            {
                // 全てを選択している場合
                // トリガーポジションがOFFならば
                // 計測時間－保存時間= 0
                int interval = (int)(App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].GetSamplingInterval(DisplaySetting.UnitTypes.ElapsedTime_US));
                // Cursor T is only recomputed in all-triggers mode, using the trigger chosen as
                // the cursor T reference. Auto trigger mode puts the cursor at 0, as the comment
                // above describes. Otherwise the trigger position is scaled by the
                // interval-to-cycle ratio.
                if (App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].TriggerMode 
                    != TriggerConditionsData.EnumTriggerMode.Auto)
                {
                    // The interval is taken in ElapsedTime_US, whatever the X-axis unit is, and
                    // divided as integers by App.CommunicationCycle. For example, interval 1000
                    // with cycle 250 gives 4, so TriggerPosition 100 puts the cursor at 400.
                    // Interval 900 would truncate to 3.
                    chartData.Cursors.CursorDataT = (int)(App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].TriggerPosition) * (interval / (int)App.CommunicationCycle);
                }
                else
                {
                    chartData.Cursors.CursorDataT = 0;
                }
            }

            // デバイスタブの設定をチャート画面の表示設定に適用する。
            // Ａグループのオートレンジ、Ｂグループのオートレンジは
            // この処理の内部で実施している。
            // LoggingDeviceクラスのOnPropertyChanged()関数内に、Max,Min値更新のコードを埋め込んだため、
            // Valueがは更新した段階で、DeviceListViewLoggingDeviceのMax,Mix値が
            // リフレッシュされる。よって、CMTimeChart.Common.ChartControl.SetDisplayDeviceSetting()を
            // 呼び出す前に表示設定されているMaxMin値を計算することができる
            CMTimeChart.Common.ChartControl.SetDisplayDeviceSetting();
        }

        /// <summary>
        /// 「適用」ボタンを有効にするか判定
        /// </summary>
        /// <returns>チェック結果</returns>
        public bool CanExecuteApply()
        {
            // Always true, so the Apply button is never disabled. Invalid input is caught by the
            // checks inside ExecuteApply instead.
            return true;
        }

        /// <summary>
        /// 表示範囲を昇順に並べる
        /// </summary>
        public void ExecuteAlignDispAsc()
        {
            // The chart reorders the display ranges itself and then updates the document devices.
            // The grid values are then copied back into the dialog's rows. Without that copy, a
            // later Apply or OK would write the old values back through SetDevice.
            CMTimeChart.Common.ChartControl.SetAlignDisp(true, false);
            TakeScaleGridFromDocument();
        }

        /// <summary>
        /// 表示範囲を昇順に並べるコマンドを有効にするか判定
        /// </summary>
        /// <returns>チェック結果</returns>
        public bool CanExecuteAlignDispAsc()
        {
            return true;
        }

        /// <summary>
        /// 表示範囲を降順に並べる
        /// </summary>
        public void ExecuteAlignDispDesc()
        {
            // Same order as the ascending command, but with false as the first argument. The
            // follow-up copy from the document is needed for the same reason.
            CMTimeChart.Common.ChartControl.SetAlignDisp(false, false);
            TakeScaleGridFromDocument();
        }

        /// <summary>
        /// 表示範囲を降順に並べるコマンドを有効にするか判定
        /// </summary>
        /// <returns>チェック結果</returns>
        public bool CanExecuteAlignDispDesc()
        {
            return true;
        }

        /// <summary>
        /// マウスホバー系動作切り替え
        /// </summary>
        public void ExecuteHoverDisp()
        {
            // The hover toggle can also change grid values in the document, so the rows are
            // refreshed the same way as after the align commands.
            CMTimeChart.Common.ChartControl.SetHoverDisp();
            TakeScaleGridFromDocument();
        }

        /// <summary>
        /// チャートで並べ替えた表示範囲(グリッド)を、ドキュメントの機器からデバイスタブの機器リストに取り込む
        /// (「適用」「OK」で並べ替える前の値に戻さないため)
        /// </summary>
        private void TakeScaleGridFromDocument()
        {
            // Only ScaleMinGrid, ScaleMaxGrid and YAxisSCaleInterval are copied. Any other edit
            // the user has made to a row, such as its scale values or color, stays as it was.
            foreach (DeviceListViewLoggingDevice deviceListViewLoggingDevice in WordBitDeviceList)
            {
                // A row whose primary key is no longer found in the document gets null here and
                // keeps its current grid values.
                LoggingDevice loggingDevice = App.Doc.TriggerConditionDataList.GetDevice(deviceListViewLoggingDevice.DevicePrimaryKey);
                if (loggingDevice != null)
                {
                    deviceListViewLoggingDevice.ScaleMinGrid = loggingDevice.ScaleMinGrid;
                    deviceListViewLoggingDevice.ScaleMaxGrid = loggingDevice.ScaleMaxGrid;
                    deviceListViewLoggingDevice.YAxisSCaleInterval = loggingDevice.YAxisSCaleInterval;
                }
            }
        }

        /// <summary>
        /// マウスホバー系動作切り替えコマンドを有効にするか判定
        /// </summary>
        /// <returns>チェック結果</returns>
        public bool CanExecuteHoverDisp()
        {
            return true;
        }

        /// <summary>
        /// OKボタンの動作。設定を適用してダイアログを閉じる
        /// </summary>
        protected override void ExecuteOK()
        {
            // Runs the same two checks in the same order as ExecuteApply, and a failure returns
            // before any write-back or close, so the dialog stays open for correction.
            string errorMassege;

            // 入力値のチェックを行う
            if (CheckIsErrorForGeneralTabInputValue(out errorMassege))
            {
                System.Windows.MessageBox.Show(
                    errorMassege,
                    CMTimeChart.Properties.Resources.TC0100_00_01820,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);

                return;
            }

            if (CheckIsErrorForDeviceTabInputValue(out errorMassege))
            {
                System.Windows.MessageBox.Show(
                    errorMassege,
                    CMTimeChart.Properties.Resources.TC0100_00_01820,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);

                return;
            }

            // 表示設定値をドキュメントのデータに適用する
            App.Doc.DisplaySetting = this.DisplaySetting;

            // デバイスタブで設定された値をオリジナルの機器リストに適応させる。
            // Viewからは、DeviceListViemLoggingDevice型で受け取るため、LoggingDevice型に変換して、
            // オリジナルの機器リストのメンバを更新する。
            foreach (DeviceListViewLoggingDevice deviceListViewLoggingDevice in WordBitDeviceList)
            {
                // Unlike ExecuteApply, the assignment just above this loop gives the document this
                // dialog's own DisplaySetting instance rather than a clone, so from here on both
                // refer to the same object.
                App.Doc.TriggerConditionDataList.SetDevice ( 
                    deviceListViewLoggingDevice.DevicePrimaryKey,
                    deviceListViewLoggingDevice);
            }

            // チャート画面の表示設定を適用する。
            CMTimeChart.Common.ChartControl.SetDisplaySetting();

            // The sampling-interval and cursor T steps below match ExecuteApply step for step, so
            // a change to one of these methods must also be made in the other.
            int maxSamplingInterval = 0;

            // 全トリガ表示の場合は全トリガのサンプリング間隔の最大値を求める
            if( App.Doc.DeviceListVM.TriggerNo == 65535)
            {
                foreach (TriggerConditionsData triggerConditionData in App.Doc.TriggerConditionDataList)
                {
                    maxSamplingInterval = (int)Math.Max(
                        (long)maxSamplingInterval,
                        (long)triggerConditionData.GetSamplingInterval(
                            App.Doc.DisplaySetting.XAxisUnitType));
                }
            }
            else
            {
                // チャート画面に表示するトリガのサンプリング間隔を算出する
                maxSamplingInterval = (int)Math.Max(
                    (long)maxSamplingInterval,
                        (long)App.Doc.TriggerConditionDataList[
                                App.Doc.DeviceListVM.TriggerNo].GetSamplingInterval(
                                    App.Doc.DisplaySetting.XAxisUnitType));
            }

            // チャート画面の表示設定を格納する
            TimeChartComponent.TimeChartData chartData =
                App.Doc.MainFrame.ChartView.ChartData;

            // X軸の単位に経過時間設定してある場合のみ、X軸の単位の値の取得処理を行う
            if (App.Doc.DisplaySetting.XAxisUnitType != DisplaySetting.UnitTypes.ElapsedTime_US)
            {
                // As in ExecuteApply, the unit value is left alone when the X axis is set to
                // ElapsedTime_US.
                chartData.XAxis.XAxisUnitValue = maxSamplingInterval;
            }

            // Xaxisゼロ線基準のカーソルT相対時間については、再計測したXUnitの値を再計算します
            if (App.Doc.DeviceListVM.TriggerNo == 65535)
            {
                // 全てを選択している場合
                // トリガーポジションがOFFならば
                // 計測時間－保存時間= 0
                int interval = (int)(App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].GetSamplingInterval(DisplaySetting.UnitTypes.ElapsedTime_US));
                if (App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].TriggerMode
                    != TriggerConditionsData.EnumTriggerMode.Auto)
                {
                    // Same integer arithmetic as in ExecuteApply: the position times the interval
                    // in ElapsedTime_US, divided by the communication cycle, with the fraction
                    // truncated.
                    chartData.Cursors.CursorDataT = (int)(App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].TriggerPosition) * (interval / (int)App.CommunicationCycle);
                }
                else
                {
                    chartData.Cursors.CursorDataT = 0;
                }
            }

            // デバイスタブの設定をチャート画面の表示設定に適用する。
            // Ａグループのオートレンジ、Ｂグループのオートレンジは
            // この処理の内部で実施している。
            // LoggingDeviceクラスのOnPropertyChanged()関数内に、Max,Min値更新のコードを埋め込んだため、
            // Valueがは更新した段階で、DeviceListViewLoggingDeviceのMax,Mix値が
            // リフレッシュされる。よって、CMTimeChart.Common.ChartControl.SetDisplayDeviceSetting()を
            // 呼び出す前に表示設定されているMaxMin値を計算することができる
            CMTimeChart.Common.ChartControl.SetDisplayDeviceSetting();

            // 変更結果の保持
            Result = true;

            // 表示設定モードレスダイアログを閉じる
            base.ExecuteExit();

        }

        /// <summary>
        /// 閉じるボタンの動作。ダイアログを閉じる
        /// </summary>
        protected override void ExecuteExit()
        {
            // 表示設定モードレスダイアログを閉じる
            base.ExecuteExit();

        }
        
        /// <summary>
        /// 汎用設定タブの入力値をチェックする
        /// OK:エラーなし
        /// NG:エラーあり
        /// </summary>
        /// <param name="p_ErrorMessaage">[OUT]エラーメッセージ文字列、エラーの場合に戻る</param>
        /// <returns>入力値エラー Ture =エラーあり、False=エラーなし</returns>
        private bool CheckIsErrorForGeneralTabInputValue(out string p_ErrorMessaage)
        {
            // Checks four counts in a fixed order and reports only the first one that is out of
            // range. Both limits are inclusive, so a value equal to its _MinLimit or _MaxLimit
            // passes. The limits are formatted into the message so the user sees the allowed
            // range.
            p_ErrorMessaage = string.Empty;

            // X軸の画面表示刻み数の入力をチェックする
            if (DisplaySetting.XAxisViewGridCount < DisplaySetting.XAxisViewGridCount_MinLimit 
                || DisplaySetting.XAxisViewGridCount > DisplaySetting.XAxisViewGridCount_MaxLimit)
            {
                // X-axis view grid count out of range. The message shows the allowed range, taken
                // from the same limit properties used in the test.
                p_ErrorMessaage = string.Format(
                    Properties.Resources.TC0100_00_02890,
                    DisplaySetting.XAxisViewGridCount_MinLimit,
                    DisplaySetting.XAxisViewGridCount_MaxLimit);
                return true;
            }

            // X軸の最大の刻み数の入力をチェックする
            if (DisplaySetting.XAxisGridDataCount < DisplaySetting.XAxisGridDataCount_MinLimit 
                || DisplaySetting.XAxisGridDataCount > DisplaySetting.XAxisGridDataCount_MaxLimit)
            {
                // X-axis grid data count: same inclusive test, with its own resource message.
                p_ErrorMessaage = string.Format(
                    Properties.Resources.TC0100_00_02900,
                    DisplaySetting.XAxisGridDataCount_MinLimit,
                    DisplaySetting.XAxisGridDataCount_MaxLimit);
                return true;
            }

            // Y軸の最大の刻み数の入力をチェックする
            if (DisplaySetting.YAxisMaxGridCount < DisplaySetting.YAxisMaxGridCount_MinLimit 
                || DisplaySetting.YAxisMaxGridCount > DisplaySetting.YAxisMaxGridCount_MaxLimit)
            {
                // The Y-axis maximum grid count is checked before the Y-axis view grid count, so
                // if both are wrong only this message appears.
                p_ErrorMessaage = string.Format(
                    Properties.Resources.TC0100_00_02920,
                    DisplaySetting.YAxisMaxGridCount_MinLimit,
                    DisplaySetting.YAxisMaxGridCount_MaxLimit);
                return true;
            }

            // Y軸の画面表示刻み数の入力をチェックする
            if (DisplaySetting.YAxisViewGridCount < DisplaySetting.YAxisViewGridCount_MinLimit 
                || DisplaySetting.YAxisViewGridCount > DisplaySetting.YAxisViewGridCount_MaxLimit)
            {
                p_ErrorMessaage = string.Format(
                    Properties.Resources.TC0100_00_02910,
                    DisplaySetting.YAxisViewGridCount_MinLimit,
                    DisplaySetting.YAxisViewGridCount_MaxLimit);
                return true;
            }
            // Empty message and false mean all four counts are within their limits.
            return false;

        }

        /// <summary>
        /// デバイスタブの入力値をチェックする
        /// OK:エラーなし
        /// NG:エラーあり
        /// </summary>
        /// <param name="p_ErrorMessaage">[OUT]エラーメッセージ文字列、エラーの場合に戻る</param>
        /// <returns>入力値エラー Ture =エラーあり、False=エラーなし</returns>
        private bool CheckIsErrorForDeviceTabInputValue(out string p_ErrorMessaage)
        {
            // Five separate passes over the rows, and each pass checks every row before the next
            // pass starts. So an ordering error in the last row is reported before a range error
            // in the first row. The first failure fills the message, prefixed with the row's
            // DescriptionDispSet, and returns true.
            p_ErrorMessaage = string.Empty;
            // These flags are declared outside the loops and are not reset between rows or passes.
            // Each pass returns as soon as a flag turns false, so both are still true whenever a
            // later row or pass begins.
            Boolean checkCorrectFlag_Max = true;
            Boolean checkCorrectFlag_Min = true;

            // デバイスタブの対象デバイスの数だけ繰り返す
            foreach (DeviceListViewLoggingDevice deviceListViewLoggingDevice in this.WordBitDeviceList)
            {
                // Max設定値<Min設定値なら入力エラー（ビットデバイスの範囲はチャートが決めるため対象外）
                if (deviceListViewLoggingDevice.DeviceType != LoggingDevice.EnumDeviceType.BIT &&
                    deviceListViewLoggingDevice.ScaleMaxValue < deviceListViewLoggingDevice.ScaleMinValue)
                {
                    // Scale maximum below scale minimum on a non-BIT row. Equal values pass, so a
                    // zero-width range is accepted here.
                    p_ErrorMessaage = deviceListViewLoggingDevice.DescriptionDispSet + "\n" + Properties.Resources.TC0100_00_03040;
                    return true;
                }
            }

            // デバイスタブの対象デバイスの数だけ繰り返す
            foreach (DeviceListViewLoggingDevice deviceListViewLoggingDevice in this.WordBitDeviceList)
            {
                // Max、Min入力範囲の入力値をチェックする
                // MaxMin入力下限値＞設定値または設定値＞ＭaxMin入力上限値なら入力エラー
                // デバイスタイプによって、入力値がチェック対象が変わるため個別に対処
                switch (deviceListViewLoggingDevice.DeviceType)
                {
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.U16:
                        // The maximum is only tested when the minimum is inside the type's range,
                        // so a row with both values wrong reports only the minimum. For example, a
                        // U16 row with ScaleMinValue -1 reports -1.
                        if (0 > deviceListViewLoggingDevice.ScaleMinValue ||
                            deviceListViewLoggingDevice.ScaleMinValue > 65535)
                        {
                            checkCorrectFlag_Min = false;
                        }
                        else if (0 > deviceListViewLoggingDevice.ScaleMaxValue ||
                            deviceListViewLoggingDevice.ScaleMaxValue > 65535)
                        {
                            checkCorrectFlag_Max = false;
                        }
                        break;

                    // I16 bounds match the DataTypeRange values set by the DispRangeSet setter.
                    // For example, ScaleMaxValue 40000 fails here.
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.I16:
                        if (-32768 > deviceListViewLoggingDevice.ScaleMinValue ||
                            deviceListViewLoggingDevice.ScaleMinValue > 32767)
                        {
                            checkCorrectFlag_Min = false;
                        }
                        else if (-32768 > deviceListViewLoggingDevice.ScaleMaxValue ||
                            deviceListViewLoggingDevice.ScaleMaxValue > 32767)
                        {
                            checkCorrectFlag_Max = false;
                        }
                        break;

                    // U32 allows 0 through 4294967295, the same limits the DataTypeRange mode
                    // assigns.
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.U32:
                        if (0 > deviceListViewLoggingDevice.ScaleMinValue ||
                            deviceListViewLoggingDevice.ScaleMinValue > 4294967295)
                        {
                            checkCorrectFlag_Min = false;
                        }
                        else if (0 > deviceListViewLoggingDevice.ScaleMaxValue ||
                            deviceListViewLoggingDevice.ScaleMaxValue > 4294967295)
                        {
                            checkCorrectFlag_Max = false;
                        }
                        break;

                    // I32 allows -2147483648 through 2147483647. A value outside these bounds only
                    // reaches this point if the scale properties are wider than int.
                    case CMTimeChart.Models.LoggingDevice.EnumDeviceType.I32:
                        if (-2147483648 > deviceListViewLoggingDevice.ScaleMinValue ||
                            deviceListViewLoggingDevice.ScaleMinValue > 2147483647)
                        {
                            checkCorrectFlag_Min = false;
                        }
                        else if (-2147483648 > deviceListViewLoggingDevice.ScaleMaxValue ||
                            deviceListViewLoggingDevice.ScaleMaxValue > 2147483647)
                        {
                            checkCorrectFlag_Max = false;
                        }
                        break;

                    // BIT rows and any other device type skip this range check.
                    default:
                        break;
                }

                // 入力値にエラーがあるとき
                if ((checkCorrectFlag_Min == false) || (checkCorrectFlag_Max == false))
                {
                    // Maxエラーのとき
                    if (checkCorrectFlag_Max == false)
                    {
                        // Both the maximum and minimum errors use the same resource message; only
                        // the value formatted into it differs, showing the one that failed.
                        p_ErrorMessaage = deviceListViewLoggingDevice.DescriptionDispSet + "\n" +
                            string.Format(
                            Properties.Resources.TC0100_00_03050
                            , deviceListViewLoggingDevice.ScaleMaxValue);
                    }
                    // Minエラーのとき
                    else
                    {
                        p_ErrorMessaage = deviceListViewLoggingDevice.DescriptionDispSet + "\n" +
                            string.Format(
                            Properties.Resources.TC0100_00_03050
                            , deviceListViewLoggingDevice.ScaleMinValue);
                    }
                    return true;
                }
            }

            // デバイスタブの対象デバイスの数だけ繰り返す
            foreach (DeviceListViewLoggingDevice deviceListViewLoggingDevice in this.WordBitDeviceList)
            {
                // Max刻み設定値 < Min刻み設定値なら入力エラー
                if (deviceListViewLoggingDevice.ScaleMaxGrid < deviceListViewLoggingDevice.ScaleMinGrid)
                {
                    // Ordering check for the grid bounds: ScaleMaxGrid below ScaleMinGrid fails,
                    // and equal values pass. It runs on every row, including BIT rows.
                    p_ErrorMessaage =
                        deviceListViewLoggingDevice.DescriptionDispSet + "\n" +
                        Properties.Resources.TC0100_00_03060;
                    return true;
                }
            }


            // デバイスタブの対象デバイスの数だけ繰り返す
            foreach (DeviceListViewLoggingDevice deviceListViewLoggingDevice in this.WordBitDeviceList)
            {
                // ＭaxMin刻み入力限界値＞設定値または設定値＞ＭaxMin刻み入力限界値なら入力エラー
                if (deviceListViewLoggingDevice.ScaleMinGrid_MinLimit > deviceListViewLoggingDevice.ScaleMinGrid ||
                    deviceListViewLoggingDevice.ScaleMinGrid > deviceListViewLoggingDevice.ScaleMinGrid_MaxLimit)
                {
                    // Unlike the value-range pass, minimum and maximum are tested independently
                    // here. When both fail, the message below reports the maximum.
                    checkCorrectFlag_Min = false;
                }
                if (deviceListViewLoggingDevice.ScaleMaxGrid_MinLimit > deviceListViewLoggingDevice.ScaleMaxGrid ||
                    deviceListViewLoggingDevice.ScaleMaxGrid > deviceListViewLoggingDevice.ScaleMaxGrid_MaxLimit)
                {
                    checkCorrectFlag_Max = false;
                }

                // The limits come from each row's own _MinLimit and _MaxLimit properties and are
                // inclusive, so a grid value equal to either limit is accepted.
                if ((checkCorrectFlag_Min == false) || (checkCorrectFlag_Max == false))
                {
                    if (checkCorrectFlag_Max == false)
                    {
                        p_ErrorMessaage = deviceListViewLoggingDevice.DescriptionDispSet + "\n" +
                            string.Format(
                            Properties.Resources.TC0100_00_03070,
                            deviceListViewLoggingDevice.ScaleMaxGrid);
                    }
                    else
                    {
                        p_ErrorMessaage = deviceListViewLoggingDevice.DescriptionDispSet + "\n" +
                            string.Format(
                            Properties.Resources.TC0100_00_03070,
                            deviceListViewLoggingDevice.ScaleMinGrid);
                    }
                    return true;
                }
            }

            // デバイスタブの対象デバイスの数だけ繰り返す
            foreach (DeviceListViewLoggingDevice deviceListViewLoggingDevice in this.WordBitDeviceList)
            {
                // Y軸目盛間隔の入力限界値＞設定値または設定値＞入力限界値なら入力エラー
                if (deviceListViewLoggingDevice.YAxisSCaleInterval_MinLimit > deviceListViewLoggingDevice.YAxisSCaleInterval ||
                    deviceListViewLoggingDevice.YAxisSCaleInterval > deviceListViewLoggingDevice.YAxisSCaleInterval_MaxLimit)
                {
                    // The Y-axis interval must lie within the row's own inclusive limits.
                    // AdjustYScaleInterval set it to the grid span when the dialog opened, but the
                    // user may have edited it since.
                    p_ErrorMessaage = deviceListViewLoggingDevice.DescriptionDispSet + "\n" +
                        string.Format(
                        Properties.Resources.TC0100_00_03080,
                        deviceListViewLoggingDevice.YAxisSCaleInterval);
                    return true;
                }
            }
            // False means every row passed all five passes, and ExecuteApply or ExecuteOK may then
            // write the rows back.
            return false;
        }
        #endregion
    }
}
