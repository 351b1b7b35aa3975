using System.Windows;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// ToolOperationInput.xaml の相互作用ロジック
    /// </summary>
    public partial class ToolOperationInput : Window
    {
        public ToolOperationInput()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ビューモデルに入力テキストボックスを渡す
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ToolOperationInputViewModel viewModel = e.NewValue as ToolOperationInputViewModel;
            if (viewModel != null)
            {
                viewModel.InputTextBox = this.InputTextBox;
            }
        }
    }
}
