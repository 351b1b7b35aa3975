using System;
using System.Windows;
using System.Windows.Controls;

using Infragistics.Windows.DataPresenter;

using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// TorqueControlView.xaml の相互作用ロジック
    /// </summary>
    public partial class TorqueControlView : UserControl
    {
        #region フィールド
        /// <summary>
        /// 表示中のビューモデル
        /// </summary>
        private TorqueControlViewModel m_viewModel;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// (DataContext のビューモデルは XAML で作る)
        /// </summary>
        public TorqueControlView()
        {
            InitializeComponent();

            this.DataContextChanged += this.TorqueControlView_DataContextChanged;
            // ビューモデルは XAML で作られ、InitializeComponent の中で設定済み
            this.TorqueControlView_DataContextChanged(this, new DependencyPropertyChangedEventArgs());
        }
        #endregion

        #region メソッド
        /// <summary>
        /// トルク制御の設定セルの表示・非表示を切り替える
        /// (トルク制御を使う軸が無く、仮想軸だけを表示している時は設定セルを隠す)
        /// </summary>
        /// <param name="p_isCollapsed">true:設定セルを隠す false:表示する</param>
        public void ChangeCellVisibility(bool p_isCollapsed)
        {
            Visibility visibility = p_isCollapsed ? Visibility.Collapsed : Visibility.Visible;
            foreach (Field field in this.xamGrid.FieldLayouts[0].Fields)
            {
                if (field.Name == "TorqueLimitFlag" || field.Name == "TorqueLimit")
                {
                    field.Visibility = visibility;
                }
            }
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// ビューモデルが設定された時のイベントハンドラ
        /// </summary>
        private void TorqueControlView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (m_viewModel != null)
            {
                m_viewModel.AxisSelectChange -= this.viewmodel_AxisSelectChange;
            }

            m_viewModel = this.DataContext as TorqueControlViewModel;
            if (m_viewModel == null)
            {
                return;
            }

            m_viewModel.AxisSelectChange += this.viewmodel_AxisSelectChange;

            ComboBoxField field = this.xamGrid.FieldLayouts[0].Fields["TorqueLimitFlag"] as ComboBoxField;
            if (field != null)
            {
                field.ItemsSource = m_viewModel.TorqueLimitEnabledFlagItems;
            }
        }

        /// <summary>
        /// 軸の選択状態が変わった時に表示を更新する
        /// </summary>
        private void viewmodel_AxisSelectChange(object sender, EventArgs e)
        {
            this.xamGrid.UpdateGrid();
        }
        #endregion
    }
}
