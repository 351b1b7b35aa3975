/*
 * Handles several main-frame jobs: reading an EtherCAT ExId from a station over the tool
 * connection, releasing the frame's parts, the startup flow, binding menu and tree-menu items to
 * commands, and opening a few windows. Both ExId readers share the same order of checks: the
 * connection must be online, the HasErrorToolOperationComm flag is cleared, the diagnosis-mode
 * guard is run, and only then is GetEcExidAction called. After the call, the flag decides the
 * message returned. At startup, either the startup dialog is shown, or the project file from
 * App.ProjectFilePath is loaded into App.Doc. On any load failure the application exits.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Views;
using EcResources;
using Infragistics.Windows.DockManager;
using Livet.Commands;

namespace CMIntegrator.ViewModels
{
    public partial class MainFrameViewModel : ViewModelBase
    {
        /// <summary>
        /// Reads the ExId on the calling thread, with no progress window, and returns the driver's
        /// status in nRet. Offline returns -1 with a fixed message. So does a positive result from
        /// the diagnosis-mode guard, with whatever message the guard wrote. Otherwise the status
        /// comes straight from GetEcExidAction, so callers must treat any non-zero value as
        /// failure.
        /// </summary>
        public int getEcExidNoProgress(UInt16 p_tgtStationAddress, out UInt16 p_resExId, out string p_errorMessage)
        {
            // 初期化
            p_resExId = 0;
            // Out parameters must be assigned before any return, so every early exit leaves
            // p_resExId at 0 and the message empty unless a branch sets it.
            p_errorMessage = string.Empty;
            // nRet is also passed as an out argument to the guard and the driver call, so its
            // starting value is only seen if neither assigns it.
            int nRet = 0;
            
            // MEWCOM未起動
            if (!MewtocolManager.IsMewCommOnline)
            {
                p_errorMessage = Properties.Resources.DM4004_04_00160;    // ドライバからユニット情報を取得できません。通信状態を確認してください。
                nRet = -1;
                return nRet;
            }
            
            // 初期化 通信エラー格納用
            MewtocolManager.HasErrorToolOperationComm = false;
            
            // 当該ツール機能の通信停止要求状態
            if (this.CheckIsCommunicatingToolCommForEcDiagnosisMode(10, 100, out nRet, out p_errorMessage, false))
            {
                // The guard has already written its own status into nRet, but this method
                // overwrites it with -1, while keeping the message the guard produced.
                nRet = -1;
                return nRet;
            }
            
            // 通信エラーハンドラ追加
            int timeout = App.Doc.McCommon.TooloperationMonitorTime;
            // The monitor time from the common settings goes in as the timeout. Under the default
            // unchecked conversion, a negative int setting would become a very large UInt32 here.
            MewtocolManager.GetEcExidAction(out nRet, p_tgtStationAddress, (UInt32)timeout, out p_resExId, out p_errorMessage);
            
            // The flag was cleared just before the request, so a set flag can only come from this
            // call. In that case the driver's message is discarded and a fixed text is returned,
            // while nRet stays as the driver gave it.
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                // 通信失敗時はドライバからのエラーを無視して 失敗文言に置き換える
                string errMsg = string.Empty;
                // errMsg is always empty here, so the result is exactly the resource text.
                p_errorMessage = errMsg + Properties.Resources.DM4004_04_00150;    // ドライバからユニット情報を取得できません。通信状態を確認してください。
            }
            // A zero return with an empty message is the only result that carries a usable
            // p_resExId.
            return nRet;
        }
        
        /// <summary>
        /// Same checks and result rules as getEcExidNoProgress, but the driver call runs inside a
        /// modal ProcessingSplash owned by the EtherCAT settings dialog. The user therefore sees
        /// progress and may cancel the tool communication.
        /// </summary>
        public int getEcExidWithProgress(UInt16 p_tgtStationAddress, out UInt16 p_resExId, out string p_errorMessage)
        {
            // 初期化
            p_resExId = 0;
            p_errorMessage = string.Empty;
            int nRet = 0;
            
            // MEWCOM未起動
            if (!MewtocolManager.IsMewCommOnline)
            {
                p_errorMessage = Properties.Resources.DM4004_04_00160;    // ドライバからユニット情報を取得できません。通信状態を確認してください。
                nRet = -1;
                return nRet;
            }
            
            // 初期化 通信エラー格納用
            MewtocolManager.HasErrorToolOperationComm = false;
            
            // 当該ツール機能の通信停止要求状態
            if (this.CheckIsCommunicatingToolCommForEcDiagnosisMode(10, 100, out nRet, out p_errorMessage, false))
            {
                nRet = -1;
                return nRet;
            }

            // エラーハンドリング
            UInt16 resExId = 0;
            // C# forbids capturing out parameters in a lambda, so the request writes into these
            // locals and they are copied to the out parameters after the dialog closes.
            string errorMessage = string.Empty;
            // The timeout is read before the splash is built, so the delegate uses the value
            // current at this point.
            int timeout = App.Doc.McCommon.TooloperationMonitorTime;

            // The request is handed to the splash as a delegate and reaches this method only
            // through the captured locals nRet, resExId and errorMessage. The splash is stored in
            // the shared static ProcessWindow, where other code can reach it while it runs.
            ProcessingSplashViewModel.ProcessWindow = new ProcessingSplash(Properties.Resources.DM0000_04_00130, () =>
            {
                // 通信エラーハンドラ追加
                MewtocolManager.GetEcExidAction(out nRet, p_tgtStationAddress, (uint)timeout, out resExId, out errorMessage);
            }, App.Doc.SettingEtherCatDialogView);
            // With Topmost off, the splash does not stay above unrelated windows while it waits.
            ProcessingSplashViewModel.ProcessWindow.Topmost = false;
            // Marks the splash's view model so the running tool communication can be cancelled
            // from the splash.
            ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = true;
            // ShowDialog blocks this method until the splash window closes, so the lines below run
            // only after the request has finished or been cancelled.
            ProcessingSplashViewModel.ProcessWindow.ShowDialog();
     
            // 遅延解決
            CommonFunc.DisplayDoEvents();
           // Close comes after pending UI messages have been pumped. The shared reference is then
           // cleared, so later readers of ProcessWindow do not find a closed window.
           ProcessingSplashViewModel.ProcessWindow.Close();
            ProcessingSplashViewModel.ProcessWindow = null;
            // Copied only now, once the delegate can no longer write to the locals.
            p_resExId = resExId;
            p_errorMessage = errorMessage;
            // Checked after the copy, so the fixed failure text replaces the driver's message that
            // was just stored.
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                // 通信失敗時はドライバからのエラーを無視して 失敗文言に置き換える
                string errMsg = string.Empty;
                p_errorMessage = errMsg + Properties.Resources.DM4004_04_00150;    // ドライバからユニット情報を取得できません。通信状態を確認してください。
            }
            return nRet;
        }

        /// <summary>
        /// Releases the frame's parts after the base class. If the connection is still online, it
        /// first raises RequestOffline. Each sub-object is disposed once, in a fixed order.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (MewtocolManager.IsMewCommOnline)
            {   // ローカル双方向通信を継続化
                // Only requested when online. An offline frame closes without touching the
                // connection state.
                this.RequestOffline = true;
            }
            // The menu and tree menu are released before the toolbar, whose settings must still be
            // saved.
            m_menu.Dispose();
            m_treemenu.Dispose();
            // メインフレームを閉じたので、ツールバーのユーザ設定を作業フォルダに保存する
            m_toolbar.SaveUserToolBar();
            // Disposal follows SaveUserToolBar, because the save uses the toolbar object that is
            // released here.
            m_toolbar.Dispose();
            m_statusbar.Dispose();
            m_guidance.Dispose();
        }
       
        /// <summary>
        /// スタートアップ
        /// </summary>
        private void ShowStartupDialog()
        {
            bool isActive = true;
            // Each run builds a fresh StartUpWindowViewModel and wires its four buttons to the
            // InStartUp handlers. It keeps the instance in startupViewModel so a handler can close
            // the dialog, then shows it modally over the activated main frame.
            Action act = () => 
            {
                // 新規作成・プロジェクトファイルから作成・ユニットからアップロード・終了
                this.startupViewModel = new StartUpWindowViewModel();
                // Each InStartUp handler closes this dialog first, then runs the same action as
                // the matching main-menu command.
                startupViewModel.CreateNewCommand = new ViewModelCommand(this.ExecuteCreateNewInStartUp);
                startupViewModel.OpenFileCommand = new ViewModelCommand(this.ExecuteOpenFileInStartUp);
                startupViewModel.UploadUnitCommand = new ViewModelCommand(this.ExecuteUploadUnitInStartUp);
                startupViewModel.ExitApplicationCommand = new ViewModelCommand(this.ExecuteExitApplicationInStartUp);

                App.Doc.MainFrame.Activate();
                // ShowDialog mode makes this call block until the startup dialog is closed by one
                // of its handlers.
                ShowWindow(ShowWindowMode.ShowDialog, startupViewModel, "ShowStartUp");
            };
            
            //-----------------------------
            // 起動時の処理①
            //-----------------------------
            if(String.IsNullOrEmpty(App.ProjectFilePath))
            {
                // 引数にプロジェクトファイルパスが指定されていない。
                if (isActive)
                {
                    // prepair for start up
                    // イニシャライズはVBの実行前に行う
                    App.Doc.CamPatternView.Initialize();
                    
                    // exec start up
                    act();
                }
            }
            else
            //-----------------------------
            // 起動時の処理②
            //-----------------------------
            {
                // 引数にプロジェクトファイルパスが指定された。
                try
                {
                    // The wait cursor is set once here. Every path below, including the catch
                    // block, sets it back to null, so no message box is left under a busy cursor
                    // once loading is done.
                    Mouse.OverrideCursor = Cursors.Wait;

                    // The using block disposes the loader on every early return below, as well as
                    // after the cleanup at the end.
                    using (ProjectFileDataClass class1 = new ProjectFileDataClass())
                    {
                        // The initial value is always replaced by loadProjectFile before it is
                        // compared.
                        int nRet = -9;
                        
                        // A missing file is the only load failure that falls back to the startup
                        // dialog instead of exiting the application.
                        if (!File.Exists(App.ProjectFilePath))
                        {
                            // プロジェクトファイルが無い時
                            // ファイルが壊れています。プロジェクトファイルのパスを確認してください。
                            Mouse.OverrideCursor = null;
                            System.Windows.MessageBox.Show(Properties.Resources.DM0000_04_00140, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            // After the warning, the user gets the normal startup choices, as if
                            // no path had been given.
                            act();
                            return;
                        }
                        
                        // Three outcomes are handled: -5 warns and exits, 0 continues loading into
                        // the document, and any other value shows the damaged-data message and
                        // exits.
                        nRet = class1.loadProjectFile(App.ProjectFilePath, false);
                        if (-5 == nRet)
                        {
                            // プロジェクトファイルが別のユーザーによって書き込みのため開かれています。
                            // 見読みのためのみ開きますか？
                            Mouse.OverrideCursor = null;
                            // This is the same -5 case as in the comments above. The dialog offers
                            // only OK, so the application exits whatever the user presses.
                            System.Windows.MessageBox.Show(Properties.Resources.DM1001_04_00110, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                            //start up failed. exit
                            this.ExecuteExit();
                            return;
                        }
                        else if (0 == nRet)
                        {
                            // Read-only is not a failure: the notice is shown and loading
                            // continues with the file in read-only state.
                            if (App.Doc.IsReadOnly)
                            {
                                // プロジェクトファイルが他ユーザによって書込みのため使用中です。
                                System.Windows.MessageBox.Show(Properties.Resources.DM1001_03_00030, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            }
                            
                            // An existing axis list is cleared and kept, rather than replaced, so
                            // any holders of the same instance see the reset; a new list is
                            // created only when none exists.
                            if (App.Doc.AxisListEdit != null)
                            {
                                App.Doc.AxisListEdit.Clear();
                            }
                            else
                            {
                                App.Doc.AxisListEdit = new AxisList();
                            }
                            // Axis data is reset before conversion, so the loaded project fills a
                            // clean list rather than merging with leftovers.
                            App.Doc.AxisListEdit.InitializeData();  // 軸情報の初期化
                                                                                              
                            // 念のためすべてのウィンドウを閉じる
                            App.Doc.CloseAllWindow(this);
                            // The loaded data is written into App.Doc only after all windows are
                            // closed. A non-zero result aborts startup, even though the document
                            // may already be partly updated.
                            nRet = class1.convertToDocument(App.Doc);
                            Mouse.OverrideCursor = null;
                            
                            // load failed. no update. exit
                            if (0 != nRet)
                            {
                                System.Windows.MessageBox.Show(Properties.Resources.DM1001_04_00040, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                                
                                //start up failed. exit
                                this.ExecuteExit();
                                return;
                            }
                            
                            // EtherCATファイルインポート
                            if (false == ProjectFileDataClass.importEcFiles())
                            {
                                // エラーメッセージ表示
                                System.Windows.MessageBox.Show(Properties.Resources.DM1001_04_00050, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                                
                                //start up failed. exit
                                this.ExecuteExit();
                                // An EtherCAT import failure exits the same way as a conversion
                                // failure, after the document has been converted.
                                return;
                            }
                            
                            // The title reflects the path together with the save-lock and
                            // read-only flags established by the load.
                            this.SetWindowTitle(App.ProjectFilePath, App.Doc.IsSaveLock, App.Doc.IsReadOnly);
                            
                            // Runs after the title and import steps, so the views show the fully
                            // loaded document.
                            App.Doc.UpdateAllWindow();

                            // シーケンシャル制御ツリー作成
                            App.Doc.SynchronismTree.InitializeFromSynchronismParameter();
                            
                        }
                        else //データファイルが壊れています。 // ファイルアップロードに失敗しました。 // その他のエラー
                        {
                            // データファイルが壊れています。プロジェクトファイルのパスを確認してください。
                            Mouse.OverrideCursor = null;
                            System.Windows.MessageBox.Show(Properties.Resources.DM1001_04_00030, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                            
                            //start up failed. exit
                            this.ExecuteExit();
                            return;
                        }
                        
                        // 起動時にCMIが作成した作業用フォルダ内の一時ファイルを削除する。
                        // 起動可否に影響しないのでこの中で例外送出しない
                        try
                        {
                            // Only reached when loading succeeded, since every failure path
                            // returns earlier. The recursive delete removes the temporary work
                            // folder with its contents, and any exception is swallowed.
                            Directory.Delete(CommonFunc.getWorkFolderPathForTmpFiles(), true);
                        }
                        catch
                        {
                        } 
                    }
                }
                catch(Exception e)
                {
                    // Any exception from loading, conversion or import lands here. The cursor is
                    // reset before the shared exception handler runs.
                    Mouse.OverrideCursor = null;
                    
                    CommonFunc.ProcException(e, true);
                }
            }
        }

        /// <summary>
        /// スタートアップで終了ボタン押下
        /// </summary>
        private void ExecuteExitApplicationInStartUp()
        {
            // The null check guards against running the close twice. After the startup dialog is
            // closed through its own ExitCommand and the field is cleared, the main ExitCommand
            // ends the application.
            if (null != this.startupViewModel)
            {
                this.startupViewModel.ExitCommand.Execute();
                this.startupViewModel = null;
            }
            
            // ようこそ画面でアプリ終了から始まったとき
            ExitCommand.Execute();
        }

        /// <summary>
        /// スタートアップで「必要に応じてCMI本体と通信して、新規プロジェクトを作成する」
        /// </summary>
        private void ExecuteCreateNewInStartUp()
        {
            // Same close-then-act pattern: the startup dialog goes away before the new-project
            // flow starts, so the two dialogs are never open together.
            if (null != this.startupViewModel)
            {
                this.startupViewModel.ExitCommand.Execute();
                this.startupViewModel = null;
            }
            this.ExecuteCreateNew();
        }

        /// <summary>
        /// スタートアップで「プロジェクトファイルを開いて編集を開始する」
        /// </summary>
        private void ExecuteOpenFileInStartUp()
        {
            // Opening a file from the startup dialog reuses the import command's handler.
            if (null != this.startupViewModel)
            {
                this.startupViewModel.ExitCommand.Execute();
                this.startupViewModel = null;
            }
            this.ExecuteImport();
        }

        /// <summary>
        /// スタートアップで「CMI本体と通信して、プロジェクトファイルを作成する」
        /// </summary>
        private void ExecuteUploadUnitInStartUp()
        {
            // Uploading from the unit reuses the main upload command's handler after the startup
            // dialog is closed.
            if (null != this.startupViewModel)
            {
                this.startupViewModel.ExitCommand.Execute();
                this.startupViewModel = null;
            }
            this.ExecuteUpload();
        }

        /// <summary>
        /// シーケンシャル制御ツリー変更イベント受信
        /// </summary>
        private void SynchronismTree_ChangeSynchronismTree(object sender, System.EventArgs e)
        {
            // Rebuilds the sequential-control part of the tree menu whenever the tree model
            // reports a change.
            m_treemenu.UpdateSynchronismTree();
        }

        /// <summary>
        /// メインメニューにコマンドを設定する。
        /// </summary>
        /// <param name="menu">メインメニュー</param>
        private void CreateMenuCommand(MainMenu menu)
        {
            // Binds one main-menu item by its CommandInfo. Most cases also store the command in a
            // view-model property so other controls can reuse the same instance. An item whose
            // kind has no case keeps its current Command.
            switch (menu.CommandInfo)
            {
                case MainMenu.MenuCommand.Separator:
                    // A command whose CanExecute is always false, so separator items render
                    // disabled and ignore clicks.
                    menu.Command = new ViewModelCommand(() => this.ExecuteNothing(), () => this.CanExecuteNothing());
                    break;
                
                
                case MainMenu.MenuCommand.Exit: // '終了'
                    // The shared ExitCommand instance is used, so the menu item and any other
                    // binding share one enable state.
                    menu.Command = ExitCommand;
                    break;
                
                
                case MainMenu.MenuCommand.DataMonitor: // 'データモニタ'
                    menu.Command = new ViewModelCommand(() => this.ExecuteDataMonitor(), () => this.CanExecuteDataMonitor());
                    DataMonitorCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.StatusMonitor: // 'ステータスモニタ'
                    menu.Command = new ViewModelCommand(() => this.ExecuteStatusMonitor(), () => this.CanExecuteStatusMonitor());
                    StatusMonitorCommand = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.Copy: // 'コピー'
                    // Routed WPF commands go to the element with keyboard focus, so copy and paste
                    // are handled by that control rather than by this view model.
                    menu.Command = ApplicationCommands.Copy;
                    break;
                case MainMenu.MenuCommand.Paste: // '貼り付け'
                    menu.Command = ApplicationCommands.Paste;
                    break;
                case MainMenu.MenuCommand.SelectAll: // '全選択'
                    menu.Command = new ViewModelCommand(() => this.ExecuteSelectAll(), () => this.CanExecuteSelectAll());
                    SelectAllCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.Search: // '検索'
                    menu.Command = new ViewModelCommand(() => this.ExecuteSearch(), () => this.CanExecuteSearch());
                    SearchCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.Replace: // '置換'
                    menu.Command = new ViewModelCommand(() => this.ExecuteReplace(), () => this.CanExecuteReplace());
                    ReplaceCommand = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.DefaultLayout: // '規定レイアウト'
                    menu.Command = new ViewModelCommand(() => this.ExecuteDefaultLayout(), () => this.CanExecuteDefaultLayout());
                    break;
                
                
                // AxisChangeCommand is also assigned in CreateTreeMenuCommand, so the property
                // holds whichever builder ran last.
                case MainMenu.MenuCommand.AxisChange: // 'システム構成設定' -- シーケンシャル制御ツリーから変更される場合あり
                    menu.Command = new ViewModelCommand(() => this.ExecuteAxisChange(), () => this.CanExecuteAxisChange());
                    AxisChangeCommand = menu.Command;
                    break;

                
                case MainMenu.MenuCommand.ToolOperation: // 'ツール稼動'
                    menu.Command = new ViewModelCommand(() => this.ExecuteToolOperation(), () => this.CanExecuteToolOperation());
                    break;
                
                
                case MainMenu.MenuCommand.FileCheck: // 'ファイルチェック'
                    menu.Command = new ViewModelCommand(() => this.ExecuteFileCheck(), () => this.CanExecuteFileCheck());
                    break;
                
                
                case MainMenu.MenuCommand.UnitCheck: // 'ユニットチェック'
                    menu.Command = new ViewModelCommand(() => this.ExecuteUnitCheck(), () => this.CanExecuteUnitCheck());
                    UnitCheckCommand = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.EtherCatSetting: // 'EtherCAT設定'
                    menu.Command = new ViewModelCommand(() => this.ExecuteSettingEtherCat(), () => this.CanExecuteSettingEtherCat());
                    SettingEtherCatCommand = menu.Command;
                    break;
                

                case MainMenu.MenuCommand.UsersManual: // 'ツール使用説明書'
                    menu.Command = new ViewModelCommand(() => this.ExecuteOpenUsersManual(), () => this.CanExecuteOpenUsersManual());
                    UsersManualCommand = menu.Command;
                    break;
                    
                    
                case MainMenu.MenuCommand.VersionInformation: // 'バージョン情報'
                    menu.Command = new ViewModelCommand(() => this.ExecuteVersionInfo(), () => this.CanExecuteVersionInfo());
                    VersionInfoCommand = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.AxisParameter: // '軸パラメータ設定'
                    // With no CanExecute delegate, a Livet ViewModelCommand is always enabled. The
                    // same holds for the positioning, torque and common-setting items below.
                    menu.Command = new ViewModelCommand(()=> this.ExecuteAxisParamSetting());
                    AxisParameterCommand = menu.Command;
                    break;
                
               
                case MainMenu.MenuCommand.ToolBarTreeMenu: // 'ツリーメニュー'
                    menu.Command = new ViewModelCommand(() => this.ExecuteShowTreeMenu(), () => this.CanExecuteShowTreeMenu());
                    ShowTreeMenuCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.ToolBarStatusBar: // 'ステータスバー'
                    menu.Command = new ViewModelCommand(() => this.ExecuteShowStatusBar(), () => this.CanExecuteShowStatusBar());
                    ShowStatusBarCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.ToolBarGuidanceBar: // 'ガイダンスバー'
                    menu.Command = new ViewModelCommand(() => this.ExecuteShowGuidanceBar(), () => this.CanExecuteShowGuidanceBar());
                    ShowGuidanceBarCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.CommunicationSetting: // '通信設定'
                    menu.Command = new ViewModelCommand(() => this.ExecuteCommunicationSetting(),() => this.CanExecuteCommunicationSetting());
                    break;
                case MainMenu.MenuCommand.PositioningSetting: //'位置決めパラメータ設定'
                    menu.Command = new ViewModelCommand(() => this.ExecuteSetPositioning());
                    PositioningCommand = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.SynchronismParameter: // 'シーケンシャル制御パラメータ設定'
                    // ListenerCommand passes the bound command parameter to the handler, which the
                    // main menu supplies as a plain object.
                    menu.Command = new ListenerCommand<object>((o) => this.ExecuteSynchronismParameterSetting(o));
                    SyncParameterCommand = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.TorqueControl: // 'トルク制御設定'
                    // TorqueControlCommand and McCommonSettingCommand are also set by the
                    // tree-menu builder, and the later assignment replaces the earlier one.
                    menu.Command = new ViewModelCommand(() => this.ExecuteTorqueControl());
                    TorqueControlCommand = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.SwitchOnlineMode:  // 'オンラインモード切替'
                    menu.Command = new ViewModelCommand(() => this.ExecuteSwitchOnlineMode(), () => this.CanExecuteSwitchOnlineMode());
                    SwitchOnlineModeCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.SwitchOfflineMode:  // 'オフラインモード切替'
                    menu.Command = new ViewModelCommand(() => this.ExecuteSwitchOfflineMode(), () => this.CanExecuteSwitchOfflineMode());
                    SwitchOfflineModeCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.Import: // 'インポート'
                    menu.Command = new ViewModelCommand(() => this.ExecuteImport(), () => this.CanExecuteImport());
                    ImportCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.Export: // 'エクスポート'
                    menu.Command = new ViewModelCommand(() => this.ExecuteExport(), () => this.CanExecuteExport());
                    ExportCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.CreateNew: // '新規'
                    menu.Command = new ViewModelCommand(() => this.ExecuteCreateNew(), () => this.CanExecuteCreateNew());
                    CreateNewCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.OverwriteSave: // '上書き保存'
                    menu.Command = new ViewModelCommand(() => this.ExecuteOverwriteSave(), () => this.CanExecuteOverwriteSave());
                    OverwriteSaveCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.Upload: // 'アップロード'
                    menu.Command = new ViewModelCommand(() => this.ExecuteUpload(), () => this.CanExecuteUpload());
                    UploadCommand = menu.Command;
                    break;
                case MainMenu.MenuCommand.Download: // 'ダウンロード'
                    menu.Command = new ViewModelCommand(() => this.ExecuteDownload(), () => this.CanExecuteDownload());
                    DownloadCommand = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.CommonSetting: // '共通設定'
                    menu.Command = new ViewModelCommand(() => this.ExecuteMcCommonSetting());
                    McCommonSettingCommand = menu.Command;
                    break;

                
                case MainMenu.MenuCommand.ParamAndDataCheck: // 'パラメータとデータの確認'
                    menu.Command = new ViewModelCommand(() => this.ExecuteParamAndDataCheck(), () => this.CanExecuteParamAndDataCheck());
                    ParamAndDataCheckCommand = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.CamPattern: // 'カムパターン設定'
                    menu.Command = new ViewModelCommand(() => this.ExecuteSetCamPattern(), () => this.CanExecuteSetCamPattern());
                    CamPatternCommand = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.WriteLayout: // 'レイアウト情報書込み'
                    menu.Command = new ViewModelCommand(() => this.ExecuteWriteLayout(), () => this.CanExecuteWriteLayout());
                    // These four layout and FROM properties are named without the Command suffix,
                    // but hold the command in the same way as the others.
                    WriteLayout = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.ReadLayout: // 'レイアウト情報読出し'
                    menu.Command = new ViewModelCommand(() => this.ExecuteReadLayout(), () => this.CanExecuteReadLayout());
                    ReadLayout= menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.WriteFROM: // 'FROMデータ書込み'
                    menu.Command = new ViewModelCommand(() => this.ExecuteWriteFROM(), () => this.CanExecuteWriteFROM());
                    WriteFROM = menu.Command;
                    break;
                
                
                case MainMenu.MenuCommand.InitializeFROM: // 'FROM初期化'
                    menu.Command = new ViewModelCommand(() => this.ExecuteInitializeFROM(), () => this.CanExecuteInitializeFROM());
                    InitializeFROM = menu.Command;
                    break;
                
                case MainMenu.MenuCommand.CMTimeChart: // 'CM動作タイムチャート'
                    menu.Command = new ViewModelCommand(() => this.ExecuteCMTimeChart(), () => this.CanExecuteCMTimeChart());
                    CMTimeChartCommand = menu.Command;
                    break;
                
                case MainMenu.MenuCommand.SelectSlotNumber: // 'CM本体CPUスロット位置選択'
                    menu.Command = new ViewModelCommand(() => this.ExecuteSelectSlotNumber(), () => this.CanExecuteSelectSlotNumber());
                    SelectSlotNumber = menu.Command;
                    break;
                
                // The CSV export command is attached to the menu item only and kept in no
                // property.
                case MainMenu.MenuCommand.ExportCSV:
                    menu.Command = new ViewModelCommand(() => this.ExecuteExportCsv(), () => this.CanExecuteExportCsv());
                    break;
            }
        }
        
        /// <summary>
        /// ツリーメニューにコマンドを設定する。
        /// </summary>
        /// <param name="menu">ツリーメニュー</param>
        private void CreateTreeMenuCommand(TreeMenu menu)
        {
            // Binds one tree-menu node by its CommandInfo. The ListenerCommand<TreeMenu> cases
            // pass the clicked node itself to the handler, so the handler knows which axis or
            // pattern was chosen. Other node kinds keep their current Command.
            switch(menu.CommandInfo)
            {
                case TreeMenu.MenuCommand.PositioningSetting: // '位置決めパラメータ設定'
                    menu.Command = new ListenerCommand<TreeMenu>((o) => this.ExecuteSetPositioning(o));
                    break;
                case TreeMenu.MenuCommand.SynchronizationParameterSetting: // 'シーケンシャル制御パラメータ設定'
                // Both sequential-control node kinds, ordinary and virtual, fall through to the
                // same handler, which receives the node and can tell them apart.
                case TreeMenu.MenuCommand.SynchronizationParameterSettingVirtual:
                    menu.Command = new ListenerCommand<TreeMenu>((o) => this.ExecuteSynchronismParameterSetting(o));
                    break;
                case TreeMenu.MenuCommand.AxisParameterSetting: // '軸パラメータ設定'
                    menu.Command = new ViewModelCommand(()=> this.ExecuteAxisParamSetting());
                    break;
                
                
                case TreeMenu.MenuCommand.AxisChange: // 'システム構成設定' -- メインメニューから変更される場合あり
                    menu.Command = new ViewModelCommand(() => this.ExecuteAxisChange(), () => this.CanExecuteAxisChange());
                    // Overwrites the property set by the main-menu builder, so afterwards it
                    // refers to the tree node's instance.
                    AxisChangeCommand = menu.Command;
                    break;

         
                case TreeMenu.MenuCommand.SettingEtherCat: // 'EtherCAT設定' -- メインメニューから変更される場合あり
                    menu.Command = new ViewModelCommand(() => this.ExecuteSettingEtherCat(), () => this.CanExecuteSettingEtherCat());
                    // The same last-one-wins rule applies to SettingEtherCatCommand, shared with
                    // the main menu.
                    SettingEtherCatCommand = menu.Command;
                    break;
                
                case TreeMenu.MenuCommand.TorqueControl: // 'トルク制御設定'
                    menu.Command = new ViewModelCommand(() => this.ExecuteTorqueControl());
                    TorqueControlCommand = menu.Command;
                    break;
                
                
                case TreeMenu.MenuCommand.McCommonSetting: // '共通設定'
                    menu.Command = new ViewModelCommand(() => this.ExecuteMcCommonSetting());
                    McCommonSettingCommand = menu.Command;
                    break;
                
                case TreeMenu.MenuCommand.CamPatternSetting:
                    // The cam pattern command exists only on the node itself. No view-model
                    // property keeps it.
                    menu.Command = new ListenerCommand<TreeMenu>((o) => this.ExecuteSetCamPattern(o));
                    break;
            }
        }

        /// <summary>
        /// Wraps a control in a closable dock pane with the shared tab header, then raises
        /// AddContentPane with it. Placing the pane is left to the subscriber; with no subscriber,
        /// the pane is dropped.
        /// </summary>
        private void ContentPaneAdd(string paneName, string header, UserControl control)
        {
            // NaN is WPF's automatic size, so the control fills whatever space the pane gives it
            // instead of keeping a fixed size.
            control.Width = double.NaN;
            control.Height = double.NaN;
            
            Infragistics.Windows.DockManager.ContentPane pane = new Infragistics.Windows.DockManager.ContentPane();
            pane.Name = paneName;
            pane.Header = header;
            pane.Content = control;
            // RemovePane discards the pane when closed, so reopening it needs a new call here
            // rather than showing a hidden pane.
            pane.CloseAction = PaneCloseAction.RemovePane;
            pane.CloseButtonVisibility = Visibility.Visible;
            
            // Looked up in the main frame's resources by key, so every pane added here shares one
            // tab-header template with a close button.
            DataTemplate dt = (DataTemplate)CMIntegrator.App.Doc.MainFrame.Resources["tabItemHeaderWithClose"];
            pane.TabHeaderTemplate = dt;


            // ペイン追加を開始するイベント
            AddContentPaneEventArgs frm = new AddContentPaneEventArgs();
            frm.ContentPane = pane;

            if (this.AddContentPane != null)
            {
                // The check avoids invoking a null delegate when nothing has subscribed.
                this.AddContentPane(this, frm);
            }
        }

        /// <summary>
        /// ツリーメニュー全展開
        /// </summary>
        private void ExecuteTreeMenuExpandAll(string strMode)
        {
            // Expands every node of the tree menu, at every depth.
            this.m_treemenu.Menu.ExpandAll(true);
        }

        /// <summary>
        /// ツリーメニュー全展開実行可能判定
        /// </summary>
        private bool CanExecuteTreeMenuExpandAll()
        {
            // Always true, so expand-all is never disabled.
            return true;
        }

        /// <summary>
        /// ツリーメニュー全折りたたみ
        /// </summary>
        private void ExecuteTreeMenuExpandAllClose(string strMode)
        {
            // The false argument collapses the whole tree.
            this.m_treemenu.Menu.ExpandAll(false);
        }

        /// <summary>
        /// ツリーメニュー全折りたたみ実行可能判定
        /// </summary>
        private bool CanExecuteTreeMenuExpandAllClose()
        {
            return true;
        }

        /// <summary>
        /// ツリーメニュー展開
        /// </summary>
        private void ExecuteTreeMenuExpand(string strMode)
        {
            // Acts on the currently selected node and its descendants. The true argument expands
            // them.
            this.m_treemenu.Menu.ExpandSelectedSub(this.m_treemenu.Menu.SelectedMenu, true);
        }

        /// <summary>
        /// ツリーメニュー展開実行可能判定
        /// </summary>
        private bool CanExecuteTreeMenuExpand()
        {
            return true;
        }

        /// <summary>
        /// ツリーメニュー折りたたみ
        /// </summary>
        private void ExecuteTreeMenuExpandClose(string strMode)
        {
            // The false argument collapses the selected node's subtree.
            this.m_treemenu.Menu.ExpandSelectedSub(this.m_treemenu.Menu.SelectedMenu, false);
        }

        /// <summary>
        /// ツリーメニューの表示・非表示
        /// </summary>
        private void ExecuteShowTreeMenu()
        {
            // Hidden and Collapsed both count as not shown, so a menu collapsed elsewhere becomes
            // visible on the first toggle.
            if ((Menu.TreeMenuVisibility == Visibility.Hidden) || (Menu.TreeMenuVisibility == Visibility.Collapsed))
            {
                Menu.TreeMenuVisibility = Visibility.Visible;
            }
            else
            {
                // Hiding uses Hidden rather than Collapsed, so the tree keeps its layout space.
                Menu.TreeMenuVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// ツリーメニュー表示・非表示実行可能判定
        /// </summary>
        private bool CanExecuteShowTreeMenu()
        {
            return true;
        }

        /// <summary>
        /// Searches the tree depth-first for the first node whose AxisNo equals p_tgtAxisNo,
        /// renames it, and returns true. For example, with axis 3 under the first child's subtree,
        /// that subtree is searched before the second child is looked at. The loop stops as soon as
        /// a rename happens. A node with no children returns false.
        /// </summary>
        private bool setSynchronismParameterMenuAxisName(TreeMenu p_tgtTreeMenuNode,int p_tgtAxisNo, string p_setName)
        {
            bool result = false;
            // Children are read through the as TreeMenu cast on each access. A matching child is
            // renamed, and a non-matching one is searched recursively.
            for (int i = 0; i < p_tgtTreeMenuNode.Children.Count(); i++)
            {
                // 指定軸番号の場合は軸名を変更する
                if ((p_tgtTreeMenuNode.Children[i] as TreeMenu).AxisNo == p_tgtAxisNo)
                {   // 軸名上書き
                    (p_tgtTreeMenuNode.Children[i] as TreeMenu).Name = p_setName;
                    // Only the first match is renamed. Later siblings and other subtrees with the
                    // same axis number are left unchanged.
                    result = true;
                }
                else
                {
                    // メニュー階層を下りながら検索
                    result = setSynchronismParameterMenuAxisName(p_tgtTreeMenuNode.Children[i] as TreeMenu,p_tgtAxisNo,p_setName);
                }

                // result holds the outcome for the current child only, so a miss at child i does
                // not stop the search of child i+1.
                if (result)
                {
                    break;
                }
            }
            return result;
        }
        
        /// <summary>
        /// 処理なしのコマンド
        /// </summary>
        private void ExecuteNothing()
        {
            // nothing
        }
        /// <summary>
        /// Paired with ExecuteNothing for separators. Returning false keeps them disabled.
        /// </summary>
        private bool CanExecuteNothing()
        {
            return false;
        }
        
        /// <summary>
        /// ツール使用説明書実行
        /// </summary>
        private void ExecuteOpenUsersManual()
        {
            // Opens the users manual through the shared helper, and the command is always enabled.
            CMIntegrator.Common.CommonFunc.openManualFile(CMIntegrator.Common.CommonConst.ManualKind.Users);
        }
        
        /// <summary>
        /// ツール使用説明書実行可能判定
        /// </summary>
        private bool CanExecuteOpenUsersManual()
        {
            return true;
        }
                
        /// <summary>
        /// バージョン情報実行
        /// </summary>
        private void ExecuteVersionInfo()
        {
            // Each call creates a new view model and shows the version window modally.
            VersionInfoWindowViewModel viewModel = new VersionInfoWindowViewModel();
            ShowWindow(ShowWindowMode.ShowDialog, viewModel, "ShowVersionInfo");
        }

        /// <summary>
        /// バージョン情報実行可能判定
        /// </summary>
        private bool CanExecuteVersionInfo()
        {
            return true;
        }

        /// <summary>
        /// データモニタ実行
        /// </summary>
        private void ExecuteDataMonitor()
        {
            // Opens a single modal data monitor. It returns early if one is already open or no CPU
            // slot is chosen. Online, it checks the model code from the unit before showing the
            // window; offline, it only warns.
            var c = System.Windows.Application.Current.Windows;
            for (int i = 0;i < c.Count;i++)
            {
                // The exact-type comparison finds a DataMonitorWindow among the open windows, and
                // one existing instance is enough to skip opening another.
                if(c[i].GetType() == typeof(DataMonitorWindow))
                {
                    return;
                }
            }

            // A slot number of 0 means none has been chosen. SlotSelect asks for one, and if the
            // number is still 0 afterwards, nothing is opened.
            if (App.SLOT_NO == 0)
            {
                this.SlotSelect();
                if (App.SLOT_NO== 0)
                {
                    return;
                }
            }
            
            try
            {
                // MewComOnline() is called here, while the property IsMewCommOnline is used for
                // the later close check.
                if (MewtocolManager.MewComOnline())
                {
                    // The timer is started before the unit data is read, so it is already running
                    // on the early returns that follow.
                    this.dispatcherTimer.Start();

                    Int32 commandResult = -1;

                    // 実軸の有無を取得する前にUnit情報から取得する
                    Int16 modelCode = 0;
                    // modelCode is filled through ref by the unit query, and the result code is
                    // judged only after the model code has been checked.
                    commandResult = MewtocolManager.MewExistUseAxisFromUnitData(ref modelCode);

                    // モデルコードチェック
                    if (CommonFunc.IsValidModelCode(modelCode))
                    {
                        // With a valid model, a -1 result returns silently, because the failure
                        // message has already been shown by the query.
                        if (commandResult == -1)
                        {
                            // ドライバからユニット情報を取得できません。通信状態を確認してください。
                            // メッセージ表示は既に通知済み
                            // Umrノード下に("1","2") 要求では足りない場合「軸情報無し」の通知
                            return;
                        }
                    }
                    else
                    {
                        if (MewtocolManager.IsMewCommOnline)
                        {
                            // An invalid model code closes the connection if it is open, then
                            // warns and returns, so the monitor never opens against an
                            // unrecognised unit.
                            MewtocolManager.MewComClose();
                        }
                        
                        // 本ソフトで取得したバージョンと接続先のバージョンは異なります。インターネットに接続できないなどの理由でユニット情報を取得できなかった可能性があります。インターネット接続を確認してから、対象のパソコンを再起動してください。
                        System.Windows.MessageBox.Show(Properties.Resources.DM1001_04_00090, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

                        // エラー時は画面遷移をしないようreturn 
                        return;
                    }
                    
                    // データモニタ
                    DataMonitorWindowViewModel viewModel = new DataMonitorWindowViewModel();
                    // Reached only with a valid model code and a query result other than -1.
                    ShowWindow(ShowWindowMode.ShowDialog, viewModel, "ShowDataMonitor");
                }
                else
                {
                    // オフラインで動作可能です。
                    System.Windows.MessageBox.Show(Properties.Resources.DM0000_04_00090, "Control Motion Integrator", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
            }
            catch (Exception exc)
            {
                // Any exception from the online path, including the connection close, goes to the
                // shared handler instead of escaping the menu command.
                CommonFunc.ProcException(exc, true);
            }
        }
        
        /// <summary>
        /// データモニタ実行可能判定
        /// </summary>
        private bool CanExecuteDataMonitor()
        {
            // Always enabled. Duplicate windows and a missing slot are handled inside
            // ExecuteDataMonitor rather than by disabling the command.
            return true;
        }
    }
}
