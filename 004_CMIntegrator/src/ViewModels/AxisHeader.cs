using Livet;

using CMIntegrator.Common;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// 位置決め設定の軸タブのヘッダ情報
    /// </summary>
    public class AxisHeader : NotificationObject
    {
        #region 定数定義

        /// <summary>
        /// 更新マーク(軸の位置決め設定が編集されている)
        /// </summary>
        private const string UPDATED_MARK = "*";

        #endregion

        #region フィールド

        /// <summary>
        /// 軸名称(補間グループの場合はグループ名と軸の一覧)
        /// </summary>
        private string m_strName = string.Empty;

        /// <summary>
        /// 軸番号
        /// </summary>
        private int m_numNo;

        /// <summary>
        /// 選択状態(表示/非表示)
        /// </summary>
        private bool m_bolSelected;

        /// <summary>
        /// タブが選択されているか
        /// </summary>
        private bool m_bolSelectedTab;

        /// <summary>
        /// 補間のサブ軸か
        /// </summary>
        private bool m_bolSupplementSubAxis;

        /// <summary>
        /// エンコーダ軸か
        /// </summary>
        private bool m_bolEncorderAxis;

        /// <summary>
        /// 更新マーク
        /// </summary>
        private string m_strUpdatedMark = string.Empty;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AxisHeader()
        {
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 軸名称(補間グループの場合はグループ名と軸の一覧)
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set
            {
                if (m_strName == value)
                {
                    return;
                }

                m_strName = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// 軸番号
        /// </summary>
        public int No
        {
            get { return m_numNo; }
            set
            {
                if (m_numNo == value)
                {
                    return;
                }

                m_numNo = value;
                RaisePropertyChanged("No");
            }
        }

        /// <summary>
        /// 選択状態(true:表示 false:非表示)
        /// </summary>
        public bool IsSelected
        {
            get { return m_bolSelected; }
            set
            {
                if (m_bolSelected == value)
                {
                    return;
                }

                m_bolSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// タブが選択されているか
        /// </summary>
        public bool IsSelectedTab
        {
            get { return m_bolSelectedTab; }
            set
            {
                if (m_bolSelectedTab == value)
                {
                    return;
                }

                m_bolSelectedTab = value;
                RaisePropertyChanged("IsSelectedTab");
            }
        }

        /// <summary>
        /// 補間のサブ軸か
        /// </summary>
        public bool IsSupplementSubAxis
        {
            get { return m_bolSupplementSubAxis; }
            set
            {
                if (m_bolSupplementSubAxis == value)
                {
                    return;
                }

                m_bolSupplementSubAxis = value;
                RaisePropertyChanged("IsSupplementSubAxis");
            }
        }

        /// <summary>
        /// エンコーダ軸か
        /// </summary>
        public bool IsEncorderAxis
        {
            get { return m_bolEncorderAxis; }
            set
            {
                if (m_bolEncorderAxis == value)
                {
                    return;
                }

                m_bolEncorderAxis = value;
                RaisePropertyChanged("IsEncorderAxis");
            }
        }

        /// <summary>
        /// 更新マーク(編集されていれば "*"、されていなければ空文字)
        /// </summary>
        public string UpdatedMark
        {
            get { return m_strUpdatedMark; }
            private set
            {
                if (m_strUpdatedMark == value)
                {
                    return;
                }

                m_strUpdatedMark = value;
                RaisePropertyChanged("UpdatedMark");
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 更新マークを表示する。
        /// 以後、この軸の位置決め設定が初めて編集されたときに更新マークを付け、
        /// 編集情報が解放されたときに外す。
        /// </summary>
        public void ShowUpdatedMark()
        {
            if (App.Doc == null || App.Doc.Initial == null)
            {
                return;
            }

            App.Doc.Initial.EditedViewModelFirstTime -= this.Initial_EditedViewModelFirstTime;
            App.Doc.Initial.EditedViewModelFirstTime += this.Initial_EditedViewModelFirstTime;
            App.Doc.Initial.RelasedViewModelInitial -= this.Initial_RelasedViewModelInitial;
            App.Doc.Initial.RelasedViewModelInitial += this.Initial_RelasedViewModelInitial;
        }

        /// <summary>
        /// ビューモデルの初回編集時
        /// </summary>
        /// <param name="sender">初期値辞書</param>
        /// <param name="e">編集されたビューモデル</param>
        private void Initial_EditedViewModelFirstTime(object sender, EditedViewModelEventArgs e)
        {
            if (this.IsOwnPositioning(e))
            {
                this.UpdatedMark = UPDATED_MARK;
            }
        }

        /// <summary>
        /// ビューモデルの編集情報解放時
        /// </summary>
        /// <param name="sender">初期値辞書</param>
        /// <param name="e">編集情報を解放したビューモデル</param>
        private void Initial_RelasedViewModelInitial(object sender, EditedViewModelEventArgs e)
        {
            if (this.IsOwnPositioning(e))
            {
                this.UpdatedMark = string.Empty;
            }
        }

        /// <summary>
        /// この軸の位置決め設定の通知か
        /// </summary>
        /// <param name="e">通知されたビューモデル</param>
        /// <returns>この軸の位置決め設定なら true</returns>
        private bool IsOwnPositioning(EditedViewModelEventArgs e)
        {
            return (e != null && e.ViewModel is PositioningSettingViewModel && e.ViewModelId == this.No);
        }

        #endregion
    }
}
