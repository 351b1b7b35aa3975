/*
 * Holds the motion axes as an AxisBaseList whose entries are cast to Axis throughout, and manages
 * the supplement groups that tie several axes together. Clone deep-copies the axes and then
 * rebuilds the sharing of group objects. MakeSupplementAxis turns group membership into each main
 * axis's supplement list. SetAxisType and SetAxisTypeEdit apply the real and virtual axis-type
 * settings held by App.Doc. Lookups go by axis number, with virtual settings mapped to number plus
 * 100, and several methods report exceptions through CommonFunc.ProcException instead of throwing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;

using EcResources;

using CMIntegrator.Common;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Models
{
    /// <summary>
    /// モーション軸リスト
    /// </summary>
    public class AxisList : AxisBaseList, ICloneable
    {

        #region コンストラクタ

        public AxisList()
        {

        }

        public AxisList(List<AxisBase> list)
            : base(list)
        {

        }

        #endregion

        #region プロパティ


        /// <summary>
        /// 軸パラメータリスト
        /// </summary>
        public AxisParameterList AxisParamList
        {
            get
            {
                // Builds a fresh list on each read and, as a side effect, writes each axis's
                // SupplementName and IsSelected into its Parameter before adding it.
                AxisParameterList list = new AxisParameterList();
                // The foreach casts each entry to Axis, so a non-Axis entry throws
                // InvalidCastException; the same holds for every foreach over this list below.
                foreach (Axis axis in this)
                {
                    axis.Parameter.Name = axis.SupplementName;
                    axis.Parameter.IsSelected = axis.IsSelected;
                    list.Add(axis.Parameter);
                }

                return list;
            }
        }

        /// <summary>
        /// 補正軸があるかどうか
        /// </summary>
        public bool IsSupplementAxes
        {
            get
            {
                return (this.SupplementAxisCount > 0);
            }
        }

        /// <summary>
        /// 補正軸数
        /// </summary>
        public int SupplementAxisCount
        {
            get
            {
                // Counts the axes that currently have a supplement group; MakeSupplementAxis
                // applies this to a group's member list.
                return this.Where(x => (x as Axis).IsSupplementMode).Count();
            }
        }

        #endregion

        #region アイテム

        public new Axis this[int index]
        {
            get
            {
                // Hides the base indexer; an entry that is not an Axis reads as null.
                return base[index] as Axis;
            }

            set
            {
                base[index] = value;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// クローン
        /// </summary>
        public object Clone()
        {
            AxisList newList = new AxisList();
            
            // First pass: each axis is cloned with its own copy of its supplement group.
            foreach (Axis item in this)
            {
                newList.Add((Axis)item.Clone());
            }

            // 補正情報の修正
            for (int i = 0; i < newList.Count; ++i)
            {
                // Second pass: for each axis with a group, every later axis whose group has the
                // same No is pointed at this axis's copy. Example: axes at indexes 0, 2 and 5 in
                // group No 1 end up sharing the copy made for index 0.
                Axis axisA = newList[i];
                

                if (axisA.SupplementGroup != null)
                {
                    for (int j = i + 1; j < newList.Count; ++j)
                    {
                        Axis axisB = newList[j];
                        
                        if (axisB.SupplementGroup != null)
                        {
                            if (axisA.SupplementGroup.No == axisB.SupplementGroup.No)
                            {
                                axisB.SupplementGroup = axisA.SupplementGroup;
                            }
                        }
                    }
                }
            }

            // Third pass: for each main axis (group set, not a sub axis), every group member with
            // No >= 0 is replaced by the clone with the same No, so the group lists the new axes
            // rather than the originals; members with no match are left as they were.
            foreach (Axis axis in newList)
            {
                if (axis.SupplementGroup != null
                 && axis.Positioning.IsSupplementSubAxis == false)
                {
                    for (int i = 0; i < axis.SupplementGroup.AxisList.Count; ++i)
                    {
                        Axis axisItem = axis.SupplementGroup.AxisList[i];

                        if (axisItem.No >= 0)
                        {
                            foreach (Axis newitem in newList)
                            {
                                if (newitem.No == axisItem.No)
                                {
                                    axis.SupplementGroup.AxisList[i] = newitem;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return newList;
        }

        /// <summary>
        /// 補正グループリストを作成
        /// </summary>
        /// <returns></returns>
        public SupplementGroupList CreateSupplementGroupList()
        {
            SupplementGroupList list = new SupplementGroupList();
            foreach (Axis axis in this)
            {
                if (axis.SupplementGroup != null)
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (list[i].No == axis.SupplementGroup.No)
                        {
                            list[i] = axis.SupplementGroup;
                            break;
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// 初期化データ軸N0.1
        /// </summary>
        public void InitializeData()
        {
            // Adds one axis numbered 1, named through a resource format with 1, holding
            // App.MAX_TABLE_COUNT positionings numbered 1 through that count (64 by default);
            // existing entries are kept.
            Axis axis = new Axis(1, String.Format(Properties.Resources.CM0000_00_00230, 1));

            //#0000 [W4-002] MAMのループ数修正
            for (var i = 1; i <= App.MAX_TABLE_COUNT; ++i)
            {
                Positioning posi = new Positioning(1, i);
                axis.Positioning.Positionings.Add(posi);
            }

            this.Add(axis);
        }

        /// <summary>
        /// 全ての補正軸情報をクリアする
        /// </summary>
        public void ClearSupplementAxes()
        {
            // Calls ClearSupplement on each axis, which detaches its group and empties its
            // supplement list.
            foreach (Axis axis in this)
            {
                axis.ClearSupplement();
            }
        }

        /// <summary>
        /// 補正軸情報を作成する。
        /// </summary>
        public void MakeSupplementAxis()
        {
            // Every axis's supplement links are cleared first, so the result depends only on the
            // current group assignments.
            foreach (Axis axis in this)
            {
                axis.Positioning.ClearSupplementAxes();
            }

            for (int i = 0; i < this.Count; ++i)
            {
                Axis axis = this[i];
                // Only main axes are processed; sub axes are reached through their main axis.
                if (axis.SupplementGroup != null &&
                    axis.Positioning.IsSupplementSubAxis == false)
                {
                    // A group with a single member in supplement mode is dissolved: its member
                    // list is emptied and this axis leaves it.
                    if (axis.SupplementGroup.AxisList.SupplementAxisCount == 1)
                    {
                        axis.SupplementGroup.AxisList.Clear();
                        axis.SupplementGroup = null;
                    }
                    else
                    {
                        // Only axes after the main axis are scanned, and groups are matched by
                        // reference. The main axis must therefore come before its sub axes, and
                        // all members must share one group instance, as Clone arranges.
                        for (int j = i + 1; j < this.Count; ++j)
                        {
                            Axis item = this[j];
                            if (axis.SupplementGroup == item.SupplementGroup)
                            {
                                axis.Positioning.AddSupplementAxis(item.Positioning);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 補正軸情報を削除する。
        /// </summary>
        public void ClearSupplementAxisNo(Axis p_Axis)
        {
            try
            {
                if (p_Axis == null)
                {
                    return;
                }

                if (p_Axis.SupplementGroup == null)
                {
                    return;
                }

                // Null input or a missing group returns early. Otherwise only the group's member
                // list loses the axis; the axis keeps its SupplementGroup reference, so
                // IsSupplementMode stays true.
                p_Axis.SupplementGroup.AxisList.Remove(p_Axis);
            }
            catch (Exception error)
            {
                CommonFunc.ProcException(error, true);
            }
        }

        /// <summary>
        /// 補正軸グループ内にある、メイン軸を取り出す。
        /// </summary>
        /// <param name="axis"></param>
        /// <returns></returns>
        public Axis GetSupplementMainAxis(Axis axis)
        {
            // Returns the first other axis (different No) that is not a sub axis and whose group
            // has the same No, or null. If the given axis is itself the main axis, the No test
            // skips it.
            if (axis.SupplementGroup == null)
            {
                return null;
            }

            // 補正元LIst中から指定軸に対応する補正先軸のリストを作成
            return (Axis)this.Where(x => axis.No != x.No &&
                                    (x as Axis).Positioning.IsSupplementSubAxis == false)
                        .Where(x => (x as Axis).SupplementGroup != null &&
                                   (x as Axis).SupplementGroup.No == axis.SupplementGroup.No)
                        .FirstOrDefault();
        }

        /// <summary>
        /// 軸番号から、軸情報を取り出す。
        /// </summary>
        /// <param name="numAxisNo">軸番号</param>
        /// <param name="objaxis">軸情報の参照クラス</param>
        public void GetMainAxis(int numAxisNo, out Axis objaxis)
        {
            // objaxis stays null when no axis has the number; an exception during the search is
            // swallowed and also leaves null.
            objaxis = null;

            //処理実行
            try
            {
                objaxis = (Axis)this.Where(x => x.No == numAxisNo).FirstOrDefault();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 軸番号変更の場合、変更後軸番号の重複チェック
        /// </summary>
        /// <param name="p_nAxisNo"></param>
        /// <returns></returns>
        public int AxisNoUseCheck(int p_nAxisNo)
        {
            // Returns 0 when the number is already used and -1 when it is free; an exception is
            // reported and also yields -1.
            int          nResult = -1;

            try
            {
                if (this.Any(x => x.No == p_nAxisNo))
                {
                    return 0;                   // 使用済みなら False
                }
            }
            catch (Exception error)
            {
                CommonFunc.ProcException(error, true);
            }
            return nResult;
        }

        /// <summary>
        /// 軸番号から、軸情報に軸種別の情報を入れる
        /// </summary>
        public void SetAxisType()
        {
            try
            {
                // If either setting list is missing, every axis in App.Doc.AxisList becomes Servo.
                // Otherwise types are applied setting by setting, with axes looked up in this
                // list.
                if ((App.Doc.AxisType_RealAxes == null ) || (App.Doc.AxisType_VirtualAxes == null))
                {
                    for (int i = 0; i < App.Doc.AxisList.Count; i++)
                    {
                        App.Doc.AxisList[i].AxisType = CommonConst.SlaveType.Servo;
                    }

                    return;
                }

                // Real settings map to the axis whose No equals AxisNo; a setting with IsUseAxis
                // false, or a number with no axis, leaves the type unchanged.
                foreach (AxisTypeSetting param in App.Doc.AxisType_RealAxes)
                {
                    Axis objaxis;
                    GetMainAxis(param.AxisNo, out objaxis);

                    //処理実行
                    if (objaxis != null)
                    {
                        if (param.IsUseAxis == true)
                        {

                            if (param.IsEncordor == true)
                            {
                                objaxis.AxisType = CommonConst.SlaveType.Encordor;
                            }
                            else
                            {
                                objaxis.AxisType = CommonConst.SlaveType.Servo;
                            }
                        }
                    }
                }
                foreach (AxisTypeSetting param in App.Doc.AxisType_VirtualAxes)
                {
                    Axis objaxisV;
                    // Virtual settings are offset by 100, so AxisNo 3 targets axis 103.
                    GetMainAxis(param.AxisNo + 100, out objaxisV);

                    //処理実行
                    if (objaxisV != null)
                    {
                        if(param.IsUseAxis == true)
                        { 

                            if (param.IsEncordor == true)
                            {
                                objaxisV.AxisType = CommonConst.SlaveType.Encordor;
                            }
                            else
                            {
                                objaxisV.AxisType = CommonConst.SlaveType.Servo;
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                CommonFunc.ProcException(error, true);
            }
        }

        /// <summary>
        /// Same mapping as SetAxisType, but the fallback walks App.Doc.AxisListEdit, and the
        /// per-setting path also renames each axis from the resource formats.
        /// </summary>
        public void SetAxisTypeEdit()
        {
            try
            {
                if ((App.Doc.AxisType_RealAxes == null) || (App.Doc.AxisType_VirtualAxes == null))
                {
                    for (int i = 0; i < App.Doc.AxisListEdit.Count; i++)
                    {
                        App.Doc.AxisListEdit[i].AxisType = CommonConst.SlaveType.Servo;

                        // Without settings, any "(E)" marker is stripped, so no name keeps the
                        // encoder suffix.
                        App.Doc.AxisListEdit[i].Name = App.Doc.AxisListEdit[i].Name.Replace("(E)", string.Empty);
                    }

                    return;
                }

                foreach (AxisTypeSetting param in App.Doc.AxisType_RealAxes)
                {
                    Axis objaxis;
                    GetMainAxis(param.AxisNo, out objaxis);

                    //処理実行
                    if (objaxis != null)
                    {
                        if (param.IsUseAxis == true)
                        {
                            if (param.IsEncordor == true)
                            {
                                objaxis.AxisType = CommonConst.SlaveType.Encordor;
                                // Encoder axes get "(E)" appended to the formatted name. Example:
                                // AxisNo 5 as an encoder yields the real-axis format of "5"
                                // followed by "(E)", while a servo axis gets the bare formatted
                                // name.
                                objaxis.Name = string.Format(Properties.Resources.CM0000_00_00230, param.AxisNo.ToString()) + "(E)";
                            }
                            else
                            {
                                objaxis.AxisType = CommonConst.SlaveType.Servo;
                                objaxis.Name = string.Format(Properties.Resources.CM0000_00_00230, param.AxisNo.ToString());
                            }
                        }
                    }
                }

                foreach (AxisTypeSetting param in App.Doc.AxisType_VirtualAxes)
                {
                    Axis objaxisV;
                    GetMainAxis(param.AxisNo + 100, out objaxisV);

                    //処理実行
                    if (objaxisV != null)
                    {
                        if (param.IsUseAxis == true)
                        {
                            if (param.IsEncordor == true)
                            {
                                objaxisV.AxisType = CommonConst.SlaveType.Encordor;
                                // Virtual axes use the other resource format with the unshifted
                                // setting number, e.g. AxisNo 3 for axis 103.
                                objaxisV.Name = string.Format(Properties.Resources.CM0000_00_00220, param.AxisNo.ToString()) + "(E)"; 
                            }
                            else
                            {
                                objaxisV.AxisType = CommonConst.SlaveType.Servo;
                                objaxisV.Name = string.Format(Properties.Resources.CM0000_00_00220, param.AxisNo.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                CommonFunc.ProcException(error, true);
            }
        }

        #endregion
    }
}
