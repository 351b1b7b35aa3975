using System;
using System.Windows;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// SupplementGroupWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SupplementGroupWindow : Window
    {
        public SupplementGroupWindow()
        {
            InitializeComponent();
        }

        #region イベント

        /// <summary>
        /// ビューモデルに補間グループのグリッド(軸のドロップ先)を渡す
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SupplementGroupWindowViewModel viewModel = e.NewValue as SupplementGroupWindowViewModel;
            if (viewModel != null)
            {
                viewModel.SupplementGroupGrid = this.SupplementGroupGrid;
            }
        }

        /// <summary>
        /// 表示後、ビューモデルを初期化する
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            SupplementGroupWindowViewModel viewModel = this.DataContext as SupplementGroupWindowViewModel;
            if (viewModel != null)
            {
                viewModel.Initialize();
            }
        }

        /// <summary>
        /// 閉じた後、ビューモデルを破棄する
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            IDisposable viewModel = this.DataContext as IDisposable;
            if (viewModel != null)
            {
                viewModel.Dispose();
            }
        }

        #endregion
    }
}
