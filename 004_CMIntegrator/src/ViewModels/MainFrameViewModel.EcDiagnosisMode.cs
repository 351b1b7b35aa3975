/*
 * Shows an error and switches to the pane for the failing function, renames axis entries in the
 * tree menu, keeps the toolbar check state consistent, sets up menu commands and opens per-axis
 * synchronous parameter panes. Most of the code drives an EtherCAT diagnosis session through
 * MewtocolManager. The scan and slave-info readers, EcDiagnosisModePreCheck and
 * EcDiagnosisModeStart first resolve a slot, bring the link online with MewComOnline and read
 * firmware versions. The handshake, ESM notification and file transfer methods require the link to
 * be online already. EcDiagnosisModeStart leaves the link open and raises the tool-operation
 * monitor time, and EcDiagnosisModeClose restores that time and closes the link, so a session runs
 * pre-check, start, queries or transfers, then close. Shared state includes App.SLOT_NO,
 * App.FIRM_VERSION, App.FIRM_VERSION_CMI, MewtocolManager.HasErrorToolOperationComm and the static
 * splash and slot-select window fields.
 */
using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Views;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DockManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;


namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// メインフレームVM
    /// </summary>
    public partial class MainFrameViewModel : ViewModelBase
    {
        /// <summary>
        /// エラー発生箇所表示
        /// </summary>
        /// <param name="functionID">機能ID</param>
        /// <param name="axisNumber">軸番号</param>
        /// <param name="parameterID">パラメータID</param>
        /// <param name="errorMessage">エラーメッセージ</param>
        public void ShowErrorOccurredPane(int functionID, int axisNumber, int parameterID,string errorMessage)
        {
            // Any exception raised while showing the message or switching panes goes to
            // CommonFunc.ProcException and does not reach the caller.
            try
            {
                // A null or empty message is replaced by a resource text, so the dialog always has
                // text to show.
                if (string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = Properties.Resources.DM5001_04_01220;
                }
                // エラー表示
                MessageBox.Show(errorMessage, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Hand);

                //機能NO
                switch (functionID)
                {
                    // Function IDs 0 and 2 both open the synchronous parameter pane for the axis.
                    // ID 3, ID 8 and any other unlisted value only show the message.
                    case 0:

                        // OpenSyncParameterView activates an existing pane for this axis instead
                        // of creating another, so repeated errors on one axis reuse one pane.
                        OpenSyncParameterView(axisNumber);                                                         
                        break;

                    case 1:
                        
                        // The axis number is not used for this ID. Only the shared axis parameter
                        // pane is made visible and activated.
                        this.AxisParameterViewVisibility = Visibility.Visible;
                        App.Doc.MainFrame.ActivatePane("contentpaneAxisParam");                                                                                     
                        break;

                    case 2:

                        OpenSyncParameterView(axisNumber);                        
                        break;

                    // ID 4 shows the positioning pane and, when the axis is selected, points that
                    // view at the axis that should be shown for this error.
                    case 4:
                        this.PositioningViewVisibility = Visibility.Visible;

                        //point positioning index number
                        Axis axis = App.Doc.AxisList.ToList().Find(p => p.No == axisNumber) as Axis;
                        // For an unselected axis, SelectedAxisNo keeps its previous value, but the
                        // tab handling and activation below still run.
                        if (axis.IsSelected)
                        {
                            // A supplementary sub axis is not selected itself. Its main axis from
                            // GetSupplementMainAxis is selected instead. For example, an error on
                            // sub axis 2 paired with main axis 1 selects axis 1.
                            if (axis.Positioning.IsSupplementSubAxis)
                            {
                               Axis axismain =  App.Doc.AxisList.GetSupplementMainAxis(axis);
                                App.Doc.PositioningSettingView.SelectedAxisNo = axismain.No;
                            }
                            else
                                App.Doc.PositioningSettingView.SelectedAxisNo = axisNumber;
                        }
                        // Runs after SelectedAxisNo is assigned, so the handling sees the axis
                        // number chosen above.
                        App.Doc.PositioningSettingView.tabControl_SelectionChangedAction();

                        App.Doc.MainFrame.ActivatePane("contentpanePositioning");                        
                        break;

                    case 5:
                        this.SpeedControlViewVisibility = Visibility.Visible;
                        App.Doc.MainFrame.ActivatePane("contentpaneSpeedControl");                        
                        break;

                    case 6:
                        this.TorqueControlViewVisibility = Visibility.Visible;
                        App.Doc.MainFrame.ActivatePane("contentpaneTorqueControl");                        
                        break;

                    case 7:
                        this.McCommonSettingViewVisibility = Visibility.Visible;
                        App.Doc.MainFrame.ActivatePane("contentpaneMcCommonSetting");                        
                        break;

                    // ID 8 has no pane of its own, so only the message box appears.
                    case 8:                        
                        break;
                }
            }
            catch (Exception ex)
            {
                Common.CommonFunc.ProcException(ex, true);
            }               
        }

        /// <summary>
        /// 軸名表示変更処理
        /// </summary>
        /// <param name="p_axisNumber">軸番号</param>
        public void UpdateTreeMenuDisplayAxisName(int p_axisNumber)
        {
            // An unknown axis or a missing menu node ends the method without changes. Exceptions
            // go to ProcException.
            try
            {
                // FirstOrDefault returns null when no axis has this number, and the method then
                // returns before touching the menu.
                Axis axis = App.Doc.AxisList.FirstOrDefault(p => p.No == p_axisNumber) as Axis;
                if (axis == null)
                    return;

                string StrAxisName = string.Empty;
                // The virtual flag is re-evaluated before it is read, so the label follows the
                // axis's current state and not a cached one.
                axis.ResetIsVirtualAxis();
                if (!axis.IsVirtual)
                {
                    // A non-virtual axis uses its own number as the format argument.
                    StrAxisName = string.Format(Properties.Resources.CM0000_00_00230, p_axisNumber);
                }
                else
                {
                    // The displayed number of a virtual axis is its axis number minus 100. For
                    // example, axis 103 is formatted with 3.
                    StrAxisName = string.Format(Properties.Resources.CM6003_00_00090, (p_axisNumber - 100));
                }

                // 同期制御パラタグ
                TreeMenu tmCntrl = this.m_treemenu.Menu.Children[0].Children.FirstOrDefault(p => p.Name == Properties.Resources.MM0000_00_00034) as TreeMenu;
                // The synchronous-control node is searched by display name among the children of
                // the first top-level menu node. If it is not found, nothing is renamed.
                if (tmCntrl == null)
                    return;
                // The entry text becomes "<axis label>:<axis comment>". For example, a comment of
                // Feed makes the text end in ":Feed".
                setSynchronismParameterMenuAxisName(tmCntrl, p_axisNumber, string.Format("{0}:{1}", StrAxisName, axis.Comment));
                // For an axis in supplement mode, only the synchronous parameter entry is renamed
                // and the point positioning entry is left as it is.
                if (axis.IsSupplementMode)
                    return;

                // ポイント位置決めパラタグ
                TreeMenu tmPointPstns = this.m_treemenu.Menu.Children[0].Children.FirstOrDefault(p => p.Name == Properties.Resources.MM0000_00_00036) as TreeMenu;
                // Without a point positioning node, the method ends after renaming the synchronous
                // entry.
                if (tmPointPstns == null)
                    return;

                // The positioning child is matched by AxisNo and not by name, because the name is
                // the value being replaced.
                MenuBase mbPointPstVelChgAxis = tmPointPstns.Children.FirstOrDefault(p => (p as TreeMenu).AxisNo == p_axisNumber);
                if (mbPointPstVelChgAxis != null)
                {
                    // Uses the same "label:comment" text as the synchronous entry, so both menus
                    // show the axis identically.
                    mbPointPstVelChgAxis.Name = string.Format("{0}:{1}", StrAxisName, axis.Comment);
                }
            }
            catch (Exception ex)
            {
                CMIntegrator.Common.CommonFunc.ProcException(ex, true);
            }            
        }

        /// <summary>
        /// DispatcherTimer処理
        /// </summary>
        public void StartDispatcherTimer()
        {
            // Starts the shared dispatcherTimer field. StopDispatcherTimer below stops the same
            // instance.
            this.dispatcherTimer.Start();
        }

        /// <summary>
        /// DispatcherTimer処理        
        /// </summary>
        public void StopDispatcherTimer()
        {
            this.dispatcherTimer.Stop();
        }

        /// <summary>
        /// ツールバー表示チェック状態確認
        /// </summary>
        public void UpdateMenuCommandToolBarCheck()
        {
            // Only when every toolbar is hidden is the ToolBar menu command unchecked. If any
            // toolbar is visible, the command's check state is left alone.
            if ((this.ToolBar.MenuItems.Children.Any(p => (p as ToolBarMenu).Visibility == Visibility.Visible)) == false)
            {
                // メニューコマンドのツールバーのチェックを解除
                this.Menu.MenuItems.GetMenuFromMenuCommand(MainMenu.MenuCommand.ToolBar, this.Menu.MenuItems).IsChecked = false;
            }
        }

        /// <summary>
        /// ツールバー情報の表示状態を変更(ツールバー表示チェック処理用)
        /// </summary>
        public void UpdateToolBarVisibility()
        {
            // すべて非表示になっている場合は
            if ((this.ToolBar.MenuItems.Children.Any(p => (p as ToolBarMenu).Visibility == Visibility.Visible)) == false)
            {
                // すべて表示にする
                foreach (ToolBarMenu tbm in this.ToolBar.MenuItems.Children)
                {
                    (tbm as ToolBarMenu).IsChecked = true;
                }
            }
        }

        /// <summary>
        /// 複数軸コピー画面表示処理
        /// </summary>
        /// <param name="xamDataGrid">XamDataGrid</param>
        /// <param name="sourceAxis">コピー元軸情報</param>
        /// <param name="sourceCell">コピー元Cell</param>
        public void ShowMultipleAxesCopying(XamDataGridEx xamDataGrid, Axis sourceAxis, Cell sourceCell)
        {
            // The dialog's view model receives the grid, the source axis and the source cell it
            // copies from. ShowDialog mode means this method returns only after the window closes.
            CMIntegrator.ViewModels.MultipleAxesCopyingViewModel multipleAxesCopyingViewModel = new CMIntegrator.ViewModels.MultipleAxesCopyingViewModel(xamDataGrid, sourceAxis, sourceCell);

            //ウィンドウ表示
            this.ShowWindow(ShowWindowMode.ShowDialog, multipleAxesCopyingViewModel, "ShowMultipleAxesCopying");
        }

        /// <summary>
        /// メニュー初期化
        /// コマンド初期化含む
        /// </summary>
        public void InitializeMenuCommand(MenuBase mainmenu)
        {
            // Walks the menu tree depth first: each child gets its command and then its own
            // children are processed. The node passed in does not get a command itself.
            foreach (MenuBase menu in mainmenu.Children)
            {                
                // The direct cast requires every descendant to be a MainMenu. Any other type
                // throws InvalidCastException.
                this.CreateMenuCommand((MainMenu)menu);

                // Recursion stops at nodes with no children, because the loop body never runs for
                // them.
                this.InitializeMenuCommand(menu);
            }
        }

        /// <summary>
        /// Opens the synchronous parameter pane for one axis, creating it on the first call and
        /// only activating it on later calls. An unknown axis number does nothing, and exceptions
        /// go to ProcException.
        /// </summary>
        public void OpenSyncParameterView(int p_nAxisNo)
        {

            try
            {
                //軸番号指定
                Axis u_axis = App.Doc.AxisList.ToList().Find(p => p.No == p_nAxisNo) as Axis;
                if (u_axis == null)
                    return;

                // Pane names are unique per axis. For example, axis 3 gives
                // contentpaneSynchronismParam3, which is the name FindContentPane looks up below.
                string u_strPaneName = string.Format("contentpaneSynchronismParam{0}", p_nAxisNo);
                string u_param = u_axis.Name;
                // The resource text acts as a format string with the axis name as argument {0},
                // padded by one space on each side.
                string u_strPaneTitle = string.Format(" " + Properties.Resources.CM6003_00_00010 + " ", u_param);

                ContentPane u_MainFrameContPane = App.Doc.MainFrame.FindContentPane(u_strPaneName);
                // Returning after activation keeps a second view model for the same axis out of
                // SynchronismViewModelList.
                if (u_MainFrameContPane != null)
                {
                    u_MainFrameContPane.Activate();
                    return;
                }

                //同期制御パラメータVMの生成
                SynchronismParameterSettingViewModel u_dvc = new SynchronismParameterSettingViewModel(u_axis.SynchronismParameter);

                //同期tab管理リストに追加
                App.Doc.SynchronismViewModelList.Add(u_dvc);

                // The view is bound to the view model just registered in the shared list.
                SynchronismParameterSettingView u_sq = new SynchronismParameterSettingView(u_dvc);

                //コンテントペーン生成        
                this.ContentPaneAdd(u_strPaneName, u_strPaneTitle, u_sq);
            }
            catch (Exception ex)
            {
                CMIntegrator.Common.CommonFunc.ProcException(ex, true);
            }

        }

        /// <summary>
        /// Reads EtherCAT scan data behind a progress dialog and returns station addresses and two
        /// received file names. It returns -1 with a message when a precondition fails, otherwise
        /// the code set by GetEcScanDataForProgressAction.
        /// </summary>
        public int GetEcScanDataWithProgress(out List<ushort> p_stationAddressList
                                           , out string p_dstSlaveInfoFileName
                                           , out string p_dstCoeBaseFileName
                                           , out string p_errorMessage
                                           )
        {
            // Every early return below yields -1. After the transfer, this variable holds the code
            // written by the progress action.
            int retVal = 0;
            // The outs stay null on every early return, so callers must check the return value
            // before using them.
            p_stationAddressList = null;
            p_dstSlaveInfoFileName = null;
            p_dstCoeBaseFileName = null;

            //スロット未選択時はスロット選択画面表示
            if (App.SLOT_NO == 0)
            {
                //スロット選択画面生成
                SlotSelectViewViewModel.SlotSelectWindow = new SlotSelectView(App.Doc.SettingEtherCatDialogView);
                SlotSelectViewViewModel.SlotSelectWindow.Topmost = false;
                // The slot dialog is shown only when InitializeComboItems succeeds. Otherwise the
                // method returns -1 with an empty message.
                if ((SlotSelectViewViewModel.SlotSelectWindow.DataContext as SlotSelectViewViewModel).InitializeComboItems())
                {
                    SlotSelectViewViewModel.SlotSelectWindow.ShowDialog();
                    // DisplayDoEvents runs after the modal dialog closes, so pending UI work is
                    // processed before the slot is checked.
                    CommonFunc.DisplayDoEvents();

                    //未入力時はスルー
                    if (App.SLOT_NO == 0)
                    {
                        // App.SLOT_NO still being 0 means the dialog closed without a slot being
                        // chosen.
                        retVal = -1;
                        p_errorMessage = Properties.Resources.DM1001_04_00185;
                        return retVal;
                    }
                }
                else
                {
                    retVal = -1;
                    p_errorMessage = string.Empty;
                    return retVal;
                }
            }
            //通信・ドライバ情報取得処理
            if (MewtocolManager.MewComOnline() == false)
            {
                // MewComOnline failed, so nothing further is attempted and no close is issued.
                retVal = -1;
                p_errorMessage = Properties.Resources.DM0000_04_00090;
                return retVal;
            }

            ushort firmVersion;
            ushort firmVersionCMI;
            // On success, both versions are stored in App for later checks. On failure, both are
            // reset to 0 before returning.
            if (MewtocolManager.getFirmwareVersion(out firmVersion, out firmVersionCMI))
            {
                App.FIRM_VERSION = firmVersion;
                App.FIRM_VERSION_CMI = firmVersionCMI;
            }
            else
            {
                App.FIRM_VERSION = 0;
                App.FIRM_VERSION_CMI = 0;
                retVal = -1;
                p_errorMessage = Properties.Resources.DM4004_04_00020;
                return retVal;
            }

            //CMUにCMI未対応メッセージ表示
            if (firmVersionCMI == 65535)
            {
                // A CMI firmware value of 65535 stops the read with its own message, after the
                // versions have already been stored in App.
                retVal = -1;
                p_errorMessage = Properties.Resources.DM1001_02_00120;
                return retVal;
            }

            #region diagnosing mode処理

            // The message is cleared before the checks because they receive it by ref.
            p_errorMessage = string.Empty;
            // If a tool operation is already running, the message the check wrote is replaced by
            // the general communication error text and the result is forced to -1.
            if (checkIsRunningToolOperationForEc(ref retVal, ref p_errorMessage))
            {
                retVal = -1;
                p_errorMessage = Properties.Resources.DM4004_04_00020;
                return retVal;
            }

            // The tool-communication check is skipped when the CMI firmware value is exactly 256.
            if (App.FIRM_VERSION_CMI != 256)
            {
                p_errorMessage = string.Empty;

                //diagnosing mode処理
                if (checkIsCommunicatingToolCommForEc(ref retVal, ref p_errorMessage))
                {
                    // Keeps the message written by the check but forces the result to -1.
                    retVal = -1;
                    return retVal;
                }
            }

            #endregion

            //フラグ状態のクリア
            MewtocolManager.HasErrorToolOperationComm = false;
            // These locals collect the results because out parameters cannot be used inside the
            // lambda below. They are copied to the outs once the dialog has returned.
            List<ushort> stationAddressList = new List<ushort>();
            string dstSlaveInfoFileName = string.Empty;
            string dstCoeBaseFileName = string.Empty;
            string errorMessage = string.Empty;            

            //プログレス表示付送受信処理
            ProcessingSplashViewModel.ProcessWindow = new ProcessingSplash(Properties.Resources.DM1001_04_00270 + Properties.Resources.DM0000_04_00130
                                               , new Action(() => { MewtocolManager.GetEcScanDataForProgressAction(out retVal, out stationAddressList, out dstSlaveInfoFileName, out dstCoeBaseFileName, out errorMessage); })
                                               , App.Doc.SettingEtherCatDialogView);
            // The action passed to ProcessingSplash writes retVal and the locals through captured
            // variables. Their values are read only after ShowDialog returns.
            ProcessingSplashViewModel.ProcessWindow.Topmost = false;
            // Allows the tool communication to be cancelled from the splash.
            ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = true;
            ProcessingSplashViewModel.ProcessWindow.ShowDialog();
            CommonFunc.DisplayDoEvents();
            // The splash is closed and the static field is cleared, so the next caller starts with
            // a new window.
            ProcessingSplashViewModel.ProcessWindow.Close();
            ProcessingSplashViewModel.ProcessWindow = null;

            // The results are handed back even when the action reported failure. retVal tells the
            // caller whether they are usable.
            p_stationAddressList = stationAddressList;
            p_dstSlaveInfoFileName = dstSlaveInfoFileName;
            p_dstCoeBaseFileName = dstCoeBaseFileName;
            p_errorMessage = errorMessage;

            // A tool-operation communication error flagged during the transfer replaces the
            // action's message. This works because the flag was cleared before the transfer
            // started. retVal is left as the action set it.
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                p_errorMessage = Properties.Resources.DM4004_04_00020;
            }

            // The link is closed fully when it is still online, otherwise only its status is
            // reset.
            if (MewtocolManager.IsMewCommOnline)
                MewtocolManager.MewComClose();
            else
                MewtocolManager.MewComCloseOnlyStatus();

            return retVal;
        }



        /// <summary>
        /// Follows the same sequence as GetEcScanDataWithProgress but fetches only the slave
        /// information file. The trailing false is passed unchanged to
        /// GetEcSlaveInfoDataForProgressAction.
        /// </summary>
        public int GetEcSlaveInfoDataWithProgress(out List<ushort> p_stationAddressList, out string p_dstSlaveInfoFileName, out string p_errorMessage)
        {
            int retVal = 0;
            p_stationAddressList = null;
            p_dstSlaveInfoFileName = null;

            //スロット未選択時はスロット選択画面表示
            if (App.SLOT_NO == 0)
            {
                //スロット選択画面生成
                SlotSelectViewViewModel.SlotSelectWindow = new SlotSelectView(App.Doc.SettingEtherCatDialogView);
                SlotSelectViewViewModel.SlotSelectWindow.Topmost = false;
                // Same slot-selection handling as the scan read: it returns -1 with an empty
                // message when the combo items cannot be initialised.
                if ((SlotSelectViewViewModel.SlotSelectWindow.DataContext as SlotSelectViewViewModel).InitializeComboItems())
                {
                    SlotSelectViewViewModel.SlotSelectWindow.ShowDialog();
                    CommonFunc.DisplayDoEvents();

                    //未入力時はスルー
                    if (App.SLOT_NO == 0)
                    {
                        // The dialog closed without a slot being chosen.
                        retVal = -1;
                        p_errorMessage = Properties.Resources.DM1001_04_00185;
                        return retVal;
                    }
                }
                else
                {
                    retVal = -1;
                    p_errorMessage = string.Empty;
                    return retVal;
                }
            }
            //通信・ドライバ情報取得処理
            if (MewtocolManager.MewComOnline() == false)
            {
                retVal = -1;
                p_errorMessage = Properties.Resources.DM0000_04_00090;
                return retVal;
            }

            ushort firmVersion;
            ushort firmVersionCMI;
            if (MewtocolManager.getFirmwareVersion(out firmVersion, out firmVersionCMI))
            {
                // Firmware versions are stored for the checks below. On a failed read they are
                // reset to 0 and the method returns.
                App.FIRM_VERSION = firmVersion;
                App.FIRM_VERSION_CMI = firmVersionCMI;
            }
            else
            {
                App.FIRM_VERSION = 0;
                App.FIRM_VERSION_CMI = 0;
                retVal = -1;
                p_errorMessage = Properties.Resources.DM4004_04_00020;
                return retVal;
            }

            //CMUにCMI未対応メッセージ表示
            if (firmVersionCMI == 65535)
            {
                // A CMI firmware value of 65535 ends the read here.
                retVal = -1;
                p_errorMessage = Properties.Resources.DM1001_02_00120;
                return retVal;
            }

            #region diagnosing mode処理

            p_errorMessage = string.Empty;
            // Unlike the scan read, a running tool operation keeps the message produced by the
            // check instead of the general error text.
            if (checkIsRunningToolOperationForEc(ref retVal, ref p_errorMessage))
            {
                retVal = -1;
                return retVal;
            }

            // As in the scan read, a CMI firmware value of 256 skips the communicating check.
            if (App.FIRM_VERSION_CMI != 256)
            {
                p_errorMessage = string.Empty;

                //diagnosing mode処理
                if (checkIsCommunicatingToolCommForEc(ref retVal, ref p_errorMessage))
                {
                    retVal = -1;
                    return retVal;
                }
            }

            #endregion

            //フラグ状態のクリア
            MewtocolManager.HasErrorToolOperationComm = false;
            // Locals filled through the lambda, because out parameters cannot be captured.
            List<ushort> stationAddressList = new List<ushort>();
            string dstSlaveInfoFileName = string.Empty;            
            string errorMessage = string.Empty;

            //プログレス表示付送受信処理
            ProcessingSplashViewModel.ProcessWindow = new ProcessingSplash(Properties.Resources.DM1001_04_00270 + Properties.Resources.DM0000_04_00130
                                               , new Action(() => { MewtocolManager.GetEcSlaveInfoDataForProgressAction(out retVal, out stationAddressList, out dstSlaveInfoFileName, out errorMessage, false); })
                                               , App.Doc.SettingEtherCatDialogView);
            ProcessingSplashViewModel.ProcessWindow.Topmost = false;
            // The tool communication can be cancelled from the splash.
            ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = true;
            ProcessingSplashViewModel.ProcessWindow.ShowDialog();
            CommonFunc.DisplayDoEvents();
            ProcessingSplashViewModel.ProcessWindow.Close();
            // The static splash field is cleared once the dialog is closed.
            ProcessingSplashViewModel.ProcessWindow = null;

            p_stationAddressList = stationAddressList;
            p_dstSlaveInfoFileName = dstSlaveInfoFileName;
            p_errorMessage = errorMessage;

            // A flagged tool-operation communication error overrides the action's message, while
            // retVal is kept.
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                p_errorMessage = Properties.Resources.DM4004_04_00020;
            }

            // The same close rule as the scan read: a full close when online, otherwise a
            // status-only reset.
            if (MewtocolManager.IsMewCommOnline)
                MewtocolManager.MewComClose();
            else
                MewtocolManager.MewComCloseOnlyStatus();

            return retVal;
        }

        /// <summary>
        /// Opens the link, reads firmware and asks the unit whether any axis is busy and whether
        /// operation diagnosis mode is active, then closes the link again. It returns 0 only when
        /// MewEcDiagnosisModePreCheck returns 0.
        /// </summary>
        public int EcDiagnosisModePreCheck(out bool p_isAnyAxisBusy,
                                           out bool p_isInOperationDiagnosisMode,
                                           out string p_errorMessage)
        {
            p_isAnyAxisBusy               = false;
            p_isInOperationDiagnosisMode  = false;
            p_errorMessage                = string.Empty;

            // Starts at -1, so every failure path returns -1 without assigning it.
            int retVal = -1;

            //スロット未選択時はスロット選択画面表示
            if (App.SLOT_NO == 0)
            {
                //スロット選択画面生成
                SlotSelectViewViewModel.SlotSelectWindow = new SlotSelectView(App.Doc.SettingEtherCatDialogView);
                SlotSelectViewViewModel.SlotSelectWindow.Topmost = false;
                if ((SlotSelectViewViewModel.SlotSelectWindow.DataContext as SlotSelectViewViewModel).InitializeComboItems())
                {
                    SlotSelectViewViewModel.SlotSelectWindow.ShowDialog();
                    CommonFunc.DisplayDoEvents();

                    //未入力時はスルー
                    if (App.SLOT_NO == 0)
                    {
                        // Returns the initial -1 with the no-slot message.
                        p_errorMessage = Properties.Resources.DM1001_04_00185;
                        return retVal;
                    }
                }
                else
                {
                    p_errorMessage = string.Empty;
                    retVal = -1;
                    return retVal;
                }
            }
            //通信・ドライバ情報取得処理
            if (MewtocolManager.MewComOnline())
            {
                ushort firmVersion, firmVersionCMI;
                if (MewtocolManager.getFirmwareVersion(out firmVersion, out firmVersionCMI))
                {
                    App.FIRM_VERSION     = firmVersion;
                    App.FIRM_VERSION_CMI = firmVersionCMI;

                    // With a CMI firmware value of 256, the pre-check is not sent to the unit and
                    // a separate resource message is returned with -1.
                    if (App.FIRM_VERSION_CMI == 256)
                    {
                        p_errorMessage = Properties.Resources.DM4004_04_00190;
                        retVal = -1;
                    }
                    else
                    {
                        // Diagnosing modeの状態取得
                        retVal = MewtocolManager.MewEcDiagnosisModePreCheck(out p_isAnyAxisBusy,
                                                                            out p_isInOperationDiagnosisMode);
                        // Both flags keep whatever the manager wrote, even when it returns a
                        // nonzero code.
                        if (retVal != 0)
                        {
                            p_errorMessage = string.Empty;
                            p_errorMessage = Properties.Resources.DM4004_04_00150;
                        }
                    }
                }
                else
                {
                    // A failed firmware read leaves App.FIRM_VERSION and App.FIRM_VERSION_CMI with
                    // their previous values, unlike the scan readers, which reset them to 0.
                    p_errorMessage = Properties.Resources.DM4004_04_00150;
                    retVal = -1;
                }

                //未接続でないならクローズ
                if (MewtocolManager.IsMewCommOnline)
                    MewtocolManager.MewComClose();
                else
                    MewtocolManager.MewComCloseOnlyStatus();
            }
            else
            {
                // The link could not be brought online, so no close is attempted.
                p_errorMessage = Properties.Resources.DM0000_04_00090;
                retVal = -1;
            }
            return retVal;
        }

        /// <summary>
        /// Brings the link online and switches the unit into diagnosis mode. On success the link
        /// stays open for the handshake, notification and transfer methods, and
        /// EcDiagnosisModeClose ends the session.
        /// </summary>
        public int EcDiagnosisModeStart(out string p_errorMessage)
        {
            p_errorMessage  = string.Empty;
            // Starts at -1, which the slot-selection and offline paths return.
            int retVal = -1;

            //スロット未選択時はスロット選択画面表示
            if (App.SLOT_NO == 0)
            {
                //スロット選択画面生成
                SlotSelectViewViewModel.SlotSelectWindow = new SlotSelectView(App.Doc.SettingEtherCatDialogView);
                SlotSelectViewViewModel.SlotSelectWindow.Topmost = false;
                if ((SlotSelectViewViewModel.SlotSelectWindow.DataContext as SlotSelectViewViewModel).InitializeComboItems())
                {
                    SlotSelectViewViewModel.SlotSelectWindow.ShowDialog();
                    CommonFunc.DisplayDoEvents();

                    //未入力時はスルー
                    if (App.SLOT_NO == 0)
                    {
                        retVal = -1;
                        p_errorMessage = Properties.Resources.DM1001_04_00185;
                        return retVal;
                    }
                }
                else
                {
                    p_errorMessage = string.Empty;
                    retVal = -1;
                    return retVal;
                }
            }
            //通信・ドライバ情報取得処理
            if (MewtocolManager.MewComOnline())
            {
                ushort firmVersion, firmVersionCMI;
                if (MewtocolManager.getFirmwareVersion(out firmVersion, out firmVersionCMI))
                {
                    App.FIRM_VERSION     = firmVersion;
                    App.FIRM_VERSION_CMI = firmVersionCMI;
                }
                else
                {
                    // On a failed firmware read the App versions keep their previous values and -1
                    // is returned.
                    p_errorMessage = Properties.Resources.DM4004_04_00150;
                    retVal         = -1;
                    return retVal;
                }
                //CMUにCMI未対応メッセージ表示
                if (firmVersionCMI == 65535)
                {
                    // A CMI firmware value of 65535 ends the start with its own message.
                    p_errorMessage = Properties.Resources.DM1001_02_00120;
                    retVal = -1;
                    return retVal;
                }

                #region diagnosing mode処理

                p_errorMessage = string.Empty;
                // Returns whatever code the check left in retVal. Unlike the scan readers, it is
                // not forced to -1.
                if (checkIsRunningToolOperationForEc(ref retVal, ref p_errorMessage))
                {
                    return retVal;
                }

                // A CMI firmware value of 256 skips the communicating check.
                if (App.FIRM_VERSION_CMI != 256)
                {
                    p_errorMessage = string.Empty;

                    //diagnosing mode処理
                    if (checkIsCommunicatingToolCommForEc(ref retVal, ref p_errorMessage))
                    {
                        // Returns the check's code and message as they are.
                        return retVal;
                    }
                }

                #endregion

                //ツール通信タイムアウト延長処理
                App.Doc.McCommon.TooloperationMonitorTimeRestore = App.Doc.McCommon.TooloperationMonitorTime;
                // The original time was saved just above so EcDiagnosisModeClose can put it back.
                // The value is written as hex digits and parsed back as hex, which gives the same
                // number within Int16 range. For example, 20 becomes "14" and then 20 again, which
                // is below 30, so it is raised to 30. 45 becomes "2d", stays 45 and is kept.
                if (Int16.Parse(Convert.ToString(App.Doc.McCommon.TooloperationMonitorTime, 16), System.Globalization.NumberStyles.HexNumber) < 30)
                {
                    // This raises only the value held in App.Doc.McCommon. The unit's own timeout
                    // is written separately after diagnosis mode starts.
                    App.Doc.McCommon.TooloperationMonitorTime = 30;
                }

                // Diagnosing modeの開始
                retVal = MewtocolManager.MewEcDiagnosisModeStart();
                // On failure, the raised monitor time remains in the model until
                // EcDiagnosisModeClose restores it.
                if (retVal != 0)
                {
                    p_errorMessage = Properties.Resources.DM4004_04_00150;
                    return retVal;
                }

                // ツール通信監視タイマの設定
                retVal = MewtocolManager.MewCommSetToolOperationTimeoutToMemoryMap(30);
                // The unit's tool-operation timeout is written as 30 whatever the model value is.
                // A nonzero code here is returned with an error message even though diagnosis mode
                // has already started.
                if (retVal != 0)
                {
                    p_errorMessage = Properties.Resources.DM4004_04_00150;
                }
            }
            else
            {
                // The link could not be brought online, and the initial -1 is returned.
                p_errorMessage = Properties.Resources.DM0000_04_00090;
            }
            // On success the link stays open, which the later handshake, notification and transfer
            // calls require.
            return retVal;
        }

        /// <summary>
        /// Ends diagnosis mode and closes the link. The monitor time saved by EcDiagnosisModeStart
        /// is restored first.
        /// </summary>
        public int EcDiagnosisModeClose(out string p_errorMessage)
        {
            p_errorMessage = string.Empty;
            int retVal = -1;

            // Runs before the online test, so the model's monitor time is put back on every path,
            // including the offline one.
            App.Doc.McCommon.TooloperationMonitorTime = App.Doc.McCommon.TooloperationMonitorTimeRestore;

            // Without an online link there is no session to close, so -1 is returned with its own
            // message.
            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_errorMessage = Properties.Resources.DM4004_04_00160;
                retVal = -1;
                return retVal;
            }
            //Diagnose modeのクローズ
            if (MewtocolManager.MewEcDiagnosisModeClose() == true)
            {

                // 0 only when MewEcDiagnosisModeClose reports success.
                retVal = 0;
            }
            else
            {
                // A failed close still falls through to the link close below.
                p_errorMessage = Properties.Resources.DM4004_04_00150;
                retVal = -1;
            }

            //未接続でないならクローズ
            if (MewtocolManager.IsMewCommOnline)
                MewtocolManager.MewComClose();
            else
                MewtocolManager.MewComCloseOnlyStatus();

            // The link has been closed or its status reset on every path past the online test.
            return retVal;
        }

        /// <summary>
        /// Checks the handshake of an open diagnosis session. The link must already be online, as
        /// EcDiagnosisModeStart leaves it, and it is not closed here.
        /// </summary>
        public int EcDiagnosisModeHandShakeCheck(out int p_result,out bool p_isInOperationDiagnosisMode,out string p_errorMessage)
        {
            p_result = 0;
            p_isInOperationDiagnosisMode = false;
            p_errorMessage = string.Empty;

            int retVal = -1;

            if (MewtocolManager.IsMewCommOnline == false)
            {
                // Returns -1 with its own message when the link is offline, leaving p_result at 0.
                p_errorMessage = Properties.Resources.DM4004_04_00160;
                retVal = -1;
                return retVal;
            }
            //Diagnose modeのハンドシェイク確認
            if (MewtocolManager.MewEcDiagnosisModeHandShakeCheck(out p_result, out p_isInOperationDiagnosisMode))
            {
                // 0 only when the manager call succeeds. p_result and the mode flag are whatever
                // it wrote.
                retVal = 0;
            }
            else
            {
                // A failed handshake call returns -1 with the general communication message, and
                // the link stays open.
                p_errorMessage = Properties.Resources.DM4004_04_00150;
                retVal = -1;
            }

            return retVal;
        }


        /// <summary>
        /// Reads the master and per-slave ESM notification values and the sent and received frame
        /// counts from an open session, without closing the link.
        /// </summary>
        public int EcDiagnosisModeGetEsmNotification(out ushort p_MasterEsmNotification, out ushort[] p_arySlaveEsmNotification, out uint p_sendFrames, out uint p_recieveFrames, out string p_errorMessage)
        {
            p_MasterEsmNotification = 0;
            p_arySlaveEsmNotification = null;
            p_sendFrames = 0;
            p_recieveFrames = 0;
            p_errorMessage = string.Empty;

            int retVal = 0;

            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_errorMessage = Properties.Resources.DM4004_04_00160;
                // When offline, the slave array stays null and every count stays 0.
                return -1;
            }
            // The manager's code is returned directly, so a nonzero value other than -1 can reach
            // the caller.
            retVal = MewtocolManager.MewEcDiagnosisModeGetEsmNotification(out p_MasterEsmNotification, out p_arySlaveEsmNotification, out p_sendFrames, out p_recieveFrames);

            // Any nonzero code gets the general communication message. The out values are whatever
            // the manager wrote.
            if (retVal != 0)
            {
                p_errorMessage = string.Empty;
                p_errorMessage = Properties.Resources.DM4004_04_00150;
            }
            return retVal;
        }

        /// <summary>
        /// Receives a tool communication file synchronously over a link that is already online,
        /// after checking that no other tool communication is in progress.
        /// </summary>
        public int receiveToolCommFileNoProgress(short p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, out string p_dstFileName, out string p_errorMessage)
        {
            p_dstFileName = string.Empty;
            p_errorMessage = string.Empty;
            int retVal = 0;

            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_dstFileName = string.Empty;
                p_errorMessage = Properties.Resources.DM4004_04_00160;
                retVal = -1;
                return retVal;
            }

            // Cleared before the transfer, so the test below detects only errors raised by this
            // receive.
            MewtocolManager.HasErrorToolOperationComm = false;

            //---diagnose mode processing --- start
            if (CheckIsCommunicatingToolCommForEcDiagnosisMode(10, 100, out retVal, out p_errorMessage, false))
            {
                // The check's own code is replaced by -1, while the message it wrote is kept.
                retVal = -1;
                return retVal;
            }
            //---diagnose mode processing --- end

            MewtocolManager.ReceiveToolCommFile(out retVal, p_tgtDataID, p_AddInfo, out p_dstFileName ,out p_errorMessage, false);
            // A flagged tool-operation communication error replaces the message from
            // ReceiveToolCommFile, but the code it returned is kept.
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                p_errorMessage= Properties.Resources.DM4004_04_00150;
            }
            // The link is left open for further calls in the session.
            return retVal;
        }

        /// <summary>
        /// Works like receiveToolCommFileNoProgress but runs the transfer inside a progress splash.
        /// p_IsCancelable controls both cancel options of the splash and defaults to false.
        /// </summary>
        public int receiveToolCommFileWithProgress(short p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, out string p_dstFileName, out string p_errorMessage, bool p_IsCancelable = false)
        {
            p_dstFileName  = string.Empty;
            p_errorMessage = string.Empty;
            int retVal     = 0;

            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_dstFileName  = string.Empty;
                p_errorMessage = Properties.Resources.DM4004_04_00160;
                retVal         = -1;
                return retVal;
            }

            // Cleared first, so only this transfer's errors are reported afterwards.
            MewtocolManager.HasErrorToolOperationComm = false;

            //---diagnose mode processing --- start
            if (CheckIsCommunicatingToolCommForEcDiagnosisMode(10, 100, out retVal, out p_errorMessage, false))
            {
                // The in-progress check failed, so -1 is returned with its message before any
                // splash is created.
                retVal = -1;
                return retVal;
            }
            //---diagnose mode processing --- end

            string dstFileName = string.Empty;
            // The lambda writes into these locals because out parameters cannot be captured. They
            // are copied out after the dialog returns.
            string errorMessage = string.Empty;

            //プログレス表示付送受信処理
            ProcessingSplashViewModel.ProcessWindow = new ProcessingSplash(Properties.Resources.DM0000_04_00130
                                               , new Action(() => { MewtocolManager.ReceiveToolCommFile(out retVal
                                                                                                      , p_tgtDataID
                                                                                                      , p_AddInfo
                                                                                                      , out dstFileName
                                                                                                      , out errorMessage
                                                                                                      , false); })
                                               , App.Doc.SettingEtherCatDialogView);
            ProcessingSplashViewModel.ProcessWindow.Topmost = false;
            // The tool-communication cancel option and the general cancel option both follow
            // p_IsCancelable.
            ProcessingSplashViewModel.ProcessWindow.VM.IsToolCommCancelable = p_IsCancelable;
            ProcessingSplashViewModel.ProcessWindow.VM.IsCancelable = p_IsCancelable;
            ProcessingSplashViewModel.ProcessWindow.ShowDialog();
            CommonFunc.DisplayDoEvents();
            // The close and reset run only if the shared static field still holds a window once
            // ShowDialog returns.
            if (ProcessingSplashViewModel.ProcessWindow != null)
            {
                ProcessingSplashViewModel.ProcessWindow.Close();
                ProcessingSplashViewModel.ProcessWindow = null;
            }

            // The results are copied back whatever retVal is, so callers must check it first.
            p_dstFileName = dstFileName;
            p_errorMessage = errorMessage;

            // A flagged tool-operation communication error overrides the transfer's message.
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                p_errorMessage = Properties.Resources.DM4004_04_00150;
            }

            return retVal;
        }

        /// <summary>
        /// Sends a local file to the unit over a link that is already online. It uses the same
        /// in-progress check and error-flag handling as receiveToolCommFileNoProgress, and the link
        /// stays open.
        /// </summary>
        public int sendToolCommFileNoProgress(short p_tgtDataID, MewtocolManager.TAdditionalInfo p_AddInfo, string p_srcFileFullPathName, out string p_errorMessage)
        {
            p_errorMessage = string.Empty;
            int retVal = 0;

            if (MewtocolManager.IsMewCommOnline == false)
            {
                p_errorMessage = Properties.Resources.DM4004_04_00160;
                retVal = -1;
                return retVal;
            }

            // Cleared before sending, so only errors from this send are detected.
            MewtocolManager.HasErrorToolOperationComm = false;

            //---diagnose mode processing --- start
            if (CheckIsCommunicatingToolCommForEcDiagnosisMode(10, 100, out retVal, out p_errorMessage, false))
            {
                // The in-progress check failed. -1 is returned and nothing is sent.
                retVal = -1;
                return retVal;
            }
            //---diagnose mode processing --- end

            MewtocolManager.SendToolCommFile(out retVal, p_tgtDataID, p_AddInfo, p_srcFileFullPathName, out p_errorMessage, false);
            // A flagged tool-operation communication error replaces the message from
            // SendToolCommFile, while its code is returned as it is.
            if (MewtocolManager.HasErrorToolOperationComm)
            {
                p_errorMessage = Properties.Resources.DM4004_04_00150;
            }
            return retVal;
        }
    }
}
