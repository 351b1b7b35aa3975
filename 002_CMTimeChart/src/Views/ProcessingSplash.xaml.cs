using System;
using System.Linq;
using System.Windows;
using CMTimeChart.ViewModels;

namespace CMTimeChart.Views
{
    /// <summary>
    /// 処理中画面：メッセージを表示して処理をバックグラウンドで実行し、終わると閉じる(キャンセル可)
    /// </summary>
    public partial class ProcessingSplash : Window
    {
        /// <summary>
        /// 処理中画面を作る(処理はすぐに始まり、ShowDialog の間に終わると画面が閉じる)
        /// </summary>
        /// <param name="p_message">処理中に表示するメッセージ</param>
        /// <param name="p_action">処理</param>
        /// <param name="p_owner">オーナー画面(null、または表示されていない場合はアクティブな画面)</param>
        public ProcessingSplash(string p_message, Action p_action, Window p_owner = null)
        {
            this.VM = new ProcessingSplashViewModel(p_message, p_action);
            this.DataContext = this.VM;

            InitializeComponent();

            Window owner = (p_owner != null && p_owner.IsVisible)
                ? p_owner
                : Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);
            if (owner != null && owner != this)
            {
                this.Owner = owner;
            }
        }

        /// <summary>
        /// 処理中画面のビューモデル
        /// </summary>
        public ProcessingSplashViewModel VM { get; private set; }
    }
}
