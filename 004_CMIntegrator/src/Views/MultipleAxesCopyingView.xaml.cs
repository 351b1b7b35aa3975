using System.Windows;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// MultipleAxesCopyingView.xaml の相互作用ロジック
    /// </summary>
    public partial class MultipleAxesCopyingView : Window
    {
        public MultipleAxesCopyingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ビューモデルにビューを渡す(軸チェックボックスはビューモデルが探す)
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            MultipleAxesCopyingViewModel viewModel = e.NewValue as MultipleAxesCopyingViewModel;
            if (viewModel != null)
            {
                viewModel.View = this;
            }
        }
    }
}
