using System;
using System.Windows;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// ToolOperationWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class ToolOperationWindow : Window
    {
        public ToolOperationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 表示後、ビューモデルを初期化する(モニタデータの取得を始める)
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            ToolOperationWindowViewModel viewModel = this.DataContext as ToolOperationWindowViewModel;
            if (viewModel != null)
            {
                viewModel.Initialize();
            }
        }

        /// <summary>
        /// 閉じた後、ビューモデルを破棄する(モニタデータの取得を止め、ツール操作を終える)
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            IDisposable viewModel = this.DataContext as IDisposable;
            if (viewModel != null)
            {
                viewModel.Dispose();
            }
        }
    }
}
