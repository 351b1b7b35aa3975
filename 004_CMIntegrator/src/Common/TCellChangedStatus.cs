using CMIntegrator.Models;

namespace CMIntegrator.Common
{
    /// <summary>
    /// セルの変更状態
    /// (初期値辞書の変更状態 <see cref="InitialDatas.ChangedState"/> と比較して使う)
    /// </summary>
    public struct TCellChangedStatus
    {
        #region 定数定義

        /// <summary>
        /// 初期状態(初期値が保持されていない、まだ変更されていないセル)
        /// </summary>
        public static readonly TCellChangedStatus Initial = new TCellChangedStatus(InitialDatas.ChangedState.NoChangeFromInitial);

        #endregion

        #region フィールド

        /// <summary>
        /// 初期値辞書での変更状態
        /// </summary>
        private readonly InitialDatas.ChangedState m_state;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="p_state">初期値辞書での変更状態</param>
        private TCellChangedStatus(InitialDatas.ChangedState p_state)
        {
            this.m_state = p_state;
        }

        #endregion

        #region 変換

        /// <summary>
        /// 初期値辞書の変更状態に変換する
        /// </summary>
        /// <param name="p_status">セルの変更状態</param>
        public static implicit operator InitialDatas.ChangedState(TCellChangedStatus p_status)
        {
            return p_status.m_state;
        }

        #endregion
    }
}
