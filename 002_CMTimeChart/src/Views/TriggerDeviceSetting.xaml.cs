using System.Windows;

namespace CMTimeChart.Views
{
    /// <summary>
    /// トリガデバイス設定：トリガA/B の比較元デバイス、比較先(デバイス／固定値)と比較方法
    /// (DataContext の TriggerDeviceSettingViewModel は表示元から受け取る)
    /// </summary>
    public partial class TriggerDeviceSetting : Window
    {
        /// <summary>
        /// トリガデバイス設定画面を作る
        /// </summary>
        public TriggerDeviceSetting()
        {
            InitializeComponent();
        }
    }
}
