/*
 * A numbered, named group that holds a comment and an axis list, which is padded with placeholder
 * axes up to a minimum size. Placeholders have number -1; FreeAxisCount counts entries with
 * negative numbers, and Clone copies the header values and the axis entries into a new group.
 */
using System;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 補助軸リストに追加するクラス
    /// </summary>
    public class SupplementGroup : AxisBase, ICloneable
    {
        #region Fields

        /// <summary>
        /// コメント
        /// </summary>
        private string m_strComment = string.Empty;

        /// <summary>
        /// 軸リスト
        /// </summary>
        private AxisList m_axisList = new AxisList();

        #endregion // Fields

        #region Constructor

        public SupplementGroup()
        {
            // Both constructors set the minimum size to App.MAX_SUPPLEMENT_AXIS; Clone relies on
            // this parameterless one.
            this.AxisListMinSize = App.MAX_SUPPLEMENT_AXIS;
        }

        public SupplementGroup(int no, string name)
            : base(no, name)
        {
            this.AxisListMinSize = App.MAX_SUPPLEMENT_AXIS;
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// コメント
        /// </summary>
        public string Comment
        {
            get
            {
                return m_strComment;
            }
            set
            {
                if (m_strComment == value)
                {
                    return;
                }
                m_strComment = value;
                // Notifies only when the text actually changes.
                this.RaisePropertyChanged("Comment");
                return;
            }
        }

        /// <summary>
        /// 軸リスト
        /// </summary>
        public AxisList AxisList
        {
            get
            {
                // 補助軸リストの最低数まで空軸を作る
                for (int i = m_axisList.Count; i < AxisListMinSize; i++)
                {
                    // Reading the property adds Axis(-1, "", "") entries until the count reaches
                    // AxisListMinSize, so the getter changes the list and a new group shows that
                    // many free slots once it is read.
                    AxisBase axis = new Axis(-1, string.Empty, string.Empty);
                    m_axisList.Add(axis);
                }
                return m_axisList;
            }
            set
            {
                // The comparison is by reference, so assigning the same instance raises no
                // notification.
                if (m_axisList == value)
                {
                    return;
                }
                m_axisList = value;
                this.RaisePropertyChanged("AxisList");
                return;
            }
        }

        /// <summary>
        /// 未設定軸数を返す
        /// </summary>
        public int FreeAxisCount
        {
            get
            {
                int freeCount = 0;

                // This reads the field, not the property, so slots that the getter has not yet
                // added are not counted; each entry is cast to Axis.
                foreach (AxisBase axis in m_axisList)
                {
                    if (((Axis)axis).No < 0)
                    {
                        ++freeCount;
                    }
                }

                return freeCount;
            }
        }

        /// <summary>
        /// 補助軸リストの最低数
        /// </summary>
        public int AxisListMinSize { get; set; }

        #endregion // Properties

        #region ICloneable

        /// <summary>
        /// オブジェクトを複製する
        /// </summary>
        public object Clone()
        {
            // The clone takes AxisListMinSize from the constructor, not from this group.
            SupplementGroup clone = new SupplementGroup();
            clone.No = this.No;
            clone.Name = this.Name;
            clone.Comment = this.Comment;
            clone.IsSelected = this.IsSelected;

            // 補助軸数回ループ
            for (int i = 0; i < this.AxisList.Count; i++)
            {
                // 補助軸情報をコピーする
                clone.AxisList[i] = this.AxisList[i];
            }
            return clone;
        }

        #endregion // ICloneable

    }
}
