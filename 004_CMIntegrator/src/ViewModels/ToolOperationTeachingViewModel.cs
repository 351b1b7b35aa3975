/*
 * Drives axes on a connected controller from a tool-operation and teaching screen, through
 * MewtocolManager requests on the axis selected in a shared, static monitor list. Every command
 * that talks to the controller follows the same bracket: it asks the related window's polling
 * worker to cancel, pumps the message loop with DoEvents until IsWorkerBusy is false, sends its
 * requests, then pumps again and restarts the worker. Error clear, warning clear, synchronization
 * release and inching stop share a static m_IsProcessing flag that rejects a second entry, while
 * the JOG button handlers react to press and release without it. The remaining commands open a
 * modal ToolOperationInputViewModel dialog for one value of the selected axis. For teaching, the
 * dialog's OK event writes the axis conversion value into a positioning table row of App.Doc and
 * refreshes the positioning grid.
 */
using System;
using System.ComponentModel;
using Livet.Commands;
using CMIntegrator.Models;
using CMIntegrator.Common;
using CMIntegrator.Properties;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// Relies on inherited members from AxisViewModelBase (AddListerHandler, ShowWindow,
    /// ShowMessageBox, RaisePropertyChanged, Initialize and Dispose), which this class calls or
    /// overrides.
    /// </summary>
    public class ToolOperationTeachingViewModel: AxisViewModelBase
    {
        /// <summary>
        /// Registers the static monitor list with the listener handler, then publishes that same
        /// list object and this instance to App.Doc. Because the list is static, each new instance
        /// registers the one shared list again. When App.Doc is null, only the handler registration
        /// happens.
        /// </summary>
        public ToolOperationTeachingViewModel()
        {
            // 軸モニタ一覧の登録
            AddListerHandler(m_axislist);
            // Documentへ登録
            if (App.Doc != null)
            {
                // App.Doc.AxisMonitors and m_axislist refer to one object here, so changes made
                // through either reference are seen through the other.
                App.Doc.AxisMonitors = m_axislist;
                App.Doc.ToolOperationTeaching = this;
            }
        }

        #region メンバ変数
        //代表インスタンス（ToolOperationTeachingViewModel）
        private static ToolOperationTeachingViewModel m_ViewModel;

        // 軸モニタ一覧
        private ToolOperationWindowViewModel relationViewModel;
        /// <summary>
        /// Static, so all instances of this view model and App.Doc share one monitor list.
        /// </summary>
        private static AxisMonitorList m_axislist = new AxisMonitorList();

        // 選択行
        private static AxisMonitor activeItem;

        // 表示ウィンドウ（ToolOperationInput）
        private ToolOperationInputViewModel m_InputVM;

        // コマンド
        private ListenerCommand<string> _ErrorClearCommand;
        private ListenerCommand<string> _WarningClearCommand;
        private ListenerCommand<string> _ChangeSynchronizationCommand;
        private ListenerCommand<string> _UpdatePresentCommand;
        private ListenerCommand<string> _ChangeCommand;
        private ListenerCommand<string> _inchingChangeCommand;
        private ListenerCommand<string> _teachingCommand;
        private ListenerCommand<string> _changeSpeedMagnificationCommand;
        private ListenerCommand<string> _InchingStopCommand;

        // メンバ変数
        private static bool m_IsProcessing = false;

        #endregion

        #region public メソッド
        /// <summary>
        /// Typed as ViewModelBase, but the setter casts to ToolOperationWindowViewModel, so
        /// assigning any other non-null type throws InvalidCastException. A null value passes the
        /// cast.
        /// </summary>
        public ViewModelBase RelationViewModel
        {
            get {  return this.relationViewModel; }
            set
            {
                if (this.relationViewModel == value )
                    return;
                this.relationViewModel = (ToolOperationWindowViewModel)value;
                if (relationViewModel != null)
                {
                    // Removing before adding leaves exactly one subscription on this instance,
                    // even if it had been attached before.
                    this.relationViewModel.PropertyChanged -= relationViewModel_PropertyChanged;
                    this.relationViewModel.PropertyChanged += relationViewModel_PropertyChanged;
                }
                // Raising AxisMonitors once the source window is attached makes bindings read the
                // list again.
                this.RaisePropertyChanged("AxisMonitors");
            }
        }

        /// <summary>
        /// The setter replaces the static field shared by every instance and raises no
        /// notification. Bindings therefore pick up a new list only at the next AxisMonitors
        /// notification, such as one forwarded from the related view model.
        /// </summary>
        public AxisMonitorList AxisMonitors
        {
            get { return m_axislist; }
            set
            {
                if(m_axislist == value)
                    return;
                m_axislist = value;
                
            }
        }

        /// <summary>
        /// Bound to the selected row. A notification is raised only when the reference actually
        /// changes, and because the backing field is static the selection is shared across
        /// instances.
        /// </summary>
        public AxisMonitor ActiveItem
        {
            get { return ToolOperationTeachingViewModel.activeItem; }
            set
            {
                if (ToolOperationTeachingViewModel.activeItem == value)
                    return;
                ToolOperationTeachingViewModel.activeItem = value;
                this.RaisePropertyChanged("ActiveItem");
            }
        }

        /// <summary>
        /// Read only by the inching branch of OnUpJOGPlusMinusButton; when it is true, releasing a
        /// JOG button sends nothing in inching mode.
        /// </summary>
        public bool IsLeave { get; set; }

        //初期化メソッド
        public override void Initialize()
        {
            // Records this instance for message boxes and clears the shared processing flag, so
            // the guarded commands start unblocked.
            m_ViewModel = this;
            m_IsProcessing = false;
        }

        //異常クリアコマンドを公開(標準、高機能)
        public ListenerCommand<string> ErrorClearCommand
        {
            get
            {
                // Built on first access with ErrorClear as the action and CanErrorClearCommand as
                // the can-execute check.
                if (_ErrorClearCommand == null)
                {
                    _ErrorClearCommand = new ListenerCommand<string>(ErrorClear, CanErrorClearCommand);
                }
                return _ErrorClearCommand;
            }
        }

        //異常クリア可否チェック
        public bool CanErrorClearCommand()
        {
            // Returns true in every case, so the button is never disabled by the command; the real
            // checks (processing flag and selected row) happen inside ErrorClear.
            return true;
        }

        //異常クリア
        public void ErrorClear(string parameter)
        {
            // Rejects the call while another guarded command is running or when no row is
            // selected.
            if (m_IsProcessing == true || activeItem == null)
            { 
                return; 
            }
            // Set before any message pumping, so clicks handled during the DoEvents loops below
            // are rejected by the check above.
            m_IsProcessing = true;

            if (activeItem != null)
            {
                // The wait cursor stays until a path below resets OverrideCursor to null.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                if (relationViewModel.Worker != null)
                {
                    // The cancel call is only a request; the loop that follows waits until the
                    // worker reports idle, so polling and the clear request are not running at the
                    // same time.
                    relationViewModel.Worker.CancelAsync();
                }

                // DoEvents keeps the UI thread processing messages while it waits, which lets the
                // worker's completion be handled on that thread.
                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                // If the worker has been cleared during the wait, there is nothing to restart and
                // the method ends here.
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                // Sends the error clear for the selected axis number. Any nonzero result is
                // treated as a failure, which only restarts polling and restores the cursor, with
                // no message.
                if (MewtocolManager.MewErrorClearOnly(activeItem.No) != 0)
                {
                    // RunWorkerAsync is only called after IsWorkerBusy reports idle, both here and
                    // on the success path.
                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    // The failure path ends in the same state as the success path: worker
                    // restarted, cursor restored and flag cleared.
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    m_IsProcessing = false;
                    return;
                }

                // Success path: wait for the worker to be idle again before restarting polling.
                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                if (relationViewModel.Worker != null)
                {
                    relationViewModel.Worker.RunWorkerAsync();
                }

                // Clearing the flag re-enables the four guarded commands.
                m_IsProcessing = false;
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        //警告クリアコマンドを公開(標準、高機能)
        public ListenerCommand<string> WarningClearCommand
        {
            get
            {
                // Built on first access with WarningClear as the action and CanWarningClearCommand
                // as the can-execute check.
                if (_WarningClearCommand == null)
                {
                    _WarningClearCommand = new ListenerCommand<string>(WarningClear, CanWarningClearCommand);
                }
                return _WarningClearCommand;
            }
        }

        //警告クリア可否チェック
        public bool CanWarningClearCommand()
        {
            // Returns true in every case; the processing flag and selected row are checked inside
            // WarningClear.
            return true;
        }

        //警告クリア
        public void WarningClear(string parameter)
        {
            // Same entry guard as ErrorClear: a running guarded command or an empty selection ends
            // the call.
            if (m_IsProcessing == true || activeItem == null)
            {
                return;
            }
            // Set before pumping, so nested clicks handled during DoEvents are rejected.
            m_IsProcessing = true;

            if (activeItem != null)
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                if (relationViewModel.Worker != null)
                {
                    // Pauses polling before the warning clear, using the same cancel-and-wait
                    // bracket as ErrorClear.
                    relationViewModel.Worker.CancelAsync();
                }

                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                // A worker cleared during the wait ends the method without restarting anything.
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                // Sends the warning clear for the selected axis number. A nonzero result restarts
                // polling and resets the state, with no message.
                if (MewtocolManager.MewWarningClearOnly(activeItem.No) != 0)
                {
                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    // The failure return leaves the cursor and flag in the same state as the
                    // normal end.
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    m_IsProcessing = false;
                    return;
                }

                // Success path: polling restarts once the worker is idle.
                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                if (relationViewModel.Worker != null)
                {
                    relationViewModel.Worker.RunWorkerAsync();
                }

                // Clearing the flag re-enables the four guarded commands.
                m_IsProcessing = false;
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        //同期切離しコマンドを公開(標準、高機能)
        public ListenerCommand<string> ChangeSynchronizationCommand
        {
            get
            {
                if (_ChangeSynchronizationCommand == null)
                {
                    // Built on first access with ChangeSynchronization as the action and
                    // CanChangeSynchronizationCommand as the can-execute check.
                    _ChangeSynchronizationCommand = new ListenerCommand<string>(ChangeSynchronization, CanChangeSynchronizationCommand);
                }
                return _ChangeSynchronizationCommand;
            }
        }

        //同期切離しTO可否チェック
        public bool CanChangeSynchronizationCommand()
        {
            // Returns true in every case; the checks happen inside ChangeSynchronization.
            return true;
        }

        //同期切離しTO
        public void ChangeSynchronization(string parameter)
        {
            // Rejects the call while another guarded command runs or when nothing is selected.
            if (m_IsProcessing == true || activeItem == null)
            {
                return;
            }
            m_IsProcessing = true;

            if (activeItem != null)
            {
                // Starts at -1 and is overwritten by each controller call below; only zero counts
                // as success.
                int iRet = -1;

                // The wait cursor is cleared first on each early-exit path below.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                if (relationViewModel.Worker != null)
                {
                    // Polling is paused for the duration of the pre-checks and the request.
                    relationViewModel.Worker.CancelAsync();
                }

                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                // A worker cleared while waiting ends the method here.
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                // 共通事前チェック
                AxisMonitor axisMonitor = activeItem;

                // These flags are filled by the pre-check through ref, so their initial false
                // values only matter if the call leaves them untouched.
                bool isErrorMaster = false;
                bool isErrorAxis = false;
                bool isErrorGroup = false;

                ushort groupSlaveStatus = 0;
                // The pre-check fills groupSlaveStatus and three error flags for the axis. The
                // status value is passed on to the later tool-operation request.
                iRet = MewtocolManager.MewToolOperationPreCheck(axisMonitor.No
                                                            , ref groupSlaveStatus
                                                            , ref isErrorMaster
                                                            , ref isErrorAxis
                                                            , ref isErrorGroup
                                                            );

                // 上位リンクエラー
                if (iRet != 0)
                {
                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    // On a link error, this loop waits with an explicit null check on Worker
                    // rather than IsWorkerBusy. The method then resumes polling and returns
                    // without a message.
                    while (relationViewModel.Worker != null
                        && relationViewModel.Worker.IsBusy == true)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    m_IsProcessing = false;

                    return;
                }

                // マスタ異常出力中
                if (isErrorMaster == true)
                {
                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    // Master error output: polling resumes and warning DM4003_03_00190 is shown, a
                    // message distinct from the single-axis and group case.
                    while (relationViewModel.Worker != null
                        && relationViewModel.Worker.IsBusy == true)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    // The worker is restarted before the modal message box opens, so polling
                    // continues while the warning is on screen.
                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    // マスタ軸と単軸・グループでは、エラー内容が異なるため別々のメッセージを表示
                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00190, "Control Motion Integrator", System.Windows.MessageBoxImage.Warning);

                    m_IsProcessing = false;

                    return;
                }

                // 軸異常出力中
                if (isErrorAxis == true)
                {
                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    // Axis error output: polling resumes and warning DM4003_03_00060 is shown.
                    while (relationViewModel.Worker != null
                        && relationViewModel.Worker.IsBusy == true)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00060, "Control Motion Integrator", System.Windows.MessageBoxImage.Warning);

                    m_IsProcessing = false;

                    return;
                }

                // 同期切離し中以外
                if (axisMonitor.SynchronizationStatus != Resources.CM0000_00_00280)
                {
                    // 軸グループエラー
                    if (isErrorGroup == true)
                    {
                        // キー操作維持
                        System.Windows.Input.Mouse.OverrideCursor = null;

                        // The group error and motion error checks run only when
                        // SynchronizationStatus differs from Resources.CM0000_00_00280. An axis
                        // whose status matches that text skips both checks.
                        while (relationViewModel.Worker != null
                            && relationViewModel.Worker.IsBusy == true)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (relationViewModel.Worker == null)
                        {
                            // 終了
                            return;
                        }

                        if (relationViewModel.Worker != null)
                        {
                            relationViewModel.Worker.RunWorkerAsync();
                        }

                        // Group error: shows warning DM4003_03_00070 after polling resumes.
                        m_ViewModel.ShowMessageBox(Resources.DM4003_03_00070, "Control Motion Integrator", System.Windows.MessageBoxImage.Warning);

                        m_IsProcessing = false;

                        return;
                    }

                    // エラーチェック
                    bool isError = false;
                    // A second query asks whether the axis alone reports an error; its result
                    // lands in isError.
                    iRet = MewtocolManager.MewIsErrorAxisOnly(axisMonitor.No, ref isError);

                    // 上位リンクエラー
                    if (iRet != 0)
                    {
                        // キー操作維持
                        System.Windows.Input.Mouse.OverrideCursor = null;

                        // A link failure on this second query resumes polling and returns without
                        // a message.
                        while (relationViewModel.Worker != null
                            && relationViewModel.Worker.IsBusy == true)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (relationViewModel.Worker == null)
                        {
                            // 終了
                            return;
                        }

                        if (relationViewModel.Worker != null)
                        {
                            relationViewModel.Worker.RunWorkerAsync();
                        }

                        m_IsProcessing = false;

                        return;
                    }

                    // モーションエラー中
                    if (isError == true)
                    {
                        // キー操作維持
                        System.Windows.Input.Mouse.OverrideCursor = null;

                        // A motion error reported by the second query shows warning
                        // DM4003_03_00230 and sends no request.
                        while (relationViewModel.Worker != null
                            && relationViewModel.Worker.IsBusy == true)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (relationViewModel.Worker == null)
                        {
                            // 終了
                            return;
                        }

                        if (relationViewModel.Worker != null)
                        {
                            relationViewModel.Worker.RunWorkerAsync();
                        }

                        m_ViewModel.ShowMessageBox(Resources.DM4003_03_00230, "Control Motion Integrator", System.Windows.MessageBoxImage.Warning);

                        m_IsProcessing = false;

                        return;
                    }
                }

                // 同期着未設定
                if (axisMonitor.SynchronizationMasterAxisNo == 0)
                {
                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    // A synchronization master axis number of 0 counts as not set: polling resumes
                    // and warning DM4003_03_00080 is shown.
                    while (relationViewModel.Worker != null
                        && relationViewModel.Worker.IsBusy == true)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00080, "Control Motion Integrator", System.Windows.MessageBoxImage.Warning);

                    m_IsProcessing = false;

                    return;
                }
                // 同期着が同一軸No（不正）
                else if (axisMonitor.SynchronizationMasterAxisNo == axisMonitor.No)
                {
                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    // An axis naming itself as its master, for example axis 3 with master 3, is
                    // rejected. The message joins DM4003_03_00090 and DM4003_03_00100 with a
                    // newline.
                    while (relationViewModel.Worker != null
                        && relationViewModel.Worker.IsBusy == true)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    m_ViewModel.ShowMessageBox(
                        Resources.DM4003_03_00090 + "\n"
                        + Resources.DM4003_03_00100,
                        "Control Motion Integrator",
                        System.Windows.MessageBoxImage.Warning);

                    m_IsProcessing = false;

                    return;
                }

                // 同期切離し中
                if (axisMonitor.SynchronizationStatus == Resources.CM0000_00_00280)
                {
                    // Status equal to Resources.CM0000_00_00280 sends ReleasedSynchronizationOn
                    // with the pre-check's group slave status.
                    iRet = MewtocolManager.MewRequestToolOperation(
                          axisMonitor.No
                        , MewtocolManager.ToolOperationRequest.ReleasedSynchronizationOn
                        , groupSlaveStatus);
                }
                // 同期可能状態
                else
                {
                    // Any other status text sends ReleasedSynchronizationOff.
                    iRet = MewtocolManager.MewRequestToolOperation(
                          axisMonitor.No
                        , MewtocolManager.ToolOperationRequest.ReleasedSynchronizationOff
                        , groupSlaveStatus);
                }

                // A failed request resumes polling and clears the flag without a message.
                if (iRet != 0)
                {
                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    while (relationViewModel.Worker != null
                        && relationViewModel.Worker.IsBusy == true)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    m_IsProcessing = false;

                    return;
                }

                // Success path: polling restarts once the worker is idle, then the flag and cursor
                // are reset.
                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                if (relationViewModel.Worker != null)
                {
                    relationViewModel.Worker.RunWorkerAsync();
                }

                m_IsProcessing = false;
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        //更新コマンドを公開(標準、高機能)
        public ListenerCommand<string> UpdatePresentCommand
        {
            get
            {
                if (_UpdatePresentCommand == null)
                {
                    // Built on first access with ExecuteUpdatePresent as the action and
                    // CanUpdatePresentCommand as the can-execute check.
                    _UpdatePresentCommand = new ListenerCommand<string>(ExecuteUpdatePresent, CanUpdatePresentCommand);
                }
                return _UpdatePresentCommand;
            }
        }

        //更新可否チェック
        public bool CanUpdatePresentCommand()
        {
            // Returns true in every case; ExecuteUpdatePresent does nothing when no row is
            // selected.
            return true;
        }

        //更新
        public void ExecuteUpdatePresent(string parameter)
        {
            if (ToolOperationTeachingViewModel.activeItem != null)
            {
                // Opens the input dialog in PresentValue mode for the selected axis. This command
                // does not pause the polling worker.
                m_InputVM = new ToolOperationInputViewModel(ToolOperationTeachingViewModel.activeItem, ToolOperationInputViewModel.DataType.PresentValue);
                // ShowDialog blocks until the dialog closes, so the field is set for exactly the
                // time the dialog is open.
                ShowWindow(ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
                // Cleared so CloseInputView has nothing to close once the dialog is gone.
                m_InputVM = null;
            }
        }

        //変更コマンドを公開(標準、高機能)
        public ListenerCommand<string> ChangeCommand
        {
            get
            {
                if (_ChangeCommand == null)
                {
                    // Built on first access with ExecuteChange as the action and CanChangeCommand
                    // as the can-execute check.
                    _ChangeCommand = new ListenerCommand<string>(ExecuteChange, CanChangeCommand);
                }
                return _ChangeCommand;
            }
        }

        //変更可否チェック
        public bool CanChangeCommand()
        {
            // Returns true in every case; the selection check is inside ExecuteChange.
            return true;
        }

        //変更
        public void ExecuteChange(string parameter)
        {
            if (ToolOperationTeachingViewModel.activeItem != null)
            {
                // Same modal pattern as ExecuteUpdatePresent, in JOGTargetSpeed mode.
                m_InputVM = new ToolOperationInputViewModel(ToolOperationTeachingViewModel.activeItem, ToolOperationInputViewModel.DataType.JOGTargetSpeed);
                ShowWindow(ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
                m_InputVM = null;
            }
        }

        //変更コマンドを公開(標準、高機能)
        public ListenerCommand<string> InchingChangeCommand
        {
            get
            {
                if (_inchingChangeCommand == null)
                {
                    // Built on first access with ExecuteInchingChange as the action and
                    // CanInchingChangeCommand as the can-execute check.
                    _inchingChangeCommand = new ListenerCommand<string>(ExecuteInchingChange, CanInchingChangeCommand);
                }
                return _inchingChangeCommand;
            }
        }

        //変更可否チェック
        public bool CanInchingChangeCommand()
        {
            // Returns true in every case; the selection check is inside ExecuteInchingChange.
            return true;
        }

        //変更
        public void ExecuteInchingChange(string parameter)
        {
            if (ToolOperationTeachingViewModel.activeItem != null)
            {
                // Same modal pattern, in InchingMoveDistance mode.
                m_InputVM = new ToolOperationInputViewModel(ToolOperationTeachingViewModel.activeItem, ToolOperationInputViewModel.DataType.InchingMoveDistance);
                ShowWindow(ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
                m_InputVM = null;
            }
        }

        /// <summary>
        /// インチング停止コマンド
        /// </summary>
        public ListenerCommand<string> InchingStopCommand
        {
            get
            {
                if (_InchingStopCommand == null)
                {
                    // Built on first access with ExecuteInchingStop as the action and
                    // CanInchingStopCommand as the can-execute check.
                    _InchingStopCommand = new ListenerCommand<string>(ExecuteInchingStop, CanInchingStopCommand);
                }
                return _InchingStopCommand;
            }
        }

        /// <summary>
        /// インチング停止可否チェック
        /// </summary>
        public bool CanInchingStopCommand()
        {
            // Returns true in every case; the guards are inside ExecuteInchingStop.
            return true;
        }

        /// <summary>
        /// インチング停止
        /// </summary>
        public void ExecuteInchingStop(string parameter)
        {
            // Uses the same shared guard as the clear commands, so an inching stop cannot start
            // while one of them is running.
            if (m_IsProcessing == true || activeItem == null)
            {
                return;
            }
            m_IsProcessing = true;

            int iRet = -1;

            // A local reference keeps the later steps on the axis selected at entry.
            AxisMonitor axisMonitor = ToolOperationTeachingViewModel.activeItem;

            if (axisMonitor != null)
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                // Polling is paused before the pre-check and the stop request.
                if (relationViewModel.Worker != null)
                {
                    relationViewModel.Worker.CancelAsync();
                }

                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                // 共通事前チェック
                bool isErrorMaster = false;
                bool isErrorAxis = false;
                bool isErrorGroup = false;

                ushort groupSlaveStatus = 0;
                // The pre-check fills the error flags and the group slave status that is passed to
                // the stop request.
                iRet = MewtocolManager.MewToolOperationPreCheck(axisMonitor.No
                                                            , ref groupSlaveStatus
                                                            , ref isErrorMaster
                                                            , ref isErrorAxis
                                                            , ref isErrorGroup
                                                            );

                // 上位リンクエラー
                if (iRet != 0)
                {
                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    // A link error on the pre-check resumes polling quietly and clears the flag.
                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    m_IsProcessing = false;

                    return;
                }

                // マスタ異常出力中
                if (isErrorMaster == true)
                {
                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    // Master error output: shows warning DM4003_03_00140, the same text the JOG
                    // handlers use.
                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    // マスタ軸と単軸・グループでは、エラー内容が異なるため別々のメッセージを表示
                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00140, "Control Motion Integrator", System.Windows.MessageBoxImage.Warning);

                    m_IsProcessing = false;

                    return;
                }

                // 軸異常出力中
                if (isErrorAxis == true)
                {
                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    // Axis error output: shows warning DM4003_03_00150.
                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    // マスタ軸と単軸・グループでは、エラー内容が異なるため別々のメッセージを表示
                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00150, "Control Motion Integrator", System.Windows.MessageBoxImage.Warning);

                    m_IsProcessing = false;

                    return;
                }

                // マスタ軸へコマンドを送信する必要あるかどうか
                int transferNo = 0;
                // An InterpolationGroupNo of 0 means the axis is addressed directly. Otherwise the
                // stop goes to the group's InterpolationMasterAxisNo; for example axis 5 in a
                // group whose master is axis 2 sends the request to axis 2.
                if (axisMonitor.InterpolationGroupNo == 0)
                {
                    transferNo = axisMonitor.No;
                }
                else
                {
                    transferNo = axisMonitor.InterpolationMasterAxisNo;
                }

                // キー操作状態でない場合、処理不要
                if (axisMonitor.IsStart == true)
                {
                    // The deceleration stop is sent only when IsStart is set, which the inching
                    // release in OnUpJOGPlusMinusButton does after a successful request.
                    iRet = MewtocolManager.MewRequestToolOperation(transferNo, MewtocolManager.ToolOperationRequest.DecelerationStopforInching, groupSlaveStatus);

                    if (iRet != 0)
                    {
                        // A result of -9 is handled like success: it falls through to mark the
                        // axis as requesting a deceleration stop. Any other nonzero result resumes
                        // polling and returns.
                        if (iRet != -9)
                        {
                            // キー操作維持
                            System.Windows.Input.Mouse.OverrideCursor = null;

                            while (relationViewModel.IsWorkerBusy)
                            {
                                System.Windows.Forms.Application.DoEvents();
                            }

                            if (relationViewModel.Worker == null)
                            {
                                // 終了
                                return;
                            }

                            if (relationViewModel.Worker != null)
                            {
                                relationViewModel.Worker.RunWorkerAsync();
                            }

                            m_IsProcessing = false;

                            return;
                        }

                        // キー操作状態遷移
                        axisMonitor.IsDecelerationStopRequesting = true;
                    }
                    else
                    {
                        // キー操作状態遷移
                        axisMonitor.IsDecelerationStopRequesting = true;
                    }

                    // Success path: wait for the worker to be idle, then restart polling.
                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    axisMonitor.IsDecelerationStopRequesting = true;

                    m_IsProcessing = false;
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
                else
                {
                    // With IsStart not set, no request is sent; polling simply resumes and the
                    // state is reset.
                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    m_IsProcessing = false;
                    System.Windows.Input.Mouse.OverrideCursor = null;
                }
            }
        }

        /// <summary>
        /// JOG＋－ボタン押下
        /// </summary>
        public void OnDownJOGPlusMinusButton(object sender, System.Windows.RoutedEventArgs e)
        {
            // Called from the view on a JOG button press; does nothing without a selected row.
            if (ToolOperationTeachingViewModel.activeItem == null) { return; }

            int iRet = 0;

            // Neither the processing flag nor the wait cursor is used in this handler; only the
            // cursor is reset on some exit paths.
            AxisMonitor axisMonitor = ToolOperationTeachingViewModel.activeItem;

            // 同期軸子軸
            if (axisMonitor.IsSynchronization == true && axisMonitor.IsSynchronizationSlave == true)
            {
                // A synchronized slave axis ignores both press and release of the JOG buttons.
                return;
            }

            // インチングモードか
            if (axisMonitor.IsInching == false)
            {
                // e.Source must be a Button. Its Name decides the direction further down, so the
                // handler only acts for the two JOG button names.
                System.Windows.Controls.Button button = ((System.Windows.Controls.Button)e.Source);

                // SemiBold marks the button as pressed; each failure path below sets it back to
                // Normal.
                button.FontWeight = System.Windows.FontWeights.SemiBold;

                // Polling is paused before the pre-check and the JOG request.
                if (relationViewModel.Worker != null)
                {
                    relationViewModel.Worker.CancelAsync();
                }

                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                // 共通事前チェック
                bool isErrorMaster = false;
                bool isErrorAxis = false;
                bool isErrorGroup = false;

                ushort groupSlaveStatus = 0;
                // Pre-check for the selected axis; groupSlaveStatus is passed on to the JOG on
                // request.
                iRet = MewtocolManager.MewToolOperationPreCheck(axisMonitor.No
                                                            , ref groupSlaveStatus
                                                            , ref isErrorMaster
                                                            , ref isErrorAxis
                                                            , ref isErrorGroup
                                                            );

                // 上位リンクエラー
                if (iRet != 0)
                {
                    // Link error: the button weight is restored, polling resumes and no message is
                    // shown.
                    button.FontWeight = System.Windows.FontWeights.Normal;

                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    System.Windows.Input.Mouse.OverrideCursor = null;

                    return;
                }

                // マスタ異常出力中
                if (isErrorMaster == true)
                {
                    // Master error output: polling resumes, then warning DM4003_03_00140 is shown.
                    button.FontWeight = System.Windows.FontWeights.Normal;

                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00140, "Control Motion Integrator", System.Windows.MessageBoxImage.Warning);

                    return;
                }

                // 軸異常出力中
                if (isErrorAxis == true)
                {
                    // Axis error output: polling resumes, then warning DM4003_03_00150 is shown.
                    button.FontWeight = System.Windows.FontWeights.Normal;

                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00150, "Control Motion Integrator", System.Windows.MessageBoxImage.Warning);

                    return;
                }

                // 軸グループエラー
                if (isErrorGroup == true)
                {
                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    // Group error: polling resumes without a message and no JOG request is sent.
                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    return;
                }

                // JOG＋－ON制御
                switch (button.Name)
                {
                    // Only these two names send a request. Any other name leaves iRet at the
                    // pre-check's 0, so the success path runs with nothing sent.
                    case "JOGPlusButton":
                        iRet = MewtocolManager.MewRequestToolOperation(axisMonitor.No, MewtocolManager.ToolOperationRequest.JogPlusOn, groupSlaveStatus);
                        break;
                    case "JOGMinusButton":
                        iRet = MewtocolManager.MewRequestToolOperation(axisMonitor.No, MewtocolManager.ToolOperationRequest.JogMinusOn, groupSlaveStatus);
                        break;
                    default:
                        break;
                }

                // A failed JOG on request restores the button weight and resumes polling.
                if (iRet != 0)
                {
                    button.FontWeight = System.Windows.FontWeights.Normal;

                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    // キー操作維持
                    System.Windows.Input.Mouse.OverrideCursor = null;

                    return;
                }

                // On success the button stays SemiBold until the release handler sets it back.
                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                if (relationViewModel.Worker != null)
                {
                    relationViewModel.Worker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// JOG＋－ボタン押上
        /// </summary>
        public void OnUpJOGPlusMinusButton(object sender, System.Windows.RoutedEventArgs e)
        {
            // Called from the view on a JOG button release; does nothing without a selected row.
            if (ToolOperationTeachingViewModel.activeItem == null) { return; }

            int iRet = 0;

            AxisMonitor axisMonitor = ToolOperationTeachingViewModel.activeItem;

            // 同期軸子軸
            if (axisMonitor.IsSynchronization == true && axisMonitor.IsSynchronizationSlave == true)
            {
                // A synchronized slave axis is ignored here, matching the press handler.
                return;
            }

            // インチングモードか
            if (axisMonitor.IsInching == false)
            {
                // JOG mode release: the button weight returns to Normal before anything is sent.
                System.Windows.Controls.Button button = ((System.Windows.Controls.Button)e.Source);

                button.FontWeight = System.Windows.FontWeights.Normal;

                // Polling is paused before the JOG off request.
                if (relationViewModel.Worker != null)
                {
                    relationViewModel.Worker.CancelAsync();
                }

                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                // JOG＋－OFF制御
                switch (button.Name)
                {
                    case "JOGPlusButton":
                        // Off requests use the overload without group slave status and run no
                        // pre-check, so a stop is attempted whatever error flags the controller
                        // would report.
                        iRet = MewtocolManager.MewRequestToolOperation(axisMonitor.No, MewtocolManager.ToolOperationRequest.JogPlusOff);
                        break;
                    case "JOGMinusButton":
                        iRet = MewtocolManager.MewRequestToolOperation(axisMonitor.No, MewtocolManager.ToolOperationRequest.JogMinusOff);
                        break;
                    default:
                        break;
                }

                // A failed off request resumes polling and resets the cursor without a message.
                if (iRet != 0)
                {
                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    System.Windows.Input.Mouse.OverrideCursor = null;

                    return;
                }

                // Success path: polling restarts once the worker is idle.
                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                if (relationViewModel.Worker != null)
                {
                    relationViewModel.Worker.RunWorkerAsync();
                }
            }
            // インチングモード
            else
            {
                // In inching mode the whole step happens on release, and only when IsLeave is
                // false; a press does nothing in this mode.
                if (IsLeave == false)
                {
                    System.Windows.Controls.Button button = ((System.Windows.Controls.Button)e.Source);

                    // SemiBold marks the inching step in progress; failure paths set it back to
                    // Normal.
                    button.FontWeight = System.Windows.FontWeights.SemiBold;

                    // Polling is paused before the pre-check and the inching requests.
                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.CancelAsync();
                    }

                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    // 共通事前チェック
                    bool isErrorMaster = false;
                    bool isErrorAxis = false;
                    bool isErrorGroup = false;

                    ushort groupSlaveStatus = 0;
                    // Same pre-check as the JOG press; its group slave status is passed to both
                    // inching requests.
                    iRet = MewtocolManager.MewToolOperationPreCheck(axisMonitor.No
                                                                    , ref groupSlaveStatus
                                                                    , ref isErrorMaster
                                                                    , ref isErrorAxis
                                                                    , ref isErrorGroup
                                                                    );

                    // 上位リンクエラー
                    if (iRet != 0)
                    {
                        // A link error on the pre-check restores the button weight and resumes
                        // polling quietly.
                        button.FontWeight = System.Windows.FontWeights.Normal;

                        // キー操作維持
                        while (relationViewModel.IsWorkerBusy)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (relationViewModel.Worker == null)
                        {
                            // 終了
                            return;
                        }

                        if (relationViewModel.Worker != null)
                        {
                            relationViewModel.Worker.RunWorkerAsync();
                        }

                        System.Windows.Input.Mouse.OverrideCursor = null;

                        return;
                    }

                    // Master error output: shows warning DM4003_03_00140 after polling resumes.
                    if (isErrorMaster == true)
                    {
                        button.FontWeight = System.Windows.FontWeights.Normal;

                        // キー操作維持
                        System.Windows.Input.Mouse.OverrideCursor = null;

                        while (relationViewModel.IsWorkerBusy)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (relationViewModel.Worker == null)
                        {
                            // 終了
                            return;
                        }

                        if (relationViewModel.Worker != null)
                        {
                            relationViewModel.Worker.RunWorkerAsync();
                        }

                        m_ViewModel.ShowMessageBox(Resources.DM4003_03_00140, "Control Motion Integrator", System.Windows.MessageBoxImage.Warning);

                        return;
                    }

                    // 軸異常出力中
                    if (isErrorAxis == true)
                    {
                        // Axis error output: shows warning DM4003_03_00150 after polling resumes.
                        button.FontWeight = System.Windows.FontWeights.Normal;

                        // キー操作維持
                        System.Windows.Input.Mouse.OverrideCursor = null;

                        while (relationViewModel.IsWorkerBusy)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (relationViewModel.Worker == null)
                        {
                            // 終了
                            return;
                        }

                        if (relationViewModel.Worker != null)
                        {
                            relationViewModel.Worker.RunWorkerAsync();
                        }

                        m_ViewModel.ShowMessageBox(Resources.DM4003_03_00150, "Control Motion Integrator", System.Windows.MessageBoxImage.Warning);

                        return;
                    }

                    // Group error: polling resumes without a message and no inching request is
                    // sent.
                    if (isErrorGroup == true)
                    {
                        // キー操作維持
                        System.Windows.Input.Mouse.OverrideCursor = null;

                        while (relationViewModel.IsWorkerBusy)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (relationViewModel.Worker == null)
                        {
                            // 終了
                            return;
                        }

                        if (relationViewModel.Worker != null)
                        {
                            relationViewModel.Worker.RunWorkerAsync();
                        }

                        return;
                    }

                    // Sends InchingPlusOn or InchingMinusOn by button name; any other name leaves
                    // iRet at 0 and sends nothing.
                    switch (button.Name)
                    {
                        case "JOGPlusButton":
                            iRet = MewtocolManager.MewRequestToolOperation(axisMonitor.No, MewtocolManager.ToolOperationRequest.InchingPlusOn, groupSlaveStatus);
                            break;
                        case "JOGMinusButton":
                            iRet = MewtocolManager.MewRequestToolOperation(axisMonitor.No, MewtocolManager.ToolOperationRequest.InchingMinusOn, groupSlaveStatus);
                            break;
                        default:
                            break;
                    }

                    // Both 0 and -9 go on to the off request, so one successful release sends an
                    // on request followed at once by the matching off request. Any other result
                    // stops here.
                    if (iRet != 0 && iRet != -9)
                    {
                        button.FontWeight = System.Windows.FontWeights.Normal;

                        while (relationViewModel.IsWorkerBusy)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (relationViewModel.Worker == null)
                        {
                            // 終了
                            return;
                        }

                        if (relationViewModel.Worker != null)
                        {
                            relationViewModel.Worker.RunWorkerAsync();
                        }

                        // キー操作維持
                        System.Windows.Input.Mouse.OverrideCursor = null;

                        return;
                    }
                    else
                    {
                        // The off request mirrors the on request's direction and passes the same
                        // group slave status.
                        switch (button.Name)
                        {
                            case "JOGPlusButton":
                                iRet = MewtocolManager.MewRequestToolOperation(axisMonitor.No, MewtocolManager.ToolOperationRequest.InchingPlusOff, groupSlaveStatus);
                                break;
                            case "JOGMinusButton":
                                iRet = MewtocolManager.MewRequestToolOperation(axisMonitor.No, MewtocolManager.ToolOperationRequest.InchingMinusOff, groupSlaveStatus);
                                break;
                            default:
                                break;
                        }

                        // A failed off request restores the button weight and resumes polling
                        // without marking the axis as started.
                        if (iRet != 0)
                        {
                            button.FontWeight = System.Windows.FontWeights.Normal;

                            while (relationViewModel.IsWorkerBusy)
                            {
                                System.Windows.Forms.Application.DoEvents();
                            }

                            if (relationViewModel.Worker == null)
                            {
                                // 終了
                                return;
                            }

                            if (relationViewModel.Worker != null)
                            {
                                relationViewModel.Worker.RunWorkerAsync();
                            }

                            // キー操作維持
                            System.Windows.Input.Mouse.OverrideCursor = null;

                            return;
                        }

                    }

                    // Success path: polling restarts once the worker is idle.
                    while (relationViewModel.IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (relationViewModel.Worker == null)
                    {
                        // 終了
                        return;
                    }

                    if (relationViewModel.Worker != null)
                    {
                        relationViewModel.Worker.RunWorkerAsync();
                    }

                    // Marks the axis as started, which lets ExecuteInchingStop send its
                    // deceleration stop request.
                    axisMonitor.IsStart = true;
                }
            }
        }

        /// <summary>
        /// 教示コマンドを公開(標準、高機能)
        /// </summary>
        public ListenerCommand<string> TeachingCommand
        {
            get
            {
                if (_teachingCommand == null)
                {
                    // Built on first access with ExecuteTeaching as the action and
                    // CanTeachingCommand as the can-execute check.
                    _teachingCommand = new ListenerCommand<string>(ExecuteTeaching, CanTeachingCommand);
                }
                return _teachingCommand;
            }
        }

        /// <summary>
        /// 教示コマンド可否チェック
        /// </summary>
        public bool CanTeachingCommand()
        {
            // Returns true in every case; the selection check is inside ExecuteTeaching.
            return true;
        }

        /// <summary>
        /// 教示
        /// </summary>
        public void ExecuteTeaching(string parameter)
        {
            if (ToolOperationTeachingViewModel.activeItem != null)
            {
                // Opens the input dialog in TeachingTableNo mode for the selected axis.
                m_InputVM = new ToolOperationInputViewModel(ToolOperationTeachingViewModel.activeItem, ToolOperationInputViewModel.DataType.TeachingTableNo);
                // The dialog's OK-and-close event runs TeachToPositioningTable, which removes this
                // subscription itself.
                m_InputVM.OnOkAndClose += new EventHandler(TeachToPositioningTable);
                ShowWindow(ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
                m_InputVM = null;
            }
        }

        public ListenerCommand<string> ChangeSpeedMagnificationCommand
        {
            get
            {
                if (_changeSpeedMagnificationCommand == null)
                {
                    // Built on first access with ChangeSpeedMagnification as the action and
                    // CanChangeSpeedMagnificationCommand as the can-execute check.
                    _changeSpeedMagnificationCommand = new ListenerCommand<string>(ChangeSpeedMagnification, CanChangeSpeedMagnificationCommand);
                }
                return _changeSpeedMagnificationCommand;
            }
        }

        public bool CanChangeSpeedMagnificationCommand()
        {
            // Returns true in every case; the selection check is inside ChangeSpeedMagnification.
            return true;
        }

        public void ChangeSpeedMagnification(string parameter)
        {
            if (ToolOperationTeachingViewModel.activeItem != null)
            {
                // Same modal pattern as the other input commands, in SpeedMagnification mode.
                m_InputVM = new ToolOperationInputViewModel(ToolOperationTeachingViewModel.activeItem, ToolOperationInputViewModel.DataType.SpeedMagnification);
                ShowWindow(ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
                m_InputVM = null;
            }
        }

        /// <summary>
        /// ウィンドウクロージングイベント
        /// </summary>
        public void eventClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            // Window closing handler: polling is paused for an all-axis busy check before the
            // close is allowed.
            if (relationViewModel.Worker != null)
            {
                relationViewModel.Worker.CancelAsync();
            }

            while (relationViewModel.IsWorkerBusy)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            // A worker cleared during the wait lets the close go ahead without the check.
            if (relationViewModel.Worker == null)
            {
                // 終了
                return;
            }

            // 全軸を対象とする，共通事前ロジックを使用する
            // 処理中の軸があれば終了を取り消す
            bool isErrorMaster = false;
            bool isErrorAxis = false;
            bool isErrorGroup = false;
            bool isBusy = false;

            ushort groupSlaveStatus = 0;

            // Besides the error flags, this variant reports through isBusy whether any axis is
            // still processing. Only iRet and isBusy decide the outcome.
            int iRet = MewtocolManager.MewToolOperationPreCheckWithAllAxisBusyCheck(
                                                         0  // 全軸対象のため引数は0で識別させる
                                                        , ref groupSlaveStatus
                                                        , ref isErrorMaster
                                                        , ref isErrorAxis
                                                        , ref isErrorGroup
                                                        , ref isBusy
                                                        );

            // A link error does not block closing: polling resumes and the window closes.
            if (iRet != 0)
            {
                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                if (relationViewModel.Worker != null)
                {
                    relationViewModel.Worker.RunWorkerAsync();
                }

                return;
            }

            // 処理中の場合
            if (isBusy == true)
            {
                // While an axis is busy, polling resumes first and a two-line warning
                // (DM4003_03_00040 and DM4003_03_00050) is shown.
                while (relationViewModel.IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (relationViewModel.Worker == null)
                {
                    // 終了
                    return;
                }

                if (relationViewModel.Worker != null)
                {
                    relationViewModel.Worker.RunWorkerAsync();
                }

                m_ViewModel.ShowMessageBox(
                    Resources.DM4003_03_00040 + "\n"
                    + Resources.DM4003_03_00050,
                    "Control Motion Integrator",
                    System.Windows.MessageBoxImage.Warning);

                // Setting Cancel keeps the window open.
                cancelEventArgs.Cancel = true;

                return;
            }

            // With no axis busy, polling resumes and the close continues.
            while (relationViewModel.IsWorkerBusy)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            if (relationViewModel.Worker == null)
            {
                // 終了
                return;
            }

            if (relationViewModel.Worker != null)
            {
                relationViewModel.Worker.RunWorkerAsync();
            }

        }

        /// <summary>
        /// 入力ウィンドウを閉じる
        /// </summary>
        public void CloseInputView()
        {
            // Closes an open input dialog from outside through ExecuteExitForOuter. It does
            // nothing when no dialog is open, and any exception from the close is discarded.
            try
            {
                if (m_InputVM != null)
                {
                    m_InputVM.ExecuteExitForOuter();
                }
            }
            catch(Exception)
            {

            }
        }
        #endregion

        #region デストラクタ
        // Disposeによるオブジェクトの解放過程でリスナー登録を解除
        protected override void Dispose(bool disposing)
        {
            // Detaches the forwarding handler before base disposal. relationViewModel must be set
            // by then, or this line throws NullReferenceException.
            this.relationViewModel.PropertyChanged -= relationViewModel_PropertyChanged;
            base.Dispose(disposing);
        }

        #endregion

        #region private メソッド
        /// <summary>
        /// Runs when the teaching dialog is confirmed. It stores the entered table number and
        /// writes the axis conversion value into that positioning row, both in the document and in
        /// the positioning grid.
        /// </summary>
        private void TeachToPositioningTable(object sender, EventArgs e)
        {
            // The sender must be the ToolOperationInputViewModel that raised OnOkAndClose.
            ToolOperationInputViewModel view = (ToolOperationInputViewModel)sender;
            // Removing the handler means a later OK on the same dialog instance does not teach a
            // second time.
            view.OnOkAndClose -= new EventHandler(TeachToPositioningTable);

            // The entered text is parsed as a 1-based table number; a non-integer string throws
            // FormatException, which this handler does not catch. For example, an entry of 3
            // selects list index 2 below.
            ActiveItem.TeachingTableNo = int.Parse(view.LocalInputString);

            Axis axis = null;

            // Linear search of the document's axis list for the axis whose No matches the selected
            // row.
            for (int i=0; i<App.Doc.AxisList.Count; i++)
            {
                Axis axisWork = App.Doc.AxisList[i];

                if (axisWork.No == ActiveItem.No)
                {
                    axis = axisWork;
                    break;
                }
            }

            // If no axis matches, nothing is written, although TeachingTableNo has already been
            // updated above.
            if (axis == null) return;

            // 教示先テーブルへ移動量を設定
            Positioning positioning = axis.Positioning.Positionings[ActiveItem.TeachingTableNo - 1];
            // The selected axis's conversion value becomes the move distance of the taught row.
            positioning.MovesAuxiliary.MoveDistance = ActiveItem.ConversionValue;

            // With a non-empty supplement group, the taught row is switched to absolute control on
            // each listed axis with No greater than 0 that is found in the document. Without one,
            // only this axis's row is switched.
            if (axis.SupplementGroup != null && axis.SupplementGroup.AxisList.Count > 0)
            {
                for (int j = 0; j < axis.SupplementGroup.AxisList.Count; j++)
                {
                    // 補助軸を対象とする
                    if (axis.SupplementGroup.AxisList[j].No > 0)
                    {
                        // Each listed axis number is looked up by No in the document's axis list;
                        // the first match is changed and the search stops.
                        for (int k = 0; k < App.Doc.AxisList.Count; k++)
                        {
                            Axis subAxis = App.Doc.AxisList[k];

                            if (subAxis.No == axis.SupplementGroup.AxisList[j].No)
                            {
                                // Uses the same 0-based row index, TeachingTableNo - 1, as the
                                // taught axis.
                                subAxis.Positioning.Positionings[ActiveItem.TeachingTableNo - 1].ControlMethod = Positioning.ControlSystem.Absolute;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                positioning.ControlMethod = Positioning.ControlSystem.Absolute;
            }

            // 位置決め設定のデータグリッドに反映
            PositioningBind positioningBind = App.Doc.PositioningSettingView.PositioningSettingViewModel.Positionings[ActiveItem.TeachingTableNo - 1];

            // Slots 0 to 3 of the grid row are checked in order, and the first whose No equals the
            // selected axis gets absolute control and the move distance. For example, if slot 1
            // holds axis 4 and axis 4 is selected, SetIntegerMoveDistance(1, value) runs; with no
            // match the grid row is left unchanged.
            if (positioningBind.MovesAuxiliarys[0].No == ActiveItem.No)
            {
                positioningBind.ControlMethod = Positioning.ControlSystem.Absolute;
                positioningBind.SetIntegerMoveDistance(0, ActiveItem.ConversionValue);
            }
            else if (positioningBind.MovesAuxiliarys[1].No == ActiveItem.No)
            {
                positioningBind.ControlMethod = Positioning.ControlSystem.Absolute;
                positioningBind.SetIntegerMoveDistance(1, ActiveItem.ConversionValue);
            }
            else if (positioningBind.MovesAuxiliarys[2].No == ActiveItem.No)
            {
                positioningBind.ControlMethod = Positioning.ControlSystem.Absolute;
                positioningBind.SetIntegerMoveDistance(2, ActiveItem.ConversionValue);
            }
            else if (positioningBind.MovesAuxiliarys[3].No == ActiveItem.No)
            {
                positioningBind.ControlMethod = Positioning.ControlSystem.Absolute;
                positioningBind.SetIntegerMoveDistance(3, ActiveItem.ConversionValue);
            }

            // Marks the document as edited.
            App.Doc.IsEdit = true;
            // Refreshes the visible cells of the positioning grid so it shows the values written
            // above.
            App.Doc.PositioningSettingView.PositioningSettingView.xamDataGrid.RefreshVisibleCells();
        }

        /// <summary>
        /// Passes on only AxisMonitors changes from the related window view model, re-raising them
        /// under the same name so this view's list bindings refresh.
        /// </summary>
        private void relationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "AxisMonitors")
                return;
            this.RaisePropertyChanged("AxisMonitors");
        }
        #endregion
    }
}
