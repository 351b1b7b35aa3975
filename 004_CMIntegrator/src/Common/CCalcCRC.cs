using System;

namespace CMIntegrator.Common
{
    /// <summary>
    /// Table-driven CRC-16 with polynomial 0x1021 and start value 0xFFFF, processed most
    /// significant bit first.
    /// </summary>
    public class CCalcCRC
    {
        private static bool m_bInitFlag = false;
        private const ushort P_CCITT = 0x1021;

        private static ushort[] crc_tabccitt = new ushort[256];
        
        /// <summary>
        /// 16進CRC算出メソッド
        /// </summary>
        /// <param name="p_cData">算出対象文字列</param>
        /// <param name="p_nCrcLn">16進CRC対象外文字数</param>
        /// <returns>CRC値</returns>
        public static UInt16 CalCrc(Byte[] p_cData, UInt16 p_nCrcLn = 0)
        {
            string message;

            //初期化
            UInt16 nBuf = 0xFFFF;
            try
            {
                // The last p_nCrcLn bytes are left out. For example, 10 bytes with p_nCrcLn 2
                // cover indices 0 to 7. If p_nCrcLn is at least the length, no byte is processed
                // and 0xFFFF is returned.
                for (int i = 0; i <= ((p_cData.Length - 1) - p_nCrcLn); i++)
                {
                    // Each byte is turned into its decimal text here and parsed back in
                    // update_crc_ccitt.
                    message = p_cData[i].ToString();
                    nBuf = update_crc_ccitt(ref nBuf, message);
                }
                return nBuf;
            }
            catch (Exception)
            {
            }

            //'CRC値取得
            return nBuf;
        }

        /// <summary>
        /// 16進CRC算出メソッド
        /// </summary>
        /// <param name="p_nBuf">CRC算出用Byte値</param>
        /// <param name="p_sChar">算出対象文字列</param>
        /// <returns>CRC値</returns>
        public static UInt16 update_crc_ccitt(ref UInt16 p_nBuf, string p_sChar)
        {
            try
            {
                // On empty or unparsable text the result is 0 and p_nBuf is left unchanged.
                if (string.IsNullOrEmpty(p_sChar)) { return 0; }

                UInt16 tmp;
                UInt16 Char;   /* input char to check */

                Char = (UInt16)(0x00FF & UInt16.Parse(p_sChar));
                // The lookup table is built on the first call.
                if (!m_bInitFlag)
                {
                    init_crcccitt_tab();
                }
                // tmp is the register's high byte XOR the input byte, so it is always 0 to 255 and
                // valid as a table index.
                tmp = (UInt16)(((p_nBuf >> 8)) ^ Char);
                p_nBuf = (UInt16)(((p_nBuf << 8) ^ crc_tabccitt[tmp]));
            }
            catch (Exception)
            {
                return 0;
            }
            return p_nBuf;
        }

        #region "Private"

        /// <summary>
        /// 16進CRC演算用テーブル作成
        /// </summary>
        private static void init_crcccitt_tab()
        {
            try
            {
                UInt16 tmp, Crc;  /* crc remainder */

                for (UInt16 i = 0; i < 256; i++)
                {
                    Crc = 0;
                    // For example, i = 1 gives 0x1021: its single bit reaches bit 15 on the last
                    // of the eight shifts.
                    tmp = (UInt16)(i << 8);
                    for (UInt16 j = 0; j <= 7; j++)
                    {
                        if (Convert.ToBoolean((Crc ^ tmp) & 0x8000))
                        {
                            Crc = (UInt16)(((Crc << 1) ^ P_CCITT));
                        }
                        else
                        {
                            Crc = (UInt16)(Crc << 1);
                        }
                        tmp = (UInt16)(tmp << 1);
                    }
                    crc_tabccitt[i] = Crc;
                }
                // This is set only after all 256 entries are filled.
                m_bInitFlag = true;
            }
            catch (System.Exception)
            {
            }
        }
        #endregion
    }
}
