using System.Windows;

using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// CamPatternSectionInsertView.xaml の相互作用ロジック
    /// (カム区間の挿入。DataContext は CamPatternSectionInsertViewModel)
    /// </summary>
    public partial class CamPatternSectionInsertView : Window
    {
        public CamPatternSectionInsertView()
        {
            InitializeComponent();

            this.DataContextChanged += this.CamPatternSectionInsertView_DataContextChanged;
        }

        /// <summary>
        /// ビューモデルに開始位相の入力欄を渡す(OK 時に入力欄へフォーカスを戻して入力を確定させる)
        /// </summary>
        private void CamPatternSectionInsertView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CamPatternSectionInsertViewModel viewModel = this.DataContext as CamPatternSectionInsertViewModel;
            if (viewModel != null)
            {
                viewModel.InputTextBox = this.TextStartPhase;
            }
        }
    }
}
