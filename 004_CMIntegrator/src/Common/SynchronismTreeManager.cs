using System;
using System.Collections.Generic;
using System.Linq;

using CMIntegrator.Models;

namespace CMIntegrator.Common
{
    /// <summary>
    /// 同期ツリー管理クラス
    /// 軸ごとの同期マスタ軸の関係(マスタ軸 - スレーブ軸)をツリーとして保持する。
    /// </summary>
    public class SynchronismTreeManager
    {
        #region フィールド

        /// <summary>
        /// 全軸分のツリー項目(軸番号順)
        /// </summary>
        private List<SynchronismTreeItem> m_treeWholeList = new List<SynchronismTreeItem>();

        #endregion

        #region イベント

        /// <summary>
        /// 同期ツリーが変更された場合に発生する
        /// </summary>
        public event EventHandler ChangedSynchronismTree;

        #endregion

        #region プロパティ

        /// <summary>
        /// 全軸分のツリー項目(マスタ軸を持たない項目がツリーの根となる)
        /// </summary>
        public IEnumerable<SynchronismTreeItem> TreeWholeList
        {
            get
            {
                return m_treeWholeList;
            }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 同期ツリーを初期化する(全軸を同期なしのツリーの根とする)
        /// </summary>
        /// <param name="p_isClearMaster">true:各軸の同期パラメータの同期マスタ軸も解除する</param>
        public void Initialize(bool p_isClearMaster)
        {
            List<SynchronismTreeItem> list = new List<SynchronismTreeItem>();

            foreach (Axis axis in GetAxisList())
            {
                if (p_isClearMaster && axis.SynchronismParameter != null)
                {
                    axis.SynchronismParameter.MasterAxisNo = 0;
                }

                list.Add(new SynchronismTreeItem(axis.No));
            }

            m_treeWholeList = list;

            OnChangedSynchronismTree();
        }

        /// <summary>
        /// 各軸の同期パラメータ(同期マスタ軸)から同期ツリーを作り直す
        /// </summary>
        public void InitializeFromSynchronismParameter()
        {
            List<SynchronismTreeItem> list = new List<SynchronismTreeItem>();
            List<Axis> axisList = GetAxisList();

            // 全軸の項目を作成する
            foreach (Axis axis in axisList)
            {
                list.Add(new SynchronismTreeItem(axis.No));
            }

            // 同期マスタ軸が存在する軸をマスタ軸の下へ付ける
            foreach (Axis axis in axisList)
            {
                if (axis.SynchronismParameter == null || axis.SynchronismParameter.MasterAxisNo <= 0)
                {
                    continue;
                }

                SynchronismTreeItem slave = list.FirstOrDefault(x => x.AxisNo == axis.No);
                SynchronismTreeItem master = list.FirstOrDefault(x => x.AxisNo == axis.SynchronismParameter.MasterAxisNo);

                // 自分自身・存在しない軸・循環する関係はマスタ軸としない
                if (master != null && slave != null && !IsDescendant(master, slave))
                {
                    slave.Master = master;
                }
            }

            m_treeWholeList = list;

            OnChangedSynchronismTree();
        }

        /// <summary>
        /// スレーブ軸を指定のマスタ軸の下へ移動する
        /// </summary>
        /// <param name="p_masterAxisNo">移動先のマスタ軸No(0:同期しない)</param>
        /// <param name="p_slaveAxisNo">移動するスレーブ軸No</param>
        public void MoveSlave(int p_masterAxisNo, int p_slaveAxisNo)
        {
            SynchronismTreeItem slave = m_treeWholeList.FirstOrDefault(x => x.AxisNo == p_slaveAxisNo);
            if (slave == null)
            {
                // ツリーに無い軸は追加する
                slave = new SynchronismTreeItem(p_slaveAxisNo);
                m_treeWholeList.Add(slave);
            }

            SynchronismTreeItem master = null;
            if (p_masterAxisNo > 0)
            {
                master = m_treeWholeList.FirstOrDefault(x => x.AxisNo == p_masterAxisNo);
                if (master == null)
                {
                    // ツリーに無い軸は追加する
                    master = new SynchronismTreeItem(p_masterAxisNo);
                    m_treeWholeList.Add(master);
                }

                // 循環する関係(自分自身や自分の配下をマスタ軸にする)は根とする
                if (IsDescendant(master, slave))
                {
                    master = null;
                }
            }

            if (slave.Master == master)
            {
                return;
            }

            slave.Master = master;

            OnChangedSynchronismTree();
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// ドキュメントの軸一覧を取得する(ドキュメント未生成時は空)
        /// </summary>
        /// <returns>軸一覧</returns>
        private static List<Axis> GetAxisList()
        {
            List<Axis> list = new List<Axis>();

            if (App.Doc == null || App.Doc.AxisList == null)
            {
                return list;
            }

            for (int axisIndex = 0; axisIndex < App.Doc.AxisList.Count; axisIndex++)
            {
                Axis axis = App.Doc.AxisList[axisIndex];
                if (axis != null)
                {
                    list.Add(axis);
                }
            }

            return list;
        }

        /// <summary>
        /// 項目が指定の項目自身、またはその配下にあるかを判定する
        /// </summary>
        /// <param name="p_item">判定する項目</param>
        /// <param name="p_ancestor">上位側の項目</param>
        /// <returns>true:自身または配下</returns>
        private static bool IsDescendant(SynchronismTreeItem p_item, SynchronismTreeItem p_ancestor)
        {
            SynchronismTreeItem current = p_item;
            while (current != null)
            {
                if (current == p_ancestor)
                {
                    return true;
                }
                current = current.Master;
            }

            return false;
        }

        /// <summary>
        /// 同期ツリー変更を通知する
        /// </summary>
        private void OnChangedSynchronismTree()
        {
            if (ChangedSynchronismTree != null)
            {
                ChangedSynchronismTree(this, EventArgs.Empty);
            }
        }

        #endregion

        #region 内部クラス

        /// <summary>
        /// 同期ツリー項目(1軸分)
        /// </summary>
        public class SynchronismTreeItem
        {
            /// <summary>
            /// 同期ツリー項目の生成
            /// </summary>
            /// <param name="p_axisNo">軸番号</param>
            public SynchronismTreeItem(int p_axisNo)
            {
                this.AxisNo = p_axisNo;
            }

            /// <summary>軸番号</summary>
            public int AxisNo { get; private set; }

            /// <summary>同期マスタ軸の項目(null:同期しない・ツリーの根)</summary>
            public SynchronismTreeItem Master { get; set; }
        }

        #endregion
    }
}
