/*
 * Holds a move distance and an auxiliary point as two integers on top of the AxisBase members.
 * Each setter returns early when the value is unchanged, so it raises a property-changed
 * notification only for a real change. Clear resets the inherited No to -1, Name to empty and both
 * values to 0 through the setters. Clone returns a memberwise copy.
 */
using System;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 移動距離と補助点のモデルです。
    /// </summary>
    public class MovesAuxiliary : AxisBase, ICloneable
    {
        #region フィールド
        private int m_numMoveDistance;
        private int m_numAuxiliaryPoint;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタです
        /// </summary>
        public MovesAuxiliary()
        {
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 移動距離を取得または設定します。
        /// </summary>
        public int MoveDistance
        {
            get
            {
                return this.m_numMoveDistance;
            }
            set
            {
                if (this.m_numMoveDistance == value)
                    return;

                this.m_numMoveDistance = value;
                this.RaisePropertyChanged("MoveDistance");
            }
        }

        /// <summary>
        /// 補助点を取得または設定します。
        /// </summary>
        public int AuxiliaryPoint
        {
            get
            {
                return this.m_numAuxiliaryPoint;
            }
            set
            {
                if (this.m_numAuxiliaryPoint == value)
                    return;

                this.m_numAuxiliaryPoint = value;
                this.RaisePropertyChanged("AuxiliaryPoint");
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 現在のインスタンスの内容をクリアします。
        /// </summary>
        public void Clear()
        {
            this.No = -1;
            this.Name = string.Empty;
            this.MoveDistance = 0;
            this.AuxiliaryPoint = 0;
        }

        /// <summary>
        /// 現在のインスタンスの複製を作成します。
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone copies the two int fields by value, so editing the copy's
            // MoveDistance or AuxiliaryPoint leaves this instance unchanged.
            MovesAuxiliary objDst = (MovesAuxiliary)this.MemberwiseClone();
            return objDst;
        }
        #endregion
    }
}
