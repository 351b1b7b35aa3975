using System.Windows;
using System.Windows.Media;
using CMTimeChart.Common;
using CMTimeChart.ViewModels;
using Forms = System.Windows.Forms;

namespace CMTimeChart.Views
{
    /// <summary>
    /// デバイス登録：ロギングするデバイス(ユニット/スレーブ)、登録先のトリガ、グラフ色
    /// </summary>
    public partial class DeviceRegist : Window
    {
        /// <summary>
        /// デバイス登録画面を作る(DataContext の DeviceRegistViewModel は表示元から受け取る)
        /// </summary>
        public DeviceRegist()
        {
            InitializeComponent();
        }

        /// <summary>
        /// グラフ色選択ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGraphColor_Click(object sender, RoutedEventArgs e)
        {
            // カラーダイアログを起動し、色選択結果をビューモデルに格納する。
            DeviceRegistViewModel viewModel = (DeviceRegistViewModel)this.DataContext;
            Forms.ColorDialog dialog = new Forms.ColorDialog();
            dialog.Color = ColorToBrushConverter.Media2DrawColor(viewModel.TmpSettingColor);
            dialog.AllowFullOpen = true;
            dialog.SolidColorOnly = false;

            if (dialog.ShowDialog() == Forms.DialogResult.OK)
            {
                Color mediaColor = Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B);
                btnGraphColor.Background = new SolidColorBrush(mediaColor);
                viewModel.TmpSettingColor = mediaColor;
            }
        }
    }
}
