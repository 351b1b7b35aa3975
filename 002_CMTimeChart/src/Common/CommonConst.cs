using System.Collections.Generic;

namespace CMTimeChart.Common
{
    /// <summary>
    /// CMTimeChart 共通定数
    /// </summary>
    public static class CommonConst
    {
        #region 検索・ジャンプ

        /// <summary>
        /// 検索タイプ
        /// </summary>
        public enum EnumSearchType
        {
            /// <summary>bitパルス立ち上がり</summary>
            FindBitUp,
            /// <summary>bitパルス立下り</summary>
            FindBitDown,
            /// <summary>bitパルスON</summary>
            FindBitOn,
            /// <summary>bitパルスOFF</summary>
            FindBitOff,
            /// <summary>デバイス値 最大</summary>
            FindMaxValue,
            /// <summary>デバイス値 最小</summary>
            FindMinValue,
            /// <summary>一致</summary>
            FindEq,
            /// <summary>不一致</summary>
            FindNe,
            /// <summary>以下</summary>
            FindLe,
            /// <summary>以上</summary>
            FindGe,
            /// <summary>未満</summary>
            FindLt,
            /// <summary>超過</summary>
            FindGt,
            /// <summary>範囲内</summary>
            FindInRange,
            /// <summary>範囲外</summary>
            FindOutRange,
        }

        /// <summary>
        /// 検索方向
        /// </summary>
        public enum EnumSearchDirection
        {
            /// <summary>次を検索(時間の進む方向)</summary>
            FindNext,
            /// <summary>前を検索(時間の戻る方向)</summary>
            FindPrevious,
        }

        /// <summary>
        /// 対象のカーソル
        /// </summary>
        public enum EnumTargetCursors
        {
            /// <summary>カーソルA</summary>
            CursorA,
            /// <summary>カーソルB</summary>
            CursorB,
            /// <summary>カーソルT(トリガ位置)</summary>
            CursorT,
        }

        /// <summary>
        /// 時間軸(ジャンプ先)の単位
        /// </summary>
        public enum EnumTimeScaleUnitType
        {
            /// <summary>サンプリング数</summary>
            NumberOfSampling,
            /// <summary>μs</summary>
            Microsecond,
            /// <summary>ms</summary>
            Millisecond,
            /// <summary>s</summary>
            Second,
            /// <summary>分</summary>
            Minute,
            /// <summary>時</summary>
            Hour,
        }

        #endregion

        #region 通信周期

        /// <summary>
        /// EtherCAT通信周期(値はμs)。起動引数の3番目(CMIntegratorのMC共通設定の通信周期)
        /// </summary>
        public enum Commcycle
        {
            /// <summary>500μs</summary>
            cycle500 = 500,
            /// <summary>1ms</summary>
            cycle1000 = 1000,
            /// <summary>2ms</summary>
            cycle2000 = 2000,
            /// <summary>4ms</summary>
            cycle4000 = 4000,
        }

        /// <summary>
        /// トリガ条件データ内の通信周期(ユニットへ書き込むコード)
        /// </summary>
        public enum CommcycleForTriggerConditionData
        {
            /// <summary>500μs</summary>
            cycle500 = 0,
            /// <summary>1ms</summary>
            cycle1000 = 1,
            /// <summary>2ms</summary>
            cycle2000 = 2,
            /// <summary>4ms</summary>
            cycle4000 = 3,
        }

        /// <summary>
        /// 通信周期 → トリガ条件データの通信周期
        /// </summary>
        public static readonly Dictionary<Commcycle, CommcycleForTriggerConditionData> COMMCYCLE_TO_TRIGGERCONDITIONCOMMCYCLE =
            new Dictionary<Commcycle, CommcycleForTriggerConditionData>
            {
                { Commcycle.cycle500, CommcycleForTriggerConditionData.cycle500 },
                { Commcycle.cycle1000, CommcycleForTriggerConditionData.cycle1000 },
                { Commcycle.cycle2000, CommcycleForTriggerConditionData.cycle2000 },
                { Commcycle.cycle4000, CommcycleForTriggerConditionData.cycle4000 },
            };

        /// <summary>
        /// トリガ条件データの通信周期 → 通信周期(int にキャストするとμs)
        /// </summary>
        public static readonly Dictionary<CommcycleForTriggerConditionData, Commcycle> TRIGGERCONDITIONCOMMCYCLE_TO_COMMCYCLE =
            new Dictionary<CommcycleForTriggerConditionData, Commcycle>
            {
                { CommcycleForTriggerConditionData.cycle500, Commcycle.cycle500 },
                { CommcycleForTriggerConditionData.cycle1000, Commcycle.cycle1000 },
                { CommcycleForTriggerConditionData.cycle2000, Commcycle.cycle2000 },
                { CommcycleForTriggerConditionData.cycle4000, Commcycle.cycle4000 },
            };

        #endregion

        #region データサイズ

        /// <summary>
        /// データのビット数
        /// </summary>
        public struct TBITSIZE
        {
            /// <summary>
            /// ワードのビット数
            /// </summary>
            public const ushort WORD = 16;

            /// <summary>
            /// ダブルワードのビット数
            /// </summary>
            public const ushort DWORD = 32;
        }

        #endregion
    }
}
