/*
 * Drives the status monitor window. At start it reads the unit type and a 198-word axis allocation
 * block from the controller, builds the list of EC and MC axes, and then polls the controller
 * every 500 ms on a BackgroundWorker. Each poll registers a batch of monitor devices with
 * MewtocolManager, runs one monitor exchange and reads the values back by registration index. It
 * then updates the unit name, the versions, the FROM write count and each axis row. The axis list
 * is shared with App.Doc; VisibleAxes selects which axes are polled; a failed check closes
 * communication and the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using CMIntegrator.Common;
using static CMIntegrator.Common.WrapMewtocolDLL;
using CMIntegrator.Models;
using CMIntegrator.Properties;
using CMIntegrator.Views;
using Livet.Commands;
using Infragistics.Windows.DataPresenter;
using System.Windows.Controls;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// ステータスモニタのViewModel
    /// </summary>
    public class StatusMonitorWindowViewModel : AxisViewModelBase
    {
        /// <summary>
        /// Static reference to the instance constructed last; each new construction overwrites it.
        /// </summary>
        private static StatusMonitorWindowViewModel m_ViewModel;
        #region メンバ変数

        /// <summary>
        /// 軸リスト
        /// </summary>
        private AxisStatusList m_axislist = new AxisStatusList();

        /// <summary>
        /// バックグラウンドワーカー
        /// </summary>
        private BackgroundWorker m_worker = new BackgroundWorker() { WorkerSupportsCancellation = true };

        /// <summary>
        /// イベント - 終了
        /// </summary>
        private AutoResetEvent m_evComplete = new AutoResetEvent(false);

        /// <summary>
        /// RND用
        /// </summary>
        private Random m_random = new Random(DateTime.Now.Millisecond);

        /// <summary>
        /// ユニット名称
        /// </summary>
        private string m_unitName = "--------";

        /// <summary>
        /// FROM書込み回数
        /// </summary>
        private uint m_fromWriteCount;

        /// <summary>
        /// ファームウェアバージョン
        /// </summary>
        private string m_firmwareVersion = "--------";

        /// <summary>
        /// ハードウェアバージョン
        /// </summary>
        private string m_hardwareVersion = "--------";

        /// <summary>
        /// Backing field for HelpCommand, created on the first get.
        /// </summary>
        private Livet.Commands.ViewModelCommand m_cmdHelp;

        private short[] m_bufUnit = new short[65535];

        #region モニタデータ番号
        /// <summary>
        /// Bit layout of the amplifier status word read at offset AMP_STATUS_DISPLAY of each EC
        /// axis area; getMonitorData casts that word to this type and tests only ServoReady.
        /// </summary>
        [Flags]
        private enum AmpStatusDisplay : ushort
        {
            Non = 0,
            InPosition = 1,                     //   bit0,  完了幅内
            Reserve1 = 2,                       //   bit1,  予備1
            OrigineReturnCompletion = 4,        //   bit2,  原点復帰完了
            TorqueLimitContactDetection = 8,    //   bit3,  トルクリミット接触検出
            WarningOccurrence = 16,             //   bit4,  警報発生
            AlarmOccurrence = 32,               //   bit5,  従局内アラーム発生
            ServoReady = 64,                    //   bit6,  サーボレディ
            ServoActive = 128,                  //   bit7,  サーボアクティブ
        }

        /// <summary>
        /// Bit layout of an external input terminal monitor word, one flag per bit from bit0 to
        /// bit7; the values are powers of two so flags can be combined and tested with a mask.
        /// </summary>
        [Flags]
        private enum ExternalInputTerminalMonitor : ushort
        {
            Non = 0,
            ConnectionStateConnect = 1,         //   bit0,  接続状態(接続：1）
            ServoLockStateLock = 2,             //   bit1,  サーボロック状態（ロック：１）
            StateRunning = 4,                   //   bit2,  状態（動作中：１）
            OriginReturnCompletion = 8,         //   bit3,  原点復帰完了(原点復帰完了:1）
            CompletionWidthInRange = 16,        //   bit4,  完了幅内
            OriginNeighbourhoodNeighbour = 32,  //   bit5,  原点近傍（近傍:1）
            LimitPlusOn = 64,                   //   bit6,  リミット+(ON:1)
            LimitMinusOn = 128,                 //   bit7,  リミット-(ON:1)
        }

        /// <summary>
        /// Word addresses for monitor device registration. REVISION_NUMBER, STATION_ADDRESS,
        /// AMP_STATUS_DISPLAY and AXISTYPE are added to the start of an axis area. KISYU_INFO,
        /// FIRMWARE_VERSION, HARDWARE_VERSION, FROM_WRITE_COUNT, CONNECTION_STATUS, BUSY_INFO,
        /// ORIGIN_NEIGHBORHOOD, LIMIT_PLUS and SERVO_LOCK are used directly as addresses.
        /// </summary>
        private struct TSTATUSMONITOR_ADRESS
        {
            public const int MEMORY_SIZE = 25152;

            /// <summary>
            /// Start of the per-axis areas. Table number n (1-based) begins at MONITOR_AREA_INITIAL
            /// + AXIS_WORD_COUNT * (n - 1); for table number 5 that is 9792 + 32 * 4 = 9920.
            /// </summary>
            public const int MONITOR_AREA_INITIAL = 9792;
            /// <summary>
            /// Words in each axis area; 96 table entries span 96 * 32 = 3072 words.
            /// </summary>
            public const int AXIS_WORD_COUNT = 32;

            /// <summary>
            /// リビジョン番号
            /// </summary>
            public const int REVISION_NUMBER = 4;

            /// <summary>
            /// 局番
            /// </summary>
            public const int STATION_ADDRESS = 8;

            /// <summary>
            /// アンプ状態表示
            /// </summary>
            public const int AMP_STATUS_DISPLAY = 10;

            /// <summary>
            /// 外部入力端子モニタ
            /// </summary>
            public const int EXTERNAL_INPUT = 11;

            /// <summary>
            /// 機種情報
            /// </summary>
            public const int KISYU_INFO = 1;

            /// <summary>
            /// FROM書込み回数
            /// </summary>
            public const int FROM_WRITE_COUNT = 640;

            /// <summary>
            /// ファームウェアバージョン
            /// </summary>
            public const int FIRMWARE_VERSION = 2;

            /// <summary>
            /// ハードウェアバージョン
            /// </summary>
            public const int HARDWARE_VERSION = 3;

            /// <summary>
            /// 接続状態
            /// </summary>
            public const int CONNECTION_STATUS = 134;

            /// <summary>
            /// サーボロック
            /// </summary>
            public const int SERVO_LOCK = 138;

            /// <summary>
            /// 動作中
            /// </summary>
            public const int BUSY_INFO = 144;

            /// <summary>
            /// 動作完了
            /// </summary>
            public const int ACTION_COMPLETION = 150;

            /// <summary>
            /// 完了幅内
            /// </summary>
            public const int IMPOSITION_INFO = 166;

            /// <summary>
            /// 原点近傍
            /// </summary>
            public const int ORIGIN_NEIGHBORHOOD = 162;
            /// <summary>
            /// Consecutive words registered from ORIGIN_NEIGHBORHOOD: 4 words of 16 bits give one
            /// bit to each of table numbers 1 to 64.
            /// </summary>
            public const int ORIGIN_NEIGHBORHOOD_WORD_CNT = 4;

            /// <summary>
            /// リミット+
            /// </summary>
            public const int LIMIT_PLUS = 178;

            /// <summary>
            /// リミット-
            /// </summary>
            public const int LIMIT_MINUS = 178;

            /// <summary>
            /// Words registered from LIMIT_PLUS. Each axis uses two adjacent bits (plus, then
            /// minus), so 8 words of 16 bits cover 64 axes.
            /// </summary>
            public const int LIMIT_PLUS_MINUS_WORD_CNT = 8;

            /// <summary>
            /// Offset of the axis type word inside an axis area; CreateAxisStatus reads it for all
            /// 96 table entries, and a value of 1 adds the (E) suffix to an axis name.
            /// </summary>
            public const int AXISTYPE = 19;

            /// <summary>
            /// Words registered from SERVO_LOCK, one bit per table number; 6 words give 96 bits.
            /// </summary>
            public const int SERVO_LOCK_WORD_CNT = 6;
        }
        #endregion

        #endregion

        #region コンストラクター
        /// <summary>
        /// コンストラクター
        /// </summary>
        public StatusMonitorWindowViewModel()
        {
            // Any exception during registration is swallowed, so construction never throws.
            try
            {
                m_ViewModel = this;
                // Passes the axis list to the base-class handler registration before the same list
                // instance is published to App.Doc.
                AddListerHandler(m_axislist);

                // App.Doc receives the same list instance, so rows filled by the worker are
                // visible to other code through App.Doc; Dispose sets this reference back to null.
                App.Doc.AxisStatuses = m_axislist;
                App.Doc.StatusMonitor = this;
            }
            catch (Exception) { }
        }
        #endregion

        #region 公開プロパティ

        /// <summary>
        /// 表示軸リスト
        /// </summary>
        public List<int> VisibleAxes { get; set; }

        /// <summary>
        /// ステータスモニタウィンドウのviewプロパティ
        /// </summary>
        public StatusMonitorWindow StatusMonitorView { get; set; }

        /// <summary>
        /// 軸リスト
        /// </summary>
        public AxisStatusList AxisStatuses
        {
            // The list object is only assigned at field initialisation, so callers always get the
            // same instance; only its contents change.
            get { return m_axislist; }
        }

        public Livet.Commands.ViewModelCommand HelpCommand
        {
            get
            {
                if (m_cmdHelp == null)
                {
                    // ExecuteHelp shows a message box, and CanExecuteHelp returns true, so the
                    // command is always enabled.
                    m_cmdHelp = new ViewModelCommand(ExecuteHelp, CanExecuteHelp);
                }
                return m_cmdHelp;
            }

            set
            {
                if (m_cmdHelp == value)
                {
                    return;
                }

                m_cmdHelp = value;
                RaisePropertyChanged("HelpCommand");
            }
        }
        /// <summary>
        /// ユニット名称
        /// </summary>
        public string UnitName
        {
            get { return m_unitName; }
            set
            {
                // The equality check stops PropertyChanged from being raised on every 500 ms poll
                // when the value has not changed.
                if (m_unitName == value)
                {
                    return;
                }

                m_unitName = value;
                RaisePropertyChanged("UnitName");
            }
        }

        /// <summary>
        /// FROM書込み回数
        /// </summary>
        public uint FROMWriteCount
        {
            get { return m_fromWriteCount; }
            set
            {
                if (m_fromWriteCount == value)
                {
                    return;
                }

                m_fromWriteCount = value;
                // The notification names FROMWriteCountDisp, not FROMWriteCount, because the view
                // shows the formatted string; a binding to FROMWriteCount itself is not refreshed
                // by this setter.
                RaisePropertyChanged("FROMWriteCountDisp");
            }
        }
        public string FROMWriteCountDisp 
        {
            get
            {
                if (m_fromWriteCount >= 0)
                {
                    // N0 formats with group separators and no decimals in the current culture; for
                    // example, 1234567 becomes 1,234,567 under an English culture.
                    return m_fromWriteCount.ToString("N0");
                    
                }
                else
                {
                    return "--------";
                }
            }
        }
        /// <summary>
        /// ファームウェアバージョン
        /// </summary>
        public string FirmwareVersion
        {
            get { return m_firmwareVersion; }
            set
            {
                if (m_firmwareVersion == value)
                {
                    return;
                }

                m_firmwareVersion = value;
                RaisePropertyChanged("FirmwareVersion");
            }
        }
        /// <summary>
        /// ハードウェアバージョン
        /// </summary>
        public string HardwareVersion
        {
            get { return m_hardwareVersion; }
            set
            {
                if (m_hardwareVersion == value)
                {
                    return;
                }

                m_hardwareVersion = value;
                RaisePropertyChanged("HardwareVersion");
            }
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize()
        {
            // The flag is raised before the axis list is built and lowered again if that fails.
            MainFrameViewModel.IsRunStatusMonitor = true;

            // CreateAxisStatus talks to the controller synchronously on the calling thread and
            // changes grid columns through StatusMonitorView, so that property must be assigned
            // before Initialize runs.
            if (m_worker != null && CreateAxisStatus() == true)
            {//軸リストの初期処理（軸リスト取得できなかったら、ステータスモニタを開始しない）
                //バックグラウンドワーカの設定
                m_worker.WorkerSupportsCancellation = true;
                // No RunWorkerCompleted handler is attached; DoWork signals m_evComplete itself
                // when it leaves its loop.
                m_worker.DoWork += m_worker_DoWork;

                //バックグラウンドワーカの実行
                m_worker.RunWorkerAsync(this);
            }
            else
            {
                MainFrameViewModel.IsRunStatusMonitor = false;
                // On failure the window is closed through ExecuteExit, and the worker is never
                // started.
                ExecuteExit();
            }
        }
        #endregion

        #region イベン処理

        /// <summary>
        /// ヘルプウィンドウ呼び出しコマンドが実行される場合の処理
        /// </summary>
        protected void ExecuteHelp()
        {
            try
            {
                // Shows a fixed resource text in a modal message box; any exception from showing
                // it is ignored.
                MessageBox.Show(
                        Resources.DM4002_01_00010
                        , "Control Motion Integrator"
                        , MessageBoxButton.OK
                        , MessageBoxImage.Asterisk);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// ヘルプウィンドウ呼び出しコマンドが実行できるかどうか
        /// </summary>
        protected bool CanExecuteHelp()
        {
            return true;
        }
        #endregion

        #region オーバーライド

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            // The field is copied to a local because errorClose on the worker thread can set
            // m_worker to null at the same time.
            BackgroundWorker worker = m_worker;
            if (worker != null)
            {
                worker.Dispose();
                // After cancellation is requested, the loop spins until IsBusy clears, pumping
                // Windows Forms messages while DoWork finishes its current step. DoWork checks for
                // cancellation between steps, so the wait covers at most one monitor exchange or
                // one 500 ms sleep.
                worker.CancelAsync();

                while (worker.IsBusy) System.Windows.Forms.Application.DoEvents();
            }
            m_worker = null;

            bool bWinGroup0 = true;
            // The connection is closed only when this out value is true and MewtocolManager
            // reports that it is online.
            App.Doc.CheckExistWindouGroup(0, out bWinGroup0);

            //オンラインならば通信を閉じる
            if (bWinGroup0 == true && MewtocolManager.IsMewCommOnline == true)
            {
                MewtocolManager.MewComClose();
            }

            // Detaches the shared list so App.Doc no longer refers to this window's rows.
            App.Doc.AxisStatuses = null;
            //監視通信止まっているかどうか
            if (!MewtocolManager.HasErrorToolOperationComm)
            {
                ((MainFrameViewModel)App.Doc.MainFrame.DataContext).StopDispatcherTimer();
                // This block runs only when no operation communication error was recorded.
                // checkOnline and errorClose set that error flag; when it is set, the dispatcher
                // timer and IsRunStatusMonitor are left as they are.
                MainFrameViewModel.IsRunStatusMonitor = false;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 内部メソッド
        /// <summary>
        /// 軸マトリックスの初期処理
        /// </summary>
        /// <returns>成功:true/失敗:false</returns>
        private bool CreateAxisStatus()
        {
            short[] buffer;
            int result = 0;

            short unit = 0;			//ユニットタイプ

            //ユニットタイプ
            result = MewtocolManager.MewCommMemReadOnly(1, 1, out buffer);
            // A failed read of the unit type word aborts start-up; the unit type is used below to
            // look up the maximum real and virtual axis numbers.
            if (result != 0)
            {
                return false;
            }
            // Only the first word of this read is used.
            unit = buffer[0];

            // Reads 198 words from address 1168 as 33 blocks of 6 words, each block a 96-bit axis
            // mask. Blocks 0 to 31 are labelled with CM6001_00_00010 and their number; block 32,
            // at word offset 192, is decoded after the loop. The result code is tested after the
            // monitor exchange below, before buffer is used.
            result = MewtocolManager.MewCommMemReadOnly(1168, 198, out buffer);

            // Axis type for each of the 96 table entries, filled from the monitor exchange below;
            // only the value 1 changes anything.
            short[] serv_buf = new short[96];

            // Slot number used for every device registered in this method.
            uint SLOT_NO = App.SLOT_NO;
            int Address;
            int num = 0;
            int KISYU_INFO_CNT = 0;

            TMEWCOM7_MONI moni;
            moni = new TMEWCOM7_MONI();

            // Room for 128 device entries; 96 are registered below.
            moni.dev2 = new TDEV27[128];

            KISYU_INFO_CNT = 0;
            for (int i = 0; i < 96; i++)
            {//監視対象デバイス登録
                // Axis type word of table entry i + 1; for example, i = 2 gives 9792 + 19 + 32 * 2
                // = 9875.
                Address = TSTATUSMONITOR_ADRESS.MONITOR_AREA_INITIAL + TSTATUSMONITOR_ADRESS.AXISTYPE + TSTATUSMONITOR_ADRESS.AXIS_WORD_COUNT * i;
                MewtocolManager.setMoniDevice(SLOT_NO, KISYU_INFO_CNT++, Address, 2, ref moni, ref num);
            }
            //登録デバイス数
            moni.i_size = num;

            // One exchange fetches all registered devices. getMoniData then returns values by
            // registration index, so the read loop restarts KISYU_INFO_CNT at 0 and steps it in
            // the same order.
            MewtocolManager.RecGoMonitorData(ref moni);
            if (result != 0)
            {
                return false;
            }
            // wPtr refers to the 198-word result read from address 1168.
            short[] wPtr = buffer;
            KISYU_INFO_CNT = 0;
            for (int i = 0; i < 96; i++)
            {
                serv_buf[i] = (short)MewtocolManager.getMoniData(KISYU_INFO_CNT++, ref moni);
            }
            short maxNo_r;
            // A unit type missing from either dictionary is unsupported: a message is shown and
            // the monitor does not start.
            if (CommonConst.UNIT_MAXAXISNO_REAL_DICTIONARY.TryGetValue(unit, out maxNo_r) == false)
            {
                this.ShowMessageBox(
                    Resources.DM1001_04_00090
                    , "Control Motion Integrator"
                    , MessageBoxImage.Exclamation);
                return false;
            }
            short maxNo_v;
            if (CommonConst.UNIT_MAXAXISNO_VIRTUAL_DICTIONARY.TryGetValue(unit, out maxNo_v) == false)
            {
                this.ShowMessageBox(
                    Resources.DM1001_04_00090
                    , "Control Motion Integrator"
                    , MessageBoxImage.Exclamation);

                return false;
            }
            if (result != 0)
            {
                return false;
            }

            // Holds one 6-word block copied out of wPtr; checkBitFlag is asked about bit j of this
            // block for j from 0 to 95.
            short[] buf = new short[6];

            for (int i = 0 ;i < 32 ;i++)
            {
                // Block i starts at word i * 6; for example, block 3 covers words 18 to 23.
                Array.Copy(wPtr, i * 6, buf, 0, 6);

                for (int j = 0; j < 96; j++)
                {
                    bool isAxis = false;
                    string CntNo = string.Format(Resources.CM6001_00_00010, i + 1);
                    string axisName = string.Empty;

                    if (CommonFunc.checkBitFlag(buf, (ushort)j))
                    {
                        AxisStatus axisstatus = new AxisStatus();
                        
                        // Bits 0 to 63 are EC axes numbered 1 to 64, and bits 64 to 95 are MC axes
                        // numbered from 101. For example, j = 70 gives No = 70 + 1 - 64 + 100 =
                        // 107, and the name shows 7.
                        if (j < 64)
                        {
                            //EC軸
                            axisstatus.No = j + 1;
                            axisName = string.Format(Resources.CM0000_00_00230, axisstatus.No);
                            // Axes above the unit's maximum real axis number are dropped, so a
                            // unit type with a smaller maximum lists fewer EC axes even when their
                            // bits are set.
                            if (axisstatus.No <= maxNo_r) isAxis = true;
                        }
                        else
                        {
                            //MC軸
                            axisstatus.No = j + 1 - 64 + 100;
                            axisName = string.Format(Resources.CM6003_00_00090, axisstatus.No - 100);
                            if (axisstatus.No <= maxNo_v + 100) isAxis = true;
                        }
                        // Names from this loop carry the block label in brackets and never get the
                        // (E) suffix.
                        axisstatus.Name = axisName + "[" + CntNo + "]";

                        if (isAxis) m_axislist.Add(axisstatus);
                    }
                }
            }
            // Block 32 (words 192 to 197) is decoded in the same way, but without a bracket label,
            // and a name gets (E) when the axis type word for that bit is 1.
            Array.Copy(wPtr, 32 * 6, buf, 0, 6);

            for (int i = 0; i < 96; i++)
            {
                bool isAxis = false;

                if (CommonFunc.checkBitFlag(buf, (ushort)i))
                {
                    AxisStatus axisstatus = new AxisStatus();
                    if (i < 64)
                    {
                        //EC軸
                        axisstatus.No = i + 1;
                        // serv_buf is indexed by the bit number, so bit i matches table entry i +
                        // 1 registered earlier.
                        if (serv_buf[i] == 1)
                        {
                            axisstatus.Name = string.Format(Resources.CM0000_00_00230, axisstatus.No) + "(E)";
                        }
                        else
                        {
                            axisstatus.Name = string.Format(Resources.CM0000_00_00230, axisstatus.No);
                        }
                        if (axisstatus.No <= maxNo_r) isAxis = true;
                    }
                    else
                    {
                        //MC軸
                        axisstatus.No = i + 1 - 64 + 100;
                        if (serv_buf[i] == 1)
                        {
                            axisstatus.Name = string.Format(Resources.CM6003_00_00090, axisstatus.No - 100) + "(E)";
                        }
                        else
                        {
                            axisstatus.Name = string.Format(Resources.CM6003_00_00090, axisstatus.No - 100);
                        }
                        if (axisstatus.No <= maxNo_v + 100) isAxis = true;
                    }

                    if (isAxis) m_axislist.Add(axisstatus);
                }
            }

            // With no axes, one default row is added so the grid has a row, and the axis columns
            // are hidden; the method still returns true, so monitoring starts.
            if (m_axislist.Count() <= 0)
            {
                AxisStatus axisstatus = new AxisStatus();
                m_axislist.Add(axisstatus);
                ChangeAxisCellVisibility(false);
            }
            else
            {
                ChangeAxisCellVisibility(true);
            }
            return true;

        }

        /// <summary>    
        /// 指定した列の表示状態を変更
        /// </summary>    
        /// <param name="p_isVisibleAxis">表示状態（true：表示,false：非表示）</param>        

        private void ChangeAxisCellVisibility(bool p_isVisibleAxis)
        {
            // NaN lets the grid size the columns itself, and 0 collapses them.
            double width = Double.NaN;
            bool boolEnabled = true;

            if (p_isVisibleAxis == false)
            {
                width = 0;
                // Field 0 is unpinned when hidden and pinned to the near edge when shown.
                StatusMonitorView.xamGrid.FieldLayouts[0].Fields[0].FixedLocation = FixedFieldLocation.Scrollable;
                boolEnabled = false;
            }
            else
            {
                StatusMonitorView.xamGrid.FieldLayouts[0].Fields[0].FixedLocation = FixedFieldLocation.FixedToNearEdge;
            }

            // Applies to the first eight fields of the first layout. With width 0, the cell width,
            // minimum and maximum are all 0 and the fields are disabled.
            for (int i = 0; i < 8; i++)
            {
                StatusMonitorView.xamGrid.FieldLayouts[0].Fields[i].Settings.CellWidth = width;
                StatusMonitorView.xamGrid.FieldLayouts[0].Fields[i].Settings.CellMaxWidth = width;
                StatusMonitorView.xamGrid.FieldLayouts[0].Fields[i].Settings.CellMinWidth = width;
                StatusMonitorView.xamGrid.FieldLayouts[0].Fields[i].IsEnabled = boolEnabled;
            }
        }

        #endregion

        #region スレッド関連

        /// <summary>
        /// バックグラウンドワーカーの処理
        /// </summary>
        private void m_worker_DoWork(object sender, DoWorkEventArgs e)
        {
            //ステータスモニタダイアログの言語コードを設定
            CommonFunc.SetLanguage(App.Reg_Language);

            // Polls about every 500 ms plus the time of each exchange. Cancellation is checked
            // between steps, so Dispose waits for at most one step; a failed online check or data
            // read closes the window through errorClose and ends the loop.
            while (true)
            {
                if (m_worker.CancellationPending == true)
                {//処理ループ脱け出し
                    break;
                }

                if (checkOnline() == false)
                {
                    // errorClose disposes the worker and sets m_worker to null, so the loop breaks
                    // right away without reading m_worker again.
                    errorClose();
                    break;
                }

                if (m_worker.CancellationPending == true)
                {
                    break;
                }

                if (getMonitorData() == false)
                {
                    errorClose();
                    break;
                }

                if (m_worker.CancellationPending == true)
                {
                    break;
                }

                Thread.Sleep(500);
            }

            // 処理終了通知
            m_evComplete.Set();
        }

        /// <summary>
        /// オンライン状態確認
        /// </summary>
        private bool checkOnline()
        {
            try
            {
                // A false status read marks tool operation communication as failed; Dispose then
                // skips stopping the dispatcher timer.
                if (MewtocolManager.MewStatusRead() == false)
                {
                    MewtocolManager.HasErrorToolOperationComm = true;
                    return false;
                }
            }
            catch (Exception exc)
            {
                // Exceptions are reported through ProcException and treated as offline.
                CommonFunc.ProcException(exc, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on the worker thread: releases the worker, closes communication, records the error
        /// and executes ExitCommand; any exception is reported and not rethrown.
        /// </summary>
        private void errorClose()
        {
            try
            {
                if (m_worker != null)
                {
                    m_worker.Dispose();
                    m_worker = null;
                }
                
                //通常の操作通信切断
                MewtocolManager.MewComClose();

                MewtocolManager.HasErrorToolOperationComm = true;
                // ExitCommand is executed from the worker thread, not the UI thread.
                ExitCommand.Execute();
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }

        /// <summary>
        /// モニタ情報取得
        /// </summary>
        private bool getMonitorData()
        {
            // Counts the devices registered through the ref argument of setMoniDevice; the total
            // becomes moni.i_size.
            int num = 0;
            short[] unitStatus = new short[6];
            short[] servowready = new short[6];
            short[] connect = new short[4];
            short[] busy_info = new short[6];
            short[] origon = new short[4];
            short[] limit = new short[8];
            short[] lock_on = new short[8];

            try
            {
                //VisibleAxesまたは軸リストがnullの場合、処理は行わない。
                if (this.VisibleAxes != null && m_axislist != null)
                {
                    // Nothing is polled until VisibleAxes is assigned; until then the method
                    // returns true and DoWork keeps looping.
                    uint SLOT_NO = App.SLOT_NO;

                    int Address;

                    //メモリ読み出し		
                    TMEWCOM7_MONI moni = new TMEWCOM7_MONI();

                    // Registration index. The read section resets it to 0 and must take the
                    // devices in exactly the order they are registered here.
                    int MONITOR_CNT = 0;

                    //監視デバイス
                    moni.dev2 = new TDEV27[2304];

                    // Fixed header devices come first: model code, firmware version, hardware
                    // version, then the FROM write count, which is registered with 4 instead of 2
                    // and read back as a uint.
                    Address = TSTATUSMONITOR_ADRESS.KISYU_INFO;                 //機種情報
                    MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address, 2, ref moni, ref num);

                    Address = TSTATUSMONITOR_ADRESS.FIRMWARE_VERSION;           //ファームウェアバージョン
                    MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address, 2, ref moni, ref num);

                    Address = TSTATUSMONITOR_ADRESS.HARDWARE_VERSION;           //ハードウェアバージョン
                    MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address, 2, ref moni, ref num);

                    Address = TSTATUSMONITOR_ADRESS.FROM_WRITE_COUNT;           //FROM書込み回数
                    MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address, 4, ref moni, ref num);

                    //  16bit*6
                    Address = 186;                                              //内部異常
                    // Words 186 to 191, read back into unitStatus; a set bit for an axis gives it
                    // Error status.
                    for (int i = 0; i < 6; i++)
                    {
                        MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address + i, 2, ref moni, ref num);
                    }

                    // 16bit*6
                    Address = 192;                                              //警報発生
                    // Words 192 to 197, read back into servowready; a set bit gives Warning status
                    // unless Error already applies.
                    for (int i = 0; i < 6; i++)
                    {
                        MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address + i, 2, ref moni, ref num);
                    }
                    // 16bit*4
                    Address = TSTATUSMONITOR_ADRESS.CONNECTION_STATUS;          //接続状態
                    // Words 134 to 137, one connection bit per table number 1 to 64.
                    for (int i = 0; i < 4; i++)
                    {
                        MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address + i, 2, ref moni, ref num);
                    }

                    Address = TSTATUSMONITOR_ADRESS.BUSY_INFO;                  //動作中
                    // Words 144 to 149, one busy bit per table number 1 to 96.
                    for (int i = 0; i < 6; i++)
                    {
                        MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address + i, 2, ref moni, ref num);
                    }

                    Address = TSTATUSMONITOR_ADRESS.ORIGIN_NEIGHBORHOOD;        //原点近傍
                    // Words 162 to 165, read back into origon.
                    for (int i = 0; i < TSTATUSMONITOR_ADRESS.ORIGIN_NEIGHBORHOOD_WORD_CNT; i++)
                    {
                        MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address + i, 2, ref moni, ref num);
                    }

                    Address = TSTATUSMONITOR_ADRESS.LIMIT_PLUS;                 //リミット+/-
                    // Words 178 to 185, read back into limit, two bits per axis.
                    for (int i = 0; i < TSTATUSMONITOR_ADRESS.LIMIT_PLUS_MINUS_WORD_CNT; i++)
                    {
                        MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address + i, 2, ref moni, ref num);
                    }

                    Address = TSTATUSMONITOR_ADRESS.SERVO_LOCK;                 //サーボロック
                    // Words 138 to 143, read back into lock_on. This ends the 44 fixed devices.
                    for (int i = 0; i < TSTATUSMONITOR_ADRESS.SERVO_LOCK_WORD_CNT; i++)
                    {
                        MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address + i, 2, ref moni, ref num);
                    }

                    //各軸割り付けデバイス登録
                    int tbl_No;
                    int staO;

                    // Only visible EC axes add devices, three each (revision, station, amp
                    // status), in list order; MC axes and hidden axes add none. With five visible
                    // EC axes that makes 44 + 15 = 59 devices.
                    foreach (AxisStatus axisstatus in m_axislist)
                    {
                        if (VisibleAxes.Contains(axisstatus.No))							//軸番号
                        {
                            if (axisstatus.No <= 64)
                            {
                                tbl_No = (int)axisstatus.No;
                                axisstatus.IsVirtualAxis = false;
                            }
                            else
                            {
                                // MC axis numbers 101 to 132 map to table numbers 65 to 96; for
                                // example, No 107 gives 107 - 100 + 64 = 71.
                                tbl_No = (int)(axisstatus.No - 100 + 64);
                                axisstatus.IsVirtualAxis = true;
                            }

                            // For EC axis No 5, staO = 9792 + 32 * 4 = 9920, so revision, station
                            // and amp status come from words 9924, 9928 and 9930.
                            staO = TSTATUSMONITOR_ADRESS.MONITOR_AREA_INITIAL + TSTATUSMONITOR_ADRESS.AXIS_WORD_COUNT * (tbl_No - 1);
                            if (!axisstatus.IsVirtualAxis)
                            {
                                //リビジョン
                                Address = staO + TSTATUSMONITOR_ADRESS.REVISION_NUMBER;
                                MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address, 4, ref moni, ref num);
                                //局番号
                                Address = staO + TSTATUSMONITOR_ADRESS.STATION_ADDRESS;
                                MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address, 2, ref moni, ref num);
                                //アンプ状態表示
                                Address = staO + TSTATUSMONITOR_ADRESS.AMP_STATUS_DISPLAY;
                                MewtocolManager.setMoniDevice(SLOT_NO, MONITOR_CNT++, Address, 2, ref moni, ref num);
                            }
                        }
                    }

                    moni.i_size = num;                                   //登録デバイス数

                    // A failed exchange requests cancellation and returns false, so DoWork runs
                    // errorClose.
                    if (MewtocolManager.RecGoMonitorData(ref moni) != 0)
                    {
                        m_worker.CancelAsync();
                        return false;
                    }

                    // Returns before any property is changed once Dispose has asked the worker to
                    // stop.
                    if (m_worker.CancellationPending == true)
                    {
                        return true;
                    }

                    // モニタ情報実施
                    unitStatus = new short[6];          //内部異常情報
                    servowready = new short[6];         //警報発生情報
                    connect = new short[4];             //接続状態情報
                    busy_info = new short[6];           //動作中情報
                    origon = new short[4];              //原点近傍情報
                    limit = new short[8];               //リミット情報
                    lock_on = new short[8];             //サーボロック情報

                    if (m_axislist != null)
                    {
                        MONITOR_CNT = 0;
                        string unit = string.Empty;

                        // 機種情報
                        short value = (short)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni);

                        switch (value)
                        {
                            case CommonConst.TKISYU_CD.AFP7MC16EC:
                                unit = CommonConst.TAXIS_MODEL_NAME.AFP7MC16EC_NAME;
                                UnitName = unit;
                                break;

                            case CommonConst.TKISYU_CD.AFP7MC32EC:
                                unit = CommonConst.TAXIS_MODEL_NAME.AFP7MC32EC_NAME;
                                UnitName = unit;
                                break;

                            case CommonConst.TKISYU_CD.AFP7MC64EC:
                                unit = CommonConst.TAXIS_MODEL_NAME.AFP7MC64EC_NAME;
                                UnitName = unit;
                                break;

                            default:
                                unit = "--------";
                                UnitName = unit;
                                break;
                        }

                        string versionTmp;

                        // Four upper-case hex digits with a dot after the second; for example,
                        // 0x0123 becomes 0123 and then 01.23.
                        versionTmp = ((ushort)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni)).ToString("X4");     //ファームウェアバージョン
                        versionTmp = versionTmp.Insert(2, ".");
                        FirmwareVersion = versionTmp;

                        versionTmp = ((ushort)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni)).ToString("X4");     //ハードウェアバージョン
                        versionTmp = versionTmp.Insert(2, ".");
                        HardwareVersion = versionTmp;

                        FROMWriteCount = (uint)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni);    //FROM書込み回数

                        // Values are read in the same order and counts as registered: 6, 6, 4, 6,
                        // 4, 8 and 6 words.
                        for (int i = 0; i < 6; i++)
                        {
                            unitStatus[i] = (short)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni);
                        }

                        for (int i = 0; i < 6; i++)
                        {
                            servowready[i] = (short)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni);
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            connect[i] = (short)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni);
                        }
                        for (int i = 0; i < 6; i++)
                        {
                            busy_info[i] = (short)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni);
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            origon[i] = (short)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni);
                        }
                        for (int i = 0; i < 8; i++)
                        {
                            limit[i] = (short)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni);
                        }
                        for (int i = 0; i < 6; i++)//サーボロック情報
                        {
                            lock_on[i] = (short)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni);
                        }

                        // Every axis is visited, visible or not, but per-axis values are read only
                        // for visible EC axes. VisibleAxes must therefore hold the same numbers as
                        // in the registration pass, or later values shift onto the wrong axis.
                        foreach (AxisStatus axisstatus in m_axislist)
                        {
                            tbl_No = 0;
                            if (axisstatus.No <= 64)
                            {
                                tbl_No = axisstatus.No;
                                axisstatus.IsVirtualAxis = false;
                            }
                            else
                            {
                                tbl_No = axisstatus.No - 100 + 64;
                                axisstatus.IsVirtualAxis = true;
                            }

                            if (this.VisibleAxes.Contains(axisstatus.No))
                            {
                                if (!axisstatus.IsVirtualAxis)
                                {
                                    // The revision is shown in hex without padding.
                                    axisstatus.Revision = ((int)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni)).ToString("X");
                                    short stationTmp = (short)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni);
                                    // Goes through a hex string so the word is read as unsigned:
                                    // 0x001A gives 1a and then 26, and -1 gives ffff and then
                                    // 65535.
                                    axisstatus.StationAddress = ushort.Parse(Convert.ToString(stationTmp, 16), NumberStyles.HexNumber).ToString();
                                    AmpStatusDisplay ampstatus = (AmpStatusDisplay)((ushort)MewtocolManager.getMoniData(MONITOR_CNT++, ref moni));
                                    // ServoReady is bit6 (value 64); when it is set the resource
                                    // text is shown, otherwise OFF.
                                    if ((ampstatus & AmpStatusDisplay.ServoReady) == AmpStatusDisplay.ServoReady)
                                    {
                                        axisstatus.Servoready = Resources.CM4002_00_00100;
                                    }
                                    else
                                    {
                                        axisstatus.Servoready = "OFF";
                                    }

                                    // One bit per table number across 4 words; for example, table
                                    // number 20 gives word 19 / 16 = 1 and bit 19 % 16 = 3, mask
                                    // 8.
                                    int z1 = (tbl_No - 1) / 16;
                                    int W = (tbl_No - 1) % 16;
                                    short W2 = (short)(1 << W);
                                    if ((origon[z1] & W2) != 0)
                                    {
                                        // When LogicOriginproximity is 0, the text is shown while
                                        // the bit is set; any other value inverts the display.
                                        if (axisstatus.LogicOriginproximity == 0)
                                        {
                                            axisstatus.Originproximity = Resources.CM4002_00_00060;
                                        }
                                        else
                                        {
                                            axisstatus.Originproximity = "OFF";
                                        }
                                    }
                                    else
                                    {
                                        if (axisstatus.LogicOriginproximity == 0)
                                        {
                                            axisstatus.Originproximity = "OFF";
                                        }
                                        else
                                        {
                                            axisstatus.Originproximity = Resources.CM4002_00_00060;
                                        }
                                    }

                                    // Two bits per axis across 8 words; for example, table number
                                    // 20 gives word 19 / 8 = 2, with plus at bit 6 and minus at
                                    // bit 7.
                                    int z12 = (tbl_No - 1) / 8;
                                    int w12_1 = (tbl_No - 1) % 8 * 2;
                                    int w12_2 = (tbl_No - 1) % 8 * 2 + 1;
                                    short wx12_1 = (short)(1 << w12_1);
                                    short wx12_2 = (short)(1 << w12_2);
                                    if (tbl_No - 1 < 64 && (limit[z12] & wx12_1) != 0)
                                    {
                                        // LogicLimitPlus inverts the display in the same way as
                                        // the origin setting, and LogicLimitMinus does the same
                                        // for the minus bit below.
                                        if (axisstatus.LogicLimitPlus == 0)
                                        {
                                            axisstatus.Limitplus = Resources.CM4002_00_00040;
                                        }
                                        else
                                        {
                                            axisstatus.Limitplus = "OFF";
                                        }
                                    }
                                    else
                                    {
                                        if (axisstatus.LogicLimitPlus == 0)
                                        {
                                            axisstatus.Limitplus = "OFF";
                                        }
                                        else
                                        {
                                            axisstatus.Limitplus = Resources.CM4002_00_00040;
                                        }
                                    }

                                    if (tbl_No - 1 < 64 && (limit[z12] & wx12_2) != 0)
                                    {
                                        if (axisstatus.LogicLimitMinus == 0)
                                        {
                                            axisstatus.Limitminus = Resources.CM4002_00_00030;
                                        }
                                        else
                                        {
                                            axisstatus.Limitminus = "OFF";
                                        }
                                    }
                                    else
                                    {
                                        if (axisstatus.LogicLimitMinus == 0)
                                        {
                                            axisstatus.Limitminus = "OFF";
                                        }
                                        else
                                        {
                                            axisstatus.Limitminus = Resources.CM4002_00_00030;
                                        }
                                    }
                                }

                                bool minFlg;
                                // Virtual (MC) axes count as connected whatever the connection
                                // bits say; those bits cover only table numbers 1 to 64.
                                if ((CommonFunc.checkBitFlag(connect, (ushort)(tbl_No - 1)) == true) && axisstatus.IsVirtualAxis == false)
                                {
                                    minFlg = true;      //接続
                                }
                                else if (axisstatus.IsVirtualAxis == true)
                                {
                                    minFlg = true;      //仮想軸は接続扱い
                                }
                                else
                                {
                                    minFlg = false;     //未接続
                                }

                                bool action_flg;
                                if (CommonFunc.checkBitFlag(busy_info, (ushort)(tbl_No - 1)) == true)
                                {
                                    action_flg = true;
                                }
                                else
                                {
                                    action_flg = false;
                                }
                                // Status priority is Error, then Warning, then NotConnected,
                                // Running and Stop.
                                if (CommonFunc.checkBitFlag(unitStatus, (ushort)(tbl_No - 1)) == true)
                                {//内部異常状態
                                    axisstatus.StatusType = CommonConst.AxisStatusTypes.Error;
                                }
                                else if (CommonFunc.checkBitFlag(servowready, (ushort)(tbl_No - 1)) == true)
                                {//警報発生状態
                                    axisstatus.StatusType = CommonConst.AxisStatusTypes.Warning;
                                }
                                else
                                {//正常状態

                                    if (minFlg == false)
                                    {//未接続
                                        axisstatus.StatusType = CommonConst.AxisStatusTypes.NotConnected;
                                    }
                                    else if(action_flg==true)
                                    {//接続：OK、動作中：OK
                                        axisstatus.StatusType = CommonConst.AxisStatusTypes.Running;
                                    }
                                    else
                                    {//接続：OK、動作中：NG
                                        axisstatus.StatusType = CommonConst.AxisStatusTypes.Stop;
                                    }

                                    // For IsEncorderAxis rows, the normal status just set is
                                    // replaced: EC axes use the servo lock bit and MC axes the
                                    // busy bit, giving Running or None even when the axis was
                                    // found not connected.
                                    if (axisstatus.IsEncorderAxis)
                                    {
                                        if (axisstatus.IsVirtualAxis == false)
                                        {//EC軸のとき
                                            if (CommonFunc.checkBitFlag(lock_on, (ushort)(tbl_No - 1)) == true)
                                            {
                                                axisstatus.StatusType = CommonConst.AxisStatusTypes.Running;
                                            }
                                            else
                                            {
                                                axisstatus.StatusType = CommonConst.AxisStatusTypes.None;
                                            }
                                        }
                                        else
                                        {//MC軸のとき
                                            if (CommonFunc.checkBitFlag(busy_info, (ushort)(tbl_No - 1)) == true)
                                            {
                                                axisstatus.StatusType = CommonConst.AxisStatusTypes.Running;
                                            }
                                            else
                                            {
                                                axisstatus.StatusType = CommonConst.AxisStatusTypes.None;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Hidden EC axes show asterisks in every text column, and every
                                // hidden axis is marked InVisible.
                                if (!axisstatus.IsVirtualAxis)
                                {
                                    axisstatus.Revision = "********";
                                    axisstatus.StationAddress = "********";
                                    axisstatus.Servoready = "********";
                                    axisstatus.Originproximity = "********";
                                    axisstatus.Limitplus = "********";
                                    axisstatus.Limitminus = "********";
                                }
                                axisstatus.StatusType = CommonConst.AxisStatusTypes.InVisible;
                            }
                        }
                    }

                    // Returning here when cancellation is pending skips the m_evComplete signal
                    // below.
                    if (m_worker.CancellationPending == true)
                    {
                        return true;
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception is reported and turned into false, which makes DoWork run
                // errorClose.
                CommonFunc.ProcException(exc, true);
                return false;
            }

            // 処理終了通知
            m_evComplete.Set();
            return true;

        }
        #endregion
    }
}
