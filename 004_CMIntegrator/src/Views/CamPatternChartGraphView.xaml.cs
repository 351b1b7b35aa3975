using System.Windows;
using System.Windows.Controls;

using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// CamPatternChartGraphView.xaml の相互作用ロジック
    /// (カムパターンのグラフ部分。大きさは CamPatternChartGraphBackView が倍率に合わせて決める)
    /// </summary>
    public partial class CamPatternChartGraphView : UserControl
    {
        #region 利用者メソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CamPatternChartGraphView()
        {
            InitializeComponent();
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// グラフ部分のサイズ変更時のイベントハンドラ
        /// (描画の大きさを変えて、曲線・目盛り・選択区間を描き直す)
        /// </summary>
        private void CamPatternChartGraphView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CamPatternChartGraphViewModel l_model = DataContext as CamPatternChartGraphViewModel;
            if (l_model == null)
            {
                return;
            }

            l_model.Width = e.NewSize.Width;
            l_model.Height = e.NewSize.Height;
            l_model.UpdateDrawAllData();
        }
        #endregion
    }
}
