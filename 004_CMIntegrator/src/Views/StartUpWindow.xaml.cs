using System.Windows;

namespace CMIntegrator.Views
{
    /// <summary>
    /// スタートアップウィンドウ(新規作成 / プロジェクトファイルを開く / ユニットからアップロード / 終了)
    /// </summary>
    public partial class StartUpWindow : Window
    {
        public StartUpWindow()
        {
            InitializeComponent();
        }
    }
}
