using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// ToolOperationServo.xaml の相互作用ロジック
    /// </summary>
    public partial class ToolOperationServo : Window
    {
        #region コンストラクタ
        public ToolOperationServo()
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
            reg.ReadWindowStatusToolOperationServo(out leftStr, out topStr, out widthStr, out heightStr);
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
            ToolOperationServoViewModel viewModel = this.DataContext as ToolOperationServoViewModel;
            if (viewModel != null)
            {
                viewModel.Initialize();
            }
        }

        /// <summary>
        /// 閉じる前に、ウィンドウ位置・サイズを記憶する
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                RegistryManager reg = new RegistryManager();
                reg.WriteWindowStatusToolOperationServo(this.Left.ToString(), this.Top.ToString(), this.Width.ToString(), this.Height.ToString());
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
                ToolOperationServoViewModel viewModel = this.DataContext as ToolOperationServoViewModel;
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
            ToolOperationServoViewModel viewModel = this.DataContext as ToolOperationServoViewModel;
            if (viewModel != null)
            {
                viewModel.ActiveItem = this.xamGrid.ActiveDataItem as AxisMonitor;
            }
        }

        #endregion
    }
}
