namespace CMTimeChart.Common
{
    /// <summary>
    /// トリガ条件の設定で使う定数
    /// </summary>
    public static class TConditionNodeConst
    {
        /// <summary>
        /// デバイス情報の解決結果(DevicesReference.getDeviceInfo の戻り値)
        /// </summary>
        public enum eReplaceCode
        {
            /// <summary>正常(デバイス情報あり)</summary>
            NORMAL = 0,
        }
    }
}
