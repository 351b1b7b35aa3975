using System.Windows;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// SlotSelectView.xaml の相互作用ロジック
    /// </summary>
    public partial class SlotSelectView : Window
    {
        /// <summary>
        /// ビューモデルを渡されて開くスロット選択画面
        /// </summary>
        public SlotSelectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 自身のビューモデルを持つスロット選択画面(表示中であれば指定のウィンドウの上に開く)
        /// </summary>
        /// <param name="p_owner">オーナーウィンドウ</param>
        public SlotSelectView(Window p_owner)
            : this()
        {
            this.DataContext = new SlotSelectViewViewModel();
            if (p_owner != null && p_owner.IsVisible)
            {
                this.Owner = p_owner;
            }
        }
    }
}
