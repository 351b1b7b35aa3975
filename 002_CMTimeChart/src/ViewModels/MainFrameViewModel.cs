/*
 * Main-window view model for a time-chart tool that logs device values from a PLC over the
 * MewtocolManager link and draws them as chart series. The constructor builds the menu, toolbar
 * and status-bar view models, and CreateMenuCommand binds each menu item's command by its
 * MenuCommand kind. A 500 ms DispatcherTimer polls the link and refreshes the logging monitor.
 * Each online action stops that timer, checks and writes PLC memory words, and moves files through
 * the receive/send helpers. It restarts the timer unless the failure was a communication error or
 * a failed open, then re-raises CanExecute on the online menu items. Uploaded or imported logging
 * data is rebuilt into 16 TriggerConditionsData slots and swapped into
 * App.Doc.TriggerConditionDataList, from which ReDrawGraphLoggingData and DrawGraphOnTimeChart
 * rebuild the chart; App.Doc, App.Doc.MainFrameVM and MewtocolManager's static flags are the
 * shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Interop;

using Livet.Commands;


using Microsoft.Win32;

using System.IO;

using CMTimeChart.Models;
using CMTimeChart.Common;
using CMTimeChart.Views;
using CMTimeChart.Properties;
using CommonFunc = CMIntegrator.Common.CommonFunc;
using MewtocolManager = CMIntegrator.Common.MewtocolManager;
using Win32API = CMIntegrator.Common.Win32API;

using TimeChartComponent;


namespace CMTimeChart.ViewModels
{
	///------<summary>
	/// MainFrameViewModel
	///------</summary>
	public class MainFrameViewModel : ViewModelBase
	{
		/// <summary>
		/// Menu tree whose items get their ICommand instances from InitializeMenuCommand in the
		/// constructor; it is looked up again by RaiseCanExecute* through GetMenuFromMenuCommand
		/// and disposed in Dispose.
		/// </summary>
		private MainMenuViewModel m_menu;

		/// <summary>
		/// Toolbar tree built from the same MenuCommand kinds as the main menu, so most
		/// RaiseCanExecute* helpers refresh the matching item in both trees.
		/// </summary>
		private ToolBarViewModel m_toolbar;

		/// <summary>
		/// Status-bar view model wrapping App.Doc.StatusBarInfo; it is created in the constructor
		/// and disposed in Dispose.
		/// </summary>
		private StatusBarViewModel m_statusbar;
		
		/// <summary>
		/// Default window caption, shown until SetWindowTitle replaces it after a project load or
		/// save.
		/// </summary>
		private string m_title = "CMTimeChart";
		/// <summary>
		/// Bound window caption; the setter raises PropertyChanged only when the text really
		/// changes, so assigning an equal title does not refresh bindings.
		/// </summary>
		public string Title
		{
			get
			{ 
				return m_title;
			}
			set
			{ 
				if (m_title == value)
					return;
				m_title = value;
				RaisePropertyChanged("Title");
			}
		}

		/// <summary>
		/// Online polling timer shared by the tick handler and every online action. Actions stop it
		/// before their modal dialogs and link traffic so a tick cannot interleave with them, and
		/// decide afterwards whether to start it again.
		/// </summary>
		private DispatcherTimer dispatcherTimer;

        /// <summary>
        /// Backing field for IsEnableTriggerDataDownload; it starts false.
        /// </summary>
        private bool m_IsEnableTriggerDataDownload = false;

        /// <summary>
        /// When App.Doc is null the constructor returns at once, so Menu, ToolBar and StatusBar
        /// stay null and no timer is created or started.
        /// </summary>
        public MainFrameViewModel()
        {
            if (App.Doc == null)
            {
                return;
            }

            m_menu = new MainMenuViewModel();
            // Walks the whole menu tree and binds a command to every item; the public ICommand
            // properties set along the way keep the instance assigned last.
            InitializeMenuCommand(m_menu.MenuItems);

            m_toolbar = new ToolBarViewModel();
            // The toolbar runs through the same binding after the menu, so for every command kind
            // present in both trees the public ICommand property ends up holding the toolbar
            // item's instance.
            InitializeMenuCommand(m_toolbar.MenuItems);

            m_statusbar = new StatusBarViewModel(App.Doc.StatusBarInfo);

            // Every pane and cursor flag starts visible; the view binds its initial layout to
            // these Menu properties.
            Menu.ToolBarVisibility = System.Windows.Visibility.Visible;
            Menu.StatusBarVisibility = System.Windows.Visibility.Visible;
            Menu.DeviceListVisibility = System.Windows.Visibility.Visible;
            Menu.TriggerConditionVisibility = System.Windows.Visibility.Visible;
            Menu.LoggingMonitorVisibility = System.Windows.Visibility.Visible;
            Menu.CursorAVisibility = System.Windows.Visibility.Visible;
            Menu.CursorBVisibility = System.Windows.Visibility.Visible;
            Menu.CursorTVisibility = System.Windows.Visibility.Visible;

            //オンライン監視用タイマー
            dispatcherTimer = new DispatcherTimer(DispatcherPriority.Normal);
            // TimeSpan(days, hours, minutes, seconds, milliseconds) gives a 500 ms period.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // Polling starts immediately. If the link is not yet marked online, the first tick
            // about 500 ms later tries MewComOnline and shows TC1000_00_01780 when that fails.
            dispatcherTimer.Start();
        }

		public MainMenuViewModel Menu
		{
			get 
			{ 
				return m_menu;
			}
		}

		public ToolBarViewModel ToolBar
		{
			get
			{
				return m_toolbar;
			}
		}

        public StatusBarViewModel StatusBar
        {
            get
            {
                return m_statusbar;
            }
        }

		#region Menu Commands
		/// <summary>
		/// The ICommand properties in this region are filled by CreateMenuCommand from the matching
		/// menu item. They are null until the constructor has run InitializeMenuCommand.
		/// </summary>
		public ICommand ShowStatusBarCommand
		{
			get; private set;
		}

		public ICommand ShowGuidanceBarCommand
		{
			get; 
			private set;
		}

		public ICommand DeviceRegistCommand
		{
			get; private set;
		}

		public ICommand DispSetCommand
		{
			get; private set;
		}

		public ICommand JumpCommand
		{
			get; private set;
		}

		public ICommand ImportCommand
		{
			get; private set;
		}

		public ICommand ExportCommand
		{
			get; private set;
		}

		public ICommand CreateNewCommand
		{
			get; private set;
		}

		public ICommand OverwriteSaveCommand
		{
			get; private set;
		}

		public ICommand SearchCommand
		{
			get; private set;
		}

		public ICommand SearchNextCommand
		{
			get; private set;
		}

		public ICommand SearchPrevCommand
		{
			get; private set;
		}

		public ICommand SelectSlotNumber
		{
			get; private set;
		}
		public ICommand DownloadTriggerConditionsData
		{
			get; private set;
		}
		public ICommand LoggingStart
		{
			get; private set;
		}
		public ICommand LoggingStop
		{
			get; private set;
		}
		public ICommand LoggingDataUpload
		{
			get; private set;
		}
		public ICommand XAxisExpandCommand
		{
			get; private set;
		}
		public ICommand XAxisReduceCommand
		{
			get; private set;
		}
		public ICommand YAxisExpandCommand
		{
			get; private set;
		}
		public ICommand YAxisReduceCommand
		{
			get; private set;
		}
		public ICommand WholeExpandCommand
		{
			get; private set;
		}
		public ICommand WholeReduceCommand
		{
			get; private set;
		}
		public ICommand ScaleExpandCommand
		{
			get; private set;
		}
		public ICommand ScaleReduceCommand
		{
			get; private set;
		}
		public ICommand ScaleRaiseCommand
		{
			get; private set;
		}
		public ICommand ScaleLowerCommand
		{
			get; private set;
		}
		public ICommand TimeScaleExpandCommand
		{
			get; private set;
		}
		public ICommand TimeScaleReduceCommand
		{
			get; private set;

		}
		public ICommand DispChartDescCommand
		{
			get; private set;
		}
		public ICommand DispChartAscCommand
		{
			get; private set;
		}
		public ICommand DispChartOverCommand
		{
			get; private set;
		}
		public ICommand ReverseCursorVisibledACommand
		{
			get; private set;
		}
		public ICommand ReverseCursorVisibledBCommand
		{
			get; private set;
		}
		public ICommand ReverseCursorVisibledTCommand
		{
			get; private set;
		}
		public ICommand CursorSelectACommand
		{
			get; private set;
		}
		public ICommand CursorSelectBCommand
		{
			get; private set;
		}
		public ICommand CursorSelectABCommand
		{
			get; private set;
		}
		public ICommand CursorMoveACommand
		{
			get; private set;
		}
		public ICommand CursorMoveBCommand
		{
			get; private set;
		}
		public ICommand CursorMoveTCommand
		{
			get; private set;

		}
		public ICommand LoggingDataUpload_ForEngModeCommand
		{
			get; private set;
		}
        public ICommand TriggerData_InitCommand
        {
            get; private set;
        }
        public ICommand ImportLoggingDataCommand
        {
            get; private set;
        }
		#endregion

        /// <summary>
        /// Set by Dispose when the link is online. The next timer tick consumes it: it clears the
        /// flag, closes the link, resets the monitor values and returns without restarting the
        /// timer.
        /// </summary>
        public bool RequestOffline
        {
            get;
            set;
        }

        /// <summary>
        /// Raises PropertyChanged only when the value changes.
        /// </summary>
        public bool IsEnableTriggerDataDownload
        {
            get
            {
                return m_IsEnableTriggerDataDownload;
            }
            set
            {
                if (m_IsEnableTriggerDataDownload == value)
                {
                    return;
                }
                m_IsEnableTriggerDataDownload = value;
                RaisePropertyChanged("IsEnableTriggerDataDownload");
            }
        }

        /// <summary>
        /// Does not close the link itself. When MewtocolManager reports online it only sets
        /// RequestOffline, which dispatcherTimer_Tick acts on. The three child view models are then
        /// disposed before the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (MewtocolManager.IsMewCommOnline)
            {
                RequestOffline = true;
            }

            m_menu.Dispose();
            m_toolbar.Dispose();
            m_statusbar.Dispose();

            base.Dispose(disposing);
        }

        #region Public Method
        ///------<summary>
        /// Download用のRS-TOOL形式のバイナリファイルを作成する(トリガーデータ。Word形式・BIT形式兼用)
        ///------</summary>
        ///------<param name="p_dstFileFullPath">出力するファイル名</param>
        ///------<param name="p_triggerUseFlag">起動／解除フラグ</param>
        ///------<returns>0:正常終了、-1:エラー</returns>
        public static int makeUnitDownloadFile_TriggerConditionsData(out string p_dstFileFullPath, out UInt16 p_triggerUseFlag)
        {
            // Both outputs are set first, so every failure path returns -1 with an empty path and
            // a zero flag unless it fails after the path was built.
            p_dstFileFullPath = string.Empty;
            p_triggerUseFlag = 0;

            string workFolderPath = string.Empty;

            // A nonzero result from the work-folder helper means failure, so no file name is built
            // and nothing is written.
            if (CommonFunc.createWorkFolderForTempFiles_Download(ref workFolderPath) != 0)
            {
                return -1;
            }

            string dstFileName;

            try
            {
                //メモリ上のプロジェクトからダウンロード用データ(配列)を作成する
                UInt16[] dawnLoadData;

                // The file name comes from data ID 28, the same ID WriteTriggerConditions sends
                // with, so the file written here is the one runDownloadTriggerConditionsData sends
                // next.
                MewtocolManager.MewCommMakeFileName(28, out dstFileName);
                // From here on p_dstFileFullPath is set, so a later failure returns -1 with the
                // path already filled in.
                p_dstFileFullPath = Path.Combine(workFolderPath, dstFileName);

                // Builds the word array from the in-memory project and also yields the trigger-use
                // flag. runDownloadTriggerConditionsData writes that flag to word 9777 after a
                // successful send.
                if (ProjectFileDataClass.makeUnitDownloadData_TriggerConditionsData(out dawnLoadData, out p_triggerUseFlag) != 0)
                {
                    return -1;
                }

                //RS-TOOL形式のバイナリの作成
                byte[] unitCsvData = ProjectFileDataClass.convWordArrayToByteArray(dawnLoadData, false);
 
                // File.WriteAllBytes creates or overwrites the file. Any I/O or conversion
                // exception inside the try becomes -1.
                File.WriteAllBytes(p_dstFileFullPath, unitCsvData);
            }
            catch (System.Exception)
            {
                return -1;
            }

            // 0 means the file exists at p_dstFileFullPath and p_triggerUseFlag holds the flag the
            // project yielded.
            return 0;
        }

        ///------<summary>
        /// ロギングデータ取得から解析までを行う(Unitからデータを得る)
        ///------</summary>
        ///------<returns>0:正常終了、-1:エラー</returns>
        public static int GetLoggingDataFromUnit(
            UInt16 p_TriggerNo,
            out LoggingData p_LoggingData,
            ref UInt16 p_lastUseDevicePrimaryKey,
            out string p_errMsg,
            bool p_withProgress)
        {
            // Static, but the receive goes through App.Doc.MainFrameVM, so Initialize must already
            // have run. p_LoggingData starts as an empty object so it is never null on the
            // early-failure path.
            p_LoggingData = new LoggingData();

            string workFolderPath = string.Empty;
            string dstFileName = string.Empty;

            // workFolderPath is the folder the received file is read from below. The receive
            // helpers return only a file name, which is combined with this path.
            CommonFunc.createWorkFolderForTempFiles_Upload(ref workFolderPath);

            //ロギングデータを得るコールは通信時間が非常に長いため必ずプログレスバーを表示する
            if (App.Doc.MainFrameVM.GetLoggingDataFile(p_TriggerNo, out dstFileName, out p_errMsg, p_withProgress) != 0)
            {
                // On a failed receive p_errMsg holds the helper's message.
                // ExecuteUploadLoggingData compares it with TC1000_00_02040 to decide whether to
                // restart the polling timer.
                return -1;
            }

            //データフォーマットをダウンロード形式に変換する
            byte[] uploadByteArray = File.ReadAllBytes(Path.Combine(workFolderPath, dstFileName));

            // Turns the received bytes back into 16-bit words with the same false flag the
            // download packing uses, then hands them to the parser with the requested trigger
            // number.
            ushort[] uploadUshortWordArray = Common.ProjectFileDataClass.convByteArrayToUshortWordArray(uploadByteArray, false);

            //バイナリの解析
            if (Common.ProjectFileDataClass.applyUnitUploadData_LoggingData(
                p_TriggerNo,
                uploadUshortWordArray,
                out p_LoggingData,
                ref p_lastUseDevicePrimaryKey,
                false) != 0)
            {
                // A parse failure replaces any message with the fixed text "Convert Error", while
                // -1 is returned as for a receive failure.
                p_errMsg = "Convert Error";
                return -1;
            }

            return 0;
        }

        ///------<summary>
        /// ロギングデータ解析を行う(ロギングデータファイルからデータを得る)
        ///------</summary>
        ///------<param name="p_filename">ロギングデータファイル名</param>
        ///------<returns>0:正常終了、-1:エラー</returns>
        public static int GetLoggingDataFromLogFile(
            string p_filename,            
            out LoggingData p_LoggingData,
            ref UInt16 p_lastUseDevicePrimaryKey,
            out string p_errMsg,
            bool p_withProgress)
        {
            // Offline counterpart of GetLoggingDataFromUnit: it reads a local file instead of
            // receiving one. p_withProgress is not used in this body. An unreadable file throws
            // from File.ReadAllBytes, and that exception reaches the caller's catch.
            p_LoggingData = new LoggingData();
            string workFolderPath = string.Empty;
            p_errMsg = string.Empty;

            //ロギングデータ解析を行う
            //データフォーマットをダウンロード形式(.log)に変換する
            byte[] uploadByteArray = File.ReadAllBytes(p_filename);

            // Parsed with trigger number 0 and the last flag true, unlike the unit path.
            // ExecuteImportLoggingData then uses the parsed LoggingData.TriggerInnerNo to choose
            // the slot the data lands in.
            ushort[] uploadUshortWordArray = Common.ProjectFileDataClass.convByteArrayToUshortWordArray(uploadByteArray, false);

            //バイナリの解析
            if (Common.ProjectFileDataClass.applyUnitUploadData_LoggingData(
                0,
                uploadUshortWordArray,
                out p_LoggingData,
                ref p_lastUseDevicePrimaryKey,
                true) != 0)
            {
                // Parse failure gives the same "Convert Error" text as the unit path, so callers
                // can show either one the same way.
                p_errMsg = "Convert Error";
                return -1;
            }           

            // 0 means p_LoggingData now holds the parsed data and p_lastUseDevicePrimaryKey has
            // whatever value the parser left in it.
            return 0;
        }

        ///------<summary>
        /// SerialNo登録には数値を設定する。初期値の選択状態は０番トリガ。
        ///------</summary>        
        public void ExecuteDeviceRegist(LoggingDevice p_LoggingDevice, UInt16 p_serialNo, UInt16 p_tgtTriggerNo)
        {
            // UInt16.MaxValue stands for "no trigger selected"; ReDrawGraphLoggingData stores that
            // value in DeviceListVM.TriggerNo. It is mapped to trigger 0 here so the dialog always
            // opens on a real trigger.
            DeviceRegistViewModel vm = new DeviceRegistViewModel(p_LoggingDevice, p_serialNo);           
            if (p_tgtTriggerNo == UInt16.MaxValue)
            {
                p_tgtTriggerNo = 0;
            }
            vm.TargetTriggerNo = p_tgtTriggerNo;
            // ShowDialog mode: the call returns only after the device-registration window closes.
            this.ShowWindow(ShowWindowMode.ShowDialog, vm, "ShowDeviceRegist");
        }

        public void ExecuteDeviceRegist(LoggingDevice p_LoggingDevice, UInt16 p_serialNo)
        {
            // This overload leaves TargetTriggerNo at whatever DeviceRegistViewModel sets by
            // default.
            DeviceRegistViewModel vm = new DeviceRegistViewModel(p_LoggingDevice, p_serialNo);
            this.ShowWindow(ShowWindowMode.ShowDialog, vm, "ShowDeviceRegist");
        }

        public override void Initialize()
        {
            // Registers this instance as App.Doc.MainFrameVM. The static helpers and the many
            // App.Doc.MainFrameVM.RaiseCanExecute* calls reach this object through that reference.
            App.Doc.MainFrameVM = this;            
        }

        public void UpdateMenuCommandToolBarCheck()
        {
            // Casts each toolbar child to ToolBarMenu. If none is visible, the main menu's ToolBar
            // entry is unchecked so the check mark matches an empty toolbar.
            if (!ToolBar.MenuItems.Children.Any(p => (p as ToolBarMenu).Visibility == System.Windows.Visibility.Visible))
            {
                MainMenu vf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.ToolBar, Menu.MenuItems);
                vf.IsChecked = false;
            }
        }

        public void UpdateToolBarVisibility()
        {
            // When every toolbar child is hidden, all of them are set IsChecked = true.
            if (!ToolBar.MenuItems.Children.Any(p => (p as ToolBarMenu).Visibility == System.Windows.Visibility.Visible))
            {
                foreach (MenuBase mb in ToolBar.MenuItems.Children)
                {
                    (mb as ToolBarMenu).IsChecked = true;
                }
            }
        }


        /// <summary>
        /// Depth-first: each child gets its command before the walk descends into that child's own
        /// children. The root passed in gets no command.
        /// </summary>
        public void InitializeMenuCommand(MenuBase mainmenu)
        {
            foreach (var menu in mainmenu.Children)
            {
                // Items are cast to MainMenu for CreateMenuCommand, which reads CommandInfo from
                // them.
                CreateMenuCommand(menu as MainMenu);
                this.InitializeMenuCommand(menu);
            }
        }

        /// <summary>
        /// Sends a trigger-conditions file under data ID 28 with every additional-info field zero.
        /// p_withProgress chooses between the splash-dialog and silent send helpers; the result is
        /// the helper's code, and p_errorMessage is its message.
        /// </summary>
        public int WriteTriggerConditions(string p_srcFileFullPathName, out string p_errorMessage, bool p_withProgress)
        {
            p_errorMessage = string.Empty;

            int nRet = 0;
            short p_tgtDataID = 28;

            // All six additional-info fields are zero for this transfer; only the logging-data
            // receive puts a value in additionalInfo01.
            MewtocolManager.TAdditionalInfo p_AddInfo = default(MewtocolManager.TAdditionalInfo);
            p_AddInfo.additionalInfo01 = 0;
            p_AddInfo.additionalInfo02 = 0;
            p_AddInfo.additionalInfo03 = 0;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;

            if (p_withProgress)
            {                
                //ファイルの送信  プログレスバーを表示する                
                nRet = sendToolCommFileWithProgress(p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage);
            }
            else
            {                
                //ファイルの送信  プログレスバーを表示しない
                nRet = sendToolCommFileNoProgress(p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage);
            }

            return nRet;
        }

        /// <summary>
        /// Receive counterpart of WriteTriggerConditions with the same data ID 28 and zeroed
        /// additional info. p_dstFileName is the name of the received file, without its folder.
        /// </summary>
        public int GetTriggerConditions(out string p_dstFileName, out string p_errorMessage, bool p_withProgress)
        {
            p_dstFileName = string.Empty;
            p_errorMessage = string.Empty;

            int nRet = 0;
            short p_tgtDataID = 28;

            MewtocolManager.TAdditionalInfo p_AddInfo = default(MewtocolManager.TAdditionalInfo);
            p_AddInfo.additionalInfo01 = 0;
            p_AddInfo.additionalInfo02 = 0;
            p_AddInfo.additionalInfo03 = 0;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;

            if (p_withProgress)
            {                
                //ファイルの受信  プログレスバーを表示する
                nRet =  receiveToolCommFileWithProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage); 
            }
            else
            {
                //ファイルの受信  プログレスバーを表示しない
                nRet = receiveToolCommFileNoProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage);
            }

            return nRet;
        }

        /// <summary>
        /// Receives one trigger's logging data under data ID 29. The trigger number travels in
        /// additionalInfo01, so trigger 3 sends additionalInfo01 = 3.
        /// </summary>
        public int GetLoggingDataFile(UInt16 p_tgtTriggerNo, out string p_dstFileName, out string p_errorMessage, bool p_withProgress)
        {
            p_dstFileName = string.Empty;
            p_errorMessage = string.Empty;

            int nRet = 0;
            short p_tgtDataID = 29;

            MewtocolManager.TAdditionalInfo p_AddInfo = default(MewtocolManager.TAdditionalInfo);
            // The UInt16 trigger number is cast to short; the upload loop only passes values 0 to
            // 15, which fit unchanged.
            p_AddInfo.additionalInfo01 = (short)p_tgtTriggerNo;
            p_AddInfo.additionalInfo02 = 0;
            p_AddInfo.additionalInfo03 = 0;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;

            if (p_withProgress)
            {
                //ファイルの受信  プログレスバーを表示する
                nRet = receiveToolCommFileWithProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage);
            }
            else
            {
                //ファイルの受信  プログレスバーを表示しない
                nRet = receiveToolCommFileNoProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage);
            }

            return nRet;
        }

        ///------<summary>
        /// 「グラフの再描画」メソッドの実行
        ///------</summary>
        public void ReDrawGraphLoggingData(bool p_IsAfterProjectFileLoad)
        {   
            // Rebuilds the whole chart from App.Doc.TriggerConditionDataList. It clears the series
            // and time scale, draws every trigger that has samples, applies display settings, then
            // places cursor T from the trigger chosen by CursorTTargetTriggerNo. Any exception,
            // including an out-of-range trigger index or a zero CommunicationCycle, goes to
            // ProcException.
            try
            {
                var vm = App.Doc.DeviceListVM;
                // Resets the device list's selection to UInt16.MaxValue, the same value
                // ExecuteDeviceRegist maps to trigger 0.
                vm.TriggerNo = UInt16.MaxValue;

                TimeChartComponent.TimeChartData timeChartData = App.Doc.MainFrame.ChartView.ChartData;

                // Series and time-scale entries are cleared first so that repeated redraws do not
                // stack duplicates on the chart.
                timeChartData.Series.Clear();
                timeChartData.XAxis.ClearScaleTimes();

                // Integer division: a CommunicationCycle of 1000 gives a time-scale step of 100,
                // while a cycle below 10 gives 0.
                long TimeScaleInterval = (int)App.CommunicationCycle / 10;

                // Passed by ref to DrawGraphOnTimeChart so that each trigger appends only the
                // time-scale entries after those already built.
                int MakedTimeScaleCount = 0;
                int xAxisUnitValueMax = 0;
                foreach (var triggerCondition in App.Doc.TriggerConditionDataList)
                {
                    if (triggerCondition.LoggingData != null && triggerCondition.LoggingData.SamplingDataCount > 0)
                    {
                        if (triggerCondition.LoggingData.LoggingDataListForWordOrDwordList.Count > 0 ||
                            triggerCondition.LoggingData.LoggingDataListForBitList.Count > 0)
                        {
                            // The bool result of DrawGraphOnTimeChart is not checked here.
                            DrawGraphOnTimeChart(triggerCondition, TimeScaleInterval, ref MakedTimeScaleCount, p_IsAfterProjectFileLoad);
                        }
                    }

                    // Taken over every trigger, with or without data, so the x-axis unit is the
                    // largest sampling interval in the current unit type.
                    xAxisUnitValueMax = Math.Max(xAxisUnitValueMax, (int)triggerCondition.GetSamplingInterval(App.Doc.DisplaySetting.XAxisUnitType));
                }

                ChartControl.SetDisplaySetting();

                // In sampling-number mode the x-axis unit value is left as SetDisplaySetting set
                // it.
                if (App.Doc.DisplaySetting.XAxisUnitType != DisplaySetting.UnitTypes.SamplingNumber)
                {
                    timeChartData.XAxis.XAxisUnitValue = xAxisUnitValueMax;
                }

                ChartControl.SetCursorInfo();

                // Sampling interval of the cursor-T trigger in microseconds. Dividing it by
                // CommunicationCycle gives steps per sample: with an interval of 2000 and a cycle
                // of 1000, TriggerPosition 50 puts cursor T at 50 × 2 = 100. An interval below the
                // cycle makes the quotient 0.
                int samplingInterval_TargetT = (int)App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].GetSamplingInterval(DisplaySetting.UnitTypes.ElapsedTime_US);
                timeChartData.Cursors.CursorDataT = (int)App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].TriggerPosition * (samplingInterval_TargetT / (int)App.CommunicationCycle);

                //Triggerモードが「Auto」の場合は0を設定する。それ以外は「トリガ発生位置」を設定する
                if (App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].TriggerMode != TriggerConditionsData.EnumTriggerMode.Auto)
                {
                    // Non-Auto trigger modes keep the trigger position computed above; Auto mode
                    // forces cursor T to 0.
                    timeChartData.Cursors.CursorDataT = (int)App.Doc.TriggerConditionDataList[App.Doc.DisplaySetting.CursorTTargetTriggerNo].TriggerPosition * (samplingInterval_TargetT / (int)App.CommunicationCycle);
                }
                else
                {
                    timeChartData.Cursors.CursorDataT = 0;
                }

                ChartControl.SetStringTable();

                // After a project load the saved scale limits and alignment are kept, since
                // DrawGraphOnTimeChart has already copied the saved values. Fresh data gets
                // recomputed limits and ascending alignment.
                if (p_IsAfterProjectFileLoad == false)
                {
                    CMTimeChart.Common.ChartControl.UpdateSeriesScaleMinMaxValue();
                    ChartControl.SetAlignDisp(true, false);
                }

                if (App.Doc.MainFrameVM != null)
                {
                    // The search and jump items depend on whether logging data exists, which the
                    // rebuild may have changed, so their CanExecute state is raised again.
                    App.Doc.MainFrameVM.RaiseCanExecuteSearchNext();
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
            }
        }
        #endregion

        #region  Run メソッド

        /// <summary>
        /// Downloads trigger conditions to the unit in a fixed order. It opens the link, requires
        /// bit 11 of word 1160 clear and word 9747 zero, builds the file, sends it with a progress
        /// splash, writes the trigger-use flag to word 9777 and closes the link. Every failure
        /// closes the link and returns false with a resource message. TC1000_00_02040 means a
        /// memory access or transfer error, and TC1000_00_01780 means the open failed.
        /// </summary>
        public bool runDownloadTriggerConditionsData(out string p_ErrorMessage)
        {
            p_ErrorMessage = string.Empty;

            // No close is needed on this path because the link was not opened.
            if (!MewtocolManager.MewComOnline())
            {
                p_ErrorMessage = Resources.TC1000_00_01780;
                return false;
            }

            //　仕様書Ｒ６Ｐ別紙１．１　トリガPTLG＿RS(PLCH)が立ち上がっていないことを
            //  simulationRunModeの設定前とdownload実行中にチェックする            
            short[] wordData;
            // Reads one word at address 1160; only bit 11 of it is tested below.
            if (MewtocolManager.MewCommMemReadOnly(1160, 1, out wordData) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                MewtocolManager.MewComClose();
                return false;
            }
            if (CommonFunc.checkBitFlag(wordData, 11))
            {
                p_ErrorMessage = Resources.TC0100_00_02390;
                MewtocolManager.MewComClose();
                return false;
            }

            //　仕様書Ｒ６Ｐ別紙１．１　トリガＰＴＬＧＲＳ(PLCH)_SIMULATION働中フラグM9747がONの場合、Trigger Download＆Loggingはできない。
            if (MewtocolManager.MewCommMemReadOnly(9747, 1, out wordData) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                MewtocolManager.MewComClose();
                return false;
            }
            if (wordData[0] != 0)
            {
                p_ErrorMessage = Resources.TC0100_00_02390;
                MewtocolManager.MewComClose();
                return false;
            }

            //RS-TOOL形式のダウンロードファイルを作成する
            string downloadFileName;
            UInt16 triggerUseFlag;
            // The file goes into the download work folder, which
            // ExecuteDownloadTriggerConditionsData deletes afterwards.
            if (makeUnitDownloadFile_TriggerConditionsData(out downloadFileName, out triggerUseFlag) != 0)
            {
                p_ErrorMessage = Resources.TC0100_00_02400;
                MewtocolManager.MewComClose();
                return false;
            }

            //ファイルの送信  プログレスバーを表示する             
            string errMsg;
            // The send helpers return -1 when the link is busy or offline. On failure the helper's
            // message is passed on as it is.
            if (WriteTriggerConditions(downloadFileName, out errMsg, true) != 0)
            {
                p_ErrorMessage = errMsg;
                MewtocolManager.MewComClose();
                return false;
            }            

            //起動フラグを書き込む
            Int16[] wordDataToBeWritten = new Int16[1];
            // The UInt16 flag is stored in a signed word with the same 16 bits: 0x8001 becomes
            // -32767, and the PLC receives the same bit pattern.
            wordDataToBeWritten[0] = (Int16)triggerUseFlag;
            // Written only after a successful send, so word 9777 is not changed when the transfer
            // fails.
            if (MewtocolManager.MewCommMemWriteOnly(9777, 1, wordDataToBeWritten) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                MewtocolManager.MewComClose();
                return false;
            }

            //MEWTOCOL通信ポートのクローズ
            MewtocolManager.MewComClose();

            return true;
        }

        /// <summary>
        /// Starts logging after the same two pre-checks as the download. Word 9777 must be nonzero,
        /// and word 9776 must be nonzero and equal to it. The 9777 value is then copied into word
        /// 9747. Example: 9777 = 9776 = 0x0005 writes 5 to 9747. Every failure closes the link and
        /// returns false.
        /// </summary>
        public bool runLoggingStart(out string p_ErrorMessage)
        {
            p_ErrorMessage = string.Empty;

            if (!MewtocolManager.MewComOnline())
            {
                p_ErrorMessage = Resources.TC1000_00_01780;
                return false;
            }

            //　仕様書Ｒ６Ｐ別紙１．１　トリガPTLG＿RS(PLCH)が立ち上がっていないことをdownload実行中にチェックする
            short[] wordData;
            if (MewtocolManager.MewCommMemReadOnly(1160, 1, out wordData) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                MewtocolManager.MewComClose();
                return false;
            }            
            if(CommonFunc.checkBitFlag(wordData,11))
            {
                p_ErrorMessage = Resources.TC0100_00_02390;
                MewtocolManager.MewComClose();
                return false;
            }

            //　仕様書Ｒ６Ｐ別紙１．１　トリガＰＴＬＧＲＳ(PLCH)_SIMULATION働中フラグM9747がONの場合、Trigger Download＆Loggingはできない。
            if (MewtocolManager.MewCommMemReadOnly(9747, 1, out wordData) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                MewtocolManager.MewComClose();
                return false;
            }
            if (wordData[0] != 0)
            {
                p_ErrorMessage = Resources.TC0100_00_02390;
                MewtocolManager.MewComClose();
                return false;
            }

            //起動中フラグの状態を取得
            Int16 triggerConditionFlag = 0;
            // Word 9777 is the value the download writes; its bits are the per-trigger bits the
            // upload loop tests for trigger indexes 0 to 15.
            if (MewtocolManager.MewCommMemReadOnly(9777, 1, out wordData) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                MewtocolManager.MewComClose();
                return false;
            }
            if (wordData[0] == 0)
            {
                p_ErrorMessage = Resources.TC0100_00_02410;
                MewtocolManager.MewComClose();
                return false;
            }
            // Stored before 9776 is read, because wordData is reused for that read.
            triggerConditionFlag = wordData[0];

            //起動許可フラグの状態を取得
            if (MewtocolManager.MewCommMemReadOnly(9776, 1, out wordData) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                MewtocolManager.MewComClose();
                return false;
            }
            if (wordData[0] == 0)
            {
                p_ErrorMessage = Resources.TC0100_00_02420;
                MewtocolManager.MewComClose();
                return false;
            }

            // Both words must match exactly: 0x0005 against 0x0004 fails with TC0100_00_02430 even
            // though both are nonzero.
            if (wordData[0] != triggerConditionFlag)
            {
                p_ErrorMessage = Resources.TC0100_00_02430;
                MewtocolManager.MewComClose();
                return false;
            }

            //ロギング開始フラグを立てる
            Int16[] wordDataToBeWritten = new Int16[1];
            // Writes the 9777 value, not a plain 1, so word 9747 carries the same trigger bits.
            wordDataToBeWritten[0] = (Int16)triggerConditionFlag;
            if (MewtocolManager.MewCommMemWriteOnly(9747, 1, wordDataToBeWritten) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                MewtocolManager.MewComClose();
                return false;
            }

            //MEWTOCOL通信ポートのクローズ
            MewtocolManager.MewComClose();

            return true;
        }

        /// <summary>
        /// Stops logging by clearing word 9747, after the same 1160 and 9777/9776 checks as
        /// runLoggingStart plus a check that 9747 is nonzero. With p_EnableOnlineControl false the
        /// method neither opens nor closes the link, so the caller must already hold it open and
        /// close it afterwards.
        /// </summary>
        public bool runLoggingStop(out string p_ErrorMessage, bool p_EnableOnlineControl)
        {
            p_ErrorMessage = string.Empty;

            // Only when this method owns the link does it open it here; otherwise the memory reads
            // below rely on the caller's open link.
            if (p_EnableOnlineControl && !MewtocolManager.MewComOnline())
            {
                p_ErrorMessage = Resources.TC1000_00_01780;
                return false;
            }
            #region　仕様書Ｒ６Ｐ別紙１．１　トリガPTLG＿RS(PLCH)が立ち上がっていないことをdownload実行中にチェックする
            short[] wordData;
            if (MewtocolManager.MewCommMemReadOnly(1160, 1, out wordData) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                if (p_EnableOnlineControl)
                {
                    MewtocolManager.MewComClose();
                }
                return false;
            }
            if (CommonFunc.checkBitFlag(wordData, 11))
            {
                p_ErrorMessage = Resources.TC0100_00_02390;
                if (p_EnableOnlineControl)
                {
                    MewtocolManager.MewComClose();
                }
                return false;
            }
            #endregion
            #region　仕様書Ｒ６Ｐ別紙１．１　LUTS：起動フラグ ロギング開始指令が「0」
            //起動中フラグの状態を取得
            Int16 triggerConditionFlag = 0;
            if (MewtocolManager.MewCommMemReadOnly(9777, 1, out wordData) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                if (p_EnableOnlineControl)
                {
                    MewtocolManager.MewComClose();
                }
                return false;
            }
            if (wordData[0] == 0)
            {
                p_ErrorMessage = Resources.TC0100_00_02410;
                if (p_EnableOnlineControl)
                {
                    MewtocolManager.MewComClose();
                }
                return false;
            }
            triggerConditionFlag = wordData[0];
            #endregion
            #region　仕様書Ｒ６Ｐ別紙１．１　LUUF：設定起動フラグ　起動許可フラグを確認 が「0」
            //起動許可フラグの状態を取得
            if (MewtocolManager.MewCommMemReadOnly(9776, 1, out wordData) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                if (p_EnableOnlineControl)
                {
                    MewtocolManager.MewComClose();
                }
                return false;
            }
            if (wordData[0] == 0)
            {
                p_ErrorMessage = Resources.TC0100_00_02420;
                if (p_EnableOnlineControl)
                {
                    MewtocolManager.MewComClose();
                }
                return false;
            }
            #endregion
            #region　LUTSの起動フラグと、LUUFの設定起動フラグが同一か判定
            // Same equality rule as in runLoggingStart: the nonzero value in 9776 must equal the
            // 9777 value read above.
            if (wordData[0] != triggerConditionFlag)
            {
                p_ErrorMessage = Resources.TC0100_00_02430;
                if (p_EnableOnlineControl)
                {
                    MewtocolManager.MewComClose();
                }
                return false;
            }
            #endregion

            //　ロギング中フラグM9747がOFFの場合は停止できない
            if (MewtocolManager.MewCommMemReadOnly(9747, 1, out wordData) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                if (p_EnableOnlineControl)
                {
                    MewtocolManager.MewComClose();
                }
                return false;
            }
            // A zero in word 9747 means logging was never started, so there is nothing to stop and
            // TC0100_00_02440 is returned.
            if (wordData[0] == 0)
            {
                p_ErrorMessage = Resources.TC0100_00_02440;
                if (p_EnableOnlineControl)
                {
                    MewtocolManager.MewComClose();
                }
                return false;
            }

            //ロギング開始フラグをOFFにする
            Int16[] wordDataToBeWritten = new Int16[1];
            // Clearing the whole word turns off every trigger bit at once.
            wordDataToBeWritten[0] = (Int16)0x0000;
            if (MewtocolManager.MewCommMemWriteOnly(9747, 1, wordDataToBeWritten) != 0)
            {
                p_ErrorMessage = Resources.TC1000_00_02040;
                if (p_EnableOnlineControl)
                {
                    MewtocolManager.MewComClose();
                }
                return false;
            }

            //MEWTOCOL通信ポートのクローズ
            if (p_EnableOnlineControl)
            {
                // Closed only when this method opened the link, which keeps caller-owned links
                // open.
                MewtocolManager.MewComClose();
            }

            return true;
        }

        #endregion  Run メソッド

        #region メニューの有効無効を設定する

        /// <summary>
        /// Maps one menu item's MenuCommand kind to a command and mirrors most of them into the
        /// matching public ICommand property. Kinds with no case keep whatever Command they already
        /// had.
        /// </summary>
        void CreateMenuCommand(MainMenu menu)
        {
            switch (menu.CommandInfo)
            {
                // Separators get a command whose CanExecute is always false, so they are never
                // clickable.
                case MainMenu.MenuCommand.Separator : menu.Command = new ViewModelCommand(this.ExecuteNothing, this.CanExecuteNothing);
                    break;
                case MainMenu.MenuCommand.Import: menu.Command = new ViewModelCommand(this.ExecuteImport, this.CanExecuteImport);
                    ImportCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.OverwriteSave: menu.Command = new ViewModelCommand(this.ExecuteOverwriteSave, this.CanExecuteOverwriteSave);
                    OverwriteSaveCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.Export: menu.Command = new ViewModelCommand(this.ExecuteExport, this.CanExecuteExport);
                    ExportCommand = menu.Command;
                    break;
                // Exit reuses the base class's ExitCommand, so no handler in this class runs for
                // it.
                case MainMenu.MenuCommand.Exit: menu.Command = this.ExitCommand;
                    break;
                case MainMenu.MenuCommand.DeviceRegist: menu.Command = new ViewModelCommand(this.ExecuteDeviceRegist, this.CanExecuteDeviceRegist);
                    DeviceRegistCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.DispSet: 
                    menu.Command = new ViewModelCommand(this.ExecuteDispSet, this.CanExecuteDispSet);
                    DispSetCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.Search: 
                    menu.Command = new ViewModelCommand(this.ExecuteSearch, this.CanExecuteSearch);
                    SearchCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.SearchNext: 
                    menu.Command = new ViewModelCommand(this.ExecuteSearchNext, this.CanExecuteSearchNext);
                    SearchNextCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.SearchPrev: 
                    menu.Command = new ViewModelCommand(this.ExecuteSearchPrev, this.CanExecuteSearchPrev);
                    SearchPrevCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.Jump: 
                    menu.Command = new ViewModelCommand(this.ExecuteJump, this.CanExecuteJump);
                    JumpCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.OnlineLoggingDownload: 
                    menu.Command = new ViewModelCommand(this.ExecuteDownloadTriggerConditionsData, this.CanExecuteDownloadTriggerConditionsData);
                    DownloadTriggerConditionsData = menu.Command;
                    break;
                case MainMenu.MenuCommand.OnlineLoggingStart: 
                    menu.Command = new ViewModelCommand(this.ExecuteLoggingStart, this.CanExecuteLoggingStart);
                    LoggingStart = menu.Command;
                    break;
                case MainMenu.MenuCommand.OnlineLoggingStop: 
                    menu.Command = new ViewModelCommand(this.ExecuteLoggingStop, this.CanExecuteLoggingStop);
                    LoggingStop = menu.Command;
                    break;
                case MainMenu.MenuCommand.OnlineLoggingUpload: 
                    menu.Command = new ViewModelCommand(this.ExecuteUploadLoggingData, this.CanExecuteUploadLoggingData);
                    LoggingDataUpload = menu.Command;
                    break;
                case MainMenu.MenuCommand.XAxisExpand: 
                    menu.Command = new ViewModelCommand(this.ExecuteXAxisExpand, this.CanExecuteXAxisExpand);
                    XAxisExpandCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.XAxisReduce: 
                    menu.Command = new ViewModelCommand(this.ExecuteXAxisReduce, this.CanExecuteXAxisReduce);
                    XAxisReduceCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.YAxisExpand: 
                    menu.Command = new ViewModelCommand(this.ExecuteYAxisExpand, this.CanExecuteYAxisExpand);
                    YAxisExpandCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.YAxisReduce: 
                    menu.Command = new ViewModelCommand(this.ExecuteYAxisReduce, this.CanExecuteYAxisReduce);
                    YAxisReduceCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.WholeExpand: 
                    menu.Command = new ViewModelCommand(this.ExecuteWholeExpand, this.CanExecuteWholeExpand);
                    WholeExpandCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.WholeReduce: 
                    menu.Command = new ViewModelCommand(this.ExecuteWholeReduce, this.CanExecuteWholeReduce);
                    WholeReduceCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.ScaleExpand: 
                    menu.Command = new ViewModelCommand(this.ExecuteScaleExpand, this.CanExecuteScaleExpand);
                    ScaleExpandCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.ScaleReduce: 
                    menu.Command = new ViewModelCommand(this.ExecuteScaleReduce, this.CanExecuteScaleReduce);
                    ScaleReduceCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.ScaleRaise: 
                    menu.Command = new ViewModelCommand(this.ExecuteScaleRaise, this.CanExecuteScaleRaise);
                    ScaleRaiseCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.ScaleLower: 
                    menu.Command = new ViewModelCommand(this.ExecuteScaleLower, this.CanExecuteScaleLower);
                    ScaleLowerCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.TimeScaleExpand: 
                    menu.Command = new ViewModelCommand(this.ExecuteTimeScaleExpand, this.CanExecuteTimeScaleExpand);
                    TimeScaleExpandCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.TimeScaleReduce: 
                    menu.Command = new ViewModelCommand(this.ExecuteTimeScaleReduce, this.CanExecuteTimeScaleReduce);
                    TimeScaleReduceCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.DispChartDesc: 
                    menu.Command = new ViewModelCommand(this.ExecuteDispChartDesc, this.CanExecuteDispChartDesc);
                    DispChartDescCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.DispChartAsc: 
                    menu.Command = new ViewModelCommand(this.ExecuteDispChartAsc, this.CanExecuteDispChartAsc);
                    DispChartAscCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.DispChartOver: 
                    menu.Command = new ViewModelCommand(this.ExecuteDispChartOver, this.CanExecuteDispChartOver);
                    DispChartOverCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.ReverseCursorVisibledA: 
                    menu.Command = new ViewModelCommand(this.ExecuteReverseCursorVisibledA, this.CanExecuteReverseCursorVisibledA);
                    ReverseCursorVisibledACommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.ReverseCursorVisibledB: 
                    menu.Command = new ViewModelCommand(this.ExecuteReverseCursorVisibledB, this.CanExecuteReverseCursorVisibledB);
                    ReverseCursorVisibledBCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.ReverseCursorVisibledT: 
                    menu.Command = new ViewModelCommand(this.ExecuteReverseCursorVisibledT, this.CanExecuteReverseCursorVisibledT);
                    ReverseCursorVisibledTCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.CursorSelectA: 
                    menu.Command = new ViewModelCommand(this.ExecuteCursorSelectA, this.CanExecuteCursorSelectA);
                    CursorSelectACommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.CursorSelectB: 
                    menu.Command = new ViewModelCommand(this.ExecuteCursorSelectB, this.CanExecuteCursorSelectB);
                    CursorSelectBCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.CursorSelectAB:
                    menu.Command = new ViewModelCommand(this.ExecuteCursorSelectAB, this.CanExecuteCursorSelectAB);
                    CursorSelectABCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.CursorMoveA: 
                    menu.Command = new ViewModelCommand(this.ExecuteCursorMoveA, this.CanExecuteCursorMoveA);
                    CursorMoveACommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.CursorMoveB: 
                    menu.Command = new ViewModelCommand(this.ExecuteCursorMoveB, this.CanExecuteCursorMoveB);
                    CursorMoveBCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.CursorMoveT: 
                    menu.Command = new ViewModelCommand(this.ExecuteCursorMoveT, this.CanExecuteCursorMoveT);
                    CursorMoveTCommand = menu.Command;
                    break;
				// CommunicationSetting gets an always-enabled command whose handler does nothing,
				// and no public property is set for it.
				case MainMenu.MenuCommand.CommunicationSetting:
					menu.Command = new ViewModelCommand(this.ExecuteCommunicationSetting, this.CanExecuteCommunicationSetting);
				break;
                case MainMenu.MenuCommand.UploadAndCsvExportLoggingData_ForEngMode:
                    menu.Command = new ViewModelCommand(this.ExecuteUploadAndCsvExportLoggingData_ForEngMode, this.CanExecuteUploadAndCsvExportLoggingData_ForEngMode);
                    LoggingDataUpload_ForEngModeCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.TriggerData_Init:
                    // A ListenerCommand<object> is used so the handler receives the menu's command
                    // parameter; it is not a ViewModelCommand and has no CanExecute method.
                    menu.Command = new ListenerCommand<object>(this.ExcuteTriggerData_Init);
                    TriggerData_InitCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.ImportLoggingData:
                    menu.Command = new ViewModelCommand(this.ExecuteImportLoggingData, this.CanExecuteImportLoggingData);
                    ImportLoggingDataCommand = menu.Command;
                    break;

            }
        }

        #endregion

		#region commdCommand


		void ExecuteImport()
		{
			// The status code from LoadProjectFile is not used; the method reports its own
			// messages.
			LoadProjectFile();
		}

		bool CanExecuteImport()
		{ 
			return true; 
		}

		void ExecuteExport()
		{
			SaveProjectFile();
		}

		bool CanExecuteExport() 
		{ 
			return true; 
		}

		void ExecuteOverwriteSave()
		{
			OverwriteSaveProjectFile();
		}

		bool CanExecuteOverwriteSave() 
		{ 
			return true; 
		}


		/// <summary>
		/// Loads a project file picked in an open dialog. It returns 3 on cancel, -5 on a version
		/// mismatch, 0 on success, -9 on an exception, and otherwise the loader's code. The wait
		/// cursor is reset on every branch.
		/// </summary>
		private int LoadProjectFile()
		{
			int nRet = -1;

			OpenFileDialog oFileDialog = new OpenFileDialog();
			oFileDialog.FileName = string.Empty;
			oFileDialog.DefaultExt = ".cmt";
			oFileDialog.Title = Resources.TC1000_00_02080;
			oFileDialog.Filter = Resources.TC0100_00_02260;
			var result = oFileDialog.ShowDialog();
            if (result == true)
			{
                // The edited flag is cleared as soon as a file is chosen, before the load result
                // is known.
                App.Doc.IsEdit = false;
                string openFile = oFileDialog.FileName;

                //ファイルを読込む
				try
				{
					Mouse.OverrideCursor = Cursors.Wait;

					// The using block disposes the loader whether the load succeeds or throws.
					using (ProjectFileDataClass fileData = new ProjectFileDataClass())
					{
						string msg = string.Empty;
						nRet = fileData.loadProjectFile(openFile);

						// -5 from loadProjectFile gets its own message; nothing else is updated on
						// that path.
						if (nRet == -5)//ver.の不一致
						{
							Mouse.OverrideCursor = null;
							MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
											Resources.TC1000_00_01850,
											"CMTimeChart",
											MessageBoxButton.OK,
											MessageBoxImage.Exclamation);
						}
						else if (nRet == 0)
						{
							// A read-only project is still loaded; the user only gets a warning
							// first.
							if (App.Doc.IsReadOnly)
							{
								msg = Resources.TC1000_00_01810;
								MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
												msg,
												"CMTimeChart",
												MessageBoxButton.OK,
												MessageBoxImage.Exclamation);
							}
							
							// Device keys are set on the loaded list before UpdateAllWindow(true)
							// refreshes the windows from it.
							App.Doc.TriggerConditionDataList.SetDevicePrimaryKeyForLoggingData();
                            App.Doc.UpdateAllWindow(true);
							Mouse.OverrideCursor = null;
							// Must be set before SetWindowTitle, which takes the caption file name
							// from App.ProjectFilePath rather than from its parameter.
							App.ProjectFilePath = openFile;
							//タイトルの設定
							SetWindowTitle(App.ProjectFilePath, App.Doc.IsSaveLock, App.Doc.IsReadOnly);
						}
						else
						{
							Mouse.OverrideCursor = null;
							msg = Resources.TC1000_00_01840;
							MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
											msg,
											"CMTimeChart",
											MessageBoxButton.OK,
											MessageBoxImage.Exclamation);
						}
					}
				}
				catch (Exception ex)
				{
					Mouse.OverrideCursor = null;
					MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
									Resources.TC1000_00_01760 + "(Exception)",
									"CMTimeChart",
									MessageBoxButton.OK,
									MessageBoxImage.Exclamation);

					CommonFunc.ProcException(ex, false);
                    nRet = -9;
                }
			}
            else
            {
                // 3 marks a cancelled dialog; it is the same value SaveProjectFile uses.
                nRet = 3;
            }

            return nRet;
		}

		/// <summary>
		/// Save As: refused with -1 while the document is save-locked. It returns 3 on cancel, 0 on
		/// success and -1 on any failure, including exceptions. App.ProjectFilePath and the caption
		/// change only on success.
		/// </summary>
		private int SaveProjectFile()
		{
			int nRet = -1;
			if (App.Doc.IsSaveLock)
			{
				MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
								Resources.TC1000_00_01800,
								"CMTimeChart",
								MessageBoxButton.OK,
								MessageBoxImage.Hand);
				return -1;
			}

			SaveFileDialog sFileDialog = new SaveFileDialog();
			sFileDialog.FileName = string.Empty;
			sFileDialog.Filter = Resources.TC0100_00_02260;
			// Win32 file-dialog filter indexes start at 1, so 2 preselects the second entry of the
			// TC0100_00_02260 filter string.
			sFileDialog.FilterIndex = 2;
			sFileDialog.Title = Resources.TC1000_00_02090;
			sFileDialog.RestoreDirectory = true;
			// OverwritePrompt makes the dialog ask before replacing an existing file, so the save
			// itself does not ask again.
			sFileDialog.OverwritePrompt = true;
			sFileDialog.CheckPathExists = true;
			var result = sFileDialog.ShowDialog();

			if (result == true)
			{
				try
				{
					string inpath = sFileDialog.FileName;
					// outpath is assigned but not read in this method.
					string outpath = App.ProjectFilePath;

					if (inpath != null)
					{
						Mouse.OverrideCursor = Cursors.Wait;
						using (ProjectFileDataClass fileData = new ProjectFileDataClass())
						{
							int iCmt = -9;
							string msg = string.Empty;

							// Commits pending edits into the document first so that the saved file
							// holds the latest values.
							App.Doc.CommitAllData();

							iCmt = fileData.saveProjectFile(inpath);

							Mouse.OverrideCursor = null;

							switch (iCmt)
							{
								case 0:
									App.Doc.IsEdit = false;
									App.ProjectFilePath = inpath;

									//タイトルの設定
									SetWindowTitle(App.ProjectFilePath, App.Doc.IsSaveLock, App.Doc.IsReadOnly);
									nRet = 0;
									break;
								// A result of 2 from saveProjectFile gets the TC1000_00_01820
								// message; any other nonzero code gets TC1000_00_01830.
								case 2:
									msg = Resources.TC1000_00_01820;
									MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
													msg,
													"CMTimeChart",
													MessageBoxButton.OK,
													MessageBoxImage.Exclamation);
									break;
								default:
									msg = Resources.TC1000_00_01830;
									MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
													msg,
													"CMTimeChart",
													MessageBoxButton.OK,
													MessageBoxImage.Exclamation);                                    
									break;
							}
						}
					}
				}
				catch (Exception ex)
				{
					Mouse.OverrideCursor = null;
					MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
									Resources.TC1000_00_01760 + "(Exception)",
									"CMTimeChart",
									MessageBoxButton.OK,
									MessageBoxImage.Exclamation);

					CommonFunc.ProcException(ex, false);
				}
			}
            else
            {
                nRet = 3;
            }

			// Reset again here because the cancel and save-lock paths never set it, and the
			// exception path has already cleared it.
			Mouse.OverrideCursor = null;
                        
			return nRet;
		}

		/// <summary>
		/// Ctrl+S-style save to the current path. With no path yet it falls back to
		/// SaveProjectFile, which asks for a file. The same save lock applies, and 0 means saved
		/// while -1 covers lock, failure and exception.
		/// </summary>
		private int OverwriteSaveProjectFile()
		{
			int nRet = -1;
			if (App.Doc.IsSaveLock)
			{
				MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
								Resources.TC1000_00_01800,
								"CMTimeChart",
								MessageBoxButton.OK,
								MessageBoxImage.Exclamation);
				return -1;
			}

			try
			{
				if (App.ProjectFilePath == null ||
					App.ProjectFilePath == string.Empty)
				{
					// SaveProjectFile checks the lock again and sets App.ProjectFilePath on
					// success, so the next overwrite-save writes straight to that path.
					nRet = SaveProjectFile();
				}
				else
				{
					Mouse.OverrideCursor = Cursors.Wait;
					using (ProjectFileDataClass fileData = new ProjectFileDataClass())
					{
						string msg = string.Empty;
						App.Doc.CommitAllData();

						int iCmt = fileData.saveProjectFile(App.ProjectFilePath);
						if (iCmt == 0)
						{
							SetWindowTitle(App.ProjectFilePath, App.Doc.IsSaveLock, App.Doc.IsReadOnly);
							App.Doc.IsEdit = false;
							nRet = 0;
						}
						else
						{
							// The same 2 / other split as in SaveProjectFile selects the message.
							msg = (iCmt == 2) ? Resources.TC1000_00_01820 : Resources.TC1000_00_01830;
							Mouse.OverrideCursor = null;
							MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
											msg,
											"CMTimeChart",
											MessageBoxButton.OK,
											MessageBoxImage.Exclamation);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Unlike the other file methods, the exception goes to ProcException with true and
				// no message box is shown here.
				CommonFunc.ProcException(ex, true);
			}

			Mouse.OverrideCursor = null;

			return nRet;
		}
        
		#endregion

        #region ExcuteAndCan command's method

        /// <summary>
        /// Handler for separator commands, which CanExecuteNothing keeps disabled.
        /// </summary>
        void ExecuteNothing(){}

		bool CanExecuteNothing()
		{
			return false;
		}

		void ExecuteCommunicationSetting(){}
		bool CanExecuteCommunicationSetting()
		{ 
			return true; 
		}

        /// <summary>
        /// Opens the registration dialog for a new device. The serial number passed in is the
        /// number of devices already registered across all triggers: triggers with 2+1, 0+4 and 5+0
        /// word/bit devices give 12. The count is cast to UInt16, so it wraps past 65535.
        /// </summary>
        void ExecuteDeviceRegist()
        {
            //  デバイス登録(複数選択可)ダイアログ 開設
            int p_serialNo = 0;
            foreach (var triggerCondition in App.Doc.TriggerConditionDataList)
            {
                p_serialNo = p_serialNo + triggerCondition.DeviceListForWordAndDword.Count();
                p_serialNo = p_serialNo + triggerCondition.DeviceListForBit.Count();
            }
            // A null device tells DeviceRegistViewModel there is no existing device to edit.
            DeviceRegistViewModel vm = new DeviceRegistViewModel(null,(UInt16)p_serialNo);

            this.ShowWindow(ShowWindowMode.ShowDialog, vm, "ShowDeviceRegist");
        }

        bool CanExecuteDeviceRegist()
        {
            return true;
        }

        void ExecuteDispSet()
        {
            this.ShowWindow(ShowWindowMode.ShowDialog, new DispSetDialogViewModel(), "ShowDispSetDialog");
        }
        
        bool CanExecuteDispSet()
        { 
            return true; 
        }

        void ExecuteSearch()
        {
            // Passes the series selected on the chart, so the search dialog starts from that
            // device.
            this.ShowWindow(ShowWindowMode.ShowDialog, new SearchDialogViewModel(ChartControl.GetSelectedSeriesDevice()), "ShowSearchDialog");
        }

        void ExecuteSearchNext()
        {
            // Does nothing until a search has been run and LastSearchIsEnable is set.
            if (App.Doc.LastSearchIsEnable)
            {
                // FindContinue returns false when nothing more is found in that direction, which
                // shows the not-found message.
                if (!ChartControl.FindContinue(CommonConst.EnumSearchDirection.FindNext))
                {
                    MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
							        Resources.TC0100_00_02870,
							        "CMTimeChart",
							        MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                }
            }
         }

        /// <summary>
        /// Search, next, previous and jump are all enabled only while at least one trigger holds
        /// logging data; RaiseCanExecuteSearchNext refreshes them after redraws.
        /// </summary>
        bool CanExecuteSearchNext()
        {
            return App.Doc.TriggerConditionDataList.CheckIsExistLoggingData();
        }

        void ExecuteSearchPrev()
        {
            if (App.Doc.LastSearchIsEnable)
            {
                if (!ChartControl.FindContinue(CommonConst.EnumSearchDirection.FindPrevious))
                {
                    MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
							        Resources.TC0100_00_02870,
							        "CMTimeChart",
							        MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                }
            }
        }

        bool CanExecuteSearchPrev()
        {
            return App.Doc.TriggerConditionDataList.CheckIsExistLoggingData();
        }

        bool CanExecuteSearch()
        {
            return App.Doc.TriggerConditionDataList.CheckIsExistLoggingData();
        }

        void ExecuteJump()
        {
            this.ShowWindow(ShowWindowMode.ShowDialog, new JumpDialogViewModel(), "ShowJumpDialog");
        }
        
        bool CanExecuteJump()
        { 
            return App.Doc.TriggerConditionDataList.CheckIsExistLoggingData();
        }

        void ExecuteXAxisExpand()
        {
            ChartControl.XAxisExpand();
        }
        
        bool CanExecuteXAxisExpand()
        { 
            return true; 
        }

        void ExecuteXAxisReduce()
        {
            ChartControl.XAxisReduce();
        }
        
        bool CanExecuteXAxisReduce()
        { 
            return true; 
        }

        void ExecuteYAxisExpand()
        {
            ChartControl.YAxisExpand();
        }
        
        bool CanExecuteYAxisExpand()
        { 
            return true; 
        }

        void ExecuteYAxisReduce()
        {
            ChartControl.YAxisReduce();
        }
        
        bool CanExecuteYAxisReduce()
        { 
            return true; 
        }

        void ExecuteWholeExpand()
        {
            ChartControl.WholeExpand();
        }
        
        bool CanExecuteWholeExpand()
        { 
            return true; 
        }

        void ExecuteWholeReduce()
        {
            ChartControl.WholeReduce();
        }
        
        bool CanExecuteWholeReduce()
        { 
            return true; 
        }

        void ExecuteScaleExpand()
        {
            ChartControl.ScaleExpand();
        }
        
        bool CanExecuteScaleExpand()
        { 
            return true; 
        }

        void ExecuteScaleReduce()
        {
            ChartControl.ScaleReduce();
        }
        
        bool CanExecuteScaleReduce()
        { 
            return true; 
        }

        void ExecuteScaleRaise()
        {
            ChartControl.ScaleRaise();
        }
        
        bool CanExecuteScaleRaise()
        { 
            return true; 
        }

        void ExecuteScaleLower()
        {
            ChartControl.ScaleLower();
        }
        
        bool CanExecuteScaleLower()
        { 
            return true; 
        }

        void ExecuteTimeScaleExpand()
        {
            ChartControl.TimeScaleExpand();
        }
        
        bool CanExecuteTimeScaleExpand()
        { 
            return true; 
        }

        void ExecuteTimeScaleReduce()
        {
            ChartControl.TimeScaleReduce();
        }
        
        bool CanExecuteTimeScaleReduce()
        { 
            return true; 
        }

        void ExecuteDispChartDesc()
        {
            // The first argument selects ascending or descending order; false is descending,
            // matching DispChartAsc which passes true.
            ChartControl.SetAlignDisp(false, false);
        }
        
        bool CanExecuteDispChartDesc()
        { 
            return true; 
        }

        void ExecuteDispChartAsc()
        {
            ChartControl.SetAlignDisp(true, false);
        }
        
        bool CanExecuteDispChartAsc()
        { 
            return true; 
        }

        void ExecuteDispChartOver()
        {
            ChartControl.SetHoverDisp();
        }
        
        bool CanExecuteDispChartOver()
        { 
            return true; 
        }

        void ExecuteReverseCursorVisibledA()
        {
            TimeChartView view = App.Doc.MainFrame.ChartView;
            // ChartControl's CursorPropertyChanged handler is detached while the cursor change is
            // made and then attached again, so that handler does not run for a change this command
            // makes itself.
            view.CursorPropertyChanged -= ChartControl.ChartView_CursorPropertyChanged;

            ChartControl.ReverseCursorVisibledA();

            view.CursorPropertyChanged += ChartControl.ChartView_CursorPropertyChanged;

            // Cursor visibility decides whether Select A and Select B are enabled, so all three
            // select commands are raised again.
            if (App.Doc.MainFrameVM != null)
            {
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectA();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectB();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectAB();
            }
        }
        
        bool CanExecuteReverseCursorVisibledA()
        { 
            return true; 
        }

        void ExecuteReverseCursorVisibledB()
        {
            TimeChartView view = App.Doc.MainFrame.ChartView;
            view.CursorPropertyChanged -= ChartControl.ChartView_CursorPropertyChanged;

            ChartControl.ReverseCursorVisibledB();

            view.CursorPropertyChanged += ChartControl.ChartView_CursorPropertyChanged;

            if (App.Doc.MainFrameVM != null)
            {
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectA();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectB();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectAB();
            }
        }
        
        bool CanExecuteReverseCursorVisibledB()
        { 
            return true; 
        }

        void ExecuteReverseCursorVisibledT()
        {
            TimeChartView view = App.Doc.MainFrame.ChartView;
            view.CursorPropertyChanged -= ChartControl.ChartView_CursorPropertyChanged;

            ChartControl.ReverseCursorVisibledT();

            view.CursorPropertyChanged += ChartControl.ChartView_CursorPropertyChanged;

            if (App.Doc.MainFrameVM != null)
            {
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectA();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectB();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectAB();
            }
        }
        
        bool CanExecuteReverseCursorVisibledT()
        { 
            return true; 
        }

        void ExecuteCursorSelectA()
        {
            TimeChartView view = App.Doc.MainFrame.ChartView;
            view.CursorPropertyChanged -= ChartControl.ChartView_CursorPropertyChanged;

            ChartControl.CursorSelectA();

            view.CursorPropertyChanged += ChartControl.ChartView_CursorPropertyChanged;

            if (App.Doc.MainFrameVM != null)
            {
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectA();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectB();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectAB();
            }
        }

        /// <summary>
        /// Enabled only while cursor A is visible and the chart is not in simultaneous A+B
        /// selection.
        /// </summary>
        bool CanExecuteCursorSelectA()
        {
            TimeChartView view = App.Doc.MainFrame.ChartView;
            if (!App.Doc.CursorInfo.CursorVisibledA || view.ChartData.Cursors.SimultaneousSelection == true)
            {
                return false;
            }
            return true;
        }

        void ExecuteCursorSelectB()
        {
            TimeChartView view = App.Doc.MainFrame.ChartView;
            view.CursorPropertyChanged -= ChartControl.ChartView_CursorPropertyChanged;

            ChartControl.CursorSelectB();

            view.CursorPropertyChanged += ChartControl.ChartView_CursorPropertyChanged;

            if (App.Doc.MainFrameVM != null)
            {
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectA();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectB();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectAB();
            }
        }

        /// <summary>
        /// Same rule as cursor A: cursor B must be visible and simultaneous selection off.
        /// </summary>
        bool CanExecuteCursorSelectB()
        {
            TimeChartView view = App.Doc.MainFrame.ChartView;
            if (!App.Doc.CursorInfo.CursorVisibledB || view.ChartData.Cursors.SimultaneousSelection == true)
            {
                return false;
            }
            return true;
        }

        void ExecuteCursorSelectAB()
        {
            TimeChartView view = App.Doc.MainFrame.ChartView;
            view.CursorPropertyChanged -= ChartControl.ChartView_CursorPropertyChanged;

            // ReverseSelectAB toggles simultaneous selection, which changes CanExecute for Select
            // A and Select B, hence the refresh below.
            ChartControl.ReverseSelectAB();

            view.CursorPropertyChanged += ChartControl.ChartView_CursorPropertyChanged;

            if (App.Doc.MainFrameVM != null)
            {
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectA();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectB();
                App.Doc.MainFrameVM.RaiseCanExecuteCursorSelectAB();
            }
        }

        bool CanExecuteCursorSelectAB()
        {
            return true;
        }

        void ExecuteCursorMoveA()
        {
            ChartControl.CursorMoveA();
        }

        bool CanExecuteCursorMoveA()
        {
            // Moving cursor A needs it to be visible; cursor T has no such condition.
            if (!App.Doc.CursorInfo.CursorVisibledA)
            {
                return false;
            }
            return true;
        }

        void ExecuteCursorMoveB()
        {
            ChartControl.CursorMoveB();
        }

        bool CanExecuteCursorMoveB()
        {
            if (!App.Doc.CursorInfo.CursorVisibledB)
            {
                return false;
            }
            return true;
        }

        void ExecuteCursorMoveT()
        {
            ChartControl.CursorMoveT();
        }
        
        bool CanExecuteCursorMoveT()
        { 
            return true; 
        }

        /// <summary>
        /// Download flow for trigger conditions, run with the polling timer stopped. The list is
        /// validated, then the user confirms, then runDownloadTriggerConditionsData runs and its
        /// result is shown. The work folder is deleted, and the timer is restarted unless the
        /// failure was a memory or transfer error (TC1000_00_02040) or a failed open
        /// (TC1000_00_01780).
        /// </summary>
        void ExecuteDownloadTriggerConditionsData()
        {
            dispatcherTimer.Stop();

            string errmsg;
            //ダウンロード時はサーバー側が無条件でデータを受け付けてしまうので、ここでデバイスの存在チェックを行う
            int retTriggerCondition = App.Doc.TriggerConditionDataList.CheckTriggerConditionsListSetting(out errmsg);
            if (retTriggerCondition != 0)
            {
                MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                  Resources.TC0100_00_02460 + "\r\r" + errmsg,
                                  Resources.TC1000_00_01150,
                                  MessageBoxButton.OK,
                                  MessageBoxImage.Exclamation);
                // Each early return restarts the timer itself because the normal restart logic at
                // the end is skipped.
                dispatcherTimer.Start();
                return;
            }

            if (MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                     Resources.TC0100_00_02600,
                                     Resources.TC1000_00_01150,
                                     MessageBoxButton.OKCancel,
                                     MessageBoxImage.Question ) != MessageBoxResult.OK)
            {
                dispatcherTimer.Start();
                return;
            }

            string errMsg;
            if (this.runDownloadTriggerConditionsData(out errMsg))
            {
                MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                    Resources.TC0100_00_02290,
                                    Resources.TC1000_00_01150,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                    Resources.TC0100_00_02300 + "\r\r" + errMsg,
                                    Resources.TC1000_00_01150,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
            }

            //作業用フォルダの削除
            try
            {
                // Deletes the whole temporary work folder recursively; errors such as a locked or
                // missing folder are swallowed.
                System.IO.Directory.Delete(CommonFunc.getWorkFolderPathForTmpFiles(), true);

            }
            catch
            {
            }

            // On success errMsg is empty, so polling resumes. After those two link failures the
            // timer stays stopped and polling does not retry the failed link.
            if (errMsg != Resources.TC1000_00_02040 && errMsg != Resources.TC1000_00_01780)
            {
                dispatcherTimer.Start();
            }

            //Ribbon-Buttonの制御
            App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
        }

        bool CanExecuteDownloadTriggerConditionsData()
        {
            // A monitor row with LoggingAllow true means logging is running on the unit; download,
            // start and upload require that no such row exists.
            LoggingMonitorData triggerOn = App.Doc.LoggingMonitorVM.MonitorDataList
                                               .Where(x => x.LoggingAllow == true)
                                               .FirstOrDefault();

            // Download also needs the link marked online and valid trigger conditions in the
            // document.
            return (MewtocolManager.IsMewCommOnline && App.Doc.TriggerConditionDataList.CheckEnableTriggerConditionsData() && triggerOn == null);
        }

        /// <summary>
        /// Same stop, confirm, run, report and conditional restart pattern as the download, around
        /// runLoggingStart.
        /// </summary>
        void ExecuteLoggingStart()
        {
            dispatcherTimer.Stop();

            if (MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                    Resources.TC0100_00_02610,
                                    Resources.TC1000_00_01160,
                                    MessageBoxButton.OKCancel,
                                    MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                dispatcherTimer.Start();
                return;
            }

            string errMsg;
            if (this.runLoggingStart(out errMsg))
            {
                MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                Resources.TC0100_00_02310,
                                Resources.TC1000_00_01160,
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                Resources.TC0100_00_02320 + "\r\r" + errMsg,
                                Resources.TC1000_00_01160,
                                MessageBoxButton.OK,
                                MessageBoxImage.Exclamation);
            }

            if (errMsg != Resources.TC1000_00_02040 && errMsg != Resources.TC1000_00_01780)
            {
                dispatcherTimer.Start();
            }

            //Ribbon-Buttonの制御
            App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
        }

       
        
        bool CanExecuteLoggingStart()
        {
            LoggingMonitorData triggerOn = App.Doc.LoggingMonitorVM.MonitorDataList
                                               .Where(x => x.LoggingAllow == true)
                                               .FirstOrDefault();

            return (MewtocolManager.IsMewCommOnline && triggerOn == null);
        }

        /// <summary>
        /// Stops logging through runLoggingStop with true, so that method opens and closes the link
        /// itself.
        /// </summary>
        void ExecuteLoggingStop()
        {
            dispatcherTimer.Stop();

            if (MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                    Resources.TC0100_00_02620,
                                    Resources.TC1000_00_01170,
                                    MessageBoxButton.OKCancel,
                                    MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                dispatcherTimer.Start();
                return;
            }

            string errMsg;
            if (this.runLoggingStop(out errMsg, true))
            {
                MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                Resources.TC0100_00_02330,
                                Resources.TC1000_00_01170,
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                Resources.TC0100_00_02340 + "\r\r" + errMsg,
                                Resources.TC1000_00_01170,
                                MessageBoxButton.OK,
                                MessageBoxImage.Exclamation);
            }

            if (errMsg != Resources.TC1000_00_02040 && errMsg != Resources.TC1000_00_01780)
            {
                dispatcherTimer.Start();
            }

            //Ribbon-Buttonの制御
            App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
        }
        
        bool CanExecuteLoggingStop()
        {
            LoggingMonitorData triggerOn = App.Doc.LoggingMonitorVM.MonitorDataList
                                                .Where(x => x.LoggingAllow == true)
                                                .FirstOrDefault();
            // The reverse of start: stop is enabled only while at least one monitor row shows
            // LoggingAllow true.
            return (MewtocolManager.IsMewCommOnline && triggerOn != null);
        }

        /// <summary>
        /// Uploads logging data for every trigger that both has run and is enabled. Words 9777 and
        /// 9776 must be nonzero and equal, and word 9779 supplies the "logged" bits. Each trigger i
        /// with bit i set in both 9779 and 9777 is received and parsed, and the 16 results replace
        /// App.Doc.TriggerConditionDataList. Read failures leave the timer stopped, while flag and
        /// mismatch refusals restart it.
        /// </summary>
        void ExecuteUploadLoggingData()
        {
            bool importTriggerData = false;
            string errMsg = string.Empty;

            try
            {
                dispatcherTimer.Stop();

                //ロギングデータのアップロードを確認のダイアログ(OK/キャンセル)を表示
                if (MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                    Resources.TC0100_00_02490,
                                    Resources.TC1000_00_01180,
                                    MessageBoxButton.OKCancel,
                                    MessageBoxImage.Question) != MessageBoxResult.OK)
                {
                    dispatcherTimer.Start();
                    return;
                }

                #region 仕様書Ｒ６Ｐ別紙１　アップロード判定
                if (MewtocolManager.MewComOnline())
                {

                    //トリガー条件の設定状態と、ロギングを行った状態をPLC側のアドレスから取得する

                    short[] wordData;
                    // This link was opened by MewComOnline above, so every exit below closes it
                    // before returning.
                    if (MewtocolManager.MewCommMemReadOnly(9777, 1, out wordData) != 0)
                    {
                        MewtocolManager.MewComClose();
                        errMsg = Resources.TC1000_00_02040;
                        MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                            Resources.TC0100_00_02360 + "\r\r" + errMsg,
                                            Resources.TC1000_00_01180,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Exclamation);
                        App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                        return;
                    }
                    // Zero in 9777 means no trigger-use flag was ever written, so there are no
                    // conditions on the unit to upload against.
                    if(wordData[0]==0)
                    {
                        MewtocolManager.MewComClose();
                        errMsg = Resources.TC0100_00_02410;
                        MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                            Resources.TC0100_00_02360 + "\r\r" + errMsg,
                                            Resources.TC1000_00_01180,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Exclamation);
                        // Flag and mismatch refusals restart the timer but do not refresh the
                        // online menus, unlike the read-failure paths.
                        dispatcherTimer.Start();                                    
                        return;
                    }

                    //　読取した起動フラグの値を記録
                    Int16 bufPTLGSw = wordData[0];
                    if (MewtocolManager.MewCommMemReadOnly(9776, 1, out wordData) != 0)
                    {
                        MewtocolManager.MewComClose();
                        errMsg = Resources.TC1000_00_02040;
                        MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                            Resources.TC0100_00_02360 + "\r\r" + errMsg,
                                            Resources.TC1000_00_01180,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Exclamation);
                        App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                        return;
                    }
                    if(wordData[0]==0)
                    {
                        MewtocolManager.MewComClose();
                        errMsg = Resources.TC0100_00_02420;
                        MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                            Resources.TC0100_00_02360 + "\r\r" + errMsg,
                                            Resources.TC1000_00_01180,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Exclamation);
                        dispatcherTimer.Start();                                    
                        return;
                    }

                    // 起動フラグと設定起動フラグが異なる場合は終了
                    if (wordData[0] != bufPTLGSw)
                    {
                        MewtocolManager.MewComClose();
                        errMsg = Resources.TC0100_00_02430;
                        MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                            Resources.TC0100_00_02360 + "\r\r" + errMsg,
                                            Resources.TC1000_00_01180,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Exclamation);
                        dispatcherTimer.Start();
                        return;
                    }

                    //　ロギング済みトリガーのビット情報を取得
                    if (MewtocolManager.MewCommMemReadOnly(9779, 1, out wordData) != 0)
                    {
                        MewtocolManager.MewComClose();
                        errMsg = Resources.TC1000_00_02040;
                        MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                            Resources.TC0100_00_02360 + "\r\r" + errMsg,
                                            Resources.TC1000_00_01180,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Exclamation);
                        App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                        return;
                    }
                    #endregion
                    #region ロギングデータの読み込み - 取得

                    // Threaded by ref through every GetLoggingDataFromUnit call; the final value
                    // is stored on the new list with SetLastUseDevicePrimaryKey.
                    UInt16 lastUseDevicePrimaryKey = 0;
                    List<LoggingData> loggingDataList = new List<LoggingData>();

                    //ロギングデータの読み込み(トリガー条件数分)
                    for (UInt16 i = 0; i < 16; i++)
                    {
                        // A trigger is fetched only when both words have its bit set: 9779 =
                        // 0x0003 and 9777 = 0x0002 fetch trigger 1 alone.
                        if (CommonFunc.checkBitFlag(wordData, i) && CommonFunc.checkBitFlag(bufPTLGSw, i))
                        {
                            string p_errMsg;
                            LoggingData ld;
                            if (GetLoggingDataFromUnit(i, out ld, ref lastUseDevicePrimaryKey, out p_errMsg, true) != 0)
                            {
                                MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                                Resources.TC0100_00_02360 + "\r\r" + p_errMsg,
                                                Resources.TC1000_00_01180,
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Exclamation);

                                MewtocolManager.MewComClose();
                                // A transfer error leaves the timer stopped; other receive or
                                // parse failures let polling resume.
                                if (p_errMsg != Resources.TC1000_00_02040)
                                {
                                    dispatcherTimer.Start();
                                }
                                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                                return;
                            }
                            loggingDataList.Add(ld);

                            importTriggerData = true;
                        }
                        else
                        {
                            // Unfetched triggers get an empty LoggingData so loggingDataList
                            // always has 16 entries indexed by trigger number, which the next loop
                            // relies on.
                            LoggingData ld = new LoggingData();
                            loggingDataList.Add(ld);
                        }
                    }

                    //アップロード取得したトリガー条件リストを作成する
                    TriggerConditionsDataList triggerConditionDataList = new TriggerConditionsDataList();
                    triggerConditionDataList.Clear();

                    TriggerConditionsData triggerConditionData;
                    // The colour index runs across all triggers: trigger 0 with two word devices
                    // and one bit device uses 0, 1 and 2, and trigger 1's first device gets 3, so
                    // colours do not repeat between triggers.
                    int j = 0;
                    for (UInt16 i = 0; i < 16; i++)
                    {
                        //アップロードされたロギングデータが存在するか判定する
                        if (loggingDataList[i].SamplingDataCount > 0)
                        {
                            //TriggerConditionsDataクラスの初期化
                            triggerConditionData = new TriggerConditionsData(loggingDataList[i].TriggerConditions_IncludedInUploadData);

                            triggerConditionData.LoggingData = new LoggingData();
                            triggerConditionData.LoggingData.SamplingDataCount = loggingDataList[i].SamplingDataCount;
                            triggerConditionData.LoggingData.LoggingExecuteDateTime = loggingDataList[i].LoggingExecuteDateTime;
                            triggerConditionData.LoggingData.LoggingDataListForWordOrDwordList = loggingDataList[i].LoggingDataListForWordOrDwordList;
                            triggerConditionData.LoggingData.LoggingDataListForBitList = loggingDataList[i].LoggingDataListForBitList;

                            foreach (var device in triggerConditionData.DeviceListForWordAndDword)
                            {
                                // Every uploaded device is drawn by default, each with its own
                                // colour.
                                device.IsDrawOnGraph = true;
                                device.GraphColor = CommonFunc.GetRgbColorFromIndex(j++);
                            }
                            foreach (var device in triggerConditionData.DeviceListForBit)
                            {
                                device.IsDrawOnGraph = true;
                                device.GraphColor = CommonFunc.GetRgbColorFromIndex(j++);
                            }
                        }
                        else
                        {
                            //TriggerConditionsDataクラスの初期化
                            triggerConditionData = new TriggerConditionsData(i);
                        }
                        triggerConditionDataList.Add(triggerConditionData);
                    }
                    triggerConditionDataList.SetLastUseDevicePrimaryKey(lastUseDevicePrimaryKey);

                    //クラスに反映
                    App.Doc.TriggerConditionDataList = triggerConditionDataList;


                    App.Doc.TriggerConditionDataList.SetDevicePrimaryKeyForLoggingData();
                    // UpdateAllWindow is passed false here, as opposed to true after a project
                    // load.
                    App.Doc.UpdateAllWindow(false);
                    #endregion
                }
                else
                {
                    errMsg = Resources.TC1000_00_01780;
                    MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                        Resources.TC0100_00_02360 + "\r\r" + errMsg,
                                        Resources.TC1000_00_01180,
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Exclamation);
                    App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                    return;
                }

                // importTriggerData is set only when at least one trigger was received; otherwise
                // the TC0100_00_02370 message is shown.
                if (importTriggerData)
                {
                    MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                    Resources.TC0100_00_02350,
                                    Resources.TC1000_00_01180,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                    Resources.TC0100_00_02370,
                                    Resources.TC1000_00_01180,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
                }

                //作業用フォルダの削除
                try
                {
                    System.IO.Directory.Delete(CommonFunc.getWorkFolderPathForTmpFiles(), true);
                }
                catch
                {
                }

                // The link is closed only on the path that reaches the end of the try.
                MewtocolManager.MewComClose();
            }
            catch(Exception)
            {
                errMsg = Resources.TC1000_00_01760;
                MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                Resources.TC0100_00_02360 + "\r\r" + errMsg,
                                Resources.TC1000_00_01180,
                                MessageBoxButton.OK,
                                MessageBoxImage.Exclamation);

                // Any exception, including a parse failure or indexing error, shows a generic
                // message and restarts polling.
                dispatcherTimer.Start();
                return;
            }

            // On the normal path errMsg is still empty, so the timer is restarted here.
            if (errMsg != Resources.TC1000_00_02040 && errMsg != Resources.TC1000_00_01780)
            {
                dispatcherTimer.Start();
            }

            //Ribbon-Buttonの制御
            App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();

            return;
        }

        bool CanExecuteUploadLoggingData()
        {
            LoggingMonitorData triggerOn = App.Doc.LoggingMonitorVM.MonitorDataList
                                               .Where(x => x.LoggingAllow == true)
                                               .FirstOrDefault();
            return (MewtocolManager.IsMewCommOnline && triggerOn == null);
        }
        
        /// <summary>
        /// Exports each trigger that holds logging data to CSV in the work folder. The file name
        /// uses the 1-based trigger number: TriggerInnerNo 0 gives LogginData01.csv. The first
        /// failing export stops the loop with an error, so files for later triggers are not
        /// written.
        /// </summary>
        void ExecuteUploadAndCsvExportLoggingData_ForEngMode()
        {
            if (MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                Resources.TC0100_00_03090,
                                "CMTimeChart",
                                MessageBoxButton.OKCancel,
                                MessageBoxImage.Question) != MessageBoxResult.OK)
            {
                return;
            }

            //Logingデータを持っているか
            if (App.Doc.TriggerConditionDataList.CheckIsExistLoggingData())//少なくとも１つは持っている場合
            {
                foreach (var triggerCondition in App.Doc.TriggerConditionDataList)
                {
                    if (App.Doc.TriggerConditionDataList.CheckIsExistLoggingData(triggerCondition.TriggerInnerNo))
                    {
                        string workFolderPath = string.Empty;
                        // createWorkFolder fills workFolderPath and is called again for each
                        // exported trigger.
                        CommonFunc.createWorkFolder(ref workFolderPath);

                        string fileName = "LogginData" + (triggerCondition.TriggerInnerNo + 1).ToString("00") + ".csv";

                        if (triggerCondition.LoggingData.exportCsvforEngMode(triggerCondition.TriggerInnerNo,
                                                                             Path.Combine(workFolderPath, fileName)) != 0)
                        {
                            MessageBox.Show(Resources.TC0100_00_03100 + "\r",
                                            "CMTimeChart",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Exclamation);

                            return;
                        }
                    }
                }

                MessageBox.Show(Resources.TC0100_00_03120, //処理を完了しました
                                "CMTimeChart",
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
            }
            else//1つも持っていない場合
            {
                // With no logging data at all, a message is shown and nothing is written.
                MessageBox.Show(Resources.TC0100_00_03130 + "\r",
                                "CMTimeChart",
                                MessageBoxButton.OK,
                                MessageBoxImage.Exclamation);
                return;
            }

            return;
        }

        bool CanExecuteUploadAndCsvExportLoggingData_ForEngMode()
        {
            return true;
        }

        /// <summary>
        /// Clears one trigger's conditions after confirmation. Only a boxed UInt16 parameter is
        /// handled, so any other parameter type, such as a boxed int, does nothing. The prompt
        /// shows the 1-based number, so parameter 0 is shown as 1, and it gains an extra line when
        /// that trigger holds logging data.
        /// </summary>
        void ExcuteTriggerData_Init(Object parameter)
        {
            if (parameter is UInt16)
            {
                if (App.Doc.TriggerConditionDataList.CheckIsExistLoggingData((UInt16)parameter))
                {

                    if (MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                        Resources.TC0100_00_00020 + ":" + ((UInt16)parameter + 1) + "\r" +
                        Resources.TC0100_00_03170 + "\r" +
                        Resources.TC0100_00_03180 + "\r" +
                        Resources.TC0100_00_03190,
                        "CMTimeChart",
                        MessageBoxButton.OKCancel,
                        MessageBoxImage.Question) != MessageBoxResult.OK)
                    {
                        return;
                    }
                }
                else
                {
                    if (MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                        Resources.TC0100_00_00020 + ":" + ((UInt16)parameter + 1) + "\r" + Resources.TC0100_00_03170 + "\r" + Resources.TC0100_00_03190,
                        "CMTimeChart",
                        MessageBoxButton.OKCancel,
                        MessageBoxImage.Question) != MessageBoxResult.OK)
                    {
                        return;
                    }

                }

                // 指定データ初期化(Clear)
                App.Doc.TriggerConditionDataList.ClearTrigerConditionsData((UInt16)parameter);

              
            }
        }

        /// <summary>
        /// Imports a .log file while offline. It confirms first if trigger conditions are already
        /// set, parses the file with GetLoggingDataFromLogFile, and builds 16 slots where only the
        /// slot equal to the file's TriggerInnerNo receives data. That list replaces
        /// App.Doc.TriggerConditionDataList and the windows are refreshed.
        /// </summary>
        void ExecuteImportLoggingData()
        {

            #region オフライン状態でログファイルを取り込む場合
            bool importTriggerData = false;
            string errMsg = string.Empty;

            // The confirmation appears only when the document already holds usable trigger
            // conditions that the import would replace.
            if (App.Doc.TriggerConditionDataList.CheckEnableTriggerConditionsData())
            {
                if (MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                    Resources.TC0100_00_02490,
                                    "CMTimeChart",
                                    MessageBoxButton.OKCancel,
                                    MessageBoxImage.Question) != MessageBoxResult.OK)
                {
                    return;
                }
            }

            OpenFileDialog oFileDialog = new OpenFileDialog();
            oFileDialog.FileName = string.Empty;
            oFileDialog.DefaultExt = ".log";
            oFileDialog.Title = Resources.TC0100_00_03200;// インポート対象を選択してください
            oFileDialog.Filter = Resources.TC0100_00_03250;

            var result = oFileDialog.ShowDialog();

            if (result == true)
			{
                string openFile = oFileDialog.FileName;

                try
				{
                    UInt16 lastUseDevicePrimaryKey = 0;
                    List<LoggingData> loggingDataList = new List<LoggingData>();
                    LoggingData loggingData = new LoggingData();

                    // ロギングデータファイルの解析を行う
                    string p_errMsg;
                    LoggingData ld;

                    if (GetLoggingDataFromLogFile(openFile, out ld, ref lastUseDevicePrimaryKey, out p_errMsg, true) != 0)
                    {
                        MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                        Resources.TC0100_00_03220 + "\r\r" + p_errMsg,
                                        "CMTimeChart",
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Exclamation);
                        // A parse failure shows the parser's message and leaves the document
                        // unchanged.
                        return;
                    }
                    loggingData = ld;
                    importTriggerData = true;                    

                    //取得したトリガ条件リストを作成する

                    TriggerConditionsDataList triggerConditionDataList = new TriggerConditionsDataList();
                    triggerConditionDataList.Clear();

                    TriggerConditionsData triggerConditionData;
                    int j = 0;
                    //トリガ条件最大数まで作成
                    for (UInt16 i = 0; i < 16; i++)
                    {
                        //ロギングデータのトリガー番号に一致する場合に設定
                        if ((loggingData.TriggerInnerNo == i) && (loggingData.SamplingDataCount > 0))
                        {
                            //TriggerConditionsDataクラスの初期化
                            triggerConditionData = new TriggerConditionsData(loggingData.TriggerConditions_IncludedInUploadData);

                            triggerConditionData.LoggingData = new LoggingData();
                            triggerConditionData.LoggingData.SamplingDataCount = loggingData.SamplingDataCount;
                            triggerConditionData.LoggingData.LoggingExecuteDateTime = loggingData.LoggingExecuteDateTime;
                            triggerConditionData.LoggingData.LoggingDataListForWordOrDwordList = loggingData.LoggingDataListForWordOrDwordList;
                            triggerConditionData.LoggingData.LoggingDataListForBitList = loggingData.LoggingDataListForBitList;

                            foreach (var device in triggerConditionData.DeviceListForWordAndDword)
                            {
                                device.IsDrawOnGraph = true;
                                // Colour indexes start at 0 for the imported trigger's word
                                // devices and continue through its bit devices.
                                device.GraphColor = CommonFunc.GetRgbColorFromIndex(j++);
                            }
                            foreach (var device in triggerConditionData.DeviceListForBit)
                            {
                                device.IsDrawOnGraph = true;
                                device.GraphColor = CommonFunc.GetRgbColorFromIndex(j++);
                            }
                        }
                        else
                        {
                            //ロギングデータが存在しない場合、初期化されたトリガデータを設定
                            triggerConditionData = new TriggerConditionsData(i);
                            
                        }
                        
                        triggerConditionDataList.Add(triggerConditionData);
                    }
                    triggerConditionDataList.SetLastUseDevicePrimaryKey(lastUseDevicePrimaryKey);

                    
                    //クラスに反映
                    App.Doc.TriggerConditionDataList = triggerConditionDataList;

                    //DeviceClassへの反映
                    App.Doc.TriggerConditionDataList.SetDevicePrimaryKeyForLoggingData();

                    //画面に反映
                    App.Doc.UpdateAllWindow(false);                    

                    if (importTriggerData)
                    {
                        MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                        Resources.TC0100_00_03230,
                                        "CMTimeChart",
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                        Resources.TC0100_00_03240,
                                        "CMTimeChart",
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Exclamation);
                    }
                }
                catch (Exception)
                {
                    // Exceptions from reading, parsing or rebuilding end here; App.Doc is replaced
                    // only after the loop completes, so a failure before that leaves the old list.
                    errMsg = Resources.TC1000_00_01760;
                    MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                    Resources.TC0100_00_03220 + "\r\r" + errMsg,
                                    "CMTimeChart",
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
                    return;
                }
			}
            #endregion
        }

        bool CanExecuteImportLoggingData()
        {
            return true;
        }

        #endregion

        #region Privateメソッド
        ///------<summary>
        /// トリガー条件のロギングデータをグラフに反映する
        ///------</summary>
        ///------<param name="p_TriggerConditionsData">トリガー条件のロギングデータ</param>
        ///------<param name="p_TimeScaleInterval">時間軸の間隔</param>
        ///------<param name="p_MakedTimeScaleCount">現在作成済みの時間軸の個数(＝時間軸の最大値 )</param>
        ///------<param name="p_IsAfterProjectFileLoad">プロジェクトファイルのロード後か否か</param>
        ///------<returns>true:正常終了 、false:エラー</returns>
        private bool DrawGraphOnTimeChart(
                                        TriggerConditionsData p_TriggerConditionsData,
                                        long p_TimeScaleInterval,
                                        ref int p_MakedTimeScaleCount,
                                        bool p_IsAfterProjectFileLoad)
        {
            // Returns false without drawing when there is no trigger, a zero sampling period or no
            // samples.
            if (p_TriggerConditionsData == null ||
                p_TriggerConditionsData.SamplingPeriod == decimal.Zero ||
                p_TriggerConditionsData.SamplingDataCount == 0)
            {
                return false;
            }


            // Number of time-scale steps for this trigger: SamplingPeriod × 1000 / cycle,
            // truncated toward zero. A period of 2.5 with a cycle of 1000 gives 2500 / 1000 = 2.5,
            // so 2.
            int totalScaleCount = decimal.ToInt32(p_TriggerConditionsData.SamplingPeriod * 1000 / (int)App.CommunicationCycle);

            TimeChartData timeChartData = App.Doc.MainFrame.ChartView.ChartData;

            //時間軸の作成
            long timeScaleValue = p_TimeScaleInterval * p_MakedTimeScaleCount;
            // Entries run from p_MakedTimeScaleCount up to totalScaleCount inclusive, each value
            // being index × step. With step 100, starting at 0 and a total of 2, the entries are
            // (0,0), (1,100) and (2,200).
            List<ScaleTimeProperty> ScaleTimes = new List<ScaleTimeProperty>();
            for (int i = p_MakedTimeScaleCount; i <= totalScaleCount; i++)
            {
                ScaleTimeProperty stp = new ScaleTimeProperty(i, timeScaleValue);
                timeScaleValue += p_TimeScaleInterval;
                ScaleTimes.Add(stp);
            }

            // Overwritten with this trigger's total, which is where the next trigger's loop
            // starts.
            p_MakedTimeScaleCount = totalScaleCount;

            if (ScaleTimes.Count() > 0)
            {
                timeChartData.XAxis.AddScaleTimes(ScaleTimes);
            }

            //Word型、Dword型のデータをグラフ化
            foreach (var device in p_TriggerConditionsData.DeviceListForWordAndDword
                                      .OrderBy(d => d.DeviceIndexNo) )
            {
                // Series are keyed by DevicePrimaryKey and added in DeviceIndexNo order.
                SeriesData seriesData = new SeriesData(device.DevicePrimaryKey);
                seriesData.Series.SeriesName = device.Description;

                if (p_IsAfterProjectFileLoad == false)
                {
                    // Fresh data uses the full range of the device type as the scale: I16 gives
                    // -32768 to 32767 and U32 gives 0 to 4294967295. An unknown type returns
                    // false, and series added for earlier devices stay on the chart.
                    switch (device.DeviceType)
                    {
                        case LoggingDevice.EnumDeviceType.U16:
                            seriesData.Series.DataType = TimeChartData.DataTypes.UInt;
                            seriesData.Series.ScaleMaxValue = (long)ushort.MaxValue;
                            seriesData.Series.ScaleMinValue = (long)ushort.MinValue;
                            break;
                        case LoggingDevice.EnumDeviceType.I16:
                            seriesData.Series.DataType = TimeChartData.DataTypes.Int;
                            seriesData.Series.ScaleMaxValue = (long)short.MaxValue;
                            seriesData.Series.ScaleMinValue = (long)short.MinValue;
                            break;
                        case LoggingDevice.EnumDeviceType.U32:
                            seriesData.Series.DataType = TimeChartData.DataTypes.UInt;
                            seriesData.Series.ScaleMaxValue = (long)uint.MaxValue;
                            seriesData.Series.ScaleMinValue = (long)uint.MinValue;
                            break;
                        case LoggingDevice.EnumDeviceType.I32:
                            seriesData.Series.DataType = TimeChartData.DataTypes.Int;
                            seriesData.Series.ScaleMaxValue = (long)int.MaxValue;
                            seriesData.Series.ScaleMinValue = (long)int.MinValue;
                            break;
                        //処理に不備があるときは、false
                        default:
                            return false;
                    }
                }
                else
                {
                    // After a project load the saved scale limits are reused instead of type
                    // ranges. DataType is not set on this branch.
                    seriesData.Series.ScaleMaxValue = device.ScaleMaxValue;
                    seriesData.Series.ScaleMinValue = device.ScaleMinValue;
                }
                
                seriesData.Series.SeriesColor = device.GraphColor;
                seriesData.Series.Visibled = device.IsDrawOnGraph;

                if (p_IsAfterProjectFileLoad)
                {
                    // The saved maximum grid is stored one higher than the chart's value, hence
                    // the -1.
                    seriesData.Series.ScaleMaxGrid = device.ScaleMaxGrid - 1;
                    seriesData.Series.ScaleMinGrid = device.ScaleMinGrid;
                    seriesData.Series.ScaleInterval = (uint)device.YAxisSCaleInterval;
                }

                timeChartData.Series.Add(seriesData);

                bool IsFirst = false;
                int scaleTimeCount = 0;
                List<SeriesDataValue> xValues = new List<SeriesDataValue>();
                //無効デバイスを含んだときにデバイスのインデックスNOが範囲外を指さないよう判定する
                if (p_TriggerConditionsData.LoggingData.LoggingDataListForWordOrDwordList.Count() > device.DeviceIndexNo)
                {
                    // Set only when the device has a data list; IsFirst makes the first sample
                    // produce an extra point.
                    IsFirst = true;
                    foreach (var value in p_TriggerConditionsData.LoggingData.LoggingDataListForWordOrDwordList[device.DeviceIndexNo].loggingDataList)
                    {
                        SeriesDataValue xValue;
                        // TimeSpan counts 100 ns ticks, so the ×10000 treats SamplingPeriod as
                        // milliseconds. The (long) cast drops the fraction first. A period of 100
                        // with 50 samples gives 100 × 10000 / 50 = 20000 ticks per step,
                        // multiplied by scaleTimeCount + 1.
                        System.TimeSpan xAxisValue = new System.TimeSpan((long)p_TriggerConditionsData.SamplingPeriod * 10000 /
                                        (long)p_TriggerConditionsData.SamplingDataCount *
                                        (scaleTimeCount + 1));

                        switch (device.DeviceType)
                        {
                            case LoggingDevice.EnumDeviceType.U16:
                                // The first sample is emitted twice: once at index 0 with time 0,
                                // then again at index 1 with the time computed above. The series
                                // therefore has a point at time 0.
                                if (IsFirst)
                                {
                                    xValue = new SeriesDataValue(scaleTimeCount, (ushort)value, 0);
                                    xValues.Add(xValue);
                                    scaleTimeCount++;
                                    IsFirst = false;
                                }
                                xValue = new SeriesDataValue(scaleTimeCount, (ushort)value, xAxisValue);
                                break;
                            case LoggingDevice.EnumDeviceType.I16:
                                if (IsFirst)
                                {
                                    xValue = new SeriesDataValue(scaleTimeCount, (short)value, 0);
                                    xValues.Add(xValue);
                                    scaleTimeCount++;
                                    IsFirst = false;
                                }
                                xValue = new SeriesDataValue(scaleTimeCount, (short)value, xAxisValue);
                                break;
                            case LoggingDevice.EnumDeviceType.U32:
                                if (IsFirst)
                                {
                                    xValue = new SeriesDataValue(scaleTimeCount, (uint)value, 0);
                                    xValues.Add(xValue);
                                    scaleTimeCount++;
                                    IsFirst = false;
                                }
                                xValue = new SeriesDataValue(scaleTimeCount, (uint)value, xAxisValue);
                                break;
                            case LoggingDevice.EnumDeviceType.I32:
                                if (IsFirst)
                                {
                                    xValue = new SeriesDataValue(scaleTimeCount, (int)value, 0);
                                    xValues.Add(xValue);
                                    scaleTimeCount++;
                                    IsFirst = false;
                                }
                                xValue = new SeriesDataValue(scaleTimeCount, (int)value, xAxisValue);
                                break;
                            //処理に不備があるときは、false
                            default:
                                return false;
                        }
                        xValues.Add(xValue);

                        scaleTimeCount++;
                    }

                    // Points are collected in a list and added in one call instead of one at a
                    // time.
                    seriesData.Values.AddItems(xValues);
                }
            }

            //Bit型のデータをグラフ化
            foreach (var device in p_TriggerConditionsData.DeviceListForBit
                                        .OrderBy(d => d.DeviceIndexNo))
            {
                SeriesData seriesData = new SeriesData(device.DevicePrimaryKey);
                seriesData.Series.SeriesName = device.Description;

                //ビット型なので誤動作防止
                seriesData.Series.DataType = TimeChartData.DataTypes.Bit;
                seriesData.Series.SeriesColor = device.GraphColor;
                seriesData.Series.Visibled = device.IsDrawOnGraph;

                if (p_IsAfterProjectFileLoad == true)
                {
                    seriesData.Series.ScaleMaxGrid = device.ScaleMaxGrid - 1;
                    seriesData.Series.ScaleMinGrid = device.ScaleMinGrid;
                    seriesData.Series.ScaleInterval = (uint)device.YAxisSCaleInterval;
                }

                timeChartData.Series.Add(seriesData);

                bool IsFirst = false;
                int scaleTimeCount = 0;
                List<SeriesDataValue> xValues = new List<SeriesDataValue>();
                //無効デバイスを含んだときにデバイスのインデックスNOが範囲外を指さないよう判定する
                if (p_TriggerConditionsData.LoggingData.LoggingDataListForBitList.Count() > device.DeviceIndexNo)
                {
                    IsFirst = true;
                    foreach (var value in p_TriggerConditionsData.LoggingData.LoggingDataListForBitList[device.DeviceIndexNo].loggingDataList)
                    {
                        System.TimeSpan xAxisValue = new System.TimeSpan((long)p_TriggerConditionsData.SamplingPeriod * 10000 /
                                (long)p_TriggerConditionsData.SamplingDataCount * (scaleTimeCount + 1));

                        SeriesDataValue xValue;
                        if (IsFirst)
                        {
                            xValue = new SeriesDataValue(scaleTimeCount, (ushort)value, 0);
                            xValues.Add(xValue);
                            scaleTimeCount++;
                            IsFirst = false;
                        }
                        // Bit samples go through the same IsFirst double-point construction as
                        // word samples, cast to ushort.
                        xValue = new SeriesDataValue(scaleTimeCount, (ushort)value, xAxisValue);

                        xValues.Add(xValue);

                        scaleTimeCount++;
                    }

                    seriesData.Values.AddItems(xValues);
                }
            }
            return true;
        }

        ///---<summary>
        /// オンライン状態を監視し、ロギングモニタの表示を更新する
        ///---</summary>  
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Tick handler. It stops the timer first so that a long tick, or a modal message box
            // that pumps messages, cannot start another tick. The finally block restarts it only
            // when continued is true. Failure paths and an offline request return with continued
            // false, so polling stays stopped until an online action restarts it.
            bool continued = false;
            dispatcherTimer.Stop();
            try
            {
                // With no document or monitor view model, continued stays false and polling stops
                // for good.
                if (App.Doc != null && App.Doc.LoggingMonitorVM != null)
                {
                    if (!MewtocolManager.IsMewCommOnline)
                    {
                        // Not online yet: one attempt to open the link is made. A failure resets
                        // the monitor, shows TC1000_00_01780 and stops polling.
                        if (!MewtocolManager.MewComOnline())
                        {
                            App.Doc.LoggingMonitorVM.InitializeMonitorValue();
                            MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                            Resources.TC1000_00_01780,
                                            "CMTimeChart",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Exclamation);
                            // Called with the main window's handle right after the message box is
                            // closed.
                            Win32API.ClearMouseMessageBuffer((new WindowInteropHelper((System.Windows.Window)App.Doc.MainFrame)).Handle);
                            App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                            return;
                        }
                        
                        //まだ通信中
                        App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                    }

                    bool continueMonitor;
                    // ReDrawMonitorValue decides continued and fills continueMonitor; the online
                    // menus are refreshed afterwards because monitor rows drive their CanExecute.
                    continued = App.Doc.LoggingMonitorVM.ReDrawMonitorValue(out continueMonitor);

                    App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();

                    // A true continueMonitor closes the link, resets the monitor, shows
                    // TC1000_00_01920 and returns before continued is set true below.
                    if (continueMonitor)
                    {
                        //「通信に不備がありました」が出る箇所
                        MewtocolManager.MewComClose();
                        App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();

                        App.Doc.LoggingMonitorVM.InitializeMonitorValue();
                        MessageBox.Show((System.Windows.Window)App.Doc.MainFrame,
                                        Resources.TC1000_00_01920,
                                        "CMTimeChart",
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Exclamation);
                        Win32API.ClearMouseMessageBuffer((new WindowInteropHelper((System.Windows.Window)App.Doc.MainFrame)).Handle);
                        return;
                    }

                    // An offline request set by Dispose is honoured only here: the flag is cleared
                    // and the link closed, and no restart follows.
                    if (RequestOffline)
                    {
                        RequestOffline=false;
                        MewtocolManager.MewComClose();
                        App.Doc.LoggingMonitorVM.InitializeMonitorValue();
                        App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                        return;
                    }

                    continued = true;
                }
            }
            catch (Exception ex)
            {
                // On an exception continued keeps whatever value it had, so polling resumes only
                // if ReDrawMonitorValue had already returned true.
                App.Doc.LoggingMonitorVM.InitializeMonitorValue();
                CommonFunc.ProcException(ex, true);
                
            }
            finally
            {
                if (continued)
                {
                    dispatcherTimer.Start();
                }
            }
        }

		///---<summary>
		/// タイトルの制御
		///---</summary>  
        private void SetWindowTitle(string p_projectFileName, bool p_IsSaveLock, bool p_IsReadOnly)
		{
			// Builds the caption as file name, then the save-lock tag, then the read-only tag,
			// then " - CMTimeChart". A.cmt with both flags becomes "A.cmt[TC1000_00_01720
			// text][TC1000_00_01710 text] - CMTimeChart".
			string readOnly = string.Empty;
			string saveLock = string.Empty;

			if (p_IsSaveLock)
			{
				saveLock = "[" + Resources.TC1000_00_01720 + "]";
			}

			if (p_IsReadOnly)
			{
				readOnly = "[" + Resources.TC1000_00_01710 + "]";
			}

			// The parameter is used only for this emptiness test; the displayed name comes from
			// App.ProjectFilePath, which callers set to the same path just before.
			if (p_projectFileName.Trim() != string.Empty)
			{
                Title = Path.GetFileName(App.ProjectFilePath) + saveLock + readOnly + " - CMTimeChart";                
			}
			else
			{
				Title = "CMTimeChart";
			}
		}

        /// <summary>
        /// Looks up the download item in both trees, raises CanExecuteChanged on each, and sets
        /// IsFullColorIcon to the current CanExecute result so the icon colour matches the enabled
        /// state.
        /// </summary>
        public void RaiseCanExecuteDownloadTriggerConditionsData()
        {
            MainMenu hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.OnlineLoggingDownload, Menu.MenuItems);
            ViewModelCommand hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteDownloadTriggerConditionsData();

            hf = ToolBar.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.OnlineLoggingDownload, ToolBar.MenuItems);
            hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteDownloadTriggerConditionsData();
        }

        /// <summary>
        /// Refreshes download, start, stop and upload in both the menu and the toolbar, eight items
        /// in all, and recomputes each icon from the same CanExecute methods.
        /// </summary>
        public void RaiseCanExecuteOnlineMenu()
        {
            MainMenu hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.OnlineLoggingDownload, Menu.MenuItems);
            ViewModelCommand hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteDownloadTriggerConditionsData();

            hf = ToolBar.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.OnlineLoggingDownload, ToolBar.MenuItems);
            hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteDownloadTriggerConditionsData();


            hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.OnlineLoggingStart, Menu.MenuItems);
            hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteLoggingStart();

            hf = ToolBar.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.OnlineLoggingStart, ToolBar.MenuItems);
            hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteLoggingStart();

            hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.OnlineLoggingStop, Menu.MenuItems);
            hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteLoggingStop();

            hf = ToolBar.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.OnlineLoggingStop, ToolBar.MenuItems);
            hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteLoggingStop();

            hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.OnlineLoggingUpload, Menu.MenuItems);
            hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteUploadLoggingData();

            hf = ToolBar.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.OnlineLoggingUpload, ToolBar.MenuItems);
            hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteUploadLoggingData();

        }

        /// <summary>
        /// Select A and Select B are refreshed in the main menu only, with no icon update.
        /// </summary>
        public void RaiseCanExecuteCursorSelectA()
        {
            MainMenu hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectA, Menu.MenuItems);
            ViewModelCommand hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
        }

        public void RaiseCanExecuteCursorSelectB()
        {
            MainMenu hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectB, Menu.MenuItems);
            ViewModelCommand hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Select AB is also refreshed in the toolbar and gets an icon update;
        /// CanExecuteCursorSelectAB is always true, so the icon is always full colour.
        /// </summary>
        public void RaiseCanExecuteCursorSelectAB()
        {
            MainMenu hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectAB, Menu.MenuItems);
            ViewModelCommand hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();

            hf.IsFullColorIcon = CanExecuteCursorSelectAB();

            MainMenu hf2 = ToolBar.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorSelectAB, ToolBar.MenuItems);
            ViewModelCommand hc2 = hf2.Command as ViewModelCommand;
            hc2.RaiseCanExecuteChanged();
            hf2.IsFullColorIcon = CanExecuteCursorSelectAB();
        }

        public void RaiseCanExecuteCursorMoveA()
        {
            MainMenu hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorMoveA, Menu.MenuItems);
            ViewModelCommand hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteCursorMoveA();

            MainMenu hf2 = ToolBar.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorMoveA, ToolBar.MenuItems);
            ViewModelCommand hc2 = hf2.Command as ViewModelCommand;
            hc2.RaiseCanExecuteChanged();
            hf2.IsFullColorIcon = CanExecuteCursorMoveA();
        }

        public void RaiseCanExecuteCursorMoveB()
        {
            MainMenu hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorMoveB, Menu.MenuItems);
            ViewModelCommand hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteCursorMoveB();

            MainMenu hf2 = ToolBar.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorMoveB, ToolBar.MenuItems);
            ViewModelCommand hc2 = hf2.Command as ViewModelCommand;
            hc2.RaiseCanExecuteChanged();
            hf2.IsFullColorIcon = CanExecuteCursorMoveB();

        }

        public void RaiseCanExecuteCursorMoveT()
        {
            MainMenu hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorMoveT, Menu.MenuItems);
            ViewModelCommand hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteCursorMoveT();

            MainMenu hf2 = ToolBar.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.CursorMoveT, ToolBar.MenuItems);
            ViewModelCommand hc2 = hf2.Command as ViewModelCommand;
            hc2.RaiseCanExecuteChanged();
            hf2.IsFullColorIcon = CanExecuteCursorMoveT();

        }

        /// <summary>
        /// Search is refreshed in both trees with its icon; Jump, SearchNext and SearchPrev are
        /// refreshed in the main menu only.
        /// </summary>
        public void RaiseCanExecuteSearchNext()
        {
            MainMenu hf = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.Search, Menu.MenuItems);
            ViewModelCommand hc = hf.Command as ViewModelCommand;
            hc.RaiseCanExecuteChanged();
            hf.IsFullColorIcon = CanExecuteSearch();

            MainMenu hf2 = ToolBar.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.Search, ToolBar.MenuItems);
            ViewModelCommand hc2 = hf2.Command as ViewModelCommand;
            hc2.RaiseCanExecuteChanged();
            hf2.IsFullColorIcon = CanExecuteSearch();

            MainMenu hf3 = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.Jump, Menu.MenuItems);
            ViewModelCommand hc3 = hf3.Command as ViewModelCommand;
            hc3.RaiseCanExecuteChanged();

            MainMenu hf4 = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.SearchNext, Menu.MenuItems);
            ViewModelCommand hc4 = hf4.Command as ViewModelCommand;
            hc4.RaiseCanExecuteChanged();

            MainMenu hf5 = Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.SearchPrev, Menu.MenuItems);
            ViewModelCommand hc5 = hf5.Command as ViewModelCommand;
            hc5.RaiseCanExecuteChanged();
        }

        #endregion

        #region for MewtocolComm (RS-TOOL経由のUNITとの送受信)

        /// <summary>
        /// Plcからデータを受信する(プログレスバー非表示)
        /// </summary>
        /// <param name="p_tgtDataID">受信対象のデータID</param>
        /// <param name="p_dstFileName">出力ファイル名</param>
        /// <param name="p_errorMessage">エラー時の詳細メッセージ</param>
        /// <returns></returns>
        public int receiveToolCommFileNoProgress(short p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, out string p_dstFileName, out string p_errorMessage)
        {
            // Silent receive. It returns -1 with TC1000_00_02050 when the link is not marked
            // online, and -1 with the busy check's message when the unit stays busy. Otherwise it
            // returns ReceiveToolCommFile's code. p_dstFileName is a bare file name that callers
            // combine with their work folder.
            p_dstFileName = string.Empty;
            p_errorMessage = string.Empty;
            int nRet = 0;

            //オンライン判定
            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_dstFileName = string.Empty;
                p_errorMessage = Resources.TC1000_00_02050;
                nRet = -1;

                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            //送受信時のError定義をfalseに初期化
            MewtocolManager.HasErrorToolOperationComm = false;

            //通信中かの判定
            if (CheckIsCommunicatingToolCommWithMessage(10, 100, out nRet, out p_errorMessage, false))
            {
                nRet = -1;
                //Ribbon-Buttonの制御
                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            //Plcからデータを受信する
            MewtocolManager.ReceiveToolCommFile(out nRet, p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage, false);

            //Ribbon-Buttonの制御
            App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();

            // A flagged transfer error replaces any message with TC1000_00_02040, the value
            // ExecuteUploadLoggingData and the other online actions test to keep polling stopped.
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                string local = string.Empty;
                p_errorMessage = local + Resources.TC1000_00_02040;
            }

            return nRet;
        }

        /// <summary>
        /// Plcからデータを受信する(プログレスバー表示)
        /// </summary>
        /// <param name="p_tgtDataID">受信対象のデータID</param>
        /// <param name="p_dstFileName">出力ファイル名</param>
        /// <param name="p_errorMessage">エラー時の詳細メッセージ</param>
        /// <returns></returns>
        public int receiveToolCommFileWithProgress(short p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, out string p_dstFileName, out string p_errorMessage)
        {
            // Same checks and result rules as the silent receive, but the transfer runs as the
            // action of a modal, non-cancelable ProcessingSplash. The lambda assigns the captured
            // nRet and local strings, which are copied to the outputs after the dialog closes.
            p_dstFileName = string.Empty;
            p_errorMessage = string.Empty;
            int nRet = 0;

            //オンライン判定
            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_dstFileName = string.Empty;
                p_errorMessage = Resources.TC1000_00_02050;
                nRet = -1;

                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            //送受信時のError定義をfalseに初期化
            MewtocolManager.HasErrorToolOperationComm = false;

            //通信中かの判定
            if (CheckIsCommunicatingToolCommWithMessage(10, 100, out nRet, out p_errorMessage, false))
            {
                nRet = -1;
                //Ribbon-Buttonの制御
                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            string dstFileName = string.Empty;
            string errorMessage = string.Empty;
            // The splash is stored in the static ProcessingSplashViewModel.ProcessWindow so code
            // outside this method can reach it while the transfer runs.
            ProcessingSplashViewModel.ProcessWindow
                = new ProcessingSplash(
                    Properties.Resources.TC1000_00_01790,
                    () =>
                    {
                        MewtocolManager.ReceiveToolCommFile(out nRet, p_tgtDataID, p_AddInfo, out dstFileName, out errorMessage, false);
                    },
                    App.Doc.MainFrame);

            ProcessingSplashViewModel.ProcessWindow.Topmost = false;
            ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = false;
            ProcessingSplashViewModel.ProcessWindow.VM.IsCancelable = false;
            // ShowDialog blocks until the splash closes itself, so the outputs below are read only
            // after the transfer action has finished.
            ProcessingSplashViewModel.ProcessWindow.ShowDialog();

            // DisplayDoEvents processes pending UI messages before the splash is closed and the
            // static reference cleared.
            CommonFunc.DisplayDoEvents();

            if (ProcessingSplashViewModel.ProcessWindow != null)
            {
                ProcessingSplashViewModel.ProcessWindow.Close();
                // Cleared so no stale splash stays in the static field for the next transfer.
                ProcessingSplashViewModel.ProcessWindow = null;
            }

            p_dstFileName = dstFileName;
            p_errorMessage = errorMessage;

            //Ribbon-Buttonの制御
            App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();

            if (MewtocolManager.HasErrorToolOperationComm)
            {
                string local = string.Empty;
                p_errorMessage = local + Resources.TC1000_00_02040;
            }

            return nRet;
        }

        /// <summary>
        /// Plcへデータを送信する(プログレスバー非表示)
        /// </summary>
        /// <param name="p_tgtDataID">送信対象のデータID</param>
        /// <param name="p_srcFileFullPathName">送信元ファイルのフルパスファイル名</param>
        /// <param name="p_errorMessage">エラー時の詳細メッセージ</param>
        /// <returns></returns>
        public int sendToolCommFileNoProgress(short p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, string p_srcFileFullPathName, out string p_errorMessage)
        {
            // Silent send with the same offline, busy and flagged-error rules as the silent
            // receive; the file at p_srcFileFullPathName is passed straight to SendToolCommFile.
            p_errorMessage = string.Empty;
            int nRet = 0;

            //オンライン判定
            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_errorMessage = Resources.TC1000_00_02050;
                nRet = -1;

                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            //送受信時のError定義をfalseに初期化
            MewtocolManager.HasErrorToolOperationComm = false;

            //通信中かの判定
            if (CheckIsCommunicatingToolCommWithMessage(10, 100, out nRet, out p_errorMessage, false))
            {
                nRet = -1;
                //Ribbon-Buttonの制御
                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            //Plcへデータを送信する
            MewtocolManager.SendToolCommFile(out nRet, p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage, false);

            //Ribbon-Buttonの制御
            App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();

            if (MewtocolManager.HasErrorToolOperationComm)
            {
                string local = string.Empty;
                p_errorMessage = local + Resources.TC1000_00_02040;
            }

            return nRet;
        }

        /// <summary>
        /// Plcへデータを送信する(プログレスバー表示)
        /// </summary>
        /// <param name="p_tgtDataID">送信対象のデータID</param>
        /// <param name="p_srcFileFullPathName">送信元ファイルのフルパスファイル名</param>
        /// <param name="p_errorMessage">エラー時の詳細メッセージ</param>
        /// <returns></returns>
        public int sendToolCommFileWithProgress(short p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, string p_srcFileFullPathName, out string p_errorMessage)
        {
            // Send counterpart of receiveToolCommFileWithProgress, running the transfer inside the
            // same non-cancelable splash. dstFileName is declared but only errorMessage and nRet
            // are produced.
            p_errorMessage = string.Empty;
            int nRet = 0;

            //オンライン判定
            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_errorMessage = Resources.TC1000_00_02050;
                nRet = -1;

                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            //送受信時のError定義をfalseに初期化
            MewtocolManager.HasErrorToolOperationComm = false;

            //通信中かの判定
            if (CheckIsCommunicatingToolCommWithMessage(10, 100, out nRet, out p_errorMessage, false))
            {
                nRet = -1;
                //Ribbon-Buttonの制御
                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            string dstFileName = string.Empty;
            string errorMessage = string.Empty;
            ProcessingSplashViewModel.ProcessWindow
                = new ProcessingSplash(
                    Properties.Resources.TC1000_00_01790,
                    () =>
                    {
                        MewtocolManager.SendToolCommFile(out nRet, p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out errorMessage, false);
                    },
                    App.Doc.MainFrame);

            ProcessingSplashViewModel.ProcessWindow.Topmost = false;
            ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = false;
            ProcessingSplashViewModel.ProcessWindow.VM.IsCancelable = false;
            ProcessingSplashViewModel.ProcessWindow.ShowDialog();

            CommonFunc.DisplayDoEvents();

            // Unlike the receive variant, Close is called without a null check on the static
            // splash reference.
            ProcessingSplashViewModel.ProcessWindow.Close();
            ProcessingSplashViewModel.ProcessWindow = null;

            p_errorMessage = errorMessage;

            //Ribbon-Buttonの制御
            App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();

            if (MewtocolManager.HasErrorToolOperationComm)
            {
                string local = string.Empty;
                p_errorMessage = local + Resources.TC1000_00_02040;
            }

            return nRet;
        }

        /// <summary>
        /// Plcへコマンドを実行する(プログレスバー非表示)
        /// </summary>
        /// <param name="p_tgtDataID">対象のデータID</param>
        /// <param name="p_errorMessage">エラー時の詳細メッセージ</param>
        /// <returns></returns>
        public int executeToolCommCommandNoProgress(short p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, out string p_errorMessage)
        {
            // Silent command with the same offline, busy and flagged-error rules as the file
            // transfers, but no file is involved; only p_AddInfo and the data ID are sent.
            p_errorMessage = string.Empty;
            int nRet = 0;

            //オンライン判定
            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_errorMessage = Resources.TC1000_00_02050;
                nRet = -1;

                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            //送受信時のError定義をfalseに初期化
            MewtocolManager.HasErrorToolOperationComm = false;

            //通信中かの判定
            if (CheckIsCommunicatingToolCommWithMessage(10, 100, out nRet, out p_errorMessage, false))
            {
                nRet = -1;
                //Ribbon-Buttonの制御
                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            //Plcへコマンドを実行する
            MewtocolManager.ExecuteToolCommCommand(out nRet, p_tgtDataID, p_AddInfo, out p_errorMessage);

            //Ribbon-Buttonの制御
            App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();

            if (MewtocolManager.HasErrorToolOperationComm)
            {
                string local = string.Empty;
                p_errorMessage = local + Resources.TC1000_00_02040;
            }

            return nRet;
        }

        /// <summary>
        /// Plcへコマンドを実行する(プログレスバー表示)
        /// </summary>
        /// <param name="p_tgtDataID">対象のデータID</param>
        /// <param name="p_errorMessage">エラー時の詳細メッセージ</param>
        /// <returns></returns>
        public int executeToolCommCommandWithProgress(short p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, out string p_errorMessage)
        {
            // Command counterpart run inside the non-cancelable splash; nRet and errorMessage are
            // captured from the lambda.
            p_errorMessage = string.Empty;
            int nRet = 0;

            //オンライン判定
            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_errorMessage = Resources.TC1000_00_02050;
                nRet = -1;

                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            //送受信時のError定義をfalseに初期化
            MewtocolManager.HasErrorToolOperationComm = false;

            //通信中かの判定
            if (CheckIsCommunicatingToolCommWithMessage(10, 100, out nRet, out p_errorMessage, false))
            {
                nRet = -1;
                //Ribbon-Buttonの制御
                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
                return nRet;
            }

            string errorMessage = string.Empty;
            ProcessingSplashViewModel.ProcessWindow
                = new ProcessingSplash(
                    Properties.Resources.TC1000_00_01790,
                    () =>
                    {
                        MewtocolManager.ExecuteToolCommCommand(out nRet, p_tgtDataID, p_AddInfo, out errorMessage);
                    },
                    App.Doc.MainFrame);

            ProcessingSplashViewModel.ProcessWindow.Topmost = false;
            ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = false;
            ProcessingSplashViewModel.ProcessWindow.VM.IsCancelable = false;
            ProcessingSplashViewModel.ProcessWindow.ShowDialog();

            CommonFunc.DisplayDoEvents();
            ProcessingSplashViewModel.ProcessWindow.Close();
            ProcessingSplashViewModel.ProcessWindow = null;

            p_errorMessage = errorMessage;

            //Ribbon-Buttonの制御
            App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();

            if (MewtocolManager.HasErrorToolOperationComm)
            {
                string local = string.Empty;
                p_errorMessage = local + Resources.TC1000_00_02040;
            }

            return nRet;
        }

        /// <summary>
        /// オンライン状態を判定し、指定の回数応答可能かを確認する
        /// </summary>
        /// <param name="p_retryCount">通信再試行回数</param> 
        /// <param name="p_retryInterval">再試行時間</param> 
        /// <param name="p_nRet">再試行の結果</param> 
        /// <param name="p_errorMessage">再試行最終結果によるエラーメッセージ</param> 
        /// <param name="p_makeOnline">オンライン接続の判定を行うか(false：従来通り,true:判定を行う)</param> 
        /// <returns>通信を行えなかった場合はtrue</returns>  
        public bool CheckIsCommunicatingToolCommWithMessage(
                                                            UInt16 p_retryCount,
                                                            UInt16 p_retryInterval,
                                                            out int p_nRet,
                                                            out string p_errorMessage,
                                                            bool p_makeOnline)
        {
            // Returns true when communication cannot go ahead. With p_makeOnline true it first
            // opens the link and fails with TC1000_00_01780 if that does not work. It then queries
            // MewIsCommunicatingToolComm until OK, a final error, or the retries run out. On
            // error, and always when p_makeOnline is true, the link is closed afterwards; every
            // caller in this class passes false.
            p_nRet = 0;
            p_errorMessage = string.Empty;

            int nRet = (int)MewtocolManager.MewRetAddressInfo.RetAddressUnInitialized;
            string errorMessage = string.Empty;
            bool isError = true;

            //オンライン状態を判定する
            if (p_makeOnline)
            {
                if (!MewtocolManager.MewComOnline())
                {
                    // A link marked online is fully closed; otherwise only the status is reset, so
                    // the flag and the port stay in step.
                    if (MewtocolManager.IsMewCommOnline)
                    {
                        MewtocolManager.MewComClose();
                    }
                    else
                    {
                        MewtocolManager.MewComCloseOnlyStatus();
                    }

                    //メニューの制御
                    App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();

                    nRet = (int)MewtocolManager.MewRetAddressInfo.MewCominterfaceError;
                    errorMessage = Properties.Resources.TC1000_00_01780;
                    isError = true;

                    p_nRet = nRet;
                    p_errorMessage = errorMessage;
                    return isError;
                }
            }

            // The loop runs while count2 >= 0 before it is decremented, so a retry count of 10
            // allows 11 queries and at most 10 sleeps of p_retryInterval: about 1 s with the
            // values 10 and 100 used here.
            int count2 = (int)p_retryCount;
            bool flag = true;
            while (flag && count2 >= 0)
            {
                count2--;
                nRet = MewtocolManager.MewIsCommunicatingToolComm();
                switch (nRet)
                {
                    case (int)MewtocolManager.MewRetAddressInfo.Ret002OK:
                        nRet = (int)MewtocolManager.MewRetAddressInfo.Ret002OK;
                        errorMessage = string.Empty;
                        isError = false;
                        flag = false;
                        break;
                    // Busy is the only result that retries; if the unit is still busy after the
                    // last try, the method returns true with TC1000_00_02020.
                    case (int)MewtocolManager.MewRetAddressInfo.RetNowIsCommunicatingWithTheTools:
                        nRet = (int)MewtocolManager.MewRetAddressInfo.RetNowIsCommunicatingWithTheTools;
                        errorMessage = Properties.Resources.TC1000_00_02020;
                        isError = true;
                        flag = true;
                        break;
                    // No reply stops retrying at once, as does any unrecognised code, which is
                    // reported as an interface error with TC1000_00_02040.
                    case (int)MewtocolManager.MewRetAddressInfo.RetAddressIsNoReply:
                        nRet = (int)MewtocolManager.MewRetAddressInfo.RetAddressIsNoReply;
                        errorMessage = Properties.Resources.TC1000_00_02030;
                        isError = true;
                        flag = false;
                        break;
                    default:
                        nRet = (int)MewtocolManager.MewRetAddressInfo.MewCominterfaceError;
                        errorMessage = Properties.Resources.TC1000_00_02040;
                        isError = true;
                        flag = false;
                        break;
                }

                // flag stays true only while the unit is busy; no sleep follows the last attempt
                // because count2 is then below zero.
                if (flag && count2 >= 0)
                {
                    //最後の試行後は待たない
                    System.Threading.Thread.Sleep((int)p_retryInterval);
                }
            }

            // Closing here means a failed check leaves the link closed, so callers' later
            // IsMewCommOnline tests see it as offline.
            if (p_makeOnline || isError)
            {
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }

                //メニューの制御
                App.Doc.MainFrameVM.RaiseCanExecuteOnlineMenu();
            }

            // nRet holds the last status from the loop: Ret002OK on success, or the failing code.
            p_nRet = nRet;
            p_errorMessage = errorMessage;
            return isError;
        }

        #endregion
    }
}
