using System.Windows;

namespace CMIntegrator.Views
{
    /// <summary>
    /// CamPatternResolutionView.xaml の相互作用ロジック
    /// (カムパターンの分解能の選択。DataContext は CamPatternResolutionViewModel)
    /// </summary>
    public partial class CamPatternResolutionView : Window
    {
        public CamPatternResolutionView()
        {
            InitializeComponent();
        }
    }
}
