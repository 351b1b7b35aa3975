using System.Windows;

using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// CamPatternSectionAdjustView.xaml の相互作用ロジック
    /// (選択中の区間の補正位置データの調整。DataContext は CamPatternSectionAdjustViewModel)
    /// </summary>
    public partial class CamPatternSectionAdjustView : Window
    {
        public CamPatternSectionAdjustView()
        {
            InitializeComponent();

            this.DataContextChanged += this.CamPatternSectionAdjustView_DataContextChanged;
        }

        /// <summary>
        /// 調整表に、調整するカムのグラフのビューモデルを渡す(編集に合わせてグラフを更新する)
        /// </summary>
        private void CamPatternSectionAdjustView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CamPatternSectionAdjustViewModel viewModel = this.DataContext as CamPatternSectionAdjustViewModel;
            if (viewModel != null)
            {
                this.xamDataGridAdjust.GraphViewModel = viewModel.GraphViewModel;
            }
        }
    }
}
