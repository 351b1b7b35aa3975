using System.Windows;

namespace CMIntegrator.Views
{
    /// <summary>
    /// FileUnitCheckWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class FileUnitCheckWindow : Window
    {
        public FileUnitCheckWindow()
        {
            InitializeComponent();
        }
    }
}
