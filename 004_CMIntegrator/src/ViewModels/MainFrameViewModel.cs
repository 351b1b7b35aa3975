/*
 * The main window's view model; its constructor creates the region view models (main menu, tree
 * menu, toolbar, status bar, guidance, display settings) and binds commands to the menu and
 * toolbar items. The constructor also sets the positioning screen visible, creates a 500 ms status
 * timer without starting it, and subscribes to synchronism tree changes. Initialize runs after the
 * view is set up: it closes the splash screen, optionally loads a user toolbar, creates the
 * tree-menu commands, hooks the EtherCAT settings dialog's delegates to methods here and on
 * MewtocolManager, adds the save check on window close, and shows the startup dialog. Every
 * visibility property notifies bindings only when its value actually changes. The three run flags
 * are static, so all instances and callers share them.
 */
#region Directives

using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Views;
using Livet.Commands;


#endregion

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// Control Motion Integratorメインフレームビジネスロジック
    /// </summary>
    public partial class MainFrameViewModel : ViewModelBase
    {
        #region - Constants -

        /// <summary>ベンダーコード</summary>
        private const string VENDER_CODE = "VENDOR_CODE_PLACEHOLDER";

        #endregion

        #region - Menu Views -

        /// <summary>メインメニューリージョンビュー変数</summary>
        private MainMenuViewModel m_menu;

        /// <summary>ツリーメニューリージョンビュー変数</summary>
        private TreeMenuViewModel m_treemenu;

        /// <summary>ツールバーリージョンビュー変数</summary>
        private ToolBarViewModel m_toolbar;

        /// <summary>ステータスバーリージョンビュー変数</summary>
        private StatusBarViewModel m_statusbar;

        /// <summary>ガイダンスバーリージョンビュー変数</summary>
        private GuidanceViewModel m_guidance;

        /// <summary>表示設定リージョンビュー変数</summary>
        private DisplaySettingViewModel m_displaysetting;

        #endregion

        #region - Timer -

        /// <summary>状態監視定期処理タイマ</summary>
        private System.Windows.Threading.DispatcherTimer dispatcherTimer;

        #endregion

        #region - MEWTOCOL Status -

        /// <summary>プロジェクト作成・編集時起動ダイアログビューモデル</summary>
        private StartUpWindowViewModel startupViewModel;

        /// <summary>非同期でMewtocol処理を行っているかどうか</summary>
        private volatile bool isProcessing = false;

        #endregion

        #region - Variable -

        /// <summary>メインフレームタイトル</summary>
        private string m_title = "Control Motion Integrator";

        /// <summary>軸パラメータ画面表示有無</summary>
        private Visibility m_AxisPrmVisibility = Visibility.Collapsed;

        /// <summary>位置決め画面表示有無</summary>
        private Visibility m_PositioningVisibility = Visibility.Collapsed;

        /// <summary>速度制御画面表示有無</summary>
        private Visibility speedControlVisibility = Visibility.Collapsed;

        /// <summary>トルク制御画面表示有無</summary>
        private Visibility torqueControlVisibility = Visibility.Collapsed;

        /// <summary>MC共通設定画面表示有無</summary>
        private Visibility mccommonSettingVisibility = Visibility.Collapsed;

        /// <summary>カムパターン画面表示有無</summary>
        private Visibility m_camPatternVisibility = Visibility.Collapsed;

        /// <summary>S字カム作成タイムチャート選択画面マスク表示有無</summary>
        private Visibility m_RunCMTimeChartMaskVisibility = Visibility.Collapsed;

        /// <summary>ステータスモニタ実行中フラグ</summary>
        private static bool m_IsRunStatusMonitor = false;

        /// <summary>データモニタ実行中フラグ</summary>
        private static bool m_IsRunDataMonitor = false;

        /// <summary>MewtocolRSAPI排他処理用フラグ</summary>
        private static bool m_IsRunToolOperation;

        #endregion

        #region - Constructor -

        public MainFrameViewModel()
        {
            // With no document loaded, the constructor stops here and every region view model
            // field stays null. Initialize and the region getters rely on these fields and on
            // App.Doc, so they are usable only after a constructor that got past this check.
            if (App.Doc == null)
            {
                return;
            }

            // This initialization runs before the ChangedSynchronismTree subscription at the end
            // of the constructor, so any change it raises does not reach this view model's
            // handler.
            App.Doc.SynchronismTree.Initialize(true);

            // メインメニューリージョンビューの初期化
            m_menu = new MainMenuViewModel();
            // The menu items are bound right after creation, and the same helper is used for the
            // toolbar items below. Initialize calls it again if a user toolbar is loaded.
            InitializeMenuCommand(m_menu.MenuItems);

            // ツリーメニューリージョンビューの初期化
            m_treemenu = new TreeMenuViewModel();

            // ツリーメニューが再作成された場合に、Commandが紐づいていないので、Commandを紐付ける。
            m_treemenu.TreeMenuChanged += delegate(object sender, EventArgs e)
            {
                // When the tree menu is rebuilt, its new items have no commands, so the whole tree
                // is walked again from the root. The delegate reads the m_treemenu field at the
                // moment the event fires, not when it was subscribed.
                InitializeTreeMenuCommand(m_treemenu.Menu);
            };

            // ツールバーリージョンビューの初期化
            m_toolbar = new ToolBarViewModel();
            InitializeMenuCommand(m_toolbar.MenuItems);

            // ステータスバーリージョンビューの初期化
            m_statusbar = new StatusBarViewModel(App.Doc.StatusBarInfo);

            // ガイダンスバーリージョンビューの初期化;
            m_guidance = new GuidanceViewModel();
            // The same guidance instance is stored on App.Doc, so code that reaches the guidance
            // bar through the document and bindings to the Guidance property share one object.
            App.Doc.Guidance = m_guidance;

            // ラッチ状態を保持
            Menu.ToolBarVisibility = Visibility.Visible;
            // These flags are set through the Menu property, which returns m_menu, so these lines
            // must stay after m_menu is assigned above.
            Menu.StatusBarVisibility = Visibility.Visible;

            // 接続機器メニューに機種設定
            m_treemenu.setDevices();

            // 表示設定リージョンビューの初期化
            m_displaysetting = new DisplaySettingViewModel();

            // 位置決め画面を表示
            this.PositioningViewVisibility = Visibility.Visible;

            // タイマの登録
            this.dispatcherTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
            // 500 milliseconds between ticks, so a running timer calls dispatcherTimer_Tick about
            // twice per second on the UI dispatcher.
            this.dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            this.dispatcherTimer.Tick += new EventHandler(this.dispatcherTimer_Tick);
            // The timer is left stopped here. Ticks begin only after a Start call on
            // dispatcherTimer.
            this.dispatcherTimer.Stop();

            // Subscribed last, after every region view model exists, so the handler can use them
            // when the synchronism tree changes.
            App.Doc.SynchronismTree.ChangedSynchronismTree += new EventHandler(this.SynchronismTree_ChangeSynchronismTree);
        }

        #endregion

        #region - Event -

        /// <summary>
        /// 画面追加イベント
        /// </summary>
        public event EventHandler<AddContentPaneEventArgs> AddContentPane;

        #endregion

        #region - Properties -

        /// <summary>
        /// ステータスモニタ実行中取得
        /// </summary>
        public static bool IsRunStatusMonitor
        {
            // These are static accessors over static fields, with no notification or locking. A
            // value set through one instance or by a static caller is seen by all.
            get { return m_IsRunStatusMonitor; }
            set { m_IsRunStatusMonitor = value; }

        }

        /// <summary>
        /// データモニタ実行中取得
        /// </summary>
        public static bool IsRunDataMonitor
        {
            // Same static pattern as IsRunStatusMonitor. The data monitor flag is shared across
            // the application, not held per window.
            get { return m_IsRunDataMonitor; }
            set { m_IsRunDataMonitor = value; }

        }

        /// <summary>
        /// MewtocolRSAPI排他処理用フラグ
        /// 
        /// リトライ処理等でProtocolオブジェクトの参照処理が入る場合、
        /// STARTのみではリトライ処理が割り込む可能性があるので、重複してからチェックの段階を入れる。
        /// 
        /// [Mewtocolリトライ処理]
        /// Multiple_Resume→IsRunToolOperation→RunToolOperation→GetCommData
        ///                                    ⇒MCGetCommData
        ///                                    →Multiple_ResumeEnd
        /// 
        /// [排他処理]
        /// Cannected() → STARAT → ShowMessageBox
        ///             → IsRunToolOperation == false → STARAT → 初期処理
        /// 
        /// </summary>
        public static bool IsRunToolOperation
        {
            // This is a plain static read and write with no lock. The exclusion described above
            // depends on callers checking and setting the flag in the stated order.
            get { return m_IsRunToolOperation; }
            set { m_IsRunToolOperation = value; }

        }

        /// <summary>
        /// オフライン編集フラグ
        /// </summary>
        public bool RequestOffline { get; set; }

        /// <summary>
        /// メインフレームタイトルバー文字列取得
        /// </summary>
        public string Title
        {
            get { return m_title; }
            set
            {
                // Strings compare by value, so assigning the same text again returns here and
                // raises no PropertyChanged event.
                if (m_title == value)
                    return;
                m_title = value;
                // The name passed must match the property name exactly, or the title bar binding
                // is not refreshed.
                this.RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// メインメニューリージョンビュー取得
        /// </summary>
        public MainMenuViewModel Menu
        {
            // There is no setter, so bindings read m_menu once; the menu object is created only in
            // the constructor.
            get { return m_menu; }
        }

        /// <summary>
        /// ツリーメニューリージョンビュー取得
        /// </summary>
        public TreeMenuViewModel TreeMenuControl
        {
            get { return m_treemenu; }
            set
            {
                // Only a different reference is stored and announced. Assigning the current
                // instance again does nothing.
                if (m_treemenu == value)
                    return;
                m_treemenu = value;
                // A replacement instance does not get the TreeMenuChanged subscription made in the
                // constructor.
                this.RaisePropertyChanged("TreeMenuControl");
            }
        }

        /// <summary>
        /// ツールバーリージョンビュー取得
        /// </summary>
        public ToolBarViewModel ToolBar
        {
            get { return m_toolbar; }
        }

        /// <summary>
        /// ステータスバーリージョンビュー取得
        /// </summary>
        public StatusBarViewModel StatusBar
        {
            get { return m_statusbar; }
        }

        /// <summary>
        /// 表示設定リージョンビュー取得
        /// </summary>
        public DisplaySettingViewModel DisplaySetting
        {
            get { return m_displaysetting; }
        }

        /// <summary>
        /// ガイダンスバーリージョンビュー取得
        /// </summary>
        public GuidanceViewModel Guidance
        {
            get { return m_guidance; }
        }

        /// <summary>
        /// 軸パラメータ画面表示有無取得
        /// </summary>
        public Visibility AxisParameterViewVisibility
        {
            get { return m_AxisPrmVisibility; }
            set
            {
                // Every visibility setter in this class uses this guard: an equal value returns
                // before notifying. For example, setting Collapsed twice in a row raises one
                // change at most.
                if (m_AxisPrmVisibility == value)
                    return;
                m_AxisPrmVisibility = value;
                this.RaisePropertyChanged("AxisParameterViewVisibility");
            }
        }

        /// <summary>
        /// 位置決め画面表示有無取得
        /// </summary>
        public Visibility PositioningViewVisibility
        {
            // The constructor sets this to Visible, so the positioning screen is the one shown
            // first while the other screens start Collapsed.
            get { return m_PositioningVisibility; }
            set
            {
                if (m_PositioningVisibility == value)
                    return;
                m_PositioningVisibility = value;
                this.RaisePropertyChanged("PositioningViewVisibility");
            }
        }

        /// <summary>
        /// 速度制御画面表示有無取得
        /// </summary>
        public Visibility SpeedControlViewVisibility
        {
            get { return speedControlVisibility; }
            set
            {
                if (speedControlVisibility == value)
                {
                    return;
                }
                speedControlVisibility = value;
                this.RaisePropertyChanged("SpeedControlViewVisibility");
            }
        }

        /// <summary>
        /// トルク制御画面表示有無取得
        /// </summary>
        public Visibility TorqueControlViewVisibility
        {
            get { return torqueControlVisibility; }
            set
            {
                if (torqueControlVisibility == value)
                {
                    return;
                }
                torqueControlVisibility = value;
                this.RaisePropertyChanged("TorqueControlViewVisibility");
            }
        }

        /// <summary>
        /// MC共通設定画面表示有無取得
        /// </summary>
        public Visibility McCommonSettingViewVisibility
        {
            get { return mccommonSettingVisibility; }
            set
            {
                if (mccommonSettingVisibility == value)
                {
                    return;
                }
                mccommonSettingVisibility = value;
                this.RaisePropertyChanged("McCommonSettingViewVisibility");
            }
        }

        /// <summary>
        /// カムパターン画面表示有無取得
        /// </summary>
        public Visibility CamPatternViewVisibility
        {
            get { return m_camPatternVisibility; }
            set
            {
                if (m_camPatternVisibility == value)
                    return;
                m_camPatternVisibility = value;
                this.RaisePropertyChanged("CamPatternViewVisibility");
                // Runs only when the value changed, after the notification, so the cam pattern
                // view's button states are re-queried each time the screen is shown or hidden. It
                // requires App.Doc and its CamPatternView to be non-null.
                App.Doc.CamPatternView.RaiseCanExecuteButtons();
            }
        }

        /// <summary>
        /// S字カム作成タイムチャート選択画面マスク表示有無
        /// </summary>
        public Visibility RunCMTimeChartMaskVisibility
        {
            get
            {
                return m_RunCMTimeChartMaskVisibility;
            }
            set
            {
                if (m_RunCMTimeChartMaskVisibility == value)
                    return;
                m_RunCMTimeChartMaskVisibility = value;
                // The mask over the S-curve cam time chart selection screen is toggled through
                // this notification alone; no other state changes with it.
                this.RaisePropertyChanged("RunCMTimeChartMaskVisibility");
            }
        }

        #endregion

        #region - Command Binding -

        /// <summary>
        /// ツリーメニュー全てを展開コマンド取得
        /// </summary>
        public ICommand TreeMenuExpandAllCommand { get; private set; }

        /// <summary>
        /// ツリーメニューを展開コマンド取得
        /// </summary>
        public ICommand TreeMenuExpandCommand { get; private set; }

        /// <summary>
        /// ツリーメニューを閉じるコマンド取得
        /// </summary>
        public ICommand TreeMenuExpandCloseCommand { get; private set; }

        /// <summary>
        /// ツリーメニュー全てを閉じるコマンド取得
        /// </summary>
        public ICommand TreeMenuExpandAllCloseCommand { get; private set; }

        /// <summary>
        /// データモニタコマンド取得
        /// </summary>
        public ICommand DataMonitorCommand { get; private set; }

        /// <summary>
        /// ステータスモニタコマンド取得
        /// </summary>
        public ICommand StatusMonitorCommand { get; private set; }

        /// <summary>
        /// EtherCAT設定コマンド取得
        /// </summary>
        public ICommand SettingEtherCatCommand { get; private set; }

        /// <summary>
        /// ユーザーズマニュアルコマンド取得
        /// </summary>
        public ICommand UsersManualCommand { get; private set; }

        /// <summary>
        /// バージョン情報コマンド取得
        /// </summary>
        public ICommand VersionInfoCommand { get; private set; }

        /// <summary>
        /// ツリーメニュー表示コマンド取得
        /// </summary>
        public ICommand ShowTreeMenuCommand { get; private set; }

        /// <summary>
        /// ステータスバー表示コマンド取得
        /// </summary>
        public ICommand ShowStatusBarCommand { get; private set; }

        /// <summary>
        /// ガイダンスバー表示コマンド取得
        /// </summary>
        public ICommand ShowGuidanceBarCommand { get; private set; }

        /// <summary>
        /// 軸切換コマンド取得
        /// </summary>
        public ICommand AxisChangeCommand { get; private set; }

        /// <summary>
        /// 単位チェックコマンド取得
        /// </summary>
        public ICommand UnitCheckCommand { get; private set; }

        /// <summary>
        /// 軸パラメータ表示コマンド取得
        /// </summary>
        public ICommand AxisParameterCommand { get; private set; }

        /// <summary>
        /// 同期パラメータ表示コマンド取得
        /// </summary>
        public ICommand SyncParameterCommand { get; private set; }

        /// <summary>
        /// 位置決めコマンド取得
        /// </summary>
        public ICommand PositioningCommand { get; private set; }

        /// <summary>
        /// 速度制御コマンド取得
        /// </summary>
        public ICommand SpeedControlCommand { get; private set; }

        /// <summary>
        /// トルク制御コマンド取得
        /// </summary>
        public ICommand TorqueControlCommand { get; private set; }

        /// <summary>
        /// MC共通設定コマンド取得
        /// </summary>
        public ICommand McCommonSettingCommand { get; private set; }

        /// <summary>
        /// オンラインモードコマンド取得
        /// </summary>
        public ICommand SwitchOnlineModeCommand { get; private set; }

        /// <summary>
        /// オフラインモードコマンド取得
        /// </summary>
        public ICommand SwitchOfflineModeCommand { get; private set; }

        /// <summary>
        /// インポートコマンド取得
        /// </summary>
        public ICommand ImportCommand { get; private set; }

        /// <summary>
        /// エクスポートコマンド取得
        /// </summary>
        public ICommand ExportCommand { get; private set; }

        /// <summary>
        /// 新規作成コマンド取得
        /// </summary>
        public ICommand CreateNewCommand { get; private set; }

        /// <summary>
        /// 上書保存コマンド取得
        /// </summary>
        public ICommand OverwriteSaveCommand { get; private set; }

        /// <summary>
        /// アップロードコマンド取得
        /// </summary>
        public ICommand UploadCommand { get; private set; }

        /// <summary>
        /// ダウンロードコマンド取得
        /// </summary>
        public ICommand DownloadCommand { get; private set; }

        /// <summary>
        /// パラメータデータ一致確認コマンド取得
        /// </summary>
        public ICommand ParamAndDataCheckCommand { get; private set; }

        /// <summary>
        /// カムパターンコマンド取得
        /// </summary>
        public ICommand CamPatternCommand { get; private set; }

        /// <summary>
        /// 検索コマンド取得
        /// </summary>
        public ICommand SearchCommand { get; private set; }

        /// <summary>
        /// 置換コマンド取得
        /// </summary>
        public ICommand ReplaceCommand { get; private set; }

        /// <summary>
        /// すべてを選択コマンド取得
        /// </summary>
        public ICommand SelectAllCommand { get; private set; }

        /// <summary>
        /// コピーコマンド取得
        /// </summary>
        public ViewModelCommand CopyFromTreeMenuItem { get; set; }

        /// <summary>
        /// ツリーメニューへの貼り付けコマンド取得
        /// </summary>
        public ViewModelCommand PasteToTreeMenuItem { get; set; }

        /// <summary>
        /// レイアウト書込コマンド取得
        /// </summary>
        public ICommand WriteLayout { get; private set; }

        /// <summary>
        /// レイアウト読込コマンド取得
        /// </summary>
        public ICommand ReadLayout { get; private set; }

        /// <summary>
        /// FROM書込コマンド取得
        /// </summary>
        public ICommand WriteFROM { get; private set; }

        /// <summary>
        /// FROM初期化コマンド取得
        /// </summary>
        public ICommand InitializeFROM { get; private set; }

        /// <summary>
        /// S 字カム作成コマンド取得
        /// </summary>
        public ICommand CMTimeChartCommand { get; private set; }

        /// <summary>
        /// スロット番号選択コマンド取得
        /// </summary>
        public ICommand SelectSlotNumber { get; private set; }

        #endregion

        #region - Public Method -

        /// <summary>
        /// メインフレームビュー初期化完了
        /// </summary>
        public override void Initialize()
        {
            // スプラッシュ画面を閉じる
            App.Splash.Close(TimeSpan.Zero);

            // Base initialization runs before the document creates its menu children, and both run
            // before any commands or toolbar items are bound here.
            base.Initialize();
            App.Doc.CreateMenuChildren();

            // 作業フォルダのユーザツールバー設定を読み込む(無い・読めない場合は既定のツールバーのまま)
            if (m_toolbar.LoadUserToolBar())
            {
                // After a successful load the toolbar items are bound to commands again, as in the
                // constructor. If the load fails, the default toolbar bound in the constructor
                // stays.
                InitializeMenuCommand(m_toolbar.MenuItems);
                // The property still returns the same m_toolbar object, so this notification is
                // what makes bindings re-read the toolbar.
                RaisePropertyChanged("ToolBar");
                UpdateMenuCommandToolBarCheck();
            }

            // コマンドを定義
            this.TreeMenuExpandAllCommand = new ListenerCommand<string>(ExecuteTreeMenuExpandAll, CanExecuteTreeMenuExpandAll);
            // The tree commands are created here rather than in the constructor, so these
            // properties are null until Initialize has run.
            this.TreeMenuExpandAllCloseCommand = new ListenerCommand<string>(ExecuteTreeMenuExpandAllClose, CanExecuteTreeMenuExpandAllClose);
            this.TreeMenuExpandCommand = new ListenerCommand<string>(ExecuteTreeMenuExpand, CanExecuteTreeMenuExpand);
            // Collapsing a node uses the same can-execute check as expanding it, so both are
            // enabled or disabled together.
            this.TreeMenuExpandCloseCommand = new ListenerCommand<string>(ExecuteTreeMenuExpandClose, CanExecuteTreeMenuExpand);
            // These take the tree menu's current command objects. If TreeMenuControl is later
            // replaced, these two properties still point at the earlier instance's commands.
            this.CopyFromTreeMenuItem = TreeMenuControl.CopyFromTreeMenuItem;
            this.PasteToTreeMenuItem = TreeMenuControl.PasteToTreeMenuItem;
            // EtherCAT data is refreshed in the tree after the tree commands exist, and before the
            // settings dialog is given its delegates below.
            this.m_treemenu.UpdateEtherCat();

            // -------------- アプリのヘルパーメゾットを割り当てる処理 -------------- //
            
            // アプリ-ライブラリ
            var setDg = App.Doc.SettingEtherCatDialog;
            
            // 全アウトプット変数取得
            setDg.DelegateGetSlaveAndCoeFile += GetEcScanDataWithProgress;
            
            // NW内のスレーブ情報取得
            setDg.DelegateGetOnlySlave += GetEcSlaveInfoDataWithProgress;
            
            // Mewコネクション オンライン
            setDg.DelegateMewComOnline += MewtocolManager.MewComOnline;

            // Mewコネクション クローズ
            setDg.DelegateMewComClose += MewtocolManager.MewComClose;
            
            // Mewコネクション クローズ ステータスエラーのみ
            setDg.DelegateMewComCloseOnlyStatus += MewtocolManager.MewComCloseOnlyStatus;
            
            // EtherCATコマンド実行可能状態確認
            setDg.DelegateCheckIsCommunicatingToolCommForEcDiagnosisMode += CheckIsCommunicatingToolCommForEcDiagnosisMode;

            // EtherCAT診断モード プレチェック
            setDg.DelegateEcDiagnosisModePreCheck += EcDiagnosisModePreCheck;
            
            // EtherCAT診断モード 開始処理
            setDg.DelegateEcDiagnosisModeStart += EcDiagnosisModeStart;

            // EtherCAT診断モード 終了処理
            setDg.DelegateEcDiagnosisModeClose += EcDiagnosisModeClose;

            // EtherCAT診断モード ハンドシェイクリクエスト
            setDg.DelegateEcDiagnosisModeHandShakeCheck += EcDiagnosisModeHandShakeCheck;

            // EtherCAT診断モード ESM情報取得
            setDg.DelegateEcDiagnosisModeGetEsmNotification += EcDiagnosisModeGetEsmNotification;

            // ENI情報取得
            setDg.DelegateGetEcENI += GetEcENI;

            // COE情報取得
            setDg.DelegateGetEcCOE += GetEcCOE;

            // ESM情報取得
            setDg.DelegateGetEcESM += GetEcESM;

            // ESC情報取得
            setDg.DelegateGetEcESC += GetEcESC;

            // PortStatus情報取得
            setDg.DelegateGetEcPortStatus += GetEcPortStatus;

            // EEPROM情報取得
            setDg.DelegateGetEcEEPROM += GetEcEEPROM;

            // マスタ情報取得
            setDg.DelegateGetEcMasterInformation += GetEcMasterInformation;

            // COE情報書込み
            setDg.DelegateWriteEcCOE += WriteEcCOE;

            // ESM情報書込み
            setDg.DelegateWriteEcESM += WriteEcESM;

            // ESC情報書込み
            setDg.DelegateWriteEcESC += WriteEcESC;

            // EEPROM情報書込み
            setDg.DelegateWriteEcEEPROM += WriteEcEEPROM;

            // 演算区間書込
            setDg.DelegateWriteEcVariablesUm += WriteEcVariablesUm;
            
            // 演算区間データを取得
            setDg.DelegateGetUmValue += GetUmValue;
            
            // 演算区間のタイミングと遅延時間を取得
            setDg.DelegateGetUmValue2Area += GetUmValue2Area;

            // Errorカウンタクリア
            setDg.DelegateExecuteErrorCounterClear += ExecuteErrorCounterClear;
            
            // Exid取得
            setDg.DelegateGetEcExid += GetEcExid;

            // EtherCAT設定情報保存
            setDg.DelegateSaveEcNadFileForEc += ProjectFileDataClass.SaveEcNadFileForEc;
            // Saving and loading the EtherCAT settings file go through static ProjectFileDataClass
            // methods, not through this instance. Each += adds a subscription, so a second run of
            // Initialize would attach every dialog delegate twice.
            setDg.DelegateLoadEcNadFileForEc += ProjectFileDataClass.LoadEcNadFileForEc;

            // メインフレームが閉じられるとき
            App.Doc.MainFrame.Closing += delegate(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
            {
                // With no unsaved edits, the window closes and the project file is closed without
                // a prompt.
                if (App.Doc.IsEdit)
                {
                    // 「プロジェクト保存確認」メッセージ表示
                    MessageBoxResult res = System.Windows.MessageBox.Show(Properties.Resources.DM0000_02_00020,
                        "Control Motion Integrator",
                        MessageBoxButton.YesNoCancel,
                        MessageBoxImage.Exclamation);
                    // Yes saves before closing. If the save fails, closing is cancelled so the
                    // edits are not lost.
                    if (res == MessageBoxResult.Yes)
                    {
                        // While saving is locked, the user is told and the close is cancelled.
                        // Nothing is saved and the project stays open.
                        if (App.Doc.IsSaveLock)
                        {
                            MessageBox.Show(Properties.Resources.DM1001_03_00010,
                                "Control Motion Integrator",
                                MessageBoxButton.OK,
                                MessageBoxImage.Exclamation);
                            cancelEventArgs.Cancel = true;
                            return;
                        }

                        if (!App.Doc.IsReadOnly)
                        {
                            // A return of 0 means success. For example, with IsReadOnly false and
                            // a nonzero return, Cancel is set, the window stays open and the
                            // project file is not closed.
                            if (OverwriteSaveProjectFile() == 0)
                            {
                                ProjectFileDataClass.ProjectFileClose();
                            }
                            else
                            {
                                cancelEventArgs.Cancel = true;
                            }
                        }
                        else
                        {
                            // 保存先プロジェクト設定ダイアログの表示
                            if (SaveProjectFile() == 0)
                            {
                                ProjectFileDataClass.ProjectFileClose();
                            }
                            else
                            {
                                cancelEventArgs.Cancel = true;
                            }
                        }
                    }
                    else if (res == MessageBoxResult.Cancel)
                    {
                        // Cancel keeps the window and the project open, and nothing is saved.
                        cancelEventArgs.Cancel = true;
                    }
                    else
                    {
                        // No discards the edits: the project file is closed and the window is
                        // allowed to close.
                        ProjectFileDataClass.ProjectFileClose();
                    }

                }
                else
                {
                    ProjectFileDataClass.ProjectFileClose();
                }
            };

            // スタートアップダイアログ表示
            ShowStartupDialog();

            // The startup dialog is shown last, after the tree commands, the dialog delegates and
            // the Closing handler are all in place.
            return;
        }

        /// <summary>
        /// メインフレーム表示時イベント
        /// </summary>
        public void MainFrameView_LoadedAction()
        {
            // Any exception from this step is passed to CommonFunc.ProcException and does not
            // leave the Loaded action.
            try
            {
                // 軸パラメータ画面の初期化;
                this.AxisParameterViewVisibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }
        /// <summary>
        /// ツリーメニュー左クリック時処理
        /// </summary>
        /// <param name="strMode">モード文字列</param>
        public void TreeMenu_MouseLeftButtonUpAction(string strMode)
        {
            TreeMenu currentTreeMenu = null;
            // Doubleがクリックされたかのチェック。 Singleに対してDoubleでコマンドが2回実行されることの対策。
            currentTreeMenu = TreeMenuControl.DoubleClickCheck();
            // A null result from DoubleClickCheck, or an item with no bound command, ends the
            // click without action. This keeps a double click from running a single-click command
            // twice.
            if (currentTreeMenu == null || currentTreeMenu.Command == null)
            {
                return;
            }
            // The tree item itself is the command parameter. Focus then moves to paneSystem only
            // after the command has run.
            currentTreeMenu.Command.Execute(currentTreeMenu);
            System.Windows.Input.Keyboard.Focus(App.Doc.MainFrame.paneSystem);
        }

        /// <summary>
        /// オンライン/オフライン切替コマンドの実行制御
        /// </summary>
        public void RaiseCanExecuteSwitchOnline()
        {
            // Both menu lookups must return an item whose Command is a ViewModelCommand. A null
            // lookup or a different command type throws, and the exception is passed to
            // ProcException, so the remaining call may not run.
            try
            {
                ((ViewModelCommand)Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.SwitchOnlineMode, Menu.MenuItems).Command).RaiseCanExecuteChanged();
                ((ViewModelCommand)Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.SwitchOfflineMode, Menu.MenuItems).Command).RaiseCanExecuteChanged();
            }
            catch (Exception Ex)
            {
                CommonFunc.ProcException(Ex, true);
            }
        }

        /// <summary>
        /// SelectAllコマンドの実行制御
        /// </summary>
        public void RaiseCanExecuteSelectAll()
        {
            ((ViewModelCommand)SelectAllCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// 一括Commandバインド    ※ ツリーメニュー再作成時に使用
        /// </summary>
        /// <param name="mainmenu">親メニュー</param>
        public void InitializeTreeMenuCommand(MenuBase mainmenu)
        {
            // The root itself gets no command here; only its descendants do. An item with no
            // children binds nothing. Each child is cast to TreeMenu, so a child of any other type
            // throws InvalidCastException.
            foreach (MenuBase menu in mainmenu.Children)
            {
                this.CreateTreeMenuCommand((TreeMenu)menu);
                // Depth-first order: for a root with children A (which has child A1) and B,
                // commands are created for A, then A1, then B.
                this.InitializeTreeMenuCommand(menu);
            }
        }

        #endregion
    }
}
