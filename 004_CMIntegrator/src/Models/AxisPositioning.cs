/*
 * Holds one axis's positioning data: a list of Positioning entries, a list of supplementary axes,
 * and a flag that marks this axis as a supplementary sub-axis. InitializePositioningTable swaps in
 * a freshly built table whose entries carry this axis's number. Clone makes a memberwise copy and
 * then rebuilds both lists from cloned elements, so the copy shares no collection or element with
 * the source. AddSupplementAxis and ClearSupplementAxes keep the sub-axis flag in step with the
 * list.
 */
using System;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 軸情報(軸位置決めパラメータ)
    /// </summary>
    public class AxisPositioning : AxisBase, ICloneable
    {
        #region メンバ

        /// <summary>
        /// 軸情報(軸位置決めパラメータ)生成
        /// </summary>
        /// <param name="no">軸番号</param>
        /// <param name="name">軸名称テキスト</param>
        public AxisPositioning(int no, string name)
            : base(no, name)
        { }

        /// <summary>
        /// 補助軸サブ
        /// </summary>
        private bool m_bolSupplementSubAxis;

        /// <summary>
        /// 補助軸リスト
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<AxisPositioning> m_supplementAxisList
            = new System.Collections.ObjectModel.ObservableCollection<AxisPositioning>();

        /// <summary>
        /// 位置決め用パラメータリスト
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Positioning> m_positioningList
            = new System.Collections.ObjectModel.ObservableCollection<Positioning>();

        #endregion

        #region プロパティ

        /// <summary>
        /// 補助軸サブ 有効無効設定プロパティ
        /// </summary>
        public bool IsSupplementSubAxis
        {
            get
            {
                return m_bolSupplementSubAxis;
            }
            set
            {
                // Returning early on an unchanged value keeps PropertyChanged from firing when
                // nothing changed.
                if (m_bolSupplementSubAxis == value)
                    return;

                m_bolSupplementSubAxis = value;
                RaisePropertyChanged("IsSupplementSubAxis");
            }
        }

        /// <summary>
        /// 補助軸プロパティ
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<AxisPositioning> SupplementAxes
        {
            get
            {
                return m_supplementAxisList;
            }
            set
            {
                // Unlike Positionings, this setter swaps the collection without raising
                // PropertyChanged.
                m_supplementAxisList = value;
            }
        }

        /// <summary>
        /// 位置決め用パラメータリストプロパティ
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Positioning> Positionings
        {
            get
            {
                return m_positioningList;
            }
            set
            {
                // Only a different collection instance passes this check, and even an empty new
                // instance raises the notification so bound views pick up the new list.
                if (m_positioningList == value)
                    return;

                m_positioningList = value;
                RaisePropertyChanged("Positionings");
            }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 位置決めパラメータリスト初期化
        /// </summary>
        /// <param name="tableCount">テーブル数</param>
        public void InitializePositioningTable(int tableCount)
        {
            // The table is filled locally and assigned once, so the setter raises a single
            // notification. For example, tableCount 3 gives entries numbered 1, 2 and 3, and zero
            // or a negative count gives an empty table.
            System.Collections.ObjectModel.ObservableCollection<Positioning> list
                = new System.Collections.ObjectModel.ObservableCollection<Positioning>();
            for (int axcnt = 0; axcnt < tableCount; axcnt++)
            {
                list.Add(new Positioning(this.No, axcnt + 1));
            }

            Positionings = list;
        }

        /// <summary>
        /// 自分(オブジェクト)をクローンして返します。
        /// </summary>
        /// <returns>自分のクローン</returns>
        public object Clone()
        {
            // MemberwiseClone copies field values, so at this point the copy still points at the
            // same two collections as the original.
            AxisPositioning axis = (AxisPositioning)this.MemberwiseClone();
            //リストはとりあえずクリア(この段階ではクローンすらしていないので、Addしてないから簡単にクリア出来る)
            axis.Positionings = new System.Collections.ObjectModel.ObservableCollection<Positioning>();
            //ここで代入で持ち方を変えると、クローンしたものと同じリストをAddすることになってしまうため
            //新規ListにあらゆるものをCloneして、クローン生成。
            foreach (Positioning temp in this.Positionings)
            {
                // Each entry is cloned so that editing the copy's entries leaves the original's
                // untouched.
                Positioning clone = (Positioning)temp.Clone();
                axis.Positionings.Add(clone);
            }

            //補助軸
            axis.SupplementAxes = new System.Collections.ObjectModel.ObservableCollection<AxisPositioning>();
            foreach (AxisPositioning temp in this.SupplementAxes)
            {
                // The clone is recursive: each supplementary axis runs this same method and
                // rebuilds its own lists in turn.
                AxisPositioning clone = temp.Clone() as AxisPositioning;
                axis.SupplementAxes.Add(clone);
            }

            return axis;
        }

        /// <summary>
        /// 補助軸リストに対象補助軸を追加する。
        /// 追加した場合に、補助軸サブ「有効」に設定する。
        /// </summary>
        /// <param name="positioning">補助軸</param>
        /// <returns>対象補助軸を追加したか</returns>
        public bool AddSupplementAxis(AxisPositioning positioning)
        {
            // When the list already holds App.MAX_SUPPLEMENT_AXIS axes, nothing changes: the
            // passed axis is not added and its flag stays as it was.
            if (m_supplementAxisList.Count >= App.MAX_SUPPLEMENT_AXIS)
            {
                return false;
            }

            // The flag is set on the added axis, not on this one, and only once the capacity check
            // has passed.
            positioning.IsSupplementSubAxis = true;
            m_supplementAxisList.Add(positioning);

            return true;
        }

        /// <summary>
        /// この軸が持つ補助軸リストの内容全てをクリアします。
        /// その後、補助軸有効設定を無効にします。
        /// </summary>
        public void ClearSupplementAxes()
        {
            // This resets the flag on this axis and empties the list, while the flags on the axes
            // that were in the list are left as they were.
            this.IsSupplementSubAxis = false;
            m_supplementAxisList.Clear();

        }
        #endregion
    }
}
