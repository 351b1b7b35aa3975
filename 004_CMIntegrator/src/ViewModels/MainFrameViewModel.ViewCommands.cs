/*
 * Handles the main window's menu and toolbar commands, each as an Execute method paired with a
 * CanExecute check. Most commands that talk to the unit follow the same order: check for saved
 * data with CheckExistWindouGroup, make sure a slot is chosen through SlotSelect, open the
 * Mewtocol link, verify the model code, show a modal window, and then close the link. State is
 * shared across commands through App.SLOT_NO, App.Doc, the static MewtocolManager connection
 * flags, HasErrorToolOperationComm and dispatcherTimer. The remaining commands show and activate
 * docking panes, run the spec-change wizard, reload the default layout, open the EtherCAT dialog
 * behind a license check, and compare project data with a file or with the unit.
 */
using CMIntegrator.Common;
using CMIntegrator.Models;
using EcViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using Microsoft.Win32;
using CMIntegrator.Views;
using CMIntegrator.Properties;
using Aladdin.HASP;
using System.Globalization;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// Define the main frame window viewmodel.
    /// </summary>
    public partial class MainFrameViewModel : ViewModelBase
    {
        #region ステータスモニタ

        /// <summary>
        /// ステータスモニタコマンドを実行する
        /// </summary>
        private void ExecuteStatusMonitor()
        {
            // すでにステータスモニタが開かれていたら処理しない
            WindowCollection windows = System.Windows.Application.Current.Windows;
            // Returns early if any open window is exactly of type StatusMonitorWindow, so at most
            // one status monitor is opened from here. The check uses exact type equality, so a
            // subclass instance would not count as already open.
            for (int i = 0; i < windows.Count; i++)
            {
                if (windows[i].GetType() == typeof(StatusMonitorWindow))
                {
                    // ステータスモニタ画面を表示しない
                    return;
                }
            }

            // A SLOT_NO of 0 means no slot is chosen yet. SlotSelect lets the user pick one, and
            // the value is read again afterwards because the user may leave it unset.
            if (App.SLOT_NO == 0)
            {
                // 通信設定を促す
                SlotSelect();

                // If the slot is still 0, the user did not choose one, so the command ends without
                // a message.
                if (App.SLOT_NO == 0)
                {
                    return;
                }
            }

            // Any exception from the communication calls below is passed to ProcException instead
            // of escaping the command handler.
            try
            {
                // The status monitor is reached only when MewComOnline returns true. Any other
                // result shows the communication-failure warning in the else branch.
                if (MewtocolManager.MewComOnline() == true)
                {
                    // The timer starts as soon as the link is online. This happens before the
                    // model code is checked, so the timer is already running on the early returns
                    // below.
                    dispatcherTimer.Start(); // タイマー開始

                    // The call below writes the unit's model code into modelCode by ref and
                    // returns a status. A status of -1 means the axis data could not be read.
                    int nRc = -1;
                    Int16 modelCode = 0;
                    nRc = MewtocolManager.MewExistUseAxisFromUnitData(ref modelCode);

                    // The model code is judged first. With a valid code, a -1 status ends the
                    // command silently. With an invalid code, the link is closed if still online
                    // and a warning is shown, whatever the status was.
                    if (CommonFunc.IsValidModelCode(modelCode) == true)
                    {
                        if (nRc == -1)
                        {
                            // 軸データ読み出し失敗
                            return;
                        }
                    }
                    else
                    {
                        // MewComClose is called only while IsMewCommOnline is still true, so an
                        // already-closed link is not closed twice here.
                        if (MewtocolManager.IsMewCommOnline == true)
                        {
                            // ユニットがもつモデルコードと接続したモデルコードが不一致、通信を解除する
                            MewtocolManager.MewComClose();
                        }
                        // モデルコード確認に失敗
                        System.Windows.MessageBox.Show(Resources.DM1001_04_00090, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                        return;
                    }

                    // ステータスモニタ表示
                    ShowWindow(ShowWindowMode.ShowDialog, new StatusMonitorWindowViewModel(), "ShowStatusMonitor");

                }
                else
                {
                    // 通信失敗
                    System.Windows.MessageBox.Show(Resources.DM0000_04_00090, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }

            }
            catch (Exception exp)
            {
                // The second argument to ProcException is true, matching every other exception
                // handler in this file.
                CommonFunc.ProcException(exp, true);
            }

        }

        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// ステータスモニタのコマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteStatusMonitor()
        {
            // No preconditions: the command is always enabled, and the checks for duplicates and a
            // chosen slot happen inside ExecuteStatusMonitor.
            return true;
        }

        #endregion // OnExecuteOfflineModeMessage

        #endregion // ステータスモニタ

        #region ツールオペレーション

        /// <summary>
        /// ツールオペレーションコマンドを実行する
        /// </summary>
        private void ExecuteToolOperation()
        {
            bool bRet;
            // The outer try covers the preconditions and the version and model checks. The inner
            // try further down covers only the tool-operation session.
            try
            {
                // 保存済みのデータがない場合
                App.Doc.CheckExistWindouGroup(0, out bRet);
                // CheckExistWindouGroup(0, ...) reports through bRet. False means there is no
                // saved data, so an information message is shown and the command stops before any
                // communication starts.
                if (bRet == false)
                {
                    System.Windows.MessageBox.Show(Resources.DM4003_01_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return;
                }

                // Same slot-selection fallback as the status monitor: prompt once, then give up
                // quietly if SlotSelect leaves the slot at 0.
                if (App.SLOT_NO == 0)
                {
                    // 通信設定を促す
                    SlotSelect();

                    if (App.SLOT_NO == 0)
                    {
                        return;
                    }
                }

                // Unlike the status monitor, this command does not start dispatcherTimer after
                // going online.
                if (MewtocolManager.MewComOnline() == true)
                {
                    // CPUのファームバージョン取得
                    ushort firm_versionKey;
                    ushort firm_version_cmi;
                    // getFirmwareVersion returns both version values through out parameters. Only
                    // on success are they stored in App.FIRM_VERSION and App.FIRM_VERSION_CMI,
                    // where other code can read them.
                    if (MewtocolManager.getFirmwareVersion(out firm_versionKey, out firm_version_cmi))
                    {
                        // 取得した値をグローバルに格納
                        App.FIRM_VERSION = firm_versionKey;
                        App.FIRM_VERSION_CMI = firm_version_cmi;
                    }
                    else
                    {
                        // If reading the firmware fails, the command ends with no message, and the
                        // link that MewComOnline opened is not closed here.
                        return;
                    }
                    // ファームバージョンが古い場合の処理
                    if (App.FIRM_VERSION_CMI != 256)
                    {
                        // 通信BMのステータス確認
                        if (checkIsCommunicatingToolComm())
                        {
                            // ツール通信が使用中の場合
                            return;
                        }
                    }

                    // This point is reached when FIRM_VERSION_CMI is 256, or when it differs and
                    // checkIsCommunicatingToolComm returned false. A true result there means tool
                    // communication is busy, and the command returns first.
                    int nRc = -1;
                    Int16 modelCode = 0;
                    nRc = MewtocolManager.MewExistUseAxisFromUnitData(ref modelCode);

                    // Stricter than the status monitor: a valid model code with a -1 read status
                    // also closes an online link before returning.
                    if (CommonFunc.IsValidModelCode(modelCode) == true)
                    {
                        if (nRc == -1)
                        {
                            if (MewtocolManager.IsMewCommOnline == true)
                            {
                                // ユニットがもつモデルコードと接続したモデルコードが不一致なので、通信を解除する
                                MewtocolManager.MewComClose();
                            }
                            return;
                        }
                    }
                    else
                    {
                        // An invalid model code closes the link before the warning, so the unit is
                        // no longer connected while the user reads the message.
                        if (MewtocolManager.IsMewCommOnline == true)
                        {
                            // ユニットがもつモデルコードと接続したモデルコードが不一致、通信を解除する
                            MewtocolManager.MewComClose();
                        }
                        // モデルコード確認に失敗
                        System.Windows.MessageBox.Show(Resources.DM1001_04_00090, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                        if (MewtocolManager.IsMewCommOnline == true)
                        {
                            MewtocolManager.MewComClose();
                        }
                        return;
                    }

                    //確認メッセージ
                    if (System.Windows.MessageBox.Show(Resources.DM4003_02_00010 + "\n" + Resources.DM0000_02_00010, "Control Motion Integrator", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No)
                    {
                        // Answering No to the confirmation closes the link before returning, so
                        // declining leaves no session open.
                        if (MewtocolManager.IsMewCommOnline == true)
                        {
                            MewtocolManager.MewComClose();
                        }
                        return;
                    }

                    try
                    {
                        #region 通信プロセス開始

                        // MewToolOperationStart_NoDoWork decides the outcome. A status of 0 opens
                        // the tool-operation window, 1 and 3 end quietly, and any other value,
                        // including negatives, shows the abort message.
                        int yRc = -1;
                        yRc = MewtocolManager.MewToolOperationStart_NoDoWork();

                        switch (yRc)
                        {
                            case 0: // 成功

                                // The error flag is cleared before the modal window opens. That
                                // way the check after it sees only errors raised while the
                                // tool-operation window was open.
                                MewtocolManager.HasErrorToolOperationComm = false;

                                //ツールオペレーション特集画面を表示
                                ShowWindow(ShowWindowMode.ShowDialog, new ToolOperationWindowViewModel(), "ShowToolOperation");

                                //1.画面に貼りついている
                                System.Windows.Forms.Application.DoEvents();

                                // エラーが発生したらエラー出力して何もしないでメインフレームに戻る。
                                if (MewtocolManager.HasErrorToolOperationComm == true)
                                {
                                    // The main frame is activated and passed as the message box
                                    // owner, so the error appears over the main window after the
                                    // modal tool-operation window has closed.
                                    App.Doc.MainFrame.Activate();
                                    System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                    // The flag is reset after reporting so the next command that
                                    // reads HasErrorToolOperationComm does not see a stale error.
                                    MewtocolManager.HasErrorToolOperationComm = false;
                                }

                                break;

                            // Cancel (1) and stop (3) show nothing, but they still fall through to
                            // the disconnect below.
                            case 1: // キャンセル
                                break;

                            case 3: // 停止
                                break;

                            // Any return code other than 0, 1 or 3 is treated as an aborted tool
                            // operation.
                            default:
                                // ツールオペレーション中止
                                System.Windows.MessageBox.Show(Resources.DM4004_04_00150, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                break;
                        }

                        //mewtocolコメント確認の応答が帰ってこなくなるので、切断
                        if (MewtocolManager.IsMewCommOnline == true)
                        {
                            // The disconnect runs after every switch outcome while the link is
                            // online. The tool-operation session is closed first, then the
                            // communication link.
                            MewtocolManager.MewToolOperationClose_NoDoWork();
                            MewtocolManager.MewComClose();
                        }


                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the tool-operation session are handled here, so the
                        // outer handler only sees failures from the earlier checks.
                        CommonFunc.ProcException(ex, true);
                    }
                }
                else
                {
                    //mew通信が確立できない状態です。
                    System.Windows.MessageBox.Show(Resources.DM0000_04_00090, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the saved-data check, slot selection, going online, the
                // firmware read and the model code check.
                CommonFunc.ProcException(ex, true);
            }
        }

        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// ツールオペレーションのコマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteToolOperation()
        {
            return true;
        }

        #endregion // OnExecuteOfflineModeMessage

        #endregion // ツールオペレーション

        #region 軸使用設定

        /// <summary>
        /// 軸使用設定コマンドを実行する
        /// </summary>
        private void ExecuteAxisUseSetting()
        {
            //軸使用設定画面を表示
            ShowWindow(ShowWindowMode.ShowDialog, new AxisUseSettingViewViewModel(), "ShowAxisUseSetting");
        }

        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// 軸使用設定のコマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteAxisUseSetting()
        {
            // Always enabled. The axis-use dialog needs no connection and no saved data.
            return true;
        }

        #endregion // OnExecuteOfflineModeMessage

        #endregion // AxisUseSettingModeCommand

        #region 通信設定

        /// <summary>
        /// 通信設定コマンドを実行する
        /// </summary>
        private void ExecuteCommunicationSetting()
        {
            // 保存済みのデータがない場合
            bool bRet;
            // As with the other unit commands, communication settings cannot be opened until saved
            // data exists.
            App.Doc.CheckExistWindouGroup(0, out bRet);
            // bRet false means nothing is saved. An information message is shown and nothing else
            // changes, including the timer.
            if (bRet == false)
            {
                System.Windows.MessageBox.Show(Resources.DM4003_01_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }

            // 通信が確立している場合
            if (App.Doc.StatusBarInfo.ConnectStatus == true)
            {
                // タイマー停止
                dispatcherTimer.Stop();
            }



            // fStop starts false and ComSet may set it through ref. ComSet also receives the
            // current connection status. The timer was stopped just before this call when
            // connected, so it does not tick while ComSet runs.
            bool fStop = false;
            // ComSet runs whether or not a link is currently established. Only the timer handling
            // depends on ConnectStatus.
            MewtocolManager.ComSet(App.Doc.StatusBarInfo.ConnectStatus, ref fStop);

            // 通信が確立している場合
            if (App.Doc.StatusBarInfo.ConnectStatus == true)
            {
                // ConnectStatus is read again after ComSet returns. While it is true, fStop true
                // restarts the timer and fStop false closes the link through
                // MewComCloseOnlyStatus, leaving the timer stopped.
                if (fStop == true)
                {
                    // タイマー開始
                    dispatcherTimer.Start();
                }
                else
                {
                    // 通信クローズ
                    MewtocolManager.MewComCloseOnlyStatus();
                }
            }

        }

        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// 通信設定のコマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteCommunicationSetting()
        {
            // Always enabled. The saved-data check happens inside ExecuteCommunicationSetting.
            return true;
        }

        #endregion // OnExecuteOfflineModeMessage

        #endregion // CommunicationSettingModeCommand

        #region 仕様変更
        /// <summary>
        /// 仕様変更コマンドを実行する
        /// </summary>
        private void ExecuteAxisChange()
        {
            // Pending edits are committed before AxisList is cloned into AxisListEdit, so the
            // wizard dialogs start from the current data and work on a copy rather than on
            // AxisList itself.
            App.Doc.CommitAllData();
            App.Doc.AxisListEdit = (AxisList)App.Doc.AxisList.Clone();

            #region ウィザード処理を行う
            // Each wizard step pairs the dialog type to build with the ShowWindow message key used
            // to open it. Step order is axis-use setting, then supplement group.
            System.Collections.Generic.List<Tuple<AxisChangeDialogType, string>> list =
                    new System.Collections.Generic.List<Tuple<AxisChangeDialogType, string>>() {
                        Tuple.Create(AxisChangeDialogType.AxisUseSetting, "ShowAxisUseSetting"),
                        Tuple.Create(AxisChangeDialogType.SupplementGroup, "ShowSupplementGroupWindow")
                    };

            // The loop has no increment. The index moves only by the dialog result, and the loop
            // ends when Forward on the last step makes i equal list.Count. For example, Forward
            // (i=1), Back (i=0), Forward (1), Forward (2) finishes the wizard.
            for (int i = 0; i < list.Count();)
            {
                // ウィザードで使用する画面をシーンの種類から作成
                var dialog = this.CreateAxisChangeDialog(list[i].Item1);
                // A null dialog means CreateAxisChangeDialog has no dialog for that step type. The
                // wizard stops and IsEdit is left unchanged.
                if (dialog == null)
                {
                    // 該当シーンが定義されていない場合は処理しない
                    return;
                }
                // 作成した画面を開く
                this.ShowWindow(ShowWindowMode.ShowDialog, dialog, list[i].Item2);

                // 画面の閉じ方を Result から確認
                var result = (dialog as IWizardDialog).Result;
                // The result is read into a local before the reference is cleared, so a new dialog
                // instance is created for each visit to a step, including revisits after Back.
                dialog = null;

                // Forward advances to the next step. Finishing the last step leaves the loop and
                // reaches the IsEdit assignment below.
                if (result == EnumResult.Forward)
                {
                    // 進むボタン
                    ++i;
                    // continue skips the cancel branch and re-evaluates the loop condition with
                    // the new index.
                    continue;
                }
                else if (result == EnumResult.Back)
                {
                    // 戻るボタン
                    --i;
                    // Back moves to the previous step, and that step's dialog is created again
                    // from scratch.
                    continue;
                }
                else
                {
                    // キャンセルボタンや閉じるボタンでウィザード終了
                    return;
                }
            }
            #endregion

            // The document is marked edited only when the wizard was completed with Forward on
            // every final step. Cancel or close returns earlier.
            App.Doc.IsEdit = true;
        }

        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// 仕様変更コマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteAxisChange()
        {
            // Always enabled. Failures inside the wizard just end it.
            return true;
        }

        #endregion // OnExecuteOfflineModeMessage

        #endregion // 仕様変更

        #region SetCamPatternModeCommand
        /// <summary>
        /// カムパターン設定コマンドを実行する
        /// </summary>
        private void ExecuteSetCamPattern()
        {
            // The cam pattern form is reloaded through tabCamPattern_SelectionChangedAction only
            // when the pane was hidden. If it was already visible, it keeps its current contents.
            if (this.CamPatternViewVisibility != Visibility.Visible)
            {
                // カムパターン画面が閉じられている
                this.CamPatternViewVisibility = Visibility.Visible;
                // フォームの内容を再取得
                App.Doc.CamPatternView.CamPatternSettingVML.tabCamPattern_SelectionChangedAction();
            }
            // The pane is activated in every case, so the command also brings an already-visible
            // pane to the front.
            App.Doc.MainFrame.ActivatePane("contentpaneCamPattern");

        }


        /// <summary>
        /// カムパターン設定コマンドを実行する
        /// </summary>
        private void ExecuteSetCamPattern(TreeMenu menu)
        {
            // Performs the same steps as the parameterless overload: show and refresh the pane if
            // hidden, then activate it.
            if (this.CamPatternViewVisibility != Visibility.Visible)
            {
                // カムパターン画面が閉じられている
                this.CamPatternViewVisibility = Visibility.Visible;
                // フォームの内容を再取得
                App.Doc.CamPatternView.CamPatternSettingVML.tabCamPattern_SelectionChangedAction();
            }
            // Activation happens whether or not the pane had to be shown.
            App.Doc.MainFrame.ActivatePane("contentpaneCamPattern");

        }

        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// カムパターン設定のコマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteSetCamPattern()
        {
            // Always enabled. Showing the pane does not depend on communication state.
            return true;
        }

        #endregion // OnExecuteOfflineModeMessage

        #endregion // SetCamPatternModeCommand

        #region DefaultLayoutModeCommand

        /// <summary>
        /// デフォルトレイアウトコマンドを実行する
        /// </summary>
        private void ExecuteDefaultLayout()
        {
            // Nothing is changed unless the user confirms with Yes.
            if (MessageBox.Show(Resources.DM3001_02_00010, "Control Motion Integrator", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == MessageBoxResult.No)
            {
                //デフォルトレイアウトへ変更しない
                return;
            }

            // The || operator short-circuits, so the toolbar is rebuilt only after the layout file
            // loaded. Either step returning false shows the failure message and stops before the
            // commands are re-bound.
            if (App.Doc.MainFrame.LoadLayout(Path.Combine(CommonFunc.getAppPath(), "DefaultLayout.xml")) == false || ToolBar.MakeDefaultToolBar() == false)
            {
                //デフォルトレイアウトへ変更できない
                MessageBox.Show(Resources.DM3001_03_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            // The rebuilt toolbar's items need their commands attached again, which
            // InitializeMenuCommand does.
            InitializeMenuCommand(m_toolbar.MenuItems);

            // Bindings to ToolBar are told about the change only after the commands are attached,
            // so the view receives working items.
            RaisePropertyChanged("ToolBar");

        }

        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// デフォルトレイアウトのコマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteDefaultLayout()
        {
            // Enabled only while DefaultLayout.xml exists in the application folder. The file
            // system is checked each time CanExecute is queried.
            return File.Exists(Path.Combine(CommonFunc.getAppPath(), "DefaultLayout.xml"));
        }

        #endregion // OnExecuteOfflineModeMessage

        #endregion // DefaultLayoutModeCommand

        #region EtherCatネットワーク構成設定
        /// <summary>
        /// EtherCatネットワーク構成設定Windowを表示する
        /// </summary>
        private void ExecuteSettingEtherCat()
        {

            // 保存済みのデータがない場合
            bool bRet;
            // The EtherCAT dialog also requires saved data.
            App.Doc.CheckExistWindouGroup(0, out bRet);
            // bRet false means nothing is saved, so the command ends before any license check
            // runs.
            if (bRet == false)
            {
                System.Windows.MessageBox.Show(Resources.DM4003_01_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }

            // EC設定 画面VML
            EcViewModel.MainDialogViewModel vml = App.Doc.SettingEtherCatDialog;
            // EtherCat設定画面を使用済みか
            bool bIsEvaluate = App.IsEtherCatSettingUsed;
            // ライセンスキーで認証されたか
            bool bIsEvalError = false;

            // The license check runs only until IsEtherCatSettingUsed is true. After that, later
            // runs skip straight to building the device data.
            if (bIsEvaluate == false)
            {
                // 「EtherCat設定」画面起動回数未行使

                // ライセンスキー認証
                Hasp hasp = new Hasp(HaspFeature.Default);
                // The library path is set to the SentinelLDK folder under the application path
                // before Login is called.
                hasp.SetLibPath(System.IO.Path.Combine(CommonFunc.getAppPath(), "SentinelLDK"));
                // Any status other than StatusOk is treated as "no key", and the evaluation-period
                // checks below apply.
                HaspStatus status = hasp.Login(VENDER_CODE);     // 認証成功=0x00 
                if (status != HaspStatus.StatusOk)
                {
                    // キー無し（評価版）
                    CMIntegrator.Common.RegistryManager rm = new CMIntegrator.Common.RegistryManager();
                    // The install day starts as an empty string and is filled from the registry by
                    // ReadCMIInstallDay.
                    string sIntallDate = string.Empty;
                    rm.ReadCMIInstallDay(out sIntallDate);      // 初回起動日取得

                    DateTime dInstallDay = new DateTime();
                    // The install day must be exactly eight digits in year-month-day order. Any
                    // other text, including an empty string from a failed read, shows the error
                    // and stops. A parsed date goes on to vml.CheckRestrictionsGracefully, which
                    // ends the command when it returns false.
                    if (!DateTime.TryParseExact(sIntallDate, "yyyyMMdd", null, DateTimeStyles.None, out dInstallDay))
                    {
                        // 初回起動日取得パラメータが異常。
                        string winMessage = Resources.DM7000_00_00010 + "\n" + Resources.DM7000_00_00020;
                        // The error message is owned by the main frame and combines two resource
                        // lines separated by a newline.
                        System.Windows.MessageBox.Show(App.Doc.MainFrame, winMessage, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        return;
                    }

                    // メンテナンス日～現在日時のの間の日数に基づき評価版として起動したかを確認する。
                    if (!vml.CheckRestrictionsGracefully(dInstallDay))
                    {
                        // 「EtherCat設定」画面経過日数満了 （キー無し接続、さらに評価開始日 ～ 同 + 経過評価日数 の日時より過去）
                        return;
                    }
                }
                else
                {
                    // キー有り（製品モード）
                    bIsEvalError = true;
                }
            }


            #region EC設定 Devices作成
            // 軸設定画面の設定内容を反映
            // ※設定ファイル出力書式と同じOMPartテーブル形式にする
            m_treemenu.setDevices();

            #region EC設定 有効軸取得
            // The dialog receives each axis number from AxisList, in list order, as plain ints.
            System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
            for (int ii = 0; ii < App.Doc.AxisList.Count; ii++)
            {
                // The numbers come from each axis's No property, not from its index in the list.
                Models.Axis modAxis = App.Doc.AxisList[ii];
                list.Add(modAxis.No);
                
            }
            #endregion

            #region EC設定 画面起動

            // 軸設定画面の設定内容
            vml.UsedAxisList = list;

            // The document is marked edited before the dialog opens, whatever the user does in it.
            App.Doc.IsEdit = true;

            #region ネットワーク構成設定画面の表示
            // CMI_SLOT_NO is static on MainDialogViewModel and is set from App.SLOT_NO just before
            // the dialog opens.
            EcViewModel.MainDialogViewModel.CMI_SLOT_NO = App.SLOT_NO;

            // ノードアドレス判別に従う機器
            vml.IsSlaveForNodeAddressDiscriminationIsFollowSetting = App.Doc.McCommon.NodeAddressDiscrimination == McCommonSetting.EnumNodeAddressDiscrimination.FollowSettingOfSlave;
            // vml is the shared App.Doc.SettingEtherCatDialog instance, so values set on it
            // persist between runs of this command.
            vml.ShowDialog();
            #endregion
            // After the modal dialog closes, the first device is selected and the tree menu is
            // refreshed from the EtherCAT data.
            vml.SelectFirstDevice();        // 画面終了後動作用

            // UpdateEtherCat runs after the dialog closes, so the tree reflects whatever the user
            // changed.
            m_treemenu.UpdateEtherCat();
            #endregion
            #endregion

            // bIsEvalError is true only when the license login succeeded. In that case the used
            // flag stays false and the key is checked again on the next run. In evaluation mode
            // the flag becomes true, so later runs skip the license check.
            if (bIsEvalError == false)
            {
                App.IsEtherCatSettingUsed = true;
            }
        }
        /// <summary>
        /// EtherCatネットワーク構成設定のコマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteSettingEtherCat()
        {
            // Always enabled. The saved-data and license checks run inside ExecuteSettingEtherCat.
            return true;
        }
        #endregion // EtherCatネットワーク構成設定

        #region SetPositioningModeCommand
        /// <summary>
        /// 位置決め制御パラメータ設定コマンドを実行する
        /// </summary>
        private void ExecuteSetPositioning()
        {
            // The axis and table are chosen only when the pane was hidden. A pane that is already
            // visible keeps its current selection and is just activated.
            if (this.PositioningViewVisibility != Visibility.Visible)
            {
                this.PositioningViewVisibility = Visibility.Visible;
                // The first header with IsSelected true decides the axis. If no header is
                // selected, the selection is left as it was.
                foreach (var header in App.Doc.PositioningSettingView.AxisHeaderList)
                {
                    if (header.IsSelected == true)
                    {
                        //非オンのものでも、アドレスを設定するように変更
                        if (header.IsSupplementSubAxis == true)
                        {
                            // Sub axis or not, the header's own No becomes the selected axis.
                            App.Doc.PositioningSettingView.SelectedAxisNo = header.No;
                        }
                        else
                        {
                            App.Doc.PositioningSettingView.SelectedAxisNo = header.No;
                        }
                        // Showing the pane this way always starts at table 1.
                        App.Doc.PositioningSettingView.SelectedTableNo = 1;
                        break;
                    }
                }
            }
            // The pane is activated in every case, including when it was already visible.
            App.Doc.MainFrame.ActivatePane("contentpanePositioning");

        }


        /// <summary>
        /// 位置決め制御パラメータ設定コマンドを実行する
        /// </summary>
        /// <param name="menu"></param>
        private void ExecuteSetPositioning(TreeMenu menu)
        {
            // This overload shows and activates the pane before resolving the axis, so the pane
            // appears even when the axis is not selected.
            this.PositioningViewVisibility = Visibility.Visible;
            App.Doc.MainFrame.ActivatePane("contentpanePositioning");

            // Find returns the first axis whose No equals menu.AxisNo, or null if none matches.
            Models.Axis targetAxis = App.Doc.AxisList.ToList().Find(p =>
            {
                return p.No == menu.AxisNo;
            }) as Models.Axis;

            // An unselected axis leaves the current axis and table selection unchanged.
            if (targetAxis.IsSelected == true)
            {
                // For a supplement sub axis, the main axis from GetSupplementMainAxis is shown
                // instead of the sub axis.
                if (targetAxis.Positioning.IsSupplementSubAxis == true)
                {
                    // サブ軸の場合は主軸を表示する
                    Models.Axis mainAxis = App.Doc.AxisList.GetSupplementMainAxis(targetAxis);
                    App.Doc.PositioningSettingView.SelectedAxisNo = mainAxis.No;
                }
                else
                {
                    App.Doc.PositioningSettingView.SelectedAxisNo = menu.AxisNo;
                }

                // Table 0 is used when the menu name carries no table number or parsing fails.
                int tableNo = 0;
                try
                {
                    // The table number is the menu name's text before the CM0000_00_00250 resource
                    // text, with "No." removed. For example, "No.3" followed by that text gives
                    // "No.3", then "3", then 3.
                    int index = menu.Name.IndexOf(Resources.CM0000_00_00250);
                    // The index must be greater than 0. A name that starts with the resource text,
                    // or lacks it, keeps table 0.
                    if (index > 0)
                    {
                        // メニュー名からテーブル番号を取得
                        tableNo = int.Parse(menu.Name.Remove(index).Replace("No.", string.Empty));
                    }
                }
                catch (Exception)
                {
                }
                //現在設定する制御パラメータのテーブル番号設定
                App.Doc.PositioningSettingView.SelectedTableNo = tableNo;
            }

        }
        #endregion // SetPositioningModeCommand

        #region AxisParamSettingModeCommad
        /// <summary>
        /// 軸パラメータ設定コマンドを実行する
        /// </summary>
        private void ExecuteAxisParamSetting()
        {
            // Shows the axis parameter pane without conditions, then brings it to the front.
            this.AxisParameterViewVisibility = Visibility.Visible;
            App.Doc.MainFrame.ActivatePane("contentpaneAxisParam");
        }



        /// <summary>
        /// 同期制御設定コマンドを実行する
        /// </summary>
        private void ExecuteSynchronismParameterSetting(TreeMenu menu)
        {
            // The tree menu's axis number is passed straight to OpenSyncParameterView.
            OpenSyncParameterView(menu.AxisNo);
        }

        private void ExecuteSynchronismParameterSetting(object parameter)
        {
            // Only a boxed int parameter opens the view. Any other value, including null, does
            // nothing.
            if (parameter is int)
            {
                this.OpenSyncParameterView((int)parameter);
            }
        }

        #endregion // AxisParamSettingModeCommad

        #region SetSpeedControlModeCommand
        /// <summary>
        /// 速度制御パラメータ設定コマンドを実行する
        /// </summary>
        private void ExecuteSpeedControl()
        {
            // Like the other pane commands, visibility is set before activation, so the pane
            // exists when ActivatePane looks it up by name.
            this.SpeedControlViewVisibility = Visibility.Visible;
            App.Doc.MainFrame.ActivatePane("contentpaneSpeedControl");


        }
        #endregion // SetSpeedControlModeCommand



        #region SetTorqueControlModeCommand
        /// <summary>
        /// トルク制御パラメータ設定コマンドを実行する
        /// </summary>
        private void ExecuteTorqueControl()
        {
            // Shows the torque control pane and activates it, with no selection changes.
            this.TorqueControlViewVisibility = Visibility.Visible;
            App.Doc.MainFrame.ActivatePane("contentpaneTorqueControl");
        }
        #endregion // SetTorqueControlModeCommand



        #region SetMcCommonSettingModeCommand
        /// <summary>
        /// MC共通設定パラメータ設定コマンドを実行する
        /// </summary>
        private void ExecuteMcCommonSetting()
        {
            // Shows the MC common setting pane and activates it, with no selection changes.
            this.McCommonSettingViewVisibility = Visibility.Visible;
            App.Doc.MainFrame.ActivatePane("contentpaneMcCommonSetting");
        }
        #endregion // SetMcCommonSettingModeCommand

        #region FileAndUnitCheckModeCommand
        /// <summary>
        /// ファイルとユニットの比較コマンドを実行する
        /// </summary>
        private void ExecuteFileCheck()
        {
            // The user picks a project file with the .cmi default extension. Filter and title come
            // from resources.
            OpenFileDialog selectFileDialog = new OpenFileDialog();
            selectFileDialog.FileName = string.Empty;
            selectFileDialog.DefaultExt = ".cmi";
            selectFileDialog.Filter = Resources.DM6003_02_00010;
            selectFileDialog.Title = Resources.DM5002_04_00060;
            // ShowDialog returns a nullable bool.
            bool? result = selectFileDialog.ShowDialog();
            bool retDialog = true;
            // Only an explicit true runs the comparison. False or null, for example on cancel,
            // ends the command with no message.
            if (result == retDialog)
            {
                try
                {
                    //コンパイルファイル名取置き
                    string sFileName = selectFileDialog.FileName;

                    // The wait cursor is cleared right after CompareToFile returns, and also in
                    // the catch, so it does not stay stuck when the comparison throws.
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    // mcmFactory is disposed only when the using block ends, after the result
                    // window has closed. That lets FileUnitCheckWindowViewModel use it while the
                    // modal window is open.
                    using (ProjectFileDataClass mcmFactory = new ProjectFileDataClass())
                    {
                        int iRet = 0;

                        // Pending edits are committed first, so the comparison sees the data
                        // currently on screen.
                        App.Doc.CommitAllData();

                        List<ProjectFileDataClass.TCOMPARE_RESULT> retRes = new List<ProjectFileDataClass.TCOMPARE_RESULT>();
                        // CompareToFile fills retRes through out, but only the return code decides
                        // what happens next.
                        iRet = mcmFactory.CompareToFile(sFileName, out retRes);
                        System.Windows.Input.Mouse.OverrideCursor = null;
                        // Return codes: -6 means inconsistent difference data, -5 means a bad
                        // comparison file, 0 opens the result window, and any other value shows a
                        // general error.
                        switch (iRet)
                        {
                            case -6:       //相違データに不整合
                                //比較対象データが変更されませんでした
                                System.Windows.MessageBox.Show(Resources.CM5001_01_00010, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                break;
                            case -5:           //比較対象ファイルが異常
                                //比較ファイルが異常です
                                System.Windows.MessageBox.Show(Resources.CM5001_01_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                break;
                            // On 0, the result window gets the chosen file name and true, marking
                            // the comparison as file-based.
                            case 0:            //全て一致
                                //ファイルとユニットの比較画面を開く
                                ShowWindow(ShowWindowMode.ShowDialog, new FileUnitCheckWindowViewModel(sFileName, true, mcmFactory), "ShowFileCheck");
                                break;
                            default:
                                //エラーを表示して画面へ戻る。
                                System.Windows.MessageBox.Show(Resources.DM5002_04_00010, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                break;
                        }
                    }
                }
                catch (Exception exp)
                {
                    // The cursor is reset before reporting, so the exception dialog is not shown
                    // under a wait cursor.
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    CommonFunc.ProcException(exp, true);
                }
            }
        }
        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// ファイルとユニットの比較コマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteFileCheck()
        {
            // Always enabled. The comparison itself needs no connection.
            return true;
        }
        #endregion // OnExecuteOfflineModeMessage
        #endregion // FileAndUnitCheckModeCommand


        #region UnitAndFileCheckModeCommand
        /// <summary>
        /// ユニット情報比較コマンドを実行する
        /// </summary>
        private void ExecuteUnitCheck()
        {
            // 設定変更あり
            bool bRet;
            try
            {
                // 保存済みのデータがない場合
                App.Doc.CheckExistWindouGroup(0, out bRet);
                // bRet false means nothing is saved, so the command stops before selecting a slot
                // or opening any window.
                if (bRet == false)
                {
                    System.Windows.MessageBox.Show(Resources.DM4003_01_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return;
                }

                // Same slot-selection fallback: one prompt through SlotSelect, then a silent
                // return if no slot was chosen.
                if (App.SLOT_NO == 0)
                {
                    // 通信設定を促す
                    SlotSelect();

                    if (App.SLOT_NO == 0)
                    {
                        return;
                    }
                }

                // The communication destination is captured before the upload. It is later shown
                // as the comparison source in place of a file name.
                string commDestinationText = App.Doc.StatusBarInfo.CommunicationDestination;
                using (ProjectFileDataClass mcmFactory = new ProjectFileDataClass())
                {
                    int iRet = 0;

                    // Pending edits are committed so the project side of the comparison is
                    // current.
                    App.Doc.CommitAllData();

                    // ユニットからデータを読み込む
                    List<ProjectFileDataClass.TCOMPARE_RESULT> retRes = new List<ProjectFileDataClass.TCOMPARE_RESULT>();
                    // The error flag is cleared so only failures raised during the upload window
                    // are reported afterwards.
                    MewtocolManager.HasErrorToolOperationComm = false;

                    //ファイルとユニットの比較処理を行う
                    UnitUpDownLoadViewViewModel vml = new UnitUpDownLoadViewViewModel(UnitUpDownLoadViewViewModel.ProcessingType.Comparison);
                    // The modal window in Comparison mode reads data from the unit. Its results
                    // are read from vml after it closes.
                    ShowWindow(ShowWindowMode.ShowDialog, vml, "ShowUploadForCompare");


                    //mewtocolコメント確認の応答が帰ってこなくなるため、切断
                    if (MewtocolManager.IsMewCommOnline == true)
                    {
                        // The link is always ended after the upload: MewComClose if still online,
                        // otherwise MewComCloseOnlyStatus.
                        MewtocolManager.MewComClose();
                    }
                    else
                    {
                        MewtocolManager.MewComCloseOnlyStatus();
                    }

                    // ユニットとの通信に失敗した場合
                    if (MewtocolManager.HasErrorToolOperationComm == true)
                    {
                        // A communication error shows a message owned by the main frame, clears
                        // the flag, and ends the command before any comparison.
                        System.Windows.MessageBox.Show(App.Doc.MainFrame, Resources.DM4004_04_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        MewtocolManager.HasErrorToolOperationComm = false;
                        return;
                    }

                    // IsLoadSuccess is read before Dispose so the result survives disposal.
                    bool retLoad = vml.IsLoadSuccess;
                    vml.Dispose();
                    // Any wait cursor left by the upload is cleared before the comparison results
                    // are shown.
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    if (retLoad == true)
                    {
                        #region コピー処理
                        #region 生成したファイル名
                        string fileName;
                        // MewCommMakeFileName with 3 produces the name of the uploaded file, which
                        // is looked up in the upload temp folder.
                        MewtocolManager.MewCommMakeFileName(3, out fileName);
                        // ファイルパスを生成
                        string unitUploadFile = Path.Combine(CommonFunc.getWorkFolderPathForTmpFiles_Upload(), fileName);
                        #endregion
                        // The upload is copied to a fixed name in the temp folder, and the true
                        // argument overwrites any copy from an earlier run.
                        string unitCompareFile = Path.Combine(CommonFunc.getWorkFolderPathForTmpFiles(), "_NAD_COMPAER_TARGET");
                        File.Copy(unitUploadFile, unitCompareFile, true);
                        #endregion

                        // ファイルとユニットの比較処理を行う
                        iRet = mcmFactory.CompareToUnit(vml.CompareData, out retRes);
                        // Same return-code meanings as the file comparison. The data compared
                        // comes from vml.CompareData.
                        switch (iRet)
                        {
                            case -6:       //相違データに不整合
                                //比較対象データが変更されませんでした
                                System.Windows.MessageBox.Show(Resources.CM5001_01_00010, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                break;
                            case -5:           //比較対象ファイルが異常
                                //比較ファイルが異常です
                                System.Windows.MessageBox.Show(Resources.CM5001_01_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                break;
                            // On 0, the result window gets the destination text and false, marking
                            // the comparison as unit-based.
                            case 0:            //全て一致
                                //ファイルとユニットの比較画面を開く
                                ShowWindow(ShowWindowMode.ShowDialog, new FileUnitCheckWindowViewModel(commDestinationText, false, mcmFactory), "ShowUnitCheck");
                                break;
                            default:
                                //エラーを表示して画面へ戻る。
                                System.Windows.MessageBox.Show(Resources.DM5002_04_00010, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                                break;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // The cursor is reset here because an exception can skip the reset after the
                // upload.
                System.Windows.Input.Mouse.OverrideCursor = null;
                CommonFunc.ProcException(exp, true);
            }
        }
        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// ユニット情報比較コマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteUnitCheck()
        {
            // Always enabled. The saved-data and slot checks run inside ExecuteUnitCheck.
            return true;
        }
        #endregion // OnExecuteOfflineModeMessage
        #endregion // UnitAndFileCheckModeCommand

        #region ParamAndDataCheckMode

        /// <summary>
        /// パラメータ/データエラーチェックコマンドを実行する
        /// </summary>
        private void ExecuteParamAndDataCheck()
        {
            try
            {
                int pretabIndex = 0;
                int posAxisNo = 0;
                int errorCodeNo = 0;
                string bmAdr = string.Empty;
                // CheckSettingData returns 0 when no error is found. Any other value means its out
                // parameters locate the error: tab index, axis position, error code and address.
                int povIndex = App.Doc.CheckSettingData(out pretabIndex, out posAxisNo, out errorCodeNo, out bmAdr, false);
                if (povIndex == 0)
                {
                    //エラーが見つからない
                    //ユニット側と一致しているか確認してください。
                    System.Windows.MessageBox.Show(Resources.DM5001_01_00010, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    // When no error is found, the user is only told to check that the data matches
                    // the unit, and no pane is opened.
                    return;
                }
                else
                {
                    // A negative axis position is clamped to 0, so the first axis in AxisList is
                    // passed to ShowErrorOccurredPane.
                    if (posAxisNo < 0) posAxisNo = 0;
                    //エラーが発生した場合
                    ShowErrorOccurredPane(pretabIndex, App.Doc.AxisList[posAxisNo].No, errorCodeNo, bmAdr);
                }
            }
            catch (Exception exp)
            {
                // Exceptions from the check or from showing the error pane are reported here.
                CommonFunc.ProcException(exp, true);
            }
        }
        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// パラメータ/データエラーチェックコマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteParamAndDataCheck()
        {
            // Always enabled. The check needs no connection or saved data.
            return true;
        }
        #endregion // OnExecuteOfflineModeMessage
        #endregion // ParamAndDataCheckMode

        #region SearchModeCommad
        /// <summary>
        /// 検索コマンドを実行する
        /// </summary>
        private void ExecuteSearch()
        {
            // Search and replace share the single App.Doc.SearchWindowView instance and the
            // "ShowSearch" key. Only Mode, set before showing, tells them apart.
            App.Doc.SearchWindowView.Mode = SearchWindowViewModel.SearchMode.Search;

            // The view model is reused, so any other state left from the previous search stays in
            // place.
            ShowWindow(ShowWindowMode.ShowDialog, App.Doc.SearchWindowView, "ShowSearch");
        }
        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// 検索コマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteSearch()
        {
            // Always enabled. Searching needs no connection or saved data.
            return true;
        }
        #endregion // OnExecuteOfflineModeMessage
        #endregion // SearchModeCommad

        #region ReplaceModeCommad
        /// <summary>
        /// 置換コマンドを実行する
        /// </summary>
        private void ExecuteReplace()
        {
            // Setting Replace mode on the shared view model switches the same search window into
            // replace mode.
            App.Doc.SearchWindowView.Mode = SearchWindowViewModel.SearchMode.Replace;

            ShowWindow(ShowWindowMode.ShowDialog, App.Doc.SearchWindowView, "ShowSearch");
        }
        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// 置換コマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteReplace()
        {
            // Always enabled. Replacing needs no connection or saved data.
            return true;
        }
        #endregion // OnExecuteOfflineModeMessage
        #endregion // ReplaceModeCommad

        #region SwitchOnlineModeCommand
        /// <summary>
        /// オンラインモードに遷移するコマンドを実行する
        /// </summary>
        private void ExecuteSwitchOnlineMode()
        {
            try
            {
                // Unlike the other unit commands, no SlotSelect prompt is offered here. A missing
                // slot only shows a message.
                if (App.SLOT_NO == 0)
                {
                    // 通信設定を促す
                    MessageBox.Show(Resources.DM1001_04_00185, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    return;
                }

                // The timer is started only after MewComOnline succeeds. On failure the warning is
                // shown and the timer is not touched.
                if (MewtocolManager.MewComOnline() == true)
                {
                    dispatcherTimer.Start(); // タイマー開始
                }
                else
                {
                    // 通信失敗
                    System.Windows.MessageBox.Show(Resources.DM0000_04_00090, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
            }
            catch (Exception exp)
            {
                CommonFunc.ProcException(exp, true);
            }
        }
        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// オンラインモードのコマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteSwitchOnlineMode()
        {
            // Enabled only while the status bar reports no connection.
            return App.Doc.StatusBarInfo.ConnectStatus == false;
        }
        #endregion // SwitchOnlineModeCommand

        #endregion

        #region SwitchOfflineModeCommand
        /// <summary>
        /// オフラインモードに遷移するコマンドを実行する
        /// </summary>
        private void ExecuteSwitchOfflineMode()
        {
            bool bRet;
            try
            {
                // 保存済みのデータがない場合
                App.Doc.CheckExistWindouGroup(0, out bRet);
                // Going offline also requires saved data. Without it, only the information message
                // is shown.
                if (bRet == false)
                {
                    System.Windows.MessageBox.Show(Resources.DM4003_01_00020, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return;
                }

                // When no link is online, nothing is requested and the command has no effect.
                if (MewtocolManager.IsMewCommOnline == true)
                {
                    //フラグを折っても通信中にタイマイベントが来てしまったら無意味なため、
                    //メインフレームのタイマーコールバックをメインフレームオフラインリクエストに書き換えて
                    //メインフレームコールバック内で通信中メインフレームタイマー関数機能停止、すべての子Windowをcloseする。
                    //この流れなら、ステータスモニタは子Windowあり得ないのも問題にならない。
                    RequestOffline = true;
                }
            }
            catch (Exception exp)
            {
                CommonFunc.ProcException(exp, true);
            }
        }
        #region OnExecuteOfflineModeMessage

        /// <summary>
        /// オフラインモードのコマンドが実行できるか
        /// <summary>
        /// <returns>実行可能なら true</returns>
        private bool CanExecuteSwitchOfflineMode()
        {
            // Enabled only while the status bar reports a connection, the opposite of the online
            // command.
            return App.Doc.StatusBarInfo.ConnectStatus == true;
        }
        #endregion // SwitchOfflineModeCommand
        #endregion


    }
}
