using System.Windows.Controls;

namespace CMTimeChart.Views
{
    /// <summary>
    /// トリガ条件設定：トリガ番号毎のモード、位置、条件、トリガA/B、サンプリング
    /// (DataContext の TriggerSettingViewModel は XAML で作られる)
    /// </summary>
    public partial class TriggerSetting : UserControl
    {
        /// <summary>
        /// トリガ条件設定を作る
        /// </summary>
        public TriggerSetting()
        {
            InitializeComponent();
        }
    }
}
