using System.Windows.Controls;

namespace CMTimeChart.Views
{
    /// <summary>
    /// ロギングモニタ：トリガ毎の登録、使用可否、ロギング中、ロギングデータの有無
    /// (DataContext の LoggingMonitorViewModel は XAML で作られる)
    /// </summary>
    public partial class LoggingMonitor : UserControl
    {
        /// <summary>
        /// ロギングモニタを作る
        /// </summary>
        public LoggingMonitor()
        {
            InitializeComponent();
        }
    }
}
