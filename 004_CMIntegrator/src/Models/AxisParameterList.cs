namespace CMIntegrator.Models
{
    /// <summary>
    /// 軸パラメータ情報リスト
    /// </summary>
    public class AxisParameterList : AxisBaseList
    {
        /// <summary>
        /// 軸パラメータ情報リスト生成クラス
        /// </summary>
        public AxisParameterList()
            : base()
        { }
    }
}
