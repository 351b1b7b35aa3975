using System.Windows;

namespace CMIntegrator.Views
{
    /// <summary>
    /// AxisTypeSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class AxisTypeSettingView : Window
    {
        public AxisTypeSettingView()
        {
            InitializeComponent();
        }
    }
}
