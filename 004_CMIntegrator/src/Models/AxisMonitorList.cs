
namespace CMIntegrator.Models
{
    /// <summary>
    /// 軸監視データモデルのリスト
    /// </summary>
    public class AxisMonitorList : AxisBaseList
    {
        /// <summary>
        /// 指定した位置の軸監視データモデルを取得します。
        /// </summary>
        /// <param name="index">取得する要素の、０から始まるインデックス番号。</param>
        /// <returns>指定した位置の軸監視データモデル。</returns>
        public new AxisMonitor this[int index]
        {
            // The cast throws if an element stored through an AxisBaseList reference is not an
            // AxisMonitor.
            get { return (AxisMonitor)base[index]; }
            // Only this typed indexer limits writes to AxisMonitor; the hidden base indexer does
            // not.
            set { base[index] = value; }
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public AxisMonitorList()
        {
        }
    }
}
