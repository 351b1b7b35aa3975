using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;

using Infragistics.Windows.DataPresenter;

using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// SynchronismParameterSettingView.xaml の相互作用ロジック
    /// (軸ごとの同期制御パラメータ設定ペイン。MainFrameViewModel.OpenSyncParameterView が軸ごとに作る)
    /// </summary>
    public partial class SynchronismParameterSettingView : UserControl
    {
        #region フィールド
        /// <summary>
        /// 表示中のビューモデル
        /// </summary>
        private SynchronismParameterSettingViewModel m_viewModel;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="p_viewModel">表示する軸の同期パラメータのビューモデル</param>
        public SynchronismParameterSettingView(SynchronismParameterSettingViewModel p_viewModel)
        {
            InitializeComponent();

            m_viewModel = p_viewModel;
            m_viewModel.View = this;
            m_viewModel.PropertyChanged += this.ViewModel_PropertyChanged;
            this.DataContext = m_viewModel;

            this.SetComboBoxItems();

            // レコードは DataSource の結合後にできるので、表示されたときに同期マスタ軸の単位系の入力範囲を設定する
            this.Loaded += (sender, e) => this.UpdateInputRange();
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 同期マスタ軸の単位系に合わせて入力範囲を更新する
        /// </summary>
        public void UpdateInputRange()
        {
            if (this.xamDataGrid.Records.Count == 0)
            {
                return;
            }

            DataRecord record = this.xamDataGrid.Records[0] as DataRecord;
            if (record != null)
            {
                m_viewModel.UpdateInputRange(record);
            }
        }

        /// <summary>
        /// 選択肢の列にビューモデルの選択肢を設定する
        /// </summary>
        private void SetComboBoxItems()
        {
            this.SetItems("MasterAxisNo", m_viewModel.SynchronismMasterAxis);
            this.SetItems("DecelerationStopMethod", m_viewModel.StopMethodlist);
            this.SetItems("SynchronismGroupOperatingMethod", m_viewModel.SynchronismGroupOperatingMethodList);
            this.SetItems("IsElectronicGearUse", m_viewModel.UseList);
            this.SetItems("IsClutchUse", m_viewModel.UseList);
            this.SetItems("ClutchOnTrigger", m_viewModel.ClutchOnTriggerList);
            this.SetItems("ClutchOnEdgeSelect", m_viewModel.ClutchOnEdgeSelectList);
            this.SetItems("ClutchOnMethod", m_viewModel.ClutchOnMethodList);
            this.SetItems("ClutchOnSlipMethod", m_viewModel.SlipMethodList);
            this.SetItems("ClutchOnSlipCurve", m_viewModel.SlipCurveList);
            this.SetItems("ClutchOffTrigger", m_viewModel.ClutchOffTriggerList);
            this.SetItems("ClutchOffEdgeSelect", m_viewModel.ClutchOffEdgeSelectList);
            this.SetItems("ClutchOffMethod", m_viewModel.ClutchOffMethodList);
            this.SetItems("ClutchOffSlipMethod", m_viewModel.SlipMethodList);
            this.SetItems("ClutchOffSlipCurve", m_viewModel.SlipCurveList);
            this.SetItems("IsElectronicCamUse", m_viewModel.UseList);
            this.SetItems("IsAdvanceAngleCorrectionUse", m_viewModel.UseList);
        }

        /// <summary>
        /// 指定した選択肢の列に選択肢を設定する
        /// </summary>
        /// <param name="p_fieldName">列名</param>
        /// <param name="p_items">選択肢</param>
        private void SetItems(string p_fieldName, IEnumerable p_items)
        {
            ComboBoxField field = this.xamDataGrid.FieldLayouts[0].Fields[p_fieldName] as ComboBoxField;
            if (field != null)
            {
                field.ItemsSource = p_items;
            }
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// ビューモデルのプロパティ変更通知
        /// (同期マスタ軸の選択肢が更新されたら列の選択肢を入れ替える)
        /// </summary>
        public void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SynchronismMasterAxis")
            {
                this.SetItems("MasterAxisNo", m_viewModel.SynchronismMasterAxis);
                this.xamDataGrid.RefreshVisibleCells();
            }
        }
        #endregion
    }
}
