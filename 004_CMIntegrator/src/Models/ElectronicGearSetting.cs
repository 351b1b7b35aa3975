/*
 * Plain settings object for synchronous electronic gearing: an in-use flag, a gear ratio given as
 * numerator and denominator, and a ratio change time.
 */
using System.Xml.Serialization;

using CMIntegrator.Common;

namespace CMIntegrator.Models
{
    /// <summary>
    /// 同期電子ギア用設定クラス
    /// </summary>
    public class ElectronicGearSetting
    {
        #region コンストラクタ
        public ElectronicGearSetting()
        {
            this.IsUse = false;

            // Starts unused, with a 1/1 ratio and change time 1.
            this.GearRatioMolecule = 1;
            this.GearRatioDenominator = 1;
            this.GearRatioChangeTime = 1;
        }
        #endregion

        #region プロパティ

        /// <summary>工程使用有無</summary>
        public bool IsUse { get; set; }
        
        /// <summary>ギア比分子</summary>
        public int GearRatioMolecule { get; set; }

        /// <summary>ギア比分母</summary>
        public int GearRatioDenominator { get; set; }

        /// <summary>ギア比変速時間</summary>
        public int GearRatioChangeTime { get; set; }

        #endregion
    }
}
