/*
 * Keeps the fixed set of interpolation groups, created at construction as groups numbered 1 to
 * App.MAX_SUPPLEMENT_GROUP_EDIT with names formatted from a resource. ClearSupplementAxes empties
 * every group's axis list. CheckSupplementAxis finds which axes of a given list already belong to
 * some group.
 */
using System.Collections.ObjectModel;
using CMIntegrator.Properties;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 補間グループの一覧です。
    /// </summary>
    public class SupplementGroupList : ObservableCollection<SupplementGroup>
    {
        #region コンストラクタ
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public SupplementGroupList()
        {
            for (int i = 0; i < App.MAX_SUPPLEMENT_GROUP_EDIT; i++)
            {
                // Group numbers and displayed names are one-based, so loop index 0 becomes group
                // 1.
                this.Add(new SupplementGroup(i + 1, string.Format(Resources.CM6001_00_00010, i + 1)));
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 「補間グループに属する軸リスト」をクリアします。
        /// </summary>
        public void ClearSupplementAxes()
        {
            foreach (SupplementGroup objGroup in this)
            {
                objGroup.AxisList.Clear();
            }

            foreach (SupplementGroup objGroup in this)
            {
                AxisList objAxisList = objGroup.AxisList;
            }
        }

        /// <summary>
        /// 指定された軸リストのうち、いずれかの補間グループに設定されている軸を返します。
        /// </summary>
        /// <param name="axisList"></param>
        /// <returns></returns>
        public AxisList CheckSupplementAxis(AxisList axisList)
        {
            AxisList retAxisList = new AxisList();

            foreach (SupplementGroup objSupplementGroup in this)
            {
                foreach (Axis objAxis in axisList)
                {
                    foreach (Axis objSupplementAxis in objSupplementGroup.AxisList)
                    {
                        // Group entries with a negative No are skipped. An input axis is added
                        // once per matching entry, ordered by group and then by input order, so an
                        // axis in two groups appears twice. For example, input axes 0 and 2
                        // checked against groups {2} and {2, -1} return axis 2 twice.
                        if (objSupplementAxis.No >= 0)
                        {
                            if (objAxis.No == objSupplementAxis.No)
                            {
                                retAxisList.Add(objAxis);
                            }
                        }
                    }
                }
            }

            return retAxisList;
        }
        #endregion
    }
}
