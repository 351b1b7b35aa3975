using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.ViewModels;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;

namespace CMIntegrator.Views
{
    /// <summary>
    /// メインフレーム：メニュー、ツールバー、ツリーメニュー、編集ペイン(ドッキング)、ステータスバー、ガイダンスバー
    /// </summary>
    public partial class MainFrame : Window
    {
        #region 変数

        /// <summary>
        /// 編集ペイン(ペイン名→ペイン)：固定のペインと、追加されたシーケンシャル制御パラメータ設定のペイン
        /// </summary>
        private Dictionary<string, ContentPane> m_editContentPanes = new Dictionary<string, ContentPane>();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// メインフレームを作る(DataContext の MainFrameViewModel は XAML で作られる)
        /// </summary>
        public MainFrame()
        {
            App.Doc.MainFrame = this;

            InitializeComponent();

            // 固定の編集ペインを登録する
            foreach (ContentPane pane in TabGroupPaneEdit.Items.OfType<ContentPane>())
            {
                m_editContentPanes.Add(pane.Name, pane);
                App.Doc.Guidance.AddRelatedPane(pane);
            }

            MainFrameViewModel viewModel = (MainFrameViewModel)this.DataContext;
            viewModel.AddContentPane += ViewModel_AddContentPane;
            viewModel.Menu.PropertyChanged += Menu_PropertyChanged;

            Loaded += MainFrame_Loaded;
            ContentRendered += MainFrame_ContentRendered;
            Closed += MainFrame_Closed;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 編集ペイン(ペイン名→ペイン)
        /// </summary>
        public Dictionary<string, ContentPane> EditContentPanes
        {
            get
            {
                return m_editContentPanes;
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// 画面レイアウトを読み込む
        /// </summary>
        /// <param name="p_LayoutFileFullPath">レイアウトファイル名(フルパス)</param>
        /// <returns>処理ステータス</returns>
        public bool LoadLayout(string p_LayoutFileFullPath)
        {
            bool ret = false;
            try
            {
                using (FileStream stream = new FileStream(p_LayoutFileFullPath, FileMode.Open, FileAccess.Read))
                {
                    DockManager.LoadLayout(stream);
                }
                ret = true;
            }
            catch (System.Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 画面レイアウトを保存する
        /// </summary>
        /// <param name="p_LayoutFileFullPath">レイアウトファイル名(フルパス)</param>
        /// <returns>処理ステータス</returns>
        public bool SaveLayout(string p_LayoutFileFullPath)
        {
            bool ret = false;
            try
            {
                using (FileStream stream = new FileStream(p_LayoutFileFullPath, FileMode.Create))
                {
                    DockManager.SaveLayout(stream);
                }
                ret = true;
            }
            catch (System.Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 名前のペインをアクティブにする
        /// </summary>
        /// <param name="p_paneName">ペイン名</param>
        public void ActivatePane(string p_paneName)
        {
            ContentPane pane = FindContentPane(p_paneName);
            if (pane != null)
            {
                pane.Activate();
            }
        }

        /// <summary>
        /// 名前のペインを探す
        /// </summary>
        /// <param name="p_paneName">ペイン名</param>
        /// <returns>ペイン(無ければ null)</returns>
        public ContentPane FindContentPane(string p_paneName)
        {
            if (string.IsNullOrEmpty(p_paneName))
            {
                return null;
            }

            ContentPane pane;
            if (m_editContentPanes.TryGetValue(p_paneName, out pane))
            {
                return pane;
            }
            return this.FindName(p_paneName) as ContentPane;
        }

        /// <summary>
        /// アクティブなペインの名前
        /// </summary>
        /// <returns>ペイン名(無ければ空文字)</returns>
        public string GetActivePaneName()
        {
            ContentPane pane = DockManager.ActivePane;
            return (pane != null) ? pane.Name : string.Empty;
        }

        /// <summary>
        /// 軸構成の変更後に位置決めパラメータ設定画面を作り直す
        /// (同じビューモデルのまま、軸リストと軸タブを作り直して先頭の軸を表示する)
        /// </summary>
        public void ReloadPositioningView()
        {
            PositioningSettingViewModelList viewModel = App.Doc.PositioningSettingView;
            if (viewModel == null || viewModel.PositioningSettingView == null)
            {
                return;
            }

            viewModel.SelectedPrevIndex = 0;
            viewModel.PositioningSettingView = viewModel.PositioningSettingView;
        }

        /// <summary>
        /// カムパターン設定画面にカムパターンのタブを作り直す
        /// </summary>
        /// <param name="p_camPatternList">カムパターン(カムナンバー順)</param>
        public void AddCamPatternTabs(List<CamPatternViewModel> p_camPatternList)
        {
            CamPatternSettingView view = GetPaneContent<CamPatternSettingView>(contentpaneCamPattern);
            if (view != null)
            {
                view.AddCamPatternTabs(p_camPatternList);
            }
        }

        /// <summary>
        /// 速度制御画面のセルの表示を切り替える(速度制御の軸が無く、仮の軸を表示する間は非表示)
        /// </summary>
        /// <param name="p_isHidden">非表示にする場合は true</param>
        public void ChangeSpeedControlCellVisibility(bool p_isHidden)
        {
            SpeedControlView view = GetPaneContent<SpeedControlView>(contentpaneSpeedControl);
            if (view != null)
            {
                ChangeCellVisibility(view.xamGrid, p_isHidden);
            }
        }

        /// <summary>
        /// トルク制御画面のセルの表示を切り替える(トルク制御の軸が無く、仮の軸を表示する間は非表示)
        /// </summary>
        /// <param name="p_isHidden">非表示にする場合は true</param>
        public void ChangeTorqueControlCellVisibility(bool p_isHidden)
        {
            TorqueControlView view = GetPaneContent<TorqueControlView>(contentpaneTorqueControl);
            if (view != null)
            {
                ChangeCellVisibility(view.xamGrid, p_isHidden);
            }
        }

        /// <summary>
        /// 軸のシーケンシャル制御パラメータ設定画面の入力範囲を更新する
        /// </summary>
        /// <param name="p_axisNo">軸番号</param>
        public void UpdateSynchronismParameterSettingInputRange(int p_axisNo)
        {
            foreach (SynchronismParameterSettingView view in GetSynchronismParameterSettingViews())
            {
                SynchronismParameterSettingViewModel viewModel = view.DataContext as SynchronismParameterSettingViewModel;
                if (viewModel != null && viewModel.SynchronismParameters[0].No == p_axisNo)
                {
                    UpdateInputRange(view);
                }
            }
        }

        /// <summary>
        /// 開いている全てのシーケンシャル制御パラメータ設定画面の入力範囲を更新する
        /// </summary>
        public void UpdateAllSynchronismParameterSettingInputRange()
        {
            foreach (SynchronismParameterSettingView view in GetSynchronismParameterSettingViews())
            {
                UpdateInputRange(view);
            }
        }

        /// <summary>
        /// 軸構成の変更で作り直したグリッドに、アクティブセルを設定する(アクティブセルが無い場合のみ)
        /// </summary>
        public void SetActiveCell()
        {
            AxisParameterSettingView axisParameterView = GetPaneContent<AxisParameterSettingView>(contentpaneAxisParam);
            if (axisParameterView != null)
            {
                SetFirstActiveCell(axisParameterView.xamGrid, "Comment");
            }

            SpeedControlView speedControlView = GetPaneContent<SpeedControlView>(contentpaneSpeedControl);
            if (speedControlView != null)
            {
                SetFirstActiveCell(speedControlView.xamGrid, "SpeedLimitFlag");
            }

            TorqueControlView torqueControlView = GetPaneContent<TorqueControlView>(contentpaneTorqueControl);
            if (torqueControlView != null)
            {
                SetFirstActiveCell(torqueControlView.xamGrid, "TorqueLimitFlag");
            }
        }

        /// <summary>
        /// 軸構成の変更で無くなった軸のシーケンシャル制御パラメータ設定画面を閉じる
        /// </summary>
        public void CloseInvalidSynchronismParameterSettings()
        {
            foreach (ContentPane pane in m_editContentPanes.Values.Where(x => x.Content is SynchronismParameterSettingView).ToList())
            {
                SynchronismParameterSettingViewModel viewModel = ((SynchronismParameterSettingView)pane.Content).DataContext as SynchronismParameterSettingViewModel;
                if (viewModel == null || App.Doc.AxisList.All(x => x.No != viewModel.SynchronismParameters[0].No))
                {
                    pane.ExecuteCommand(ContentPaneCommands.Close);
                }
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// ペインの画面(ペインがまだ無い、画面が違う場合は null)
        /// </summary>
        private static T GetPaneContent<T>(ContentPane p_pane) where T : class
        {
            return (p_pane != null) ? p_pane.Content as T : null;
        }

        /// <summary>
        /// 開いているシーケンシャル制御パラメータ設定画面
        /// </summary>
        private List<SynchronismParameterSettingView> GetSynchronismParameterSettingViews()
        {
            return m_editContentPanes.Values.Select(x => x.Content).OfType<SynchronismParameterSettingView>().ToList();
        }

        /// <summary>
        /// シーケンシャル制御パラメータ設定画面の入力範囲を更新する
        /// </summary>
        private static void UpdateInputRange(SynchronismParameterSettingView p_view)
        {
            SynchronismParameterSettingViewModel viewModel = p_view.DataContext as SynchronismParameterSettingViewModel;
            if (viewModel == null || p_view.xamDataGrid.Records.Count == 0)
            {
                return;
            }
            viewModel.UpdateInputRange(p_view.xamDataGrid.Records[0] as DataRecord);
        }

        /// <summary>
        /// グリッドのセルの表示を切り替える(非表示はセル幅 0 で入力不可)
        /// </summary>
        private static void ChangeCellVisibility(DataPresenterBase p_grid, bool p_isHidden)
        {
            if (p_grid == null || p_grid.FieldLayouts.Count == 0)
            {
                return;
            }

            double width = p_isHidden ? 0 : double.NaN;
            foreach (Field field in p_grid.FieldLayouts[0].Fields)
            {
                field.Settings.CellWidth = width;
                field.Settings.CellMaxWidth = width;
                field.Settings.CellMinWidth = width;
                field.IsEnabled = !p_isHidden;
            }
        }

        /// <summary>
        /// アクティブセルが無ければ、先頭レコードの指定フィールドのセルをアクティブにする
        /// </summary>
        private static void SetFirstActiveCell(DataPresenterBase p_grid, string p_fieldName)
        {
            if (p_grid == null || p_grid.ActiveCell != null || p_grid.Records.Count == 0)
            {
                return;
            }

            DataRecord record = p_grid.Records[0] as DataRecord;
            if (record != null)
            {
                p_grid.ActiveCell = record.Cells[p_fieldName];
            }
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// 画面ロード時：ウィンドウ位置・サイズを復元する
        /// </summary>
        private void MainFrame_Loaded(object sender, RoutedEventArgs e)
        {
            RegistryManager reg = new RegistryManager();
            string leftStr = null;
            string topStr = null;
            string widthStr = null;
            string heightStr = null;
            string maximizedStr = null;
            double left = 0;
            double top = 0;
            double width = 0;
            double height = 0;

            reg.ReadWindowStatus(out leftStr, out topStr, out widthStr, out heightStr);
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

            reg.ReadWindowMaximized(out maximizedStr);
            if (maximizedStr == "1")
            {
                this.WindowState = WindowState.Maximized;
            }

            ((MainFrameViewModel)this.DataContext).MainFrameView_LoadedAction();
        }

        /// <summary>
        /// 初回描画後：メインフレームの初期化(スプラッシュを閉じ、スタートアップダイアログを表示する)
        /// </summary>
        private void MainFrame_ContentRendered(object sender, EventArgs e)
        {
            ContentRendered -= MainFrame_ContentRendered;
            ((MainFrameViewModel)this.DataContext).Initialize();
        }

        /// <summary>
        /// 画面終了後：ウィンドウ位置・サイズを記憶し、ビューモデルを破棄する
        /// </summary>
        private void MainFrame_Closed(object sender, EventArgs e)
        {
            try
            {
                RegistryManager reg = new RegistryManager();
                if (this.WindowState == WindowState.Maximized)
                {
                    reg.WriteWindowMaximized("1");
                }
                else
                {
                    reg.WriteWindowMaximized("0");
                    reg.WriteWindowStatus(this.Left.ToString(), this.Top.ToString(), this.Width.ToString(), this.Height.ToString());
                }
            }
            catch (System.Exception)
            {
            }

            ((MainFrameViewModel)this.DataContext).Dispose();
        }

        /// <summary>
        /// 編集ペインの追加(シーケンシャル制御パラメータ設定)：タブに加えてアクティブにする
        /// </summary>
        private void ViewModel_AddContentPane(object sender, AddContentPaneEventArgs e)
        {
            ContentPane pane = e.ContentPane;
            pane.Closed += EditContentPane_Closed;
            m_editContentPanes[pane.Name] = pane;
            TabGroupPaneEdit.Items.Add(pane);
            App.Doc.Guidance.AddRelatedPane(pane);
            pane.Activate();
        }

        /// <summary>
        /// 追加した編集ペインが閉じられた：登録を外す
        /// </summary>
        private void EditContentPane_Closed(object sender, PaneClosedEventArgs e)
        {
            ContentPane pane = (ContentPane)sender;
            pane.Closed -= EditContentPane_Closed;
            m_editContentPanes.Remove(pane.Name);
            App.Doc.Guidance.RemoveRelatedPane(pane);

            SynchronismParameterSettingView view = pane.Content as SynchronismParameterSettingView;
            if (view != null)
            {
                App.Doc.SynchronismViewModelList.Remove(view.DataContext as SynchronismParameterSettingViewModel);
            }
        }

        /// <summary>
        /// ツールバーの表示がメニューで選ばれた：全グループが非表示なら全て表示にする
        /// </summary>
        private void Menu_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            MainFrameViewModel viewModel = (MainFrameViewModel)this.DataContext;
            if (e.PropertyName == "ToolBarVisibility" && viewModel.Menu.ToolBarVisibility == Visibility.Visible)
            {
                viewModel.UpdateToolBarVisibility();
            }
        }

        /// <summary>
        /// ツリーメニューのクリック(ダブルクリックで項目のコマンドを実行)
        /// </summary>
        private void TreeMenuView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ((MainFrameViewModel)this.DataContext).TreeMenu_MouseLeftButtonUpAction(string.Empty);
        }

        /// <summary>
        /// メニューマウスオーバー時、ステータスバーにメニューの説明を表示する
        /// </summary>
        private void MenuItem_MouseEnter(object sender, MouseEventArgs e)
        {
            MenuBase menu = ((MenuItem)sender).DataContext as MenuBase;
            if (menu != null)
            {
                App.Doc.StatusBarInfo.Tips = menu.Tips;
            }
        }

        /// <summary>
        /// メニューマウスオーバー終了時、ステータスバーのメニューの説明を消す
        /// </summary>
        private void MenuItem_MouseLeave(object sender, MouseEventArgs e)
        {
            App.Doc.StatusBarInfo.Tips = string.Empty;
        }

        #endregion
    }
}
