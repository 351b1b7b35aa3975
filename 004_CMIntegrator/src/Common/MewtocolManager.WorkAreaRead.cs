/*
 * Moves data between the tool and a unit through a shared work area in device memory. A command
 * header and body are written at WORK_REQUEST_ADDRESS, the unit's answer is polled back from the
 * same area, and payload bytes are read from WORK_DATA_ADDRESS. MewCommWorkAreaCommReadCMI runs a
 * read transaction frame by frame: MewCommReadCommandArea confirms the area is idle,
 * MewCommCheckResponseCode waits for each reply, and the gathered bytes are then stored in one
 * file before the area is zeroed. The download side goes the other way: MewCommToolCommSendAllData
 * walks the UNIT_DOWNLOAD_DATA table, has MewCommToolCommMakeFileData build one file per data type
 * under a name from MewCommMakeFileName, and hands each file to MewCommWorkAreaCommWriteCMI. These
 * methods share the static flags m_isCommunicatingWorkArea, m_isCommunicatingToolComm and
 * m_isMewCommOnline and the frame counter m_nFrameCnt.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Common
{
    public partial class MewtocolManager
    {
        #region 通信関連

        //==========================================================================
        /// <summary>
        /// Ethernetを使用した通信を行う
        ///※Work Area Read、CMI Right Protocol
        /// </summary>
        /// <param name="p_nDataID">転送データのタイプを示すコマンド</param>
        /// <param name="p_tAddInfo">付加情報（データ種類毎に必要な情報の数が異なる）</param>
        /// <param name="p_nRetryFlg">確認応答待ちのタイムアウトをリトライするかどうかのフラグ（0：しない　1：する）</param>
        /// <param name="p_sFileFullPath">読込データを書き込むファイルの完全修飾名称</param>
        /// <param name="p_nResposeCode">レスポンスコード</param>
        /// <param name="p_sReadFileFullPath">読込データを書き込んだファイルの完全修飾名称</param>
        /// <returns>正常：0　ポーリングプロトコルで使用した値：1　CMIで使用した値：3　エラーのその他の値</returns>
        //==========================================================================
        public static int MewCommWorkAreaCommReadCMI(short p_nDataID, MewtocolManager.TAdditionalInfo p_tAddInfo
          , int p_nRetryFlg, string p_sFileFullPath, out short p_nResposeCode, out string p_sReadFileFullPath, bool p_doCancelCheck = true)
        {

            // The data ID and all six additional-info words are logged in hex before any check, so
            // every call leaves a trace of what was asked, even one that is cancelled at once.
            WriteLogComm("MewCommWorkAreaCommReadCMI(),Start,DataID[" + CommonFunc.ConvHexStr(p_nDataID, 4, "0x") + "]");
            WriteLogComm("MewCommWorkAreaCommReadCMI(),,AddInfo["
              + CommonFunc.ConvHexStr(p_tAddInfo.additionalInfo01, 4, "0x") + ","
              + CommonFunc.ConvHexStr(p_tAddInfo.additionalInfo02, 4, "0x") + ","
              + CommonFunc.ConvHexStr(p_tAddInfo.additionalInfo03, 4, "0x") + ","
              + CommonFunc.ConvHexStr(p_tAddInfo.additionalInfo04, 4, "0x") + ","
              + CommonFunc.ConvHexStr(p_tAddInfo.additionalInfo05, 4, "0x") + ","
              + CommonFunc.ConvHexStr(p_tAddInfo.additionalInfo06, 4, "0x") + "]");


            // nRtn is the value returned when the transaction ends on a flag rather than on
            // success. It starts at 1, so paths that set only isRetryOver, such as a data size out
            // of range, report 1 unless a timeout or cancel code has replaced it.
            int nRtn = 1;
            int nCmdRtn =  0;

            // nCmdCount bounds the outer frame loop, while nConnectIndex and nConnectCount bound
            // the inner attempts per frame. Each frame is sent up to four times before the call
            // gives up with -4.
            int nCmdCount = 0;
            int nRetryCount = 0;
            int nResult = 1;
            // nReadDataSize is the write offset into readAllByteData and is reset only on the
            // first frame, so later frames append. Example: frames of 16000 and 500 bytes leave it
            // at 16500.
            int nReadDataSize = 0;
            int nDataSize = 0;
            int nConnectCount = 4;
            int nConnectIndex = 0;
            short nCommand;
            short nResponseCode;
            // Despite its name, nWorkAreaAddress holds the words read back from the work area.
            // Word 0 is the command, word 1 the response code, and word 3 the byte count of the
            // data to fetch.
            short[] nWorkAreaAddress = new short[0];
            short[] nWorkAreaClearData = new short[0];
            short[] nWorkAreaWriteCommand = new short[0];
            // nHeader carries command words 0 and 1, which are written separately from, and after,
            // the ten body words.
            short[] nHeader = new short[2];
            byte[] readByteData = new byte[0];
            byte[] readAllByteData = new byte[0];
            // Three flags steer both loops. resultNoError means a frame arrived and the outer loop
            // asks for another; resultDataDownLoad means the transfer ended (last frame, no data,
            // or a wait error); isRetryOver means it ended abnormally. All three are reset before
            // each reply wait.
            bool resultNoError = false;
            bool resultDataDownLoad = false;
            bool isRetryOver = false;
            // nWriteOnly is the number of words written by the final clear and is only ever set to
            // WORKAREACOMMAND_LENGTH.
            int nWriteOnly = 0;

            // Both outputs are set first, so every early return leaves a response code of 0 and an
            // empty path.
            p_nResposeCode = 0;
            p_sReadFileFullPath = string.Empty;

            try
            {
                // With cancel checking on, a missing ProcessWindow counts the same as a user
                // cancel. Callers that run without the splash window must therefore pass false for
                // p_doCancelCheck.
                if (p_doCancelCheck)
                {
                    // CancelCheck
                    if (ProcessingSplashViewModel.ProcessWindow == null)
                    {
                        WriteLogComm("MewCommWorkAreaCommReadCMI(),Top,CancelCheck,ProcessWindow is Nothing");
                    }
                    else
                    {
                        WriteLogComm("MewCommWorkAreaCommReadCMI(),Top,CancelCheck,ProcessWindow.IsCanceld = [" + ProcessingSplashViewModel.ProcessWindow.IsCanceld.ToString() + "]");
                    }

                    if (ProcessingSplashViewModel.ProcessWindow == null || ProcessingSplashViewModel.ProcessWindow.IsCanceld)
                    {
                        // Canceld
                        string TraceMsg = string.Empty;
                        if (ProcessingSplashViewModel.ProcessWindow == null)
                        {
                            TraceMsg = "(ProcessWindow is Nothing)";
                        }
                        WriteLogComm("MewCommWorkAreaCommReadCMI(),Top,Catch CancelRequest" + TraceMsg);
                        // This return happens before any device access, so nothing needs undoing.
                        return (int)CMIConst.ResEthernetCommand.RES_CANCEL;
                    }
                    // CancelCheck
                }

                // The frame counter is reset for each transaction. For every frame, its value is
                // copied into command word 2 after FrameSetting runs.
                m_nFrameCnt = 0;

                // UnitKeyCheck
                if (m_isCommunicatingWorkArea == true)
                {
                    // The work-area flag is still set, so the call refuses with 9 instead of
                    // touching the area. MewCommCheckResponseCode clears this flag once a reply
                    // arrives.
                    nRtn = 9;
                    return nRtn;
                }

                // 通信処理開始
                nCmdRtn = MewComStart(false) ? 0 : -1;

                // If MewComStart fails, nCmdRtn is -1, the whole exchange is skipped, and the
                // final check returns 1.
                if (nCmdRtn == 0)
                {
                    // 作業領域を読み出
                    nResult = MewCommReadCommandArea(WORK_REQUEST_ADDRESS, out nCommand, out nResponseCode, out nWorkAreaAddress);
                    // Reading the area before writing proves the link works and shows whether the
                    // area is free. A failed read returns 1 straight away.
                    if (nResult != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                    {
                        WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Command Area Check1,ReadAddress[" + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                          + "],Read Error(" + nResult.ToString() + ")");
                        // Return 異常
                        nRtn = 1;
                        return nRtn;
                    }

                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Command Area Check1,ReadAddress[" + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                      + "]," + CommonFunc.ConvNumAryToStr(nWorkAreaAddress, WORKAREACOMMAND_LENGTH, 4, "0x", ",", "Null"));

                    // A non-zero command or response word means the area still holds another
                    // exchange, so the call stops without writing over it. An idle area reads 0
                    // and 0, which is what the clear at the end leaves behind.
                    if (nCommand != 0 || nResponseCode != 0)
                    {
                        WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Command Area Check1,Error End(Processing by other)");
                        nRtn = 1;
                        return nRtn;
                    }

                    // 作業領域ライトコマンドを作成
                    nResult = MakeWorkCommand(0, p_nDataID, p_tAddInfo, out nDataSize, out nWorkAreaWriteCommand);
                    // MakeWorkCommand builds the full command from the data ID and additional
                    // info. The code below reads and writes indexes 0 to 11 of it, so it must
                    // yield at least 12 words. Its size output in nDataSize is later overwritten
                    // by each reply's byte count.
                    if (nResult != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                    {
                        nRtn = 1;
                        return nRtn;
                    }

                    // 作業領域クリア時用にCOMMAND_DATAのサイズを退避
                    nWriteOnly = WORKAREACOMMAND_LENGTH;

                    // Set Loop Max Number
                    nCmdCount = 999;

                    // Marks a tool-side transfer as active. The finally block clears it on every
                    // exit, including early returns and exceptions.
                    m_isCommunicatingToolComm = true;
                    // The outer loop makes one pass per frame. Response 5 keeps it going with
                    // another frame, while any end or error flag breaks out; the limit of 999 caps
                    // the number of frames.
                    for (nRetryCount = 0; nRetryCount < nCmdCount; nRetryCount++)
                    {
                        // Cancel is checked again at the top of every frame. Returning here leaves
                        // the area as last written, because the clear near the end is not reached.
                        if (p_doCancelCheck)
                        {
                            // CancelCheck
                            if (ProcessingSplashViewModel.ProcessWindow == null)
                            {
                                WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Retry Top,CancelCheck,ProcessWindow is Nothing");
                            }
                            else
                            {
                                WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Retry Top,CancelCheck,ProcessWindow.IsCanceld = [" + ProcessingSplashViewModel.ProcessWindow.IsCanceld.ToString() + "]");
                            }

                            if (ProcessingSplashViewModel.ProcessWindow == null || ProcessingSplashViewModel.ProcessWindow.IsCanceld)
                            {
                                // Canceld
                                string TraceMsg = string.Empty;
                                if (ProcessingSplashViewModel.ProcessWindow == null)
                                {
                                    TraceMsg = "(ProcessWindow is Nothing)";
                                }
                                WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Retry Top,Catch CancelRequest" + TraceMsg);
                                return (int)CMIConst.ResEthernetCommand.RES_CANCEL;
                            }
                            // CancelCheck
                        }

                        // リトライ回数
                        if (nRetryCount == 0)
                        {
                            // 1回目
                            nWorkAreaWriteCommand[0] = 1;
                            nWorkAreaWriteCommand[3] = 0;
                            // The append offset is reset only on the first frame, because
                            // readAllByteData accumulates across frames.
                            nReadDataSize = 0;
                        }
                        else
                        {
                            // 2回目以降
                            nWorkAreaWriteCommand[0] = 2;
                            nWorkAreaWriteCommand[3] = 0;
                        }
                        // Word 0 is now 1 on the first frame and 2 on later ones. Word 1, the
                        // response slot, is zeroed because MewCommCheckResponseCode treats any
                        // non-zero word 1 as the reply; a stale code from the previous frame would
                        // otherwise be read as this frame's answer.
                        nWorkAreaWriteCommand[1] = 0;

                        // フレーム番号設定処理待ち
                        FrameSetting();

                        // The frame number goes into word 2, the first word of the body written
                        // below.
                        nWorkAreaWriteCommand[2] = m_nFrameCnt;

                        // The inner loop makes up to nConnectCount (4) attempts at the same frame.
                        // Each attempt rewrites the body and header and then waits for a reply.
                        for (nConnectIndex = 0; nConnectIndex < nConnectCount; nConnectIndex++)
                        {
                            if (nConnectIndex != 0)
                            {
                                // On a repeat attempt the response word is zeroed again before
                                // resending.
                                nWorkAreaWriteCommand[1] = 0;
                            }

                            // Copies command words 2 to 11 into a fresh ten-word body. A command
                            // shorter than 12 words would throw here and end the call with 1
                            // through the catch.
                            nWorkAreaClearData = new short[10];
                            Array.Copy(nWorkAreaWriteCommand, 2, nWorkAreaClearData, 0, 10);

                            // The header is words 0 and 1: the command code and the cleared
                            // response slot.
                            nHeader[0] = nWorkAreaWriteCommand[0];
                            nHeader[1] = nWorkAreaWriteCommand[1];

                            #region [Send UNITKEYCheck Command from TOOL to CMI]
                            // ヘッダとトレイラを書き込む
                            if (p_doCancelCheck)
                            {
                                // CancelCheck
                                if (ProcessingSplashViewModel.ProcessWindow == null)
                                {
                                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Before Command Write1,CancelCheck,ProcessWindow is Nothing");
                                }
                                else
                                {
                                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Before Command Write1,CancelCheck,ProcessWindow.IsCanceld = [" + ProcessingSplashViewModel.ProcessWindow.IsCanceld.ToString() + "]");
                                }

                                if (ProcessingSplashViewModel.ProcessWindow == null || ProcessingSplashViewModel.ProcessWindow.IsCanceld)
                                {
                                    // Canceld
                                    string TraceMsg = string.Empty;
                                    if (ProcessingSplashViewModel.ProcessWindow == null)
                                    {
                                        TraceMsg = "(ProcessWindow is Nothing)";
                                    }
                                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Before Command Write1,Catch CancelRequest" + TraceMsg);
                                    // Cancel is checked here before the body write and again
                                    // before the header write. A return between the two leaves the
                                    // new body in the area under the old header.
                                    return (int)CMIConst.ResEthernetCommand.RES_CANCEL;
                                }
                                // CancelCheck
                            }

                            // The body goes in first at WORK_REQUEST_ADDRESS + 2 and the header
                            // after it, so the command code appears in the area only once the body
                            // beside it is in place. A failed write only marks the link offline;
                            // the attempt still goes on to the reply wait.
                            nCmdRtn = MewCommMemWriteOnly(WORK_REQUEST_ADDRESS + 2, 10, nWorkAreaClearData);
                            if (nCmdRtn != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                            {
                                m_isMewCommOnline = false;
                            }

                            // ヘッダを書き込む
                            if (p_doCancelCheck)
                            {
                                // CancelCheck
                                if (ProcessingSplashViewModel.ProcessWindow == null)
                                {
                                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Before Command Write2,CancelCheck,ProcessWindow is Nothing");
                                }
                                else
                                {
                                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Before Command Write2,CancelCheck,ProcessWindow.IsCanceld = [" + ProcessingSplashViewModel.ProcessWindow.IsCanceld.ToString() + "]");
                                }

                                if (ProcessingSplashViewModel.ProcessWindow == null || ProcessingSplashViewModel.ProcessWindow.IsCanceld)
                                {
                                    // Canceld
                                    string TraceMsg = string.Empty;
                                    if (ProcessingSplashViewModel.ProcessWindow == null)
                                    {
                                        TraceMsg = "(ProcessWindow is Nothing)";
                                    }
                                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Before Command Write2,Catch CancelRequest" + TraceMsg);
                                    return (int)CMIConst.ResEthernetCommand.RES_CANCEL;
                                }
                                // CancelCheck
                            }

                            // The header write puts the command code in word 0 and zero in word 1.
                            // This is the state MewCommCheckResponseCode watches: it succeeds once
                            // word 0 still equals this code and word 1 has become non-zero.
                            nCmdRtn = MewCommMemWriteOnly(WORK_REQUEST_ADDRESS, 2, nHeader);

                            WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Command Write,WriteAddress[" + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
                              + CommonFunc.ConvNumAryToStr(nWorkAreaWriteCommand, 0, 4, "0x", ",", "Null"));

                            // As with the body, a header write error is logged and marks the link
                            // offline but does not end the attempt.
                            if (nCmdRtn != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                            {
                                WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Command Write,WriteAddress[" + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],Write Error(" + nCmdRtn.ToString() + ")");
                                m_isMewCommOnline = false;
                            }

                            // The flags are cleared before every reply wait, so a result from an
                            // earlier attempt cannot carry over.
                            resultNoError = false;
                            resultDataDownLoad = false;
                            isRetryOver = false;
                            #endregion

                            #region [Waiting UNITKEY Response]
                            // レスポンス待ち
                            WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Response Waiting Start,ReadAddress[" + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "]");
                            // The wait always uses the timed retry mode, whatever p_nRetryFlg
                            // says. That flag is consulted only after the reply, to decide whether
                            // the frame is tried again.
                            nResult = MewCommCheckResponseCode(nWorkAreaWriteCommand[0], (int)CMIConst.TimeoutRetry.RETRY, out nResponseCode, out nWorkAreaAddress);
                            if (nResult == (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                            {
                                WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Response Getting Success,ReadAddress[" + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                  + "],ResponseCD[" + CommonFunc.ConvHexStr(nResponseCode, 4, "0x") + "],"
                                  + CommonFunc.ConvNumAryToStr(nWorkAreaAddress, 0, 4, "0x", ",", "Null"));
                                //------------------------------------------------------------
                                // 確認応答格納エリアのレスポンスコードが"確認応答ありません"（18）
                                // または確認応答格納エリアのレスポンスコードが正常以外は異常終了
                                //------------------------------------------------------------
                                p_nResposeCode = nResponseCode;

                                // Response 5 reads the frame and asks for the next one. Response
                                // 16 reads this frame and ends. Response 18 ends with no data read
                                // and no file written. The listed error codes end with 1. Any
                                // other code sets no flag, so handling depends on p_nRetryFlg
                                // below.
                                switch (nResponseCode)
                                {
                                    // 1000-REQUEST-DATA-CHECK
                                    case 5:         // Normal
                                        resultNoError = true;
                                        break;

                                    case 18:        // NO Data
                                        resultDataDownLoad = true;
                                        break;

                                    case 16:
                                        resultDataDownLoad = true;
                                        break;

                                    case 17:
                                    case 64:
                                    case 65:
                                    case 96:
                                    case 97:
                                    case 98:
                                    case 99:
                                    case 100:
                                        nRtn = 1;
                                        isRetryOver = true;
                                        break;
                                    default:        // etc
                                        break;
                                }
                                // 1000-REQUEST-DATA-EXIT
                            }
                            else
                            {
                                // MewCommCheckResponseCodeの結果がタイムアウト、abort、エラーの場合はこのパスに入る
                                if (nResult == (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_TIMEOUT_CMI)
                                {
                                    // 処理有り
                                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Response Getting Error(Timeout CMI)");
                                    // A CMI-side timeout ends the transaction with that code. The
                                    // break leaves only the inner attempt loop, and the flags it
                                    // sets then stop the outer loop as well.
                                    nRtn = (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_TIMEOUT_CMI;
                                    resultDataDownLoad = true;
                                    isRetryOver = true;
                                    break;
                                }
                                else if (nResult == (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_TIMEOUT_UNIT)
                                {
                                    // 処理有り
                                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Response Getting Error(Timeout UNIT)");
                                    // MewCommCheckResponseCode reports a unit timeout when words 0
                                    // and 1 both read back as 0. It is handled like the CMI
                                    // timeout.
                                    nRtn = (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_TIMEOUT_UNIT;
                                    resultDataDownLoad = true;
                                    isRetryOver = true;
                                    break;
                                }
                                else if (nResult == (int)CMIConst.ResEthernetCommand.RES_CANCEL)
                                {
                                    // 中断
                                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Response Getting,Abort");
                                    // A cancel reply returns RES_CANCEL, and the clear write after
                                    // the loops is skipped for this code.
                                    nRtn = (int)CMIConst.ResEthernetCommand.RES_CANCEL;
                                    resultDataDownLoad = true;
                                    isRetryOver = true;
                                    break;
                                }

                                // Any other wait failure, such as a read error or word 0 changed
                                // to another code, ends the transfer with nRtn still at 1.
                                WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Response Getting Error(" + nResult.ToString() + ")");
                                resultDataDownLoad = true;
                                isRetryOver = true;
                                break;
                            }
                            #endregion

                            if (resultNoError == true || resultDataDownLoad == true)
                            {
                                #region [Read Data]
                                // The byte count is word 3 read as unsigned. For example, 0x3E80
                                // gives 16000 and is accepted, while 0xFFFF gives 65535 rather
                                // than -1 and is rejected by the range check below.
                                nDataSize = (int)(ushort)nWorkAreaAddress[3];

                                // Response 18 means there is nothing to fetch, so the data read is
                                // skipped.
                                if (nResponseCode != 18)
                                {

                                    // Each frame may carry 1 to 16000 bytes. Zero or anything
                                    // larger is a size error that ends the transfer without a
                                    // file.
                                    if (nDataSize > 0 && nDataSize <= 16000)
                                    {
                                        // データを読み込む
                                        nCmdRtn = MewCommMemReadOnlyByte(WORK_DATA_ADDRESS, nDataSize, out readByteData);
                                        if (nCmdRtn != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                                        {
                                            m_isMewCommOnline = false;
                                        }
                                        WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:ReadDataArea,ReadAddress[" + CommonFunc.ConvHexStr(WORK_DATA_ADDRESS, 5, "0x") + "],"
                                          + CommonFunc.ConvNumAryToStr(readByteData, 16, 4, "0x", ",", "Null") + "...");

                                        // Grows the buffer by this frame's size and appends at
                                        // nReadDataSize. Example: after a 16000-byte frame, a
                                        // 300-byte frame resizes it to 16300 and fills offsets
                                        // 16000 to 16299.
                                        Array.Resize(ref readAllByteData, readAllByteData.Length + nDataSize);
                                        Array.Copy(readByteData, 0, readAllByteData, nReadDataSize, nDataSize);
                                        nReadDataSize += nDataSize;
                                    }
                                    else
                                    {
                                        // アドレスデータ数指定の範囲外(頭の数byteのみ解釈され全データは使用できない可能性がある)
                                        WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Response Getting,DataSizeError "
                                          + "DataSizeAreaValue[" + CommonFunc.ConvHexStr(nDataSize, 4, "0x") + "]");

                                        // イテレータ終了エラー
                                        resultDataDownLoad = true;
                                        // Setting both flags ends the transfer abnormally: no file
                                        // is written, but the area is still cleared.
                                        isRetryOver = true;
                                    }
                                }
                                #endregion
                            }

                            // The attempt loop is left on any flag or when retrying is off. Only a
                            // reply with an unlisted response code, with retry on, reaches the
                            // else branch.
                            if (resultDataDownLoad == true || resultNoError == true || isRetryOver == true || p_nRetryFlg != (int)CMIConst.TimeoutRetry.RETRY)
                            {
                                break;
                            }
                            else
                            {
                                // リトライする場合はIOリフレッシュ待ちをいれる必要がある
                                WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Retry");
                                // Waits 100 ms for the I/O refresh before looking at the area
                                // again.
                                Thread.Sleep(100);

                                // 作業領域を読み出
                                nResult = MewCommReadCommandArea(WORK_REQUEST_ADDRESS, out nCommand, out nResponseCode, out nWorkAreaAddress);
                                // A failed re-read returns 1 at once, which also skips the clear.
                                if (nResult != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                                {
                                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Command Area Check2,ReadAddress[" + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                      + "],Read Error(" + nResult.ToString() + ")");
                                    // Return 異常
                                    nRtn = 1;
                                    return nRtn;
                                }

                                WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Command Area Check2,ReadAddress[" + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                  + "]," + CommonFunc.ConvNumAryToStr(nWorkAreaAddress, WORKAREACOMMAND_LENGTH, 4, "0x", ",", "Null"));

                                // If the unit has zeroed both the command and response words, the
                                // request is gone and the call ends as a timeout with 1. Otherwise
                                // the next attempt resends the same frame.
                                if (nCommand == 0 && nResponseCode == 0)
                                {
                                    WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Command Area Check2,Timeout");
                                    nRtn = 1;
                                    isRetryOver = true;
                                    break;
                                }
                            }
                            // Moves on to the next attempt. After the fourth, nConnectIndex equals
                            // nConnectCount and the check below turns this into -4.
                            continue;
                        }

                        // nConnectIndex reaches nConnectCount only when all four attempts ran
                        // without breaking out.
                        if (nConnectIndex >= nConnectCount)
                        {
                            resultDataDownLoad = true;
                            isRetryOver = true;
                            nRtn = -4;
                        }

                        // Response 5 sets neither flag, so the outer loop goes on to request the
                        // next frame with command 2.
                        if (resultDataDownLoad == true || isRetryOver == true)
                        {
                            break;
                        }
                    }

                    // The file is written only when the transfer ended without error and the last
                    // response code was not 18. A no-data answer therefore leaves
                    // p_sReadFileFullPath empty.
                    if (isRetryOver == false && p_nResposeCode != 18)
                    {
                        // All gathered bytes go into one file, with m_isCompressed passed through.
                        // A write failure returns 1 before the area is cleared.
                        nResult = MewCommFileWriteMeltByte(p_nDataID, readAllByteData, m_isCompressed, out p_sReadFileFullPath);
                        if (nResult != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                    }

                    // After an end or an error, the area is cleared so the next exchange finds
                    // command 0 and response 0 in its idle check. The clear is skipped on cancel,
                    // and also when the 999-frame limit ends the loop with neither flag set.
                    if (nRtn != (int)CMIConst.ResEthernetCommand.RES_CANCEL && (resultDataDownLoad == true || isRetryOver == true))
                    {
                        #region [Clear Send TOOL to CMI]
                        // 作業領域データクリア
                        nWorkAreaWriteCommand[0] = 0;
                        nWorkAreaWriteCommand[1] = 0;
                        nWorkAreaWriteCommand[2] = 0;
                        nWorkAreaWriteCommand[3] = 0;
                        nWorkAreaWriteCommand[5] = 0;
                        nWorkAreaWriteCommand[4] = 0;
                        nWorkAreaWriteCommand[6] = 0;
                        nWorkAreaWriteCommand[7] = 0;
                        nWorkAreaWriteCommand[8] = 0;
                        nWorkAreaWriteCommand[9] = 0;
                        nWorkAreaWriteCommand[10] = 0;
                        nWorkAreaWriteCommand[11] = 0;

                        // 作業領域クリアをライト
                        nWriteOnly = WORKAREACOMMAND_LENGTH;

                        // Cancel is checked once more before the clear; a cancel here returns
                        // without zeroing the area.
                        if (p_doCancelCheck)
                        {
                            // CancelCheck
                            if (ProcessingSplashViewModel.ProcessWindow == null)
                            {
                                WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Before Command Clear Write,CancelCheck,ProcessWindow is Nothing");
                            }
                            else
                            {
                                WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Before Command Clear Write,CancelCheck,ProcessWindow.IsCanceld = [" + ProcessingSplashViewModel.ProcessWindow.IsCanceld.ToString() + "]");
                            }

                            if (ProcessingSplashViewModel.ProcessWindow == null || ProcessingSplashViewModel.ProcessWindow.IsCanceld)
                            {
                                // Canceld
                                string TraceMsg = string.Empty;
                                if (ProcessingSplashViewModel.ProcessWindow == null)
                                {
                                    TraceMsg = "(ProcessWindow is Nothing)";
                                }
                                WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Before Command Clear Write,Catch CancelRequest" + TraceMsg);
                                return (int)CMIConst.ResEthernetCommand.RES_CANCEL;
                            }
                            // CancelCheck
                        }

                        WriteLogComm("MewCommWorkAreaCommReadCMI(),ToolComm:Command Clear Writing,WriteAddress[" + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
                          + CommonFunc.ConvNumAryToStr(nWorkAreaWriteCommand, 0, 4, "0x", ",", "Null"));

                        // Writes the zeroed command, header included, from WORK_REQUEST_ADDRESS in
                        // one call. A failure only marks the link offline, but because nCmdRtn is
                        // checked last, the final result then becomes 1.
                        nCmdRtn = MewCommMemWriteOnly(WORK_REQUEST_ADDRESS, nWriteOnly, nWorkAreaWriteCommand);
                        if (nCmdRtn != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            WriteLogComm("MewCommWorkAreaCommWriteCMI(),ToolComm:Command Clear Writing Error(" + nCmdRtn.ToString() + ")");
                            m_isMewCommOnline = false;
                        }
                        #endregion
                    }
                }

                // The last recorded command result (nCmdRtn) takes priority: if it failed, the
                // call returns 1. Otherwise a clean finish returns the no-error code, and an
                // abnormal end keeps nRtn as set above: a timeout code, RES_CANCEL, -4 or 1.
                if (nCmdRtn != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                {
                    nRtn = 1;
                }
                else if (isRetryOver == false)
                {
                    nRtn = (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR;
                }
                return nRtn;
            }
            catch (Exception e)
            {
                // Any exception is traced and reported as 1, and m_isCommunicatingToolComm is
                // still cleared by finally.
                TRACE(e);
                nRtn = 1;
                return nRtn;
            }
            finally
            {
                m_isCommunicatingToolComm = false;
            }
        }

        /// <summary>
        /// ユニットレスポンスを確認する
        /// </summary>
        /// <param name="p_nWriteCode">レスポンスコード</param>
        /// <param name="p_nTimeoutFlg">タイムアウト判定用フレーム</param>
        /// <param name="p_nResponseCode">レスポンスコード</param>
        /// <param name="p_nReadCommand">読み込みデータ</param>
        /// <returns>正常：0　Abort：1　エラー:2</returns>
        public static int MewCommCheckResponseCode(short p_nWriteCode, int p_nTimeoutFlg, out short p_nResponseCode, out short[] p_nReadCommand)
        {
            // nRtn starts at 1, which also stands for a failed read, because a read failure breaks
            // out without changing it.
            int nRtn = 1;
            int nRtnCmd = 0;
            int nDataSize;
            DateTime dt;
            bool isComplete = false;

            // p_nResponseCode stays 99 unless a completed reply is seen.
            p_nResponseCode = 99;
            p_nReadCommand = null;

            try
            {
                // If MewComStart fails, polling is skipped, and nRtnCmd of -1 forces the result to
                // 1 below.
                nRtnCmd = MewComStart(false) ? 0 : -1;

                if (nRtnCmd == 0)
                {
                    // The start time is measured against m_nTimeout seconds in the timeout check.
                    dt = System.DateTime.Now;

                    nDataSize = WORKAREACOMMAND_LENGTH;
                    p_nReadCommand = new short[nDataSize];

                    // Each pass reads WORKAREACOMMAND_LENGTH words from the area and leaves only
                    // through one of the exits below.
                    while (1 == 1)
                    {
                        // 作業領域
                        nRtnCmd = MewCommMemReadOnly(WORK_REQUEST_ADDRESS, (int)nDataSize, out p_nReadCommand);
                        if (nRtnCmd != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            break;
                        }

                        // 「要求完了する前で作業領域（１）」が要求データと等しいかどうか
                        if (p_nReadCommand[0] != p_nWriteCode)
                        {
                            //トランザクション強制終了の場合
                            if (p_nReadCommand[0] == 32)
                            {
                                // When word 0 holds 32 instead of the written code, the method
                                // answers RES_CANCEL, which the read transaction treats as an
                                // abort.
                                nRtn = (int)CMIConst.ResEthernetCommand.RES_CANCEL;
                                break;
                            }

                            //UNITの状態が不定の場合
                            //作業領域(1)と作業領域(2)が0
                            if (p_nReadCommand[0] == 0 && p_nReadCommand[1] == 0)
                            {
                                // Words 0 and 1 both at 0 mean the request is no longer in the
                                // area; this is reported as a unit timeout.
                                nRtn = (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_TIMEOUT_UNIT;
                                break;
                            }
                            else
                            {
                                //正しいヘッダが書いてあるがコマンドが上書きされた場合
                                nRtn = 1;
                                // Any other code in word 0 ends the wait with 1.
                                break;
                            }
                        }

                        // 「要求完了する前通信完了（２）」が要求成功かどうか
                        if (p_nReadCommand[0] == p_nWriteCode && p_nReadCommand[1] != 0)
                        {
                            // 上位の普通通信中フラグをリセットする
                            p_nResponseCode = p_nReadCommand[1];
                            // isComplete is never set to true, so every completed reply clears
                            // m_isCommunicatingWorkArea, the flag under which
                            // MewCommWorkAreaCommReadCMI refuses to start.
                            m_isCommunicatingWorkArea = isComplete;

                            // Word 0 still matching and word 1 non-zero is the only success exit.
                            // A zero word 1 means the unit has not answered yet.
                            nRtn = (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR;
                            break;
                        }

                        // タイムアウト待ちをするかどうかのフラグ判定
                        if (p_nTimeoutFlg == (int)CMIConst.TimeoutRetry.RETRY)
                        {
                            // タイムアウトチェック
                            if (dt.AddSeconds(m_nTimeout) < DateTime.Now)
                            {
                                // The wait times out on the first poll made more than m_nTimeout
                                // seconds after the start. Example: with m_nTimeout of 3, about
                                // sixty 50 ms sleeps pass before it ends, plus the time the reads
                                // take.
                                nRtn = (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_TIMEOUT_CMI;
                                break;
                            }
                        }
                        else
                        {
                            // Without retry the area is read once, and an unanswered request
                            // returns 1 immediately.
                            nRtn = 1;
                            break;
                        }

                        // UIThread固まるのを防止のスリープ
                        System.Threading.Thread.Sleep(50);
                    }
                }

                // A non-zero nRtnCmd, from MewComStart or the last read, turns the result into 1.
                if (nRtnCmd != 0)
                {
                    nRtn = 1;
                }
                // 普通通信終了
            }
            catch (Exception e)
            {
                // Exceptions are traced and returned as 1.
                TRACE(e);
                nRtn = 1;
            }
            return nRtn;
        }

        /// <summary>
        /// 作業領域のデータ（16バイト）を読み出す
        /// </summary>
        /// <param name="p_nAddress">作業領域の先頭アドレス</param>
        /// <param name="p_nCommand">作業領域（１）</param>
        /// <param name="p_nResponseCode">作業領域（２）</param>
        /// <param name="p_nCommandData">dummy</param>
        /// <returns>正常：0　ポーリングプロトコルで使用した値：1　CMIで使用した値：3　エラーのその他の値</returns>
        public static int MewCommReadCommandArea(int p_nAddress, out short p_nCommand, out short p_nResponseCode, out short[] p_nCommandData)
        {
            int nRtn = 1;
            int nRtnCmd = 0;
            // Both outputs start at 255, so a failed read cannot look like an idle area, which
            // callers test as 0 and 0.
            p_nCommand = 255;
            p_nResponseCode = 255;
            p_nCommandData = null;

            try
            {
                // When the connection cannot be started, the -1 is returned as is.
                nRtnCmd = MewComStart(false) ? 0 : -1;
                if (nRtnCmd == 0)
                {
                    int nDataSize = WORKAREACOMMAND_LENGTH;

                    int nAddress = p_nAddress;

                    p_nCommandData = new short[nDataSize];

                    // 作業領域
                    nRtnCmd = MewCommMemReadOnly(nAddress, (int)nDataSize, out p_nCommandData);
                    // Only words 0 and 1 are split out. The whole area stays available through
                    // p_nCommandData, which callers log and from which the read transaction takes
                    // word 3.
                    if (nRtnCmd == (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                    {
                        p_nCommand = p_nCommandData[0];
                        p_nResponseCode = p_nCommandData[1];
                        nRtn = (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR;
                    }
                    else
                    {
                        // Read errors are passed through unchanged.
                        nRtn = nRtnCmd;
                    }
                }
                else
                {
                    nRtn = nRtnCmd;
                }
            }
            catch (Exception e)
            {
                // Exceptions go to CommonFunc.ProcException and return 1.
                CommonFunc.ProcException(e, true);
                nRtn = 1;
            }
            return nRtn;
        }

        //==========================================================================
        /// <summary>
        /// ダウンロードファイルのファイル名を作成する
        /// </summary>
        /// <param name="p_nDataID">転送データのタイプを示すコマンド</param>
        /// <param name="p_sFileName">作成したファイル名(拡張子なし)</param>
        /// <returns>正常：0　異常:1</returns>
        //==========================================================================
        public static int MewCommMakeFileName(int p_nDataID, out string p_sFileName)
        {
            int nRtn = 1;
            string sFileName = string.Empty;
            string sVerNo = string.Empty;

            p_sFileName = string.Empty;

            try
            {
                // ファイル名を作る
                sVerNo = GetVersionNo();

                // Ids outside the TOOL_COMM_FILETYPE table fall back to a fixed prefix instead of
                // throwing.
                if (p_nDataID >= 0 && p_nDataID < TOOL_COMM_FILETYPE.GetLength(0))
                {
                    // The type prefix plus FILEVERSION forms a format string, and its {0} receives
                    // the version number.
                    sFileName = TOOL_COMM_FILETYPE[p_nDataID] + FILEVERSION;
                }
                else
                {
                    // 該当なしは"XXX_0000"
                    sFileName = "XXX_{0}";
                }

                // Example: for an unknown id and a version string of 0100, the name becomes
                // XXX_0100.
                p_sFileName = string.Format(sFileName, sVerNo);
                nRtn = (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR;
            }
            catch (Exception e)
            {
                // Exceptions, such as a format error, leave the result at 1 and the name empty.
                CommonFunc.ProcException(e, true);
            }
            return nRtn;
        }

        //==========================================================================
        /// <summary>
        /// ダウンロードファイル名からデータタイプを取得する
        /// </summary>
        /// <param name="p_sFileName">ファイル名(拡張子なし)</param>
        /// <param name="p_DataID">ダウンロードファイルのタイプ</param>
        /// <returns>成功：true　失敗：false</returns>
        //==========================================================================
        public static bool MewCommGetDataIDFromFileName(string p_sFileName, out short p_DataID)
        {
            bool bRtn = false;
            string sFileType = string.Empty;

            p_DataID = 0;
            short s = 0;

            try
            {
                // The name needs at least 8 characters and an underscore after the first
                // character; the data type is then taken from the first 3 characters only.
                // Example: ABC_0100 gives ABC.
                if (p_sFileName.Length >= 8 && p_sFileName.IndexOf("_") > 0)
                {
                    // 転送ファイル種類
                    sFileType = p_sFileName.Substring(0, 3);
                }
                else
                {
                    bRtn = false;
                    return bRtn;
                }

                // 検索して一番最初に見つけた物を格納する
                for (s = 0; s < TOOL_COMM_FILETYPE.Length; s++)
                {
                    // This is a linear search where the first match wins, so a prefix listed twice
                    // maps to the lower id.
                    if (sFileType == TOOL_COMM_FILETYPE[s])
                    {
                        p_DataID = s;
                        break;
                    }
                }

                // True is returned even when no prefix matched, and p_DataID is then left at 0.
                bRtn = true;
            }
            catch (Exception e)
            {
                // A null name throws on Length and ends here, returning false.
                CommonFunc.ProcException(e, true);
            }
            return bRtn;
        }

        /// <summary>
        /// Command:Data Transfer Performed of PC to UNIT
        /// Build Data
        /// 逐次書くデータを見極めて、書いたデータを全て送り終わったら全データ送信完了を判断する。
        /// </summary>
        /// <returns>正常:0 異常:1</returns>
        public static int MewCommToolCommSendAllData(ref ProjectFileDataClass pj, out short p_nResponseCode)
        {
            int nRtn = 1;
            int nCmdRtn = 1;
            int i = 0;

            short nDivision = 129;
            short nDataId = 0;
            int nRetryFlg = (int)CMIConst.TimeoutRetry.RETRY;

            // 作業領域ライトコマンドを作成
            MewtocolManager.TAdditionalInfo tAddInfo = new MewtocolManager.TAdditionalInfo();
            string sFileFullPath = string.Empty;
            short nStatus = 0;

            int nCount = 0;

            //ダウンロードの必要なフラグがセットしている場合はダウンロードする場合
            p_nResponseCode = 0;

            try
            {
                // UNIT_DOWNLOAD_DATAの定義数分ループ
                for (i = 0; i < UNIT_DOWNLOAD_DATA.GetLength(0); i++)
                {
                    // Each row of UNIT_DOWNLOAD_DATA holds a data id in column 0 and a size in
                    // column 1. When the CMI firmware version is 256, the comment, torque limit
                    // and PIM rows are skipped.
                    ushort usFirmVersion = App.FIRM_VERSION_CMI;
                    if ((usFirmVersion == 256)
                      && (UNIT_DOWNLOAD_DATA[i, 0] == (int)CMIConst.Data.TOOL_DATA_COMMENT
                        || UNIT_DOWNLOAD_DATA[i, 0] == (int)CMIConst.Data.TOOL_DATA_MEMORY_MAP_COMMON_TORQUE_LIMIT_AREA
                        || UNIT_DOWNLOAD_DATA[i, 0] == (int)CMIConst.Data.TOOL_DATA_PIM))
                    {
                        // DA200の場合、一部のデータはダウンロードしない
                        continue;
                    }

                    // checkOnlineWithSetResut runs before each row, and again after a failed
                    // transfer.
                    checkOnlineWithSetResut();

                    // 命令コードをセットする
                    nDataId = (short)UNIT_DOWNLOAD_DATA[i, 0];

                    // コマンドのサイズ
                    nCount = UNIT_DOWNLOAD_DATA[i, 1];

                    // With SkipDownloadCommentArea set, reaching the comment row stops the whole
                    // loop, so rows listed after it are not sent either.
                    if (nDataId == (int)CMIConst.Data.TOOL_DATA_COMMENT && SkipDownloadCommentArea)
                    {
                        break;
                    }

                    // Rows whose size is 0 are passed over without building a file.
                    if (nCount == 0)
                    {
                        continue;
                    }

                    // ファイルを作成
                    nCmdRtn = MewCommToolCommMakeFileData(ref pj, nDataId, out sFileFullPath);
                    // A file build failure stops the loop, and its code is returned.
                    if (nCmdRtn != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                    {
                        nRtn = nCmdRtn;
                        break;
                    }

                    // 転送開始からデータの終了まで作業領域のステータスをDATA(1)に設定
                    nStatus = 1;
                    GetProcessingDivision(nDataId, nStatus, out nDivision);
                    nRetryFlg = (int)CMIConst.TimeoutRetry.RETRY;

                    WriteLogComm("MewCommToolCommSendAllData(),ToolComm:Download Process Start");
                    // Each file is sent through MewCommWorkAreaCommWriteCMI with an empty
                    // TAdditionalInfo and retry on. The first failure stops the loop, and its code
                    // is returned.
                    nCmdRtn = MewCommWorkAreaCommWriteCMI(nDataId, tAddInfo, nRetryFlg, sFileFullPath, out p_nResponseCode
                      , true);
                    if (nCmdRtn != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                    {
                        WriteLogComm("MewCommToolCommSendAllData(),ToolComm:Download Process Error(" + nCmdRtn.ToString() + ")");
                        checkOnlineWithSetResut();
                        nRtn = nCmdRtn;
                        break;
                    }
                    WriteLogComm("MewCommToolCommSendAllData(),ToolComm:Download Process End");
                }

                // Success depends on the last build or transfer made in the loop. A run where
                // every row is skipped keeps nCmdRtn at its initial 1 and returns 1.
                if (nCmdRtn == (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                {
                    nRtn = (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR;
                }
            }
            catch (Exception e)
            {
                // Exceptions go to ProcException and leave nRtn at 1.
                CommonFunc.ProcException(e, true);
            }
            return nRtn;
        }

        /// <summary>
        /// Command:Data Transfer Performed of PC to UNIT
        /// </summary>
        /// <param name="p_nDataID">送りたいデータの種類</param>
        /// <param name="p_sFileFullPath">送りたいファイルのパスを含んだフルパスが返る</param>
        /// <returns>正常:0 異常:1</returns>
        public static int MewCommToolCommMakeFileData(ref ProjectFileDataClass pj, int p_nDataID, out string p_sFileFullPath)
        {
            int nRtn = 1;
            ushort[] makePram = new ushort[0];
            string sDownFolderFullPath = string.Empty;
            string sFileName = string.Empty;
            string sTempFilename = string.Empty;
            bool isCreateFileWrite = true;

            p_sFileFullPath = string.Empty;

            try
            {
                sDownFolderFullPath = string.Empty;

                //ダウンロードするファイルを格納するためのフォルダを作成
                if (CommonFunc.createWorkFolderForTempFiles_Download(ref sDownFolderFullPath) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                {
                    // The file goes into a temporary download folder created here; failing to
                    // create it returns 1.
                    return 1;
                }

                // The name comes from MewCommMakeFileName and has no extension yet.
                if (MewCommMakeFileName(p_nDataID, out sFileName) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                {
                    nRtn = 1;
                    return nRtn;
                }

                sTempFilename = System.IO.Path.Combine(sDownFolderFullPath, sFileName);

                // Data types fall into three groups. ENI, name, NMT and PIM files are written by
                // their own generators; ids 6, 7, 8 and 10 create no file; the rest fill makePram,
                // which is written below as bytes.
                switch (p_nDataID)
                {
                    case (int)CMIConst.Data.TOOL_DATA_ENI:
                        // The ENI generator writes its XML file itself under the name plus
                        // XMLEXTENSION, so the generic write is turned off.
                        sTempFilename = sTempFilename + XMLEXTENSION;
                        if (!App.Doc.SettingEtherCatDialog.TopMaster.GenerateOnlyEni(sTempFilename))
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        isCreateFileWrite = false;
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_NIMM:
                        // CreateNameFile writes the .nam file itself, so the generic write is off
                        // here too.
                        sTempFilename = sTempFilename + ".nam";
                        if (!App.Doc.SettingEtherCatDialog.CreateNameFile(sTempFilename))
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        isCreateFileWrite = false;
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_NMT_SETTING:
                        // saveEcNadFile receives the bare name, with no extension added here.
                        if (ProjectFileDataClass.saveEcNadFile(App.Doc, sTempFilename, true) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        isCreateFileWrite = false;
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_CAM_PATTERN:
                        // The builders return the data as 16-bit words in makePram. A result other
                        // than no-error returns 1 without writing anything.
                        if (pj.makeUnitDownloadData_CamPattern(out makePram) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_MEMORY_MAP_COMMON_POSITIONING_TABLE:
                        if (pj.makeUnitDownloadData_MemoryMapCommon_PositioningTable(out makePram) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        break;
                    // These ids write nothing, yet the path below is still returned to the caller.
                    case 6:
                        isCreateFileWrite = false;
                        break;
                    case 7:
                        isCreateFileWrite = false;
                        break;
                    case 8:
                        isCreateFileWrite = false;
                        break;
                    case 10:
                        isCreateFileWrite = false;
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_MC_AXIS_GROUP_AREA:
                        if (pj.makeUnitDownloadData_MemoryMapCommon_AxisGroupArea(out makePram) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_MEMORY_MAP_COMMON_SPEED_LIMIT_AREA:
                        if (pj.makeUnitDownloadData_MemoryMapCommon_SpeedLimitArea(out makePram) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_MEMORY_MAP_COMMON_TORQUE_LIMIT_AREA:
                        if (pj.makeUnitDownloadData_MemoryMapCommon_TorqueLimitArea(out makePram) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_SYNCHRONIZATION_MONITOR_AREA:
                        if (pj.makeUnitDownloadData_SynchronizationSettings_SynchronizationMonitorArea(out makePram) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_MEMORY_MAP_COMMON_SYSTEM_AREA:
                        if (pj.makeUnitDownloadData_MemoryMapCommon_SystemSettingsArea(out makePram) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_MEMORY_MAP_COMMON_AXIS_PARAMETER_AREA:
                        if (pj.makeUnitDownloadData_MemoryMapCommon_AxisParameterArea(out makePram) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_SYNCHRONIZATION_SETTING:
                        if (pj.makeUnitDownloadData_SynchronizationSettings(out makePram) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_COMMENT:
                        if (pj.makeUnitDownloadData_CommentData(out makePram) != (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR)
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        break;
                    case (int)CMIConst.Data.TOOL_DATA_PIM:
                        // PIM data is saved by SaveEcPimFile under the name plus .pim.
                        sTempFilename = sTempFilename + ".pim";
                        if (!App.Doc.SettingEtherCatDialog.SaveEcPimFile(sTempFilename))
                        {
                            nRtn = 1;
                            return nRtn;
                        }
                        isCreateFileWrite = false;
                        break;
                    // Unlisted ids keep the empty makePram, so the generic write creates a file
                    // from an empty word array.
                    default:
                        break;
                }

                if (isCreateFileWrite == true)
                {
                    // convWordArrayToByteArray turns the word array into bytes, with false as its
                    // second argument. File.WriteAllBytes creates the file or overwrites an
                    // existing one.
                    System.IO.File.WriteAllBytes(sTempFilename, ProjectFileDataClass.convWordArrayToByteArray(makePram, false));
                }

                // The path is returned for every successful case, including ids that wrote no
                // file, and it includes any extension added above.
                p_sFileFullPath = sTempFilename;
                nRtn = (int)CMIConst.ResEthernetCommand.RES_CMI_COMMAND_NOERROR;
            }
            catch (Exception e)
            {
                // Exceptions from the generators or the file write are reported by ProcException
                // and return 1 with an empty path.
                CommonFunc.ProcException(e, true);
            }
            return nRtn;
        }
        #endregion

    }
}
