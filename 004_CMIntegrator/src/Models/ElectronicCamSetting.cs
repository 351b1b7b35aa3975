/*
 * Plain settings object for synchronous electronic cam control. It holds an in-use flag, the
 * master cycle, cam pattern number and stroke, and the advance-angle correction values. All
 * properties are auto-properties with no change notification.
 */
using System.Xml.Serialization;

using CMIntegrator.Common;
using System.Windows;
using EcResources;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 同期電子CAMの設定クラス
    /// </summary>
    public class ElectronicCamSetting
    {
        #region コンストラクタ
        public ElectronicCamSetting()
        {
            this.IsUse = false;

            // Numeric values start at 1 rather than 0, and correction starts off; the int
            // properties themselves accept any value.
            this.SynchronizationMasterCycle = 1;
            this.CamPatternNo = 1;
            this.CamStroke = 1;
            this.IsAdvanceAngleCorrectionUse = false;
            this.AdvanceAngleCorrectionReferenceAmount = 1;
            this.AdvanceAngleCorrectionReferenceSpeed = 1;
            this.AdvanceAngleCorrectionChangeTime = 1;
        }
        #endregion
        #region プロパティ

        /// <summary>工程使用有無</summary>
        public bool IsUse { get; set; }
        
        /// <summary>同期用主軸回転周期</summary>
        public int SynchronizationMasterCycle { get; set; }

        /// <summary>CAMﾊﾟﾀｰﾝNo</summary>
        public int CamPatternNo { get; set; }

        /// <summary>CAMｽﾄﾛｰｸ</summary>
        public int CamStroke { get; set; }

        /// <summary>進角補正使用可否</summary>
        public bool IsAdvanceAngleCorrectionUse { get; set; }

        /// <summary>進角補正_基準量</summary>
        public int AdvanceAngleCorrectionReferenceAmount { get; set; }

        /// <summary>進角補正_基準速度</summary>        
        public int AdvanceAngleCorrectionReferenceSpeed { get; set; }

        /// <summary>進角補正_変化時間</summary>
        public int AdvanceAngleCorrectionChangeTime { get; set; }
        #endregion
    }
}
