/*
 * Plain settings object for a synchronous clutch. It holds an in-use flag, the trigger, edge and
 * method for engaging and for releasing, and the slip method, time and curve for each direction.
 * All properties are unchecked auto-properties, and the nested enums list the allowed choices.
 */
using System;


namespace CMIntegrator.Models
{
    /// <summary>
    /// 同期クラッチの設定クラス
    /// </summary>
    public class ClutchSetting
    {
        #region コンストラクタ
        public ClutchSetting()
        {
            // Defaults: unused, engaging on the I/O request at level with the direct method, and
            // releasing on the I/O request with edge selection disabled and phase ratio 1. Both
            // slip settings use time 1 with a straight curve. Every enum value set here is that
            // enum's zero member, the same value an unset property would hold.
            this.IsUse = false;

            this.OnTrigger = ClutchOnTrigger.RequestIOClutchOn;     
            this.OnEdgeSelect = ClutchOnEdgeSelect.Level;
            this.OnMethod = ClutchOnMethod.Direct;
            this.OnSlipMethod = SlipMethod.SlipTime;
            this.OnSlipTime = 1;
            this.OnSlipCurve = SlipCurve.Straight;

            this.OffTrigger = ClutchOffTrigger.RequestIOClutchOff;            
            this.OffPhaseRatio = 1;
            this.OffEdgeSelect = ClutchOffEdgeSelect.Disable;
            this.OffMethod = ClutchOffMethod.Direct;
            this.OffSlipMethod = SlipMethod.SlipTime;
            this.OffSlipTime = 1;
            this.OffSlipCurve = SlipCurve.Straight;
        }
        #endregion
        #region プロパティ

        /// <summary>工程使用有無</summary>
        public bool IsUse { get; set; }

        // ======== ON側==========
        /// <summary>同期開始トリガ</summary>
        public ClutchOnTrigger OnTrigger { get; set; }

        /// <summary>エッジ選択方法ON</summary>
        public ClutchOnEdgeSelect OnEdgeSelect { get; set; }
    
        /// <summary>ON方式</summary>
        public ClutchOnMethod OnMethod { get; set; }

        // ======== OFF側==========

        /// <summary>同期解除トリガ</summary>
        public ClutchOffTrigger OffTrigger { get; set; }

        /// <summary>位相比率</summary>
        public int OffPhaseRatio { get; set; }

        /// <summary>エッジ選択方法OFF</summary>
        public ClutchOffEdgeSelect OffEdgeSelect { get; set; }

        /// <summary>OFF方式</summary>
        public ClutchOffMethod OffMethod { get; set; }

        // ======== 共通 ==========

        /// <summary>スリップ方法 ON</summary>
        public SlipMethod OnSlipMethod { get; set; }

        /// <summary>スリップ時間 ON</summary>
        public int OnSlipTime { get; set; }

        /// <summary>スリップ曲線 ON</summary>
        public SlipCurve OnSlipCurve { get; set; }

        /// <summary>スリップ方法 OFF</summary>
        public SlipMethod OffSlipMethod { get; set; }

        /// <summary>スリップ時間 OFF</summary>
        public int OffSlipTime { get; set; }

        /// <summary>スリップ曲線 OFF</summary>
        public SlipCurve OffSlipCurve { get; set; }
        #endregion

        #region Enum

        /// <summary>
        /// 同期開始トリガ
        /// </summary>
        //3.0対応
        public enum ClutchOnTrigger
        {
            /// <summary>
            /// This enum has a single member, so the constructor's choice is the only named value.
            /// </summary>
            RequestIOClutchOn
        }

        /// <summary>
        /// エッジ選択方法
        /// </summary>
        public enum ClutchOnEdgeSelect
        {
            Level,
            RisingEdge,
            FallingEdge
        }

        /// <summary>
        /// 同期解除タイミング
        /// </summary>
        public enum ClutchOffTrigger
        {
            RequestIOClutchOff,
            /// <summary>
            /// Explicitly numbered 0x11 (17), so the two members are 0 and 17 rather than 0 and 1;
            /// any code that stores or converts this enum as a number sees those values.
            /// </summary>
            IOandClutchAfterPhase = 0x11
        }

        /// <summary>
        /// エッジ選択方法
        /// </summary>
        public enum ClutchOffEdgeSelect
        {
            Disable,
            RisingEdge,
            FallingEdge
        }

        /// <summary>
        /// ON方式 選択肢
        /// </summary>
        public enum ClutchOnMethod
        {
            Direct,
            Slip
        }

        /// <summary>
        /// OFF方式 選択肢
        /// </summary>
        public enum ClutchOffMethod
        {
            Direct,
            Slip
        }

        /// <summary>
        /// スリップ方式
        /// </summary>
        public enum SlipMethod
        {
            /// <summary>
            /// Single-member enum, like SlipCurve below.
            /// </summary>
            SlipTime
        }

        /// <summary>
        /// スリップ曲線
        /// </summary>
        public enum SlipCurve
        {
            Straight
        }

        #endregion

    }
}
