using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// ToolOperationTeaching.xaml の相互作用ロジック
    /// </summary>
    public partial class ToolOperationTeaching : Window
    {
        #region コンストラクタ
        public ToolOperationTeaching()
        {
            InitializeComponent();

            this.xamGrid.CellsInViewChanged += new EventHandler<CellsInViewChangedEventArgs>(xamGrid_CellsInViewChanged);
            this.xamGrid.CellActivated += new EventHandler<CellActivatedEventArgs>(xamGrid_CellActivated);
        }
        #endregion

        #region イベント

        /// <summary>
        /// 前回のウィンドウ位置・サイズを復元する
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string leftStr = null;
            string topStr = null;
            string widthStr = null;
            string heightStr = null;
            double left = 0;
            double top = 0;
            double width = 0;
            double height = 0;

            RegistryManager reg = new RegistryManager();
            reg.ReadWindowStatusToolOperationTearching(out leftStr, out topStr, out widthStr, out heightStr);
            if (Double.TryParse(leftStr, out left) &&
                Double.TryParse(topStr, out top) &&
                Double.TryParse(widthStr, out width) &&
                Double.TryParse(heightStr, out height))
            {
                CommonFunc.AdjustWindowPosition(width, height, ref left, ref top);

                this.Left = left;
                this.Top = top;
                this.Width = width;
                this.Height = height;
            }
        }

        /// <summary>
        /// 表示後、ビューモデルを初期化する
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            ToolOperationTeachingViewModel viewModel = this.DataContext as ToolOperationTeachingViewModel;
            if (viewModel != null)
            {
                viewModel.Initialize();
            }
        }

        /// <summary>
        /// 閉じる前に、動作中の軸がないか確かめ、ウィンドウ位置・サイズを記憶する
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            ToolOperationTeachingViewModel viewModel = this.DataContext as ToolOperationTeachingViewModel;
            if (viewModel != null)
            {
                viewModel.eventClosing(sender, e);
                if (e.Cancel)
                {
                    return;
                }
            }

            try
            {
                RegistryManager reg = new RegistryManager();
                reg.WriteWindowStatusToolOperationTearching(this.Left.ToString(), this.Top.ToString(), this.Width.ToString(), this.Height.ToString());
            }
            catch (Exception)
            {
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
        /// 表示されている軸を、モニタ対象の軸にする
        /// </summary>
        private void xamGrid_CellsInViewChanged(object sender, CellsInViewChangedEventArgs e)
        {
            try
            {
                ToolOperationTeachingViewModel viewModel = this.DataContext as ToolOperationTeachingViewModel;
                ToolOperationWindowViewModel windowViewModel = viewModel != null ? viewModel.RelationViewModel as ToolOperationWindowViewModel : null;
                if (windowViewModel == null)
                {
                    return;
                }

                List<VisibleDataBlock> blocks = this.xamGrid.GetCellsInView();
                if (blocks.Count > 0)
                {
                    List<int> visibleAxes = new List<int>();
                    foreach (DataRecord rec in blocks[0].Records)
                    {
                        AxisMonitor axis = rec.DataItem as AxisMonitor;
                        if (axis != null)
                        {
                            visibleAxes.Add(axis.No);
                        }
                    }
                    windowViewModel.VisibleAxes = visibleAxes;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        /// <summary>
        /// 選択された軸を、操作対象の軸にする
        /// </summary>
        private void xamGrid_CellActivated(object sender, CellActivatedEventArgs e)
        {
            ToolOperationTeachingViewModel viewModel = this.DataContext as ToolOperationTeachingViewModel;
            if (viewModel != null)
            {
                viewModel.ActiveItem = this.xamGrid.ActiveDataItem as AxisMonitor;
            }
        }

        /// <summary>
        /// JOG＋，－ボタン押下
        /// </summary>
        private void JOGButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ToolOperationTeachingViewModel viewModel = this.DataContext as ToolOperationTeachingViewModel;
            if (viewModel != null)
            {
                viewModel.IsLeave = false;
                viewModel.OnDownJOGPlusMinusButton(sender, e);
            }
        }

        /// <summary>
        /// JOG＋，－ボタン押上(ボタンの外で離された場合は、画面から退去したものとする)
        /// </summary>
        private void JOGButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ToolOperationTeachingViewModel viewModel = this.DataContext as ToolOperationTeachingViewModel;
            Button button = sender as Button;
            if (viewModel != null && button != null)
            {
                Point position = e.GetPosition(button);
                viewModel.IsLeave = position.X < 0 || position.Y < 0 || position.X > button.ActualWidth || position.Y > button.ActualHeight;
                viewModel.OnUpJOGPlusMinusButton(sender, e);
            }
        }

        #endregion
    }
}
