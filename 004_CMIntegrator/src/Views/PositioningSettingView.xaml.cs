using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;

using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// PositioningSettingView.xaml の相互作用ロジック
    /// (PositioningSettingViewList の中で選択中の軸の位置決めテーブルを表示する。
    ///  DataContext は PositioningSettingViewModelList が PositioningSettingViewModel を設定する)
    /// </summary>
    public partial class PositioningSettingView : UserControl
    {
        #region フィールド
        /// <summary>
        /// 表示中のビューモデル
        /// </summary>
        private PositioningSettingViewModel m_viewModel;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PositioningSettingView()
        {
            InitializeComponent();

            this.DataContextChanged += this.PositioningSettingView_DataContextChanged;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 指定した表番号の行を表示してアクティブにする
        /// </summary>
        /// <param name="p_tableNo">表番号(1～)</param>
        public void ScrollToTableNo(int p_tableNo)
        {
            int recordIndex = p_tableNo - 1;
            if (recordIndex < 0 || this.xamDataGrid.Records.Count <= recordIndex)
            {
                return;
            }

            DataRecord record = this.xamDataGrid.Records[recordIndex] as DataRecord;
            if (record == null)
            {
                return;
            }

            // 今の列のまま行を移る(アクティブセルが無ければ動作パターンの列)
            int fieldIndex = this.xamDataGrid.ActiveCell != null ? this.xamDataGrid.ActiveCell.Field.Index : 1;
            Cell cell = record.Cells.FirstOrDefault(x => x.Field.Index == fieldIndex);
            this.xamDataGrid.ActiveCell = cell ?? record.Cells[1];
        }

        /// <summary>
        /// 選択肢の列にビューモデルの選択肢を設定する
        /// </summary>
        private void SetComboBoxItems()
        {
            this.SetItems("OperationPattern", m_viewModel.OperationItems);
            this.SetItems("SupplementAction", m_viewModel.SupplementModeItems);
            this.SetItems("ControlMethod", m_viewModel.ControlSystemItems);
            this.SetItems("SpeedUpDownPattern", m_viewModel.SpeedUpDownPatternItems);
        }

        /// <summary>
        /// 指定した選択肢の列に選択肢を設定する
        /// </summary>
        /// <param name="p_fieldName">列名</param>
        /// <param name="p_items">選択肢</param>
        private void SetItems(string p_fieldName, IEnumerable p_items)
        {
            ComboBoxField field = this.xamDataGrid.FieldLayouts[0].Fields[p_fieldName] as ComboBoxField;
            if (field != null && p_items != null)
            {
                field.ItemsSource = p_items;
            }
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// ビューモデルが設定された時のイベントハンドラ
        /// </summary>
        private void PositioningSettingView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            m_viewModel = this.DataContext as PositioningSettingViewModel;
            if (m_viewModel == null)
            {
                return;
            }

            m_viewModel.XamDataGridInView = this.xamDataGrid;
            this.SetComboBoxItems();
        }

        /// <summary>
        /// アクティブセルが変わった時に、ビューモデルへ伝える(検索・置換の対象)
        /// </summary>
        private void xamDataGrid_CellActivated(object sender, CellActivatedEventArgs e)
        {
            if (m_viewModel != null)
            {
                m_viewModel.ActiveCell = this.xamDataGrid.ActiveCell;
            }
        }
        #endregion
    }
}
