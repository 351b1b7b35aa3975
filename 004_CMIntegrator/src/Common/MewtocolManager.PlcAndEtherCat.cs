/*
 * Drives a controller unit over MEWTOCOL through the shared static state of MewtocolManager. It
 * clears warning bits, probes the tool-communication and tool-operation flags, uploads and
 * downloads unit memory by address tables, reads a 32-bit write counter, switches and polls the
 * PLC operating mode, and moves files through tool-operation requests. Most methods first start
 * the link with MewComStart or the two memory-map setup calls, then use
 * MewCommMemReadOnly/MewCommMemWriteOnly or a batched monitor read, and turn failures into NG, 1
 * or negative codes. The EtherCAT diagnosis methods share m_isInOperationEcDiagMode: Start sets it
 * after its writes, HandShakeCheck acts only while it is set, and Close clears it. The file
 * methods override m_isGetFileForUnit_DEBUG for their duration and restore it in finally.
 */
using CMIntegrator.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows;

namespace CMIntegrator.Common
{
    /// <summary>
    ///  MEWTOCOLマネージャ
    /// </summary>
    public partial class MewtocolManager
    {
        #region 機能定義

        /// <summary>
        /// CMI警報クリアのみでの処理を行います。
        /// </summary>
        /// <param name="p_numTargetAxis">クリア対象軸</param>
        /// <returns>処理結果</returns>
        public static int MewWarningClearOnly(int p_numTargetAxis)
        {
            // The buffer covers 96 bits as whole words. Each set bit selects one axis to clear,
            // and the whole buffer goes out in one write at address 5910.
            short[] shtData = new Int16[96 / CommonConst.TBITSIZE.WORD];
            int nTgtElementsSt = 0;
            int nTgtDo = 0;
            // Axis 0 means every axis, so every word gets all bits set. Any other value sets
            // exactly one bit and leaves the rest of the buffer zero.
            if( p_numTargetAxis == 0 ){
                for (int i = 0; i < shtData.Count(); i++)
                {
                    //警報クリア対象：全軸になった場合はオール0xFFFFを立てる
                    UInt16 val = 0xFFFF;
                    shtData[i] = (short)val;
                }
            }
            else
            {
                // Axis numbers 1 to 64 map straight to bit index number-1. Larger numbers are
                // shifted down so that axis 101 lands on bit 64, the first bit after the lower 64
                // (101 - 1 - 100 + 64 = 64).
                if ((p_numTargetAxis - 1) <= 0x3F)
                {
                    nTgtDo = (p_numTargetAxis - 1);
                }
                else
                {
                    nTgtDo = ((p_numTargetAxis - 1) - 100 + 64);
                }
                // The bit index is split into a word index and a bit position within that word.
                // With 16-bit words, bit 64 gives word 4 with value 1, and bit 5 gives word 0 with
                // value 2^5 = 32.
                nTgtElementsSt = nTgtDo / CommonConst.TBITSIZE.WORD;
                shtData[nTgtElementsSt] = (Int16)Math.Pow(2, ((nTgtDo - (nTgtElementsSt * CommonConst.TBITSIZE.WORD))));
            }
            // A write result of 1 is passed back as failure, and any other result ends in
            // CommonConst.OK. No link is opened here, so the caller must have started
            // communication first, as MewWarningClear does.
            if (MewCommMemWriteOnly(5910, 96 / CommonConst.TBITSIZE.WORD, shtData) == 1)
            {
                return 1;
            }
            return CommonConst.OK;
        }

        /// <summary>
        /// Mewtocol通信機能を使用して、CMI警報のリセットを行います。
        /// </summary>
        /// <param name="p_numTargetAxis">クリア対象軸</param>
        /// <returns>処理結果</returns>
        public static int MewWarningClear(int p_numTargetAxis)
        {
            // Both start at 1, so an exception, which is only traced, makes the method report 1.
            int iRes = 1;
            int iProcRes = 1;

            try
            {

                // MewComStart(false) must succeed before the clear is attempted. When it fails, no
                // write is sent and 1 is returned.
                if (!MewComStart(false))
                {
                    iProcRes = 1;
                }
                else
                {
                    iProcRes = CommonConst.OK;
                }

                if (iProcRes == CommonConst.OK)
                {
                    // The outcome of the single write in MewWarningClearOnly becomes this method's
                    // result unchanged.
                    iProcRes = MewWarningClearOnly(p_numTargetAxis);
                }

                iRes = iProcRes;

            }
            catch(Exception p_e)
            {
                TRACE(p_e);
            }

            return iRes;
        }

        /// <summary>
        /// ツール通信で与えられたツール状態を確認する
        /// </summary>
        /// <returns>取得成功orError[-2なら他ソフトが採用,0がツールコミ無し，1ならあり]</returns>
        public static int MewIsCommunicatingToolComm()
        {
            // -1 stands for a failed read or an exception; only a successful read replaces it.
            int ret = -1;

            try
            {
                int tgtAdd = CMI_TOOLCOMM_COMMUNICATING_FLAG_ADDRESS;
                int tgtElm = 1;
                short[] toolStatus = new short[tgtElm];

                // Reads one word at CMI_TOOLCOMM_COMMUNICATING_FLAG_ADDRESS. Success is tested
                // against the literal 0 here, so the mapping below runs only when the read call
                // returns 0.
                if (MewCommMemReadOnly(tgtAdd, tgtElm, out toolStatus) == 0)
                {
                    //パラメータ退避,ツール最中フラグ(感知できなかったら(-1)変えていない)
                    switch (toolStatus[0])
                    {
                        // The word is matched as an exact pattern, not bit by bit: 0 gives 0,
                        // 0x5555 gives 1, and any other value, including ones with only some of
                        // those bits set, gives -2.
                        case 0:
                            ret = 0; break;

                        case 0x5555:
                            ret = 1; break;

                        default:
                            ret = -2; break;
                    }
                }
                else
                {
                    ret = -1;
                }
            }
            catch
            {
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// ツール操作作動中かどうか判定する
        /// </summary>
        /// <returns>取得成功orError[-1取得失敗]</returns>
        public static int MewIsRunningToolOperation() {
            int ret = -1;

            // 1:ツール操作中
            // 0:ツール操作中ではない
            // エラーのときは-1
            try {
                // One word at address 1152 is read, and only its bit 4, as tested by
                // CommonFunc.checkBitFlag, decides between 1 and 0.
                int tgtAdd = 1152;
                int tgtElm = 1;
                short[] toolStatus = new short[tgtElm];

                // A read result other than CommonConst.OK maps to -1, the same value an exception
                // produces, so callers cannot tell the two apart.
                if (MewCommMemReadOnly(tgtAdd, tgtElm, out toolStatus) == CommonConst.OK) {
                    if (CommonFunc.checkBitFlag(toolStatus, 4)) {
                        ret = 1;
                    } else {
                        ret = 0;
                    }
                } else {
                    ret = -1;
                }
            } catch {
                ret = -1;
            }

            return ret;
        }

        /// <summary>
        /// ユニットからのアップロード
        /// </summary>
        /// <param name="p_ReadCnt">読み出しデータ数</param>
        /// <param name="p_Read">読み出しデータ</param>
        /// <returns>処理結果</returns>
        public static int MewCommUnitUpload(out int p_ReadCnt, out short[] p_Read)
        {
            // iRes keeps 1 if an exception is thrown, because it is only reassigned after the loop
            // ends.
            int iRes = 1;                                       // 内部戻り値
            int iProcRes = CommonConst.NG;                      // 内部処理の戻り値
            int iRetry = 1;
            int iAddress = 0;
            int iTotalCnt = 0;
            short[] shtRead;
            List<short> listReadData = new List<short>();
            p_ReadCnt = 0;
            // Outputs start empty, so every failure path leaves a zero count and an empty array.
            p_Read = new short[0];

            try
            {
                //MewComStart
                if (!MewComStart(false))
                {
                    iProcRes = CommonConst.NG;
                }
                else
                {
                    iProcRes = CommonConst.OK;
                }

                //Mewtocolコマンド送受信
                if (iProcRes == CommonConst.OK)
                {
                    // Rows of UNIT_UPLOAD_ADDRESS hold [address, size, repeat count, address
                    // step]. Only rows with a repeat count of 0 are read here; other rows pass
                    // without a read.
                    iRetry = CommonConst.NG;
                    // Unitのアドレス全て繰り返す
                    for (int j_UnitUpLoad = 0; j_UnitUpLoad < MewtocolManager.UNIT_UPLOAD_ADDRESS.GetLength(0); j_UnitUpLoad++)
                    {
                        iRetry = CommonConst.NG;
                        shtRead = null;

                        iAddress = UNIT_UPLOAD_ADDRESS[j_UnitUpLoad, 0];
                        int iSize = UNIT_UPLOAD_ADDRESS[j_UnitUpLoad, 1];
                        int iLoop = UNIT_UPLOAD_ADDRESS[j_UnitUpLoad, 2];
                        int iAddAddress = UNIT_UPLOAD_ADDRESS[j_UnitUpLoad, 3];

                        if (iLoop == 0x0000)
                        {
                            //最大32ワード単位でアップロード
                            iRetry = MewCommMemReadOnly(iAddress, iSize, out shtRead);
                            if (iRetry == CommonConst.OK)
                            {
                                iTotalCnt += iSize;
                                listReadData.AddRange(shtRead);
                            }
                            else
                            {
                                p_ReadCnt = 0;
                                p_Read = new short[0];
                                // The first failed read stops the whole upload and clears the
                                // outputs, so a partial result is not returned.
                                break;
                            }
                        }
                    }
                    // iRetry is reset to NG at the start of every row, so the result reflects the
                    // last row handled. OK needs that row to be a repeat-0 row whose read
                    // succeeded, and an empty table gives NG.
                    iProcRes = iRetry;
                    if (iRetry == CommonConst.OK)
                    {
                        p_ReadCnt = iTotalCnt;
                        p_Read = listReadData.ToArray();
                    }
                }
                else
                {
                    iRes = iProcRes;
                }
                iRes = iProcRes;

            }
            catch (Exception e)
            {
                TRACE(e);
            }

            return iRes;
        }

        /// <summary>
        /// ユニットへのダウンロード
        /// </summary>
        /// <param name="p_WriteCnt">書き込みデータ数</param>
        /// <param name="p_Write">書き込みデータ</param>
        /// <returns>処理結果</returns>
        public static int MewCommUnitDownload(int p_WriteCnt, short[] p_Write)
        {
            // iRes stays 1 if an exception is thrown. For example, when p_Write holds fewer words
            // than the table rows consume, Array.Copy throws and only TRACE runs.
            int iRes    = 1;                                    // 内部戻り値
            int iProcRes = CommonConst.NG;                      // 内部処理の戻り値
            int j       = 0;
            int k       = 0;
            int iAddress        = 0;                              // 書込みアドレス
            int iFirstAddress   = 0;                         // 変更の起点となるアドレス
            int iSize           = 0;                                 // 書込みサイズ
            int iTotalCnt       = 0;                                 // トータルサイズ
            int iLoop           = 0;                                 // 繰り返し回数
            int iAddAddress     = 0;                                 // 繰り返し毎の加算アドレス
            int iMem;
            short[] shtWrite    = new short[0];
            short[] shtMove     = new short[0];

            try
            {
                //MewComStart
                if (!MewComStart(false))
                {
                    iProcRes = CommonConst.NG;
                }
                else
                {
                    iProcRes = CommonConst.OK;
                }

                //Mewtocolコマンド送受信
                if (iProcRes == CommonConst.OK)
                {
                    // iMem carries the latest write result out of the nested loops and becomes the
                    // return value; with an empty table it stays NG.
                    iMem = CommonConst.NG;
                    iTotalCnt = 0;
                    // Unitのアドレス全て繰り返す
                    for (int j_UnitDownLoad = 0; j_UnitDownLoad < MewtocolManager.UNIT_DOWNLOAD_ADDRESS.GetLength(0); j_UnitDownLoad++)
                    {
                        // Rows of UNIT_DOWNLOAD_ADDRESS are [address, size, repeat count, entries
                        // per repeat]. p_Write is consumed in order, each row taking its size in
                        // words starting at iTotalCnt.
                        iAddress    = UNIT_DOWNLOAD_ADDRESS[j_UnitDownLoad, 0];
                        iSize       = UNIT_DOWNLOAD_ADDRESS[j_UnitDownLoad, 1];
                        iLoop       = UNIT_DOWNLOAD_ADDRESS[j_UnitDownLoad, 2];
                        iAddAddress = UNIT_DOWNLOAD_ADDRESS[j_UnitDownLoad, 3];
                        shtWrite = new short[iSize];
                        //受け取っているデータから、工程分の書き込みデータを格納する
                        System.Array.Copy(p_Write, iTotalCnt, shtWrite, 0, iSize);
                        // A repeat count of 0 means the slice is written as one block at the row's
                        // address. iTotalCnt advances only after that write succeeds, and a failed
                        // write breaks out with that write's result.
                        if (iLoop == 0x0000)
                        {
                            //最大32ワード単位でダウンロード
                            WriteLogComm("MewCommUnitDownload(),Write to Unit1(Directly to MemoryMap),WriteAddress[" + CommonFunc.ConvHexStr(iAddress, 5, "0x") + "]," + CommonFunc.ConvNumAryToStr(shtWrite, 16, 4, "0x", 
                                                                                                ",", "Null") + ",...");

                            // The slice is logged before the write, and the same text is logged
                            // again if the write fails, so a failure shows up as two identical
                            // lines.
                            iMem = MewCommMemWriteOnly(iAddress, iSize, shtWrite);
                            if (iMem == CommonConst.OK)
                            {
                                iTotalCnt += iSize;
                            }
                            else
                            {
                                WriteLogComm("MewCommUnitDownload(),Write to Unit1(Directly to MemoryMap),WriteAddress[" + CommonFunc.ConvHexStr(iAddress, 5, "0x") + "]," + CommonFunc.ConvNumAryToStr(shtWrite, 16, 4, "0x",
                                                                                                    ",", "Null") + ",...");
                                iProcRes = iMem;
                                break;
                            }
                        }
                        else
                        {
                            //長周期診断関連は別途処理を行う。
                            iFirstAddress = iAddress;
                            // For repeated rows the whole slice is counted as consumed up front.
                            // It is then written piece by piece by the nested loops over repeats j
                            // and entries k.
                            iTotalCnt += iSize;
                            //ループ数分繰り返し
                            for (j = 0; j < iLoop; j++)
                            {
                                //ループ毎の定義処理のアドレスとサイズの定義数分繰り返し
                                for (k = 0; k < iAddAddress; k++)
                                {
                                    // For the block starting at 9104, each entry k of
                                    // CONTROL_MONITOR_AREA_DETAIL_DOWNLOAD_ADDRESS gives [offset,
                                    // size, stride]. Pass j writes size words at 9104 + offset +
                                    // stride*j, taken from the same offset in the slice. For
                                    // example, an entry [4, 2, 10] on pass 3 writes 2 words to
                                    // 9138 from slice offset 34.
                                    if (iFirstAddress == 9104)
                                    {
                                        //制御監視エリア詳細の場合
                                        //ツールから送られてくるデータが書き込み対象のデータとは限らないので、必要なデータを抜き出す処理が必要
                                        iAddress = iFirstAddress + MewtocolManager.CONTROL_MONITOR_AREA_DETAIL_DOWNLOAD_ADDRESS[k, 0] + (MewtocolManager.CONTROL_MONITOR_AREA_DETAIL_DOWNLOAD_ADDRESS[k, 2] * j);
                                        iSize = MewtocolManager.CONTROL_MONITOR_AREA_DETAIL_DOWNLOAD_ADDRESS[k, 1];
                                        shtMove = new short[iSize];
                                        //書き込むべきデータを格納する
                                        System.Array.Copy(shtWrite, MewtocolManager.CONTROL_MONITOR_AREA_DETAIL_DOWNLOAD_ADDRESS[k, 0] + (MewtocolManager.CONTROL_MONITOR_AREA_DETAIL_DOWNLOAD_ADDRESS[k, 2] * j), shtMove, 0, iSize);
                                    }
                                    WriteLogComm("MewCommUnitDownload(),Write to Unit2(Directly to MemoryMap),WriteAddress[" + CommonFunc.ConvHexStr(iAddress, 5, "0x") + "]," + CommonFunc.ConvNumAryToStr(shtMove, 0, 4, "0x", 
                                                                                                        ",", "Null"));
                                    // Any failed write breaks the inner loop. The two checks below
                                    // then break the repeat loop and the row loop in turn, so the
                                    // download stops at the first error.
                                    iMem = MewCommMemWriteOnly(iAddress, iSize, shtMove);
                                    if (iMem != CommonConst.OK)
                                    {
                                        //エラー
                                        break;
                                    }
                                }
                                if (iMem != CommonConst.OK)
                                {
                                    //エラー
                                    break;
                                }
                            }
                            if (iMem != CommonConst.OK)
                            {
                                //エラー
                                break;
                            }
                        }
                    }
                    iProcRes = iMem;
                }
                else
                {
                    iRes = iProcRes;
                }

                // The loop's final write result becomes the return value. The assignment in the
                // else branch above holds the same value, so both paths return iProcRes.
                iRes = iProcRes;

            }
            catch (Exception e)
            {
                TRACE(e);
            }

            return iRes;
        }

        /// <summary>
        /// システム警報2のFRomWrite回数を取得
        /// </summary>
        /// <param name="p_nFRomWriteCount">FRomWrite回数</param>
        /// <returns>成功:0/失敗:-1</returns>
        public static int MewGetFRomWriteCount(ref uint p_nFRomWriteCount)
        {
            int iRes = CommonConst.NG;
            try
            {
                // The count is zeroed before the read, so a failed read or an exception leaves 0
                // in the caller's variable.
                p_nFRomWriteCount = 0;
                //システム警報2の％MD320(0x280)の読み出し
                int p_MemAdd = 640;                 //%MD320
                int p_nCommAddCnt = 2;                   //2ワード分要求する
                short[] shtRead;
                // Two words starting at address 640 are requested together so they can be decoded
                // as one 32-bit value.
                int iRet = MewCommMemReadOnly(p_MemAdd, p_nCommAddCnt, out shtRead);
                // On success the two words are flattened to bytes by convWordArrayToByteArray and
                // decoded as a little-endian uint from byte offset 0. A failed read returns NG at
                // once, without going through the catch.
                if (iRet == CommonConst.OK)
                {
                    //小端形式なので、ビット値変換して格納する
                    ProjectFileDataClass.EndianConvToNum(ProjectFileDataClass.convWordArrayToByteArray(shtRead, true), ref p_nFRomWriteCount, ProjectFileDataClass.Endian.Little, 0);
                }
                else
                {
                    return CommonConst.NG;
                }
                iRes = CommonConst.OK;
            }
            catch (Exception)
            {
                iRes = CommonConst.NG;
            }
            return iRes;
        }

        /// <summary>
        /// ユニットアップ/ダウンロード時に要求されるPLC状態へ切替
        /// </summary>
        /// <param name="p_targetPlcMode">要求PLC状態</param>
        /// <returns>切替が正常に行われたかどうか</returns>
        public static bool ChangePLCModeForUpDownload(int p_targetPlcMode)
        {
            try
            {
                // plcMode starts at -1 and is compared only after GetPLCMode reports success.
                int plcMode = -1;
                //PLC動作モード状態の取得
                if (GetPLCMode(out plcMode))
                {
                    // When the PLC is already in the requested mode, no prompt is shown and
                    // nothing is sent.
                    if (p_targetPlcMode == plcMode)
                    {
                        //同様のモードなら特に処理を行わない
                        return true;
                    }
                    else
                    {
                        string message = string.Empty;

                        //PLC状態切替確認メッセージの作成
                        if (p_targetPlcMode == 0)
                        {
                            //ユニットダウンロードが編集モードで行われている場合、書き込みが正常に完了していない場合があるため運転モードに切り替えます。\nよろしいでしょうか。
                            message = Resources.DM1001_04_00200 + "\n" + Resources.DM1001_04_00210;
                        }
                        else
                        {
                            //ユニットアップロードが運転モードで行われている場合、正常にデータが取得できない場合があるため編集モードに切り替えます。\nよろしいでしょうか。
                            message = Resources.DM1001_04_00220 + "\n" + Resources.DM1001_04_00230;
                        }
                        //PLC状態切替を行うか確認するメッセージを表示する。
                        //MessageBoxを表示する。
                        if (MessageBox.Show(message, "Control Motion Integrator", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                        {
                            // Declining leaves the PLC mode untouched and returns false. Accepting
                            // hands over to ChangePLCMode, whose result becomes this method's
                            // result, including any warning dialog it shows.
                            return false;
                        }
                        //メッセージで状態切替をOKしていた場合、状態切替を実行して、正常に切り替わったかどうかを返す。
                        return ChangePLCMode(p_targetPlcMode);
                    }
                }
                else
                {
                    // A failed mode read is reported to the user here, because GetPLCMode shows no
                    // dialog of its own.
                    MessageBox.Show(Resources.DM4004_04_00150, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            catch (Exception e)
            {
                // An exception is passed to CommonFunc.ProcException with FLAG_ON, and the switch
                // is treated as not done.
                CommonFunc.ProcException(e, CommonConst.FLAG_ON);
                return false;
            }
        }

        /// <summary>
        /// PLCの状態を切り替える
        /// </summary>
        /// <param name="p_targetPlcMode">切替先PLCの動作状態(0：編集モード、1：運転モード)</param>
        /// <returns>正常に切り替わっていればtrue</returns>
        public static bool ChangePLCMode(int p_targetPlcMode)
        {
            // strMessage collects the failure text, and the finally block shows it. Each path that
            // sets it therefore produces one warning dialog, while the exception path leaves it
            // empty and relies on ProcException.
            string strMessage = string.Empty;
            try 
	        {
                //PLCモードの変更
                // iError = -10012は運転へ変更しようとしてタクトバンクを実行中で止められなかったというエラーなので、
                // ここでは切り替わっていると扱われているのでエラーを無視する。
                int iError = WrapMewtocolDLL.MewMODS(ref pCommMewSendData, (short)App.KYOKU_BAN, p_targetPlcMode);
                if (iError == -10012)
                {
                    iError = CommonConst.OK;
                }
                // Any other result from MewMODS fails at once, before any polling.
                if (iError != CommonConst.OK)
                {
                    strMessage = Resources.DM4004_04_00150;
                    return false;
                }

                // The mode is read once before the loop, so a PLC already in the target mode
                // passes the first loop check without further reads.
                int intCurrentPlcMode = -1;
                if (!GetPLCMode(out intCurrentPlcMode))
                {
                    strMessage = Resources.DM4004_04_00150;
                    return false;
                }

                //PLCの状態変更確認を一定時間ごとに行う
                DateTime dtSendTime = DateTime.Now.AddMilliseconds(PLC_MODE_CHANGE_TIMEOUT_MSEC);
                // Polls GetPLCMode until the mode matches or the deadline of
                // PLC_MODE_CHANGE_TIMEOUT_MSEC from the send time passes. Any failed read inside
                // the loop ends the method with false and a warning.
                while (true)
                {
                    if (dtSendTime < DateTime.Now
                        || intCurrentPlcMode == p_targetPlcMode)
                    {
                        break;
                    }
                    if (!GetPLCMode(out intCurrentPlcMode))
                    {
                        strMessage = Resources.DM4004_04_00150;
                        return false;
                    }
                }
                // The mode is tested again after the loop, because the loop also exits on the
                // deadline whether or not the mode has changed.
                if (intCurrentPlcMode != p_targetPlcMode)
                {
                    //PLCの状態が変更されていない場合、メッセージを出力して終了する。
                    //メッセージ：
                    //CMIの状態切替に失敗しました。ほかのアプリから通信を行っている場合があります。
                    //ほかのアプリの通信が終わってから再度実行してください。
                    strMessage = Resources.DM1001_04_00240 + "\n" + Resources.DM1001_04_00250;
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, CommonConst.FLAG_ON);
                return false;
            }
            finally
            {
                if (!string.IsNullOrEmpty(strMessage))
                {
                    //状態を変更できなかったとき
                    MessageBox.Show(strMessage, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// 現在のPLCの動作状態を返す
        /// </summary>
        /// <param name="p_plcMode">現在のPLCの動作状態(0：編集モード、1：運転モード)</param>
        /// <returns>正常に取得していたらtrue</returns>
        [HandleProcessCorruptedStateExceptions]
        public static bool GetPLCMode(out int p_plcMode)
        {
            // -1 stays in the output whenever the method returns false.
            p_plcMode = -1;
            WrapMewtocolDLL.TExtRt pExtRt;
            pExtRt = new WrapMewtocolDLL.TExtRt();
            WrapMewtocolDLL.TStrd7 pPLCData = new WrapMewtocolDLL.TStrd7();

            try 
	        {
		        // FpOnline7 fills pPLCData with the PLC status. Any result other than OK returns
		        // false without an exception and without a dialog.
		        if (WrapMewtocolDLL.FpOnline7(ref pCommMewSendData, 0, ref pExtRt, ref pPLCData, string.Empty, MewtocolManager.m_strAppName) != CommonConst.OK)
                {
                    return false;
                }
                // Only bit 0 of usMode is used: set gives 1 (run), clear gives 0 (edit). For
                // example, usMode 0x0003 gives 1 and 0x0002 gives 0.
                if ((pPLCData.usMode & 1) == 1)
                {
                    p_plcMode = 1;
                }
                else
                {
                    p_plcMode = 0;
                }
            }
            catch (AccessViolationException ave)
            {
                //アクセス違反はロギングしておく
                CommonFunc.ProcException(ave, CommonConst.FLAG_OFF);
                // The HandleProcessCorruptedStateExceptions attribute lets this catch receive an
                // AccessViolationException raised in the native call. .NET Framework does not
                // otherwise deliver such exceptions to managed catch blocks. It is logged with
                // FLAG_OFF, unlike the general catch below.
                return false;
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, CommonConst.FLAG_ON);
                return false;
            }

            return true;
        }

        /// <summary>
        /// PLCからユニットEtherCAT情報ファイルを受領
        /// </summary>
        /// <param name="p_stationAddressList">ユニットの局アドレスリスト</param>
        /// <param name="p_SlaveInfoFileName">ユニットのスレーブ情報ファイル名</param>
        /// <param name="p_CoeBaseFileName">ユニットのCoe情報ファイル名</param>
        /// <param name="p_ErrorMessage">エラー時メッセージ</param>
        /// <param name="p_TestMode">テストモード</param>
        /// <returns>戻り値</returns>
        public static int GetEcCoeData(out List<ushort> p_stationAddressList, out string p_SlaveInfoFileName, out string p_CoeBaseFileName, out string p_ErrorMessage, bool p_TestMode = false)
        {
            int iRes = CommonConst.OK;

            p_ErrorMessage = string.Empty;
            // The debug flag is saved and replaced by the inverse of p_TestMode. The finally block
            // puts it back on every exit, including early returns and exceptions.
            bool isGetFileForUnit_DEBUG = m_isGetFileForUnit_DEBUG;
            m_isGetFileForUnit_DEBUG = p_TestMode ? false : true;

            p_stationAddressList = new List<ushort>();

            p_SlaveInfoFileName = string.Empty;
            p_CoeBaseFileName = string.Empty;
            short request = 0;
            string reqFileFullPathName = string.Empty;
            string dstFileFullPathName = string.Empty;
            int retCmi = CommonConst.OK;
            string errorMessage = string.Empty;
            short reqResultCode;
            int iProcRes = CommonConst.NG;
            TAdditionalInfo struct_TAdditionalInfo = new TAdditionalInfo();

            try
            {


                //Mewtocolの通信設定
                iProcRes = MewCommSetCmiVersionToMemoryMap();
                //Mewtocol通信に失敗した時
                if (iProcRes != CommonConst.OK)
                {
                    // A failure of the first setup call flags HasErrorToolOperationComm and
                    // returns NG with an empty message, leaving any report to the caller.
                    p_ErrorMessage = string.Empty;
                    HasErrorToolOperationComm = CommonConst.FLAG_ON;
                    iRes = CommonConst.NG;
                    return iRes;
                }
                // The second setup call must follow the first. Its failure runs
                // checkOnlineWithSetResut instead of setting the error flag, then returns NG.
                iProcRes = MewCommSetToolOperationTimeoutAndCmiVersionToMemoryMap();
                //Mewtocol通信に失敗した時
                if (iProcRes != CommonConst.OK)
                {
                    p_ErrorMessage = string.Empty;
                    checkOnlineWithSetResut();
                    iRes = CommonConst.NG;
                    return iRes;
                }
                //送受信のタイムアウト時間(ms)
                m_nTimeout = (uint)App.Doc.McCommon.TooloperationMonitorTime;

                // Request 10 is sent with empty additional info, and the local path of the
                // received file comes back in dstFileFullPathName. m_nTimeout is set just before
                // this so the exchange uses the configured monitor time.
                int send = 1;
                request = 10;

                retCmi = MewCommWorkAreaCommReadCMI(request, struct_TAdditionalInfo, send, reqFileFullPathName, out reqResultCode, out dstFileFullPathName, isIgnoratePCIP: true);
                if (retCmi != CommonConst.OK)
                {
                    iRes = CommonConst.NG;
                    // Error text is chosen only when MewStatusRead succeeds. Codes -10 and -9 map
                    // to the internal-error text, 3 returns 3 instead of NG, and any other code is
                    // translated from reqResultCode with a generic fallback. When MewStatusRead
                    // fails, the message stays empty and checkOnlineWithSetResut runs.
                    if (MewStatusRead())
                    {
                        if ((retCmi == -10) || (retCmi == -9))
                        {
                            p_ErrorMessage = Resources.DM4004_04_00110; //内部エラー
                        }
                        else if (retCmi == 3)
                        {
                            p_ErrorMessage = Resources.DM4004_04_00030; //他の編集ソフトから編集中です　もしくは他のツール操作通信が割り込められました
                            iRes = 3;
                        }
                        else
                        {
                            MewCommGetMessageByResponseCode(reqResultCode, out errorMessage);
                            if (!string.IsNullOrEmpty(errorMessage))
                            {
                                //メッセージを設定する
                                p_ErrorMessage = errorMessage;
                            }
                            else
                            {
                                //その他のエラーの場合
                                p_ErrorMessage = Resources.DM0000_04_00050;
                            }
                        }
                    }
                    else
                    {
                        p_ErrorMessage = string.Empty;
                        checkOnlineWithSetResut();
                    }
                    return iRes;
                }

                // 00_スレーブ情報
                p_SlaveInfoFileName = Path.GetFileName(dstFileFullPathName);

                // Outside test mode, the file named by appending LZHEXTENSION to the received path
                // is deleted. File.Delete does not fail when that file is absent.
                if (m_isGetFileForUnit_DEBUG)
                {
                    File.Delete(dstFileFullPathName + LZHEXTENSION);
                }

                //ファイルが無い時
                if (dstFileFullPathName == null
                    || dstFileFullPathName.Trim() == string.Empty
                    || !File.Exists(dstFileFullPathName))
                {
                    // Without a received file there is nothing to parse, so NG is returned.
                    // p_SlaveInfoFileName has already been set from the path by this point.
                    m_isGetFileForUnit_DEBUG = isGetFileForUnit_DEBUG;
                    return CommonConst.NG;
                }

                // ファイル読み込み
                byte[] ecSettingInfoByteArr = File.ReadAllBytes(dstFileFullPathName);

                // 小端形式に戻す
                ecSettingInfoByteArr = ProjectFileDataClass.convWordArrayToByteArray(ProjectFileDataClass.convByteArrayToShortWordArray(ecSettingInfoByteArr, true), false);

                // The file bytes were regrouped into words and back by the two
                // ProjectFileDataClass calls with opposite flags. The first 16-bit value of the
                // result is the station count, and a count of 0 skips both loops and returns OK
                // with an empty list.
                ushort stationNum = 0;

                ProjectFileDataClass.EndianConvToNum(ecSettingInfoByteArr, ref stationNum, ProjectFileDataClass.Endian.Little, 0);

                for (int stationCnt = 0; stationCnt < stationNum; stationCnt++)
                {
                    ushort stationAddr = 0;

                    // Station records follow one header word and are 53 words long, and the
                    // address is word 28 of each record. Station index 0 reads word 29 and index 2
                    // reads word 1 + 106 + 28 = 135, converted to a byte offset by
                    // CommonFunc.convAddressWordToByte.
                    int stationAddrPos = CommonFunc.convAddressWordToByte(1 + (53 * stationCnt) + 28);

                    ProjectFileDataClass.EndianConvToNum(ecSettingInfoByteArr, ref stationAddr, ProjectFileDataClass.Endian.Little, stationAddrPos);
                    p_stationAddressList.Add(stationAddr);
                }

                // Request 9 is then sent once per station and per row of COEDATA_INDEXAREA (two
                // rows), so N stations produce 2N requests.
                request = 9;

                for (int addrCnt = 0; addrCnt < stationNum; addrCnt++)
                {
                    for (int coeCnt = 0; coeCnt < 2; coeCnt++)
                    {

                        // Each value is formatted as hex and parsed back as hex into a short,
                        // which keeps its low 16-bit pattern: 0x1001 stays 4097 and 0xFFFF becomes
                        // -1. A value above 0xFFFF throws OverflowException, and the method
                        // returns -1 from the catch.
                        struct_TAdditionalInfo.additionalInfo01 = Int16.Parse(Convert.ToString((int)p_stationAddressList[addrCnt], 16), System.Globalization.NumberStyles.HexNumber);
                        struct_TAdditionalInfo.additionalInfo02 = Int16.Parse(Convert.ToString((int)COEDATA_INDEXAREA[coeCnt, 0], 16), System.Globalization.NumberStyles.HexNumber);
                        struct_TAdditionalInfo.additionalInfo03 = Int16.Parse(Convert.ToString((int)COEDATA_INDEXAREA[coeCnt, 1], 16), System.Globalization.NumberStyles.HexNumber);
                        struct_TAdditionalInfo.additionalInfo04 = 0;                                    //Void
                        struct_TAdditionalInfo.additionalInfo05 = 0;                                    //Void
                        struct_TAdditionalInfo.additionalInfo06 = 0;                                    //Void

                        // Errors are mapped as for request 10. Any failure stops the remaining
                        // stations, and files already renamed stay on disk.
                        retCmi = MewCommWorkAreaCommReadCMI(request, struct_TAdditionalInfo, send, reqFileFullPathName, out reqResultCode, out dstFileFullPathName, isIgnoratePCIP: true);
                        if (retCmi != CommonConst.OK)
                        {
                            iRes = CommonConst.NG;
                            if (MewStatusRead())
                            {
                                if ((retCmi == -10) || (retCmi == -9))
                                {
                                    p_ErrorMessage = Resources.DM4004_04_00110; //内部エラー
                                }
                                else if (retCmi == 3)
                                {
                                    p_ErrorMessage = Resources.DM4004_04_00030; //他の編集ソフトから編集中です　もしくは他のツール操作通信が割り込められました
                                    iRes = 3;
                                }
                                else
                                {
                                    MewCommGetMessageByResponseCode(reqResultCode, out errorMessage);
                                    if (!string.IsNullOrEmpty(errorMessage))
                                    {
                                        //メッセージを設定する
                                        p_ErrorMessage = errorMessage;
                                    }
                                    else
                                    {
                                        //その他のエラーの場合
                                        p_ErrorMessage = Resources.DM0000_04_00050;
                                    }
                                }
                            }
                            else
                            {
                                p_ErrorMessage = string.Empty;
                                checkOnlineWithSetResut();
                            }
                            return iRes;
                        }

                        //COEファイル名設定
                        p_CoeBaseFileName = Path.GetFileNameWithoutExtension(dstFileFullPathName);

                        //ツールから受け取ったファイルパスが空でない場合、
                        if (dstFileFullPathName != null && dstFileFullPathName != string.Empty)
                        {
                            string moveFileName = string.Empty;
                            string moveFilePath = string.Empty;
                            string moveBaseFileName = string.Empty;
                            string moveExtension = string.Empty;

                            moveFilePath = Path.GetDirectoryName(dstFileFullPathName) + @"\";
                            // The received file gets a suffix of a three-digit station counter and
                            // a two-digit area counter, both starting at 1; the third station's
                            // second area appends _003_02. The next request therefore does not
                            // overwrite it. Any existing target is deleted first, because
                            // File.Move fails when the destination exists.
                            moveBaseFileName = Path.GetFileNameWithoutExtension(dstFileFullPathName) + "_" + (addrCnt + 1).ToString("000") + "_" + (coeCnt + 1).ToString("00");
                            moveExtension = Path.GetExtension(dstFileFullPathName);

                            moveFileName = moveFilePath + moveBaseFileName + ((moveExtension != string.Empty) ? "." : string.Empty) + moveExtension;

                            File.Delete(moveFileName);
                            File.Move(dstFileFullPathName, moveFileName);

                            if (m_isGetFileForUnit_DEBUG)
                            {
                                File.Delete(dstFileFullPathName + LZHEXTENSION);
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception, including file I/O errors and parse overflow, returns -1 rather
                // than NG; the finally block still restores the debug flag.
                TRACE(e);
                return -1;
            }
            finally
            {
                m_isGetFileForUnit_DEBUG = isGetFileForUnit_DEBUG;
            }

            return iRes;
        }

        /// <summary>
        /// EtherCAT診断モードに入る前にユニット状態、および診断モードに入っているか確認する。
        /// </summary>
        /// <param name="p_isAnyAxisBusy">チェック時点でいずれかの軸が動いていればtrue</param>
        /// <param name="p_isInOperationDiagnosisMode">遅延診断モードであるかを格納</param>
        /// <returns>処理結果</returns>
        public static int MewEcDiagnosisModePreCheck(out bool p_isAnyAxisBusy, out bool p_isInOperationDiagnosisMode)
        {
            p_isAnyAxisBusy = false;
            p_isInOperationDiagnosisMode = false;
            int iRes = CommonConst.NG;
            try
            {
                int nTgtDevice;
                int nTgtMoniDeviceCnt = 0;
                int nTgtMoniDeviceArray;
                WrapMewtocolDLL.TMEWCOM7_MONI pTMoni;
                // The monitor request has room for 64 device entries. This check registers 7: one
                // for address 1152 and six for 144 to 149.
                pTMoni = new WrapMewtocolDLL.TMEWCOM7_MONI();
                pTMoni.dev2 = new WrapMewtocolDLL.TDEV27[64];
                nTgtMoniDeviceArray = 0;

                //エラー情報と遅延診断モードであるかを判断
                nTgtDevice = 1152;
                // setMoniDevice fills the entry at the given index and advances nTgtMoniDeviceCnt.
                // The size argument is 2 for every word entry here.
                setMoniDevice(App.SLOT_NO, nTgtMoniDeviceArray, nTgtDevice, 2, ref pTMoni, ref nTgtMoniDeviceCnt);
                nTgtMoniDeviceArray++;

                //各軸がサーボRLY ONかを確認
                nTgtDevice = 144;
                for (int i = 0; i < 6; i++)
                {
                    setMoniDevice(App.SLOT_NO, nTgtMoniDeviceArray, nTgtDevice + i, 2, ref pTMoni, ref nTgtMoniDeviceCnt);
                    nTgtMoniDeviceArray++;
                }

                //OS4(Basicとユーザーエリア)を同時に見る
                pTMoni.i_size = nTgtMoniDeviceCnt;
                // i_size must hold the registered count before RecGoMonitorData reads all entries
                // in one exchange. A failed exchange returns NG, and both outputs stay false.
                if (RecGoMonitorData(ref pTMoni) != CommonConst.OK)
                {
                    return CommonConst.NG;
                }
                // Results are read back by index in the same order they were registered, so the
                // index is reset and advanced one entry at a time.
                nTgtMoniDeviceArray = 0;

                //エラー情報
                short[] shtGetData = new short[1];
                shtGetData[0]= (Int16) getMoniData(nTgtMoniDeviceArray++, ref pTMoni);
                // Bit 2 of the word at 1152 is reported as the diagnosis-mode flag.
                p_isInOperationDiagnosisMode = CommonFunc.checkBitFlag(shtGetData, 2);

                //それぞれの軸の状態ワードを取得
                ushort[] shtAryAxisInfo = new ushort[6];
                for (int i = 0; i < 6; i++)
                {
                    shtAryAxisInfo[i] = (ushort)getMoniData(nTgtMoniDeviceArray++, ref pTMoni);
                }

                //それぞれの軸の値を確認する
                if (shtAryAxisInfo[0] != 0
                 ||shtAryAxisInfo[1] !=0
                 ||shtAryAxisInfo[2] !=0
                 ||shtAryAxisInfo[3] != 0)
                {
                    p_isAnyAxisBusy = true;      //いずれかの軸が動作している
                    return CommonConst.OK;
                }

                iRes = CommonConst.OK;
            }
            catch (Exception e)
            {
                // An exception returns NG. Whatever outputs were already set stay as they are.
                iRes = CommonConst.NG;
            }
            return iRes;
        }

        /// <summary>
        /// EtherCAT診断モードのイメージで初期化処理を行う
        /// </summary>
        /// <returns>処理結果</returns>
        public static int MewEcDiagnosisModeStart()
        {
            int iProcRes = 1;                      // 内部処理の戻り値
            try
            {
                // The status bar is marked online and connected before any write, and it stays so
                // even if a later write fails.
                App.Doc.StatusBarInfo.OnlineStatus = CommonConst.TSTATUSBAR_INFO.STS_ONNLINE_NAME;
                App.Doc.StatusBarInfo.ConnectStatus = CommonConst.FLAG_ON;

                //ツール操作通信監視のタイムアウト時間
                short[] shtData = new short[1];
                int nElementCntWord = 1;
                // The monitor time is formatted as hex and parsed back as hex, which yields the
                // same 16-bit value, e.g. 5000 -> "1388" -> 5000. A value above 0xFFFF throws, and
                // the catch returns 1.
                shtData[0] = Int16.Parse(Convert.ToString(App.Doc.McCommon.TooloperationMonitorTime, 16), System.Globalization.NumberStyles.HexNumber);
                // Each of the three writes reports failure as 1, which ends the sequence at once
                // without setting the diagnosis flag.
                if (MewCommMemWriteOnly(TOOLOP_TIMEOUT_ADDRESS, nElementCntWord, shtData) == 1)
                {
                    return 1;
                }

                //EcErrorWordのツール遅延診断遷移要求bit=ON
                nElementCntWord = 1;
                shtData[0] = Int16.Parse(System.Convert.ToString(ECDIAGMODE_ONN_DATA, 16), System.Globalization.NumberStyles.HexNumber);
                // The transition request word is written before the handshake word. The three
                // writes go out in this fixed order, and Close undoes the last two in reverse.
                if (MewCommMemWriteOnly(ECDIAGMODE_TRANSITIONREQUEST_ADDRESS, nElementCntWord, shtData) == 1)
                {
                    return 1;
                }

                //ツールから遅延診断遷移要求
                nElementCntWord = 1;
                shtData[0] = Int16.Parse(System.Convert.ToString(ECDIAGMODE_HANDSHAKE_TO_UNIT, 16), System.Globalization.NumberStyles.HexNumber);
                if (MewCommMemWriteOnly(ECDIAGMODE_HANDSHAKE_ADDRESS, nElementCntWord, shtData) == 1)
                {
                    return 1;
                }
                //遅延診断モードに入った
                m_isInOperationEcDiagMode = true;

                // m_isInOperationEcDiagMode is set only after all three writes succeed, which
                // enables MewEcDiagnosisModeHandShakeCheck and MewEcDiagnosisModeClose.
                iProcRes = CommonConst.OK;
            }
            catch (Exception e)
            {
                TRACE(e);
                iProcRes = 1;
            }
            return iProcRes;
        }

        /// <summary>
        /// EtherCAT診断モードのイメージで終了処理を行う
        /// </summary>
        /// <returns>正常に終了できていればtrue</returns>
        public static bool MewEcDiagnosisModeClose()
        {

            short[] shtData = new short[1];
            int nTgtElement;
            bool isRet = false;
            // Offline, nothing is written and true is returned. Online but not in diagnosis mode,
            // nothing is written and false is returned.
            if (m_isMewCommOnline)
            {
                if (m_isInOperationEcDiagMode)
                {
                    try
                    {
                        //ユニットからの遅延診断モード退出要求のクリア
                        nTgtElement = 1;
                        shtData[0] = 0;
                        // The handshake word is cleared first and the transition request second,
                        // the reverse of the start order.
                        if (MewCommMemWriteOnly(ECDIAGMODE_HANDSHAKE_ADDRESS, nTgtElement, shtData) != CommonConst.OK)
                        {
                            return false;              //終了フラグ
                        }
                        // IsMewCommOnline is checked again between the two writes. If the link has
                        // dropped, the request word is left as it is and false is returned.
                        if (!IsMewCommOnline)
                        {
                            return false;                                             //無通信がタイムアウトしていた場合、一度も通知が来ずに無応答終了している可能性があるので処理をしない
                        }
                        //EcErrorWordのツール遅延診断遷移要求bit=OFF
                        nTgtElement = 1;
                        shtData[0] = 0;
                        if (MewCommMemWriteOnly(ECDIAGMODE_TRANSITIONREQUEST_ADDRESS, nTgtElement, shtData) != CommonConst.OK)
                        {
                            return false;              //終了フラグ
                        }
                        //正常にツール側にポーリング側に知らせることができた
                        isRet = true;                        //終了フラグ
                    }
                    catch (Exception e)
                    {
                        TRACE(e);
                    }
                    finally
                    {
                        // The diagnosis flag is cleared on every path through the try, including
                        // failures and exceptions, so a second Close without a new Start writes
                        // nothing.
                        m_isInOperationEcDiagMode = false;
                    }
                }

            }
            else
            {
                //オフラインならそもそも何もせず戻る
                isRet = true;
            }
            return isRet;
        }

        /// <summary>
        /// 診断モードハンドシェーク仕掛中の受付
        /// </summary>
        /// <param name="p_result">正常にハンドシェーク中だったか</param>
        /// <param name="p_isInOperationDiagnosisMode">遅延診断モードであるかを格納</param>
        /// <returns>結果戻り値が戻せたかのフラグ</returns>
        public static bool MewEcDiagnosisModeHandShakeCheck(out int p_result, out bool p_isInOperationDiagnosisMode)
        {
            // When offline or outside diagnosis mode, nothing is read, and the method returns true
            // with p_result OK and the mode flag false.
            p_result = CommonConst.OK;
            p_isInOperationDiagnosisMode = false;
            try
            {
                short[] shtRead;
                short[] shtWrite = new short[1];
                int iRetry;
                int nTgtAddress = CommonConst.OK;

                if (m_isMewCommOnline && m_isInOperationEcDiagMode)
                {

                    //診断モード遷移ハンドシェークアドレス
                    iRetry = 1;
                    nTgtAddress = ECDIAGMODE_HANDSHAKE_ADDRESS;
                    // Reads the handshake word and compares it with ECDIAGMODE_HANDSHAKE_FROM_UNIT
                    // after the same hex round trip. On a match the tool answers with
                    // ECDIAGMODE_HANDSHAKE_TO_UNIT and p_result becomes 1; any other value leaves
                    // p_result as OK.
                    if (MewCommMemReadOnly(nTgtAddress, 1, out shtRead) == CommonConst.OK)
                    {
                        //遅延診断モード遷移要求を受け付けていたら
                        if (shtRead[0] == short.Parse(System.Convert.ToString(ECDIAGMODE_HANDSHAKE_FROM_UNIT, 16), System.Globalization.NumberStyles.HexNumber))
                        {
                            //ツールからユニットへの遅延診断モード遷移要求の書き込み
                            iRetry = 1;
                            shtWrite[0] = short.Parse(System.Convert.ToString(ECDIAGMODE_HANDSHAKE_TO_UNIT, 16), System.Globalization.NumberStyles.HexNumber);
                            // iRetry is passed as the word count here, so exactly one word is
                            // written. A failed reply returns false with p_result still OK.
                            if (MewCommMemWriteOnly(nTgtAddress, iRetry, shtWrite) != CommonConst.OK)
                            {
                                return false;
                            }
                            p_result = 1;
                        }
                    }
                    else
                    {
                        // A failed read marks HasErrorToolOperationComm and returns false, leaving
                        // p_result unchanged.
                        HasErrorToolOperationComm = CommonConst.FLAG_ON;
                        return false;
                    }

                    //エラー情報と遅延診断モードであるかを判断
                    iRetry = 1;
                    //エラー情報（現在の診断モードが入っているbitを読む）
                    nTgtAddress = 1152;
                    // The mode bit is read even after a handshake reply, from bit 2 of the word at
                    // 1152, and a failed read again sets HasErrorToolOperationComm.
                    if (MewCommMemReadOnly(nTgtAddress, 1, out shtRead) == CommonConst.OK)
                    {
                        p_isInOperationDiagnosisMode = CommonFunc.checkBitFlag(shtRead, 2);
                    }
                    else
                    {
                        HasErrorToolOperationComm = CommonConst.FLAG_ON;
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, CommonConst.FLAG_ON);
                return false;
            }
            return true;
        }

        /// <summary>
        /// EtherCAT診断モードのマスタおよび各スレーブのステートマシン情報を取得
        /// </summary>
        /// <param name="p_MasterEsmNotification">マスタのステートマシン通知</param>
        /// <param name="p_arySlaveEsmNotification">スレーブのステートマシン通知</param>
        /// <param name="p_sendFrames">送信フレーム数</param>
        /// <param name="p_recieveFrames">受信フレーム数</param>
        /// <returns>処理結果</returns>
        public static int MewEcDiagnosisModeGetEsmNotification(out ushort p_MasterEsmNotification, out ushort[] p_arySlaveEsmNotification, out uint p_sendFrames, out uint p_recieveFrames)
        {
            p_MasterEsmNotification = 0;
            // 196 entries leave room for the 192 slave nibbles filled below; the last four stay 0.
            p_arySlaveEsmNotification = new ushort[196];
            p_sendFrames = 0;
            p_recieveFrames = 0;
            int iRes = CommonConst.NG;
            try
            {
                int nTgtDevice;
                int nTgtMoniDeviceCnt = 0;
                int nTgtMoniDeviceArray;
                WrapMewtocolDLL.TMEWCOM7_MONI pTMoni;
                pTMoni = new WrapMewtocolDLL.TMEWCOM7_MONI();
                pTMoni.dev2 = new WrapMewtocolDLL.TDEV27[64];
                nTgtMoniDeviceArray = 0;

                //送受信フレーム数はDWORDでとる
                nTgtDevice = 4;
                // Devices 4 and 6 are registered with size 4, so each returns a double word for
                // the send and receive counters.
                setMoniDevice(App.SLOT_NO, nTgtMoniDeviceArray, nTgtDevice, 4, ref pTMoni, ref nTgtMoniDeviceCnt);
                nTgtMoniDeviceArray++;
                nTgtDevice = 6;
                setMoniDevice(App.SLOT_NO, nTgtMoniDeviceArray, nTgtDevice, 4, ref pTMoni, ref nTgtMoniDeviceCnt);
                nTgtMoniDeviceArray++;

                // Then 49 word entries from 314 to 362 follow, bringing the request to 51 of its
                // 64 entries.
                nTgtDevice = 314;
                //制御情報1～49まで(49個のワード)
                for (int i = 0; i < 49; i++)
                {
                    setMoniDevice(App.SLOT_NO, nTgtMoniDeviceArray, nTgtDevice + i, 2, ref pTMoni, ref nTgtMoniDeviceCnt);
                    nTgtMoniDeviceArray++;
                }

                //OS4からワード単位で送受信のフレーム数を見る
                pTMoni.i_size = nTgtMoniDeviceCnt;
                if (RecGoMonitorData(ref pTMoni) != CommonConst.OK)
                {
                    return CommonConst.NG;
                }
                // Results are read back in registration order: the two counters first, then the 49
                // words.
                nTgtMoniDeviceArray = 0;
                //送受信フレーム数
                p_sendFrames = (uint)getMoniData(nTgtMoniDeviceArray++, ref pTMoni);
                p_recieveFrames = (uint)getMoniData(nTgtMoniDeviceArray++, ref pTMoni);

                ushort[] shtControlInfo = new ushort[49];
                //制御情報1～49まで(49個のワード)
                for (int i = 0; i < 49; i++)
                {
                    shtControlInfo[i] = (ushort)getMoniData(nTgtMoniDeviceArray++, ref pTMoni);
                }
                //マスタ(制御情報1)の下位4bitがステートマシン通知
                p_MasterEsmNotification = (ushort)(shtControlInfo[0] & 0x000F);
                //各スレーブの分(1ワードに4スレーブ、4ビットずつ)
                for (int i = 0; i < 48; i++)
                {
                    // Word 0's low nibble is the master value. Words 1 to 48 each hold four slaves
                    // from the low nibble up, so a value of 0x4321 at position i+1 gives slaves 4i
                    // to 4i+3 the values 1, 2, 3 and 4.
                    p_arySlaveEsmNotification[(i * 4) + 0] = (ushort)((ushort)(shtControlInfo[i + 1] & 0x000F));
                    p_arySlaveEsmNotification[(i * 4) + 1] = (ushort)((ushort)(shtControlInfo[i + 1] & 0x00F0) / 0x0010);
                    p_arySlaveEsmNotification[(i * 4) + 2] = (ushort)((ushort)(shtControlInfo[i + 1] & 0x0F00) / 0x0100);
                    p_arySlaveEsmNotification[(i * 4) + 3] = (ushort)((ushort)(shtControlInfo[i + 1] & 0xF000) / 0x1000);
                }

                iRes = CommonConst.OK;
            }
            catch (Exception e)
            {
                // An exception returns NG, and the outputs may hold a partial result.
                iRes = CommonConst.NG;
            }
            return iRes;
        }

        /// <summary>
        /// ツール操作通信でユニットからファイルを受信
        /// </summary>
        /// <param name="p_intRes">処理結果</param>
        /// <param name="p_tgtDataID">要求データID</param>
        /// <param name="p_AddInfo">付加情報</param>
        /// <param name="p_dstFileName">受信ファイル名</param>
        /// <param name="p_errorMessage">エラー時メッセージ</param>
        /// <param name="p_TestMode">テストモード</param>
        public static void ReceiveToolCommFile(out int p_intRes, short p_tgtDataID, TAdditionalInfo p_AddInfo, out string p_dstFileName, out string p_errorMessage, bool p_TestMode = false)
        {
            p_intRes = CommonConst.NG;
            p_errorMessage = string.Empty;
            p_dstFileName = string.Empty;
            // The debug flag is handled as in GetEcCoeData: forced to the inverse of p_TestMode
            // and restored in finally.
            bool isGetFileForUnit_DEBUG = m_isGetFileForUnit_DEBUG;
            m_isGetFileForUnit_DEBUG = p_TestMode ? false : true;
            int iProcRes = CommonConst.OK;
            string reqFileFullPathName = string.Empty;

            try
            {
                //Mewtocolの通信設定
                iProcRes = MewCommSetCmiVersionToMemoryMap();
                //Mewtocol通信に失敗した時
                if (iProcRes != CommonConst.OK)
                {
                    // Here both setup failures set HasErrorToolOperationComm and return NG with an
                    // empty message.
                    p_errorMessage = string.Empty;
                    HasErrorToolOperationComm = CommonConst.FLAG_ON;
                    p_intRes = CommonConst.NG;
                    return;
                }
                iProcRes = MewCommSetToolOperationTimeoutAndCmiVersionToMemoryMap();
                //Mewtocol通信に失敗した時
                if (iProcRes != CommonConst.OK)
                {
                    p_errorMessage = string.Empty;
                    HasErrorToolOperationComm = CommonConst.FLAG_ON;
                    p_intRes = CommonConst.NG;
                    return;
                }
                //送受信のタイムアウト時間(ms)
                m_nTimeout = (uint)App.Doc.McCommon.TooloperationMonitorTime;

                string dstFileFullPathName;
                short reqResultCode;
                int send = 1;

                // The caller supplies the request ID and additional info. Unlike GetEcCoeData,
                // isIgnoratePCIP is false here.
                iProcRes = MewCommWorkAreaCommReadCMI(p_tgtDataID, p_AddInfo, send, reqFileFullPathName, out reqResultCode, out dstFileFullPathName, isIgnoratePCIP: false);
                if (iProcRes != CommonConst.OK)
                {
                    p_intRes = CommonConst.NG;
                    // Failure text follows the same mapping as GetEcCoeData, with 3 passed back as
                    // the result instead of NG.
                    if (MewStatusRead())
                    {
                        if ((iProcRes == -10) || (iProcRes == -9))
                        {
                            p_errorMessage = Resources.DM4004_04_00110; //内部エラー
                        }
                        else if (iProcRes == 3)
                        {
                            p_errorMessage = Resources.DM4004_04_00030; //他の編集ソフトから編集中です　もしくは他のツール操作通信が割り込められました
                            p_intRes = 3;
                        }
                        else
                        {
                            string errorMessage;
                            MewCommGetMessageByResponseCode(reqResultCode, out errorMessage);
                            if (!string.IsNullOrEmpty(errorMessage))
                            {
                                //メッセージを設定する
                                p_errorMessage = errorMessage;
                            }
                            else
                            {
                                //その他のエラーの場合
                                p_errorMessage = Resources.DM0000_04_00050;
                            }
                        }
                    }
                    else
                    {
                        p_errorMessage = string.Empty;
                        checkOnlineWithSetResut();
                    }
                    return;
                }

                // Only the file name is returned, without its directory. It is set before the
                // existence check, so it can be non-empty on an NG result.
                p_dstFileName = Path.GetFileName(dstFileFullPathName);

                if (m_isGetFileForUnit_DEBUG)
                {
                    // Outside test mode, the file with LZHEXTENSION appended to the received path
                    // is deleted before the received file itself is checked.
                    File.Delete(dstFileFullPathName + LZHEXTENSION);
                }

                //ファイルが無い時
                if (dstFileFullPathName == null
                    || dstFileFullPathName.Trim() == string.Empty
                    || !File.Exists(dstFileFullPathName))
                {
                    p_intRes = CommonConst.NG;
                    return;
                }
            }
            catch (Exception e)
            {
                TRACE(e);
                p_intRes = CommonConst.NG;
                return;
            }
            finally
            {
                m_isGetFileForUnit_DEBUG = isGetFileForUnit_DEBUG;
            }

            // OK is reached only when the request succeeded and the received file exists on disk.
            p_intRes = CommonConst.OK;
        }

        /// <summary>
        /// ツール操作通信でユニットへファイルを送信
        /// </summary>
        /// <param name="p_intRes">処理結果</param>
        /// <param name="p_tgtDataID">要求データID</param>
        /// <param name="p_AddInfo">付加情報</param>
        /// <param name="p_srcFileFullPathName">送信ファイルのフルパス</param>
        /// <param name="p_errorMessage">エラー時メッセージ</param>
        /// <param name="p_TestMode">テストモード</param>
        public static void SendToolCommFile(out int p_intRes, short p_tgtDataID, TAdditionalInfo p_AddInfo, string p_srcFileFullPathName, out string p_errorMessage, bool p_TestMode = false)
        {
            p_errorMessage = string.Empty;
            p_intRes = CommonConst.NG;
            bool isGetFileForUnit_DEBUG = m_isGetFileForUnit_DEBUG;
            m_isGetFileForUnit_DEBUG = p_TestMode ? false : true;
            int iProcRes = CommonConst.OK;

            // CommonFunc.SetLanguage is called with App.Reg_Language before any Resources strings
            // are read below.
            CommonFunc.SetLanguage(App.Reg_Language);

            try
            {
                //Mewtocolの通信設定
                iProcRes = MewCommSetCmiVersionToMemoryMap();
                //Mewtocol通信に失敗した時
                if (iProcRes != CommonConst.OK)
                {
                    p_errorMessage = string.Empty;
                    HasErrorToolOperationComm = CommonConst.FLAG_ON;
                    p_intRes = CommonConst.NG;
                    return;
                }
                iProcRes = MewCommSetToolOperationTimeoutAndCmiVersionToMemoryMap();
                //Mewtocol通信に失敗した時
                if (iProcRes != CommonConst.OK)
                {
                    p_errorMessage = string.Empty;
                    HasErrorToolOperationComm = CommonConst.FLAG_ON;
                    p_intRes = CommonConst.NG;
                    return;
                }
                //送受信のタイムアウト時間(ms)
                m_nTimeout = (uint)App.Doc.McCommon.TooloperationMonitorTime;

                short reqResultCode;
                int send = 1;

                // No local file check is made before or after the send; success depends only on
                // the result of MewCommWorkAreaCommWriteCMI.
                iProcRes = MewCommWorkAreaCommWriteCMI(p_tgtDataID, p_AddInfo, send, p_srcFileFullPathName, out reqResultCode, false);
                if (iProcRes != CommonConst.OK)
                {
                    p_intRes = CommonConst.NG;
                    // Failure text follows the same rules as the receive path: -10 and -9 give the
                    // internal-error text, 3 returns 3, and other codes are translated by response
                    // code with a generic fallback. When MewStatusRead fails, the message is
                    // empty.
                    if (MewStatusRead())
                    {
                        if ((iProcRes == -10) || (iProcRes == -9))
                        {
                            p_errorMessage = Resources.DM4004_04_00110; //内部エラー
                        }
                        else if (iProcRes == 3)
                        {
                            p_errorMessage = Resources.DM4004_04_00030; //他の編集ソフトから編集中です　もしくは他のツール操作通信が割り込められました
                            p_intRes = 3;
                        }
                        else
                        {
                            string errorMessage;
                            MewCommGetMessageByResponseCode(reqResultCode, out errorMessage);
                            if (!string.IsNullOrEmpty(errorMessage))
                            {
                                //メッセージを設定する
                                p_errorMessage = errorMessage;
                            }
                            else
                            {
                                //その他のエラーの場合
                                p_errorMessage = Resources.DM0000_04_00050;
                            }
                        }
                    }
                    else
                    {
                        p_errorMessage = string.Empty;
                        checkOnlineWithSetResut();
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                TRACE(e);
                p_intRes = CommonConst.NG;
                return;
            }
            finally
            {
                m_isGetFileForUnit_DEBUG = isGetFileForUnit_DEBUG;
            }

            // OK is set only after the write request has succeeded and the finally block has
            // restored the debug flag.
            p_intRes = CommonConst.OK;
        }

        #endregion
    }
}
