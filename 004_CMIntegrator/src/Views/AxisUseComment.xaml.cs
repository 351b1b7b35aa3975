using System;
using System.Windows;

namespace CMIntegrator.Views
{
    /// <summary>
    /// AxisUseComment.xaml の相互作用ロジック
    /// </summary>
    public partial class AxisUseComment : Window
    {
        public AxisUseComment()
        {
            InitializeComponent();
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
    }
}
