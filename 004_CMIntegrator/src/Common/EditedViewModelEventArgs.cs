using System;

using CMIntegrator.ViewModels;

namespace CMIntegrator.Common
{
    /// <summary>
    /// ビューモデルの編集状態(初回編集時/編集情報解放時)の通知に使うイベント引数
    /// </summary>
    public class EditedViewModelEventArgs : EventArgs
    {
        #region フィールド

        /// <summary>
        /// 編集されたビューモデル
        /// </summary>
        private ViewModelBase m_viewModel;

        /// <summary>
        /// ビューモデルのID(軸番号、カム番号など)
        /// </summary>
        private int m_numViewModelId;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EditedViewModelEventArgs()
            : base()
        {
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 編集されたビューモデル
        /// </summary>
        public ViewModelBase ViewModel
        {
            get { return m_viewModel; }
            set { m_viewModel = value; }
        }

        /// <summary>
        /// ビューモデルのID(軸番号、カム番号など)
        /// </summary>
        public int ViewModelId
        {
            get { return m_numViewModelId; }
            set { m_numViewModelId = value; }
        }

        #endregion
    }
}
