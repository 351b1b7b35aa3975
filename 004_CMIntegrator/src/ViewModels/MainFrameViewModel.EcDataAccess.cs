/*
 * Runs Ec tool-communication operations for the main frame view model: receiving and sending
 * parameter files, executing tool commands, reading UM word areas, and writing a bit field into UM
 * memory. The public Get/Write/Execute methods each fill a six-field TAdditionalInfo with a fixed
 * data ID and their station, index or address arguments, then hand it to a helper with or without
 * a progress splash. The send and execute helpers shown here follow the same order. They return -1
 * if the link is offline, clear the static HasErrorToolOperationComm flag, and poll
 * CheckIsCommunicatingToolCommForEcDiagnosisMode until the tool channel is free. They then run the
 * MewtocolManager call, either directly or inside a modal ProcessingSplash held in the static
 * ProcessingSplashViewModel.ProcessWindow slot, and replace the message if the flag was raised
 * during the call. WriteEcVariablesUm does a read-modify-write of whole words so that bits outside
 * the target range are preserved.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using CMIntegrator.Common;
using CMIntegrator.Properties;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// メニュー画面制御
    /// </summary>
    public partial class MainFrameViewModel : ViewModelBase
    {
        #region プログレスバー付きEcツールファイル送信

        /// <summary>
        /// プログレスバー付きEcツールファイル送信
        /// </summary>
        /// <param name="p_tgtDataID">対象データID</param>
        /// <param name="p_AddInfo">追加情報</param>
        /// <param name="p_srcFileFullPathName">送信ファイルフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 sendToolCommFileWithProgress(Int16 p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, String p_srcFileFullPathName, out String p_errorMessage)
        {
            // Both outputs start at their success values; each early return below overwrites nRet
            // with -1 and sets the message that goes with it.
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // オフラインなら例外で戻る
            if (MewtocolManager.IsMewCommOnline == false)
            {
                // Offline short-circuit: nothing is sent and no connection is attempted, so the
                // caller must already be online; the result is -1 with the DM4004_04_00160
                // message.
                p_errorMessage = Resources.DM4004_04_00160;
                nRet = -1;
                return nRet;
            }

            //正常終了
            MewtocolManager.HasErrorToolOperationComm = false;

            // Ecツールコマンド通信中かチェック（EC診断モードのため、タイムアウトを長めに見ている）
            if (CheckIsCommunicatingToolCommForEcDiagnosisMode(10, 100, out nRet, out p_errorMessage, false))
            {
                // The poll returned true (busy after all retries, another function installing, or
                // an error). Its own code is replaced by -1, but its message stays in
                // p_errorMessage, for example DM4004_04_00130 when the channel stayed busy.
                // Because the poll closes the online connection whenever it returns true, the
                // connection is already closed here.
                nRet = -1;
                return nRet;
            }
            // A local is needed because C# does not allow an out parameter to be captured by the
            // lambda below; it is copied into p_errorMessage once the splash has closed.
            String errorMessage = String.Empty;
            // The action captures nRet and errorMessage as closure variables, so whatever
            // SendToolCommFile writes into them is what is read after ShowDialog returns. If the
            // action never runs, nRet keeps the 0 left by the successful busy check.
            ProcessingSplashViewModel.ProcessWindow = new Views.ProcessingSplash(Resources.DM0000_04_00130,
                () =>
                {
                    MewtocolManager.SendToolCommFile(out nRet, p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out errorMessage, false);
                },
                App.Doc.SettingEtherCatDialogView);

            // Both settings are made before ShowDialog because ShowDialog does not return until
            // the window is closed, so anything set afterwards would come too late for the visible
            // dialog.
            ProcessingSplashViewModel.ProcessWindow.Topmost = false;

            ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = true;
            // Modal call: control stays here until the splash window closes, so every line below
            // runs only after the window has gone away.
            ProcessingSplashViewModel.ProcessWindow.ShowDialog();


            CommonFunc.DisplayDoEvents();
            // 終了
            ProcessingSplashViewModel.ProcessWindow.Close();
            // The static slot is cleared after Close so no later code reaches a closed window
            // through ProcessingSplashViewModel.ProcessWindow; the slot holds one window, so only
            // one progress operation can be referenced at a time.
            ProcessingSplashViewModel.ProcessWindow = null;

            // HasErrorToolOperationComm was cleared before the busy check, so a true value here
            // was set during this call; it replaces the detailed message with DM4004_04_00150 but
            // leaves nRet as the send reported it.
            p_errorMessage = errorMessage;
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                String errorMessageTmp = String.Empty;
                p_errorMessage = errorMessageTmp + Resources.DM4004_04_00150;

            }

            // nRet is the send's own result code, 0 meaning success and any other value failure.
            return nRet;
        }

        #endregion

        #region プログレスバーなしEcツールコマンド実行

        /// <summary>
        /// EcツールコマンドファイルをPCから受信します。
        /// </summary>
        /// <param name="p_tgtDataID">対象データID</param>
        /// <param name="p_AddInfo">追加情報</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 executeToolCommCommandNoProgress(Int16 p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, out String p_errorMessage)
        {
            // Same guard sequence as the send-with-progress helper, but the command runs
            // synchronously on the calling thread with no splash, so the out message can be handed
            // straight to ExecuteToolCommCommand.
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // オフラインなら例外で戻る
            if (MewtocolManager.IsMewCommOnline == false)
            {
                // Offline: returns -1 with DM4004_04_00160 and leaves the error flag untouched,
                // because the flag is only cleared after this check.
                p_errorMessage = Resources.DM4004_04_00160;
                nRet = -1;
                return nRet;
            }

            //正常終了
            MewtocolManager.HasErrorToolOperationComm = false;

            // Ecツールコマンド通信中かチェック（EC診断モードのため、タイムアウトを長めに見ている）
            if (CheckIsCommunicatingToolCommForEcDiagnosisMode(10, 100, out nRet, out p_errorMessage, false))
            {
                // Busy, installing or error from the poll: -1 is returned with the poll's message,
                // and the poll has already closed the connection.
                nRet = -1;
                return nRet;
            }

            // Runs on the caller's thread; a UI caller is blocked until the command returns, which
            // is why the with-progress variant exists.
            MewtocolManager.ExecuteToolCommCommand(out nRet, p_tgtDataID, p_AddInfo, out p_errorMessage);
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                String errorMessageTmp = String.Empty;
                // A flag raised during the command overrides whatever message
                // ExecuteToolCommCommand gave, while nRet is kept.
                p_errorMessage = errorMessageTmp + Resources.DM4004_04_00150;

            }

            // nRet is the command's result: 0 for success and any other value for failure.
            return nRet;
        }

        #endregion

        #region プログレスバー付きEcツールコマンド実行

        /// <summary>
        /// プログレスバー付きEcツールコマンド実行
        /// </summary>
        /// <param name="p_tgtDataID">対象データID</param>
        /// <param name="p_AddInfo">追加情報</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 executeToolCommCommandWithProgress(Int16 p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, out String p_errorMessage)
        {
            // Mirrors sendToolCommFileWithProgress, except that no file is involved; the splash
            // wraps ExecuteToolCommCommand instead of SendToolCommFile.
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // オフラインなら例外で戻る
            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_errorMessage = Resources.DM4004_04_00160;
                nRet = -1;
                return nRet;
            }

            //正常終了
            MewtocolManager.HasErrorToolOperationComm = false;

            // Ecツールコマンド通信中かチェック（EC診断モードのため、タイムアウトを長めに見ている）
            if (CheckIsCommunicatingToolCommForEcDiagnosisMode(10, 100, out nRet, out p_errorMessage, false))
            {
                // The poll's message is returned with -1, and its connection close has already
                // happened.
                nRet = -1;
                return nRet;
            }
            // Lambda-side copy of the message, since the out parameter p_errorMessage cannot be
            // captured.
            String errorMessage = String.Empty;
            // nRet and errorMessage are captured, so after ShowDialog they hold what
            // ExecuteToolCommCommand wrote; otherwise nRet is still the 0 from the busy check.
            ProcessingSplashViewModel.ProcessWindow = new Views.ProcessingSplash(Resources.DM0000_04_00130,
                () =>
                {
                    MewtocolManager.ExecuteToolCommCommand(out nRet, p_tgtDataID, p_AddInfo, out errorMessage);
                },
                App.Doc.SettingEtherCatDialogView);

            ProcessingSplashViewModel.ProcessWindow.Topmost = false;

            ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = true;
            // Blocks until the splash closes; the cancel flag and the Topmost setting above must
            // be applied before this call.
            ProcessingSplashViewModel.ProcessWindow.ShowDialog();


            CommonFunc.DisplayDoEvents();
            // 終了
            ProcessingSplashViewModel.ProcessWindow.Close();
            // Clearing the static slot keeps other code from touching a window that has already
            // been closed.
            ProcessingSplashViewModel.ProcessWindow = null;

            // The message from the command is published first, then overridden below if the error
            // flag was raised during this call.
            p_errorMessage = errorMessage;
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                String errorMessageTmp = String.Empty;
                p_errorMessage = errorMessageTmp + Resources.DM4004_04_00150;

            }

            // Returns the command's code unchanged, even when the message was replaced.
            return nRet;
        }

        #endregion
        #region プログレスバーなしでEcデータを読み出す

        /// <summary>
        /// Reads one or two UM word ranges straight through MewCommMemReadOnlyByMNGO, with no busy
        /// poll and no splash. GetUmValue passes isOneArea true with a zero second area, and
        /// GetUmValue2Area passes false with real addresses.
        /// </summary>
        public Int32 readUmDataNoProgress(UInt32 p_Address1, UInt32 p_ReadCnt1, UInt32 p_Address2, UInt32 p_ReadCnt2, out UInt16[] p_Read1, out UInt16[] p_Read2, out String p_errorMessage, Boolean isOneArea)
        {
            // Both arrays start as null, so an offline return hands the caller null buffers
            // together with the -1.
            p_Read1 = null;
            p_Read2 = null;
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // オフラインなら例外で戻る
            if (MewtocolManager.IsMewCommOnline == false)
            {
                // Offline: -1 with DM4004_04_00160, and no read is attempted.
                p_errorMessage = Resources.DM4004_04_00160;
                nRet = -1;
                return nRet;
            }

            //正常終了
            MewtocolManager.HasErrorToolOperationComm = false;
            // コマンドを実行
            MewtocolManager.MewCommMemReadOnlyByMNGO(p_Address1, p_ReadCnt1, p_Address2, p_ReadCnt2, out p_Read1, out p_Read2, out nRet, isOneArea);
            // A flag raised by the read replaces the empty message with DM4004_04_00150, and nRet
            // keeps the read's own code.
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                String errorMessageTmp = String.Empty;
                p_errorMessage = errorMessageTmp + Resources.DM4004_04_00150;
            }

            // nRet comes from the read call; the arrays are whatever that call produced.
            return nRet;
        }

        #endregion
        #region プログレスバー付きでEcデータを読み出す

        /// <summary>
        /// Same read as readUmDataNoProgress, but run inside the modal splash, with no busy poll
        /// before it.
        /// </summary>
        public Int32 readUmDataWithProgress(UInt32 p_Address1, UInt32 p_ReadCnt1, UInt32 p_Address2, UInt32 p_ReadCnt2, out UInt16[] p_Read1, out UInt16[] p_Read2, out String p_errorMessage, Boolean isOneArea)
        {
            p_Read1 = null;
            p_Read2 = null;
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // オフラインなら例外で戻る
            if (MewtocolManager.IsMewCommOnline == false)
            {
                // Offline: both arrays stay null and the result is -1 with DM4004_04_00160.
                p_errorMessage = Resources.DM4004_04_00160;
                nRet = -1;
                return nRet;
            }

            //正常終了
            MewtocolManager.HasErrorToolOperationComm = false;
            // Nothing assigns errorMessageTmp, so p_errorMessage ends up empty unless the error
            // flag is raised during the read.
            String errorMessageTmp = String.Empty;
            String sMessageTmp = Resources.DM0000_04_00130;
            // Temporaries for the lambda, because the out array parameters cannot be captured;
            // they reach p_Read1 and p_Read2 only after the splash has closed.
            UInt16[] tmpBuf1 = null;
            UInt16[] tmpBuf2 = null;
            // コマンド実行
            ProcessingSplashViewModel.ProcessWindow = new Views.ProcessingSplash(sMessageTmp,
                () =>
                {
                    // Writes tmpBuf1, tmpBuf2 and nRet through the closure; if the action does not
                    // run, both buffers stay null and nRet stays 0.
                    MewtocolManager.MewCommMemReadOnlyByMNGO(p_Address1, p_ReadCnt1, p_Address2, p_ReadCnt2, out tmpBuf1, out tmpBuf2, out nRet, isOneArea);
                },
                App.Doc.SettingEtherCatDialogView);
            ProcessingSplashViewModel.ProcessWindow.Topmost = false;

            ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = true;
            // Modal wait. The cancel flag and the Topmost setting must be applied before this
            // call, since it returns only after the window closes.
            ProcessingSplashViewModel.ProcessWindow.ShowDialog();

            CommonFunc.DisplayDoEvents();
            // 終了
            ProcessingSplashViewModel.ProcessWindow.Close();
            // Releases the static window reference once the window is closed.
            ProcessingSplashViewModel.ProcessWindow = null;

            // The buffers are published only now, after the splash is gone, so callers never see a
            // half-filled out parameter.
            p_Read1 = tmpBuf1;
            p_Read2 = tmpBuf2;

            p_errorMessage = errorMessageTmp;
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                String errorMEssage1 = String.Empty;
                // A flag raised during the read turns the message into DM4004_04_00150, while nRet
                // and the buffers are still returned.
                p_errorMessage = errorMEssage1 + Resources.DM4004_04_00150;
            }
            // nRet is the read's result code, or 0 if the action never ran.
            return nRet;
        }

        #endregion
        #region Ecデータを読出し（① Ecプログラムに関するもの）
        /// <summary>
        /// 【ダイレクトモニタ】
        /// Ecマスタに実行中のユーザプログラムの内容をUM領域から読出します。
        /// </summary>
        /// <param name="p_startAddress">UM領域開始アドレス</param>
        /// <param name="p_endAddress">UM領域終了アドレス</param>
        /// <param name="p_Read">読み出し結果</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 GetUmValue(UInt32 p_startAddress, UInt32 p_endAddress, out UInt16[] p_Read, out String p_errorMessage, Boolean p_withProgress)
        {
            // p_Read is assigned by whichever read helper runs below, so it needs no default here.
            p_errorMessage = String.Empty;


            // The count is inclusive of both ends: start 100 and end 109 give 10. The end must not
            // be below the start, because the unsigned subtraction cannot produce a negative
            // count.
            Int32 nRet = 0;

            //何バイト読出すか
            UInt32 p_ReadCnt1 = p_endAddress - p_startAddress+1;
            // The second area is zero and the one-area flag is passed as true, so only the first
            // range is requested; p_UnusedRead takes whatever second array the helper returns and
            // is then dropped.
            UInt32 p_ReadCnt2 = 0;
            UInt32 p_Address2 = 0;
            UInt16[] p_UnusedRead;
            if (p_withProgress)
            {
                //プログレスバーあり
                nRet = readUmDataWithProgress(p_startAddress, p_ReadCnt1, p_Address2, p_ReadCnt2, out p_Read, out p_UnusedRead, out p_errorMessage, true);
            }
            else
            {
                //プログレスバーなし
                nRet = readUmDataNoProgress(p_startAddress, p_ReadCnt1, p_Address2, p_ReadCnt2, out p_Read, out p_UnusedRead, out p_errorMessage, true);
            }
            // Returns the helper's code: -1 when offline, otherwise the read's result.
            return nRet;
        }
        /// <summary>
        /// 【ダイレクトモニタ】
        /// Ecマスタに実行中のユーザプログラムの内容をUM領域から読出します。
        /// </summary>
        /// <param name="p_startAddress1">1つ目のUM領域開始アドレス</param>
        /// <param name="p_endAddress1">1つ目のUM領域終了アドレス</param>
        /// <param name="p_startAddress2">2つ目のUM領域開始アドレス</param>
        /// <param name="p_endAddress2">2つ目のUM領域終了アドレス</param>
        /// <param name="p_Read1">1つ目の読み出し結果</param>
        /// <param name="p_Read2">2つ目の読み出し結果</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 GetUmValue2Area(uint p_startAddress1, uint p_endAddress1, uint p_startAddress2, uint p_endAddress2, out UInt16[] p_Read1, out UInt16[] p_Read2, out String p_errorMessage, Boolean p_withProgress)
        {
            // Both counts are inclusive of their end address, for example 200 to 203 gives 4 and
            // 300 to 300 gives 1; each end must be at or above its start.
            UInt32 p_ReadCnt1 = p_endAddress1 - p_startAddress1 + 1;
            UInt32 p_ReadCnt2 = p_endAddress2 - p_startAddress2 + 1;

            p_errorMessage = String.Empty;
            //何バイト読出すか
            Int32 nRet = 0;

            // The one-area flag is false here, so both ranges go to the read in a single call.
            if (p_withProgress)
            {
                //プログレスバーあり
                nRet = readUmDataWithProgress(p_startAddress1, p_ReadCnt1, p_startAddress2, p_ReadCnt2, out p_Read1, out p_Read2, out p_errorMessage, false);
            }
            else
            {
                //プログレスバーなし
                nRet = readUmDataNoProgress(p_startAddress1, p_ReadCnt1, p_startAddress2, p_ReadCnt2, out p_Read1, out p_Read2, out p_errorMessage, false);
            }
            // A single result code covers both areas; there is no separate status per area.
            return nRet;
        }


        /// <summary>
        /// 【イニシャルパラメータシート画面表示（一覧）】
        /// 他メーカー機器の外部デバイスと通信を行うのに必要となるイニシャル設定パラメータをEcマスタから読出します。
        /// また、パラメータ情報（Ec設定内容ファイル（小型Ecマスタ）：拡張子ENI）を作ります。
        /// </summary>
        /// <param name="p_dstFileName">読出したファイルPCフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 GetEcENI(out String p_dstFileName, out String p_errorMessage, Boolean p_withProgress)
        {
            // The path of the received file arrives through p_dstFileName; it stays empty unless
            // the receive helper fills it.
            p_dstFileName = String.Empty;
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 1 is sent with all six info fields at zero, so no station or index is
            // selected.
            Int16 p_tgtDataID = 1;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            p_AddInfo.additionalInfo01 = 0;
            p_AddInfo.additionalInfo02 = 0;
            p_AddInfo.additionalInfo03 = 0;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            // With a progress bar the receive is not made cancelable here (last argument false);
            // of the getters shown, only GetEcCOE forwards a caller-chosen cancel flag.
            if (p_withProgress)
            {
                //プログレスバー付きEcツールファイル受信
                nRet = receiveToolCommFileWithProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage, false);
            }
            else
            {
                //プログレスバーなしEcツールファイル受信
                nRet = receiveToolCommFileNoProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage);
            }
            // Returns the receive helper's code unchanged.
            return nRet;
        }

        /// <summary>
        /// 【COEパラメータシート画面表示（一覧）】
        /// 存在するステーション数分のCOEオブジェクト情報をEcマスタから読出します。
        /// また、パラメータ情報（Ec設定内容ファイル（小型Ecマスタ）：拡張子ENI）を作ります。
        /// </summary>
        /// <param name="p_tgtStationAddress">対象局番</param>
        /// <param name="p_startIndex">対象Index（開始）</param>
        /// <param name="p_endIndex">対象Index（終了）</param>
        /// <param name="p_SubItemAll">対象Sub指定</param>
        /// <param name="p_dstFileName">読出したファイルPCフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <param name="p_IsCancelable">キャンセル可/不可</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 GetEcCOE(UInt16 p_tgtStationAddress, UInt16 p_startIndex, UInt16 p_endIndex, UInt16 p_SubItemAll, out String p_dstFileName, out String p_errorMessage, Boolean p_withProgress, Boolean p_IsCancelable)
        {
            // Both outputs start empty, so a failure path in a helper that does not set them
            // leaves empty strings rather than null.
            p_dstFileName = String.Empty;
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 9 is also used by WriteEcCOE, which sends a file instead of receiving one.
            Int16 p_tgtDataID = 9;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            // UInt16 arguments are cast to Int16 for the info fields. In the default unchecked
            // context the 16-bit pattern is kept, so station 40000 is sent as -25536. The field
            // order is station, start index, end index, then the sub-item selector; the last two
            // fields stay 0.
            p_AddInfo.additionalInfo01 = (Int16)p_tgtStationAddress;
            p_AddInfo.additionalInfo02 = (Int16)p_startIndex;
            p_AddInfo.additionalInfo03 = (Int16)p_endIndex;
            p_AddInfo.additionalInfo04 = (Int16)p_SubItemAll;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            if (p_withProgress)
            {
                //プログレスバー付きEcツールファイル受信
                nRet = receiveToolCommFileWithProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage, p_IsCancelable);
            }
            else
            {
                //プログレスバーなしEcツールファイル受信
                nRet = receiveToolCommFileNoProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage);
            }
            // Returns the receive helper's code, with p_dstFileName holding the received file
            // path.
            return nRet;
        }

        /// <summary>
        /// 【ＥＳＭパラメータシート画面表示（一覧）】
        /// 存在するステーション数分のCOEオブジェクト情報をEcマスタから読出します。
        /// また、パラメータ情報（Ec設定内容ファイル（小型Ecマスタ）：拡張子ENI）を作ります。
        /// </summary>
        /// <param name="p_tgtStationAddress">対象局番</param>
        /// <param name="p_dstFileName">読出したファイルPCフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 GetEcESM(UInt16 p_tgtStationAddress, out String p_dstFileName, out String p_errorMessage, Boolean p_withProgress)
        {
            p_dstFileName = String.Empty;
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 21 is shared with WriteEcESM; only the station goes into the info block.
            Int16 p_tgtDataID = 21;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            p_AddInfo.additionalInfo01 = (Int16)p_tgtStationAddress;
            p_AddInfo.additionalInfo02 = 0;
            p_AddInfo.additionalInfo03 = 0;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            // Picks the receive path by p_withProgress; the progress receive is not cancelable
            // here.
            if (p_withProgress)
            {
                //プログレスバー付きEcツールファイル受信
                nRet = receiveToolCommFileWithProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage, false);
            }
            else
            {
                //プログレスバーなしEcツールファイル受信
                nRet = receiveToolCommFileNoProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage);
            }
            // Returns the receive helper's code unchanged.
            return nRet;
        }

        /// <summary>
        /// 【ＥＳＣパラメータシート画面表示（一覧）】
        /// 存在するステーション数分のCOEオブジェクト情報をEcマスタから読出します。
        /// また、パラメータ情報（Ec設定内容ファイル（小型Ecマスタ）：拡張子ENI）を作ります。
        /// </summary>
        /// <param name="p_tgtStationAddress">対象局番</param>
        /// <param name="p_startAddress">対象Index（開始）</param>
        /// <param name="p_endAddress">対象Index（終了）</param>
        /// <param name="p_dstFileName">読出したファイルPCフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 GetEcESC(UInt16 p_tgtStationAddress, UInt16 p_startAddress, UInt16 p_endAddress, out String p_dstFileName, out String p_errorMessage, Boolean p_withProgress)
        {
            p_dstFileName = String.Empty;
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 22 is shared with WriteEcESC. The fields carry the station, start address
            // and end address, each cast to Int16 with its bit pattern kept.
            Int16 p_tgtDataID = 22;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            p_AddInfo.additionalInfo01 = (Int16)p_tgtStationAddress;
            p_AddInfo.additionalInfo02 = (Int16)p_startAddress;
            p_AddInfo.additionalInfo03 = (Int16)p_endAddress;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            // Picks the receive path by p_withProgress; the progress receive is not cancelable
            // here.
            if (p_withProgress)
            {
                //プログレスバー付きEcツールファイル受信
                nRet = receiveToolCommFileWithProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage, false);
            }
            else
            {
                //プログレスバーなしEcツールファイル受信
                nRet = receiveToolCommFileNoProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage);
            }
            // Returns the receive helper's code unchanged.
            return nRet;
        }

        /// <summary>
        /// 【ポートステータス】
        /// Ec機器の所定マスタのEcポート毎のステータスリードを行います。
        /// </summary>
        /// <param name="p_tgtStationAddress">対象局番</param>
        /// <param name="p_dstFileName">読出したファイルPCフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 GetEcPortStatus(UInt16 p_tgtStationAddress, out String p_dstFileName, out String p_errorMessage, Boolean p_withProgress)
        {
            p_dstFileName = String.Empty;
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 24 carries only the station in the first field; the result arrives as a file
            // whose path is returned in p_dstFileName.
            Int16 p_tgtDataID = 24;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            p_AddInfo.additionalInfo01 = (Int16)p_tgtStationAddress;
            p_AddInfo.additionalInfo02 = 0;
            p_AddInfo.additionalInfo03 = 0;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            // Picks the receive path by p_withProgress; the progress receive is not cancelable
            // here.
            if (p_withProgress)
            {
                //プログレスバー付きEcツールファイル受信
                nRet = receiveToolCommFileWithProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage, false);
            }
            else
            {
                //プログレスバーなしEcツールファイル受信
                nRet = receiveToolCommFileNoProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage);
            }
            // Returns the receive helper's code unchanged.
            return nRet;
        }

        /// <summary>
        /// 【EEPROMデータ読出し】
        /// Ec機器の全てまたは指定されたステーションが持つEEPROMデータ（COEパラメータ）を不揮発メモリから読出します。
        /// </summary>
        /// <param name="p_tgtStationAddress">対象局番</param>
        /// <param name="p_startIndex">対象Index（開始）</param>
        /// <param name="p_endIndex">対象Index（終了）</param>
        /// <param name="p_dstFileName">読出したファイルPCフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 GetEcEEPROM(UInt16 p_tgtStationAddress, UInt16 p_startIndex, UInt16 p_endIndex, out String p_dstFileName, out String p_errorMessage, Boolean p_withProgress)
        {
            p_dstFileName = String.Empty;
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 23 is shared with WriteEcEEPROM. It carries the station and the start and
            // end index, with the remaining fields at 0.
            Int16 p_tgtDataID = 23;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            p_AddInfo.additionalInfo01 = (Int16)p_tgtStationAddress;
            p_AddInfo.additionalInfo02 = (Int16)p_startIndex;
            p_AddInfo.additionalInfo03 = (Int16)p_endIndex;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            // Picks the receive path by p_withProgress; the progress receive is not cancelable
            // here.
            if (p_withProgress)
            {
                //プログレスバー付きEcツールファイル受信
                nRet = receiveToolCommFileWithProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage, false);
            }
            else
            {
                //プログレスバーなしEcツールファイル受信
                nRet = receiveToolCommFileNoProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage);
            }
            // Returns the receive helper's code unchanged.
            return nRet;
        }

        /// <summary>
        /// 【マスタ情報読み出し】
        /// マスタ情報（Ec設定内容ファイル（小型Ecマスタ）：拡張子ENI）を作ります。
        /// </summary>
        /// <param name="p_dstFileName">読出したファイルPCフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 GetEcMasterInformation(out String p_dstFileName, out String p_errorMessage, Boolean p_withProgress)
        {
            p_dstFileName = String.Empty;
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 26 with every info field at zero; apart from the ID, the request has the
            // same shape as GetEcENI.
            Int16 p_tgtDataID = 26;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            p_AddInfo.additionalInfo01 = 0;
            p_AddInfo.additionalInfo02 = 0;
            p_AddInfo.additionalInfo03 = 0;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            // Picks the receive path by p_withProgress; the progress receive is not cancelable
            // here.
            if (p_withProgress)
            {
                //プログレスバー付きEcツールファイル受信
                nRet = receiveToolCommFileWithProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage, false);
            }
            else
            {
                //プログレスバーなしEcツールファイル受信
                nRet = receiveToolCommFileNoProgress(p_tgtDataID, p_AddInfo, out p_dstFileName, out p_errorMessage);
            }
            // Returns the receive helper's code unchanged.
            return nRet;
        }

        #endregion
        #region Ecデータを書込

        /// <summary>
        /// 【COEパラメータ書込み】
        /// ステーションが持つCOEパラメータを書込みます。
        /// </summary>
        /// <param name="p_tgtStationAddress">対象局番</param>
        /// <param name="p_startIndex">対象Index（開始）</param>
        /// <param name="p_endIndex">対象Index（終了）</param>
        /// <param name="p_srcFileFullPathName">送信ファイルフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 WriteEcCOE(UInt16 p_tgtStationAddress, UInt16 p_startIndex, UInt16 p_endIndex, String p_srcFileFullPathName, out String p_errorMessage, Boolean p_withProgress)
        {
            // There is no output file; the caller supplies the source path, which is passed
            // through unchecked.
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 9 matches GetEcCOE, but the fourth field stays 0 here, whereas the getter
            // fills it with the sub-item selector.
            Int16 p_tgtDataID = 9;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            p_AddInfo.additionalInfo01 = (Int16)p_tgtStationAddress;
            p_AddInfo.additionalInfo02 = (Int16)p_startIndex;
            p_AddInfo.additionalInfo03 = (Int16)p_endIndex;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            // The with-progress send always marks its splash as cancelable, so this method has no
            // cancel parameter.
            if (p_withProgress)
            {
                //プログレスバー付きEcツールファイル送信
                nRet = sendToolCommFileWithProgress(p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage);
            }
            else
            {
                //プログレスバーなしEcツールファイル送信
                nRet = sendToolCommFileNoProgress(p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage);
            }
            // Returns the send helper's code, which is -1 for offline or a busy channel.
            return nRet;
        }

        /// <summary>
        /// 【ＥＳＭパラメータ書込み】
        /// ステーションが持つCOEパラメータを書込みます。
        /// </summary>
        /// <param name="p_tgtStationAddress">対象局番</param>
        /// <param name="p_srcFileFullPathName">送信ファイルフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 WriteEcESM(UInt16 p_tgtStationAddress, String p_srcFileFullPathName, out String p_errorMessage, Boolean p_withProgress)
        {
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 21 with only the station filled in, the same block that GetEcESM sends.
            Int16 p_tgtDataID = 21;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            p_AddInfo.additionalInfo01 = (Int16)p_tgtStationAddress;
            p_AddInfo.additionalInfo02 = 0;
            p_AddInfo.additionalInfo03 = 0;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            // Picks the send path by p_withProgress; the file at p_srcFileFullPathName is what
            // gets sent.
            if (p_withProgress)
            {
                //プログレスバー付きEcツールファイル送信
                nRet = sendToolCommFileWithProgress(p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage);
            }
            else
            {
                //プログレスバーなしEcツールファイル送信
                nRet = sendToolCommFileNoProgress(p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage);
            }
            // Returns the send helper's code unchanged.
            return nRet;
        }

        /// <summary>
        /// 【ＥＳＣパラメータ書込み】
        /// ステーションが持つCOEパラメータを書込みます。
        /// </summary>
        /// <param name="p_tgtStationAddress">対象局番</param>
        /// <param name="p_startAddress">対象Index（開始）</param>
        /// <param name="p_endAddress">対象Index（終了）</param>
        /// <param name="p_srcFileFullPathName">送信ファイルフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 WriteEcESC(UInt16 p_tgtStationAddress, UInt16 p_startAddress, UInt16 p_endAddress, String p_srcFileFullPathName, out String p_errorMessage, Boolean p_withProgress)
        {
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 22 with the station, start address and end address, matching the field
            // layout of GetEcESC.
            Int16 p_tgtDataID = 22;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            p_AddInfo.additionalInfo01 = (Int16)p_tgtStationAddress;
            p_AddInfo.additionalInfo02 = (Int16)p_startAddress;
            p_AddInfo.additionalInfo03 = (Int16)p_endAddress;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            // Picks the send path by p_withProgress; the file at p_srcFileFullPathName is what
            // gets sent.
            if (p_withProgress)
            {
                //プログレスバー付きEcツールファイル送信
                nRet = sendToolCommFileWithProgress(p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage);
            }
            else
            {
                //プログレスバーなしEcツールファイル送信
                nRet = sendToolCommFileNoProgress(p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage);
            }
            // Returns the send helper's code unchanged.
            return nRet;
        }

        /// <summary>
        /// 【EEPROMパラメータ書込み】
        /// ステーションが持つCOEパラメータを書込みます。
        /// </summary>
        /// <param name="p_tgtStationAddress">対象局番</param>
        /// <param name="p_startIndex">対象Index（開始）</param>
        /// <param name="p_endIndex">対象Index（終了）</param>
        /// <param name="p_srcFileFullPathName">送信ファイルフルパス</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 WriteEcEEPROM(UInt16 p_tgtStationAddress, UInt16 p_startIndex, UInt16 p_endIndex, String p_srcFileFullPathName, out String p_errorMessage, Boolean p_withProgress)
        {
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 23 with the station, start index and end index, matching the field layout of
            // GetEcEEPROM.
            Int16 p_tgtDataID = 23;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            p_AddInfo.additionalInfo01 = (Int16)p_tgtStationAddress;
            p_AddInfo.additionalInfo02 = (Int16)p_startIndex;
            p_AddInfo.additionalInfo03 = (Int16)p_endIndex;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            // Picks the send path by p_withProgress; the file at p_srcFileFullPathName is what
            // gets sent.
            if (p_withProgress)
            {
                //プログレスバー付きEcツールファイル送信
                nRet = sendToolCommFileWithProgress(p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage);
            }
            else
            {
                //プログレスバーなしEcツールファイル送信
                nRet = sendToolCommFileNoProgress(p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage);
            }
            // Returns the send helper's code unchanged.
            return nRet;
        }

        /// <summary>
        /// 【エラーカウンタクリア】
        /// Ec機器の所定マスタの各スレーブのエラーカウンタをクリアを行います。
        /// </summary>
        /// <param name="p_tgtStationAddress">対象局番</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 ExecuteErrorCounterClear(UInt16 p_tgtStationAddress, out String p_errorMessage, Boolean p_withProgress)
        {
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // Data ID 25 goes through the command-execute path, so no file moves in either
            // direction; only the station is supplied.
            Int16 p_tgtDataID = 25;

            // Ecツール通信パラメータ作成
            MewtocolManager.TAdditionalInfo p_AddInfo = new MewtocolManager.TAdditionalInfo();
            p_AddInfo.additionalInfo01 = (Int16)p_tgtStationAddress;
            p_AddInfo.additionalInfo02 = 0;
            p_AddInfo.additionalInfo03 = 0;
            p_AddInfo.additionalInfo04 = 0;
            p_AddInfo.additionalInfo05 = 0;
            p_AddInfo.additionalInfo06 = 0;
            // Both execute helpers run the busy poll first, so a busy channel returns -1 before
            // the command is issued.
            if (p_withProgress)
            {
                //プログレスバー付きEcツールコマンド実行
                nRet = executeToolCommCommandWithProgress(p_tgtDataID, p_AddInfo, out p_errorMessage);
            }
            else
            {
                //プログレスバーなしEcツールコマンド実行
                nRet = executeToolCommCommandNoProgress(p_tgtDataID, p_AddInfo, out p_errorMessage);
            }
            // Returns the execute helper's code unchanged.
            return nRet;
        }

        /// <summary>
        /// 【ダイレクトモニタ書込み】
        /// ユーザプログラムのツール予約ファイルレジスタ（ＵＭ）へ任意の値を書込みます
        /// </summary>
        /// <param name="p_bitOffset">開始ビット位置（オフセット）</param>
        /// <param name="p_bitSize">バイト数（総ビット数）</param>
        /// <param name="dataType">指定するデータ型</param>
        /// <param name="writeValue">書込み値</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 WriteEcVariablesUm(UInt16 p_bitOffset, UInt16 p_bitSize, String dataType, Object writeValue, out String p_errorMessage)
        {
            // Unlike the other helpers, this write does not clear the error flag and does not run
            // the busy poll; it uses plain memory read and write calls.
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            // オフラインなら例外で戻る
            if (MewtocolManager.IsMewCommOnline == false)
            {
                // Offline: returns -1 with DM4004_04_00160 before any address is computed.
                p_errorMessage = Resources.DM4004_04_00160;
                nRet = -1;
                return nRet;
            }

            // 開始ビット位置
            UInt32 startAddress = (UInt32)(510144 + p_bitOffset / CommonConst.TBITSIZE.WORD);
            // 終了ビット位置
            UInt32 endAddress = (UInt32)(510144 + (p_bitOffset + p_bitSize - 1) / CommonConst.TBITSIZE.WORD);

            // データ読込み
            Int16[] ReadBuff;
            // The start and end word addresses sit above the fixed base 510144: the first bit and
            // the last bit (offset plus size minus 1) are each divided by the word bit width. With
            // a 16-bit word, offset 20 and size 8 give last bit 27, so both fall in word 510145
            // and one word is read. The current words are read first so that bits outside the
            // range can be written back unchanged.
            nRet = MewtocolManager.MewCommMemReadOnly((Int32)startAddress, (Int32)(endAddress - startAddress) + 1, out ReadBuff);
            // A failed read ends the call before anything is written, returning -1 with
            // DM4004_04_00150.
            if (nRet != 0)
            {
                p_errorMessage = Resources.DM4004_04_00150;
                return -1;
            }

            // 書込み値をByte配列に編集
            Byte[] bytewriteValue = null; // 書込み値
            // Encodes writeValue as little-endian bytes according to the type name. The Convert
            // calls throw when a value does not fit, for example 300 for USINT, and BOOL unboxes
            // directly, so it needs a boxed Boolean.
            switch (dataType)
            {
                case "BOOL":
                    // BOOL
                    Byte bitflg = 0;
                    if ((Boolean)writeValue == true)
                    {
                        bitflg = 1;
                    }
                    else
                    {
                        bitflg = 0;
                    }
                    // BOOL becomes one byte holding 0 or 1; with a one-bit size only bit 0 of that
                    // byte reaches memory.
                    bytewriteValue = ProjectFileDataClass.NumGetByte(Convert.ToByte(bitflg), ProjectFileDataClass.Endian.Little);
                    break;
                // Every BITn name uses the same one-byte encoding; how many of its bits are stored
                // is decided by p_bitSize, not by the type name.
                case "BIT":
                case "BIT1":
                case "BIT2":
                case "BIT3":
                case "BIT4":
                case "BIT5":
                case "BIT6":
                case "BIT7":
                case "BIT8":
                    // BIT
                    bytewriteValue = ProjectFileDataClass.NumGetByte(Convert.ToByte(writeValue), ProjectFileDataClass.Endian.Little);
                    break;
                case "USINT":
                case "BYTE":
                    // 1Byte符号なし整数、1Byte BITStringデータ
                    bytewriteValue = ProjectFileDataClass.NumGetByte(Convert.ToByte(writeValue), ProjectFileDataClass.Endian.Little);
                    break;
                // Integer types are encoded at their full width, but the bit loop copies only
                // p_bitSize bits, starting from bit 0 of the encoded bytes.
                case "UINT":
                case "WORD":
                    // 2Byte符号なし整数、2Byte BITStringデータ
                    bytewriteValue = ProjectFileDataClass.NumGetByte(Convert.ToUInt16(writeValue), ProjectFileDataClass.Endian.Little);
                    break;
                case "UDINT":
                case "DWORD":
                    // 4Byte符号なし整数、4Byte BITStringデータ
                    bytewriteValue = ProjectFileDataClass.NumGetByte(Convert.ToUInt32(writeValue), ProjectFileDataClass.Endian.Little);
                    break;
                case "ULINT":
                    // 8Byte符号なし整数
                    bytewriteValue = ProjectFileDataClass.NumGetByte(Convert.ToUInt64(writeValue), ProjectFileDataClass.Endian.Little);
                    break;
                case "SINT":
                    // 1Byte整数
                    bytewriteValue = ProjectFileDataClass.NumGetByte(Convert.ToSByte(writeValue), ProjectFileDataClass.Endian.Little);
                    break;
                case "INT":
                    // 2Byte整数
                    bytewriteValue = ProjectFileDataClass.NumGetByte(Convert.ToInt16(writeValue), ProjectFileDataClass.Endian.Little);
                    break;
                case "DINT":
                    // 4Byte整数
                    bytewriteValue = ProjectFileDataClass.NumGetByte(Convert.ToInt32(writeValue), ProjectFileDataClass.Endian.Little);
                    break;
                case "LINT":
                    // 8Byte整数
                    bytewriteValue = ProjectFileDataClass.NumGetByte(Convert.ToInt64(writeValue), ProjectFileDataClass.Endian.Little);
                    break;
                // The three array spellings are treated alike; the length comes from p_bitSize,
                // not from the bounds written in the name.
                case "ARRAY[0..15] OF BYTE":
                case "ARRAY[0..1] OF BYTE":
                case "ARRAY[0..7] OF BYTE":
                    // 配列BYTEデータ
                    UInt16 arrSize = (UInt16)(p_bitSize / CommonConst.TBITSIZE.BYTE);
                    // The byte count is rounded up to an even number so the value fills whole
                    // words: with 8-bit bytes, 24 bits give 3 bytes, rounded up to 4.
                    if (arrSize % 2 > 0)    //2byteの整数倍になるように調整
                    {
                        arrSize++;
                    }
                    Byte[] byteArray = new byte[arrSize];
                    // writeValue must be a Byte[] holding at least arrSize elements, or the cast
                    // or Array.Copy throws; any extra source bytes are ignored.
                    Array.Copy((Byte[])writeValue, byteArray, arrSize);
                    bytewriteValue = byteArray;
                    break;
                // Any type name not matched above and not containing "STRING(" ends the call with
                // -1 and an empty message, after the read and before any write.
                default:
                    // STRING(n)
                    if (dataType.Contains("STRING("))   //stringの文字列が入る
                    {
                        // For STRING(n), the text is trimmed at the end, then cut or space-padded
                        // to p_bitSize/BYTE - 1 characters and given a terminating NUL, so it
                        // fills exactly p_bitSize/BYTE bytes. Example with 8-bit bytes and
                        // p_bitSize 48: "AB" becomes "AB", three spaces and a NUL, six bytes in
                        // all.
                        String wrote = String.Empty;
                        if (writeValue.ToString().TrimEnd().Length > p_bitSize / CommonConst.TBITSIZE.BYTE - 1)  //ビットサイズ/バイト単位（max128 + NULL）書込文字数が制限ビットサイズより大きかったら
                        {
                            wrote = writeValue.ToString().TrimEnd().Substring(0, (p_bitSize / CommonConst.TBITSIZE.BYTE) - 1);  //限界値で文字数カット
                        }
                        else
                        {
                            wrote = writeValue.ToString().TrimEnd().PadRight((p_bitSize / CommonConst.TBITSIZE.BYTE) - 1, ' ');    //足りなかったら、NULLではなくスペースで埋める
                        }
                        wrote = wrote + '\0';  //Null文字追加
                        bytewriteValue = ProjectFileDataClass.StringGetByteAscii(wrote, 0, 0);

                        // The resize fixes the byte count at p_bitSize/BYTE whatever length the
                        // ASCII conversion returned.
                        Array.Resize(ref bytewriteValue, p_bitSize / CommonConst.TBITSIZE.BYTE); //bit/byteに変換

                        //String型は今後の互換性のためにByte配列に変換してから更に反転する必要がある
                        ushort[] Words = ProjectFileDataClass.convByteArrayToUshortWordArray(bytewriteValue, false);
                        // The bytes are grouped into 16-bit words and the word order is reversed
                        // before converting back, so six bytes forming words w0, w1, w2 are stored
                        // as w2, w1, w0; byte order within each word is left to the conversion
                        // helpers.
                        Array.Reverse(Words);
                        bytewriteValue = ProjectFileDataClass.convWordArrayToByteArray(Words, false);
                    }
                    else
                    {
                        //未定義
                        return -1;
                    }
                    break;
            }

            // 書込み値をshort配列に編集
            ProjectFileDataClass.convByteArrayToUshortWordArray(bytewriteValue, false);

            // 書込み値にデータ結合
            Int16[] setWriteBuff = new Int16[(endAddress - startAddress) + 1];
            // The write buffer covers the same word range and starts as a copy of the words just
            // read, so only bits inside the target range change; ReadBuff must hold at least that
            // many words.
            Array.Copy(ReadBuff, 0, setWriteBuff, 0, setWriteBuff.Count());

            // targetbit walks the encoded value's bits from 0 upward, writeSize counts the bits
            // still to copy, and startBitOffset counts the leading bits of the first word to skip.
            UInt16 targetbit = 0;
            int writeSize = p_bitSize;
            int startBitOffset = p_bitOffset % CommonConst.TBITSIZE.WORD;

            // Bits are visited in order from bit 0 of the first word. Skipping stops once
            // startBitOffset reaches 0, and each visited bit then takes the next value bit until
            // writeSize is 0. With a 16-bit word, offset 20 and size 8 give startBitOffset 4: bits
            // 0 to 3 are skipped, bits 4 to 11 take value bits 0 to 7, and bits 12 to 15 keep
            // their read values.
            for (UInt16 i = 0; i < setWriteBuff.Count(); i++)
            {
                for (UInt16 j = 0; j < CommonConst.TBITSIZE.WORD; j++)
                {
                    if (startBitOffset <= 0 && writeSize > 0)
                    {
                        if (CommonFunc.checkBitFlag(bytewriteValue, targetbit))
                        {
                            // Sets or clears only bit j of the current word; every other bit keeps
                            // the value read from the device.
                            setWriteBuff[i] = (Int16)(setWriteBuff[i] | (Int16)Math.Pow(2, j));
                        }
                        else
                        {
                            setWriteBuff[i] = (Int16)(setWriteBuff[i] & ~(Int16)Math.Pow(2, j));
                        }
                        targetbit++;
                        writeSize--;
                    }
                    // startBitOffset keeps falling below zero after skipping ends; the <= 0 test
                    // makes the extra decrements harmless.
                    startBitOffset--;
                }
            }

            // データ書込み
            nRet = MewtocolManager.MewCommMemWriteOnly((Int32)startAddress, (Int32)(endAddress - startAddress) + 1, setWriteBuff);
            // The whole word range is written back in one call; a nonzero result returns -1 with
            // DM4004_04_00150.
            if (nRet != 0)
            {
                p_errorMessage = Resources.DM4004_04_00150;
                return -1;
            }

            // Reaching here means the write call returned 0.
            return nRet;
        }

        #endregion

        #region   Ecツール通信中リトライ
        /// <summary>
        /// Ecツール通信中状態確認処理（リトライあり）
        /// </summary>
        /// <param name="p_retryCount">最大確認回数</param>
        /// <param name="p_retryInterval">リトライ間隔ミリ秒</param>
        /// <param name="p_nRet">結果</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_makeOnline">オンライン接続を行うか</param>
        /// <returns>通信中・エラーtrue／　なしfalse</returns>
        public Boolean CheckIsCommunicatingToolCommForEcDiagnosisMode(UInt16 p_retryCount, UInt16 p_retryInterval, out Int32 p_nRet, out String p_errorMessage, Boolean p_makeOnline)
        {
            // nRet starts at -1 and returnValue at true, but the loop always runs at least once
            // because a UInt16 retry count is never negative, so both are always overwritten by a
            // poll result.
            p_nRet = 0;
            p_errorMessage = String.Empty;
            Int32 nRet = -1;
            String errorMessageTmp = String.Empty;
            Boolean returnValue = true;

            // The && means MewComOnline is called only when p_makeOnline is set. If that connect
            // fails, the check ends at once with true, -1 and DM0000_04_00090, after a full close
            // if the online flag is still set and a status-only close otherwise.
            if (p_makeOnline && MewtocolManager.MewComOnline() == false)
            {
                //オンライン接続できなかったためオンライン通信を切断する
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }
                nRet = -1;
                errorMessageTmp = Resources.DM0000_04_00090;
                returnValue = true;
                p_nRet = nRet;
                p_errorMessage = errorMessageTmp;
                return returnValue;
            }

            // Counted poll: with p_retryCount 10 the loop sees currentCount from 10 down to 0,
            // which is up to 11 polls, with a p_retryInterval sleep between polls but not after
            // the last. The callers here pass 10 and 100, so a channel that stays busy is given
            // about one second of sleeps.
            Int32 currentCount = p_retryCount;
            Boolean retry = true;

            while (retry && (currentCount >= 0))
            {
                currentCount--; //ループカウンタ

                //エラー:-1 なし:0 通信中:1 / 別の機能インストール中:-2
                nRet = MewtocolManager.MewIsCommunicatingToolComm();

                // Only result 1 (busy) keeps the loop going. Result 0 ends it with false, while -2
                // and every other value end it at once with true and their own message.
                switch (nRet)
                {
                    case 0: //なし
                        nRet = 0;
                        errorMessageTmp = String.Empty;
                        returnValue = false;
                        retry = false;  //while() ループ離脱
                        break;
                    case 1: //通信中
                        nRet = 1;
                        errorMessageTmp = Resources.DM4004_04_00130;
                        returnValue = true;
                        retry = true; //while() ループ継続（リトライ）
                        break;
                    case -2:    //別の機能インストール中
                        nRet = -2;
                        errorMessageTmp = Resources.DM4004_04_00140;
                        returnValue = true;
                        retry = false;  //while() ループ離脱
                        break;
                    default:    //エラー
                        nRet = -1;
                        errorMessageTmp = Resources.DM4004_04_00150;
                        returnValue = true;
                        retry = false;  //while() ループ離脱
                        break;
                }

                //リトライtrue かつ　最大回数移行前まで
                if (retry && (currentCount >= 0))
                {
                    // Sleep blocks the calling thread; the with-progress callers run this check
                    // before their splash is created, so the wait happens with no dialog shown.
                    System.Threading.Thread.Sleep(p_retryInterval);
                }
            }

            // This is a non-short-circuit OR of two Booleans. The connection is closed when this
            // call opened it or when the result is busy or an error, so a successful check on a
            // caller-managed connection leaves it open. The send and execute helpers pass
            // p_makeOnline false, so for them only a busy or error result closes the connection.
            if (p_makeOnline | returnValue)
            {
                //オンライン接続した場合、またはEcツール通信エラーの場合はオンラインを切断する
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }
            }

            // The outputs reflect the last poll only; after an exhausted retry they hold 1 and the
            // busy message.
            p_nRet = nRet;
            p_errorMessage = errorMessageTmp;
            return returnValue;
        }
        #endregion

        #region EcExID読み込み

        /// <summary>
        /// 【EcExID読み込み】
        /// Ec機器のEcExIDを取得します。
        /// </summary>
        /// <param name="p_tgtStationAddress">対象局番</param>
        /// <param name="p_resExId">取得したEcExID</param>
        /// <param name="p_errorMessage">エラーメッセージ</param>
        /// <param name="p_withProgress">プログレスバー有無（True：プログレスバーあり、False:プログレスバーなし）</param>
        /// <param name="p_withOnlineControl">オンライン制御の有り無し</param>
        /// <returns>結果 0 = 正常, !0 = 異常</returns>
        public Int32 GetEcExid(UInt16 p_tgtStationAddress, out UInt16 p_resExId, out String p_errorMessage, Boolean p_withProgress, Boolean p_withOnlineControl)
        {
            // p_resExId is 0 unless a helper below sets it, so callers should test the return
            // code, not the ID.
            p_resExId = 0;
            p_errorMessage = String.Empty;
            Int32 nRet = 0;

            //オンライン未接続でオンライン接続を行う
            if (p_withOnlineControl && MewtocolManager.MewComOnline() == false)
            {
                // With online control on, a failed connect returns -1 with DM0000_04_00090 and
                // skips the close block below.
                p_errorMessage = Resources.DM0000_04_00090;
                return -1;
            }

            // getEcExidWithProgress and getEcExidNoProgress both receive the same station and fill
            // the same outputs; the only difference is the splash.
            if (p_withProgress)
            {
                //プログレスバー付きEcExID取得
                nRet = getEcExidWithProgress(p_tgtStationAddress, out p_resExId, out p_errorMessage);
            }
            else
            {
                //プログレスバーなしEcExID取得
                nRet = getEcExidNoProgress(p_tgtStationAddress, out p_resExId, out p_errorMessage);
            }

            //オンライン接続を行っていた場合にオンライン切断する
            if (p_withOnlineControl)
            {
                // The connection is closed whatever the read's result, but only when this call did
                // the connecting: MewComClose while IsMewCommOnline is still true, otherwise
                // MewComCloseOnlyStatus.
                if (MewtocolManager.IsMewCommOnline)
                {
                    MewtocolManager.MewComClose();
                }
                else
                {
                    MewtocolManager.MewComCloseOnlyStatus();
                }
            }

            // Returns the read helper's code; the close above does not change it.
            return nRet;
        }

        #endregion
    }
}
