using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// DataMonitorWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class DataMonitorWindow : Window
    {
        #region コンストラクタ
        public DataMonitorWindow()
        {
            InitializeComponent();

            this.xamGrid.CellsInViewChanged += new EventHandler<CellsInViewChangedEventArgs>(xamGrid_CellsInViewChanged);
            this.xamGrid.CellActivated += new EventHandler<CellActivatedEventArgs>(xamGrid_CellActivated);
        }
        #endregion

        #region イベント

        /// <summary>
        /// 表示後、ビューモデルを初期化する(モニタデータの取得を始める)
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            DataMonitorWindowViewModel viewModel = this.DataContext as DataMonitorWindowViewModel;
            if (viewModel != null)
            {
                viewModel.Initialize();
            }
        }

        /// <summary>
        /// 閉じた後、ビューモデルを破棄する(モニタデータの取得を止める)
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
                DataMonitorWindowViewModel viewModel = this.DataContext as DataMonitorWindowViewModel;
                if (viewModel == null)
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
                    viewModel.VisibleAxes = visibleAxes;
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
            DataMonitorWindowViewModel viewModel = this.DataContext as DataMonitorWindowViewModel;
            if (viewModel != null)
            {
                viewModel.ActiveItem = this.xamGrid.ActiveDataItem as AxisMonitor;
                viewModel.WarningClearCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion
    }
}
