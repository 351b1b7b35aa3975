/*
 * Backs a dialog that registers a new logging device or edits an existing one for a trigger
 * condition in the time chart document. The constructor either builds a fresh device with a
 * default color, or takes the passed device, keeps a copy of it, and decodes its stored address
 * back into the selections the dialog shows: CPU item and axis, or slave main and sub index and
 * bit. The selection lists feed the dialog's choice boxes, and the bound LoggingDevice collects
 * the edits. ExecuteOK turns the selections back into an address, checks the slave ranges and the
 * list capacity, then adds, replaces or moves the device among the word and bit lists of the
 * trigger conditions in App.Doc, adjusting chart series and logged data before closing.
 * ExecuteExit points LoggingDevice back at the copy when OK was not confirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using CMTimeChart.Models;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media;
using CMTimeChart.Common;
using CMIntegrator.Common;

namespace CMTimeChart.ViewModels
{
    /// <summary>
    /// When editing, LoggingDevice is the same object the caller passed in, so bound edits are
    /// written into it directly, while the backup field keeps a separate instance built from it on
    /// entry.
    /// </summary>
    public class DeviceRegistViewModel : ViewModelBase
    {
        #region TDeviceRegistViewModel TDeviceRegistViewModel メンバー

        /// <summary>
        /// Backing field for LoggingDevice; the setter raises change notification only when a
        /// different instance is assigned.
        /// </summary>
        private LoggingDevice m_LoggingDevice;
        /// <summary>
        /// ExecuteOK sets this to true at its end; ExecuteExit reads it to decide whether to
        /// restore the backup.
        /// </summary>
        private bool m_result = false;
        /// <summary>
        /// Serial number given by the caller; in this class it is used only for a new device, as
        /// the index that picks its default graph color.
        /// </summary>
        private UInt16 m_DeviceSerialNo;
        private bool m_IsNew = false;                                           // 新規登録かどうか
        private LoggingDevice m_backupLoggingDevice;                            // 修正画面（back処理用）
        /// <summary>
        /// Written only through the TargetTriggerNo setter, which also copies it into
        /// LoggingDevice.TriggerNo.
        /// </summary>
        private UInt16 m_TargetTriggerNo;                                       // 対象のTriggerNo

        // コンストラクタ
        public DeviceRegistViewModel(LoggingDevice devicedata, UInt16 p_DeviceSerialNo)
        {
            // Stored first because the new-device branch uses it right away to pick a color.
            m_DeviceSerialNo = p_DeviceSerialNo;
            // A null device means a new registration; any other value is edited.
            if (devicedata == null)
            {
                // 新規
                m_IsNew = true;
                // A new device starts with a fresh DevicesReference, which holds the CPU item
                // selection that ExecuteOK later turns into an address.
                this.LoggingDevice = new LoggingDevice();
                this.LoggingDevice.DevicesReference = new DevicesReference();
                this.LoggingDevice.LoggingTarget = LoggingDevice.EnumLoggingTarget.McUnit;      // とりあえずデフォルトはMcUnit（CPU）

                // Each serial number maps to a color through CommonFunc, so devices registered in
                // sequence get colors by their index; the color is only written to the device's
                // GraphColor in ExecuteOK.
                TmpSettingColor = CommonFunc.GetRgbColorFromIndex(m_DeviceSerialNo);
            }
            else
            {
                // 修正
                m_IsNew = false;
                // Back処理用あらかじめコピーしておく
                m_backupLoggingDevice = new LoggingDevice(devicedata);

                // 修正対象のデバイスを取得
                this.LoggingDevice = devicedata;
                // The device's DevicesReference is replaced by a new one here, and the selections
                // below are rebuilt from the stored address rather than kept from before.
                this.LoggingDevice.DevicesReference = new DevicesReference();

                // 表示用に表現を置き換え
                TmpSettingColor = devicedata.GraphColor;
                // A CPU device is decoded through DevicesReference; any other target is treated as
                // a slave and decoded from its address into indices.
                if (this.LoggingDevice.LoggingTarget == LoggingDevice.EnumLoggingTarget.McUnit)
                {
                    // CPUユニット：CPUトグル毎のデバイスアドレスから対応する値に逆変換して代入
                    UInt16 axisNo;                                  // 軸No                          (out)
                    DevicesReference.TDEVICE_REFERENCE outdata;     // トグルデータ値格納　　　　　　(out)

                    // resolveDeviceInfo works backward from node address, type and the two address
                    // halves to the table entry and axis that produce them; ExecuteOK runs the
                    // reverse direction with getDeviceAddress.
                    this.LoggingDevice.DevicesReference.resolveDeviceInfo(this.LoggingDevice.NodeAddress,
                                                                          this.LoggingDevice.DeviceType,
                                                                          this.LoggingDevice.DeviceAddressUpper,
                                                                          this.LoggingDevice.DeviceAddressLower,
                                                                          out outdata,
                                                                          out axisNo);

                    // Classification and item number become the dialog's current selection, so the
                    // CPU item list opens on the entry the device already uses.
                    this.LoggingDevice.DevicesReference.SelectedDeviceClassification = outdata.classification;
                    this.LoggingDevice.DevicesReference.SelectedDeviceItemNo = outdata.itemNo;
                    this.LoggingDevice.AxisNo = axisNo;

                    // The bit position comes from the table entry's start bit, not from the value
                    // stored on the device.
                    this.LoggingDevice.UseBitPosition = outdata.startBitPosition;
                }
                else
                {
                    // スレーブ機器
                    UInt32 mainIndex;
                    UInt16 subIndex;
                    UInt16 bitPosition;
                    // For a slave the address halves encode main index, sub index and bit
                    // position; ExecuteOK packs them back with GetDeviceAddressForSlave.
                    LoggingDevice.GetSlaveIndexFromDeviceAddress(this.LoggingDevice.DeviceType,
                                               this.LoggingDevice.DeviceAddressUpper,
                                               this.LoggingDevice.DeviceAddressLower,
                                               out mainIndex,
                                               out subIndex,
                                               out bitPosition);
                    // Writing the decoded values into the device lets the dialog show them as
                    // editable fields.
                    this.LoggingDevice.MainIndex = mainIndex;
                    this.LoggingDevice.SubIndex = subIndex;
                    this.LoggingDevice.UseBitPosition = bitPosition;
                    // MainIndex, SubIndexNo, BitPosition

                    this.LoggingDevice.DevicesReference.SelectedDeviceItemNo = 1;
                }
            }
        }

        #endregion

        /// <summary>
        /// 結果プロパティ
        /// </summary>
        /// <param name="result"></param>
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

        /// <summary>
        /// ロギングデバイスクラス
        /// </summary>
        /// <param name="loggingDevice"></param>
        public LoggingDevice LoggingDevice
        {
            get
            {
                return this.m_LoggingDevice;
            }
            set
            {
                // Assigning the same instance is ignored so no change notification fires;
                // ExecuteExit uses this setter to put the backup back.
                if (this.m_LoggingDevice == value)
                    return;
                this.m_LoggingDevice = value;
                this.RaisePropertyChanged("LoggingDevice");
            }
        }

        /// <summary>
        /// トリガ設定No選択用の値
        /// </summary>
        public ObservableCollection<KeyValuePair<string, UInt16>> SelectTriggerNoItems
        {
            get
            {
                // A new collection is built on each read.
                ObservableCollection<KeyValuePair<string, UInt16>> items = new ObservableCollection<KeyValuePair<string, UInt16>>();

                for (int i = 0; i < 16; i++)
                {
                    // Labels are one-based while values are zero-based: the entry shown as 1
                    // carries trigger number 0 and the one shown as 16 carries 15.
                    items.Add(new KeyValuePair<string, UInt16>((i + 1).ToString(), (UInt16)i));
                }

                return items;
            }
        }

        /// <summary>
        /// 接続先選択用の値
        /// </summary>
        public ObservableCollection<KeyValuePair<string, LoggingDevice.EnumLoggingTarget>> LoggingTargetItems
        {
            get
            {
                // Only two targets are offered, CPU unit and slave; the constructor and ExecuteOK
                // branch on exactly this choice.
                return new ObservableCollection<KeyValuePair<string, LoggingDevice.EnumLoggingTarget>>()
                {                                    
                    new KeyValuePair<string,LoggingDevice.EnumLoggingTarget>(Properties.Resources.TC0100_00_00040, LoggingDevice.EnumLoggingTarget.McUnit),
                    new KeyValuePair<string,LoggingDevice.EnumLoggingTarget>(Properties.Resources.TC0100_00_00050, LoggingDevice.EnumLoggingTarget.Slave)
                };
            }
        }

        /// <summary>
        /// デバイスタイプ選択用の値
        /// </summary>
        public ObservableCollection<KeyValuePair<string, LoggingDevice.EnumDeviceType>> DeviceTypeItems
        {
            get
            {
                // The five types fall into two capacity pools in ExecuteOK: the 16- and 32-bit
                // types use the word list and BIT uses the bit list.
                return new ObservableCollection<KeyValuePair<string, LoggingDevice.EnumDeviceType>>()
                {                                    
                    new KeyValuePair<string,LoggingDevice.EnumDeviceType>(Properties.Resources.TC0100_00_01210, LoggingDevice.EnumDeviceType.I16),
                    new KeyValuePair<string,LoggingDevice.EnumDeviceType>(Properties.Resources.TC0100_00_01220, LoggingDevice.EnumDeviceType.U16),
                    new KeyValuePair<string,LoggingDevice.EnumDeviceType>(Properties.Resources.TC0100_00_01230, LoggingDevice.EnumDeviceType.I32),
                    new KeyValuePair<string,LoggingDevice.EnumDeviceType>(Properties.Resources.TC0100_00_01240, LoggingDevice.EnumDeviceType.U32),
                    new KeyValuePair<string,LoggingDevice.EnumDeviceType>(Properties.Resources.TC0100_00_01250, LoggingDevice.EnumDeviceType.BIT)
                };
            }
        }

        /// <summary>
        /// ビット位置選択用の値
        /// </summary>
        public ObservableCollection<KeyValuePair<string, UInt16>> SelectUseBitPositionItems
        {
            get
            {
                ObservableCollection<KeyValuePair<string, UInt16>> items = new ObservableCollection<KeyValuePair<string, UInt16>>();

                for (int i = 0; i < 16; i++)
                {
                    // Unlike the trigger list, label and value match here: the entry shown as 0 is
                    // bit 0, and so on up to 15.
                    items.Add(new KeyValuePair<string, UInt16>(i.ToString(), (UInt16)i));
                }
                return items;
            }
        }

        /// <summary>
        /// 新規登録かどうかのチェック
        /// </summary>
        public bool IsNew
        {
            get
            {
                // Fixed at construction; a device passed in is never treated as new.
                return m_IsNew;
            }
        }

        // 対象のデバイスを登録するために、選択した色を保持しておく
        #region TmpSettingColor
        public Color TmpSettingColor { get; set; }
        #endregion

        /// <summary>
        /// 対象のトリガナンバー
        /// </summary>
        public UInt16 TargetTriggerNo
        {
            // Setter only; it needs LoggingDevice to be set already, which the constructor does on
            // both paths. The new TriggerNo is what ExecuteOK compares with the backup to detect a
            // move to another trigger.
            set
            {
                m_TargetTriggerNo = value;
                this.LoggingDevice.TriggerNo = m_TargetTriggerNo;
            }
        }

        #region Initialize

        /// <summary>
        /// initialize
        /// </summary>
        public override void Initialize()
        {

        }

        #endregion

        #region ExecuteOK

        /// <summary>
        /// Commits the dialog: derives the address, validates, places the device in the trigger
        /// lists, then closes. A failed check shows a warning and returns before Result is set, so
        /// the dialog stays open with the user's input.
        /// </summary>
        protected override void ExecuteOK()
        {
            // With no trigger condition list, everything below is skipped and the dialog still
            // closes as confirmed.
            if (App.Doc.TriggerConditionDataList != null)
            {
                // 警告監視データリストへ追加

                // ドキュメントで保持しているLoggingDeviceDataListから、未使用の番号を取得する
                if (m_IsNew)
                {
                    // Only new devices get a key here; edits keep theirs unless they move between
                    // lists or triggers below, where a new key is issued.
                    this.LoggingDevice.DevicePrimaryKey = App.Doc.TriggerConditionDataList.IssueDevicePrimaryKey();
                }

                UInt32 tmpDeviceAddressLower;                                                  // デバイスアドレスの下側
                UInt32 tmpDeviceAddressUpper;                                                  // デバイスアドレスの上側
                LoggingDevice.EnumDeviceType tmpDeviceType;                        // デバイスタイプ
                // CPUトグル
                if (this.LoggingDevice.LoggingTarget == LoggingDevice.EnumLoggingTarget.McUnit)
                {
                    // CPU devices use node 0; address and type come from the selected table item
                    // and axis, and the slave-only fields are reset so nothing from an earlier
                    // slave setting remains.
                    this.LoggingDevice.NodeAddress = 0;
                    this.LoggingDevice.DevicesReference.getDeviceAddress(this.LoggingDevice.DevicesReference.SelectedDeviceItemNo,
                                                                          this.LoggingDevice.AxisNo,
                                                                          out tmpDeviceAddressUpper,
                                                                          out tmpDeviceAddressLower,
                                                                          out tmpDeviceType);
                    
                    this.LoggingDevice.DeviceAddressUpper = tmpDeviceAddressUpper;
                    this.LoggingDevice.DeviceAddressLower = tmpDeviceAddressLower;
                    this.LoggingDevice.DeviceType = tmpDeviceType;
                    this.LoggingDevice.GraphColor = this.TmpSettingColor;
                    this.LoggingDevice.CompValue = 0;
                    this.LoggingDevice.MainIndex = 0;
                    this.LoggingDevice.MainIndexString = string.Empty;
                    this.LoggingDevice.SubIndex = 0;
                    this.LoggingDevice.SubIndexString = string.Empty;
                    this.LoggingDevice.UseBitPosition = 0;
                }
                else
                {
                    // Check Node
                    if (!(1 <= this.LoggingDevice.NodeAddress && this.LoggingDevice.NodeAddress <= 0xC0))
                    {
                        // Node addresses must lie in 1 to 192 (0xC0); the limits passed into the
                        // message match the check.
                        MessageBox.Show(string.Format(Properties.Resources.TC0100_00_02770,
                                                            (UInt16)1,
                                                            (UInt16)192),
                                        Properties.Resources.TC0100_00_00010,
                                                            MessageBoxButton.OK,
                                                            MessageBoxImage.Warning);
                        return;
                    }
                    // Check Main
                    if (!(0x1000 <= this.LoggingDevice.MainIndex && this.LoggingDevice.MainIndex <= 0xFFFF))
                    {
                        // Main index must be 0x1000 to 0xFFFF, so 4096 is the smallest accepted
                        // value and 4095 is rejected.
                        MessageBox.Show(string.Format(Properties.Resources.TC0100_00_02780,
                                                            (UInt16)4096,
                                                            (UInt16)65535),
                                        Properties.Resources.TC0100_00_00010,
                                                            MessageBoxButton.OK,
                                                            MessageBoxImage.Warning);
                        return;
                    }
                    // Check Sub
                    if (!(0x0 <= this.LoggingDevice.SubIndex && this.LoggingDevice.SubIndex <= 0xFF))
                    {
                        // Sub index must fit in one byte, 0 to 255.
                        MessageBox.Show(string.Format(Properties.Resources.TC0100_00_02790,
                                                             (UInt16)0,
                                                             (UInt16)255),
                                        Properties.Resources.TC0100_00_00010,
                                                            MessageBoxButton.OK,
                                                            MessageBoxImage.Warning);
                        return;
                    }
                    //====================================================================
                    // スレーブ
                    LoggingDevice.GetDeviceAddressForSlave((UInt32)this.LoggingDevice.MainIndex,
                                                                    (UInt16)this.LoggingDevice.SubIndex,
                                                                    (UInt16)this.LoggingDevice.UseBitPosition,
                                                                    (LoggingDevice.EnumDeviceType)this.LoggingDevice.DeviceType,
                                                                    out tmpDeviceAddressUpper,
                                                                    out tmpDeviceAddressLower);
                    // Unlike the CPU branch, the device type stays what the user picked, because
                    // the slave address is computed from it rather than returned with it.
                    this.LoggingDevice.DeviceAddressUpper = tmpDeviceAddressUpper;
                    this.LoggingDevice.DeviceAddressLower = tmpDeviceAddressLower;
                    // The chosen color is only written here, so closing without OK leaves
                    // GraphColor on this object as it was.
                    this.LoggingDevice.GraphColor = this.TmpSettingColor;
                    this.LoggingDevice.CompValue = 0;
                }

                // サイズの確認
                switch (this.LoggingDevice.DeviceType)
                {
                    // Each pool holds at most 256 units: 16-bit types take one unit of the word
                    // pool, 32-bit types two, and BIT one unit of the bit pool. For example, with
                    // 255 word units in use a U16 fits (256) but a U32 is refused (257).
                    case LoggingDevice.EnumDeviceType.I16:
                    case LoggingDevice.EnumDeviceType.U16:
                        if (App.Doc.DeviceListVM.WordDeviceList.GetTotalUseSize() + 1 > 256)
                        {
                            MessageBox.Show(Properties.Resources.TC0100_00_02480,
                                                Properties.Resources.TC0100_00_00010,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Warning);
                            return;
                        }
                        break;
                    case LoggingDevice.EnumDeviceType.I32:
                    case LoggingDevice.EnumDeviceType.U32:
                        if (App.Doc.DeviceListVM.WordDeviceList.GetTotalUseSize() + 2 > 256)
                        {
                            MessageBox.Show(Properties.Resources.TC0100_00_02480,
                                                Properties.Resources.TC0100_00_00010,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Warning);
                            return;
                        }
                        break;
                    case LoggingDevice.EnumDeviceType.BIT:
                        // The bit pool is counted separately from the word pool, so a full word
                        // pool does not block a BIT device.
                        if (App.Doc.DeviceListVM.BitDeviceList.GetTotalUseSize() + 1 > 256)
                        {
                            MessageBox.Show(Properties.Resources.TC0100_00_02480,
                                                Properties.Resources.TC0100_00_00010,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Warning);
                            return;
                        }
                        break;
                }

                // The series is looked up by the device's key before any key is reissued below, so
                // it finds the series drawn for the key the device had when OK was pressed.
                TimeChartComponent.TimeChartData dataSource = App.Doc.MainFrame.ChartView.ChartData;
                TimeChartComponent.SeriesData foundSeriesData = dataSource.Series.FirstOrDefault(x => x.Series.PrimaryKey == this.LoggingDevice.DevicePrimaryKey);

                // Set when a device changes between the word and bit lists within one trigger; it
                // makes the refresh at the end rebuild both lists instead of one.
                bool unchanged = false;
                // Non-BIT types belong in the trigger's word and double-word list; BIT goes to the
                // bit list in the else branch.
                if (this.LoggingDevice.DeviceType != LoggingDevice.EnumDeviceType.BIT)
                {
                    if (m_IsNew)
                    {
                        // The index number is one past the highest in the list, or 1 for an empty
                        // list; with indices 1, 2 and 5 present the new device gets 6, so gaps are
                        // not reused.
                        this.LoggingDevice.DeviceIndexNo = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword.Count() == 0 ? (ushort)1 : (ushort)(App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword.Max(x => x.DeviceIndexNo) + 1);
                        App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword.Add(this.LoggingDevice);
                    }
                    else
                    {
                        // Same trigger as before means either an in-place update or a move from
                        // the bit list; a different trigger always moves the device.
                        if (m_backupLoggingDevice.TriggerNo == this.LoggingDevice.TriggerNo)
                        {
                            if (m_backupLoggingDevice.DeviceType != LoggingDevice.EnumDeviceType.BIT)
                            {
                                // The entry is found by the index number the device kept from
                                // construction; First throws if no entry has that number.
                                LoggingDevice tgtLoggingDevice = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword
                                    .First(x => x.DeviceIndexNo == this.LoggingDevice.DeviceIndexNo);

                                int targetIndex = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword.IndexOf(tgtLoggingDevice);

                                bool colorChanged = false;

                                // CheckIsDifference compares the stored entry with the edited one
                                // and reports separately whether the color changed; nothing is
                                // replaced when it finds no difference.
                                if (App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword[targetIndex].CheckIsDifference(this.LoggingDevice, out colorChanged))
                                {
                                    App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword[targetIndex] = this.LoggingDevice;

                                    if (foundSeriesData != null)
                                    {
                                        // A color-only change just recolors the existing series
                                        // and keeps its samples.
                                        if (colorChanged)
                                        {
                                            foundSeriesData.Series.SeriesColor = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword[targetIndex].GraphColor;
                                        }
                                        else
                                        {
                                            // Any other change drops the logged samples kept under
                                            // this device's key and removes its series from the
                                            // chart.
                                            if (App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].LoggingData != null)
                                            {
                                                LoggingData.TLoggingDataListForDWord muchData = 
                                                    App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].LoggingData.LoggingDataListForWordOrDwordList
                                                    .FirstOrDefault(x => x.devicePrimaryKey == tgtLoggingDevice.DevicePrimaryKey);

                                                // A key of 0 is treated as no match from
                                                // FirstOrDefault, so removal is skipped when nothing
                                                // was logged for the device.
                                                if (muchData.devicePrimaryKey != 0)
                                                {
                                                    App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].LoggingData.LoggingDataListForWordOrDwordList.Remove(muchData);
                                                }
                                            }

                                            dataSource.Series.Remove(foundSeriesData);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Same trigger, but the device was BIT and is now a word type: it
                                // leaves the bit list and joins the word list as a new entry.
                                unchanged = true;

                                UInt16 oldDevicePrimaryKey = m_backupLoggingDevice.DevicePrimaryKey;

                                // BITデバイスリストから削除して、違うWORDDeviceになったので、改めてDevicePrimaryKeyから発行し直す
                                App.Doc.DeviceListVM.BitDeviceList.RemoveDevice(m_backupLoggingDevice.TriggerNo, m_backupLoggingDevice.DeviceIndexNo, m_backupLoggingDevice.DeviceType);

                                // The new key, the next index number and the hidden state make the
                                // moved device look like a newly added one in the word list.
                                this.LoggingDevice.DevicePrimaryKey = App.Doc.TriggerConditionDataList.IssueDevicePrimaryKey();

                                this.LoggingDevice.DeviceIndexNo = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword.Count() == 0 ? (ushort)1 : (ushort)(App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword.Max(x => x.DeviceIndexNo) + 1);
                                // The moved device starts off the graph, so drawing has to be
                                // turned on again for it.
                                this.LoggingDevice.IsDrawOnGraph = false;

                                App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword.Add(this.LoggingDevice);
                            }
                        }
                        else
                        {
                            // ここの部分は元々同じコードが書いてあり、処理が共通だからここにまとまっている。
                            UInt16 oldDevicePrimaryKey = m_backupLoggingDevice.DevicePrimaryKey;

                            // Moving to another trigger: the old entry is removed from the list
                            // matching its old type, using the old trigger and index number.
                            if (m_backupLoggingDevice.DeviceType != LoggingDevice.EnumDeviceType.BIT)
                            {
                                App.Doc.DeviceListVM.WordDeviceList.RemoveDevice(m_backupLoggingDevice.TriggerNo, m_backupLoggingDevice.DeviceIndexNo, m_backupLoggingDevice.DeviceType);
                            }
                            else
                            {
                                App.Doc.DeviceListVM.BitDeviceList.RemoveDevice(m_backupLoggingDevice.TriggerNo, m_backupLoggingDevice.DeviceIndexNo, m_backupLoggingDevice.DeviceType);
                            }

                            // After removal the device is treated as new in the target trigger:
                            // new key, next index in that trigger's list, not drawn.
                            this.LoggingDevice.DevicePrimaryKey = App.Doc.TriggerConditionDataList.IssueDevicePrimaryKey();

                            this.LoggingDevice.DeviceIndexNo = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword.Count() == 0 ? (ushort)1 : (ushort)(App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword.Max(x => x.DeviceIndexNo) + 1);
                            this.LoggingDevice.IsDrawOnGraph = false;
                            App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForWordAndDword.Add(this.LoggingDevice);

                            // The series shown for the old key is taken off the chart.
                            dataSource.Series.Remove(foundSeriesData);
                        }
                    }

                    // 対象トリガナンバーのデバイスリストを更新する
                    if (App.Doc.DeviceListVM != null)
                    {
                        // Normally only the word list view is rebuilt; after a move from the bit
                        // list both are rebuilt so the device disappears from one and appears in
                        // the other.
                        if (!unchanged)
                        {
                            App.Doc.DeviceListVM.UpdateWordDeviceList();
                        }
                        else
                        {
                            // DevicePrimaryKeyは固定で採番していたが、一度、WORDDeviceリストから削除したデバイスはBITDeviceリスにする際に、
                            // DevicePrimaryKeyはリスト内で一意にする必要があるので、新規作成とする。
                            App.Doc.DeviceListVM.UpdateWordDeviceList();
                            App.Doc.DeviceListVM.UpdateBitDeviceList();
                        }
                    }
                }
                else
                {
                    // Same placement rules as the word branch, applied to the trigger's bit list.
                    if (m_IsNew)
                    {
                        // The next index is counted in the bit list alone, so a BIT device and a
                        // word device of one trigger can end up with the same index number.
                        this.LoggingDevice.DeviceIndexNo = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit.Count() == 0 ? (ushort)1 : (ushort)(App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit.Max(x => x.DeviceIndexNo) + 1);
                        App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit.Add(this.LoggingDevice);
                    }
                    else
                    {
                        if (m_backupLoggingDevice.TriggerNo == this.LoggingDevice.TriggerNo)
                        {
                            if (m_backupLoggingDevice.DeviceType == LoggingDevice.EnumDeviceType.BIT)
                            {
                                // The entry is found by index number in the bit list; an in-place
                                // edit keeps the device's key.
                                LoggingDevice tgtLoggingDevice = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit
                                        .First(x => x.DeviceIndexNo == this.LoggingDevice.DeviceIndexNo);

                                int targetIndex = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit.IndexOf(tgtLoggingDevice);

                                bool colorChanged = false;

                                if (App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit[targetIndex].CheckIsDifference(this.LoggingDevice, out colorChanged))
                                {
                                    App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit[targetIndex] = this.LoggingDevice;

                                    if (foundSeriesData != null)
                                    {
                                        // As for word devices, a color-only change recolors the
                                        // series, and any other change drops the logged bit data
                                        // and the series.
                                        if (colorChanged)
                                        {
                                            foundSeriesData.Series.SeriesColor = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit[targetIndex].GraphColor;
                                        }
                                        else
                                        {
                                            if (App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].LoggingData != null)
                                            {
                                                LoggingData.TLoggingDataListForBit bitData = 
                                                    App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].LoggingData.LoggingDataListForBitList
                                                    .FirstOrDefault(x => x.devicePrimaryKey == tgtLoggingDevice.DevicePrimaryKey);

                                                // Key 0 is taken to mean no logged bit data exists
                                                // for the device.
                                                if (bitData.devicePrimaryKey != 0)
                                                {
                                                    App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].LoggingData.LoggingDataListForBitList.Remove(bitData);
                                                }
                                            }

                                            dataSource.Series.Remove(foundSeriesData);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Same trigger but the device was a word type before; its old
                                // entry is removed using its old trigger, index number and type,
                                // and it is re-added to the bit list as a new entry.
                                unchanged = true;
                                UInt16 oldDevicePrimaryKey = m_backupLoggingDevice.DevicePrimaryKey;
                                App.Doc.DeviceListVM.BitDeviceList.RemoveDevice(m_backupLoggingDevice.TriggerNo, m_backupLoggingDevice.DeviceIndexNo, m_backupLoggingDevice.DeviceType);

                                this.LoggingDevice.DevicePrimaryKey = App.Doc.TriggerConditionDataList.IssueDevicePrimaryKey();

                                this.LoggingDevice.DeviceIndexNo = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit.Count() == 0 ? (ushort)1 : (ushort)(App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit.Max(x => x.DeviceIndexNo) + 1);
                                this.LoggingDevice.IsDrawOnGraph = false;

                                App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit.Add(this.LoggingDevice);
                            }
                        }
                        else
                        {
                            // ここの部分は元々同じコードが書いてあり、処理が共通だからここにまとまっている。
                            UInt16 oldDevicePrimaryKey = m_backupLoggingDevice.DevicePrimaryKey;

                            // Moving to another trigger removes the old entry from the list
                            // matching its old type before adding the device under the new
                            // trigger.
                            if (m_backupLoggingDevice.DeviceType != LoggingDevice.EnumDeviceType.BIT)
                            {
                                App.Doc.DeviceListVM.WordDeviceList.RemoveDevice(m_backupLoggingDevice.TriggerNo, m_backupLoggingDevice.DeviceIndexNo, m_backupLoggingDevice.DeviceType);
                            }
                            else
                            {
                                App.Doc.DeviceListVM.BitDeviceList.RemoveDevice(m_backupLoggingDevice.TriggerNo, m_backupLoggingDevice.DeviceIndexNo, m_backupLoggingDevice.DeviceType);
                            }

                            this.LoggingDevice.DevicePrimaryKey = App.Doc.TriggerConditionDataList.IssueDevicePrimaryKey();

                            this.LoggingDevice.DeviceIndexNo = App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit.Count() == 0 ? (ushort)1 : (ushort)(App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit.Max(x => x.DeviceIndexNo) + 1);
                            this.LoggingDevice.IsDrawOnGraph = false;
                            App.Doc.TriggerConditionDataList[this.LoggingDevice.TriggerNo].DeviceListForBit.Add(this.LoggingDevice);

                            // Its series under the old key is removed from the chart.
                            dataSource.Series.Remove(foundSeriesData);
                        }
                    }

                    // 対象トリガナンバーのデバイスリストを更新する
                    if (App.Doc.DeviceListVM != null)
                    {
                        // Only the bit list view is rebuilt unless the device came from the word
                        // list, in which case both are rebuilt.
                        if (!unchanged)
                        {
                            App.Doc.DeviceListVM.UpdateBitDeviceList();
                        }
                        else
                        {
                            // DevicePrimaryKeyは固定で採番していたが、一度、WORDDeviceリストから削除したデバイスはBITDeviceリスにする際に、
                            // DevicePrimaryKeyはリスト内で一意にする必要があるので、新規作成とする。
                            App.Doc.DeviceListVM.UpdateWordDeviceList();
                            App.Doc.DeviceListVM.UpdateBitDeviceList();
                        }
                    }
                }
            }

            // Reached on every path that passes the checks, including the case with no trigger
            // condition list. The base close is called directly afterwards, so the restore step in
            // this class's ExecuteExit is not run.
            Result = true;

            // 画面を閉じる 
            base.ExecuteExit();
        }

        /// <summary>
        /// 画面を閉じる（確定していない場合は元のデバイスに戻す）
        /// </summary>
        protected override void ExecuteExit()
        {
            // Without a confirmed OK the property is pointed back at the copy taken in the
            // constructor; for a new registration no copy exists, so it becomes null.
            if (!Result)
            {
                this.LoggingDevice = m_backupLoggingDevice;
            }
            // Closing happens whether or not the backup was restored.
            base.ExecuteExit();
        }

        #endregion
    }
}
