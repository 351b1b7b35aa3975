using System.Windows;

namespace CMIntegrator.Views
{
    /// <summary>
    /// DisplaySettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class DisplaySettingView : Window
    {
        public DisplaySettingView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 表示設定を閉じる(設定は表示設定のモデルに直接反映済み)
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
