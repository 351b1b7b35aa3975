using System.Windows;

namespace CMTimeChart.Views
{
    /// <summary>
    /// ジャンプ：指定した時間(またはサンプリング数)の位置へカーソルを移動する
    /// (DataContext の JumpDialogViewModel は表示元から受け取る)
    /// </summary>
    public partial class JumpDialog : Window
    {
        /// <summary>
        /// ジャンプ画面を作る
        /// </summary>
        public JumpDialog()
        {
            InitializeComponent();
        }
    }
}
