using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// AxisUseSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class AxisUseSettingView : Window
    {
        public AxisUseSettingView()
        {
            InitializeComponent();
        }

        #region イベント

        /// <summary>
        /// ビューモデルに軸チェックボックスを渡す
        /// (実軸01-64、仮想軸01-32、実軸01-16/17-32/33-48/49-64、仮想軸01-16/17-32、全部の順)
        /// </summary>
        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AxisUseSettingViewViewModel viewModel = e.NewValue as AxisUseSettingViewViewModel;
            if (viewModel == null)
            {
                return;
            }

            viewModel.CheckBoxs.Clear();
            foreach (CheckBox checkBox in this.RealAxisPanel.Children.OfType<CheckBox>()
                .Concat(this.VirtualAxisPanel.Children.OfType<CheckBox>())
                .Concat(this.AxisGroupPanel.Children.OfType<CheckBox>()))
            {
                viewModel.CheckBoxs.Add(checkBox);
            }
        }

        /// <summary>
        /// 表示後、ビューモデルを初期化する(使用中の軸をチェックする)
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            AxisUseSettingViewViewModel viewModel = this.DataContext as AxisUseSettingViewViewModel;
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

        /// <summary>
        /// 軸チェックボックスのチェックを、軸群・全部のチェックボックスに反映する
        /// </summary>
        private void AxisCheckBox_Click(object sender, RoutedEventArgs e)
        {
            AxisUseSettingViewViewModel viewModel = this.DataContext as AxisUseSettingViewViewModel;
            CheckBox checkBox = sender as CheckBox;
            if (viewModel != null && checkBox != null)
            {
                viewModel.chkAxis(int.Parse(checkBox.Tag.ToString()), checkBox.IsChecked == true);
            }
        }

        #endregion
    }
}
