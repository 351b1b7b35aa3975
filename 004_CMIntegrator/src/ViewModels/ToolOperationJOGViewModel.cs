/*
 * Drives the JOG tool-operation screen for the selected axis. Commands and button handlers turn
 * user actions into MewtocolManager requests: error clear, warning clear, synchronization toggle,
 * jog, and inching start and stop. Four commands open an input dialog for present value, JOG
 * target speed, inching move distance or speed magnification. Every request path first cancels the
 * Worker of the related ToolOperationWindowViewModel, pumps messages until IsWorkerBusy is false,
 * sends its request, then waits again and restarts the Worker, so the request runs while that
 * worker is idle. The selected axis, axis list, busy guard and message-box owner are static and
 * shared by all instances. RelationViewModel must hold a ToolOperationWindowViewModel, and
 * Initialize must run before any path that shows a message.
 */
using System;
using Livet.Commands;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;

using CMIntegrator.Properties;
using CMIntegrator.Models;
using CMIntegrator.Common;

using Application = System.Windows.Forms.Application;
using Button = System.Windows.Controls.Button;
using Cursors = System.Windows.Input.Cursors;


namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// The axis every command acts on is the static activeItem, which each request handler copies
    /// or reads at entry. The instance holds only its relation view model, the dialog view model
    /// currently open and the cached command objects.
    /// </summary>
    public class ToolOperationJOGViewModel : AxisViewModelBase
    {
        #region Static & Field members

        /// <summary>
        /// Instance whose ShowMessageBox every warning path calls. Only Initialize sets it, so it
        /// refers to the most recently initialized instance and is null until Initialize runs.
        /// </summary>
        private static ToolOperationJOGViewModel m_ViewModel;

        /// <summary>
        /// Axis that all commands act on, exposed as ActiveItem. It is static, so selecting an axis
        /// through one instance changes the target for every instance. Each command and button
        /// handler returns at once while it is null.
        /// </summary>
        private static AxisMonitor activeItem;

        /// <summary>
        /// Re-entrancy guard for ErrorClear, WarningClear, ChangeSynchronization and
        /// ExecuteInchingStop. It is set before the worker is paused and cleared on the paths that
        /// restart it, so a second click delivered during Application.DoEvents is ignored. The JOG
        /// button handlers and the dialog commands do not read it.
        /// </summary>
        private static bool m_IsProcessing = false;

        // 軸リストのデータ
        private static AxisMonitorList m_axislist = new AxisMonitorList();

        // ツール動作<<入力>>ビューモデルのインスタンス
        private ToolOperationInputViewModel m_InputVM;

        /// <summary>
        /// Owning window view model. Each request path casts it to ToolOperationWindowViewModel to
        /// reach Worker and IsWorkerBusy, so it must hold that type before any command, button
        /// handler or eventClosing runs, or the cast fails.
        /// </summary>
        private ViewModelBase relationViewModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Hooks the list-change handler onto the shared static list first. When App.Doc exists, it
        /// then publishes that list and this instance there so code holding the document can reach
        /// them. With no App.Doc, only the handler is registered.
        /// </summary>
        public ToolOperationJOGViewModel()
        {
            // 軸リストビュー変化イベントハンドラー登録
            AddListerHandler(m_axislist);
            if (App.Doc != null)
            {
                App.Doc.AxisMonitors = m_axislist;
                App.Doc.ToolOperationJOG = this;
            }
        }

        #endregion

        #region Routing Properties

        /// <summary>
        /// Attaches the owning window view model. Assigning the same instance again returns before
        /// anything happens. A new non-null instance gets this view model subscribed to its
        /// PropertyChanged, then AxisMonitors is raised so bindings re-read the list.
        /// </summary>
        public ViewModelBase RelationViewModel
        {
            get { return relationViewModel; }
            set
            {
                if (relationViewModel == value) return;

                relationViewModel = value;
                if (relationViewModel != null)
                {
                    // Removing before adding keeps exactly one subscription on this object, even
                    // if the same object is attached again after being replaced by another.
                    relationViewModel.PropertyChanged -= RelationViewModel_PropertyChanged;
                    relationViewModel.PropertyChanged += RelationViewModel_PropertyChanged;
                }
                RaisePropertyChanged("AxisMonitors");
            }
        }

        /// <summary>
        /// Exposes the shared static list. The setter swaps the list for all instances, raises no
        /// change notification and does not call AddListerHandler on the new list.
        /// </summary>
        public AxisMonitorList AxisMonitors
        {
            get
            {
                return m_axislist;
            }
            set
            {
                if (m_axislist == value)
                    return;
                m_axislist = value;
            }
        }
        /// <summary>
        /// Raises ActiveItem only when the axis reference actually changes. Because the backing
        /// field is static, the new axis also becomes the target for other instances, which get no
        /// notification of their own.
        /// </summary>
        public AxisMonitor ActiveItem
        {
            get
            {
                return activeItem;
            }
            set
            {
                if (activeItem == value)
                    return;
                activeItem = value;
                RaisePropertyChanged("ActiveItem");
            }
        }

        /// <summary>
        /// Read only by the inching branch of OnUpJOGPlusMinusButton. While it is true, releasing a
        /// JOG button sends no inching request at all. Nothing in this class sets it.
        /// </summary>
        public bool IsLeave { get; set; }

        #endregion

        #region Commands Methods

        #region ErrorClearCommand

        private ListenerCommand<string> errorClearCommand;

        /// <summary>
        /// エラークリアコマンドを取得します。
        /// </summary>
        public ListenerCommand<string> ErrorClearCommand
        {
            get
            {
                // Built on the first get and cached, so bindings always receive the same command
                // object. CanErrorClearCommand returns true unconditionally, so whether a click
                // does anything is decided only by the guards inside ErrorClear.
                if (errorClearCommand == null)
                {
                    errorClearCommand = new ListenerCommand<string>(ErrorClear, CanErrorClearCommand);
                }
                return errorClearCommand;
            }
        }

        /// <summary>
        /// クリアコマンドが実行可能な状態かどうかを取得します。
        /// </summary>
        /// <returns>
        /// コマンドが実行可能であればtrue、実行不可能であればfalse
        /// </returns>
        public Boolean CanErrorClearCommand()
        {
            // Always enabled; the busy and selection checks happen at execution time instead.
            return true;
        }

        /// <summary>
        /// 異常リセットを実行する。
        /// </summary>
        /// <param name="parameter"></param>
        public void ErrorClear(string parameter)
        {
            // Ignored while another guarded command is running or no axis is selected; the guard
            // is set before the first DoEvents so clicks arriving during the wait are dropped.
            if (m_IsProcessing || activeItem == null) return;
            m_IsProcessing = true;

            // Always true here because of the check above. The wait cursor stays on until the
            // worker is restarted at one of the exits.
            if (activeItem != null)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Asks the polling worker to stop, then waits until it reports idle, so the clear
                // request is not sent while the worker is running.
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    // Application.DoEvents processes pending window messages on this thread,
                    // keeping the UI responsive during the wait and letting re-entrant clicks
                    // reach the m_IsProcessing guard.
                    Application.DoEvents();
                }
                // A null Worker means there is nothing to pause or restart, so the method leaves
                // at once without sending the clear request.
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                // 異常リセットのみリクエスト
                if (MewtocolManager.MewErrorClearOnly(activeItem.No) != 0)
                {
                    // Reached when MewErrorClearOnly returns nonzero for the selected axis number.
                    // The worker is waited on and restarted, the cursor and guard are reset, and
                    // no message is shown.
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    Mouse.OverrideCursor = null;
                    m_IsProcessing = false;
                    return;
                }
                // Reached when the clear returned 0. The same wait-and-restart sequence runs as on
                // failure; the two exits differ only in the order the guard and cursor are reset.
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                
                // Clearing the guard here lets the next guarded command run.
                m_IsProcessing = false;
                Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #region WarningClearCommand


        private ListenerCommand<string> warningClearCommand;

        /// <summary>
        /// 警報コマンドを取得します。
        /// </summary>
        public ListenerCommand<string> WarningClearCommand
        {
            get
            {
                if (warningClearCommand == null)
                {
                    // Built once on first access and reused afterwards, like the other command
                    // properties here.
                    warningClearCommand = new ListenerCommand<string>(WarningClear, CanWarningClearCommand);
                }
                return warningClearCommand;
            }
        }

        /// <summary>
        /// クリアコマンドが実行可能な状態かどうかを取得します。
        /// </summary>
        /// <returns>
        /// コマンドが実行可能であればtrue、実行不可能であればfalse
        /// </returns>
        public Boolean CanWarningClearCommand()
        {
            // Always enabled; gating happens inside WarningClear.
            return true;
        }

        /// <summary>
        /// 警報リセットを実行する。
        /// </summary>
        /// <param name="parameter"></param>
        public void WarningClear(string parameter)
        {
            // Same gate as ErrorClear. The two share the static m_IsProcessing, so a warning clear
            // is refused while an error clear is still in progress, and the reverse.
            if (m_IsProcessing || activeItem == null) return;
            m_IsProcessing = true;

            if (activeItem != null)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // スレッドが動作中なら停止
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
                // Pump messages until the worker has stopped, so the warning clear runs while the
                // worker is idle.
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                // MewWarningClearOnly takes the selected axis number. Any nonzero result ends the
                // command without a message, leaving the user with the same state as on success
                // apart from the reset order.
                if (MewtocolManager.MewWarningClearOnly(activeItem.No) != 0)
                {
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    Mouse.OverrideCursor = null;
                    m_IsProcessing = false;
                    return;
                }
                // Reached when the warning clear returned 0; wait for the worker to be idle, then
                // restart it so polling resumes.
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                // Reset the shared guard and restore the normal cursor last.
                m_IsProcessing = false;
                Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #region ChangeSynchronizationCommand

        private ListenerCommand<string> changeSynchronizationCommand;

        /// <summary>
        /// 同期解除切替コマンドを取得します。
        /// </summary>
        public ListenerCommand<string> ChangeSynchronizationCommand
        {
            get
            {
                if (changeSynchronizationCommand == null)
                {
                    // Created lazily and cached for the binding.
                    changeSynchronizationCommand = new ListenerCommand<string>(ChangeSynchronization, CanChangeSynchronizationCommand);
                }
                return changeSynchronizationCommand;
            }
        }

        /// <summary>
        /// 同期解除切替コマンドが実行可能な状態かどうかを取得します。
        /// </summary>
        /// <returns>
        /// コマンドが実行可能であればtrue、実行不可能であればfalse
        /// </returns>
        public Boolean CanChangeSynchronizationCommand()
        {
            // Always enabled; all the real checks run inside ChangeSynchronization.
            return true;
        }

        /// <summary>
        /// 同期解除切替を実行する。
        /// </summary>
        /// <param name="parameter"></param>
        public void ChangeSynchronization(string parameter)
        {
            // Toggles synchronization for the selected axis after a chain of checks. Each failed
            // check waits for the worker, restarts it, clears the guard and returns; most of them
            // also show an exclamation message through m_ViewModel.
            if (m_IsProcessing || activeItem == null) return;
            m_IsProcessing = true;
            if (activeItem != null)
            {
                // Starts at -1 and is overwritten by each MewtocolManager call; only 0 is treated
                // as success throughout the method.
                Int32 resultData = -1;

                Mouse.OverrideCursor = Cursors.Wait;

                // スレッドが動作中なら停止
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                // Local copy of the selected axis, so a selection change delivered during a later
                // DoEvents wait does not switch the target partway through the checks.
                AxisMonitor axis = activeItem;

                // 事前チェック
                Boolean isNeutralError = false;
                Boolean isSynchronizationCoexisting = false;
                Boolean isWaitingStart = false;
                UInt16 requestData = 0;
                // MewToolOperationPreCheck fills requestData and the three flags through ref
                // parameters. requestData is later passed unchanged to MewRequestToolOperation. A
                // nonzero return ends the command without a message.
                resultData = MewtocolManager.MewToolOperationPreCheck(axis.No, ref requestData, ref isNeutralError, ref isSynchronizationCoexisting, ref isWaitingStart);
                if (resultData != 0)
                {
                    // On the check-failure paths the cursor is reset before waiting for the
                    // worker, whereas the success path resets it last.
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    m_IsProcessing = false;
                    return;
                }

                // 中立安全動作
                if (isNeutralError)
                {
                    // Neutral-error case: the toggle is refused and the user is told why.
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                    // The message box opens only after the worker has been restarted, so polling
                    // continues while the dialog is showing.
                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00190, "Control Motion Integrator", MessageBoxImage.Exclamation);
     
                    m_IsProcessing = false;
                    return;
                }
                // The synchronization flag from the pre-check blocks the toggle with its own
                // message.
                if (isSynchronizationCoexisting)            // 同期/解除判定
                {
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                    // As above, the message follows the worker restart, so the modal dialog does
                    // not hold polling up.
                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00060, "Control Motion Integrator", MessageBoxImage.Exclamation);
                    m_IsProcessing = false;
                    return;
                }
                // The status text is compared with resource CM0000_00_00280. Only when they differ
                // are the waiting-start and axis-error checks run; an axis whose status equals
                // that text skips both and goes straight to the master-axis checks.
                if (axis.SynchronizationStatus != Resources.CM0000_00_00280)
                {
                    if (isWaitingStart)
                    {
                        Mouse.OverrideCursor = null;
                        while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                        {
                            Application.DoEvents();
                        }
                        if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                            return;

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                            ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                        // Waiting-start refuses the toggle with a message on this path;
                        // ExecuteInchingStop handles the same flag silently.
                        m_ViewModel.ShowMessageBox(Resources.DM4003_03_00070, "Control Motion Integrator", MessageBoxImage.Exclamation);
                        m_IsProcessing = false;
                        return;
                    }
                    Boolean isError = false;
                    // MewIsErrorAxisOnly reports through isError whether this axis is in error. A
                    // nonzero return ends the command silently, while isError true shows a message
                    // instead.
                    resultData = MewtocolManager.MewIsErrorAxisOnly(axis.No, ref isError);
                    if (resultData != 0)
                    {
                        Mouse.OverrideCursor = null;
                        while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                        {
                            Application.DoEvents();
                        }
                        if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                            return;

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                            ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                        m_IsProcessing = false;
                        return;
                    }
                    if (isError)
                    {
                        Mouse.OverrideCursor = null;
                        while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                        {
                            Application.DoEvents();
                        }
                        if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                            return;

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                            ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                        m_ViewModel.ShowMessageBox(Resources.DM4003_03_00230, "Control Motion Integrator", MessageBoxImage.Exclamation);
                        m_IsProcessing = false;
                        return;
                    }
                }
                // A master axis number of 0 is rejected with a message before any request is sent.
                // Example: axis 3 with SynchronizationMasterAxisNo 0 stops here.
                if (axis.SynchronizationMasterAxisNo == 0)
                {
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00080, "Control Motion Integrator", MessageBoxImage.Exclamation);
                    m_IsProcessing = false;
                    return;
                }
                // An axis whose master is itself is also rejected, with two resource messages
                // joined by a newline. Example: No 3 with master 3 stops here, while No 3 with
                // master 1 goes on to the request.
                if (axis.SynchronizationMasterAxisNo == axis.No)
                {
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00090 + "\n" + Resources.DM4003_03_00100, "Control Motion Integrator", MessageBoxImage.Exclamation);
                    m_IsProcessing = false;
                    return;
                }

                // The request type follows the same status comparison as above. Equal to
                // CM0000_00_00280 sends ReleasedSynchronizationOn; any other text sends
                // ReleasedSynchronizationOff. Both pass the pre-check's requestData and false as
                // the last argument.
                if (axis.SynchronizationStatus == Resources.CM0000_00_00280)    // 現在の状態は「同期」
                {
                    resultData = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.ReleasedSynchronizationOn, requestData, false);
                }
                else                                                            // 現在の状態は「非同期」
                {
                    resultData = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.ReleasedSynchronizationOff, requestData, false);
                }
                // A failed request ends like a failed check, without a message.
                if (resultData != 0)
                {
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    m_IsProcessing = false;
                    return;
                }
                // Success: wait for the worker, restart polling, then clear the guard and cursor.
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                m_IsProcessing = false;
                Mouse.OverrideCursor = null;
            }
        }

        #endregion

        #region UpdatePresent

        private ListenerCommand<string> updatePresentCommand;

        /// <summary>
        /// 即値更新コマンドを取得します。
        /// </summary>
        public ListenerCommand<string> UpdatePresentCommand
        {
            get
            {
                if (updatePresentCommand == null)
                {
                    // Created once and reused for the binding.
                    updatePresentCommand = new ListenerCommand<string>(ExecuteUpdatePresent, CanUpdatePresentCommand);
                }
                return updatePresentCommand;
            }
        }
        /// <summary>
        /// 即値更新コマンドが実行可能な状態かどうかを取得します。
        /// </summary>
        /// <returns>
        /// コマンドが実行可能であればtrue、実行不可能であればfalse
        /// </returns>
        public Boolean CanUpdatePresentCommand()
        {
            // Always enabled; a missing selection is handled inside ExecuteUpdatePresent.
            return true;
        }
        /// <summary>
        /// 即値更新処理を実行する
        /// </summary>
        /// <param name="parameter"></param>
        public void ExecuteUpdatePresent(string parameter)
        {
            // Opens the input dialog for the selected axis's present value and does nothing with
            // no selection. Unlike the request commands, it neither pauses the worker nor checks
            // m_IsProcessing.
            if (activeItem != null)
            {
                m_InputVM = new ToolOperationInputViewModel(activeItem, ToolOperationInputViewModel.DataType.PresentValue);
                // ShowDialog blocks until the dialog closes, so m_InputVM is non-null only while
                // the dialog is open. CloseInputView relies on this.
                ShowWindow(ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
                // Cleared after the dialog closes so CloseInputView does not act on a finished
                // dialog.
                m_InputVM = null;
            }
        }

        #endregion

        #region Change

        private ListenerCommand<string> changeCommand;

        /// <summary>
        /// 変更コマンドを取得します。
        /// </summary>
        public ListenerCommand<string> ChangeCommand
        {
            get
            {
                if (changeCommand == null)
                {
                    changeCommand = new ListenerCommand<string>(ExecuteChange, CanChangeCommand);
                }
                return changeCommand;
            }
        }
        /// <summary>
        /// 変更コマンドが実行可能な状態かどうかを取得します。
        /// </summary>
        /// <returns>
        /// コマンドが実行可能であればtrue、実行不可能であればfalse
        /// </returns>
        public Boolean CanChangeCommand()
        {
            return true;
        }

        #region 以下はCommand動作の詳細を記述します。

        /// <summary>
        /// 各画面ボタン処理を実行する。
        /// </summary>
        /// <param name="parameter"></param>
        public void ExecuteChange(string parameter)
        {
            if (activeItem != null)
            {
                // Same dialog flow as ExecuteUpdatePresent, but the dialog edits the JOG target
                // speed.
                m_InputVM = new ToolOperationInputViewModel(activeItem, ToolOperationInputViewModel.DataType.JOGTargetSpeed);
                ShowWindow(ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
                m_InputVM = null;
            }
        }

        #endregion
        #endregion

        #region InchingChangeCommand


        private ListenerCommand<string> inchingChangeCommand;

        /// <summary>
        /// インチング移動量変更コマンドを取得します。
        /// </summary>
        public ListenerCommand<string> InchingChangeCommand
        {
            get
            {
                if (inchingChangeCommand == null)
                {
                    inchingChangeCommand = new ListenerCommand<string>(ExecuteInchingChange, CanInchingChangeCommand);
                }
                return inchingChangeCommand;
            }
        }
        /// <summary>
        /// インチング移動量変更コマンドが実行可能な状態かどうかを取得します。
        /// </summary>
        /// <returns>
        /// コマンドが実行可能であればtrue、実行不可能であればfalse
        /// </returns>
        public Boolean CanInchingChangeCommand()
        {
            return true;
        }

        #region 以下はCommand動作の詳細を記述します。

        /// <summary>
        /// 各画面ボタン処理を実行する。
        /// </summary>
        /// <param name="parameter"></param>
        public void ExecuteInchingChange(string parameter)
        {
            if (activeItem != null)
            {
                // Same dialog flow, editing the inching move distance of the selected axis.
                m_InputVM = new ToolOperationInputViewModel(activeItem, ToolOperationInputViewModel.DataType.InchingMoveDistance);
                ShowWindow(ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
                m_InputVM = null;
            }
        }

        #endregion
        #endregion

        #region ChangeSpeedMagnificationCommand


        private ListenerCommand<string> changeSpeedMagnificationCommand;

        /// <summary>
        /// 速度倍率変更コマンドを取得します。
        /// </summary>
        public ListenerCommand<string> ChangeSpeedMagnificationCommand
        {
            get
            {
                if (changeSpeedMagnificationCommand == null)
                {
                    changeSpeedMagnificationCommand = new ListenerCommand<string>(ChangeSpeedMagnification, CanChangeSpeedMagnificationCommand);
                }
                return changeSpeedMagnificationCommand;
            }
        }

        /// <summary>
        /// 速度倍率変更コマンドが実行可能な状態かどうかを取得します。
        /// </summary>
        /// <returns>
        /// コマンドが実行可能であればtrue、実行不可能であればfalse
        /// </returns>
        public Boolean CanChangeSpeedMagnificationCommand()
        {
            return true;
        }

        /// <summary>
        /// 速度倍率の変更を実行する。
        /// </summary>
        /// <param name="parameter"></param>
        public void ChangeSpeedMagnification(string parameter)
        {
            if (activeItem != null)
            {
                // Same dialog flow, editing the speed magnification of the selected axis.
                m_InputVM = new ToolOperationInputViewModel(activeItem, ToolOperationInputViewModel.DataType.SpeedMagnification);
                ShowWindow(ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");
                m_InputVM = null;
            }
        }

        #endregion


        #region InchingStopCommand


        private ListenerCommand<string> inchingStopCommand;

        /// <summary>
        /// インチング停止コマンドを取得します。
        /// </summary>
        public ListenerCommand<string> InchingStopCommand
        {
            get
            {
                if (inchingStopCommand == null)
                {
                    inchingStopCommand = new ListenerCommand<string>(ExecuteInchingStop, CanInchingStopCommand);
                }
                return inchingStopCommand;
            }
        }


        /// <summary>
        /// インチング停止コマンドが実行可能な状態かどうかを取得します。
        /// </summary>
        /// <returns>
        /// コマンドが実行可能であればtrue、実行不可能であればfalse
        /// </returns>
        public Boolean CanInchingStopCommand()
        {
            return true;
        }

        #region 以下はCommand動作の詳細を記述します。

        /// <summary>
        /// 各画面ボタン処理を実行する。
        /// </summary>
        /// <param name="parameter"></param>
        public void ExecuteInchingStop(string parameter)
        {
            // Guarded like the other request commands. The local axis copy taken below stays the
            // target for the rest of the method, even if the selection changes during a wait.
            if (m_IsProcessing || activeItem == null) return;
            m_IsProcessing = true;

            Int32 resultData = -1;
            AxisMonitor axis = activeItem;
            // Always true here, since a null activeItem already returned above.
            if (axis != null)
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // スレッドが動作中なら停止
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                // 事前チェック
                bool isNeutralError = false;
                bool isSynchronizationCoexisting = false;
                bool isWaitingStart = false;
                UInt16 requestData = 0;
                // Same pre-check as ChangeSynchronization. For inching stop, the neutral and
                // synchronization cases show resources DM4003_03_00140 and DM4003_03_00150, the
                // same pair the JOG buttons use.
                resultData = MewtocolManager.MewToolOperationPreCheck(axis.No, ref requestData, ref isNeutralError, ref isSynchronizationCoexisting, ref isWaitingStart);
                if (resultData != 0)
                {
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    m_IsProcessing = false;
                    return;
                }

                // 中立安全動作
                if (isNeutralError)
                {
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                    // The message is shown after the worker restart, so polling runs while the
                    // dialog is open.
                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00140, "Control Motion Integrator", MessageBoxImage.Exclamation);

                    m_IsProcessing = false;
                    return;
                }
                if (isSynchronizationCoexisting)            // 同期/解除判定
                {
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00150, "Control Motion Integrator", MessageBoxImage.Exclamation);
                    m_IsProcessing = false;
                    return;
                }
                // Waiting-start ends the command silently, with no message and no stop request
                // sent.
                if (isWaitingStart)
                {
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                    m_IsProcessing = false;
                    return;
                }

                // 補間モード同軸停止なら、主軸に対してリクエストを出す
                // 補間モードでなければ、自軸にリクエストを出す
                Int32 axisNo = 0;
                // Interpolated axes are stopped through their group master. Example: axis 2 with
                // InterpolationGroupNo 1 and InterpolationMasterAxisNo 1 sends the request to axis
                // 1. Axis 2 with group 0 sends it to axis 2.
                if (axis.InterpolationGroupNo == 0)
                {
                    axisNo = axis.No;
                }
                else
                {
                    axisNo = axis.InterpolationMasterAxisNo;
                }

                // The deceleration stop is sent only while IsStart is true; OnUpJOGPlusMinusButton
                // sets IsStart after a successful inching move. Otherwise the else branch only
                // restarts the worker, which was already waited on above.
                if (axis.IsStart)
                {
                    // インロング減速停止要求なら、打ち切るので注意
                    resultData = MewtocolManager.MewRequestToolOperation(axisNo, MewtocolManager.ToolOperationRequest.DecelerationStopforInching, requestData, false);
                    // Any failure other than -9 ends the command. A -9 result is handled like
                    // success and still marks the axis as stop-requesting.
                    if (resultData != 0)
                    {
                        if (resultData != -9)        // 他軸ビジー要求なら無視して処理する
                        {
                            Mouse.OverrideCursor = null;
                            while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                            {
                                Application.DoEvents();
                            }
                            if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                                return;

                            if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                                ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                            m_IsProcessing = false;
                            return;
                        }
                        axis.IsDecelerationStopRequesting = true;
                    }
                    else
                    {
                        axis.IsDecelerationStopRequesting = true;
                    }
                    // Wait again before restarting, in case the worker became busy while the
                    // request was being sent.
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;
                   
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    // IsDecelerationStopRequesting is set once more after the restart; it is true
                    // on every path that gets past the stop request.
                    axis.IsDecelerationStopRequesting = true;
                    m_IsProcessing = false;
                    Mouse.OverrideCursor = null;
                }
                else
                {
                    // No request was sent on this branch, so only the worker restart and the guard
                    // and cursor resets remain.
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    m_IsProcessing = false;
                    Mouse.OverrideCursor = null;
                }
            }
        }

        #endregion
        #endregion

        #region JOGPlusMinusButton

        /// <summary>
        /// 画面－JOG＋，－ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnDownJOGPlusMinusButton(object sender, RoutedEventArgs e)
        {
            // Press handler that starts continuous jog while the button is held. When IsInching is
            // true it does nothing, because inching is sent on release instead. It does not use
            // the m_IsProcessing guard.
            Int32 resultData = 0;

            if (activeItem == null) return;
            AxisMonitor axis = activeItem;
            // A synchronized slave axis cannot be jogged; both flags must be true for this early
            // return.
            if (axis.IsSynchronization && axis.IsSynchronizationSlave) return;
            if (!axis.IsInching)
            {           
                // e.Source must be a Button, since its Name selects the direction. SemiBold marks
                // it as pressed and is reset to Normal on most failure paths below.
                Button targetButton = ((Button)e.Source);
                targetButton.FontWeight = FontWeights.SemiBold;

                // スレッドが動作中なら停止
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                // 事前チェック
                bool isNeutralError = false;
                bool isSynchronizationCoexisting = false;
                bool isWaitingStart = false;
                UInt16 requestData = 0;
                // Same pre-check as the commands, run on every press before any jog request.
                resultData = MewtocolManager.MewToolOperationPreCheck(axis.No, ref requestData, ref isNeutralError, ref isSynchronizationCoexisting, ref isWaitingStart);
                if (resultData != 0)
                {
                    targetButton.FontWeight = FontWeights.Normal;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    Mouse.OverrideCursor = null;
                    return;
                }

                // 中立安全動作
                if (isNeutralError)
                {
                    targetButton.FontWeight = FontWeights.Normal;
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                    // Neutral error: the button is already back to Normal and the message appears
                    // after the worker restarts.
                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00140, "Control Motion Integrator", MessageBoxImage.Exclamation);

                    return;
                }
                if (isSynchronizationCoexisting)            // 同期/解除判定
                {
                    targetButton.FontWeight = FontWeights.Normal;
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00150, "Control Motion Integrator", MessageBoxImage.Exclamation);

                    return;
                }
                // Waiting-start returns silently and, unlike the other checks, leaves the button
                // SemiBold.
                if (isWaitingStart)
                {
                    Mouse.OverrideCursor = null;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                    return;
                }

                // Only the names JOGPlusButton and JOGMinusButton send a request. Any other name
                // leaves resultData at 0 from the pre-check, so the method goes on as if the
                // request had succeeded.
                switch (targetButton.Name)
                {
                    case "JOGPlusButton":
                        resultData = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.JogPlusOn, requestData, false);
                        break;
                    case "JOGMinusButton":
                        resultData = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.JogMinusOn, requestData, false);
                        break;
                    default:
                        break;
                }
                // A failed jog request resets the button weight, restarts polling and clears any
                // override cursor.
                if (resultData != 0)
                {
                    targetButton.FontWeight = FontWeights.Normal;
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    Mouse.OverrideCursor = null;
                    return;
                }
                // Success: the button stays SemiBold until release, and the worker is restarted so
                // polling runs during the jog.
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// 画面－JOG＋，－ボタン押上時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnUpJOGPlusMinusButton(object sender, RoutedEventArgs e)
        {
            // Release handler. In JOG mode it sends the Off request matching the button. In
            // inching mode it sends one complete inching move, On then Off, unless IsLeave is
            // true.
            Int32 resultData = 0;

            if (activeItem == null) return;
            AxisMonitor axis = activeItem;
            if (axis.IsSynchronization && axis.IsSynchronizationSlave) return;
            if (!axis.IsInching)
            {
                Button targetButton = ((Button)e.Source);
                // The press is over, so the weight is reset before any request is made.
                targetButton.FontWeight = FontWeights.Normal;
                                
                // スレッドが動作中なら停止
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                switch (targetButton.Name)
                {
                    case "JOGPlusButton":
                        // The Off requests use the shorter overload without requestData, and no
                        // pre-check runs on release.
                        resultData = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.JogPlusOff);
                        break;
                    case "JOGMinusButton":
                        resultData = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.JogMinusOff);
                        break;
                    default:
                        break;
                }
                // Success and failure differ only in that failure also clears the override cursor.
                if (resultData != 0)
                {
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    Mouse.OverrideCursor = null;
                    return;
                }
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
            }
            else
            {
                // インチングは画面から退去したかどうかで処理が変わるので注意
                if (!IsLeave)
                {
                    // Inching branch: the button is marked as pressed while the inching requests
                    // are sent.
                    Button targetButton = ((Button)e.Source);
                    targetButton.FontWeight = FontWeights.SemiBold;

                    // スレッドが動作中なら停止
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    // 事前チェック
                    bool isNeutralError = false;
                    bool isSynchronizationCoexisting = false;
                    bool isWaitingStart = false;
                    UInt16 requestData = 0;
                    // The pre-check runs again here because inching sends its requests on release
                    // rather than on press.
                    resultData = MewtocolManager.MewToolOperationPreCheck(axis.No, ref requestData, ref isNeutralError, ref isSynchronizationCoexisting, ref isWaitingStart);
                    if (resultData != 0)
                    {
                        targetButton.FontWeight = FontWeights.Normal;
                        while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                        {
                            Application.DoEvents();
                        }
                        if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                            return;

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                            ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                        Mouse.OverrideCursor = null;
                        return;
                    }

                    // 中立安全動作
                    if (isNeutralError)
                    {
                        targetButton.FontWeight = FontWeights.Normal;
                        Mouse.OverrideCursor = null;
                        while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                        {
                            Application.DoEvents();
                        }
                        if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                            return;

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                            ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                        // Neutral error blocks the inching move, with the same message used by the
                        // press handler.
                        m_ViewModel.ShowMessageBox(Resources.DM4003_03_00140, "Control Motion Integrator", MessageBoxImage.Exclamation);
                        
                        return;
                    }
                    if (isSynchronizationCoexisting)            // 同期/解除判定
                    {
                        targetButton.FontWeight = FontWeights.Normal;
                        Mouse.OverrideCursor = null;
                        while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                        {
                            Application.DoEvents();
                        }
                        if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                            return;

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                            ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                        m_ViewModel.ShowMessageBox(Resources.DM4003_03_00150, "Control Motion Integrator", MessageBoxImage.Exclamation);

                        return;
                    }
                    if (isWaitingStart)
                    {
                        Mouse.OverrideCursor = null;
                        while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                        {
                            Application.DoEvents();
                        }
                        if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                            return;

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                            ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                        return;
                    }
             
                    // Sends inching On for the button's direction. A -9 result is let through; any
                    // other nonzero result resets the button and ends.
                    switch (targetButton.Name)
                    {
                        case "JOGPlusButton":
                            resultData = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.InchingPlusOn, requestData, false);
                            break;
                        case "JOGMinusButton":
                            resultData = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.InchingMinusOn, requestData, false);
                            break;
                        default:
                            break;
                    }
                    if (resultData != 0)
                    {
                        if (resultData != -9)         // 他軸ビジー要求の場合は無視して処理を行う
                        {
                            targetButton.FontWeight = FontWeights.Normal;
                            while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                            {
                                Application.DoEvents();
                            }
                            if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                                return;

                            if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                                ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                            Mouse.OverrideCursor = null;
                            return;
                        }
                    }
                    // The matching Off is sent right after On in the same handler, so one release
                    // sends the On/Off pair back to back. It is sent even when On returned -9.
                    switch (targetButton.Name)
                    {
                        case "JOGPlusButton":
                            resultData = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.InchingPlusOff, requestData, false);
                            break;
                        case "JOGMinusButton":
                            resultData = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.InchingMinusOff, requestData, false);
                            break;
                        default:
                            break;
                    }
                    // A failed Off resets the button and ends without setting IsStart.
                    if (resultData != 0)
                    {
                        targetButton.FontWeight = FontWeights.Normal;
                        while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                        {
                            Application.DoEvents();
                        }
                        if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                            return;

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                            ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                        Mouse.OverrideCursor = null;
                        return;
                    }
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                        return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                    // IsStart is set only after the Off request returned 0; ExecuteInchingStop
                    // sends its deceleration stop only when IsStart is true. The button stays
                    // SemiBold on this path.
                    axis.IsStart = true;
                }
            }
        }

        #endregion

        #region eventClosing


        // 終了イベントは、もし優先コマンド進行中であればメッセージを表示して終了を中断する。

        public void eventClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            // スレッドが動作中なら停止
            if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
            // Closing handler that pauses the worker and checks all axes. It cancels the close
            // only when a priority operation is active; every other outcome lets the window close.
            // The worker is restarted on every path that finds a Worker.
            while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
            {
                Application.DoEvents();
            }
            // With no Worker, the close proceeds without any check.
            if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                return;

            // 軸全体状態取得
            Boolean isError = false, isWarning = false, isControlBusy = false;
            Boolean isPriorityActive = false;
            UInt16 requestData = 0;
            // Axis number 0 is passed to the all-axis pre-check, and only isPriorityActive is used
            // from its results. A nonzero return lets the close proceed without a message.
            Int32 resultData = MewtocolManager.MewToolOperationPreCheckWithAllAxisBusyCheck(0, ref requestData, ref isError, ref isWarning, ref isControlBusy, ref isPriorityActive);
            if (resultData != 0)
            {
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();

                return;
            }
            if (isPriorityActive)
            {
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                    return;

                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                // The message is shown before Cancel is set, after the worker has already been
                // restarted.
                m_ViewModel.ShowMessageBox(Resources.DM4003_03_00040 + "\n" + Resources.DM4003_03_00050, "Control Motion Integrator", MessageBoxImage.Exclamation);
                // Setting Cancel keeps the window open while the priority operation is active.
                cancelEventArgs.Cancel = true;
                return;
            }
            while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
            {
                Application.DoEvents();
            }
            if (((ToolOperationWindowViewModel)relationViewModel).Worker == null)
                return;

            // No blocking condition was found, so the close goes ahead after the worker is
            // restarted.
            if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
        }

        #endregion

        #region CloseInputView

        /// <summary>
        /// サブビューの削除を行う。
        /// </summary>
        public void CloseInputView()
        {
            // Closes, from outside, an input dialog that is still open; m_InputVM is non-null only
            // during one of the four ShowDialog calls. Any exception thrown while closing is
            // discarded.
            try
            {
                if (m_InputVM != null)
                    m_InputVM.ExecuteExitForOuter();
            }
            catch (Exception) { }
        }

        #endregion

        #endregion

        #region Class Methods

        /// <summary>
        /// Detaches from relationViewModel so its PropertyChanged no longer holds a reference to
        /// this instance; relationViewModel must be set by the time Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            relationViewModel.PropertyChanged -= RelationViewModel_PropertyChanged;
            base.Dispose(disposing);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Forwards only the AxisMonitors change from the related view model, so bindings on this
        /// view model re-read the shared list; other property names are ignored.
        /// </summary>
        private void RelationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "AxisMonitors")
                return;
            RaisePropertyChanged("AxisMonitors");
        }

        #endregion

        #region Initialize


        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize()
        {
            // Makes this instance the owner of message boxes for all instances, since m_ViewModel
            // is static.
            m_ViewModel = this;

            // Resets the shared guard so guarded commands start out accepted.
            m_IsProcessing = false;
        }

        #endregion
    }
}
