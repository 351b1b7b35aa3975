/*
 * Reads and writes unit memory over MEWCOM to check and command motion axes during a tool
 * operation session. An axis number becomes a zero-based offset: main axes 1.. take 0.., and
 * virtual axes above VIRTUALAXIS_NO_START take the slots after the main axes. That offset picks
 * one bit per axis in the BUSY, error, warning, connect, update and error-clear areas, or one word
 * per axis in the request area at 1032. Batched reads register entries with setMoniDevice, send
 * them with RecGoMonitorData and read them back with getMoniData in the same order. A session is
 * opened by MewToolOperationStart_NoDoWork, which sets m_isRunningToolOperation; commands go
 * through MewRequestToolOperation, and MewToolOperationClose_NoDoWork clears the flag again.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

#endregion

namespace CMIntegrator.Common
{
    /// <summary>
    /// ToolOperationMonitor関連メソッドクラス
    /// </summary>
    public partial class MewtocolManager
    {
        #region トルツール向け Mewtocol便利メソッド

        /// <summary>
        /// ツールオペレーション事前チェック（転送エラー無し・BUSYチェックのみ）
        /// </summary>
        /// <param name="p_numTargetAxis"></param>
        /// <param name="p_bolIsBusy"></param>
        /// <returns></returns>
        public static int MewIsBusyAxisOnly(int p_numTargetAxis, ref bool p_bolIsBusy)
        {
            // Returns 0 when the read succeeded and p_bolIsBusy holds the axis's BUSY bit. Returns
            // -1 for an axis outside 1..64 or 101..132, a failed read or an exception.
            int numRtn = -1;

            try
            {
                int numTargetAxisOffset = 0;
                // Cleared before any check, so every -1 path leaves the flag false.
                p_bolIsBusy = false;

                // 軸番号から、ビットのOFFSET値算出
                if (p_numTargetAxis > 0 && p_numTargetAxis <= 64)
                {
                    // 主軸
                    numTargetAxisOffset = p_numTargetAxis - 1;
                }
                else if (p_numTargetAxis > 100 && p_numTargetAxis <= 132)
                {
                    // 仮想軸
                    numTargetAxisOffset = ((p_numTargetAxis - 100) + 64) - 1;
                }
                else
                {
                    // Axis 0, axes 65..100 and anything above 132 are rejected here, before any
                    // communication.
                    return -1;
                }

                // Worked offsets: axis 5 gives bit 4, and virtual axis 101 gives (1 + 64) - 1 =
                // 64. Main axes therefore fill bits 0..63 and virtual axes bits 64..95 of the six
                // 16-bit words read here, 96 bits in all.
                int numBaseAddress = 0x90;  // BUSY軸情報
                int numReadSize = 6;

                // Only a placeholder; the out argument of the read below supplies the array that
                // is actually tested.
                short[] axis_info = new short[numReadSize];

                // ビット一括読込み（BUSY状態取得）
                if (MewCommMemReadOnly(numBaseAddress, (int)numReadSize, out axis_info) == 0)
                {
                    // The offset computed above indexes the six words as one bit per axis, and
                    // that bit becomes the busy answer.
                    p_bolIsBusy = CommonFunc.checkBitFlag(axis_info, (ushort)numTargetAxisOffset);
                }
                else
                {
                    return -1;
                }

                // Reached only when the read succeeded, so 0 means p_bolIsBusy reflects the unit.
                numRtn = 0;
            }
            catch (System.Exception)
            {
                numRtn = -1;
            }

            return numRtn;
        }
        /// <summary>
        /// ツールオペレーション事前チェック（全軸のBUSYチェック・転送エラー無し）
        /// </summary>
        /// <param name="p_bolIsBusy"></param>
        /// <returns></returns>
        public static int MewIsBusyAllAxisOnly(ref bool p_bolIsBusy)
        {
            // Reports whether any axis counts as BUSY, using three separate exchanges: the status
            // area, one monitor word per axis, then the BUSY bits. Any failure returns -1. A
            // virtual axis whose monitor word equals 1 is not counted even when its BUSY bit is
            // set.
            int numRtn = -1;

            try
            {
                // Set false first, so every -1 return leaves it false unless the exception happens
                // after a BUSY bit was found.
                p_bolIsBusy = false;

                int numAxisCount = 0;
                int numBaseAddress = 0;
                int numReadSize = 0;
                int numDevCount = 0;

                // Holds one monitor value per axis slot, indexed the same way as the BUSY bits
                // tested later.
                short[] current_value = new short[(CommonConst.MAINBASE_AXIS_COUNT + CommonConst.VIRTUAL_AXIS_COUNT)];

                // ステータス読込み
                short[] status_info;
                // A failed status read ends the check with -1 before any monitor request is built.
                if (MewCommMemReadOnly(1360, 6, out status_info) != 0)
                {
                    return -1;
                }


                #region 軸モニタ値取得

                //バッファ読み出し
                WrapMewtocolDLL.TMEWCOM7_MONI mMoni;

                mMoni = new WrapMewtocolDLL.TMEWCOM7_MONI();
                // One monitor entry is registered per main and virtual axis, so the device array
                // is sized to that total.
                mMoni.dev2 = new WrapMewtocolDLL.TDEV27[(CommonConst.MAINBASE_AXIS_COUNT + CommonConst.VIRTUAL_AXIS_COUNT)];

                numAxisCount = 0;

                // 軸モニタ値
                for (int i = 0; i < (CommonConst.MAINBASE_AXIS_COUNT + CommonConst.VIRTUAL_AXIS_COUNT); i++)
                {
                    // Each axis has a 32-word block, so axis slot i is read at 9811 + 32·i; for
                    // example, slot 2 is read at 9875.
                    numBaseAddress = 9811 + i * 32;
                    // numAxisCount is the entry index later passed to getMoniData. numDevCount is
                    // passed by reference and then used as i_size.
                    setMoniDevice(App.SLOT_NO, numAxisCount++, numBaseAddress, 2, ref mMoni, ref numDevCount);
                }

                // The entry count tells the exchange how many registered devices to fetch.
                mMoni.i_size = numDevCount;

                // 応答要求送信
                numRtn = RecGoMonitorData(ref mMoni);
                // Any nonzero result from the monitor exchange becomes -1.
                if (numRtn != 0)
                {
                    return -1;
                }


                // Reset so getMoniData reads the entries back in the order they were registered.
                numAxisCount = 0;

                // 軸モニタ値
                for (int i = 0; i < current_value.Length; i++)
                {
                    // Entry i is the monitor value for axis slot i, truncated to short.
                    current_value[i] = (short)getMoniData(numAxisCount++, ref mMoni);
                }

                #endregion



                #region BUSYチェック

                // The same BUSY area MewIsBusyAxisOnly uses: six words, one bit per axis.
                numBaseAddress = 0x90;  // BUSY軸情報
                numReadSize = 6;

                short[] axis_info = new short[numReadSize];

                // ビット一括読込み（BUSY状態取得）
                if (MewCommMemReadOnly(numBaseAddress, (int)numReadSize, out axis_info) == 0)
                {
                    // Bits 0..95 cover 64 main-axis and 32 virtual-axis positions. The first BUSY
                    // bit that counts ends the loop.
                    for (int i = 0; i < 96; i++)
                    {
                        if (CommonFunc.checkBitFlag(axis_info, (ushort)i))
                        {
                            // Bits 64..95 belong to virtual axes. Their BUSY bit is skipped when
                            // current_value at the same index is 1, so such an axis never makes
                            // the result true.
                            if (i > 63 && i <= 95)
                            {
                                if (current_value[i] == 1)
                                {
                                    continue;
                                }
                                else
                                {
                                    p_bolIsBusy = true;
                                    // One counted axis is enough, so scanning stops here.
                                    break;
                                }


                            }
                            else
                            {
                                // A set BUSY bit on a main axis counts without any further test.
                                p_bolIsBusy = true;
                                break;
                            }
                        }
                    }

                }
                else
                {
                    return -1;
                }

                #endregion


                // 0 means all three exchanges succeeded; p_bolIsBusy then says whether any counted
                // axis was BUSY.
                numRtn = 0;
            }
            catch (System.Exception)
            {
                numRtn = -1;
            }

            return numRtn;
        }
        /// <summary>
        /// ツールオペレーション事前チェック（転送エラー無し・BUSYチェック・接続チェック）
        /// </summary>
        /// <param name="p_bolIsBusy"></param>
        /// <returns></returns>
        public static int MewIsConnectAndBusyAllAxisOnly(ref bool p_bolIsBusy)
        {
            // Reads 16 words from AXISCONNECT_INFO_ADDRESS in one exchange. Sets p_bolIsBusy when
            // any masked bit in words 10..15 is set. A failed read or an exception returns -1.
            int numRtn = -1;

            try
            {
                p_bolIsBusy = false;

                // Words 0..3 of this area serve as the mask and words 10..15 as the per-axis
                // state.
                int numBaseAddress      = AXISCONNECT_INFO_ADDRESS;
                int numReadSize         = 16;

                short[] connect_info = new short[numReadSize];

                // ビット一括読込み（コネクト状態取得）
                if (MewCommMemReadOnly(numBaseAddress, (int)numReadSize, out connect_info) != 0)
                {
                    return -1;
                }

                short[] hAXISMASK = new short[numReadSize];
                short[] axis_connect_info = new short[numReadSize];

                // 軸情報
                Array.Copy(connect_info, 0, hAXISMASK, 0, 4);
                // Words 4..9 of the read are never examined; only the mask words and the six state
                // words take part.
                Array.Copy(connect_info, 10, axis_connect_info, 0, 6);

                // State words 0..3 are ANDed with the matching mask word, and words 4 and 5 with
                // all bits. Example: mask 0x0003 and state 0x0002 give 0x0002, which is nonzero,
                // so the loop stops with true.
                for (int i = 0; i < 6; i++)
                {
                    short maxdat;
                    if(i < 4){
                        maxdat = hAXISMASK[i];   // 主軸64
                    }
                    else
                    {
                        // Parsing the hex text "ffff" as a short yields -1, all 16 bits set, so
                        // every bit of the virtual-axis words is tested.
                        maxdat = short.Parse(Convert.ToString((ushort)0xFFFF,16),System.Globalization.NumberStyles.HexNumber); // 仮想軸32
                    }

                    // AND is used instead of equality, so state bits outside the mask are ignored
                    // for the main-axis words.
                    if (((axis_connect_info[i]) & (maxdat)) != 0) {
                        p_bolIsBusy = true;
                        break;
                    }
                }
                

                // 0 is returned whether or not a bit was found; only the read result and
                // exceptions produce -1.
                numRtn = 0;
            }
            catch (System.Exception)
            {
                numRtn = -1;
            }

            return numRtn;
        }
        /// <summary>
        /// ツールオペレーション事前チェック（転送エラー無し・エラーチェックのみ）
        /// </summary>
        /// <param name="p_numTargetAxis"></param>
        /// <param name="p_IsError"></param>
        /// <returns></returns>
        public static int MewIsErrorAxisOnly(int p_numTargetAxis, ref bool p_IsError)
        {
            // Same axis mapping and failure rules as MewIsBusyAxisOnly, but it reads the six
            // error-bit words at 0xBA.
            int numRtn = -1;

            try
            {
                int numTargetAxisOffset = 0;
                // Cleared up front, so a rejected axis or a failed read returns -1 with p_IsError
                // false.
                p_IsError = false;

                // 軸番号から、ビットのOFFSET値算出
                if (p_numTargetAxis > 0 && p_numTargetAxis <= 64)
                {
                    // 主軸
                    numTargetAxisOffset = p_numTargetAxis - 1;
                }
                else if (p_numTargetAxis > 100 && p_numTargetAxis <= 132)
                {
                    // 仮想軸
                    numTargetAxisOffset = ((p_numTargetAxis - 100) + 64) - 1;
                }
                else
                {
                    return -1;
                }

                // Six words again: bits 0..63 for main axes, bits 64..95 for virtual axes
                // 101..132.
                int numBaseAddress = 0xBA;  // エラー軸情報
                int numReadSize = 6;

                short[] axis_info = new short[numReadSize];

                // ビット一括読込み（エラー状態取得）
                if (MewCommMemReadOnly(numBaseAddress, (int)numReadSize, out axis_info) == 0)
                {
                    // Offset 4, for axis 5, tests the fifth bit of the first word.
                    p_IsError = CommonFunc.checkBitFlag(axis_info, (ushort)numTargetAxisOffset);
                }
                else
                {
                    return -1;
                }

                // Reached only after a successful read.
                numRtn = 0;
            }
            catch (System.Exception)
            {
                numRtn = -1;
            }

            return numRtn;
        }
        /// <summary>
        /// ツールオペレーション事前チェック（転送エラー無し・ワーニングチェックのみ）
        /// </summary>
        /// <param name="p_numTargetAxis"></param>
        /// <param name="p_IsWarning"></param>
        /// <returns></returns>
        public static int MewIsWarningAxisOnly(int p_numTargetAxis, ref bool p_IsWarning)
        {
            // Same mapping and failure rules as MewIsBusyAxisOnly, reading the warning-bit words
            // at 0xC0.
            int numRtn = -1;

            try
            {
                int numTargetAxisOffset = 0;
                // Cleared up front, so every -1 path leaves it false.
                p_IsWarning = false;

                // 軸番号から、ビットのOFFSET値算出
                if (p_numTargetAxis > 0 && p_numTargetAxis <= 64)
                {
                    // 主軸
                    numTargetAxisOffset = p_numTargetAxis - 1;
                }
                else if (p_numTargetAxis > 100 && p_numTargetAxis <= 132)
                {
                    // 仮想軸
                    numTargetAxisOffset = ((p_numTargetAxis - 100) + 64) - 1;
                }
                else
                {
                    return -1;
                }

                // Same six-word, one-bit-per-axis layout as the BUSY and error areas.
                int numBaseAddress = 0xC0;  // ワーニング軸情報
                int numReadSize = 6;

                short[] axis_info = new short[numReadSize];

                // ビット一括読込み（ワーニング状態取得）
                if (MewCommMemReadOnly(numBaseAddress, (int)numReadSize, out axis_info) == 0)
                {
                    // The bit at the computed offset becomes the warning answer for this axis.
                    p_IsWarning = CommonFunc.checkBitFlag(axis_info, (ushort)numTargetAxisOffset);
                }
                else
                {
                    return -1;
                }

                // 0 means the read succeeded and p_IsWarning reflects the unit.
                numRtn = 0;
            }
            catch (System.Exception)
            {
                numRtn = -1;
            }

            return numRtn;
        }

        /// <summary>
        /// ツールオペレーション事前チェック
        /// </summary>
        /// <param name="p_TgtAxisNo"></param>
        /// <param name="p_beforeToolOperationRequestFlag"></param>
        /// <param name="p_isFRomWriting"></param>
        /// <param name="p_isNotConnect"></param>
        /// <param name="p_isBusy"></param>
        /// <returns></returns>
        public static int MewToolOperationPreCheckWithServoStatus(int p_TgtAxisNo, ref ushort p_beforeToolOperationRequestFlag, ref bool p_isFRomWriting, ref bool p_isNotConnect, ref bool p_isBusy, ref bool p_isServoOn, ref bool p_isServoReady)
        {
            // Target-axis check plus servo status. The all-axis BUSY scan is off, and its output
            // goes to a local that is dropped.
            bool isAnyAxisBusy = false;
            return MewToolOperationPreCheck(p_TgtAxisNo, ref p_beforeToolOperationRequestFlag, false, ref p_isFRomWriting, ref p_isNotConnect, ref p_isBusy, ref isAnyAxisBusy, true, ref p_isServoOn, ref p_isServoReady);
        }
        /// <summary>
        /// ツールオペレーション事前チェック
        /// </summary>
        /// <param name="p_TgtAxisNo"></param>
        /// <param name="p_beforeToolOperationRequestFlag"></param>
        /// <param name="p_isFRomWriting"></param>
        /// <param name="p_isNotConnect"></param>
        /// <param name="p_isBusy"></param>
        /// <returns></returns>
        public static int MewToolOperationPreCheck(int p_TgtAxisNo, ref ushort p_beforeToolOperationRequestFlag, ref bool p_isFRomWriting, ref bool p_isNotConnect, ref bool p_isBusy)
        {
            // Plain pre-check: neither the all-axis BUSY scan nor the servo check runs, and their
            // outputs are dropped.
            bool isAnyAxisBusy = false;
            bool isServoOn         = false;
            bool isServoReady = false;
            // Both switches are passed as false, so only FROM writing, connection, BUSY and the
            // previous request flag are produced.
            return MewToolOperationPreCheck(p_TgtAxisNo, ref  p_beforeToolOperationRequestFlag, false, ref  p_isFRomWriting, ref  p_isNotConnect, ref  p_isBusy, ref isAnyAxisBusy ,false , ref isServoOn, ref isServoReady);
        }
        /// <summary>
        /// ツールオペレーション事前チェック
        /// </summary>
        /// <param name="p_TgtAxisNo"></param>
        /// <param name="p_beforeToolOperationRequestFlag"></param>
        /// <param name="p_isFRomWriting"></param>
        /// <param name="p_isNotConnect"></param>
        /// <param name="p_isBusy"></param>
        /// <returns></returns>
        public static int MewToolOperationPreCheckWithAllAxisBusyCheck(int p_TgtAxisNo, ref ushort p_beforeToolOperationRequestFlag, ref bool p_isFRomWriting, ref bool p_isNotConnect, ref bool p_isBusy, ref bool p_isAnyAxisBusy)
        {
            // Adds the all-axis BUSY scan, which costs three more exchanges through
            // MewIsBusyAllAxisOnly; the servo outputs are dropped.
            bool isServoOn = false;
            bool isServoReady = false;
            // The scan switch is true and the servo switch false, so p_isAnyAxisBusy is filled and
            // servo state is not read.
            return MewToolOperationPreCheck(p_TgtAxisNo, ref  p_beforeToolOperationRequestFlag, true, ref  p_isFRomWriting, ref  p_isNotConnect, ref  p_isBusy, ref p_isAnyAxisBusy,false , ref isServoOn, ref isServoReady);
        }
        /// <summary>
        /// ツールオペレーション事前チェック
        /// </summary>
        /// <param name="p_TgtAxisNo"></param>
        /// <param name="p_beforeToolOperationRequestFlag"></param>
        /// <param name="p_enableAnyAxisBusyCheck"></param>
        /// <param name="p_isFRomWriting"></param>
        /// <param name="p_isNotConnect"></param>
        /// <param name="p_isBusy"></param>
        /// <param name="p_isAnyAxisBusy"></param>
        /// <param name="p_enableServoOnOffCheck"></param>
        /// <param name="p_isServoOn"></param>
        /// <param name="p_isServoReady"></param>
        /// <returns></returns>
        public static int MewToolOperationPreCheck(int p_TgtAxisNo, ref ushort p_beforeToolOperationRequestFlag, bool p_enableAnyAxisBusyCheck, ref bool p_isFRomWriting, ref bool p_isNotConnect, ref bool p_isBusy, ref bool p_isAnyAxisBusy, bool p_enableServoOnOffCheck, ref bool p_isServoOn, ref bool p_isServoReady)
        {
            // Gathers FROM writing, connection, BUSY, the axis's monitor word and its previous
            // request flag in one monitor exchange, then optionally runs the all-axis scan.
            // Returns 0 with the outputs filled, or -1 for a bad axis number, a failed exchange or
            // an exception. Outputs written before a failure keep their values.
            int numRtn = -1;

            try
            {
                int innerTgtAxisNo = 0;
                // Decides whether the connect test and the servo bits apply to this axis.
                bool isVirtualAxis  = false;

                p_isFRomWriting = false;
                p_isNotConnect  = false;
                p_isBusy        = false;
                // These four flags are cleared up front. p_isServoOn and p_isServoReady are not,
                // so they keep the caller's values unless the servo check runs for a main axis.
                p_isAnyAxisBusy = false;


                #region 軸チェック

                // Axis 0 means no particular axis: the offset stays 0, the connect test is skipped
                // and the previous request flag is zeroed at the end.
                if (p_TgtAxisNo != 0)
                {
                    // 軸番号から、ビットのOFFSET値算出

                    if (p_TgtAxisNo > 0 && p_TgtAxisNo <= CommonConst.MAINBASE_AXIS_COUNT) 
                    {
                        // 主軸
                        innerTgtAxisNo = p_TgtAxisNo - 1;
                        isVirtualAxis = false;
                    }
                    else if (p_TgtAxisNo > CommonConst.VIRTUALAXIS_NO_START && p_TgtAxisNo <= (CommonConst.VIRTUALAXIS_NO_START + CommonConst.VIRTUAL_AXIS_COUNT))
                    {
                        // 仮想軸
                        innerTgtAxisNo = (p_TgtAxisNo - CommonConst.VIRTUALAXIS_NO_START) + CommonConst.MAINBASE_AXIS_COUNT - 1;
                        // Example using the constants: the first virtual axis,
                        // VIRTUALAXIS_NO_START + 1, maps to offset MAINBASE_AXIS_COUNT, the slot
                        // just after the last main axis.
                        isVirtualAxis = true;
                    }
                    else
                    {
                        // An out-of-range axis returns -1 before anything is registered or sent.
                        return -1;
                    }
                }
                #endregion


                int slotNo = (int)App.SLOT_NO;

                int numAxisCount    = 0;
                int numDevCount     = 0;

                int numBaseAddress  = 0;
                int numReadSize     = 0;


                //バッファ読み出し
                WrapMewtocolDLL.TMEWCOM7_MONI mMoni;

                mMoni = new WrapMewtocolDLL.TMEWCOM7_MONI();
                // Room for MAINBASE_AXIS_COUNT entries; 13 are registered below (1 + 4 + 6 + 1 +
                // 1).
                mMoni.dev2 = new WrapMewtocolDLL.TDEV27[CommonConst.MAINBASE_AXIS_COUNT];

                numAxisCount = 0;

                // ファームライト中
                numBaseAddress = 1152;
                // Entry 0: the word at 1152, whose b3 bit is read back as FROM writing.
                setMoniDevice(App.SLOT_NO, numAxisCount++, numBaseAddress, 2, ref mMoni, ref numDevCount);




                // 軸接続情報
                numBaseAddress = AXISCONNECT_INFO_ADDRESS;
                // Entries 1..4: the four connect words, tested only for main axes.
                numReadSize     = 4;
                for (int i = 0; i < numReadSize; i++)
                {
                    setMoniDevice(App.SLOT_NO, numAxisCount++, numBaseAddress + i, 2, ref mMoni, ref numDevCount);
                }
                
                // BUSY軸情報
                numBaseAddress = 0x90;
                // Entries 5..10: the six BUSY words at 0x90.
                numReadSize    = 6;
                for (int i = 0; i < numReadSize; i++)
                {
                    setMoniDevice(App.SLOT_NO, numAxisCount++, numBaseAddress + i, 2, ref mMoni, ref numDevCount);
                }


                // 実司令値
                numBaseAddress = 9802;
                // Entry 11: the axis's word in its 32-word block starting at 9802; for example,
                // offset 2 reads 9866. Its b7 and b6 bits become servo on and servo ready.
                setMoniDevice(App.SLOT_NO, numAxisCount++, numBaseAddress + innerTgtAxisNo * 32, 2, ref mMoni, ref numDevCount);
               

                // 前回リクエストフラグ
                numBaseAddress = 1032;
                // Entry 12: the axis's previous request word, one word per axis from 1032.
                // MewRequestToolOperation rewrites this same word.
                setMoniDevice(App.SLOT_NO, numAxisCount++, numBaseAddress + innerTgtAxisNo, 2, ref mMoni, ref numDevCount);




                // The count passed to the exchange is the 13 registrations made above.
                mMoni.i_size = numDevCount;


                // 応答要求送信
                numRtn = RecGoMonitorData(ref mMoni);
                if (numRtn != 0)
                {
                    return -1;
                }

                // Read back with the same index sequence 0..12. Changing the registration order
                // above without matching this block would shift every value.
                numAxisCount = 0;
                short[] state               = new short[1];
                short[] connect_info        = new short[4];
                short[] busy_info           = new short[6];
                short[] current_value       = new short[1];


                // ファームライト中
                state[0]                = (short)getMoniData(numAxisCount++, ref  mMoni);
                // Only bit b3 of the word at 1152 is tested.
                p_isFRomWriting         = CommonFunc.checkBitFlag(state, (ushort)CommonConst.BydData_bit.b3);


                // 軸接続情報
                for (int i = 0; i < connect_info.Length; i++)
                {
                    connect_info[i] = (short)getMoniData(numAxisCount++, ref mMoni);
                } // for i

                // busy_info
                for (int i = 0; i < busy_info.Length; i++)
                {
                    busy_info[i] = (short)getMoniData(numAxisCount++, ref mMoni);
                } // for i


                // 実司令値
                current_value[0] = (short)getMoniData(numAxisCount++, ref mMoni);


                // 前回リクエストフラグ読み出し
                p_beforeToolOperationRequestFlag = (ushort)getMoniData(numAxisCount++, ref mMoni);
                



                // 軸通信保証チェック
                if (!isVirtualAxis)
                {
                    if (p_TgtAxisNo != 0)
                    {
                        // A cleared connect bit means not connected. For axis 0 the flag keeps the
                        // false it was given at the start.
                        p_isNotConnect = !CommonFunc.checkBitFlag(connect_info, (ushort)innerTgtAxisNo);
                    }
                }
                else
                {
                    // Virtual axes have no bit in the four connect words and are reported as
                    // connected.
                    p_isNotConnect = false;
                }

                // BUSYチェック
                p_isBusy = CommonFunc.checkBitFlag(busy_info, (ushort)innerTgtAxisNo);
                // For a real axis this repeats the test just above with the same offset. With axis
                // 0 only the first line runs, so the result is the bit at offset 0.
                if (p_TgtAxisNo != 0)
                {
                    p_isBusy = CommonFunc.checkBitFlag(busy_info, (ushort)innerTgtAxisNo);
                }

                // サーボステータスチェック
                if (p_enableServoOnOffCheck)
                {
                    if (!isVirtualAxis)
                    {
                        // Bits b7 and b6 of the monitored word give servo on and servo ready.
                        p_isServoOn = CommonFunc.checkBitFlag(current_value, (ushort)CommonConst.BydData_bit.b7);
                        p_isServoReady = CommonFunc.checkBitFlag(current_value, (ushort)CommonConst.BydData_bit.b6);
                    }
                    else
                    {
                        // Virtual axes report servo off; p_isServoReady is left as it was.
                        p_isServoOn = false;
                    }
                }



                // 全軸BUSYチェック
                if (p_enableAnyAxisBusyCheck)
                {
                    bool bolIsBusy = false;
                    // This is a separate three-exchange scan. Its failure turns the whole check
                    // into -1 even though the per-axis outputs are already filled.
                    if (MewIsBusyAllAxisOnly(ref bolIsBusy) != 0)
                    {
                        return -1;
                    }

                    // Only written when the scan was requested; otherwise it keeps the false set
                    // at the start.
                    p_isAnyAxisBusy = bolIsBusy;
                }

                // 軸指定なしの場合は前回リクエストフラグを無効とする
                if (p_TgtAxisNo == 0)
                {
                    // Zeroed so a caller never reuses the slot-0 request word read on behalf of
                    // axis 0.
                    p_beforeToolOperationRequestFlag = 0;
                }


                // 0 means the one monitor exchange succeeded and every requested output is filled.
                numRtn = 0;
            }
            catch (System.Exception)
            {
                numRtn = -1;
            }

            return numRtn;
        }

        
        /// <summary>
        /// ツールオペレーション事前チェック（指定軸複数サーボ切替専用）
        /// </summary>
        /// <param name="p_TgtAxesList"></param>
        /// <param name="p_isFRomWriting"></param>
        /// <param name="p_resultList"></param>
        /// <returns></returns>
        public static int MewToolOperationPreCheckServoSwitchAnyAxes(List<int> p_TgtAxesList, ref bool p_isFRomWriting, ref List<TTOOLOPERATIONPRECHECK> p_resultList)
        {
            // Batch variant for servo switching. One monitor exchange covers FROM writing, the
            // connect and BUSY words, and one 9802-block word per axis in p_TgtAxesList. One
            // TTOOLOPERATIONPRECHECK per listed axis is then appended to p_resultList in list
            // order. p_resultList must already exist and is not cleared first.
            int numRtn = -1;

            try
            {
                // Cleared first; it is the only output set when FROM writing is found.
                p_isFRomWriting = false;

                int slotNo = (int)App.SLOT_NO;

                int numAxisCount    = 0;
                int numDevCount     = 0;

                int numBaseAddress  = 0;
                int numReadSize     = 0;


                //バッファ読み出し
                WrapMewtocolDLL.TMEWCOM7_MONI mMoni;

                mMoni = new WrapMewtocolDLL.TMEWCOM7_MONI();
                // Sized for the eleven fixed entries (1 + 4 + 6) plus one per axis, up to
                // MAINBASE_AXIS_COUNT axes.
                mMoni.dev2 = new WrapMewtocolDLL.TDEV27[CommonConst.MAINBASE_AXIS_COUNT + 11];

                numAxisCount = 0;
                // ファームライト中
                numBaseAddress = 1152;
                // Entry 0: the word whose b3 bit signals FROM writing.
                setMoniDevice(App.SLOT_NO, numAxisCount++, numBaseAddress, 2, ref mMoni, ref numDevCount);



                // 軸接続情報
                numBaseAddress = AXISCONNECT_INFO_ADDRESS;
                // Entries 1..4: the four connect words.
                numReadSize     = 4;
                for (int i = 0; i < numReadSize; i++)
                {
                    setMoniDevice(App.SLOT_NO, numAxisCount++, numBaseAddress + i, 2, ref mMoni, ref numDevCount);
                }

                // BUSY軸情報
                numBaseAddress = 0x90;
                // Entries 5..10: the six BUSY words at 0x90.
                numReadSize    = 6;
                for (int i = 0; i < numReadSize; i++)
                {
                    setMoniDevice(App.SLOT_NO, numAxisCount++, numBaseAddress + i, 2, ref mMoni, ref numDevCount);
                }

                // 対象軸
                foreach (var tgtAxisNo in p_TgtAxesList)
                {

                    // This pass only picks the monitor address. An invalid axis number returns -1
                    // here, before anything is sent. Axis 0 keeps offset 0 and reads the first
                    // axis block.
                    int innerTgtAxis = 0;
                    if (tgtAxisNo != 0)
                    {
                        // 軸番号から、ビットのOFFSET値算出
                        if (tgtAxisNo > 0 && tgtAxisNo <= CommonConst.MAINBASE_AXIS_COUNT)
                        {
                            // 主軸
                            innerTgtAxis = tgtAxisNo - 1;
                        }
                        else if (tgtAxisNo > CommonConst.VIRTUALAXIS_NO_START && tgtAxisNo <= (CommonConst.VIRTUALAXIS_NO_START + CommonConst.VIRTUAL_AXIS_COUNT))
                        {
                            // 仮想軸
                            innerTgtAxis = (tgtAxisNo - CommonConst.VIRTUALAXIS_NO_START) + CommonConst.MAINBASE_AXIS_COUNT - 1;
                        }
                        else
                        {
                            return -1;
                        }
                    }


                    // 実司令値
                    numBaseAddress = 9802;
                    // Entries from 11 on: one 9802-block word per listed axis, in list order,
                    // duplicates included.
                    setMoniDevice(App.SLOT_NO, numAxisCount++, numBaseAddress + innerTgtAxis * 32, 2, ref mMoni, ref numDevCount);

                }


                // Eleven plus the number of listed axes.
                mMoni.i_size = numDevCount;


                // 応答要求送信
                numRtn = RecGoMonitorData(ref mMoni);
                if (numRtn != 0)
                {
                    return -1;
                }

                // Restarts at entry 0 so values come back in registration order.
                numAxisCount = 0;

                // ファームライト中
                short[] state = new short[1];
                state[0] = (short)getMoniData(numAxisCount++, ref  mMoni);
                // Only bit b3 of the first entry is tested.
                p_isFRomWriting = CommonFunc.checkBitFlag(state, (ushort)CommonConst.BydData_bit.b3);
                // When FROM writing is found the method returns 0 with p_resultList unchanged, so
                // callers must test p_isFRomWriting before relying on the list.
                if (p_isFRomWriting)
                {
                    // ファームライトを検出した
                    return 0; // 前段で抜けるのでチェック取止め。
                }


                // 軸接続情報
                short[] connect_info = new short[4];
                for (int i = 0; i < connect_info.Length; i++)
                {
                    // Entries 1..4, matching the four connect registrations.
                    connect_info[i] = (short)getMoniData(numAxisCount++, ref mMoni);
                } // for i

                // busy_info
                short[] busy_info = new short[6];
                for (int i = 0; i < busy_info.Length; i++)
                {
                    // Entries 5..10, matching the six BUSY registrations.
                    busy_info[i] = (short)getMoniData(numAxisCount++, ref mMoni);
                } // for i


                // 実司令値
                short[] current_value = new short[p_TgtAxesList.Count()];
                // current_value runs parallel to p_TgtAxesList: entry k holds the monitor word for
                // the k-th listed axis.
                int numTgtAxesCount = 0;
                foreach (var tgtAxisNo in p_TgtAxesList)
                {
                    current_value[numTgtAxesCount++] = (short)getMoniData(numAxisCount++, ref mMoni);
                }
                

                //-------------データ設定
                numTgtAxesCount = 0;
                // This second pass repeats the axis mapping to fill each item, and numTgtAxesCount
                // walks current_value in step with the list.
                foreach (var tgtAxisNo in p_TgtAxesList)
                {

                    // A fresh item per listed axis, so duplicate axis numbers produce separate
                    // items.
                    TTOOLOPERATIONPRECHECK item = new TTOOLOPERATIONPRECHECK();


                    item.axisNo = tgtAxisNo;

                    // For axis 0 no mapping runs, so innerAxisNo and isVirtualAxis keep whatever a
                    // newly created item holds.
                    if (tgtAxisNo != 0)
                    {
                        // 軸番号から、ビットのOFFSET値算出
                        if (tgtAxisNo > 0 && tgtAxisNo <= CommonConst.MAINBASE_AXIS_COUNT)
                        {
                            // 主軸
                            item.innerAxisNo = tgtAxisNo - 1;
                            item.isVirtualAxis = false;
                        }
                        else if (tgtAxisNo > CommonConst.VIRTUALAXIS_NO_START && tgtAxisNo <= (CommonConst.VIRTUALAXIS_NO_START + CommonConst.VIRTUAL_AXIS_COUNT))
                        {
                            // 仮想軸
                            item.innerAxisNo = (tgtAxisNo - CommonConst.VIRTUALAXIS_NO_START) + CommonConst.MAINBASE_AXIS_COUNT - 1;
                            item.isVirtualAxis = true;

                        }
                        else
                        {
                            return -1;
                        }
                    }




                    // BUSYチェック
                    item.isBusy = CommonFunc.checkBitFlag(busy_info, (ushort)item.innerAxisNo);



                    // サーボステータスチェック
                    if (!item.isVirtualAxis)
                    {
                        // The index advances for physical and virtual axes alike, so later axes
                        // still line up with their own monitor words. Example: for the list [101,
                        // 3], axis 3 uses current_value[1].
                        short[] currentValue = new short[1];
                        currentValue[0] = current_value[numTgtAxesCount++];
                        // Bit b7 gives servo on and bit b6 servo ready, as in the single-axis
                        // pre-check.
                        item.isServoOn = CommonFunc.checkBitFlag(currentValue, (ushort)CommonConst.BydData_bit.b7);
                        item.isServoReady = CommonFunc.checkBitFlag(currentValue, (ushort)CommonConst.BydData_bit.b6);
                    }
                    else
                    {
                        item.isServoOn = false;
                        // The skipped word is still consumed, keeping the index aligned with the
                        // list.
                        numTgtAxesCount++;
                    }



                    // 軸通信保証チェック
                    if (!item.isVirtualAxis)
                    {
                        if (tgtAxisNo != 0)
                        {
                            // A cleared connect bit marks the axis as not connected; axis 0 is not
                            // tested.
                            item.isNotConnect = !CommonFunc.checkBitFlag(connect_info, (ushort)item.innerAxisNo);
                        }
                    }
                    else
                    {
                        // Virtual axes have no connect bits and are reported as connected.
                        item.isNotConnect = false;
                    }


                    // An invalid axis cannot reach this pass, because the first pass already
                    // returned -1 for it before any item was added.
                    p_resultList.Add(item);


                }

                // 0 with one item per listed axis appended.
                numRtn = 0;
            }
            catch (System.Exception)
            {
                numRtn = -1;
            }

            return numRtn;
        }
        #endregion



        #region ツールオペレーション向け Mewtocol便利メソッド

        /// <summary>
        /// ツールオペレーション開始確認
        /// </summary>
        /// <returns></returns>
        public static int MewIsToolOperationStart()
        {
            //バッファ読み出し
            short[] hVal1;
            // Reads the request word once. Returns 0 when it equals TOOLOP_ONN_DATA, 1 for any
            // other value and 9 when the read fails. It uses MewCommMemRead, while
            // MewIsToolOperationStartOnly makes the same check through MewCommMemReadOnly.
            if (MewCommMemRead(TOOLOP_REQ_ADDRESS, 1, out hVal1) == 0)
            {
                // The constant is turned into hex text and parsed back as a short, so it compares
                // against the read word as the same 16-bit signed pattern.
                if (hVal1[0] == short.Parse(Convert.ToString(TOOLOP_ONN_DATA, 16), System.Globalization.NumberStyles.HexNumber))
                {
                    // 1：O N
                    return 0;
                }
                else
                {
                    // 2:OFF 3:その他
                    return 1;
                }
            }
            else
            {
                // 転送異常
                return 9;
            }
        }

        /// <summary>
        /// ツールオペレーションリクエスト通信
        /// </summary>
        /// <returns></returns>
        public static int MewIsToolOperationStartOnly()
        {
            //バッファ読み出し
            short[] hVal1;
            // Same decision as MewIsToolOperationStart, using MewCommMemReadOnly;
            // MewToolOperationStart_NoDoWork switches on its 0, 1 and 9 results.
            if (MewCommMemReadOnly(TOOLOP_REQ_ADDRESS, 1, out hVal1) == 0)
            {
                // The hex round trip gives the 16-bit pattern of TOOLOP_ONN_DATA as a short for
                // the comparison.
                if (hVal1[0] == short.Parse(Convert.ToString(TOOLOP_ONN_DATA, 16), System.Globalization.NumberStyles.HexNumber))
                {
                    // 1：O N
                    return 0;
                }
                else
                {
                    // 2:OFF 3:その他
                    return 1;
                }
            }
            else
            {
                // 転送異常
                return 9;
            }
        }

        /// <summary>
        /// ツールオペレーション強制再起動
        /// </summary>
        /// <returns></returns>
        public static int MewIsToolOperationForceRestartOnly()
        {
            // Forces the request word off. The monitor time is written as 0 first, then the
            // request word.
            int ret = 0;

            short[] hVal = new short[1];

            // 監視時間最低設定
            hVal[0] = 0;
            // Only a write result of exactly 1 is treated as failure; other nonzero results carry
            // on.
            ret = MewCommMemWriteOnly(TOOLOP_TIMEOUT_ADDRESS, 1, hVal);
            if (ret == 1)
            {
                return 1;
            }


            // トルオペONを0：OFF更新する
            hVal[0] = 0;
            // Clearing the request word makes a later MewIsToolOperationStartOnly report 1 instead
            // of 0.
            ret = MewCommMemWriteOnly(TOOLOP_REQ_ADDRESS, 1, hVal);
            if (ret == 1)
            {
                return 1;
            }


            // 0 means neither write returned 1.
            return 0;
        }

        /// <summary>
        /// ツールオペレーション開始
        /// </summary>
        /// <returns></returns>
        public static int MewToolOperationStart_NoDoWork()
        {
            // Return codes: 0 means started. 1 means MEWCOM could not be opened, communication
            // failed or an exception occurred. 3 means a session was already ON and the user
            // declined, or an axis is BUSY.
            int numRtn = 1;
            int numHandshakeReadData = 1;

            try
            {


                // MEWCOMのオープン/クローズ結果をbool値で返却する。
                if (!MewComStart(false))
                {
                    // MEWCOMが設定できなかった場合はワーニング終了。（設定されていないのか別ソフトにより使用されているのかの判断はできない。）
                    numRtn = 1;
                    // Nothing has been written to the unit at this point.
                    return numRtn;
                }

                // The status bar shows online as soon as MEWCOM opens, before the unit's state is
                // checked.
                App.Doc.StatusBarInfo.OnlineStatus = CommonConst.TSTATUSBAR_INFO.STS_ONNLINE_NAME;
                App.Doc.StatusBarInfo.ConnectStatus = true;

                // 0 means a session is already ON, 1 means it is not, and 9 means the read failed;
                // the switch below handles each.
                numHandshakeReadData = MewIsToolOperationStartOnly();

                #region ツルオペサーバ状態確認

                switch (numHandshakeReadData)
                {
                    // Request word already ON: Yes forces it off through
                    // MewIsToolOperationForceRestartOnly and then continues to start a new
                    // session. No closes MEWCOM and returns 3, or 1 if closing fails.
                    case 0:
                        // トルオペ向けがO.Nステータスの時。

                        if (MessageBox.Show(Properties.Resources.DM4004_04_00010 + "\n" + Properties.Resources.DM0000_02_00010, "Control Motion Integrator", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            // Its return value is not examined; the start sequence below runs next
                            // either way.
                            MewIsToolOperationForceRestartOnly();
                        }
                        else
                        {
                            if (MewComClose())
                            {
                                // ツールオペレーション中
                                numRtn = 3;
                            }
                            else
                            {
                                // MEWCOM切断失敗
                                numRtn = 1;

                            }
                            return numRtn;

                        }
                        break;
                    // Request word not ON: a failed BUSY scan returns 1, and any counted BUSY axis
                    // returns 3. The virtual-axis exception in MewIsBusyAllAxisOnly applies.
                    case 1:


                        bool ifBusy = false;

                        if (MewIsBusyAllAxisOnly(ref ifBusy) != 0)
                        {
                            // BUSY情報読込み失敗
                            MessageBox.Show(Properties.Resources.DM4004_04_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                            numRtn = 1;
                            return numRtn;
                        }
                        else
                        {                            
                            // Only when no axis counts as BUSY does control fall through to the
                            // writes below.
                            if(ifBusy){

                                //BUSYがONしていたら画面起動しない。
                                MessageBox.Show(Properties.Resources.DM4004_03_00010, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);

                                // ツールオペレーション中
                                numRtn = 3;
                                return numRtn;
                            }
                        }
                        break;
                    // Code 9, from a failed read, is the only other value
                    // MewIsToolOperationStartOnly returns.
                    default:
                        // 通信エラー
                        MessageBox.Show(Properties.Resources.DM4004_04_00020, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                        numRtn = 1;
                        return numRtn;
                }


                #endregion



                // The three writes below run in a fixed order: monitor time, request ON, then the
                // handshake interrupt. Each returns 1 only when the write result is exactly 1.
                short[] hVal = new short[1];


                #region モーションタイムアウト時間設定

                // モーションタイムアウト時間設定
                hVal[0] = short.Parse(Convert.ToString(App.Doc.McCommon.TooloperationMonitorTime, 16), System.Globalization.NumberStyles.HexNumber);
                numHandshakeReadData = MewCommMemWriteOnly(TOOLOP_TIMEOUT_ADDRESS, 1, hVal);
                if (numHandshakeReadData == 1)
                {
                    numRtn = 1;
                    return numRtn;
                }

                #endregion

                #region トルオペON

                //ハンドシェイク起動向け ON
                hVal[0] = short.Parse(Convert.ToString(TOOLOP_ONN_DATA, 16), System.Globalization.NumberStyles.HexNumber);
                // After this write, MewIsToolOperationStartOnly reads 0 for this unit.
                numHandshakeReadData = MewCommMemWriteOnly(TOOLOP_REQ_ADDRESS, 1, hVal);
                if (numHandshakeReadData == 1)
                {
                    numRtn = 1;
                    return numRtn;
                }

                #endregion

                #region 割込要求

                // 割込要求
                hVal[0] = short.Parse(Convert.ToString(HANDSHAKE_TO_UNIT, 16), System.Globalization.NumberStyles.HexNumber);
                // HANDSHAKE_TO_UNIT goes to HANDSHAKE_ADDRESS. MewToolOperationClose_NoDoWork
                // later writes 0 there first when closing.
                numHandshakeReadData = MewCommMemWriteOnly(HANDSHAKE_ADDRESS, 1, hVal);
                if (numHandshakeReadData == 1)
                {
                    numRtn = 1;
                    return numRtn;
                }

                #endregion

                // Set only after all three writes succeed; MewToolOperationClose_NoDoWork does
                // nothing without it.
                m_isRunningToolOperation = true;


                // 正常終了。
                numRtn = 0;


            }
            catch (Exception ex)
            {
                // The exception is traced and turned into 1; m_isRunningToolOperation stays as it
                // was.
                TRACE(ex);

                numRtn = 1;
            }


            // The caller distinguishes 0, 1 and 3 from this value.
            return numRtn;
        }

        /// <summary>
        /// ツールオペレーション終了
        /// </summary>
        /// <returns>bool</returns>
        public static bool MewToolOperationClose_NoDoWork()
        {

            short[] hVal = new short[1];
            bool isClosed = false;


            #region 対象枠がオンラインでない場合、通信処理は行われない。

            // Offline means there is nothing to release, so true is returned, which also lets
            // repeated close calls succeed. Online with no running session returns false without
            // writing.
            if (!m_isMewCommOnline)
            {
                // MEWCOM閉塞OKフラグ。既に開放されている場合はtrueを設定する。

                // 複数箇所でMewComStop()が実行された場合を回避する。
                isClosed = true;
                // The finally below is not reached from here, so m_isRunningToolOperation is not
                // touched.
                return isClosed;
            }
            else
            {
                // ツールオペレーション未起動の場合は何もしない。
                if (!m_isRunningToolOperation)
                {
                    // Returns false, with no writes made and the flag left unchanged.
                    return isClosed;
                }

            }

            #endregion



            try
            {

                #region ハンドシェイクOFF

                // The handshake word is cleared first, then the request word. A failed write
                // returns false, and the finally still clears m_isRunningToolOperation.
                hVal[0] = 0;
                if (MewCommMemWriteOnly(HANDSHAKE_ADDRESS, 1, hVal) != 0)
                {
                    return isClosed;
                }

                #endregion



                #region トルオペOFF
                // The online state is checked again between the two writes; going offline here
                // returns false.
                if (!IsMewCommOnline)
                {
                    return isClosed;
                }


                hVal[0] = 0;
                if (MewCommMemWriteOnly(TOOLOP_REQ_ADDRESS, 1, hVal) != 0)
                {
                    return isClosed;
                }
                
                #endregion



                // 正常終了。
                isClosed = true;
                // true only after both words were written as 0.
                return isClosed;



            }
            catch (Exception ex)
            {
                TRACE(ex);

                return isClosed;
            }

            finally 
            {
                // Runs on every exit from the try, success or not, so a later call finds no
                // running session and returns false at once.
                m_isRunningToolOperation = false;
            }
        }





        /// <summary>
        /// ツールオペレーション起動パラメータ登録
        /// </summary>
        /// <param name="p_tgtAxisNo"></param>
        /// <param name="p_Request"></param>
        /// <returns></returns>
        public static int MewRequestToolOperation(int p_tgtAxisNo, ToolOperationRequest p_Request)
        {
            // Reads the axis's current request word itself before changing bits; beforeRequest is
            // ignored because p_checkBeforeRequest is true.
            ushort beforeRequest = 0;
            return MewRequestToolOperation(p_tgtAxisNo, p_Request, beforeRequest, true);
        }

        /// <summary>
        /// ツールオペレーション起動パラメータ登録
        /// </summary>
        /// <param name="p_tgtAxisNo"></param>
        /// <param name="p_Request"></param>
        /// <param name="p_beforeRequest"></param>
        /// <param name="p_checkBeforeRequest"></param>
        /// <returns></returns>
        public static int MewRequestToolOperation(int p_tgtAxisNo, ToolOperationRequest p_Request, ushort p_beforeRequest,  bool p_checkBeforeRequest = false)
        {

            // Main axes 1..MAINBASE_AXIS_COUNT map to zero-based words, and numbers 101..200 use
            // the virtual formula. Anything else returns -1 before any communication.
            int offsetTargetAxisNo = 0;

            if (p_tgtAxisNo > 0 & p_tgtAxisNo <= CommonConst.MAINBASE_AXIS_COUNT) 
            {
                offsetTargetAxisNo = p_tgtAxisNo - 1;
            }
            else if (p_tgtAxisNo > 100 & p_tgtAxisNo <= 200)
            {
                // Example: axis VIRTUALAXIS_NO_START + 1 gives word MAINBASE_AXIS_COUNT, right
                // after the last main axis.
                offsetTargetAxisNo = (p_tgtAxisNo - CommonConst.VIRTUALAXIS_NO_START) + CommonConst.MAINBASE_AXIS_COUNT - 1;
            }
            else
            {
                return -1;
            }

            // Word 1032 + offset is the axis's request word, which is read and written here and
            // monitored by MewToolOperationPreCheck.
            int numReadRequestAddress = 1032;
            int numRtn = 0;

            short[] inputData = new short[1];


            short hRequestedFlag = 0;
            // Either the word is read now, with a failed read returning -1, or the caller's copy
            // is used as is. That copy is typically p_beforeToolOperationRequestFlag from a
            // pre-check.
            if(p_checkBeforeRequest)
            {
                short[] beforeToolOperationRequest = new short[1];
                numRtn = MewCommMemReadOnly(numReadRequestAddress + offsetTargetAxisNo, 1, out beforeToolOperationRequest);
                if (numRtn != 0)
                {
                    return -1;
                }
                hRequestedFlag = beforeToolOperationRequest[0];
            }
            else
            {
                // The ushort value is reinterpreted as the same 16-bit pattern in a short.
                hRequestedFlag = (short)p_beforeRequest;
            }


            #region データ加工

            // Each request sets or clears bits on top of the previous word, so bits for other
            // functions survive. Example: a word with b0 and b2 set becomes b0 and b1 set for
            // JogPlusOn, since b2 and b7 are cleared. A request not listed leaves inputData at 0,
            // which is then written.
            switch (p_Request)
            {
                case ToolOperationRequest.ServoOn:
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b0));                         //b0：サーボ ON/OFF
                    break;
                case ToolOperationRequest.ServoOff:
                    // Clears only b0 and keeps every other bit of the previous word.
                    inputData[0] = (short)(hRequestedFlag & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b0));
                    break;
                // Jog sets one direction bit, clears the opposite one and clears the inching bit
                // b7.
                case ToolOperationRequest.JogPlusOn:

                    // b1：Jog +
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b1));

                    // b2：JOG -
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b2));

                    // b7：インチング指令
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b7));
                    break;
                case ToolOperationRequest.JogMinusOn:


                    // b2：JOG -
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b2));
                    // b1：Jog +
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b1));


                    // b7：インチング指令
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b7));
                    break;
                // Inching is the direction bit plus b7, with the stop bit b8 cleared, as the step
                // comments note.
                case ToolOperationRequest.InchingPlusOn:

                    // b1：Jog +
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b1));
                    // b2：JOG -
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b2));

                    // b7：インチング指令
                    inputData[0] = (short)(inputData[0] | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b7));

                    // b8：動作停止解除
                    inputData[0] = (short)(inputData[0] & ~(short)Math.Pow(2, (int)CommonConst.BydData_bit.b8));
                    break;
                case ToolOperationRequest.InchingMinusOn:

                    // b2：JOG -
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b2));
                    // b1：Jog +
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b1));


                    // b7：インチング指令
                    inputData[0] = (short)(inputData[0] | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b7));
                    // b8：動作停止解除
                    inputData[0] = (short)(inputData[0] & ~(short)Math.Pow(2, (int)CommonConst.BydData_bit.b8));
                    break;
                // All four Off requests do the same thing: clear b1, b2 and b7, whichever
                // direction was active.
                case ToolOperationRequest.JogPlusOff:
                case ToolOperationRequest.JogMinusOff:
                case ToolOperationRequest.InchingPlusOff:
                case ToolOperationRequest.InchingMinusOff:

                    // b1：Jog +
                    inputData[0] = (short)(hRequestedFlag & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b1));
                    // b2：JOG -
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b2));
                    // b7：インチング指令
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b7));
                    break;
                // Origin return and positioning set their start bit and clear b8. The matching
                // Clear requests below drop only the start bit.
                case ToolOperationRequest.OriginReturn:

                    // 自動原点復帰
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b3));

                    // b8：動作停止解除
                    inputData[0] = (short)(inputData[0] & ~(short)Math.Pow(2, (int)CommonConst.BydData_bit.b8));
                    break;
                case ToolOperationRequest.PositioningStart:

                    // b4：自動位置決め動作開始
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b4));

                    // b8：動作停止解除
                    inputData[0] = (short)(inputData[0] & ~(short)Math.Pow(2, (int)CommonConst.BydData_bit.b8));
                    break;
                // Stop requests set b8; the specialised forms also clear the bit of the motion
                // being stopped.
                case ToolOperationRequest.DecelerationStop:

                    // b8：動作停止（減速有）
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b8));
                    break;
                case ToolOperationRequest.DecelerationStopforOrigineReturn:

                    // b8：動作停止（減速有）
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b8));

                    // b3：自動原点復帰
                    inputData[0] = (short)(inputData[0] & ~(short)Math.Pow(2, (int)CommonConst.BydData_bit.b3));
                    break;
                case ToolOperationRequest.DecelerationStopforPositioningStart:

                    // b8：動作停止（減速有）
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b8));

                    // b4：自動位置決め動作開始
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b4));
                    
                    break;
                case ToolOperationRequest.DecelerationStopforInching:
                    // b8：動作停止（減速有）
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b8));

                    // b1：JOG + 
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b1));

                    // b2：JOG -
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b2));

                    // b7：インチング指令
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b7));
                    break;
                // Only b12 changes; all other bits are kept from the previous word.
                case ToolOperationRequest.ReleasedSynchronizationOn:

                    // b12：同期解除
                    inputData[0] = (short)(hRequestedFlag | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b12));

                    break;
                case ToolOperationRequest.ReleasedSynchronizationOff:
                    inputData[0] = (short)(hRequestedFlag & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b12));
                    break;

                    
                case ToolOperationRequest.ClearOriginReturn:
                    // These Clear forms drop a single bit and leave b8 and the rest alone.
                    inputData[0] = (short)(hRequestedFlag & ~(short)Math.Pow(2, (int)CommonConst.BydData_bit.b3));
                    break;
                case ToolOperationRequest.ClearPositioningStart:
                    inputData[0] = (short)(hRequestedFlag & ~(short)Math.Pow(2, (int)CommonConst.BydData_bit.b4));
                    break;
                case ToolOperationRequest.ClearDecelerationStop:
                    inputData[0] = (short)(hRequestedFlag & ~(short)Math.Pow(2, (int)CommonConst.BydData_bit.b8));
                    break;
                case ToolOperationRequest.ClearInching:
                    // b1：JOG + 
                    inputData[0] = (short)(hRequestedFlag & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b1));

                    // b2：JOG -
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b2));

                    // b7：インチング指令
                    inputData[0] = (short)(inputData[0] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b7));
                    break;
                // Clear writes 0 and FullOn writes every bit set, since "ffff" parsed as a short
                // is -1; both ignore the previous word.
                case ToolOperationRequest.Clear:
                    inputData[0] = 0x00;
                    break;
                case ToolOperationRequest.FullOn:
                    inputData[0] = (short)(short.Parse(Convert.ToString(0xFFFF, 16), System.Globalization.NumberStyles.HexNumber));
                    break;

            }

            #endregion

            // The write result is kept in numRtn. It is returned directly when no busy wait
            // follows, or once BUSY is seen.
            numRtn = MewCommMemWriteOnly(numReadRequestAddress + offsetTargetAxisNo, 1, inputData);

            // For these four requests the axis is polled until it reports BUSY.
            if (p_Request == ToolOperationRequest.OriginReturn ||
                (p_Request == ToolOperationRequest.PositioningStart) ||
                (p_Request == ToolOperationRequest.JogMinusOn) ||
                (p_Request == ToolOperationRequest.JogPlusOn) 
                ){

                int numIsBusyRetVal = -1;
                bool bolIsBusy = false;

                var sw = DateTime.Now;

                // The first poll comes 50 ms after the write, and later ones 300 ms apart. With
                // fast exchanges the checks fall near 50, 350, 650, 950 and 1250 ms, and the last
                // one is past the 1 s limit.
                System.Threading.Thread.Sleep(50);
                while (true)
                {
                    // MewIsBusyAxisOnly accepts only 1..64 and 101..132, so for other axis numbers
                    // this returns -1 at once.
                    numIsBusyRetVal = MewIsBusyAxisOnly(p_tgtAxisNo, ref bolIsBusy);

                    if (numIsBusyRetVal != 0)
                    {
                        return -1;
                    }
                    else
                    {
                        if (bolIsBusy)
                        {

                            // BUSY seen, so the request is treated as taken up and numRtn is
                            // returned.
                            break;
                        }
                    }

                    // No BUSY within about one second. Origin return and positioning send their
                    // Clear request through the one-argument overload, which rereads the word. Jog
                    // requests send nothing and keep the last result, 0. The method then returns
                    // -9 for the timeout, or -1 if the clear failed.
                    if (DateTime.Compare(sw.AddSeconds(1), DateTime.Now) < 0)
                    {
                        switch (p_Request)
                        {
                            case ToolOperationRequest.OriginReturn:

                                // 自動原点復帰
                                numIsBusyRetVal = MewRequestToolOperation(p_tgtAxisNo, ToolOperationRequest.ClearOriginReturn);
                                break;
                            case ToolOperationRequest.PositioningStart:

                                // 自動位置決め
                                numIsBusyRetVal = MewRequestToolOperation(p_tgtAxisNo, ToolOperationRequest.ClearPositioningStart);
                                break;
                        }

                        if (numIsBusyRetVal != 0)
                        {
                            return -1;
                        }


                        // -9 is distinct from -1, letting callers tell a timeout apart from a
                        // communication failure.
                        return -9;
                    }
                    // The wait between polls; the 1 s limit is measured from sw, taken before the
                    // first 50 ms sleep.
                    System.Threading.Thread.Sleep(300);
                }
            }
            return numRtn;
        }



        /// <summary>
        /// 軸指定 + サーボ切替ツールオペレーション起動パラメータ登録
        /// </summary>
        /// <param name="p_tgtAxisNoList"></param>
        /// <param name="p_IsServoOn"></param>
        /// <returns></returns>
        public static int MewRequestToolOperationAnyAxesServoSwitch(List<TTOOLOPERATIONPRECHECK> p_tgtAxisNoList, bool p_IsServoOn)
        {
            // Sets or clears b0 in the request words of several axes with one read and one write
            // of 64 words from 1032. Only items that are physical, connected, not BUSY and
            // servo-ready are changed. If none qualify, nothing is sent and 0 is returned.
            int numRtn = 0;


            // 軸制限チェック・BUSYチェック
            short[] beforeToolOperationRequest;
            short[] afterToolOperationRequest = new short[64];

            bool isAxesExecService = false;
            foreach (var targetAxisData in p_tgtAxisNoList)
            {
                // Stops at the first item that qualifies; this loop only decides whether a read
                // and a write are needed at all.
                if (!targetAxisData.isVirtualAxis && !targetAxisData.isNotConnect && !targetAxisData.isBusy && targetAxisData.isServoReady)
                {
                    isAxesExecService = true;
                    break;
                }
            }
            if (! isAxesExecService)
            {
                return 0;
            }


            // ツールオペレーション起動レジストリ取得
            numRtn = MewCommMemReadOnly(1032, 64, out beforeToolOperationRequest);
            // A failed read returns -1 with nothing written.
            if (numRtn != 0)
            {
                return -1;
            }

            // Both names now refer to the read array, so edits land in it directly. Each changed
            // word is computed from its own earlier value, so the shared array gives the same
            // result.
            afterToolOperationRequest = beforeToolOperationRequest;



            foreach (var targetAxisData in p_tgtAxisNoList)
            {

                // Uses innerAxisNo from the pre-check items, so the list is expected to come from
                // MewToolOperationPreCheckServoSwitchAnyAxes.
                if (!targetAxisData.isVirtualAxis && !targetAxisData.isNotConnect && !targetAxisData.isBusy && targetAxisData.isServoReady)
                {


                    // ツールオペレーション起動データ作成
                    if (p_IsServoOn)
                    {
                        // サーボON
                        afterToolOperationRequest[targetAxisData.innerAxisNo] = (short)(beforeToolOperationRequest[targetAxisData.innerAxisNo] | (short)Math.Pow(2, (int)CommonConst.BydData_bit.b0));   
                    }
                    else
                    {
                        // サーボOFF
                        afterToolOperationRequest[targetAxisData.innerAxisNo] = (short)(beforeToolOperationRequest[targetAxisData.innerAxisNo] & ~(ushort)Math.Pow(2, (int)CommonConst.BydData_bit.b0));
                    }

                }
            }


            // ツールオペレーション起動
            numRtn = MewCommMemWriteOnly(1032, 64, afterToolOperationRequest);
            // All 64 words are written back, so words of other axes are rewritten with the values
            // just read.
            if (numRtn != 0)
            {
                return -1;
            }


            return numRtn;
        }


        /// <summary>
        /// ツールオペレーション起動クリア
        /// </summary>
        /// <returns></returns>
        public static int MewRequestToolOperationClear()
        {
            // Writes zero to every axis's request word, main and virtual, in one write starting at
            // 1032.
            int numReadWriteLastRequestAddress = 1032;
            int numWkVal = CommonConst.MAINBASE_AXIS_COUNT + CommonConst.VIRTUAL_AXIS_COUNT;
            short[] numInputData = new short[numWkVal];
            // The write result is returned unchanged.
            return MewCommMemWriteOnly(numReadWriteLastRequestAddress, numWkVal, numInputData);
        }


        /// <summary>
        /// ツールオペレーション現在指令値更新指令発行
        /// </summary>
        /// <param name="p_numTargetAxis"></param>
        /// <returns>
        /// 0：正常終了
        /// 1：MEWCOM通信異常
        /// </returns>
        /// <remarks></remarks>
        public static int MewRequestUpdateCurrentValue(int p_numTargetAxis)
        {

            #region 指令値更新指令

            // Sets the target axis's bit in the update-request bit area at 1424, one bit per axis,
            // keeping the other axes' bits as read. Returns 1 only when the read or the write
            // result is exactly 1.
            short[] beforeRequestFlag;
            int numReadRequestAddress = 1424;
            int numReadRequestDataSize = CommonConst.MAINBASE_AXIS_COUNT + CommonConst.VIRTUAL_AXIS_COUNT;

            // リクエストフラグエリア
            if (MewCommMemReadOnly(numReadRequestAddress, (numReadRequestDataSize / CommonConst.TBITSIZE.WORD), out beforeRequestFlag) == 1)
            {
                //エラー
                return 1;
            }


            int innerTgtAxisNo = 0;

            // Anything up to 64 is treated as a main axis and anything above as virtual; no range
            // check is made.
            if (p_numTargetAxis <= 64)
            {
                innerTgtAxisNo = p_numTargetAxis - 1;
            }
            else
            {
                // Same offset rule as elsewhere: the first virtual axis, VIRTUALAXIS_NO_START + 1,
                // lands at MAINBASE_AXIS_COUNT.
                innerTgtAxisNo = p_numTargetAxis - 1 - CommonConst.VIRTUALAXIS_NO_START + CommonConst.MAINBASE_AXIS_COUNT;
            }


            // 対象軸の上位ビットを特定。
            int numHighBit = innerTgtAxisNo / CommonConst.TBITSIZE.WORD;


            // Example, if TBITSIZE.WORD is 16: axis 20 has offset 19, word 19 / 16 = 1 and bit 19
            // - 16 = 3, so word 1 is ORed with 8.
            beforeRequestFlag[numHighBit] = (short)(beforeRequestFlag[numHighBit] | (short)Math.Pow(2, (innerTgtAxisNo - (numHighBit * CommonConst.TBITSIZE.WORD))));




            // リクエストフラグエリア書込み
            if (MewCommMemWriteOnly(1424, (numReadRequestDataSize / CommonConst.TBITSIZE.WORD), beforeRequestFlag) == 1)
            {
                //エラー
                return 1;
            }


            #endregion


            // 0 once the read-modify-write completed without a result of 1.
            return 0;
        }

        /// <summary>
        /// エラークリア実処理
        /// </summary>
        /// <param name="p_numTargetAxis"></param>
        /// <returns></returns>
        public static int MewErrorClearOnly(int p_numTargetAxis)
        {
            // One bit per axis over (MAINBASE_AXIS_COUNT + VIRTUAL_AXIS_COUNT) / WORD words,
            // written to the error-clear area at 2710.
            short[] request = new short[(CommonConst.MAINBASE_AXIS_COUNT + CommonConst.VIRTUAL_AXIS_COUNT) / CommonConst.TBITSIZE.WORD];
            int numHighBit     = 0;

            int innerTgtAxisNo = 0;
            // Axis 0 sets every bit, so one write clears errors on all axes.
            if (p_numTargetAxis == 0)
            {

                for (int i = 0; i < request.Count(); i++)
                {
                    ushort setval = 0xFFFF;
                    request[i] = (short)(setval);
                }
            }
            else
            {

                if (p_numTargetAxis <= CommonConst.MAINBASE_AXIS_COUNT)
                {
                    innerTgtAxisNo = p_numTargetAxis - 1;
                }
                else
                {
                    // Numbers above MAINBASE_AXIS_COUNT use the virtual offset formula, with no
                    // upper bound checked.
                    innerTgtAxisNo = p_numTargetAxis - 1 - CommonConst.VIRTUALAXIS_NO_START + CommonConst.MAINBASE_AXIS_COUNT;
                }

                // 対象軸の上位ビットを特定。
                numHighBit = innerTgtAxisNo / CommonConst.TBITSIZE.WORD;
                // Only the target bit is set. All other words and bits are written as 0 rather
                // than merged with what the unit holds.
                request[numHighBit] = (short)(Math.Pow(2, (innerTgtAxisNo - (numHighBit * CommonConst.TBITSIZE.WORD))));
            }







            // エラークリアエリア書込み
            if (MewCommMemWriteOnly(2710, ((CommonConst.MAINBASE_AXIS_COUNT + CommonConst.VIRTUAL_AXIS_COUNT) / CommonConst.TBITSIZE.WORD), request) == 1)
            {

                // Only a write result of exactly 1 is reported as failure.
                return 1;
            }





            return 0;
        }

        /// <summary>
        /// エラークリア
        /// </summary>
        /// <param name="p_numTargetAxis"></param>
        /// <returns></returns>
        public static int MewErrorClear(int p_numTargetAxis)
        {
            // Opens MEWCOM and then clears errors. Returns 1 when MEWCOM cannot be opened or an
            // exception is traced; otherwise it returns MewErrorClearOnly's result.
            int numRtn = 1;
            int numHandshakeReadData = 1;

            try
            {

                if (!MewComStart(false))
                {
                    numHandshakeReadData = 1;
                }
                else
                {
                    numHandshakeReadData = 0;
                }

                if (numHandshakeReadData == 0)
                {
                    // Reached only after MEWCOM opened, so the error-clear write has a connection
                    // to use.
                    numHandshakeReadData = MewErrorClearOnly(p_numTargetAxis);
                }
                numRtn = numHandshakeReadData;


            }
            catch (Exception ex)
            {
                TRACE(ex);
            }


            return numRtn;
        }

        #endregion

    } // class MewtocolManager
} // namespace CMIntegrator.Common
