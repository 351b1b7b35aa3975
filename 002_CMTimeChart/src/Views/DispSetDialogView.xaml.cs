/*
 * Code-behind for a display settings dialog in which each of eight color buttons opens a Windows
 * Forms color picker that starts on the button's current background color. When the user confirms
 * a color, the button is repainted with it and the same color is written into one property of the
 * DisplaySetting held by the DispSetDialogViewModel in DataContext. The button background
 * therefore serves both as the visible swatch and as the starting color for the next pick. After
 * the first render the dialog selects the first device in its list, and the OK and apply handlers
 * do nothing except move focus onto their own button.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CMTimeChart.ViewModels;
using CMTimeChart.Common;
using Forms = System.Windows.Forms;
using System.Drawing;

namespace CMTimeChart.Views
{
    /// <summary>
    /// DispSetDialogView.xaml の相互作用ロジック
    /// </summary>
    public partial class DispSetDialogView : System.Windows.Window
    {
        public DispSetDialogView()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// 背景色選択ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBackColor_Click(object sender, RoutedEventArgs e)
        {
            // カラーダイアログを起動し、色選択結果をプロパティ値に格納する。
            Forms.ColorDialog dialog = new Forms.ColorDialog();
            // The cast requires the button's Background to be a SolidColorBrush; any other brush
            // type makes it throw InvalidCastException, and a null background makes the next line
            // throw NullReferenceException.
            System.Windows.Media.SolidColorBrush brush = (System.Windows.Media.SolidColorBrush)btnBackColor.Background;
            // dialog.Color is a System.Drawing.Color, so the WPF color goes through
            // Media2DrawColor before it is assigned; this makes the picker open on the color the
            // button already shows.
            dialog.Color = ColorToBrushConverter.Media2DrawColor(brush.Color);
            // AllowFullOpen lets the user expand the custom color area, so colors outside the
            // basic palette can be chosen.
            dialog.AllowFullOpen = true;
            dialog.SolidColorOnly = false;

            // ShowDialog is modal and blocks here; Cancel or closing the picker returns something
            // other than OK, which leaves both the button and the setting unchanged.
            Forms.DialogResult dialogResult = dialog.ShowDialog();
            if (dialogResult == Forms.DialogResult.OK)
            {
                // The four channels are copied one by one from the System.Drawing color into a WPF
                // color; for example, A=255, R=255, G=0, B=0 becomes #FFFF0000.
                System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B);
                System.Windows.Media.SolidColorBrush background = new SolidColorBrush(mediaColor);
                // A new brush is created for each pick. The view model is fetched with an "as"
                // cast, so a DataContext of any other type gives null and the property assignment
                // that follows throws NullReferenceException.
                btnBackColor.Background = background;
                ((this.DataContext as ViewModels.DispSetDialogViewModel).DisplaySetting.BackgroundColor) = mediaColor;
            }
        }

        /// <summary>
        /// カーソルA線色選択ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCursolALineColor_Click(object sender, RoutedEventArgs e)
        {
            // カラーダイアログを起動し、色選択結果をプロパティ値に格納する。
            Forms.ColorDialog dialog = new Forms.ColorDialog();
            // Follows the same steps as the background handler; the confirmed color goes to
            // CursorALineColor.
            System.Windows.Media.SolidColorBrush brush = (System.Windows.Media.SolidColorBrush)btnCursolALineColor.Background;
            dialog.Color = ColorToBrushConverter.Media2DrawColor(brush.Color);
            dialog.AllowFullOpen = true;
            dialog.SolidColorOnly = false;

            // Cancel leaves CursorALineColor and the button swatch as they were.
            Forms.DialogResult dialogResult = dialog.ShowDialog();
            if (dialogResult == Forms.DialogResult.OK)
            {
                System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B);
                System.Windows.Media.SolidColorBrush background = new SolidColorBrush(mediaColor);
                btnCursolALineColor.Background = background;
                ((this.DataContext as ViewModels.DispSetDialogViewModel).DisplaySetting.CursorALineColor) = mediaColor;
            }
        }

        /// <summary>
        /// チャート背景色選択ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChartBackColor_Click(object sender, RoutedEventArgs e)
        {
            // カラーダイアログを起動し、色選択結果をプロパティ値に格納する。
            Forms.ColorDialog dialog = new Forms.ColorDialog();
            // Follows the same steps; the confirmed color goes to ChartPanelColor, not to
            // BackgroundColor.
            System.Windows.Media.SolidColorBrush brush = (System.Windows.Media.SolidColorBrush)btnChartBackColor.Background;
            dialog.Color = ColorToBrushConverter.Media2DrawColor(brush.Color);
            dialog.AllowFullOpen = true;
            dialog.SolidColorOnly = false;

            // Only an OK result changes the chart panel setting.
            Forms.DialogResult dialogResult = dialog.ShowDialog();
            if (dialogResult == Forms.DialogResult.OK)
            {
                System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B);
                System.Windows.Media.SolidColorBrush background = new SolidColorBrush(mediaColor);
                btnChartBackColor.Background = background;
                ((this.DataContext as ViewModels.DispSetDialogViewModel).DisplaySetting.ChartPanelColor) = mediaColor;
            }
        }

        /// <summary>
        /// グリッド線色選択ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGridLineColor_Click(object sender, RoutedEventArgs e)
        {
            // カラーダイアログを起動し、色選択結果をプロパティ値に格納する。
            Forms.ColorDialog dialog = new Forms.ColorDialog();
            // Follows the same steps; the confirmed color goes to GridLineColor.
            System.Windows.Media.SolidColorBrush brush = (System.Windows.Media.SolidColorBrush)btnGridLineColor.Background;
            dialog.Color = ColorToBrushConverter.Media2DrawColor(brush.Color);
            dialog.AllowFullOpen = true;
            dialog.SolidColorOnly = false;

            // Only an OK result changes the grid line setting.
            Forms.DialogResult dialogResult = dialog.ShowDialog();
            if (dialogResult == Forms.DialogResult.OK)
            {
                System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B);
                System.Windows.Media.SolidColorBrush background = new SolidColorBrush(mediaColor);
                btnGridLineColor.Background = background;
                ((this.DataContext as ViewModels.DispSetDialogViewModel).DisplaySetting.GridLineColor) = mediaColor;
            }
        }

        /// <summary>
        /// トリガーライン色選択ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTrigLineColor_Click(object sender, RoutedEventArgs e)
        {
            // カラーダイアログを起動し、色選択結果をプロパティ値に格納する。
            Forms.ColorDialog dialog = new Forms.ColorDialog();
            // Follows the same steps; this button writes to CursorTLineColor.
            System.Windows.Media.SolidColorBrush brush = (System.Windows.Media.SolidColorBrush)btnTrigLineColor.Background;
            dialog.Color = ColorToBrushConverter.Media2DrawColor(brush.Color);
            dialog.AllowFullOpen = true;
            dialog.SolidColorOnly = false;

            // Only an OK result changes CursorTLineColor.
            Forms.DialogResult dialogResult = dialog.ShowDialog();
            if (dialogResult == Forms.DialogResult.OK)
            {
                System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B);
                System.Windows.Media.SolidColorBrush background = new SolidColorBrush(mediaColor);
                btnTrigLineColor.Background = background;
                ((this.DataContext as ViewModels.DispSetDialogViewModel).DisplaySetting.CursorTLineColor) = mediaColor;
            }
        }

        /// <summary>
        /// X軸スケール色選択ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnXAxisScaleColor_Click(object sender, RoutedEventArgs e)
        {
            // カラーダイアログを起動し、色選択結果をプロパティ値に格納する。
            Forms.ColorDialog dialog = new Forms.ColorDialog();
            // Follows the same steps; the confirmed color goes to XScaleLineColor.
            System.Windows.Media.SolidColorBrush brush = (System.Windows.Media.SolidColorBrush)btnXAxisScaleColor.Background;
            dialog.Color = ColorToBrushConverter.Media2DrawColor(brush.Color);
            dialog.AllowFullOpen = true;
            dialog.SolidColorOnly = false;

            // Only an OK result changes the X scale line setting.
            Forms.DialogResult dialogResult = dialog.ShowDialog();
            if (dialogResult == Forms.DialogResult.OK)
            {
                System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B);
                System.Windows.Media.SolidColorBrush background = new SolidColorBrush(mediaColor);
                btnXAxisScaleColor.Background = background;
                ((this.DataContext as ViewModels.DispSetDialogViewModel).DisplaySetting.XScaleLineColor) = mediaColor;
            }
        }

        /// <summary>
        /// メッセージ色選択ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMesaageColor_Click(object sender, RoutedEventArgs e)
        {
            // カラーダイアログを起動し、色選択結果をプロパティ値に格納する。
            Forms.ColorDialog dialog = new Forms.ColorDialog();
            // Follows the same steps; the confirmed color goes to MessageColor.
            System.Windows.Media.SolidColorBrush brush = (System.Windows.Media.SolidColorBrush)btnMesaageColor.Background;
            dialog.Color = ColorToBrushConverter.Media2DrawColor(brush.Color);
            dialog.AllowFullOpen = true;
            dialog.SolidColorOnly = false;

            // Only an OK result changes the message setting.
            Forms.DialogResult dialogResult = dialog.ShowDialog();
            if (dialogResult == Forms.DialogResult.OK)
            {
                System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B);
                System.Windows.Media.SolidColorBrush background = new SolidColorBrush(mediaColor);
                btnMesaageColor.Background = background;
                ((this.DataContext as ViewModels.DispSetDialogViewModel).DisplaySetting.MessageColor) = mediaColor;
            }
        }

        /// <summary>
        /// カーソルB線色選択ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCursolBLineColor_Click(object sender, RoutedEventArgs e)
        {
            // カラーダイアログを起動し、色選択結果をプロパティ値に格納する。
            Forms.ColorDialog dialog = new Forms.ColorDialog();
            // Follows the same steps; the confirmed color goes to CursorBLineColor.
            System.Windows.Media.SolidColorBrush brush = (System.Windows.Media.SolidColorBrush)btnCursolBLineColor.Background;
            dialog.Color = ColorToBrushConverter.Media2DrawColor(brush.Color);
            dialog.AllowFullOpen = true;
            dialog.SolidColorOnly = false;

            // Only an OK result changes CursorBLineColor.
            Forms.DialogResult dialogResult = dialog.ShowDialog();
            if (dialogResult == Forms.DialogResult.OK)
            {
                System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B);
                System.Windows.Media.SolidColorBrush background = new SolidColorBrush(mediaColor);
                btnCursolBLineColor.Background = background;
                ((this.DataContext as ViewModels.DispSetDialogViewModel).DisplaySetting.CursorBLineColor) = mediaColor;
            }
        }

        /// <summary>
        /// ウィンドウ表示後に最初に表示デバイスリストウィンドウ内の最初を選択状態にする。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // ContentRendered fires after the window's content is first drawn. The view model
            // comes from an "as" cast, so any other DataContext type gives null, and the next line
            // then throws.
            var vm = this.DataContext as ViewModels.DispSetDialogViewModel;
            // Count() is the LINQ extension method, so this works for any enumerable list. The
            // guard means an empty device list gets no selection at all, rather than an attempt to
            // select index 0.
            if (vm.WordBitDeviceList.Count() > 0)
            {
                this.LVDeviceList.SelectedIndex = 0;        // 最初のデバイス項目を選択する。
            }
        }

        /// <summary>
        /// OKボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // OKボタンにフォーカスを移動※フォーカスがあると値の更新が確定するため
            OkButton.Focus();
        }

        /// <summary>
        /// 適用ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AcceptButton_Click(object sender, RoutedEventArgs e)
        {
            // 適用ボタンにフォーカスを移動※フォーカスがあると値の更新が確定するため
            AcceptButton.Focus();
        }
    }
}
