using System;

namespace CMIntegrator.Common
{
    /// <summary>
    /// スロット情報
    /// </summary>
    public class SlotInformation
    {
        /// <summary>
        /// スロット番号(0,1,2,3,4,5,6,7)
        /// </summary>
        public int SlotNumber
        {
            get;
            set;
        }
        /// <summary>
        /// 機種コード
        /// </summary>
        public int ModelCode
        {
            get;
            set;
        }
        /// <summary>
        /// バージョン
        /// </summary>
        public int Version
        {
            get;
            set;
        }
        /// <summary>
        /// 定数設定値 0：規定値 1～7：システムパラメータ番号(I/F指令のスロットは0固定)
        /// </summary>
        public int ConstSetting
        {
            // Values are stored as given with no range check; SlotNumber outside 0 to 7 is
            // accepted unchanged.
            get;
            set;
        }
    }
}
