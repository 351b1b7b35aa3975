using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;

using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// CamPatternSettingView.xaml の相互作用ロジック
    /// (カムパターン設定ペイン。カムごとのタブとグラフ、選択中のカムの位相設定表)
    /// </summary>
    public partial class CamPatternSettingView : UserControl
    {
        #region フィールド
        /// <summary>
        /// 表示中のビューモデル
        /// </summary>
        private CamPatternSettingViewModel m_viewModel;

        /// <summary>
        /// ビューモデルの要求でタブを操作している間 true (タブの選択変更をビューモデルへ返さない)
        /// </summary>
        private bool m_isChangingTabs;

        /// <summary>
        /// タブの選択をビューモデルに合わせる処理を予約済みか
        /// </summary>
        private bool m_isSyncPending;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// (DataContext のビューモデルは XAML で作る)
        /// </summary>
        public CamPatternSettingView()
        {
            InitializeComponent();

            this.DataContextChanged += this.CamPatternSettingView_DataContextChanged;
            // ビューモデルは XAML で作られ、InitializeComponent の中で設定済み
            this.CamPatternSettingView_DataContextChanged(this, new DependencyPropertyChangedEventArgs());
        }
        #endregion

        #region メソッド
        /// <summary>
        /// カムパターンのタブを作り直す(プロジェクトの読込み、カムの初期化)
        /// </summary>
        /// <param name="p_camPatternList">カムパターン(カム番号順)</param>
        public void AddCamPatternTabs(List<CamPatternViewModel> p_camPatternList)
        {
            m_isChangingTabs = true;
            try
            {
                foreach (TabItem tab in this.tabCamPattern.Items)
                {
                    tab.Content = null;
                }
                this.tabCamPattern.Items.Clear();

                foreach (CamPatternViewModel camPattern in p_camPatternList)
                {
                    this.tabCamPattern.Items.Add(this.CreateTab(camPattern));
                }

                this.SelectTab(m_viewModel != null ? m_viewModel.CamPatternSettingVML.SelectedIndex : -1);
            }
            finally
            {
                m_isChangingTabs = false;
            }
        }

        /// <summary>
        /// カムパターンのタブを作る(中身はカムパターンのグラフ)
        /// </summary>
        private TabItem CreateTab(CamPatternViewModel p_camPattern)
        {
            // グラフの背景は全タブ共通のビューモデル(倍率・大きさ)
            if (m_viewModel != null)
            {
                p_camPattern.CamPatternChartGridView.DataContext = m_viewModel.CamPatternSettingVML.CamPatternChartGraphBackVM;
            }

            TabItem tab = new TabItem();
            tab.Header = p_camPattern.Name;
            tab.Content = p_camPattern.CamPatternChartGridView;
            tab.Tag = p_camPattern;
            return tab;
        }

        /// <summary>
        /// タブを選ぶ(範囲外なら選ばない)。タブが無ければグラフの背景を見せる
        /// </summary>
        private void SelectTab(int p_index)
        {
            bool isChanging = m_isChangingTabs;
            m_isChangingTabs = true;
            try
            {
                this.tabCamPattern.SelectedIndex = (0 <= p_index && p_index < this.tabCamPattern.Items.Count) ? p_index : -1;
                this.tabCamPattern.Visibility = this.tabCamPattern.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            finally
            {
                m_isChangingTabs = isChanging;
            }
        }

        /// <summary>
        /// タブの操作が終わった後に、選択中のカムを表示し直す
        /// (ビューモデルが選択を決め終えてから行う)
        /// </summary>
        private void RequestSync()
        {
            if (m_isSyncPending)
            {
                return;
            }

            m_isSyncPending = true;
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                m_isSyncPending = false;
                if (m_viewModel == null)
                {
                    return;
                }

                CamPatternSettingViewModelList list = m_viewModel.CamPatternSettingVML;
                this.SelectTab(list.SelectedIndex);
                // カムが無くなった(-1)場合も、位相設定表を空にするため行う
                if (list.SelectedIndex < list.CamPatternList.Count)
                {
                    list.tabCamPattern_SelectionChangedAction();
                }
            }));
        }

        /// <summary>
        /// ビューモデルの要求の受付を切り替える
        /// </summary>
        private void Subscribe(CamPatternSettingViewModel p_viewModel, bool p_isSubscribe)
        {
            if (p_isSubscribe)
            {
                p_viewModel.InsertTabCommand.Requested += this.InsertTabCommand_Requested;
                p_viewModel.DeleteTabCommand.Requested += this.DeleteTabCommand_Requested;
                p_viewModel.ChangeTabCommand.Requested += this.ChangeTabCommand_Requested;
                p_viewModel.SelectCellCommand.Requested += this.SelectCellCommand_Requested;
                p_viewModel.SetGraphViewmodelCommand.Requested += this.SetGraphViewmodelCommand_Requested;
                p_viewModel.CamPatternSettingVML.PropertyChanged += this.CamPatternSettingVML_PropertyChanged;
            }
            else
            {
                p_viewModel.InsertTabCommand.Requested -= this.InsertTabCommand_Requested;
                p_viewModel.DeleteTabCommand.Requested -= this.DeleteTabCommand_Requested;
                p_viewModel.ChangeTabCommand.Requested -= this.ChangeTabCommand_Requested;
                p_viewModel.SelectCellCommand.Requested -= this.SelectCellCommand_Requested;
                p_viewModel.SetGraphViewmodelCommand.Requested -= this.SetGraphViewmodelCommand_Requested;
                p_viewModel.CamPatternSettingVML.PropertyChanged -= this.CamPatternSettingVML_PropertyChanged;
            }
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// ビューモデルが設定された時のイベントハンドラ
        /// </summary>
        private void CamPatternSettingView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (m_viewModel != null)
            {
                this.Subscribe(m_viewModel, false);
            }

            m_viewModel = this.DataContext as CamPatternSettingViewModel;
            if (m_viewModel == null)
            {
                return;
            }

            this.Subscribe(m_viewModel, true);

            ComboBoxField field = this.xamDataGridCam.FieldLayouts[0].Fields["CurveTypePattern"] as ComboBoxField;
            if (field != null)
            {
                field.ItemsSource = m_viewModel.CamPatternSettingVML.CurveTypeItems;
            }

            this.AddCamPatternTabs(m_viewModel.CamPatternSettingVML.CamPatternList);
        }

        /// <summary>
        /// 選択中のカムがビューモデルで変わった時に、タブの選択を合わせる
        /// </summary>
        private void CamPatternSettingVML_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedIndex")
            {
                this.SelectTab(m_viewModel.CamPatternSettingVML.SelectedIndex);
            }
        }

        /// <summary>
        /// タブが選ばれた時のイベントハンドラ
        /// </summary>
        private void tabCamPattern_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != this.tabCamPattern || m_isChangingTabs || m_viewModel == null)
            {
                return;
            }

            CamPatternSettingViewModelList list = m_viewModel.CamPatternSettingVML;
            int index = this.tabCamPattern.SelectedIndex;
            if (index < 0 || list.CamPatternList.Count <= index)
            {
                return;
            }

            list.SelectedIndex = index;
            list.tabCamPattern_SelectionChangedAction();
        }

        /// <summary>
        /// 位相設定表のアクティブセルが変わった時に、カムごとの選択位置と選択区間を記憶する
        /// </summary>
        private void xamDataGridCam_CellActivated(object sender, CellActivatedEventArgs e)
        {
            if (m_viewModel == null || e.Cell == null)
            {
                return;
            }

            CamPatternSettingViewModelList list = m_viewModel.CamPatternSettingVML;
            if (list.SelectedIndex < 0 || list.CamPatternList.Count <= list.SelectedIndex)
            {
                return;
            }

            CamPatternViewModel camPattern = list.CamPatternList[list.SelectedIndex];
            camPattern.Row = e.Cell.Record.Index;
            camPattern.Column = e.Cell.Field.Index;
            camPattern.GraphViewModel.UpdateSectionRectangle(e.Cell.Record.Index);
        }

        /// <summary>
        /// カムタブの挿入(Tuple&lt;CamPatternViewModel, 位置&gt;)
        /// </summary>
        private void InsertTabCommand_Requested(object sender, CamPatternSettingViewModel.ViewCommandEventArgs e)
        {
            Tuple<CamPatternViewModel, int> parameter = e.Parameter as Tuple<CamPatternViewModel, int>;
            if (parameter == null)
            {
                return;
            }

            m_isChangingTabs = true;
            try
            {
                int index = Math.Max(0, Math.Min(parameter.Item2, this.tabCamPattern.Items.Count));
                this.tabCamPattern.Items.Insert(index, this.CreateTab(parameter.Item1));
            }
            finally
            {
                m_isChangingTabs = false;
            }
            this.RequestSync();
        }

        /// <summary>
        /// カムタブの削除(位置)
        /// </summary>
        private void DeleteTabCommand_Requested(object sender, CamPatternSettingViewModel.ViewCommandEventArgs e)
        {
            if (!(e.Parameter is int))
            {
                return;
            }

            int index = (int)e.Parameter;
            if (index < 0 || this.tabCamPattern.Items.Count <= index)
            {
                return;
            }

            m_isChangingTabs = true;
            try
            {
                TabItem tab = (TabItem)this.tabCamPattern.Items[index];
                tab.Content = null;
                this.tabCamPattern.Items.RemoveAt(index);
            }
            finally
            {
                m_isChangingTabs = false;
            }
            this.RequestSync();
        }

        /// <summary>
        /// カムタブの移動(Tuple&lt;元の位置, CamPatternViewModel, 新しい位置&gt;)。見出しのカム番号も変わる
        /// </summary>
        private void ChangeTabCommand_Requested(object sender, CamPatternSettingViewModel.ViewCommandEventArgs e)
        {
            Tuple<int, CamPatternViewModel, int> parameter = e.Parameter as Tuple<int, CamPatternViewModel, int>;
            if (parameter == null || parameter.Item1 < 0 || this.tabCamPattern.Items.Count <= parameter.Item1)
            {
                return;
            }

            m_isChangingTabs = true;
            try
            {
                TabItem tab = (TabItem)this.tabCamPattern.Items[parameter.Item1];
                tab.Content = null;
                this.tabCamPattern.Items.RemoveAt(parameter.Item1);

                int index = Math.Max(0, Math.Min(parameter.Item3, this.tabCamPattern.Items.Count));
                this.tabCamPattern.Items.Insert(index, this.CreateTab(parameter.Item2));
            }
            finally
            {
                m_isChangingTabs = false;
            }
            this.RequestSync();
        }

        /// <summary>
        /// 位相設定表のセル選択(Tuple&lt;行, 列&gt;)。範囲外なら先頭の区間
        /// </summary>
        private void SelectCellCommand_Requested(object sender, CamPatternSettingViewModel.ViewCommandEventArgs e)
        {
            Tuple<int, int> parameter = e.Parameter as Tuple<int, int>;
            if (parameter == null || this.xamDataGridCam.Records.Count == 0)
            {
                return;
            }

            int row = (0 <= parameter.Item1 && parameter.Item1 < this.xamDataGridCam.Records.Count) ? parameter.Item1 : 0;
            DataRecord record = this.xamDataGridCam.Records[row] as DataRecord;
            if (record == null)
            {
                return;
            }

            int column = (0 <= parameter.Item2 && parameter.Item2 < record.Cells.Count) ? parameter.Item2 : 0;
            this.xamDataGridCam.ActiveCell = record.Cells[column];
        }

        /// <summary>
        /// 位相設定表が編集するグラフのビューモデルの設定(CamPatternChartGraphViewModel、無ければ null)
        /// </summary>
        private void SetGraphViewmodelCommand_Requested(object sender, CamPatternSettingViewModel.ViewCommandEventArgs e)
        {
            this.xamDataGridCam.GraphViewModel = e.Parameter as CamPatternChartGraphViewModel;
        }
        #endregion
    }
}
