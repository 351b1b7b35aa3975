using System.Windows.Controls;

using CMTimeChart.ViewModels;

namespace CMTimeChart.Views
{
    /// <summary>
    /// デバイスリスト：ワードデバイスとビットデバイスの一覧(カーソル位置の値、最大・最小値)
    /// </summary>
    public partial class DeviceListView : UserControl
    {
        /// <summary>
        /// デバイスリストを作る(DataContext の DeviceListViewModel は XAML で作られる)
        /// </summary>
        public DeviceListView()
        {
            InitializeComponent();

            // ビューモデルがグリッドの選択を操作できるよう、グリッドを渡す
            DeviceListViewModel viewModel = (DeviceListViewModel)this.DataContext;
            viewModel.XamDataGridInViewForWordDevice = this.DataGridWord;
            viewModel.XamDataGridInViewForBitDevice = this.DataGridBit;
        }
    }
}
