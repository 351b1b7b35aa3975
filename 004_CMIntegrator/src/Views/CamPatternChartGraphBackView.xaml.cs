/*
 * Sizes and lays out a zoomable chart background whose data context is a
 * CamPatternChartGraphBackViewModel. BackView_SizeChanged copies the control's new size into the
 * model and calls ChangeCanvasGridSize. That method scales the canvas grid by the model's
 * magnification and derives the axis positions and the Series1 graph area from the scaled size. It
 * applies a 70 by 40 floor so the graph area's 70/40 margins never produce a negative size.
 * ScrollToPoint centres the scroll viewer using the same 50/21 offsets at which Series1 is placed.
 * Disposing the view disposes its data context view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// CamPatternChartGraphBackView.xaml の相互作用ロジック
    /// </summary>
    public partial class CamPatternChartGraphBackView : UserControl, IDisposable
    {
        #region 利用者メソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CamPatternChartGraphBackView()
        {
            InitializeComponent();
        }
        #endregion

        #region IDisposableメンバ

        /// <summary>
        /// リソースの開放
        /// </summary>
        public void Dispose()
        {
            ((ViewModelBase)this.DataContext).Dispose();
        }

        #endregion

        #region フィールド
        #endregion

        #region プロパティ
        #endregion

        #region メソッド
        /// <summary>
        /// 指定された位置が中央になるようにスクロールバーを移動します
        /// </summary>
        /// <param name="p_x">中央にしたいx座標</param>
        /// <param name="p_y">中央にしたいy座標</param>
        public void ScrollToPoint(double p_x, double p_y)
        {
            // The +50 equals the Left offset given to Series1 below. For example, with a viewport
            // 400 wide and p_x of 300, this scrolls to 300 - 200 + 50 = 150.
            BackScrollViewer.ScrollToHorizontalOffset(p_x - BackScrollViewer.ViewportWidth / 2 + 50);
            // The +21 likewise equals Series1's Top offset.
            BackScrollViewer.ScrollToVerticalOffset(p_y - BackScrollViewer.ViewportHeight / 2 + 21);
        }

        /// <summary>
        /// キャンバスグリッドおよびグラフ部分のサイズを変更します
        /// </summary>
        /// <param name="p_magnification">表示バック部分の現倍率</param>
        public void ChangeCanvasGridSize(double p_magnification)
        {
            // When the DataContext is not this view model, no layout is done.
            CamPatternChartGraphBackViewModel l_model = DataContext as CamPatternChartGraphBackViewModel;
            if (l_model == null)
                return;

            //位置のリセット
            CanvasGrid.SetValue(Canvas.TopProperty, (double)0);
            CanvasGrid.SetValue(Canvas.LeftProperty, (double)0);

            // Model Width and Height hold the unscaled size. For example, 300 by 100 at
            // magnification 2 gives a 600 by 200 grid.
            CanvasGrid.Width = l_model.Width * p_magnification;
            CanvasGrid.Height = l_model.Height * p_magnification;

            //拡大率適用後の縦横の実寸法を取得する
            double l_width = CanvasGrid.Width;
            double l_height = CanvasGrid.Height;
            
            //縦横共に一定未満の長さとならないようにします
            if (l_width < 70)
                l_width = 70;

            // This clamp changes only the locals used for the axes and the series, not the grid's
            // own Width and Height.
            if (l_height < 40)
                l_height = 40;


            //各軸の位置を計算します
            l_model.YAxisCenter = new Point { X = 21.5,
                                              Y = l_height / 2 - 12 };
            l_model.YAxisMin = new Point { X = 3, Y = l_height - 36 };

            l_model.XAxisMax = new Point { X = l_width - 48, Y = l_height - 23 };
            // The X axis centre sits midway between 35 and width - 35. For a grid 600 wide this
            // gives 35 + 265 = 300.
            l_model.XAxisCenter = new Point { X = 35 + (l_width - 70) / 2, Y = l_height - 23 };
            l_model.XAxisMin = new Point { X = 44, Y = l_height - 23 };

            //現在のグリッドに合わせてグラフ領域のサイズを変更します
            Series1.SetValue(Canvas.TopProperty, (double)21);
            Series1.SetValue(Canvas.LeftProperty, (double)50);
            Series1.Width = l_width - 70;
            // For a 600 by 200 grid the series becomes 530 by 160. At the 70 by 40 floor it
            // shrinks to zero.
            Series1.Height = l_height - 40;
        }
        #endregion

        #region イベントハンドラ

        /// <summary>
        /// 表示バックのサイズ変更時のイベントハンドラ
        /// </summary>
        private void BackView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CamPatternChartGraphBackViewModel l_model = DataContext as CamPatternChartGraphBackViewModel;
            if (l_model == null)
                return;

            //現在の倍率を取得
            double l_magnification = l_model.Magnification;

            //変更後のサイズを設定
            l_model.Width = e.NewSize.Width;
            // This stores the control's new size as the unscaled base that ChangeCanvasGridSize
            // multiplies by the magnification.
            l_model.Height = e.NewSize.Height;

            //キャンバスグリッドおよびグラフ領域を更新
            ChangeCanvasGridSize(l_magnification);
        }

        /// <summary>
        /// コントロール上でマウス ホイールが回転しているときのイベントハンドラ
        /// </summary>
        private void CanvasGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
        #endregion
    }
}
