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
    /// ツール操作の各画面(サーボON/OFF、原点復帰、位置決め、JOG、ティーチング)に共通のウィンドウ
    /// (ウィンドウ位置・サイズの復元と記憶、ビューモデルの初期化と破棄、軸グリッドの表示軸・選択軸、JOG＋，－ボタン)
    /// 画面ごとに異なるところ(ビューモデルの型、レジストリの読み書き)は、InitializePage で受け取る
    /// </summary>
    public class ToolOperationPageBase : Window
    {
        #region デリゲート定義

        /// <summary>
        /// レジストリからウィンドウ位置・サイズを取得するメソッド
        /// </summary>
        public delegate void ReadWindowStatusHandler(out string p_strLeft, out string p_strTop, out string p_strWidth, out string p_strHeight);

        /// <summary>
        /// レジストリへウィンドウ位置・サイズを保存するメソッド
        /// </summary>
        public delegate void WriteWindowStatusHandler(string p_sLeft, string p_sTop, string p_sWidth, string p_sHeight);

        #endregion

        #region フィールド

        /// <summary>軸のグリッド</summary>
        private XamDataGrid m_grid;
        /// <summary>DataContext を画面のビューモデルの型として取り出す(型が違えば null)</summary>
        private Func<object, ViewModelBase> m_asViewModel;
        /// <summary>ウィンドウ位置・サイズを取得する RegistryManager のメソッド</summary>
        private Func<RegistryManager, ReadWindowStatusHandler> m_readWindowStatus;
        /// <summary>ウィンドウ位置・サイズを保存する RegistryManager のメソッド</summary>
        private Func<RegistryManager, WriteWindowStatusHandler> m_writeWindowStatus;
        /// <summary>ビューモデルの関連ビューモデル(ツール操作ウィンドウ)</summary>
        private Func<ViewModelBase, ViewModelBase> m_relationViewModel;
        /// <summary>ビューモデルの操作対象の軸を設定する</summary>
        private Action<ViewModelBase, AxisMonitor> m_setActiveItem;
        /// <summary>閉じる前に動作中の軸がないか確かめるビューモデルのメソッド(確かめない画面は null)</summary>
        private Func<ViewModelBase, CancelEventHandler> m_closingViewModel;
        /// <summary>JOG＋，－ボタンが画面から退去したかをビューモデルに設定する(JOG ボタンのない画面は null)</summary>
        private Action<ViewModelBase, bool> m_setLeave;
        /// <summary>JOG＋，－ボタン押下のビューモデルのメソッド</summary>
        private Func<ViewModelBase, RoutedEventHandler> m_downJOGButton;
        /// <summary>JOG＋，－ボタン押上のビューモデルのメソッド</summary>
        private Func<ViewModelBase, RoutedEventHandler> m_upJOGButton;

        #endregion

        #region コンストラクタ
        protected ToolOperationPageBase()
        {
            this.Loaded += new RoutedEventHandler(Window_Loaded);
            this.ContentRendered += new EventHandler(Window_ContentRendered);
            this.Closing += new CancelEventHandler(Window_Closing);
            this.Closed += new EventHandler(Window_Closed);
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 画面ごとに異なるところを受け取り、軸のグリッドのイベントを登録する(InitializeComponent の後に呼ぶ)
        /// </summary>
        /// <typeparam name="TViewModel">画面のビューモデルの型</typeparam>
        /// <param name="p_grid">軸のグリッド</param>
        /// <param name="p_readWindowStatus">ウィンドウ位置・サイズを取得する RegistryManager のメソッド</param>
        /// <param name="p_writeWindowStatus">ウィンドウ位置・サイズを保存する RegistryManager のメソッド</param>
        /// <param name="p_relationViewModel">ビューモデルの関連ビューモデル</param>
        /// <param name="p_setActiveItem">ビューモデルの操作対象の軸を設定する</param>
        /// <param name="p_closingViewModel">閉じる前に動作中の軸がないか確かめるビューモデルのメソッド(確かめない画面は null)</param>
        protected void InitializePage<TViewModel>(XamDataGrid p_grid,
                                                  Func<RegistryManager, ReadWindowStatusHandler> p_readWindowStatus,
                                                  Func<RegistryManager, WriteWindowStatusHandler> p_writeWindowStatus,
                                                  Func<TViewModel, ViewModelBase> p_relationViewModel,
                                                  Action<TViewModel, AxisMonitor> p_setActiveItem,
                                                  Func<TViewModel, CancelEventHandler> p_closingViewModel = null)
            where TViewModel : ViewModelBase
        {
            m_grid = p_grid;
            m_asViewModel = x => x as TViewModel;
            m_readWindowStatus = p_readWindowStatus;
            m_writeWindowStatus = p_writeWindowStatus;
            m_relationViewModel = x => p_relationViewModel((TViewModel)x);
            m_setActiveItem = (x, item) => p_setActiveItem((TViewModel)x, item);
            if (p_closingViewModel != null)
            {
                m_closingViewModel = x => p_closingViewModel((TViewModel)x);
            }

            m_grid.CellsInViewChanged += new EventHandler<CellsInViewChangedEventArgs>(xamGrid_CellsInViewChanged);
            m_grid.CellActivated += new EventHandler<CellActivatedEventArgs>(xamGrid_CellActivated);
        }

        /// <summary>
        /// JOG＋，－ボタンのビューモデルのメソッドを受け取る(JOG ボタンのある画面で、InitializePage の後に呼ぶ)
        /// </summary>
        /// <typeparam name="TViewModel">画面のビューモデルの型</typeparam>
        /// <param name="p_setLeave">ボタンが画面から退去したかをビューモデルに設定する</param>
        /// <param name="p_downJOGButton">JOG＋，－ボタン押下のビューモデルのメソッド</param>
        /// <param name="p_upJOGButton">JOG＋，－ボタン押上のビューモデルのメソッド</param>
        protected void InitializeJOGButtons<TViewModel>(Action<TViewModel, bool> p_setLeave,
                                                        Func<TViewModel, RoutedEventHandler> p_downJOGButton,
                                                        Func<TViewModel, RoutedEventHandler> p_upJOGButton)
            where TViewModel : ViewModelBase
        {
            m_setLeave = (x, leave) => p_setLeave((TViewModel)x, leave);
            m_downJOGButton = x => p_downJOGButton((TViewModel)x);
            m_upJOGButton = x => p_upJOGButton((TViewModel)x);
        }

        /// <summary>
        /// DataContext が画面のビューモデルならそれを返す(違えば null)
        /// </summary>
        private ViewModelBase GetViewModel()
        {
            return m_asViewModel != null ? m_asViewModel(this.DataContext) : null;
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
            m_readWindowStatus(reg)(out leftStr, out topStr, out widthStr, out heightStr);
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
            ViewModelBase viewModel = GetViewModel();
            if (viewModel != null)
            {
                viewModel.Initialize();
            }
        }

        /// <summary>
        /// 閉じる前に、動作中の軸がないか確かめ(確かめる画面のみ)、ウィンドウ位置・サイズを記憶する
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            ViewModelBase viewModel = GetViewModel();
            if (viewModel != null && m_closingViewModel != null)
            {
                m_closingViewModel(viewModel)(sender, e);
                if (e.Cancel)
                {
                    return;
                }
            }

            try
            {
                RegistryManager reg = new RegistryManager();
                m_writeWindowStatus(reg)(this.Left.ToString(), this.Top.ToString(), this.Width.ToString(), this.Height.ToString());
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
                ViewModelBase viewModel = GetViewModel();
                ToolOperationWindowViewModel windowViewModel = viewModel != null ? m_relationViewModel(viewModel) as ToolOperationWindowViewModel : null;
                if (windowViewModel == null)
                {
                    return;
                }

                List<VisibleDataBlock> blocks = m_grid.GetCellsInView();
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
            ViewModelBase viewModel = GetViewModel();
            if (viewModel != null)
            {
                m_setActiveItem(viewModel, m_grid.ActiveDataItem as AxisMonitor);
            }
        }

        /// <summary>
        /// JOG＋，－ボタン押下
        /// </summary>
        protected void JOGButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ViewModelBase viewModel = GetViewModel();
            if (viewModel != null && m_downJOGButton != null)
            {
                m_setLeave(viewModel, false);
                m_downJOGButton(viewModel)(sender, e);
            }
        }

        /// <summary>
        /// JOG＋，－ボタン押上(ボタンの外で離された場合は、画面から退去したものとする)
        /// </summary>
        protected void JOGButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ViewModelBase viewModel = GetViewModel();
            Button button = sender as Button;
            if (viewModel != null && button != null && m_upJOGButton != null)
            {
                Point position = e.GetPosition(button);
                m_setLeave(viewModel, position.X < 0 || position.Y < 0 || position.X > button.ActualWidth || position.Y > button.ActualHeight);
                m_upJOGButton(viewModel)(sender, e);
            }
        }

        #endregion
    }
}
