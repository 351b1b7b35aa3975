/*
 * Models one motion axis by extending AxisBase with its parameter set, positioning data,
 * synchronism settings, a comment, an axis type and an optional shared supplement group. Axis
 * numbers above 100 count as virtual axes, and the supplement name helpers split numbers at 100 to
 * label real and virtual members separately. Every setter returns early on an equal value and
 * otherwise raises a change notification, so bound views refresh only on real changes. Clone
 * deep-copies the axis, including its own copy of any supplement group; AxisList.Clone then
 * relinks copies that should share one group.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;

using EcResources;

using CMIntegrator.Common;

namespace CMIntegrator.Models
{
    /// <summary>
    /// モーション軸
    /// </summary>
    public class Axis :AxisBase, ICloneable
    {
        #region フィールド

        AxisParameter m_parameter;
        AxisPositioning m_positioning;
        SynchronismParameter m_synchronismParameter;
        bool m_bolIsVirtual;
        string m_strComment = string.Empty;
        SupplementGroup m_supplementGroup;
        /// <summary>
        /// Copied from App.MAX_TABLE_COUNT when the object is created, so later changes to that
        /// field do not reach existing axes.
        /// </summary>
        int positioningTableCount = App.MAX_TABLE_COUNT;
        CommonConst.SlaveType m_axisType;

        #endregion
        
        #region コンストラクタ

        /// <summary>
        /// Leaves Parameter, Positioning and SynchronismParameter null; Clone uses this constructor
        /// and fills them in itself.
        /// </summary>
        public Axis()
        {

        }

        public Axis(int no, string name)
            : base(no, name)
        {
            // The parameter set is assigned through the property first, because the next two lines
            // use the m_parameter field that the property fills.
            this.Parameter = new AxisParameter(no, name);
            this.m_parameter.No = no;
            this.m_parameter.InitializeParameter();

            this.Positioning = new AxisPositioning(no, name);

            this.SynchronismParameter = new SynchronismParameter(no, name);
        }

        /// <summary>
        /// Same setup as the two-argument constructor, then stores the comment through the Comment
        /// setter.
        /// </summary>
        public Axis(int no, string name, string comment)
            : base(no, name)
        {
            this.Parameter = new AxisParameter(no, name);
            this.m_parameter.No = no;
            this.m_parameter.InitializeParameter();

            this.Positioning = new AxisPositioning(no, name);

            this.SynchronismParameter = new SynchronismParameter(no, name);

            this.Comment = comment;
        }

        #endregion

        #region プロパティ

        /// <summary>補正モードか？</summary>
        public bool IsSupplementMode
        {
            get
            {
                return (this.m_supplementGroup != null);
            }
        }

        /// <summary>
        /// EncorderAxis時にTrue 
        /// </summary>
        public bool IsEncorderAxis
        {
            get
            {
                return (AxisType == CommonConst.SlaveType.Encordor);
            }
        }

        /// <summary>補正グループ名</summary>
        public string SupplementGroupName
        {
            get
            {
                // Without a group the plain axis name is returned, the same as SupplementName.
                if (this.m_supplementGroup == null)
                {
                    return this.Name;
                }

                List<int> listMainNo = new List<int>();
                List<int> listVirtualNo = new List<int>();

                // Numbers below 100 are listed as main axes and all others as virtual axes with
                // 100 subtracted; this axis comes first, then its SupplementAxes in order.
                if (this.No < 100)
                {
                    listMainNo.Add(this.No);
                }
                else
                {
                    listVirtualNo.Add(this.No - 100);
                }

                for (int i=0;i<this.Positioning.SupplementAxes.Count;++i)
                {
                    AxisPositioning posi = this.Positioning.SupplementAxes[i];

                    if (posi.No < 100)
                    {
                        listMainNo.Add(posi.No);
                    }
                    else
                    {
                        listVirtualNo.Add(posi.No - 100);
                    }
                }

                string main = string.Empty;
                string virt = string.Empty;

                // Joins each list with commas, so [3, 5] becomes "3,5" and an empty list stays
                // empty.
                for (int i = 0; i < listMainNo.Count; ++i)
                {
                    main += listMainNo[i];
                    if (i + 1 < listMainNo.Count)
                    {
                        main += ",";
                    }
                }

                for (int i = 0; i < listVirtualNo.Count; ++i)
                {
                    virt += listVirtualNo[i];
                    if (i + 1 < listVirtualNo.Count)
                    {
                        virt += ",";
                    }
                }

                string axisName = string.Empty;
                // Example: axis No 3 with supplement axes 5 and 102 gives main "3,5" and virtual
                // "2", so both formatted parts are used, joined by a comma; when only one kind is
                // present, only that part is used.
                if (listMainNo.Count > 0 && listVirtualNo.Count > 0)
                {
                    axisName = string.Format(Properties.Resources.CM0000_00_00230, main) + "," + string.Format(Properties.Resources.CM0000_00_00220, virt);
                }
                else if (listMainNo.Count > 0)
                {                    
                    axisName = string.Format(Properties.Resources.CM0000_00_00230, main);
                }
                else if (listVirtualNo.Count > 0)
                {                    
                    axisName = string.Format(Properties.Resources.CM0000_00_00220, virt);
                }

                // The group name in square brackets comes first, e.g. "[G1]" followed by the axis
                // part.
                return string.Format("[{0}]", this.SupplementGroup.Name) + axisName;
            }
        }

        /// <summary>補正グループ名</summary>
        public string SupplementName
        {
            get
            {
                if (this.m_supplementGroup == null)
                {
                    return this.Name;
                }

                // With a group the result is the axis name followed by the group name in brackets,
                // e.g. "Axis1 [G1]"; AxisList.AxisParamList copies this into each Parameter's
                // Name.
                return string.Format("{0} [{1}]", this.Name, this.SupplementGroup.Name);
            }
        }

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
                
                // Null is stored as an empty string, so readers never get null back.
                if (value != null)
                {
                    m_strComment = value;
                }
                else
                {
                    m_strComment = string.Empty;
                }

                RaisePropertyChanged("Comment");
            }
        }

        /// <summary>
        /// 軸テーブル数
        /// </summary>
        public int PositioningTableCount
        {
            get
            {
                return positioningTableCount;
            }
            set
            {
                // Besides notifying, a real change is forwarded to
                // Parameter.PositioningTableCount, so Parameter must already be set when this
                // setter gets a new value.
                if (positioningTableCount == value)
                {
                    return;
                }

                positioningTableCount = value;
                RaisePropertyChanged("AxisTableCnt");

                Parameter.PositioningTableCount = value;
            }
        }

        /// <summary>
        /// パラメータ値
        /// </summary>
        public AxisParameter Parameter
        {
            get
            {
                return m_parameter;
            }
            set
            {
                if (m_parameter == value)
                {
                    return;
                }

                m_parameter = value;
                RaisePropertyChanged("Parameter");
            }
        }

        /// <summary>
        /// 位置決め情報
        /// </summary>
        public AxisPositioning Positioning
        {
            get
            {
                return m_positioning;
            }
            set
            {
                if (m_positioning == value)
                {
                    return;
                }

                m_positioning = value;
                RaisePropertyChanged("Positioning");
            }
        }

        /// <summary>
        /// 同期情報
        /// </summary>
        public SynchronismParameter SynchronismParameter
        {
            get
            {
                return m_synchronismParameter;
            }
            set
            {
                if (m_synchronismParameter == value)
                {
                    return;
                }
                
                m_synchronismParameter = value;
                RaisePropertyChanged("SynchronismParameter");
            }
        }

        /// <summary>
        /// 仮想軸かどうか
        /// </summary>
        public bool IsVirtual
        {
            // Recomputes the flag from No on every read and overwrites the field: No 101 gives
            // true, and No 100 or less gives false. A value assigned through the setter therefore
            // lasts only until the next read.
            get
            {
                //100より大きい番号を仮想軸とする
                if (this.No > 100)
                {
                    m_bolIsVirtual = true;
                }
                else
                {
                    m_bolIsVirtual = false;
                }
                return m_bolIsVirtual;
            }
            set
            {
                // Compares against the field as last cached, not against the value derived from
                // No.
                if (m_bolIsVirtual == value)
                {
                    return;
                }

                m_bolIsVirtual = value;
                RaisePropertyChanged("IsVirtual");
            }
        }

        /// <summary>
        /// 補正情報参照
        /// </summary>
        public SupplementGroup SupplementGroup
        {
            get
            {
                return m_supplementGroup;
            }
            // Also raises IsSupplementMode, which depends only on whether this field is null.
            set
            {
                if (m_supplementGroup == value)
                {
                    return;
                }

                m_supplementGroup = value;
                RaisePropertyChanged("SupplementGroup");

                RaisePropertyChanged("IsSupplementMode");
            }
        }
        //#58 パラメータ追加 Virtual軸の場合以外は軸設定で決める
        /// <summary>
        /// AxisType
        /// </summary>
        public CommonConst.SlaveType AxisType
        {
            get
            {
                return m_axisType;
            }
            set
            {
                if (m_axisType == value)
                {
                    return;
                }

                m_axisType = value;
                RaisePropertyChanged("AxisType");
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Builds a new axis through the empty constructor and deep-copies the parameter and
        /// positioning data. Of the AxisBase members, only No and Name are assigned.
        /// positioningTableCount is written to the field directly, so no notification fires and
        /// Parameter's count is not rewritten here.
        /// </summary>
        public object Clone()
        {
            Axis item = new Axis();

            item.No = this.No;
            item.Name = Name;
            item.Parameter = (AxisParameter)this.Parameter.Clone();
            item.Positioning = (AxisPositioning)this.Positioning.Clone();
            item.Comment = this.Comment;
            item.AxisType = this.AxisType;
            item.positioningTableCount = this.positioningTableCount;
            item.Parameter.No = No;

            if (this.SupplementGroup != null)
            {
                // Each axis gets its own group copy here, so two cloned axes from one group no
                // longer share an instance; AxisList.Clone merges them back by group number.
                item.SupplementGroup = (SupplementGroup)this.SupplementGroup.Clone();
            }
            else
            {
                item.SupplementGroup = null;
            }

            if (this.SynchronismParameter != null)
            {
                item.SynchronismParameter = (SynchronismParameter)this.SynchronismParameter.Clone();
            }
            else
            {
                item.SynchronismParameter = null;
            }

            return item;
        }
        
        /// <summary>
        /// 補正軸及び補正モードの情報解除
        /// </summary>
        public void ClearSupplement()
        {
            // Detaches the group first, which also raises IsSupplementMode, then empties the
            // positioning's supplement list and clears the sub-axis flag; the group's own member
            // list is left untouched.
            this.SupplementGroup = null;
            this.Positioning.SupplementAxes.Clear();
            this.Positioning.IsSupplementSubAxis = false;
        }

        /// <summary>
        /// 仮想軸解除
        /// </summary>
        public void ResetIsVirtualAxis()
        {
            //100より大きい番号を仮想軸とする
            if (this.No > 100)
            {
                // Writes the number-derived value back through the setter, which raises IsVirtual
                // when it differs from the cached field; for example, No 105 sets true.
                IsVirtual = true;
            }
            else
            {
                IsVirtual = false;
            }            
        }
        #endregion
    }
}
