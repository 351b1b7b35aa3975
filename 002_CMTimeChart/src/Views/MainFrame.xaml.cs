/*
 * Main window that links chart view events to chart control handlers, restores its size and
 * position from registry values stored under its own prefix, and restores the docking layout from
 * an XML file. On load it tries, in this order, the last saved layout in the work folder (copying
 * the app's default layout there first if the last layout is missing), then the default layout in
 * the application folder, and finally no layout. On closing it writes the window bounds and the
 * maximized flag to the registry, then saves the current layout as the last layout for the next
 * start. LoadLayout and SaveLayout pass any exception to ProcException and report failure by
 * returning false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.ComponentModel;

using CMTimeChart.ViewModels;
using CMTimeChart.Common;
using CMIntegrator.Common;
using CMTimeChart.Models;
using TimeChartComponent;

namespace CMTimeChart.Views
{
    public partial class MainFrame : Window
    {
        /// <summary>
        /// レジストリのウインドウ情報の値の名前の頭(CMIntegrator のメインウインドウと別に持つ)
        /// </summary>
        private const string REGISTRY_WINDOW_PREFIX = "TimeChart_";

        public MainFrame()
        {
            InitializeComponent();
            // The window registers itself on the shared App.Doc object before it wires any events.
            App.Doc.MainFrame = this;
            // Each ChartView event is forwarded to the ChartControl handler of the same kind, so
            // changes to chart, cursor, axes and series reach the control as they happen.
            ChartView.ChartPropertyChanged += ChartControl.ChartView_ChartPropertyChanged;
            ChartView.CursorPropertyChanged += ChartControl.ChartView_CursorPropertyChanged;
            ChartView.XAxisPropertyChanged += ChartControl.ChartView_XAxisPropertyChanged;
            ChartView.YAxisPropertyChanged += ChartControl.ChartView_YAxisPropertyChanged;
            ChartView.SeriesPropertyChanged += ChartControl.ChartView_SeriesPropertyChanged;
            ChartView.SeriesPropertyChangeRequest += ChartControl.ChartView_SeriesPropertyChangeRequest;
            ChartView.SystemKeyPressed += ChartControl.ChartView_SystemKeyPressed;
            ChartView.FunctionRequest += ChartControl.ChartView_FunctionRequest;
            // Bounds and layout are restored in Loaded, after the docking manager exists, and
            // saved in Closing, while the window is still open.
            Loaded += MainFrame_Loaded;
            Closing += MainFrame_Closing;
        }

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
                // FileMode.Open throws if the file does not exist; the catch below turns that into
                // a false result.
                using (FileStream stream = new FileStream(p_LayoutFileFullPath, FileMode.Open))
                {

                    // The layout is read while the stream is open, and the using block closes the
                    // file even when loading throws.
                    DockManager.LoadLayout(stream);
                }
                ret = true;
            }
            catch (System.Exception ex)
            {
                //エラーが発生しても、レイアウトに生成するので、処理は続行する。
                CommonFunc.ProcException(ex, true);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 画面レイアウトを保存する。
        /// </summary>
        /// <param name="p_LayoutFileFullPath">レイアウトファイル名(フルパス)</param>
        /// <returns>処理ステータス</returns>
        public bool SaveLayout(string p_LayoutFileFullPath)
        {
            bool ret = false;
            try
            {
                // FileMode.Create truncates an existing file or creates a new one, so each save
                // fully replaces the previous layout.
                using (FileStream stream = new FileStream(p_LayoutFileFullPath, FileMode.Create))
                {

                    DockManager.SaveLayout(stream);
                }
                ret = true;
            }
            catch (System.Exception ex)
            {
                //エラーが発生しても、レイアウトに生成するので、処理は続行する。
                CommonFunc.ProcException(ex, true);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// 画面ロード後にレイアウトを読込む。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainFrame_Loaded(object sender, RoutedEventArgs e)
        {
            RegistryManager reg = new RegistryManager(REGISTRY_WINDOW_PREFIX);
            //ウインドウサイズ設定
            string leftStr = null;
            string topStr = null;
            string widthStr = null;
            string heightStr = null;
            double left = 0;
            double top = 0;
            double width = 0;
            double height = 0;

            // All four bounds are read together as strings.
            reg.ReadWindowStatus(out leftStr, out topStr, out widthStr, out heightStr);
            // All four values must parse, or none are applied. TryParse returns false for a null
            // or non-numeric string, which leaves the window at its XAML size and position.
            // Parsing uses the current culture, the same culture the closing handler uses to
            // format these values.
            if (Double.TryParse(leftStr, out left) &&
                Double.TryParse(topStr, out top) &&
                Double.TryParse(widthStr, out width) &&
                Double.TryParse(heightStr, out height))
            {

                // left and top are passed by ref so the helper can change them before they are
                // applied; width and height are applied as read.
                CommonFunc.AdjustWindowPosition(width, height, ref left, ref top);

                this.Left = left;
                this.Top = top;
                this.Width = width;
                this.Height = height;
            }

            // レイアウトファイルが存在しなければ、デフォルトファイルをコピーして利用する。
            if (File.Exists(Path.Combine(CommonFunc.getWorkFolderPath(), "CMT_LastLayout.xml")) == false)
            {
                try
                {
                    // File.Copy is called without overwrite. A failure, such as a missing default
                    // file, is reported without stopping, and the existence checks below decide
                    // what gets loaded.
                    File.Copy(Path.Combine(CommonFunc.getAppPath(), "CMT_DefaultLayout.xml"),
                        Path.Combine(CommonFunc.getWorkFolderPath(), "CMT_LastLayout.xml"));
                }
                catch (System.Exception ex)
                {
                    //エラーが発生しても、レイアウトに生成するので、処理は続行する。
                    CommonFunc.ProcException(ex, false);
                }
            }
            // 前回のレイアウト
            string LayouFileFullPath = Path.Combine(CommonFunc.getWorkFolderPath(), "CMT_LastLayout.xml");
            // This second check covers a failed copy by falling back to the application's default
            // layout.
            if (File.Exists(LayouFileFullPath) == false)
            {
                // レイアウトファイルが存在しない場合はデフォルトファイルに設定
                LayouFileFullPath = Path.Combine(CommonFunc.getAppPath(), "CMT_DefaultLayout.xml");
                if (File.Exists(LayouFileFullPath) == false)
                {
                    // An empty path means neither layout file exists, and the load below is
                    // skipped.
                    LayouFileFullPath = string.Empty;  //レイアウト設定無し
                }
            }
            // レイアウト読み込み
            if (!string.IsNullOrWhiteSpace(LayouFileFullPath))
            {
                // The result is ignored, because LoadLayout has already reported any failure
                // itself.
                this.LoadLayout(LayouFileFullPath);
            }
        }

        /// <summary>
        /// 画面終了時、イベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainFrame_Closing(object sender, CancelEventArgs e)
        {
            // Registry errors are swallowed so that the layout is still saved below.
            try
            {
                RegistryManager reg = new RegistryManager(REGISTRY_WINDOW_PREFIX);
                // ウィンドウ位置、サイズ記憶
                if (this.WindowState == System.Windows.WindowState.Maximized)
                {
                    // When the window is maximized, the bounds are not written, so the values
                    // stored from the last normal-state close remain.
                    reg.WriteWindowMaximized("1");
                }
                else
                {
                    reg.WriteWindowMaximized("0");
                    // Formatting uses the current culture, which matches the TryParse calls used
                    // on load.
                    reg.WriteWindowStatus(this.Left.ToString(), this.Top.ToString(), Width.ToString(), this.Height.ToString());
                }
            }
            catch (System.Exception)
            {
            }

            // 現在のレイアウトを記憶
            string LayouFileFullPath = Path.Combine(CommonFunc.getWorkFolderPath(), "CMT_LastLayout.xml");
            // The saved file becomes the first choice that the Loaded handler reads on the next
            // start.
            this.SaveLayout(LayouFileFullPath);

        }

        /// <summary>
        /// メニューマウスオーバー時、
        /// ステータスバーにマウスオーバーしたメニューの説明を表示する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_MouseEnter(object sender, EventArgs e)
        {
            // The direct cast means this handler must only be attached to MenuItem elements.
            MenuItem mi = (MenuItem)sender;
            // Menu items whose DataContext is not a MenuBase leave the status bar tips unchanged.
            if (!(mi.DataContext is MenuBase))
            {
                return;
            }

            MenuBase mb = (MenuBase)mi.DataContext;
            App.Doc.StatusBarInfo.Tips = mb.Tips;
        }

        /// <summary>
        /// メニューマウスオーバー終了時、
        /// ステータスバーにマウスオーバーしたメニューの説明を消去する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_MouseLeave(object sender, EventArgs e)
        {
            // The tips are cleared on every leave, whatever type the item's DataContext is.
            App.Doc.StatusBarInfo.Tips = string.Empty;
        }
    }
}
