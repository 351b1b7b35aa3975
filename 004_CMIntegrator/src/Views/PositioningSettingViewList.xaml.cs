using System.Windows;
using System.Windows.Controls;

using CMIntegrator.ViewModels;

namespace CMIntegrator.Views
{
    /// <summary>
    /// PositioningSettingViewList.xaml の相互作用ロジック
    /// (位置決めパラメータ設定ペイン: 軸のタブと選択中の軸の位置決めテーブル)
    /// </summary>
    public partial class PositioningSettingViewList : UserControl
    {
        #region フィールド
        /// <summary>
        /// 表示中のビューモデル
        /// </summary>
        private PositioningSettingViewModelList m_viewModelList;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// (DataContext のビューモデルは XAML で作る)
        /// </summary>
        public PositioningSettingViewList()
        {
            InitializeComponent();

            this.DataContextChanged += this.PositioningSettingViewList_DataContextChanged;
            // ビューモデルは XAML で作られ、InitializeComponent の中で設定済み
            this.PositioningSettingViewList_DataContextChanged(this, new DependencyPropertyChangedEventArgs());
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 軸の構成から位置決めテーブルの表示を作り直す
        /// (ビューモデルに位置決めテーブルのビューを渡すと、軸のタブを作り直して先頭の軸を表示する)
        /// </summary>
        public void Reload()
        {
            if (m_viewModelList == null || App.Doc == null || App.Doc.AxisList.Count == 0)
            {
                return;
            }

            m_viewModelList.PositioningSettingView = this.positioningSettingView;
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// ビューモデルが設定された時のイベントハンドラ
        /// </summary>
        private void PositioningSettingViewList_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            m_viewModelList = this.DataContext as PositioningSettingViewModelList;
            this.Reload();
        }

        /// <summary>
        /// 軸のタブが切り替わった時のイベントハンドラ
        /// </summary>
        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource != this.tabControl)
            {
                return;
            }

            if (m_viewModelList == null || m_viewModelList.PositioningSettingView == null)
            {
                return;
            }

            m_viewModelList.tabControl_SelectionChangedAction();
        }
        #endregion
    }
}
