/*
 * Keeps axis entries in an observable list and can reorder them by axis number. SortByNo copies
 * the entries out, sorts the copy with Compare, clears the collection and adds the entries back in
 * order, so observers see a reset followed by one add per entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 軸情報の基本になるリストクラス
    /// </summary>
    public class AxisBaseList : ObservableCollection<AxisBase>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AxisBaseList()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="list"></param>
        public AxisBaseList(List<AxisBase> list)
            : base(list)
        {
        }

        /// <summary>
        /// 軸番号でソートする
        /// </summary>
        public void SortByNo()
        {
            // The sort runs on a plain copy, and the observable collection is then rebuilt from
            // that copy.
            List<AxisBase> sortAxisList = new List<AxisBase>();

            // 既存の軸リストを待避する
            foreach (Axis axis in this)
            {
                sortAxisList.Add(axis);
            }

            // 待避した軸リストをソートする
            sortAxisList.Sort(this.Compare);

            // 軸リストをクリアする
            this.Clear();

            // 軸リストにソートされた軸リストを追加する
            foreach (Axis axis in sortAxisList)
            {
                base.Add(axis);
            }
        }

        /// <summary>
        /// 軸リストの比較メソッド
        /// </summary>
        /// <param name="axis1">軸リストComparemethod用</param>
        /// <param name="axis2">軸リストComparemethod用</param>
        /// <returns>正・・・axis1がaxis2より大きい。0・・・axis1とaxis2が等しい。負・・・axis1がaxis2より小さい。</returns>
        protected virtual int Compare(AxisBase axis1, AxisBase axis2)
        {
            // A negative number marks an unset axis and is treated as 9999, so those entries sort
            // after numbered ones; e.g. numbers 3, -1, 1 end up as 1, 3, -1.
            int axis1No = axis1.No;
            if (axis1No < 0)
            {
                axis1No = 9999;
            }

            int axis2No = axis2.No;
            if (axis2No < 0)
            {
                axis2No = 9999;
            }

            // The difference carries the sign that List.Sort expects: positive when axis1 goes
            // after axis2, zero when equal.
            return axis1No - axis2No;
        }
    }
}
