using System.Windows;

namespace CMTimeChart.Views
{
    /// <summary>
    /// 検索：チャートで選択中のデバイスの値を条件で前後に検索する
    /// (DataContext の SearchDialogViewModel は表示元から受け取る)
    /// </summary>
    public partial class SearchDialog : Window
    {
        /// <summary>
        /// 検索画面を作る
        /// </summary>
        public SearchDialog()
        {
            InitializeComponent();
        }
    }
}
