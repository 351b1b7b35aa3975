using CMIntegrator.Models;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// 移動量・補助点データバインド(位置決めテーブル1行の1軸分)
    /// </summary>
    public class MovesAuxiliaryBind : Model
    {
        #region フィールド

        /// <summary>
        /// 軸番号(-1:補間軸なし)
        /// </summary>
        private int m_numNo = 0;

        /// <summary>
        /// 移動量
        /// </summary>
        private int m_numMoveDistance = 0;

        /// <summary>
        /// 補助点
        /// </summary>
        private int m_numAuxiliaryPoint = 0;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="no">軸番号(-1:補間軸なし)</param>
        public MovesAuxiliaryBind(int no)
        {
            this.m_numNo = no;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="movesAuxiliary">引用元の移動量・補助点データ</param>
        public MovesAuxiliaryBind(MovesAuxiliary movesAuxiliary)
        {
            this.m_numNo = movesAuxiliary.No;
            this.m_numMoveDistance = movesAuxiliary.MoveDistance;
            this.m_numAuxiliaryPoint = movesAuxiliary.AuxiliaryPoint;
        }

        #endregion

        #region データバインドプロパティ

        /// <summary>
        /// 軸番号(-1:補間軸なし)
        /// </summary>
        public int No
        {
            get { return this.m_numNo; }
            set { m_numNo = value; }
        }

        /// <summary>
        /// 移動量
        /// </summary>
        public int MoveDistance
        {
            get { return this.m_numMoveDistance; }
            set
            {
                if (m_numMoveDistance == value)
                    return;

                m_numMoveDistance = value;
                RaisePropertyChanged("MoveDistance");
            }
        }

        /// <summary>
        /// 補助点
        /// </summary>
        public int AuxiliaryPoint
        {
            get { return this.m_numAuxiliaryPoint; }
            set
            {
                if (m_numAuxiliaryPoint == value)
                    return;

                m_numAuxiliaryPoint = value;
                RaisePropertyChanged("AuxiliaryPoint");
            }
        }

        #endregion
    }
}
