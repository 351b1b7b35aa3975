using System.Windows;

namespace CMIntegrator.Views
{
    /// <summary>
    /// ComSettingWindow.xaml の相互作用ロジック
    /// (通信設定画面：MewtocolManager.ComSet が通信設定のビューモデルを渡して開く)
    /// </summary>
    public partial class ComSettingWindow : Window
    {
        public ComSettingWindow()
        {
            InitializeComponent();
        }
    }
}
