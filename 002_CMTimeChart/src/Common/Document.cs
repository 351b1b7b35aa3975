using CMTimeChart.Models;
using CMTimeChart.ViewModels;
using CMTimeChart.Views;
using TimeChartComponent;

namespace CMTimeChart.Common
{
    /// <summary>
    /// CMTimeChart のドキュメント(App.Doc)：トリガ条件とロギングデータ、表示設定、各画面への参照、最後の検索・ジャンプ条件
    /// </summary>
    public class Document
    {
        #region var
        #region - 編集フラグ
        private bool m_isEdit = false;
        #endregion
        #region - 保存禁止フラグ
        private bool m_isSaveLock = false;
        #endregion
        #region - 読取専用フラグ
        private bool m_isReadOnly = false;
        #endregion
        #region - トリガ条件データリスト
        private TriggerConditionsDataList m_TriggerConditionDataList;
        #endregion
        #region - 表示設定
        private DisplaySetting m_DisplaySetting;
        #endregion
        #region - カーソル情報
        private CursorInfo m_CursorInfo;
        #endregion
        #region - ステータスバー表示情報
        private StatusBarInfo m_StatusBarInfo;
        #endregion
        #region - 画面
        private MainFrame m_MainFrame;
        private MainFrameViewModel m_MainFrameVM;
        private DeviceListViewModel m_DeviceListVM;
        private TriggerSettingViewModel m_TriggerSettingVM;
        private LoggingMonitorViewModel m_LoggingMonitorVM;
        private DispSetDialogViewModel m_DispSetDialogVM;
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// ドキュメントを生成する(App.CommunicationCycle は設定済みであること：トリガ条件の通信周期になる)
        /// </summary>
        public Document()
        {
            m_TriggerConditionDataList = new TriggerConditionsDataList();
            m_DisplaySetting = new DisplaySetting();
            m_StatusBarInfo = new StatusBarInfo();

            // メニューの初期状態(カーソルA・B・T表示、カーソルA選択)に合わせる
            m_CursorInfo = new CursorInfo();
            m_CursorInfo.CursorVisibledA = true;
            m_CursorInfo.CursorVisibledB = true;
            m_CursorInfo.CursorVisibledT = true;
            m_CursorInfo.CursorSelectedA = true;
        }
        #endregion

        #region Fields
        /// <summary>
        /// 編集フラグを設定・取得する。
        /// </summary>
        public bool IsEdit
        {
            get { return m_isEdit; }
            set { m_isEdit = value; }
        }

        /// <summary>
        /// 保存禁止フラグを設定・取得する。
        /// </summary>
        public bool IsSaveLock
        {
            get { return m_isSaveLock; }
            set { m_isSaveLock = value; }
        }

        /// <summary>
        /// 読取専用フラグ(開いたプロジェクトファイルが読み取り専用)を設定・取得する。
        /// </summary>
        public bool IsReadOnly
        {
            get { return m_isReadOnly; }
            set { m_isReadOnly = value; }
        }

        /// <summary>
        /// トリガ条件データリスト(トリガ1～16の条件、ロギング対象デバイス、ロギングデータ)
        /// </summary>
        public TriggerConditionsDataList TriggerConditionDataList
        {
            get { return m_TriggerConditionDataList; }
            set { m_TriggerConditionDataList = value; }
        }

        /// <summary>
        /// チャートの表示設定
        /// </summary>
        public DisplaySetting DisplaySetting
        {
            get { return m_DisplaySetting; }
            set { m_DisplaySetting = value; }
        }

        /// <summary>
        /// カーソル情報
        /// </summary>
        public CursorInfo CursorInfo
        {
            get { return m_CursorInfo; }
            set { m_CursorInfo = value; }
        }

        /// <summary>
        /// ステータスバー表示情報
        /// </summary>
        public StatusBarInfo StatusBarInfo
        {
            get { return m_StatusBarInfo; }
            set { m_StatusBarInfo = value; }
        }

        /// <summary>
        /// メインフレーム
        /// </summary>
        public MainFrame MainFrame
        {
            get { return m_MainFrame; }
            set { m_MainFrame = value; }
        }

        /// <summary>
        /// メインフレームのViewModel
        /// </summary>
        public MainFrameViewModel MainFrameVM
        {
            get { return m_MainFrameVM; }
            set { m_MainFrameVM = value; }
        }

        /// <summary>
        /// デバイス一覧のViewModel
        /// </summary>
        public DeviceListViewModel DeviceListVM
        {
            get { return m_DeviceListVM; }
            set { m_DeviceListVM = value; }
        }

        /// <summary>
        /// トリガ条件設定のViewModel
        /// </summary>
        public TriggerSettingViewModel TriggerSettingVM
        {
            get { return m_TriggerSettingVM; }
            set { m_TriggerSettingVM = value; }
        }

        /// <summary>
        /// ロギングモニタのViewModel
        /// </summary>
        public LoggingMonitorViewModel LoggingMonitorVM
        {
            get { return m_LoggingMonitorVM; }
            set { m_LoggingMonitorVM = value; }
        }

        /// <summary>
        /// 表示設定ダイアログのViewModel(開いている間)
        /// </summary>
        public DispSetDialogViewModel DispSetDialogVM
        {
            get { return m_DispSetDialogVM; }
            set { m_DispSetDialogVM = value; }
        }

        /// <summary>
        /// 最後の検索が有効か(次を検索・前を検索)
        /// </summary>
        public bool LastSearchIsEnable { get; set; }

        /// <summary>
        /// 最後の検索タイプ
        /// </summary>
        public CommonConst.EnumSearchType LastSearchType { get; set; }

        /// <summary>
        /// 最後に検索したデバイスの主キー
        /// </summary>
        public ushort LastSearchDevicePrimaryKey { get; set; }

        /// <summary>
        /// 最後の検索値1
        /// </summary>
        public long LastSearchValue1 { get; set; }

        /// <summary>
        /// 最後の検索値2
        /// </summary>
        public long LastSearchValue2 { get; set; }

        /// <summary>
        /// 最後の検索方向
        /// </summary>
        public CommonConst.EnumSearchDirection LastSearchDirection { get; set; }

        /// <summary>
        /// 最後のジャンプが有効か
        /// </summary>
        public bool LastJumpIsEnable { get; set; }

        /// <summary>
        /// 最後のジャンプ先の単位
        /// </summary>
        public CommonConst.EnumTimeScaleUnitType LastJumpType { get; set; }

        /// <summary>
        /// 最後のジャンプ先
        /// </summary>
        public int LastJumpValue { get; set; }
        #endregion

        #region Method
        /// <summary>
        /// トリガ条件データリストの内容を全画面に反映する(プロジェクトファイル読込、アップロード、ログ取込、トリガデータ初期化の後)
        /// </summary>
        /// <param name="p_IsAfterProjectFileLoad">プロジェクトファイル読込後か(true：保存されたスケール・カーソルで描く)</param>
        public void UpdateAllWindow(bool p_IsAfterProjectFileLoad)
        {
            // トリガ条件設定
            if (m_TriggerSettingVM != null)
            {
                m_TriggerSettingVM.UpdateTriggerConditionsDataList();
            }

            // デバイス一覧
            if (m_DeviceListVM != null && m_MainFrameVM != null)
            {
                m_DeviceListVM.UpdateWordDeviceList();
                m_DeviceListVM.UpdateBitDeviceList();
            }

            if (m_MainFrameVM == null || m_MainFrame == null)
            {
                return;
            }

            // チャートの再描画(表示設定・カーソル情報もチャートへ)
            m_MainFrameVM.ReDrawGraphLoggingData(p_IsAfterProjectFileLoad);

            // 読込んだカーソルの表示・選択状態をメニューへ
            if (p_IsAfterProjectFileLoad)
            {
                ChartControl.SetCursorVisibledA();
                ChartControl.SetCursorVisibledB();
                ChartControl.SetCursorVisibledT();
                ChartControl.SetSelectAB();
            }

            m_MainFrameVM.RaiseCanExecuteOnlineMenu();
            m_MainFrameVM.RaiseCanExecuteSearchNext();
        }

        /// <summary>
        /// 画面(チャート)で変更中の値をドキュメントへ確定する(プロジェクトファイル保存の前)
        /// </summary>
        public void CommitAllData()
        {
            if (m_MainFrame == null || m_MainFrame.ChartView == null)
            {
                return;
            }
            TimeChartData chartData = m_MainFrame.ChartView.ChartData;

            // カーソル
            m_CursorInfo.CursorDataA = chartData.Cursors.CursorDataA;
            m_CursorInfo.CursorDataB = chartData.Cursors.CursorDataB;
            m_CursorInfo.CursorDataT = chartData.Cursors.CursorDataT;
            m_CursorInfo.CursorVisibledA = chartData.Cursors.CursorVisibledA;
            m_CursorInfo.CursorVisibledB = chartData.Cursors.CursorVisibledB;
            m_CursorInfo.CursorVisibledT = chartData.Cursors.CursorVisibledT;
            m_CursorInfo.CursorSelectedA = chartData.Cursors.CursorSelectedA;
            m_CursorInfo.CursorSelectedB = chartData.Cursors.CursorSelectedB;
            m_CursorInfo.SimultaneousSelection = chartData.Cursors.SimultaneousSelection;

            // 波形ごとのスケール・色・表示
            foreach (SeriesData series in chartData.Series)
            {
                LoggingDevice device = m_TriggerConditionDataList.GetDevice(series.Series.PrimaryKey);
                if (device == null)
                {
                    continue;
                }
                device.GraphColor = series.Series.SeriesColor;
                device.ScaleMaxValue = series.Series.ScaleMaxValue;
                device.ScaleMinValue = series.Series.ScaleMinValue;
                device.ScaleMaxGrid = series.Series.ScaleMaxGrid + 1;
                device.ScaleMinGrid = series.Series.ScaleMinGrid;
                device.YAxisSCaleInterval = (int)series.Series.ScaleInterval;
                device.ChangeIsDrawGraphNoRaisePropertyChanged(series.Series.Visibled);
            }
        }
        #endregion
    }
}
