/*
 * Code-behind for the status monitor window, tied to the shared App.Doc.StatusMonitor view model.
 * The constructor subscribes to axis-selection changes and grid scrolling and registers the window
 * with the view model. Rendering initializes the DataContext view model, and closing disposes it.
 * Whenever the visible cells change, the numbers of the axes in view are copied into VisibleAxes.
 */
using System;
using System.Windows;
using System.Windows.Threading;


using CMIntegrator.Common;
using CMIntegrator.ViewModels;
using System.Collections.Generic;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using CMIntegrator.Models;

namespace CMIntegrator.Views
{
    public partial class StatusMonitorWindow : Window
    {
        #region コンストラクタ/デストラクタ
        public StatusMonitorWindow()
        {
            InitializeComponent();

            // Without a document no handlers are attached, so scrolling and axis changes are not
            // passed on.
            if (App.Doc != null)
            {
                var viewmodel = App.Doc.StatusMonitor;

                viewmodel.AxisSelectChange += viewmodel_AxisSelectChange;
                this.xamGrid.CellsInViewChanged += new EventHandler<CellsInViewChangedEventArgs>(xamGird_CellsViewChanged);
                viewmodel.StatusMonitorView = this;
            }
        }
        #endregion

        #region "イベント"

        /// <summary>
        /// 表示後、ビューモデルを初期化する(ステータスの取得を始める)
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Initialize runs only after rendering, and only when DataContext is a
            // StatusMonitorWindowViewModel; otherwise nothing happens.
            var viewmodel = this.DataContext as StatusMonitorWindowViewModel;
            if (viewmodel != null)
            {
                viewmodel.Initialize();
            }
        }

        /// <summary>
        /// 閉じた後、ビューモデルを破棄する(ステータスの取得を止める)
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            var viewmodel = this.DataContext as IDisposable;
            if (viewmodel != null)
            {
                viewmodel.Dispose();
            }
        }

        /// <summary>
        /// 表示軸変更
        /// </summary>
        void viewmodel_AxisSelectChange(object sender, EventArgs e)
        {
            this.xamGrid.UpdateGrid();
        }

        /// <summary>
        /// CellsViewChanged
        /// </summary>        
        private void xamGird_CellsViewChanged(object sender, System.EventArgs e)
        {
            try
            {
                var viewmodel = App.Doc.StatusMonitor;

                List<VisibleDataBlock> blocks = this.xamGrid.GetCellsInView();

                // An empty view leaves the previous VisibleAxes untouched. Otherwise only the
                // first block is read, and the list is cleared and refilled, so records for axes 3
                // to 7 give 3,4,5,6,7. A record that is not a DataRecord holding an AxisStatus
                // ends in an exception reported through ProcException.
                if (blocks.Count > 0)
                {
                    if (viewmodel.VisibleAxes == null) viewmodel.VisibleAxes = new List<int>();

                    viewmodel.VisibleAxes.Clear();

                    foreach (Record rec in blocks[0].Records)
                    {
                        viewmodel.VisibleAxes.Add((((rec as DataRecord).DataItem) as AxisStatus).No);
                    }
                }                
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
        }

        #endregion
    }
}
