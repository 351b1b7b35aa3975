/*
 * Implements the main window view model's right-click and menu commands: writing and initializing
 * the motion controller's flash ROM, starting the time chart tool, choosing a slot, and opening,
 * creating and saving project files. The two flash commands follow the same sequence. They confirm
 * that window group 0 exists and a slot is set, bring the MEWTOCOL link online, ask the user, read
 * and store the firmware versions, rule out a running tool operation and recheck the set-base
 * online state. They then write the timeout and CMI version to the memory map and run the flash
 * operation inside a modal processing splash. Most exits close the link with MewComClose when
 * IsMewCommOnline is true and MewComCloseOnlyStatus otherwise, then report and clear
 * HasErrorToolOperationComm if it was left set. The file commands work on the shared App.Doc
 * document and App state, and creating a project walks a small wizard before that state is reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CMIntegrator.Common;
using CMIntegrator.Properties;

using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Input;

namespace CMIntegrator.ViewModels
{
    public partial class MainFrameViewModel : ViewModelBase
    {
        #region 右クリックメニュー
        //FROM writing
        private void ExecuteWriteFROM()
        {
            // Everything up to the final close runs inside this try. A caught exception goes to
            // CommonFunc.ProcException and then falls through to the closing block after the
            // catch. A return from inside the try skips that block, so several early exits close
            // the link themselves.
            try
            {
                bool exsitGroup = false;
                // CheckExistWindouGroup reports through its out parameter whether window group 0
                // exists. Without that group no flash operation is attempted.
                App.Doc.CheckExistWindouGroup(0, out exsitGroup);
                if (!exsitGroup)
                {
                    // This message box has no owner window, unlike most later ones, which pass
                    // App.Doc.MainFrame.
                    System.Windows.MessageBox.Show(Resources.DM4003_01_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return;
                }

                // A slot number of 0 means none has been chosen yet. SlotSelect lets the user pick
                // one; if SLOT_NO is still 0 afterwards, the command ends before any
                // communication.
                if (App.SLOT_NO == 0)
                {
                    this.SlotSelect();
                    if (App.SLOT_NO == 0)
                    {
                        return;
                    }
                }

                // The tool-operation error flag is cleared before the link is opened, so the
                // checks further down only react to what happens during this command. A false
                // result from MewComOnline leads to the final else branch and its connection
                // warning.
                MewtocolManager.HasErrorToolOperationComm = false;
                //買っと通信
                if (MewtocolManager.MewComOnline())
                {
                    //セットベースのオンライン確認
                    MewtocolManager.checkOnlineWithSetResut();

                    // Receives the flash write count. It is filled only when MewGetFRomWriteCount
                    // returns 0; any nonzero result is treated as a failed read.
                    uint wfromCount = 0;
                    if (MewtocolManager.MewGetFRomWriteCount(ref wfromCount) != 0)
                    {
                        // The link is closed in full when IsMewCommOnline is true, and only its
                        // status is reset otherwise. The same pair of calls recurs at each exit
                        // below.
                        if (MewtocolManager.IsMewCommOnline)
                        {
                            MewtocolManager.MewComClose();
                        }
                        else
                        {
                            MewtocolManager.MewComCloseOnlyStatus();
                        }

                        // The generic communication warning is shown only after the link has been
                        // closed. The error flag is then cleared without a separate warning.
                        System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM0000_04_00050, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                        MewtocolManager.HasErrorToolOperationComm = false;
                        return;
                    }

                    // The question shows the write count formatted with "N0", so 12345 appears
                    // with group separators, such as "12,345" under an English culture, followed
                    // by a second resource line. Answering No closes the link and ends the command
                    // without writing.
                    if (System.Windows.MessageBox.Show(App.Doc.MainFrame, String.Format(Resources.DM1001_04_00130, wfromCount.ToString("N0")) + "\n" + Resources.DM1001_04_00140, Resources.MM0000_00_00051, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                    {
                        MewtocolManager.HasErrorToolOperationComm = false;
                        if (MewtocolManager.IsMewCommOnline)
                        {
                            MewtocolManager.MewComClose();
                        }
                        else
                        {
                            MewtocolManager.MewComCloseOnlyStatus();
                        }
                        return;
                    }

                    //買っと通信
                    if (MewtocolManager.MewComOnline())
                    {

                        // Reached only when the second MewComOnline call succeeds. If it fails,
                        // the else branch near the end rechecks the set-base state, and the block
                        // after the catch closes the link.
                        ushort firmVer, firmVerCmi;
                        // A false result from getFirmwareVersion ends the command straight away.
                        if (!MewtocolManager.getFirmwareVersion(out firmVer, out firmVerCmi))
                        {
                            return;
                        }
                        //ファームバージョン 格納
                        App.FIRM_VERSION = firmVer;
                        // Both versions are stored in App, and FIRM_VERSION_CMI is the value
                        // tested against 0x0100 a few lines down.
                        App.FIRM_VERSION_CMI = firmVerCmi;

                        // Per the trailing comment, a CMI version of 0xFFFF marks the old
                        // firmware. The command stops with a warning before any flash access.
                        if (firmVerCmi == 0xFFFF)//firmBlockWordsCount = 0xFFFF → 旧バージョン
                        {
                            System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM1001_02_00120, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                            MewtocolManager.HasErrorToolOperationComm = false;
                            return;
                        }


                        #region 同期設定画面が起動している場合はエラー
                        //同期設定画面が起動している場合はエラー
                        if (checkIsRunningToolOperation())
                        {
                            // A true result from checkIsRunningToolOperation ends the command
                            // here, before anything is written to the controller.
                            return;
                        }
                        #endregion

                        #region ツール通信をサポートしているかどうか確認。ただしCMIバージョン0x0100はチェックを行わない。
                        // As the region title states, the tool-communication check is skipped for
                        // CMI version 0x0100. Every other version must pass
                        // checkIsCommunicatingToolComm.
                        if (App.FIRM_VERSION_CMI != 0x0100)
                        {
                            if (checkIsCommunicatingToolComm())
                            {
                                return;
                            }
                        }
                        #endregion

                        //セットベースのオンライン再確認
                        if (!MewtocolManager.checkOnlineWithSetResut())
                        {
                            // A failed set-base recheck closes the link and shows DM4004_04_00020,
                            // the same text used elsewhere for a leftover tool-operation error.
                            if (MewtocolManager.IsMewCommOnline)
                            {
                                MewtocolManager.MewComClose();
                            }
                            else
                            {
                                MewtocolManager.MewComCloseOnlyStatus();
                            }

                            System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                            MewtocolManager.HasErrorToolOperationComm = false;
                            return;
                        }


                        //FROM反映実行中はオペレーション値設定、CMIバージョン設定を行わない。
                        //ツールオペレーション機能実行中フラグに0を書き込む。
                        //CMIバージョンは書き込む。
                        int nRet = MewtocolManager.MewCommSetToolOperationTimeoutAndCmiVersionToMemoryMap();
                        // A nonzero result from writing the timeout and CMI version stops the
                        // command with the generic communication warning. Per the comments above,
                        // operation values are not set during this step, and the tool-operation
                        // running flag is written as 0.
                        if (nRet != 0)
                        {
                            System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM0000_04_00050, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            MewtocolManager.HasErrorToolOperationComm = false;
                            return;
                        }

                        //モーションコントローラを操作開始

                        MewtocolManager.WriteLogComm("ExecuteWriteFROM(),Writing to FROM START,Writing from User Memory");

                        // nRet and responseCode are reset and then captured by the splash lambda,
                        // which assigns them through its out arguments. They are read only after
                        // ShowDialog returns.
                        nRet = 0;
                        short responseCode = (short)0;
                        // The splash text joins two resource strings. The lambda passes false as
                        // the middle argument of MewCommWorkAreaCommWriteFRom, and null is the
                        // splash's third argument.
                        CMIntegrator.Views.ProcessingSplash sp = new Views.ProcessingSplash(Resources.DM1001_04_00260 + Resources.DM0000_04_00130, () =>
                        {
                            //オペレーション値を解析し、オペレーション設定
                            MewtocolManager.MewCommWorkAreaCommWriteFRom(out nRet, false, out responseCode);

                        }, null);

                        // Both cancel flags are set to false before the splash is shown.
                        // ShowDialog blocks this method until the splash closes, and Close is then
                        // called on it.
                        sp.Topmost = false;
                        sp.VM.IsCancelable = false;
                        sp.VM.IsToolCommCancelable = false;
                        sp.ShowDialog();
                        sp.Close();

                        #region 終了メッセージ表示

                        // Nonzero results fall into four groups: -9 logged as a CMI timeout, -10
                        // logged as a unit timeout, 3 logged as an abort, and everything else.
                        // Both timeouts share one warning text, and the abort is shown as
                        // information rather than a warning.
                        if (nRet != 0)
                        {
                            if (nRet == -9) //CMI側のタイムアウト時
                            {
                                MewtocolManager.WriteLogComm("ExecuteWriteFROM(),Writing to FROM,Timeout CMI");

                                System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00110, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            }
                            else if (nRet == -10)
                            {
                                MewtocolManager.WriteLogComm("ExecuteWriteFROM(),Writing to FROM,Timeout UNIT");

                                System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00110, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            }
                            else if (nRet == 3)
                            {
                                MewtocolManager.WriteLogComm("ExecuteWriteFROM(),Writing to FROM,Abort");

                                System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00030, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            }
                            else
                            {
                                // For any other code, the response code goes to the log through
                                // CommonFunc.ConvHexStr with width 4 and prefix "0x". The set-base
                                // online state is then checked again.
                                MewtocolManager.WriteLogComm("ExecuteWriteFROM(),Writing to FROM Error(" + nRet + "),ResponseCode=[" +CommonFunc .ConvHexStr(responseCode,4,"0x")+"]");

                                //セットベースのオンライン確認
                                MewtocolManager.checkOnlineWithSetResut();

                                //ResponseCodeに対応したメッセージを表示する
                                string constErrMessage = string.Empty;
                                // The message for the response code is looked up. A nonzero lookup
                                // result or an empty message falls back to the generic
                                // communication warning, so whenever a message is shown it has
                                // text.
                                if (MewtocolManager.MewCommGetMessageByResponseCode_ForFRom(responseCode, out constErrMessage) != 0 || constErrMessage == string.Empty)
                                {
                                    constErrMessage = Resources.DM0000_04_00050;
                                }

                                //ポートが開き、通信モードへの復帰が成功したら
                                if (MewtocolManager.MewStatusRead())
                                {
                                    // This message is shown only when MewStatusRead returns true,
                                    // which the comment above ties to the port reopening and
                                    // returning to communication mode. When it returns false, no
                                    // error text is shown for this case.
                                    System.Windows.MessageBox.Show(constErrMessage, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                                }
                            }

                            // The link is closed before the tool-operation flag is checked, so
                            // that warning comes after communication has ended.
                            if (MewtocolManager.IsMewCommOnline)
                            {
                                MewtocolManager.MewComClose();
                            }
                            else
                            {
                                MewtocolManager.MewComCloseOnlyStatus();
                            }

                            // If HasErrorToolOperationComm was left set during the exchange, a
                            // further warning is shown and the flag cleared before the early
                            // return.
                            if (MewtocolManager.HasErrorToolOperationComm)
                            {
                                System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                                MewtocolManager.HasErrorToolOperationComm = false;
                            }

                            // This return keeps the success close and completion message below
                            // from running.
                            return;//エラー時change_stateを実行しないので、ここでreturnする
                        }
                        else
                        {
                            // Only a zero nRet reaches this success log. The link is then closed
                            // before the completion message appears.
                            MewtocolManager.WriteLogComm("ExecuteWriteFROM(),Writing to FROM Success,Writing from User Memory");
                        }

                        #endregion

                        //モーションコントローラ操作終了　COMポートclose
                        if (MewtocolManager.IsMewCommOnline)
                        {
                            MewtocolManager.MewComClose();
                        }
                        else
                        {
                            MewtocolManager.MewComCloseOnlyStatus();
                        }
                        System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM1001_04_00150, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    }
                    else
                    {
                        //セットベースのオンライン確認
                        MewtocolManager.checkOnlineWithSetResut();
                    }
                }
                else
                {
                    // The first MewComOnline attempt failed, so the command ends with the
                    // connection warning.
                    System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM0000_04_00090, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
            }
            catch (Exception Err)
            {
                // ProcException receives true as its second argument. Execution then continues
                // into the closing block below.
                CommonFunc.ProcException(Err, true);
            }
            // Runs when the try falls through or after an exception. It closes the link like the
            // other exits, then reports and clears any tool-operation error left set.
            if (MewtocolManager.IsMewCommOnline)
            {
                MewtocolManager.MewComClose();
            }
            else
            {
                MewtocolManager.MewComCloseOnlyStatus();
            }

            if (MewtocolManager.HasErrorToolOperationComm)
            {
                System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                MewtocolManager.HasErrorToolOperationComm = false;
            }
        }
        /// <summary>
        /// Always returns true, so this check never disables the command.
        /// </summary>
        private bool CanExecuteWriteFROM()
        {
            return true;
        }

        /// <summary>
        /// ファームウェアイニシャライズメニューをクリックした時の動作を定義します。
        /// </summary>
        private void ExecuteInitializeFROM()
        {
            // Follows the same guarded sequence as ExecuteWriteFROM, except that it does not read
            // the write count. Instead it asks whether the flash write counter should be reset.
            try
            {
                //グループ0(同期生成グループ)の存在確認
                bool exsitGroup = false;
                App.Doc.CheckExistWindouGroup(0, out exsitGroup);
                if (!exsitGroup)
                {
                    // Shown without an owner window when window group 0 is missing.
                    System.Windows.MessageBox.Show(Resources.DM4003_01_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return;
                }

                //SLOT番号が設定されていない場合はスロット選択メニューを表示
                if (App.SLOT_NO == 0)
                {
                    this.SlotSelect();
                    if (App.SLOT_NO == 0)
                    {
                        return;
                    }
                }

                // Cleared before communication so that the checks at the exits only report errors
                // from this command.
                MewtocolManager.HasErrorToolOperationComm = false;

                //買っと通信
                if (MewtocolManager.MewComOnline())
                {
                    //セットベースのオンライン確認
                    MewtocolManager.checkOnlineWithSetResut();

                    //書き込み回数のリセット要否確認（まず決定ダイアログ）
                    bool bFRomWriteCounterReset = false;
                    // The first Yes/No question decides whether to initialize at all. No closes
                    // the link and ends the command.
                    if (System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM1001_04_00300, Resources.MM0000_00_00104, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                    {
                        MewtocolManager.HasErrorToolOperationComm = false;
                        if (MewtocolManager.IsMewCommOnline)
                        {
                            MewtocolManager.MewComClose();
                        }
                        else
                        {
                            MewtocolManager.MewComCloseOnlyStatus();
                        }

                        return;
                    }

                    //書き込み回数リセットの確認
                    if (App.IsEnableFirmwareInitializeMenu)
                    {
                        // The counter-reset question appears only when
                        // App.IsEnableFirmwareInitializeMenu is true. In every other case the
                        // counter is kept, so bFRomWriteCounterReset becomes true only after two
                        // Yes answers.
                        if (System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM1001_04_00310, Resources.MM0000_00_00104, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                        {
                            bFRomWriteCounterReset = true;
                        }
                        else
                        {
                            bFRomWriteCounterReset = false;
                        }
                    }
                    else
                    {
                        bFRomWriteCounterReset = false;
                    }
                    
                    //買っと通信
                    if (MewtocolManager.MewComOnline())
                    {
                        // A failure from getFirmwareVersion ends the command here. The stored
                        // versions and the 0xFFFF and 0x0100 checks that follow match
                        // ExecuteWriteFROM.
                        ushort firmVer, firmVerCmi;
                        if (!MewtocolManager.getFirmwareVersion(out firmVer, out firmVerCmi))
                        {
                            return;
                        }
                        //ファームバージョン 格納
                        App.FIRM_VERSION = firmVer;
                        App.FIRM_VERSION_CMI = firmVerCmi;


                        // The old-firmware marker 0xFFFF stops the command before any flash
                        // access.
                        if (firmVerCmi == 0xFFFF)//firmBlockWordsCount = 0xFFFF → 旧バージョン
                        {
                            System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM1001_02_00120, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                            MewtocolManager.HasErrorToolOperationComm = false;
                            return;
                        }


                        #region 同期設定画面が起動している場合はエラー
                        //同期設定画面が起動している場合はエラー
                        if (checkIsRunningToolOperation())
                        {
                            return;
                        }
                        #endregion

                        #region ツール通信をサポートしているかどうか確認。ただしCMIバージョン0x0100はチェックを行わない。
                        // The tool-communication check is skipped only for CMI version 0x0100.
                        if (App.FIRM_VERSION_CMI != 0x0100)
                        {
                            if (checkIsCommunicatingToolComm())
                            {
                                return;
                            }
                        }
                        #endregion

                        //セットベースのオンライン再確認
                        if (!MewtocolManager.checkOnlineWithSetResut())
                        {
                            // A failed set-base recheck closes the link and shows the
                            // tool-operation error warning.
                            if (MewtocolManager.IsMewCommOnline)
                            {
                                MewtocolManager.MewComClose();
                            }
                            else
                            {
                                MewtocolManager.MewComCloseOnlyStatus();
                            }

                            System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                            MewtocolManager.HasErrorToolOperationComm = false;
                            return;
                        }

                        //FROM反映実行中はオペレーション値設定、CMIバージョン設定を行わない。
                        //ツールオペレーション機能実行中フラグに0を書き込む。
                        //CMIバージョンは書き込む。
                        int nRet = MewtocolManager.MewCommSetToolOperationTimeoutAndCmiVersionToMemoryMap();
                        // A nonzero result from the memory-map write stops the command with the
                        // generic communication warning.
                        if (nRet != 0)
                        {
                            System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM0000_04_00050, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            MewtocolManager.HasErrorToolOperationComm = false;
                            return;
                        }

                        //モーションコントローラを操作開始

                        if (bFRomWriteCounterReset)
                        {
                            // The log line records whether the counter will be reset, using the
                            // same flag later passed to MewCommWorkAreaCommInitializeFRom.
                            MewtocolManager.WriteLogComm("ExecuteInitializeFROM(),Initializing FROM START,with reset the Write Counter");
                        }
                        else
                        {
                            MewtocolManager.WriteLogComm("ExecuteInitializeFROM(),Initializing FROM START,without reset the Write Counter");
                        }
                        

                        nRet = 0;
                        short responseCode = (short)0;

                        // The lambda passes bFRomWriteCounterReset to
                        // MewCommWorkAreaCommInitializeFRom and fills nRet and responseCode
                        // through out arguments. They are read after ShowDialog returns.
                        CMIntegrator.Views.ProcessingSplash sp = new Views.ProcessingSplash(Resources.DM1001_04_00320 + Resources.DM0000_04_00130, () =>
                        {
                            MewtocolManager.MewCommWorkAreaCommInitializeFRom(out nRet, bFRomWriteCounterReset, out responseCode);

                        }, null);

                        // As in the write command, both cancel flags are turned off, and the
                        // method waits on the modal splash.
                        sp.Topmost = false;
                        sp.VM.IsCancelable = false;
                        sp.VM.IsToolCommCancelable = false;
                        sp.ShowDialog();
                        sp.Close();

                        // Results are handled as in ExecuteWriteFROM: -9 and -10 are the logged
                        // timeouts, 3 is the logged abort, and other codes are looked up by
                        // response code.
                        if (nRet != 0)
                        {
                            if (nRet == -9) //CMI側のタイムアウト時
                            {
                                MewtocolManager.WriteLogComm("ExecuteInitializeFROM(),Initializing FROM,Timeout CMI");

                                System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00110, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            }
                            else if (nRet == -10)
                            {
                                MewtocolManager.WriteLogComm("ExecuteInitializeFROM(),Initializing FROM,Timeout UNIT");

                                System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00110, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            }
                            else if (nRet == 3)
                            {
                                MewtocolManager.WriteLogComm("ExecuteInitializeFROM(),Initializing FROM,Abort");

                                System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00030, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            }
                            else
                            {
                                MewtocolManager.WriteLogComm("ExecuteInitializeFROM(),Initializing FROM Error(" + nRet + "),ResponseCode=[" + CommonFunc.ConvHexStr(responseCode, 4, "0x") + "]");

                                //セットべーすのオンライン確認
                                MewtocolManager.checkOnlineWithSetResut();

                                //ResponseCodeに対応したメッセージを表示する
                                string constErrMessage = string.Empty;
                                // A failed lookup or an empty message falls back to the generic
                                // communication warning.
                                if (MewtocolManager.MewCommGetMessageByResponseCode_ForFRom(responseCode, out constErrMessage) != 0 || constErrMessage == string.Empty)
                                {
                                    constErrMessage = Resources.DM0000_04_00050;
                                }

                                //ポートが開き、通信モードへの復帰が成功したら
                                if (MewtocolManager.MewStatusRead())
                                {
                                    // Shown without an owner window, and only when MewStatusRead
                                    // succeeds.
                                    System.Windows.MessageBox.Show(constErrMessage, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                                }
                            }

                            // The link is closed before the leftover tool-operation error is
                            // reported.
                            if (MewtocolManager.IsMewCommOnline)
                            {
                                MewtocolManager.MewComClose();
                            }
                            else
                            {
                                MewtocolManager.MewComCloseOnlyStatus();
                            }

                            if (MewtocolManager.HasErrorToolOperationComm)
                            {
                                System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                                MewtocolManager.HasErrorToolOperationComm = false;
                            }

                            // Returning here skips the success log, the close and the completion
                            // message below.
                            return;//エラー時change_stateを実行しないので、ここでreturnする
                        }
                        else
                        {
                            // The success log again records whether the write counter was reset.
                            if (bFRomWriteCounterReset)
                            {
                                MewtocolManager.WriteLogComm("ExecuteInitializeFROM(),Initializing FROM Success,with reset the Write Counter");
                            }
                            else
                            {
                                MewtocolManager.WriteLogComm("ExecuteInitializeFROM(),Initializing FROM Success,without reset the Write Counter");
                            }
                        }

                        //モーションコントローラ操作終了　COMポートclose
                        if (MewtocolManager.IsMewCommOnline)
                        {
                            MewtocolManager.MewComClose();
                        }
                        else
                        {
                            MewtocolManager.MewComCloseOnlyStatus();
                        }

                        // The completion message appears only after the link has been closed.
                        System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM1001_04_00330, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    }
                    else
                    {
                        //セットベースのオンライン確認
                        MewtocolManager.checkOnlineWithSetResut();
                    }
                }
                else
                {
                    // The first MewComOnline attempt failed, so only the connection warning is
                    // shown.
                    System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM0000_04_00090, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
            }
            catch (Exception Err)
            {
                CommonFunc.ProcException(Err, true);
            }
            // Runs when the try falls through or after an exception. It closes the link and
            // reports any leftover tool-operation error.
            if (MewtocolManager.IsMewCommOnline)
            {
                MewtocolManager.MewComClose();
            }
            else
            {
                MewtocolManager.MewComCloseOnlyStatus();
            }

            if (MewtocolManager.HasErrorToolOperationComm)
            {
                System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                MewtocolManager.HasErrorToolOperationComm = false;
            }
        }
        /// <summary>
        /// Always returns true.
        /// </summary>
        private bool CanExecuteInitializeFROM()
        {
            return true;
        }
        
        #region 機能：CMタイムチャート開始
        /// <summary>
        /// Starts CMTimeChart.exe from the application folder. This command keeps running until
        /// that process exits, with RunCMTimeChartMaskVisibility set to Visible in the meantime.
        /// </summary>
        private void ExecuteCMTimeChart()
        {

            try
            {
                //グループ0(同期生成グループ)の存在確認
                bool exsitGroup = false;
                // Uses the same group 0 and slot checks as the flash commands, but no controller
                // communication follows here.
                App.Doc.CheckExistWindouGroup(0, out exsitGroup);
                if (!exsitGroup)
                {
                    System.Windows.MessageBox.Show(Resources.DM4003_01_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return;
                }

                //SLOT番号が設定されていない場合はスロット選択メニューを表示
                if (App.SLOT_NO == 0)
                {
                    this.SlotSelect();
                    if (App.SLOT_NO == 0)
                    {
                        return;
                    }
                }

                string fPath = Path.Combine(CommonFunc.getAppPath(), "CMTimeChart.exe");
                // The argument string joins the slot number, the tool-operation monitor time and
                // the EtherCAT communication cycle with single spaces. The cycle is cast to ushort
                // first. Slot 2, a monitor time of 500 and a cycle value of 1000 give "2 500
                // 1000".
                string sIpAddr = App.SLOT_NO.ToString() + " " + App.Doc.McCommon.TooloperationMonitorTime.ToString() + " " + ((ushort)App.Doc.McCommon.EtherCatCommcycle).ToString();
                Process pro;
                // RunApplication returns the started process through pro, which is stored on
                // App.Doc.TimeChartProcess. A null there skips the waiting block.
                CommonFunc.RunApplication(fPath, sIpAddr, false, out pro);
                App.Doc.TimeChartProcess = pro;
                if (App.Doc.TimeChartProcess != null)
                {
                    // IsRunningCMTimeChart and the visible mask stay set for as long as the
                    // process runs.
                    RunCMTimeChartMaskVisibility = Visibility.Visible;
                    App.Doc.IsRunningCMTimeChart = true;

                    // The loop polls HasExited and calls CommonFunc.DisplayDoEvents on each pass,
                    // so UI messages keep being processed while this method waits. There is no
                    // pause between polls.
                    while (!App.Doc.TimeChartProcess.HasExited)
                    {
                        CommonFunc.DisplayDoEvents();
                    }
                    // Both flags are restored only when the loop ends because the process has
                    // exited.
                    App.Doc.IsRunningCMTimeChart = false;
                    RunCMTimeChartMaskVisibility = Visibility.Collapsed;
                }

            }
            catch (Exception Err)
            {
                // An exception from starting or waiting goes to ProcException with true.
                CommonFunc.ProcException(Err, true);
            }
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        private bool CanExecuteCMTimeChart()
        {
            return true;
        }
        #endregion
        #endregion


        #region メニューコマンド
        /// <summary>
        /// Opens the slot selection dialog once window group 0 exists. Unlike the other commands,
        /// this method has no try block.
        /// </summary>
        private void ExecuteSelectSlotNumber()
        {
            //グループ0(同期生成グループ)の存在確認
            bool exsitGroup = false;
            App.Doc.CheckExistWindouGroup(0, out exsitGroup);
            if (!exsitGroup)
            {
                System.Windows.MessageBox.Show(Resources.DM4003_01_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }
            var vm = new SlotSelectViewViewModel();
            // The dialog is shown only when InitializeComboItems returns true; otherwise the
            // command does nothing more.
            if (vm.InitializeComboItems())
            {
                ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, vm, "ShowSlotSelect");
                //モーションコントローラと通信されていればオフラインにする
                if (MewtocolManager.IsMewCommOnline)
                {
                    // After the dialog closes, an online link is switched offline through
                    // RequestOffline, even if the slot did not change.
                    RequestOffline = true;
                }
            }
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        private bool CanExecuteSelectSlotNumber()
        {
            return true;
        }

        /// <summary>
        /// 保存ファイルを開く
        /// </summary>
        private void ExecuteImport()
        {
            //ファイル読み込み前に確認ダイアログ
            if (App.Doc.IsEdit)
            {
                // Unsaved edits trigger a Yes/No question. No abandons the open before the file
                // dialog appears.
                if (System.Windows.MessageBox.Show(
                    Resources.DM1001_02_00020 + "\n" + Resources.DM0000_02_00010, "Control Motion Integrator",
                    System.Windows.MessageBoxButton.YesNo,
                    System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                    return;
            }
            // The file dialog starts with an empty name and a .cmi default extension, and takes
            // its title and filter from resources.
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.FileName = string.Empty;
            dialog.DefaultExt = ".cmi";
            dialog.Title = Resources.MM0000_00_00003;
            dialog.Filter = Resources.DM6003_02_00010;

            Nullable<bool> result = dialog.ShowDialog();

            // result is a nullable bool. Only true counts as a chosen file, so both false and null
            // end the command.
            if (result == true)
            {
                //開く前に編集中フラグをfalseにする
                App.Doc.IsEdit = false;

                // IsEdit was cleared just above, before loading, so it stays false even when the
                // load below fails.
                string fileName = dialog.FileName;
                try
                {
                    // The wait cursor is set only if it is not already active. Each branch below
                    // resets OverrideCursor to null before showing a message box.
                    if (Mouse.OverrideCursor != Cursors.Wait) Mouse.OverrideCursor = Cursors.Wait;

                    // fileData is disposed when the using block ends, including after an
                    // exception. After any load result, the temporary extraction folder is
                    // deleted, and errors from that deletion are ignored.
                    using (ProjectFileDataClass fileData = new ProjectFileDataClass())
                    {
                        // loadProjectFile replaces the initial -9. Its result 0 continues the
                        // import, -5 gets its own warning, and any other value gets the general
                        // load warning.
                        int nRet = -9;
                        nRet = fileData.loadProjectFile(fileName, false);
                        if (nRet == 0)
                        {
                            // A read-only document only triggers a warning; the import still
                            // continues.
                            if (App.Doc.IsReadOnly)
                            {
                                System.Windows.MessageBox.Show(Resources.DM1001_03_00030, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            }

                            //軸リスト編集領域初期化
                            if (App.Doc.AxisListEdit != null)
                            {
                                // The existing axis edit list is cleared, or a new one is created.
                                // Either way it is reset to defaults before the document is
                                // filled.
                                App.Doc.AxisListEdit.Clear();
                            }
                            else
                            {
                                App.Doc.AxisListEdit = new Models.AxisList();
                            }
                            //デフォルト値に初期化する
                            App.Doc.AxisListEdit.InitializeData();

                            //開いてるウィンドウを全部閉じる
                            App.Doc.CloseAllWindow(this);

                            // Open windows are closed before convertToDocument fills App.Doc. The
                            // synchronism tree is then rebuilt from the loaded parameters whether
                            // or not the conversion succeeded.
                            nRet = fileData.convertToDocument(App.Doc);

                            //同期設定情報を再作成する
                            App.Doc.SynchronismTree.InitializeFromSynchronismParameter();

                            //ファイルオープン座アニメーションストップ
                            Mouse.OverrideCursor = null;
                            // When conversion fails, only a warning is shown; ProjectFilePath and
                            // the window title keep their earlier values.
                            if (nRet != 0)
                            {
                                System.Windows.MessageBox.Show(Resources.DM1001_04_00040, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            }
                            else
                            {
                                // A failed EC file import only warns. The path, title, redraw and
                                // release of initial data still go ahead.
                                if (!ProjectFileDataClass.importEcFiles())
                                {
                                    System.Windows.MessageBox.Show(Resources.DM1001_04_00050, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                                }

                                // The path is recorded only after a successful conversion, and the
                                // window title is built from it along with the save-lock and
                                // read-only flags.
                                App.ProjectFilePath = fileName;

                                //ファイルパス表示
                                SetWindowTitle(App.ProjectFilePath, App.Doc.IsSaveLock, App.Doc.IsReadOnly);

                                //ドキュメントに再描画呼びかけ
                                App.Doc.UpdateAllWindow();

                                //ファイル読込時にイニシャルを破棄。
                                App.Doc.Initial.RelaseAllInitial();
                            }
                        }
                        else if (nRet == -5)
                        {
                            // Load result -5 resets the cursor before its own warning.
                            Mouse.OverrideCursor = null;
                            System.Windows.MessageBox.Show(Resources.DM1001_04_00110, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                        }
                        else
                        {
                            // Any other nonzero load result resets the cursor before the general
                            // load warning.
                            Mouse.OverrideCursor = null;
                            System.Windows.MessageBox.Show(Resources.DM1001_04_00030, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                        }

                        //TMPに解凍したのを消す
                        try { Directory.Delete(CommonFunc.getWorkFolderPathForTmpFiles(), true); } catch { }
                    }
                }
                catch (Exception er)
                {
                    // On an exception the cursor is reset first. The generic warning is shown with
                    // an "(Exception)" suffix, and ProcException then receives false.
                    Mouse.OverrideCursor = null;
                    System.Windows.MessageBox.Show(Resources.DM0000_04_00050 + "(Exception)", "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                    CommonFunc.ProcException(er, false);
                }
            }
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        private bool CanExecuteImport()
        {
            return true;
        }

        /// <summary>
        /// 新規作成
        /// </summary>
        private void ExecuteCreateNew()
        {
            //軸リスト作成をするためのダイアログを表示する。
            var axisListCreatingDialogs = new List<Tuple<AxisChangeDialogType, string>>( new []
            {
                new Tuple<AxisChangeDialogType, string>(AxisChangeDialogType.AxisUseSetting, "ShowAxisUseSetting"), 
                new Tuple<AxisChangeDialogType, string>(AxisChangeDialogType.SupplementGroup, "ShowSupplementGroupWindow") // サポートグループ作成ダイアログ
            });

            // The wizard list holds two dialogs in order, axis use setting and then supplement
            // group. Each is paired with the window key passed to ShowWindow.
            try
            {
                //ファイル読み込み前に確認ダイアログ
                if (App.Doc.IsEdit)
                {
                    // With unsaved edits, a Yes/No/Cancel question appears. Yes saves over the
                    // current file and continues only if OverwriteSaveProjectFile returns 0. No
                    // discards the edits. Cancel ends the command.
                    var res = MessageBox.Show(Resources.DM0000_02_00020, "Control Motion Integrator",
                        MessageBoxButton.YesNoCancel,
                        MessageBoxImage.Warning);

                    if (res == MessageBoxResult.Yes)
                    {
                        //プロジェクトファイルが上書き保存された
                        if (this.OverwriteSaveProjectFile() != 0)
                        {
                            return;
                        }
                    }
                    //キャンセルされた場合は終了
                    else if (res == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                }

                // IsCreating stays true while the project is being created. The finally block sets
                // it back to false and sets AxisListEdit to null on every exit, including the
                // early returns inside the try.
                App.IsCreating = true;

                //コマンドラインで機種が指定されている場合は編集機種に設定する
                if (App.KISYU_CD_COMMANDLINE != 0)
                {
                    // A nonzero model code from the command line replaces the edit model before
                    // the wizard runs.
                    App.KISYU_CD_EDIT = App.KISYU_CD_COMMANDLINE;
                }

                //軸リスト編集領域初期化
                App.Doc.AxisListEdit = new Models.AxisList();
                //デフォルト値に初期化する
                App.Doc.AxisListEdit.InitializeData();

                
                // The index moves only by the wizard result, not in the for header. 0 (Next)
                // advances, 3 (Back) steps back, and any other value ends the command. With two
                // dialogs, Next, Back, Next, Next visits indices 0, 1, 0 and 1, then leaves the
                // loop at 2.
                for (int i = 0; i < axisListCreatingDialogs.Count(); )
                {
                    var m = CreateAxisChangeDialog(axisListCreatingDialogs[i].Item1);
                    // A null dialog model ends the command, and the finally block still runs.
                    if (m == null) return;
                    // ShowWindow shows the model modally under the key paired with it in the list.
                    ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, m, axisListCreatingDialogs[i].Item2);

                    // The model is cast with as to IWizardDialog, and its Result is read after the
                    // modal dialog has returned.
                    var m2 = m as IWizardDialog;
                    int n = m2.Result;

                    // The reference is dropped so that each pass builds a fresh model for the
                    // dialog it shows.
                    m = null;

                    // NEXTボタンを押された場合は次のダイアログを開く
                    if (n == 0) i++;
                    // BACKボタンを押されたらひとつ上のダイアログを開く
                    else if (n == 3) i--;
                    // それ以外(キャンセル)の場合は終了
                    else return;
                }

                //新規の場合は領域を開放し、再作成
                ProjectFileDataClass.ProjectFileClose();

                // Reached only when the wizard runs past its last dialog. The previous project
                // file has been released, and all windows are closed before the settings are
                // reset.
                App.Doc.CloseAllWindow(this);

                //セッティング系初期化処理を行う
                //天引きデータとモータデータの初期化を行います。
                App.Doc.McCommon.InitializeParameter();
                //通信周期初期化処理を行います。
                App.Doc.McCommonSettingView.Initialize();
                //EtherCAT設定の初期化処理を行います。
                App.Doc.SettingEtherCatDialog.Reset();

                // An empty path and title mark the new project as never saved. IsEdit and
                // IsSaveLock are cleared afterwards.
                App.ProjectFilePath = string.Empty;

                //ファイルパス表示
                SetWindowTitle(string.Empty, false, false);

                //イニシャルクリア
                App.Doc.Initial.RelaseAllInitial();

                App.Doc.IsEdit = false;
                App.Doc.IsSaveLock = false;
            }
            catch (Exception e)
            {
                // An exception goes to ProcException with true, and the finally block still runs.
                CommonFunc.ProcException(e, true);
            }
            finally
            {
                //軸リスト編集領域初期化
                App.Doc.AxisListEdit = null;

                // Runs on every exit of this method, so IsCreating never stays set after the
                // command ends.
                App.IsCreating = false;
            }
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        private bool CanExecuteCreateNew()
        {
            return true;
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void ExecuteExport()
        {
            // Delegates to SaveProjectFile; no result is checked here.
            SaveProjectFile();
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        private bool CanExecuteExport()
        {
            return true;
        }

        private void ExecuteOverwriteSave()
        {
            // The return value of OverwriteSaveProjectFile is ignored here, unlike in
            // ExecuteCreateNew, where a nonzero result stops the command.
            OverwriteSaveProjectFile();
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        private bool CanExecuteOverwriteSave()
        {
            return true;
        }
        #endregion

    }
}
