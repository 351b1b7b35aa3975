using Livet;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 軸情報の基本になるクラス
    /// (軸番号、軸名称、表示/非表示の選択状態を持つ)
    /// </summary>
    public class AxisBase : NotificationObject
    {
        #region フィールド

        /// <summary>
        /// 軸番号(未設定の軸は負の値)
        /// </summary>
        private int m_numNo;

        /// <summary>
        /// 軸名称
        /// </summary>
        private string m_strName = string.Empty;

        /// <summary>
        /// 選択状態(表示/非表示)
        /// </summary>
        private bool m_bolSelected = true;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AxisBase()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="p_no">軸番号</param>
        /// <param name="p_name">軸名称</param>
        public AxisBase(int p_no, string p_name)
        {
            this.m_numNo = p_no;
            this.m_strName = p_name;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="p_no">軸番号</param>
        /// <param name="p_name">軸名称</param>
        /// <param name="p_isSelected">選択状態(true:表示 false:非表示)</param>
        public AxisBase(int p_no, string p_name, bool p_isSelected)
            : this(p_no, p_name)
        {
            this.m_bolSelected = p_isSelected;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 軸番号
        /// </summary>
        public int No
        {
            get
            {
                return m_numNo;
            }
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
        /// 軸名称
        /// </summary>
        public string Name
        {
            get
            {
                return m_strName;
            }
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
        /// 選択状態(true:表示 false:非表示)
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return m_bolSelected;
            }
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

        #endregion
    }
}
