using System.Windows;

namespace CMIntegrator.Views
{
    /// <summary>
    /// ExportCsv.xaml の相互作用ロジック
    /// </summary>
    public partial class ExportCsv : Window
    {
        public ExportCsv()
        {
            InitializeComponent();
        }
    }
}
