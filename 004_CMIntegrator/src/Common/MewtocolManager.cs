/*
 * Runs three request/response exchanges with a device through a shared work area: a FROM write, a
 * FROM initialization, and an abort of a pending command. Each one refuses to start while
 * m_isCommunicatingWorkArea is set and opens the link with MewComStart. It then reads the command
 * area at WORK_REQUEST_ADDRESS, builds a frame with MakeWorkCommand, writes the response slice
 * first and the two-word NCode01 field second, and waits for the reply through
 * MewCommCheckResponseCode. The write and initialize paths refuse a busy area and re-send after an
 * "18" reply, while the abort path sends once without a busy check. Afterwards each may zero the
 * command area, and every failed MewCommMemWriteOnly or MewCommMemReadOnly transfer sets the
 * static m_isMewCommOnline flag to false.
 */
using System;
using System.Threading;

namespace CMIntegrator.Common
{
    public partial class MewtocolManager
    {
        #region 通信機能
        /// <summary>
        /// Writes the mew comm work area comm write from.
        /// </summary>
        /// <param name="p_bSysmem">if set to <c>true</c> [p_b sysmem].</param>
        /// <param name="p_nResponseCode">The p_n response code.</param>
        /// <returns>System.Int32.</returns>
        public static Int32 MewCommWorkAreaCommWriteFRom(bool p_bSysmem, out Int16 p_nResponseCode)
        {
            // Only the log text depends on p_bSysmem here; the flag's real effect is the
            // additionalInfo01 value chosen inside the try block.
            if (p_bSysmem == true)
            {
                WriteLogComm("MewCommWorkAreaCommWriteFRom(),START,Writing from System Memory");
            }
            else
            {
                WriteLogComm("MewCommWorkAreaCommWriteFRom(),START,Writing from User Memory");
            }
            //
            Int32 nRet = (int)eRetCode.RETSTS_STD_ERR;
            //
            Int32 nRetMewComm = (int)eRetCode.RETSTS_NML_END;
            Int32 nCnt = 0;
            // Bounds the retry loop. Each retry after an "18" reply sleeps 100 ms, so 9,999,999
            // passes would spend at least 999,999.9 seconds (about 11.6 days) sleeping before the
            // counter alone ends the loop.
            Int32 nCntMax = 9999999;
            Int32 nRetGetStatus = (int)eRetCode.RETSTS_STD_ERR;
            Int32 nRetGetMewCommStatus;
            // Reused as the out buffer of every read below, so after each call it holds only the
            // latest command-area or data snapshot.
            Int16[] arySendBufWork = new Int16[0];
            Int16[] arySendData = new Int16[0];
            // Holds the first two words of the frame so that the NCode01 field can be written on
            // its own, after the response slice.
            Int16[] arySendNCode01 = new Int16[2];
            Int16 nReadNCode01 = 0;
            // boolLoopEnd stops the loop and allows the command-area clear below.
            // boolLoopLoopSecondEnd stops the loop and keeps the result from becoming
            // RETSTS_NML_END. A "10" or DEVPDISUSE reply sets only the first flag, so only those
            // two replies count as success.
            Boolean boolLoopEnd = false;
            Boolean boolLoopLoopSecondEnd = false;
            Boolean boolLoopLoopThirdEnd = false;
            Int16 nRequestMode = 0;
            // Starts zeroed; additionalInfo01 is the only field this method sets before the struct
            // goes to MakeWorkCommand.
            MewtocolManager.TAdditionalInfo stAdditionalInfo = default(MewtocolManager.TAdditionalInfo);

            // Stays 0 on every early return that happens before the loop.
            p_nResponseCode = 0;
            try
            {
                // The value is inverted relative to the flag: true (system memory) sends 0, and
                // false (user memory) sends 1.
                if (p_bSysmem == true)
                {
                    stAdditionalInfo.additionalInfo01 = 0;
                }
                else
                {
                    stAdditionalInfo.additionalInfo01 = 1;
                }
                //
                m_nFrameCnt = 0;
                //
                if (m_isCommunicatingWorkArea)
                {
                    //工具状態チェーン通信中
                    nRet = (int)eRetCode.RETSTS_PROH_ERR;
                    return nRet;
                }

                // A failed MewComStart is not returned directly. It leaves nRetMewComm at
                // RETSTS_STD_ERR, which skips the whole exchange, and the final block then returns
                // RETSTS_STD_ERR.
                if (MewComStart(false) == false)
                {
                    nRetMewComm = (int)eRetCode.RETSTS_STD_ERR;
                }
                else
                {
                    nRetMewComm = (int)eRetCode.RETSTS_NML_END;
                }
                //
                if (nRetMewComm == (int)eRetCode.RETSTS_NML_END)
                {
                    Int16 nReadNCode02;
                    Int16 nReadNCode03;
                    Int16 nReadNCode04;
                    Int16[] arySendBuf;

                    //応答確認(コマンド受付け中)
                    nRetGetStatus = MewCommReadCommandArea(WORK_REQUEST_ADDRESS, out nReadNCode02, out nReadNCode03, out arySendBufWork);
                    // A read failure here returns RETSTS_STD_ERR before anything has been written
                    // to the device.
                    if (nRetGetStatus != (int)eRetCode.RETSTS_NML_END)
                    {
                        WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Command Area Check1,ReadAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                        + "],Read Error(" + nRetGetStatus.ToString() + ")");
                        nRet = (int)eRetCode.RETSTS_STD_ERR;
                        return nRet;
                    }
                    WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Command Area Check1,ReadAddress["
                                    + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
                                    + CommonFunc.ConvNumAryToStr(arySendBufWork, WORKAREACOMMAND_LENGTH, 4, "0x", ",", "Null"));
                    // A non-zero NCode02 or NCode03 means another request already occupies the
                    // area. The method returns without writing, so that request's words are left
                    // untouched.
                    if ((nReadNCode02 != 0) || (nReadNCode03 != 0))
                    {
                        WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Command Area Check1,Error End(Processing by other)");
                        nRet = (int)eRetCode.RETSTS_STD_ERR;
                        return nRet;
                    }
                    checkOnlineWithSetResut();

                    //データ作成
                    nRequestMode = (int)CMINTEGRATORCOMMAND_MODE.FROMWRITE;           //要求コマンド(FROM書込み要求)
                    // Builds the full frame into arySendBuf. The loop needs at least 12 words,
                    // because Array.Copy reads indices 2 through 11; a shorter buffer throws, and
                    // the catch turns that into RETSTS_STD_ERR.
                    nRetGetStatus = MakeWorkCommand(1, nRequestMode, stAdditionalInfo, out nRetGetMewCommStatus, out arySendBuf);
                    //
                    if (nRetGetStatus != (int)eRetCode.RETSTS_NML_END)
                    {
                        nRet = (int)eRetCode.RETSTS_STD_ERR;
                        return nRet;
                    }

                    // A pass repeats only after an "18" reply whose follow-up read still finds a
                    // non-zero NCode02 or NCode04. Every other outcome breaks out.
                    for (nCnt = 0; nCnt < nCntMax; nCnt++)
                    {
                        //"01"書き込み
                        arySendBuf[0] = (Int16)MEWTOCOL_RESONCECODE.RETSTS_NORMAL;      //NCode01："01"(返信要求)
                        arySendBuf[1] = 0;
                        arySendBuf[3] = 0;
                        arySendBuf[2] = (Int16)MEWTOCOL_ENDCODE.RETSTS_NOERROR;         //EndCode："00000000"(正常)

                        //応答領域クリア書込み
                        arySendData = new Int16[10];
                        // Copies words 2 to 11 (the end code and the words after it) into
                        // arySendData. That slice is written at WORK_REQUEST_ADDRESS plus the
                        // EndCode offset, so the response part is reset before the command words
                        // are sent.
                        Array.Copy(arySendBuf, 2, arySendData, 0, 10);

                        //NCode01記録
                        arySendNCode01[0] = arySendBuf[0];
                        arySendNCode01[1] = arySendBuf[1];
                        //
                        boolLoopEnd = false;
                        boolLoopLoopSecondEnd = false;
                        //

                        nRetMewComm = MewCommMemWriteOnly((WORK_REQUEST_ADDRESS + (int)ADDRESS_SPLIT.EndCode), 10, arySendData);
                        // nRetMewComm is reassigned by the NCode01 write right after this one, so
                        // a failure here only clears the online flag and does not reach the return
                        // value.
                        if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                        {
                            m_isMewCommOnline = false;
                            checkOnlineWithSetResut();
                        }
                        //コマンド書込み
                        nRetMewComm = MewCommMemWriteOnly(WORK_REQUEST_ADDRESS, 2, arySendNCode01);

                        //送信
                        WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Command Write,WriteAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
                                        + CommonFunc.ConvNumAryToStr(arySendBuf, (int)ArrayIndex.ZERO, 4, "0x", ",", "Null"));

                        // A failed command write does not stop the exchange. The code still waits
                        // for a reply; the failure is kept only in m_isMewCommOnline and
                        // nRetMewComm.
                        if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                        {
                            WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Command Write,WriteAddress["
                                           + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                           + "],Write Error(" + nRetMewComm.ToString() + ")");
                            m_isMewCommOnline = false;
                            checkOnlineWithSetResut();
                        }
                        //読出し
                        nReadNCode01 = (int)NCODE_READFROM.NCODE_READNONE;
                        //
                        //応答確認待ち
                        WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Response Waiting Start,ReadAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "]");
                        // Waits for a reply to the NCode01 just sent, using the
                        // intervalWaitGetResponse mode. It returns a status, the device's reply
                        // code in nReadNCode03, and a fresh area snapshot in arySendBufWork.
                        nRetGetStatus = MewCommCheckResponseCode(arySendBuf[(int)ADDRESS_SPLIT.NCode01], (int)eIntervalWaitMode.intervalWaitGetResponse, out nReadNCode03, out arySendBufWork);
                        if (nRetGetStatus == (int)eRetCode.RETSTS_NML_END)
                        {
                            WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Response Getting Success,ReadAddress["
                                            + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],ResponseCD["
                                            + CommonFunc.ConvHexStr(nReadNCode03, 4, "0x") + "],"
                                            + CommonFunc.ConvNumAryToStr(arySendBufWork, (int)ArrayIndex.ZERO, 4, "0x", ",", "Null"));
                            // Maps the reply code to the two loop flags. Example: "10" sets only
                            // boolLoopEnd, so the call can end with RETSTS_NML_END; DEC sets both
                            // flags, so nRet stays RETSTS_STD_ERR.
                            switch (nReadNCode03)
                            {
                                case ((int)ResponseCodeJudge.RETSTS_GETSUCCESS): //"10"受信待ち(正常)
                                    {
                                        boolLoopEnd = true;
                                        break;
                                    }
                                case ((int)ResponseCodeJudge.RETSTS_ACCESS):     //"18"処理中(CMI処理中)
                                    {
                                        // This is the only reply that leaves boolLoopEnd false, so
                                        // it is the only one that leads to the wait, the re-read
                                        // and another pass.
                                        nReadNCode01 = (int)NCODE_READFROM.NCODE_READ18;
                                        break;
                                    }
                                case ((int)ResponseCodeJudge.RETSTS_DEC):
                                    {
                                        boolLoopEnd = true;
                                        boolLoopLoopSecondEnd = true;
                                        break;
                                    }
                                case ((int)ResponseCodeJudge.RETSTS_DEVPDISUSE):
                                    {
                                        // DEVPDISUSE is handled like "10": the loop stops, the
                                        // area is cleared, and the call returns RETSTS_NML_END if
                                        // the later transfers succeed.
                                        boolLoopEnd = true;
                                        break;
                                    }
                                default:
                                    {
                                        // An unlisted reply code is a failure that still triggers
                                        // the data read and the area clear. nRet is not assigned,
                                        // so the call returns RETSTS_STD_ERR.
                                        boolLoopLoopSecondEnd = true;
                                        boolLoopEnd = true;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // The timeout codes are passed through as the result. Example:
                            // RETSTS_TIMEOUT followed by a good data read and a good clear write
                            // returns RETSTS_TIMEOUT; a failed read or clear turns it into
                            // RETSTS_STD_ERR.
                            if (nRetGetStatus == (int)eRetCode.RETSTS_TIMEOUT)   //CMI無応答
                            {
                                WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Response Getting Error(Timeout CMI)");
                                nRet = nRetGetStatus;
                                boolLoopLoopSecondEnd = true;
                                boolLoopEnd = true;
                                break;
                            }
                            else if (nRetGetStatus == (int)eRetCode.RETSTS_TIMEOUT_UNIT)   //対象機器無応答
                            {
                                WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Response Getting Error(Timeout UNIT)");
                                nRet = nRetGetStatus;
                                boolLoopLoopSecondEnd = true;
                                boolLoopEnd = true;
                                break;
                            }
                            else if (nRetGetStatus == (int)eRetCode.RETSTS_OTHER_ERR)   //中断要求状態
                            {
                                // Both flags are set, so the response word is still read. Because
                                // nRet is RETSTS_OTHER_ERR, the command-area clear below is
                                // skipped.
                                WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Response Getting,Abort");
                                nRet = (int)eRetCode.RETSTS_OTHER_ERR;
                                boolLoopEnd = true;
                                boolLoopLoopSecondEnd = true;
                                break;
                            }
                            WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Response Getting Error("
                                            + nRetGetStatus.ToString() + ")");
                            // Any other failure status is returned as is, unless a later transfer
                            // fails.
                            nRet = nRetGetStatus;
                            checkOnlineWithSetResut();
                            boolLoopLoopSecondEnd = true;
                            boolLoopEnd = true;
                            break;
                        }
                        //
                        if ((boolLoopEnd == false) && (boolLoopLoopThirdEnd == false))
                        {
                            //
                            //ウェイト
                            if (nReadNCode01 == (int)NCODE_READFROM.NCODE_READ18)
                            {
                                //処理中がことがあるため遅延させる。
                                WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:FROM WRITE Processing");
                                // This block runs only after an "18" reply, so the 100 ms pause
                                // always comes before the re-read.
                                System.Threading.Thread.Sleep(100);
                            }

                                //応答クリア確認(=未応答)
                                nRetGetStatus = MewCommReadCommandArea(WORK_REQUEST_ADDRESS, out nReadNCode02, out nReadNCode04, out arySendBufWork);
                                // This return happens after the command has been written, so it
                                // skips the response-word read and the command-area clear below.
                                if (nRetGetStatus != (int)eRetCode.RETSTS_NML_END)
                                {
                                    WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Command Area Check2,ReadAddress["
                                                    + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                                    + "],Read Error(" + nRetGetStatus.ToString() + ")");
                                    nRet = (int)eRetCode.RETSTS_STD_ERR;
                                    return nRet;
                                }
                                WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Command Area Check2,ReadAddress["
                                                + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                                + "]," + CommonFunc.ConvNumAryToStr(arySendBufWork, WORKAREACOMMAND_LENGTH, 4, "0x", ",", "Null"));

                                // Both words are zero even though the device had just answered
                                // "18". The code treats this as a unit timeout and sets only
                                // boolLoopLoopSecondEnd, so the area is not cleared and the call
                                // returns RETSTS_TIMEOUT_UNIT if the data read succeeds.
                                if ((nReadNCode02 == 0) && (nReadNCode04 == 0))
                                {
                                    //CMI内エラー
                                    WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Command Area Check2,Timeout");
                                    nRet = (int)eRetCode.RETSTS_TIMEOUT_UNIT;
                                    boolLoopLoopSecondEnd = true;
                                    break;
                                }
                                checkOnlineWithSetResut();
                                //
                                if ((boolLoopEnd == false) && (boolLoopLoopSecondEnd == false))
                                {
                                }
                                else
                                {
                                    break;
                                }
                        }
                        //
                        if ((boolLoopEnd == true) || (boolLoopLoopSecondEnd == true))
                        {
                            // This is the normal exit after a reply has set either flag. Without a
                            // flag, the loop sends the same request again.
                            break;
                        }
                    }

                    //疎通失敗OR受信失敗の場合、応答値を確認

                    p_nResponseCode = 1;
                    // p_nResponseCode is preset to 1, so a failed data read, or a loop that ran
                    // out its count, reports 1. Otherwise it becomes the first word at
                    // WORK_DATA_ADDRESS, which is read after both successful and failed replies.
                    if ((boolLoopLoopSecondEnd == true) || (boolLoopEnd == true))       //疎通失敗OR受信失敗
                    {
                        nRetMewComm = MewCommMemReadOnly(WORK_DATA_ADDRESS, 1, out arySendBufWork);
                        if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                        {
                            WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Response Getting2 Error(" + nRetMewComm.ToString() + ")");
                            checkOnlineWithSetResut();
                            m_isMewCommOnline = false;
                        }
                        else
                        {
                            // The value comes from WORK_DATA_ADDRESS, not from the reply code in
                            // nReadNCode03. Example: a DEC reply still hands the caller this data
                            // word, while the call returns RETSTS_STD_ERR.
                            p_nResponseCode = arySendBufWork[0];
                            WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Response Getting2 Success,ReadAddress["
                                            + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],ResponseCD["
                                            + CommonFunc.ConvHexStr(nReadNCode03, 4, "0x") + "],FRomWriteResponseCD["
                                            + CommonFunc.ConvHexStr(p_nResponseCode, 4, "0x") + "]");
                        }
                    }
                    //コマンド領域クリア
                    if ((nRet != (int)eRetCode.RETSTS_OTHER_ERR) && (boolLoopEnd == true))
                    {
                        //アボート(処理は続行中)
                        arySendBuf[(int)ADDRESS_SPLIT.NCode01] = 0;
                        // Zeroes the header, end-code, response-code and checksum words. This
                        // clear runs after "10", DEVPDISUSE, DEC, unknown replies and response
                        // timeouts. It does not run after an abort status or a Check2 timeout.
                        arySendBuf[(int)ADDRESS_SPLIT.NCode02] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode1] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode2] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode3] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.ResponseCode] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum1] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum2] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum3] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum4] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum5] = 0;

                        WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Command Clear Writing,WriteAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
                                        + CommonFunc.ConvNumAryToStr(arySendBuf, (int)(ArrayIndex.ZERO), 4, "0x", ",", "Null"));

                        // Writes WORKAREACOMMAND_LENGTH words from arySendBuf. Any words past the
                        // zeroed indices go back as MakeWorkCommand built them.
                        nRetMewComm = MewCommMemWriteOnly(WORK_REQUEST_ADDRESS, WORKAREACOMMAND_LENGTH, arySendBuf);
                        if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                        {
                            WriteLogComm("MewCommWorkAreaCommWriteFRom(),ToolComm:Command Clear Writing Error(" + nRetMewComm.ToString() + ")");
                            checkOnlineWithSetResut();
                            m_isMewCommOnline = false;
                        }
                    }
                }

                //戻り値設定
                if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                {
                    // A failure of the last transfer overrides every other outcome. Example: a
                    // "10" reply followed by a failed clear write returns RETSTS_STD_ERR.
                    nRet = (int)eRetCode.RETSTS_STD_ERR;
                }
                else
                {
                    // With all transfers good, a result counts as success only when
                    // boolLoopLoopSecondEnd stayed false. Otherwise nRet keeps the code set in the
                    // loop, or its initial RETSTS_STD_ERR.
                    if (boolLoopLoopSecondEnd == false)
                    {
                        nRet = (int)eRetCode.RETSTS_NML_END;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an index error on a short frame, is logged through TRACE
                // and reported as RETSTS_STD_ERR. p_nResponseCode keeps the value it held at that
                // point.
                TRACE(ex);
                nRet = (int)eRetCode.RETSTS_STD_ERR;
            }

            return nRet;
        }

        /// <summary>
        /// Same operation as the overload below, for callers that want the status as an out
        /// parameter instead of a return value.
        /// </summary>
        public static void MewCommWorkAreaCommInitializeFRom(out Int32 p_Ret, bool p_bResetCount, out Int16 p_nResponseCode)
        {
            p_Ret = MewCommWorkAreaCommInitializeFRom(p_bResetCount, out p_nResponseCode);
        }
        /// <summary>
        /// FROM初期化処理
        /// </summary>
        /// <returns>戻り値</returns>
        public static Int32 MewCommWorkAreaCommInitializeFRom(bool p_bResetCount, out Int16 p_nResponseCode)
        {
            // Follows the same steps as MewCommWorkAreaCommWriteFRom; only the request mode
            // (FROMINIT) and the source of additionalInfo01 differ.
            if (p_bResetCount == true)
            {
                WriteLogComm("MewCommWorkAreaCommInitializeFRom(),START,Initializing with CounterReset");
            }
            else
            {
                WriteLogComm("MewCommWorkAreaCommInitializeFRom(),START,Initializing without CounterReset");
            }
            //
            Int32 nRet = (int)eRetCode.RETSTS_STD_ERR;
            //
            Int32 nRetMewComm = (int)eRetCode.RETSTS_NML_END;
            Int32 nCnt = 0;
            // Same retry bound as the write path: at least 100 ms of sleep for each pass that
            // follows an "18" reply.
            Int32 nCntMax = 9999999;
            Int32 nRetGetStatus = (int)eRetCode.RETSTS_STD_ERR;
            Int32 nRetGetMewCommStatus;
            Int16[] arySendBufWork = new Int16[0];
            Int16[] arySendData = new Int16[0];
            Int16[] arySendNCode01 = new Int16[2];
            Int16 nReadNCode01 = 0;
            Boolean boolLoopEnd = false;
            Boolean boolLoopLoopSecondEnd = false;
            Boolean boolLoopLoopThirdEnd = false;
            Int16 nRequestMode = 0;
            MewtocolManager.TAdditionalInfo stAdditionalInfo = default(MewtocolManager.TAdditionalInfo);

            p_nResponseCode = 0;
            try
            {
                // The mapping is inverted: p_bResetCount true sends 0, and false sends 1.
                if (p_bResetCount == true)
                {
                    stAdditionalInfo.additionalInfo01 = 0;
                }
                else
                {
                    stAdditionalInfo.additionalInfo01 = 1;
                }
                //
                m_nFrameCnt = 0;
                //
                if (m_isCommunicatingWorkArea)
                {
                    //工具状態チェーン通信中
                    nRet = (int)eRetCode.RETSTS_PROH_ERR;
                    return nRet;
                }

                // A failed MewComStart skips the exchange, and the final block returns
                // RETSTS_STD_ERR.
                if (MewComStart(false) == false)
                {
                    nRetMewComm = (int)eRetCode.RETSTS_STD_ERR;
                }
                else
                {
                    nRetMewComm = (int)eRetCode.RETSTS_NML_END;
                }
                //
                if (nRetMewComm == (int)eRetCode.RETSTS_NML_END)
                {
                    Int16 nReadNCode02;
                    Int16 nReadNCode03;
                    Int16 nReadNCode04;
                    Int16[] arySendBuf;

                    //応答確認(コマンド受付け中)
                    nRetGetStatus = MewCommReadCommandArea(WORK_REQUEST_ADDRESS, out nReadNCode02, out nReadNCode03, out arySendBufWork);
                    if (nRetGetStatus != (int)eRetCode.RETSTS_NML_END)
                    {
                        WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Command Area Check1,ReadAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                        + "],Read Error(" + nRetGetStatus.ToString() + ")");
                        nRet = (int)eRetCode.RETSTS_STD_ERR;
                        return nRet;
                    }
                    WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Command Area Check1,ReadAddress["
                                    + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
                                    + CommonFunc.ConvNumAryToStr(arySendBufWork, WORKAREACOMMAND_LENGTH, 4, "0x", ",", "Null"));
                    // A busy area (non-zero NCode02 or NCode03) returns RETSTS_STD_ERR before any
                    // write, leaving the other request in place.
                    if ((nReadNCode02 != 0) || (nReadNCode03 != 0))
                    {
                        WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Command Area Check1,Error End(Processing by other)");
                        nRet = (int)eRetCode.RETSTS_STD_ERR;
                        return nRet;
                    }
                    checkOnlineWithSetResut();

                    //データ作成
                    nRequestMode = (int)CMINTEGRATORCOMMAND_MODE.FROMINIT;           //要求コマンド(FROM初期化要求)
                    // The frame must be at least 12 words long, for the same Array.Copy reason as
                    // in the write path; a shorter one ends in the catch.
                    nRetGetStatus = MakeWorkCommand(1, nRequestMode, stAdditionalInfo, out nRetGetMewCommStatus, out arySendBuf);
                    //
                    if (nRetGetStatus != (int)eRetCode.RETSTS_NML_END)
                    {
                        nRet = (int)eRetCode.RETSTS_STD_ERR;
                        return nRet;
                    }

                    // Passes repeat only while the device answers "18" and the command area stays
                    // non-empty.
                    for (nCnt = 0; nCnt < nCntMax; nCnt++)
                    {
                        //"01"書き込み
                        arySendBuf[0] = (Int16)MEWTOCOL_RESONCECODE.RETSTS_NORMAL;      //NCode01："01"(返信要求)
                        arySendBuf[1] = 0;
                        arySendBuf[3] = 0;
                        arySendBuf[2] = (Int16)MEWTOCOL_ENDCODE.RETSTS_NOERROR;         //EndCode："00000000"(正常)

                        //応答領域クリア書込み
                        arySendData = new Int16[10];
                        // The slice from index 2 is written ahead of NCode01, so the response part
                        // is reset before the request code arrives.
                        Array.Copy(arySendBuf, 2, arySendData, 0, 10);

                        //NCode01記録
                        arySendNCode01[0] = arySendBuf[0];
                        arySendNCode01[1] = arySendBuf[1];
                        //
                        boolLoopEnd = false;
                        boolLoopLoopSecondEnd = false;
                        //

                        nRetMewComm = MewCommMemWriteOnly((WORK_REQUEST_ADDRESS + (int)ADDRESS_SPLIT.EndCode), 10, arySendData);
                        // Only the online flag records this failure, because the next write
                        // overwrites nRetMewComm.
                        if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                        {
                            m_isMewCommOnline = false;
                            checkOnlineWithSetResut();
                        }
                        //コマンド書込み
                        nRetMewComm = MewCommMemWriteOnly(WORK_REQUEST_ADDRESS, 2, arySendNCode01);

                        //送信
                        WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Command Write,WriteAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
                                        + CommonFunc.ConvNumAryToStr(arySendBuf, (int)ArrayIndex.ZERO, 4, "0x", ",", "Null"));

                        // As in the write path, the method goes on to wait for a reply even if the
                        // command write failed.
                        if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                        {
                            WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Command Write,WriteAddress["
                                           + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                           + "],Write Error(" + nRetMewComm.ToString() + ")");
                            m_isMewCommOnline = false;
                            checkOnlineWithSetResut();
                        }
                        //読出し
                        nReadNCode01 = (int)NCODE_READFROM.NCODE_READNONE;
                        //
                        //応答確認待ち
                        WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Response Waiting Start,ReadAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "]");
                        // Waits for the device's answer to the NCode01 just written. The reply
                        // code lands in nReadNCode03.
                        nRetGetStatus = MewCommCheckResponseCode(arySendBuf[(int)ADDRESS_SPLIT.NCode01], (int)eIntervalWaitMode.intervalWaitGetResponse, out nReadNCode03, out arySendBufWork);
                        if (nRetGetStatus == (int)eRetCode.RETSTS_NML_END)
                        {
                            WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Response Getting Success,ReadAddress["
                                            + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],ResponseCD["
                                            + CommonFunc.ConvHexStr(nReadNCode03, 4, "0x") + "],"
                                            + CommonFunc.ConvNumAryToStr(arySendBufWork, (int)ArrayIndex.ZERO, 4, "0x", ",", "Null"));
                            switch (nReadNCode03)
                            {
                                case ((int)ResponseCodeJudge.RETSTS_GETSUCCESS): //"10"受信待ち(正常)
                                    {
                                        boolLoopEnd = true;
                                        break;
                                    }
                                // The only reply that leaves boolLoopEnd false, so it is the only
                                // one that leads to a retry pass.
                                case ((int)ResponseCodeJudge.RETSTS_ACCESS):     //"18"処理中(CMI処理中)
                                    {
                                        nReadNCode01 = (int)NCODE_READFROM.NCODE_READ18;
                                        break;
                                    }
                                case ((int)ResponseCodeJudge.RETSTS_DEC):
                                    {
                                        boolLoopEnd = true;
                                        boolLoopLoopSecondEnd = true;
                                        break;
                                    }
                                // Counts as success, like "10".
                                case ((int)ResponseCodeJudge.RETSTS_DEVPDISUSE):
                                    {
                                        boolLoopEnd = true;
                                        break;
                                    }
                                default:
                                    {
                                        boolLoopLoopSecondEnd = true;
                                        boolLoopEnd = true;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // The timeout codes are kept as the result unless a later transfer
                            // fails.
                            if (nRetGetStatus == (int)eRetCode.RETSTS_TIMEOUT)   //CMI無応答
                            {
                                WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Response Getting Error(Timeout CMI)");
                                nRet = nRetGetStatus;
                                boolLoopLoopSecondEnd = true;
                                boolLoopEnd = true;
                                break;
                            }
                            else if (nRetGetStatus == (int)eRetCode.RETSTS_TIMEOUT_UNIT)   //対象機器無応答
                            {
                                WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Response Getting Error(Timeout UNIT)");
                                nRet = nRetGetStatus;
                                boolLoopLoopSecondEnd = true;
                                boolLoopEnd = true;
                                break;
                            }
                            else if (nRetGetStatus == (int)eRetCode.RETSTS_OTHER_ERR)   //中断要求状態
                            {
                                // RETSTS_OTHER_ERR still leads to the response-word read but skips
                                // the command-area clear.
                                WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Response Getting,Abort");
                                nRet = (int)eRetCode.RETSTS_OTHER_ERR;
                                boolLoopEnd = true;
                                boolLoopLoopSecondEnd = true;
                                break;
                            }
                            WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Response Getting Error("
                                            + nRetGetStatus.ToString() + ")");
                            nRet = nRetGetStatus;
                            checkOnlineWithSetResut();
                            boolLoopLoopSecondEnd = true;
                            boolLoopEnd = true;
                            break;
                        }
                        //
                        if ((boolLoopEnd == false) && (boolLoopLoopThirdEnd == false))
                        {
                            //
                            //ウェイト
                            if (nReadNCode01 == (int)NCODE_READFROM.NCODE_READ18)
                            {
                                //処理中がことがあるため遅延させる。
                                WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:FROM WRITE Processing");
                                // Reached only after an "18" reply, so this pause always comes
                                // before the re-read.
                                System.Threading.Thread.Sleep(100);
                            }

                            //応答クリア確認(=未応答)
                            nRetGetStatus = MewCommReadCommandArea(WORK_REQUEST_ADDRESS, out nReadNCode02, out nReadNCode04, out arySendBufWork);
                            // This early return comes after the request was written, so it skips
                            // the response-word read and the area clear.
                            if (nRetGetStatus != (int)eRetCode.RETSTS_NML_END)
                            {
                                WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Command Area Check2,ReadAddress["
                                                + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                                + "],Read Error(" + nRetGetStatus.ToString() + ")");
                                nRet = (int)eRetCode.RETSTS_STD_ERR;
                                return nRet;
                            }
                            WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Command Area Check2,ReadAddress["
                                            + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                            + "]," + CommonFunc.ConvNumAryToStr(arySendBufWork, WORKAREACOMMAND_LENGTH, 4, "0x", ",", "Null"));

                            // Both words zero after an "18" reply is treated as a unit timeout.
                            // Only boolLoopLoopSecondEnd is set, so the area is not cleared.
                            if ((nReadNCode02 == 0) && (nReadNCode04 == 0))
                            {
                                //CMI内エラー
                                WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Command Area Check2,Timeout");
                                nRet = (int)eRetCode.RETSTS_TIMEOUT_UNIT;
                                boolLoopLoopSecondEnd = true;
                                break;
                            }
                            checkOnlineWithSetResut();
                            //
                            if ((boolLoopEnd == false) && (boolLoopLoopSecondEnd == false))
                            {
                            }
                            else
                            {
                                break;
                            }
                        }
                        //
                        if ((boolLoopEnd == true) || (boolLoopLoopSecondEnd == true))
                        {
                            break;
                        }
                    }

                    //疎通失敗OR受信失敗の場合、応答値を確認

                    p_nResponseCode = 1;
                    // p_nResponseCode is preset to 1 and is replaced by the word at
                    // WORK_DATA_ADDRESS when that read succeeds.
                    if ((boolLoopLoopSecondEnd == true) || (boolLoopEnd == true))       //疎通失敗OR受信失敗
                    {
                        nRetMewComm = MewCommMemReadOnly(WORK_DATA_ADDRESS, 1, out arySendBufWork);
                        if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                        {
                            WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Response Getting2 Error(" + nRetMewComm.ToString() + ")");
                            checkOnlineWithSetResut();
                            m_isMewCommOnline = false;
                        }
                        else
                        {
                            p_nResponseCode = arySendBufWork[0];
                            WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Response Getting2 Success,ReadAddress["
                                            + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],ResponseCD["
                                            + CommonFunc.ConvHexStr(nReadNCode03, 4, "0x") + "],FRomWriteResponseCD["
                                            + CommonFunc.ConvHexStr(p_nResponseCode, 4, "0x") + "]");
                        }
                    }
                    //コマンド領域クリア
                    if ((nRet != (int)eRetCode.RETSTS_OTHER_ERR) && (boolLoopEnd == true))
                    {
                        //アボート(処理は続行中)
                        arySendBuf[(int)ADDRESS_SPLIT.NCode01] = 0;
                        // The clear runs only when boolLoopEnd is set and the status is not
                        // RETSTS_OTHER_ERR.
                        arySendBuf[(int)ADDRESS_SPLIT.NCode02] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode1] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode2] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode3] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.ResponseCode] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum1] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum2] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum3] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum4] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum5] = 0;

                        WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Command Clear Writing,WriteAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
                                        + CommonFunc.ConvNumAryToStr(arySendBuf, (int)(ArrayIndex.ZERO), 4, "0x", ",", "Null"));

                        // A failed clear write makes the final result RETSTS_STD_ERR, even after a
                        // successful reply.
                        nRetMewComm = MewCommMemWriteOnly(WORK_REQUEST_ADDRESS, WORKAREACOMMAND_LENGTH, arySendBuf);
                        if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                        {
                            WriteLogComm("MewCommWorkAreaCommInitializeFRom(),ToolComm:Command Clear Writing Error(" + nRetMewComm.ToString() + ")");
                            checkOnlineWithSetResut();
                            m_isMewCommOnline = false;
                        }
                    }
                }

                //戻り値設定
                if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                {
                    nRet = (int)eRetCode.RETSTS_STD_ERR;
                }
                else
                {
                    // Success requires good transfers and no boolLoopLoopSecondEnd. Example: a
                    // DEVPDISUSE reply with a good data read and a good clear write returns
                    // RETSTS_NML_END.
                    if (boolLoopLoopSecondEnd == false)
                    {
                        nRet = (int)eRetCode.RETSTS_NML_END;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced and reported as RETSTS_STD_ERR.
                TRACE(ex);
                nRet = (int)eRetCode.RETSTS_STD_ERR;
            }

            return nRet;
        }
        /// <summary>
        /// FROM書込みアボート
        /// </summary>
        /// <returns>戻り値</returns>
        public static Int32 MewCommWorkAreaCommWriteAbort(out Int16 p_nResponseCode)
        {
            // Sends an abort code into the command area and waits once for the device's answer.
            WriteLogComm("MewCommWorkAreaCommWriteAbort(),START");
            //
            Int16 nReadNCode01 = 0;
            Int32 nRet = (int)eRetCode.RETSTS_STD_ERR;
            //
            Int32 nRetMewComm = (int)eRetCode.RETSTS_NML_END;
            Int32 nCnt = 0;
            // The loop runs a single pass, so an "18" reply gets one pause and one re-read but is
            // never re-sent.
            Int32 nCntMax = 1;

            Int32 nRetGetStatus = (int)eRetCode.RETSTS_STD_ERR;
            Int32 nRetGetMewCommStatus;
            Int16[] arySendBufWork = new Int16[0];
            Int16[] arySendData = new Int16[0];
            Int16[] arySendNCode01 = new Int16[2];

            Boolean boolLoopEnd = false;
            Boolean boolLoopLoopSecondEnd = false;
            Boolean boolLoopLoopThirdEnd = false;
            Int16 nRequestMode;
            // Unlike the other two methods, no field is set, so the zeroed struct is what goes to
            // MakeWorkCommand.
            MewtocolManager.TAdditionalInfo stAdditionalInfo = default(MewtocolManager.TAdditionalInfo);

            //成功
            p_nResponseCode = 0;
            try
            {
                //
                m_nFrameCnt = 0;
                //
                if (m_isCommunicatingWorkArea)
                {
                    //工具状態チェーン通信中
                    nRet = (int)eRetCode.RETSTS_PROH_ERR;
                    return nRet;
                }

                if (MewComStart(false) == false)
                {
                    nRetMewComm = (int)eRetCode.RETSTS_STD_ERR;
                }
                else
                {
                    nRetMewComm = (int)eRetCode.RETSTS_NML_END;
                }
                //
                if (nRetMewComm == (int)eRetCode.RETSTS_NML_END)
                {
                    Int16 nReadNCode02;
                    Int16 nReadNCode03;
                    Int16[] arySendBuf;

                    //応答確認(コマンド受付け中)
                    nRetGetStatus = MewCommReadCommandArea(WORK_REQUEST_ADDRESS, out nReadNCode02, out nReadNCode03, out arySendBufWork);
                    // A read failure returns RETSTS_STD_ERR before any abort is written.
                    if (nRetGetStatus != (int)eRetCode.RETSTS_NML_END)
                    {
                        WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Command Area Check1,ReadAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x")
                                        + "],Read Error(" + nRetGetStatus.ToString() + ")");
                        nRet = (int)eRetCode.RETSTS_STD_ERR;
                        return nRet;
                    }

                    //データ作成
                    nRequestMode = arySendBufWork[5];
                    // There is no busy check here, unlike the other two methods. The request mode
                    // is taken from index 5 of the area just read, so the abort frame is built for
                    // whatever mode that word holds.
                    nRetGetStatus = MakeWorkCommand(1, nRequestMode, stAdditionalInfo, out nRetGetMewCommStatus, out arySendBuf);   //要求コマンド
                    //
                    if (nRetGetStatus != (int)eRetCode.RETSTS_NML_END)
                    {
                        nRet = (int)eRetCode.RETSTS_STD_ERR;
                        return nRet;
                    }

                    for (nCnt = 0; nCnt < nCntMax; nCnt++)
                    {
                        //"20"(中断要求)書き込み
                        arySendBuf[0] = (Int16)MEWTOCOL_RESONCECODE.RETSTS_ABORT;       //NCode01："20"(中断受付)
                        arySendBuf[1] = 0;
                        arySendBuf[3] = 0;
                        // The end code is copied from the area just read rather than set to the
                        // no-error value, so it matches what the pending command left.
                        arySendBuf[2] = arySendBufWork[2];                              //EndCode
                        //アボート送信
                        arySendData = new Int16[10];
                        Array.Copy(arySendBuf, 2, arySendData, 0, 10);
                        //NCode01記録
                        arySendNCode01[0] = arySendBuf[0];
                        arySendNCode01[1] = arySendBuf[1];
                        //
                        boolLoopEnd = false;
                        boolLoopLoopSecondEnd = false;
                        //
                        nRetMewComm = MewCommMemWriteOnly((WORK_REQUEST_ADDRESS + (int)ADDRESS_SPLIT.EndCode), 10, arySendData);
                        // Only m_isMewCommOnline records this failure, because nRetMewComm is
                        // overwritten by the next write. This method never calls
                        // checkOnlineWithSetResut.
                        if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                        {
                            m_isMewCommOnline = false;
                        }
                        //コマンド書込み
                        nRetMewComm = MewCommMemWriteOnly(WORK_REQUEST_ADDRESS, 2, arySendNCode01);
                        //送信
                        WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Command Write,WriteAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
                                        + CommonFunc.ConvNumAryToStr(arySendBuf, (int)ArrayIndex.ZERO, 4, "0x", ",", "Null"));

                        // The method still waits for a reply after a failed command write; the
                        // failure survives in nRetMewComm.
                        if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                        {
                            WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Command Write Error("
                                           + nRetMewComm.ToString() + ")");
                            m_isMewCommOnline = false;
                        }
                        //読出し
                        nReadNCode01 = (int)NCODE_READFROM.NCODE_READNONE;
                        //応答確認待ち
                        WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Response Waiting Start,ReadAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "]");
                        // Waits for the answer to the abort code just written. The reply code
                        // arrives in nReadNCode03.
                        nRetGetStatus = MewCommCheckResponseCode(arySendBuf[(int)ADDRESS_SPLIT.NCode01], (int)eIntervalWaitMode.intervalWaitGetResponse, out nReadNCode03, out arySendBufWork);
                        if (nRetGetStatus == (int)eRetCode.RETSTS_NML_END)
                        {
                            WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Response Getting Success,ReadAddress["
                                            + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],ResponseCD["
                                            + CommonFunc.ConvHexStr(nReadNCode03, 4, "0x") + "],"
                                            + CommonFunc.ConvNumAryToStr(arySendBufWork, (int)ArrayIndex.ZERO, 4, "0x", ",", "Null"));
                            //
                            p_nResponseCode = nReadNCode03;
                            //
                            switch (nReadNCode03)
                            {
                                // In this method p_nResponseCode is the reply code itself, not the
                                // WORK_DATA_ADDRESS word used by the other two. DEVPDISUSE sets no
                                // flag, so the re-read below runs, the area is not cleared, and
                                // the call returns RETSTS_NML_END if the writes succeeded.
                                case ((int)ResponseCodeJudge.RETSTS_DEVPDISUSE):
                                    {
                                        break;
                                    }
                                case ((int)ResponseCodeJudge.RETSTS_GETSUCCESS): //"10"受信待ち(正常)
                                    {
                                        // A "10" reply sets only boolLoopEnd, so the area is
                                        // cleared and the call can return RETSTS_NML_END.
                                        boolLoopEnd = true;
                                        break;
                                    }
                                case ((int)ResponseCodeJudge.RETSTS_ACCESS):     //"18"処理中(CMI処理中)
                                    {
                                        // With a single pass, this reply leads to one 100 ms pause
                                        // and one re-read. If the area is still non-empty, the
                                        // loop ends with no flag set, so there is no clear and the
                                        // result is RETSTS_NML_END.
                                        nReadNCode01 = (int)NCODE_READFROM.NCODE_READ18;
                                        break;
                                    }
                                case ((int)ResponseCodeJudge.RETSTS_DEC):
                                    {
                                        // DEC and unknown replies set only boolLoopLoopSecondEnd.
                                        // The clear below still runs, because it tests either
                                        // flag, and nRet stays RETSTS_STD_ERR.
                                        boolLoopLoopSecondEnd = true;
                                        break;
                                    }
                                default:
                                    {
                                        boolLoopLoopSecondEnd = true;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // There is no RETSTS_OTHER_ERR branch here. That status falls through
                            // to the generic branch below, which returns the raw status.
                            if (nRetGetStatus == (int)eRetCode.RETSTS_TIMEOUT)   //CMI無応答
                            {
                                WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Response Getting Error(Timeout CMI)");
                                nRet = nRetGetStatus;
                                boolLoopLoopSecondEnd = true;
                                boolLoopEnd = true;
                                break;
                            }
                            else if (nRetGetStatus == (int)eRetCode.RETSTS_TIMEOUT_UNIT)   //対象機器無応答
                            {
                                WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Response Getting Error(Timeout UNIT)");
                                nRet = nRetGetStatus;
                                boolLoopLoopSecondEnd = true;
                                boolLoopEnd = true;
                                break;
                            }
                            WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Response Getting Error("
                                            + nRetGetStatus.ToString() + ")");
                            nRet = nRetGetStatus;
                            boolLoopLoopSecondEnd = true;
                            boolLoopEnd = true;
                            break;
                        }
                        //
                        if ((boolLoopEnd == false) && (boolLoopLoopSecondEnd == false) && (boolLoopLoopThirdEnd == false))
                        {
                            //ウェイト
                            if (nReadNCode01 == (int)NCODE_READFROM.NCODE_READ18)
                            {
                                //処理中がことがあるため遅延させる。
                                WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Retry");
                                // The pause runs only when the reply was "18"; a DEVPDISUSE reply
                                // goes straight to the re-read.
                                System.Threading.Thread.Sleep(100);
                            }
                            //応答クリア確認(=未応答)
                            nRetGetStatus = MewCommReadCommandArea(WORK_REQUEST_ADDRESS, out nReadNCode02, out nReadNCode03, out arySendBufWork);
                            // This early return skips the command-area clear, so the abort code
                            // written above stays in the area.
                            if (nRetGetStatus != (int)eRetCode.RETSTS_NML_END)
                            {
                                WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Command Area Check2,ReadAddress["
                                                + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],Read Error("
                                                + nRetGetStatus.ToString() + ")");
                                nRet = (int)eRetCode.RETSTS_STD_ERR;
                                return nRet;
                            }
                            WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Command Area Check2,ReadAddress["
                                            + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
                                            + CommonFunc.ConvNumAryToStr(arySendBufWork, WORKAREACOMMAND_LENGTH, 4, "0x", ",", "Null"));

                            // Both words zero gives RETSTS_TIMEOUT_UNIT. Because the clear below
                            // tests either flag, the area is zeroed in this case, unlike in the
                            // write and initialize paths.
                            if ((nReadNCode02 == 0) && (nReadNCode03 == 0))
                            {
                                //CMI内エラー
                                WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Command Area Check2,Timeout UNIT");
                                nRet = (int)eRetCode.RETSTS_TIMEOUT_UNIT;
                                boolLoopLoopSecondEnd = true;
                                break;
                            }
                            //
                            if ((boolLoopEnd == false) && (boolLoopLoopSecondEnd == false))
                            {
                            }
                            else
                            {
                                break;
                            }
                        }
                        //
                        if ((boolLoopEnd == true) || (boolLoopLoopSecondEnd == true))
                        {
                            // With nCntMax at 1, the loop ends after this check even when no flag
                            // is set.
                            break;
                        }
                    }
                    //コマンド領域クリア
                    if ((boolLoopLoopSecondEnd == true) || (boolLoopEnd == true))
                    {
                        //アボート(処理は続行中)
                        arySendBuf[(int)ADDRESS_SPLIT.NCode01] = 0;
                        // Zeroes the header, end-code, response-code and checksum words whenever
                        // either flag is set. This includes a timeout, a DEC reply or an unknown
                        // reply, not just "10".
                        arySendBuf[(int)ADDRESS_SPLIT.NCode02] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode1] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode2] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.EndCode3] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.ResponseCode] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum1] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum2] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum3] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum4] = 0;
                        arySendBuf[(int)ADDRESS_SPLIT.CheckSum5] = 0;

                        WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Command Clear Writing,WriteAddress["
                                        + CommonFunc.ConvHexStr(WORK_REQUEST_ADDRESS, 5, "0x") + "],"
                                        + CommonFunc.ConvNumAryToStr(arySendBuf, (int)(ArrayIndex.ZERO), 4, "0x", ",", "Null"));

                        // Writes the full WORKAREACOMMAND_LENGTH words. A failure here turns any
                        // outcome into RETSTS_STD_ERR.
                        nRetMewComm = MewCommMemWriteOnly(WORK_REQUEST_ADDRESS, WORKAREACOMMAND_LENGTH, arySendBuf);
                        if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                        {
                            WriteLogComm("MewCommWorkAreaCommWriteAbort(),ToolComm:Command Clear Writing Error("
                                            + nRetMewComm.ToString() + ")");
                            m_isMewCommOnline = false;
                        }
                    }
                }

                //
                //戻り値設定
                if (nRetMewComm != (int)eRetCode.RETSTS_NML_END)
                {
                    // nRetMewComm holds the clear-write result if the clear ran, and otherwise the
                    // NCode01 write result. Either failure gives RETSTS_STD_ERR.
                    nRet = (int)eRetCode.RETSTS_STD_ERR;
                }
                else
                {
                    // Example: a "10" reply with good writes returns RETSTS_NML_END with
                    // p_nResponseCode set to that reply code; a DEC reply returns RETSTS_STD_ERR
                    // after clearing the area.
                    if (boolLoopLoopSecondEnd == false)
                    {
                        nRet = (int)eRetCode.RETSTS_NML_END;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced and reported as RETSTS_STD_ERR; p_nResponseCode keeps
                // whatever reply code was already stored.
                TRACE(ex);
                nRet = (int)eRetCode.RETSTS_STD_ERR;
            }

            return nRet;
        }
        #endregion
    }
}
