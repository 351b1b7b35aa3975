/*
 * Runs the tool operation window: a static BackgroundWorker polls the controller and writes
 * monitor data into a shared AxisMonitor list, while five commands open modal sub-dialogs for
 * servo, origin return, positioning, JOG and teaching. Initialize starts the worker. Its DoWork
 * loop runs checkOnline, handShakeToolOp and getMonitorData in that order, pausing 50 ms between
 * passes, until it is cancelled or a step fails. On failure, errorClose closes the link, any open
 * sub-dialog and this window. The worker, axis list and completion event are static, so all
 * instances share them. Each Execute method rebuilds the list and points every axis's VM at the
 * dialog it opens; getMonitorData uses that VM to pick the clear request sent when a start
 * finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Properties;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// Operation画面のViewModelです。
    /// </summary>
    public class ToolOperationWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// データ取得スレッド管理オブジェクト
        /// </summary>
        static BackgroundWorker m_worker = new BackgroundWorker() {
            WorkerSupportsCancellation = true
        };

        /// <summary>
        /// Set at the end of m_worker_DoWork whenever the polling loop exits, after a cancellation
        /// as well as after a failed step. Being static, it is shared by every instance of this
        /// view model, and as an AutoResetEvent each Set releases at most one waiter.
        /// </summary>
        static AutoResetEvent m_evComplete = new AutoResetEvent(false);

        /// <summary>
        /// AxisValueList
        /// </summary>
        static AxisMonitorList m_axislist = new AxisMonitorList();

        /// <summary>
        /// ダイヤログを開くViewModel
        /// </summary>
        private ViewModelBase openDlgViewModel;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public ToolOperationWindowViewModel()
        {
            // Comandの設定
            this.ServoCommand = new Livet.Commands.ViewModelCommand(this.ExecuteServo, this.CanExecuteServo);
            // Each command pairs an Execute method with a CanExecute method. Every CanExecute in
            // this class returns true, so the bound buttons stay enabled; the start condition is
            // checked inside each Execute method when it runs.
            this.OriginReturnCommand = new Livet.Commands.ViewModelCommand(this.ExecuteOriginReturn, this.CanExecuteOriginReturn);
            this.PositioningCommand = new Livet.Commands.ViewModelCommand(this.ExecutePositioning, this.CanExecutePositioning);
            this.JOGCommand = new Livet.Commands.ViewModelCommand(this.ExecuteJOG, this.CanExecuteJOG);
            this.TeachingCommand = new Livet.Commands.ViewModelCommand(this.ExecuteTeaching, this.CanExecuteTeaching);
            // The exit command clears MainFrameViewModel.IsRunToolOperation before closing. The
            // constructor sets that flag to true, so it is already true before Initialize starts
            // polling, and Dispose clears it again.
            this.ExitToolOperationCommand = new Livet.Commands.ViewModelCommand(this.ExecuteExitToolOperation, this.CanExecuteExitToolOperation);

            //v1.0.0.1 ToolOperation画面の状態フラグをtrueに
            MainFrameViewModel.IsRunToolOperation = true; 
        }

        /// <summary>
        /// 表示軸リストを取得、設定します。
        /// </summary>
        public List<Int32> VisibleAxes { get; set; }

        /// <summary>
        /// サーボコマンドを取得します。
        /// </summary>
        public ICommand ServoCommand { get; private set; }

        /// <summary>
        /// 原点復帰コマンドを取得します。
        /// </summary>
        public ICommand OriginReturnCommand { get; private set; }

        /// <summary>
        /// 位置決めコマンドを取得します。
        /// </summary>
        public ICommand PositioningCommand { get; private set; }

        /// <summary>
        /// JOGコマンドを取得します。
        /// </summary>
        public ICommand JOGCommand { get; private set; }

        /// <summary>
        /// 教示コマンドを取得します。
        /// </summary>
        public ICommand TeachingCommand { get; private set; }

        /// <summary>
        /// Operation終了コマンドを取得します。
        /// </summary>
        public ICommand ExitToolOperationCommand { get; private set; }

        /// <summary>
        /// AxisMonitor ModelList
        /// </summary>
        public AxisMonitorList AxisMonitors {
            // Returns the static list, so every instance, every sub-dialog given this list and the
            // worker thread all read and update the same AxisMonitor objects.
            get {
                return m_axislist;
            }
            set {
                // Reference comparison: assigning the list already held raises no notification,
                // while a different list replaces the static field for every instance at once.
                if (m_axislist == value) return;
                m_axislist = value;
                // Change notification lets bindings reload the list after a replacement through
                // this setter. The Execute methods assign m_axislist directly, so their
                // replacements raise no notification here.
                RaisePropertyChanged("AxisMonitors");
            }
        }

        /// <summary>
        /// データ取得スレッド管理オブジェクトを取得・設定を行います。
        /// </summary>
        public BackgroundWorker Worker
        {
            get
            {
                // Returns the static worker, which is null after Dispose or errorClose until the
                // next Initialize creates a new one.
                return m_worker;
            }
            set
            {
                // Same reference check as AxisMonitors; because the field is static, a replacement
                // also changes which worker m_worker_DoWork, errorClose and Dispose act on.
                if (m_worker == value)
                    return;
                m_worker = value;
                this.RaisePropertyChanged("Worker");
            }
        }

        /// <summary>
        /// データ取得スレッドが動作中かを取得します。
        /// </summary>
        public bool IsWorkerBusy
        {
            get
            {
                // Copied to a local first so the null test and IsBusy read the same object even if
                // errorClose or Dispose sets m_worker to null on another thread in between.
                BackgroundWorker worker = m_worker;
                return worker != null && worker.IsBusy;
            }
        }

        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        public override void Initialize()
        {
            // v1.6.0.3 BackgroundWorkerに関する処理を変更
            m_worker = new BackgroundWorker();
            // A fresh worker replaces the static one on every Initialize, so the DoWork handler
            // attached below is the only one on it.
            m_worker.WorkerSupportsCancellation = true;
            m_worker.WorkerSupportsCancellation = true;
            // DoWork runs m_worker_DoWork on a thread-pool thread, so the whole polling loop, and
            // errorClose when a step fails, run off the UI thread.
            m_worker.DoWork += new DoWorkEventHandler(m_worker_DoWork);
            // Pumps Windows Forms messages while the worker reports busy, keeping the UI
            // responsive. RunWorkerAsync is reached only on an idle worker, which it requires,
            // since it throws when the worker is already running.
            while (m_worker.IsBusy)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            m_worker.RunWorkerAsync(this);
            // While no sub-dialog is open, openDlgViewModel points at this instance, which
            // errorClose reads as having no sub-dialog to close.
            openDlgViewModel = this;
            // Registers this window with the application document; Dispose sets the reference back
            // to null.
            App.Doc.ToolOperationWindow = this;
        }

        /// <summary>
        /// ViewModelの破棄処理を行います。
        /// </summary>
        /// <param name="disposing">true表示dispose()の呼ばれたとき/false表示ファイナライザからの呼ばれたとき</param>
        protected override void Dispose(bool disposing)
        {
            // v1.6.0.3 BackgroundWorkerに関する処理を変更
            BackgroundWorker worker = m_worker;
            // Works on a local copy because errorClose, running on the worker thread, can null the
            // static field at any moment.
            if (worker != null)
            {
                worker.Dispose();
                worker.CancelAsync();
                // Pumps messages until DoWork sees CancellationPending at one of its checkpoints
                // and returns. That happens after the step or 50 ms pause in progress completes,
                // so the UI stays live while it waits.
                while (worker.IsBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            // Dropping the static reference makes IsWorkerBusy report false and leaves the next
            // Initialize to create a new worker.
            m_worker = null;

            // Closes the tool-operation side of the communication only after the wait above has
            // let the worker go idle.
            MewtocolManager.MewToolOperationClose_NoDoWork();
            base.Dispose(disposing);
            // v1.0.0.1 ToolOperation画面の状態フラグをfalseに
            MainFrameViewModel.IsRunToolOperation = false;
            // Cleared last, after the base dispose, undoing the registration made in Initialize.
            App.Doc.ToolOperationWindow = null;
        }

#region "各コマンド制御"

        /// <summary>
        /// サーボON/OFF制御ウインドウの呼び出し制御を行います。
        /// </summary>
        private void ExecuteServo()
        {
            // v1.6.0.3 起動条件不成立時の処理
            if (MewtocolManager.MewIsToolOperationStartOnly() != 0)
            {
                // A nonzero result from MewIsToolOperationStartOnly means the start condition is
                // not met. The user sees a warning made of two resource strings joined by a
                // newline, and the whole tool operation window closes, not just the requested
                // dialog.
                MessageBox.Show(
                    Resources.DM4003_03_00020 + "\n" + Resources.DM4003_03_00030,
                    "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning
                );
                ExitCommand.Execute();
                return;
            }

            // Any exception from rebuilding the axis list or showing the dialog is passed to
            // CommonFunc.ProcException instead of propagating to the command binding.
            try
            {
                // VisibleAxis取得
                if (MewtocolManager.MewComOnline())
                {
                    // The list is discarded so CreateAxisMonitor builds a new one through its ref
                    // parameter each time the dialog opens. This servo path passes true as the
                    // second argument, where the other four dialogs pass false.
                    m_axislist = null;

                    if (m_axislist == null || m_axislist.Count == 0)
                    {
                        bool result = AxisMonitor.CreateAxisMonitor(ref m_axislist, true, true);
                        // When the list cannot be built, the mouse override cursor is reset so a
                        // wait cursor does not remain, and no dialog is shown.
                        if (result == false)
                        {
                            System.Windows.Input.Mouse.OverrideCursor = null;
                            return;
                        }
                    }

                    // Publishes the new list to the application document so code outside this view
                    // model sees the same AxisMonitor objects the worker fills.
                    if (App.Doc != null)
                        App.Doc.AxisMonitors = m_axislist;


                    // Emptying VisibleAxes makes getMonitorData mark every axis InVisible and skip
                    // its per-axis reads until numbers are added again. A null VisibleAxes instead
                    // makes getMonitorData read nothing at all.
                    if (this.VisibleAxes != null)
                        this.VisibleAxes.Clear();

                    ToolOperationServoViewModel viewModel = new ToolOperationServoViewModel();
                    viewModel.RelationViewModel = this;
                    // AxisMonitors returns the static list just rebuilt, so the dialog and the
                    // worker thread share the same objects.
                    viewModel.AxisMonitors = this.AxisMonitors;
                    // Recorded before the modal call so errorClose, on the worker thread, can find
                    // and close this dialog if communication fails while it is open.
                    openDlgViewModel = viewModel;

                    // Every axis gets a back-reference to the dialog. getMonitorData tests its
                    // runtime type to choose which clear request to send once a start finishes; no
                    // clear request there matches the servo dialog type.
                    for (int i = 0; i < m_axislist.Count; i++)
                    {
                        m_axislist[i].VM = viewModel;
                    }

                    // ShowDialog blocks here until the dialog closes, while the worker keeps
                    // polling and updating the shared axes.
                    ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, viewModel, "ShowToolOperationServo");

                    // Restored after the dialog closes, so a later errorClose exits only this
                    // window.
                    openDlgViewModel = this;
                }
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }
        /// <summary>
        /// サーボON/OFF制御ウインドウのコマンドが実行できるかを判定を行います。
        /// </summary>
        /// <returns><c>true</c>, if execute servo was caned, <c>false</c> otherwise.</returns>
        private bool CanExecuteServo()
        {
            // Always true; the start-condition check is done inside ExecuteServo when the command
            // runs.
            return true;
        }

        /// <summary>
        /// 原点復帰制御ウインドウの呼び出しを行います。
        /// </summary>
        private void ExecuteOriginReturn()
        {
            // v1.6.0.3 起動条件不成立時の処理
            if (MewtocolManager.MewIsToolOperationStartOnly() != 0)
            {
                // Same start-condition check as ExecuteServo: on a nonzero result it warns and
                // closes the whole tool operation window.
                MessageBox.Show(
                    Resources.DM4003_03_00020 + "\n" + Resources.DM4003_03_00030,
                    "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning
                );
                ExitCommand.Execute();
                return;
            }

            try
            {
                // VisibleAxis取得
                if (MewtocolManager.MewComOnline())
                {
                    // Same rebuild-on-open sequence as ExecuteServo, so each open gets newly
                    // created AxisMonitor objects.
                    m_axislist = null;

                    if (m_axislist == null || m_axislist.Count == 0)
                    {
                        // Passes false as the second argument, as do the positioning, JOG and
                        // teaching paths; only the servo path passes true.
                        bool result = AxisMonitor.CreateAxisMonitor(ref m_axislist, false, true);
                        if (result == false)
                        {
                            System.Windows.Input.Mouse.OverrideCursor = null;
                            return;
                        }
                    }

                    if (App.Doc != null)
                        App.Doc.AxisMonitors = m_axislist;


                    // Cleared so the worker skips per-axis reads until the opened dialog's visible
                    // axes are put back into this list.
                    if (this.VisibleAxes != null)
                        this.VisibleAxes.Clear();

                    // Origin return dialog; axes whose VM is of this type get ClearOriginReturn
                    // once a start they are running has finished.
                    ToolOperationOriginReturnViewModel viewModel = new ToolOperationOriginReturnViewModel();
                    viewModel.RelationViewModel = this;
                    viewModel.AxisMonitors = this.AxisMonitors;
                    openDlgViewModel = viewModel;

                    // The back-reference stays on these AxisMonitor objects after the dialog
                    // closes, until the next Execute rebuilds the list.
                    for (int i = 0; i < m_axislist.Count; i++)
                    {
                        m_axislist[i].VM = viewModel;
                    }

                    // Modal; openDlgViewModel is reset only after this call returns.
                    ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, viewModel, "ShowToolOperationOriginReturn");

                    openDlgViewModel = this;
                }
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }

        /// <summary>
        /// 原点復帰制御ウインドウのコマンドが実行できるかを判定を行います。
        /// </summary>
        /// <returns><c>true</c>, if execute origin return was caned, <c>false</c> otherwise.</returns>
        private bool CanExecuteOriginReturn()
        {
            // Always true; the check runs inside ExecuteOriginReturn instead.
            return true;
        }

        /// <summary>
        /// 位置決め制御ウインドウの呼び出しを行います。
        /// </summary>
        private void ExecutePositioning()
        {
            // v1.6.0.3 起動条件不成立時の処理
            if (MewtocolManager.MewIsToolOperationStartOnly() != 0)
            {
                // Same start-condition warning as the other dialogs: the whole tool operation
                // window closes on a nonzero result.
                MessageBox.Show(
                    Resources.DM4003_03_00020 + "\n" + Resources.DM4003_03_00030,
                    "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning
                );
                ExitCommand.Execute();
                return;
            }


            try
            {
                // VisibleAxis取得
                if (MewtocolManager.MewComOnline())
                {
                    // Same rebuild as the origin return path, with false as the second argument to
                    // CreateAxisMonitor.
                    m_axislist = null;

                    if (m_axislist == null || m_axislist.Count == 0)
                    {
                        bool result = AxisMonitor.CreateAxisMonitor(ref m_axislist, false, true);
                        if (result == false)
                        {
                            System.Windows.Input.Mouse.OverrideCursor = null;
                            return;
                        }
                    }

                    if (App.Doc != null)
                        App.Doc.AxisMonitors = m_axislist;


                    if (this.VisibleAxes != null)
                        this.VisibleAxes.Clear();

                    // Positioning dialog; axes linked to it get ClearPositioningStart in
                    // getMonitorData when a start finishes.
                    ToolOperationPositioningViewModel viewModel = new ToolOperationPositioningViewModel();
                    viewModel.RelationViewModel = this;
                    viewModel.AxisMonitors = this.AxisMonitors;
                    // Lets errorClose close this dialog through CloseInputView and its ExitCommand
                    // if polling fails while it is shown.
                    openDlgViewModel = viewModel;

                    // Links every axis, visible or not, to this dialog.
                    for (int i = 0; i < m_axislist.Count; i++)
                    {
                        m_axislist[i].VM = viewModel;
                    }

                    ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, viewModel, "ShowToolOperationPositioning");

                    openDlgViewModel = this;
                }
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }

        /// <summary>
        /// 位置決め制御ウインドウのコマンドが実行できるかを判定を行います。
        /// </summary>
        /// <returns><c>true</c>, if execute Positioning was caned, <c>false</c> otherwise.</returns>
        private bool CanExecutePositioning()
        {
            // Always true; the check runs inside ExecutePositioning.
            return true;
        }

        /// <summary>
        /// JOG制御ウインドウの呼び出しを行います。
        /// </summary>
        private void ExecuteJOG()
        {
            // v1.6.0.3 起動条件不成立時の処理
            if (MewtocolManager.MewIsToolOperationStartOnly() != 0)
            {
                // Same start-condition handling as the other Execute methods.
                MessageBox.Show(
                    Resources.DM4003_03_00020 + "\n" + Resources.DM4003_03_00030,
                    "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning
                );
                ExitCommand.Execute();
                return;
            }

            try
            {
                // VisibleAxis取得
                if (MewtocolManager.MewComOnline())
                {
                    m_axislist = null;

                    if (m_axislist == null || m_axislist.Count == 0)
                    {
                        // Rebuilt with false as the second argument, as on the origin return and
                        // positioning paths.
                        bool result = AxisMonitor.CreateAxisMonitor(ref m_axislist, false, true);
                        if (result == false)
                        {
                            System.Windows.Input.Mouse.OverrideCursor = null;
                            return;
                        }
                    }

                    if (App.Doc != null)
                        App.Doc.AxisMonitors = m_axislist;


                    if (this.VisibleAxes != null)
                        this.VisibleAxes.Clear();

                    // JOG dialog; getMonitorData sends ClearInching for its axes, the same request
                    // used for the teaching dialog.
                    ToolOperationJOGViewModel viewModel = new ToolOperationJOGViewModel();
                    viewModel.RelationViewModel = this;
                    viewModel.AxisMonitors = this.AxisMonitors;
                    openDlgViewModel = viewModel;

                    for (int i = 0; i < m_axislist.Count; i++)
                    {
                        m_axislist[i].VM = viewModel;
                    }

                    // Blocks until the JOG dialog closes; the worker keeps writing the shared axes
                    // meanwhile.
                    ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, viewModel, "ShowToolOperationJOG");

                    openDlgViewModel = this;
                }
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }

        /// <summary>
        /// JOG制御ウインドウのコマンドが実行できるかを判定を行います。
        /// </summary>
        /// <returns><c>true</c>, if execute JOG was caned, <c>false</c> otherwise.</returns>
        private bool CanExecuteJOG()
        {
            // Always true; the check runs inside ExecuteJOG.
            return true;
        }

        /// <summary>
        /// 教示制御ウインドウの呼び出しを行います。
        /// </summary>
        private void ExecuteTeaching()
        {
            // v1.6.0.3 起動条件不成立時の処理
            if (MewtocolManager.MewIsToolOperationStartOnly() != 0)
            {
                // Same start-condition handling as the other Execute methods.
                MessageBox.Show(
                    Resources.DM4003_03_00020 + "\n" + Resources.DM4003_03_00030,
                    "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning
                );
                ExitCommand.Execute();
                return;
            }

            try
            {
                // VisibleAxis取得
                if (MewtocolManager.MewComOnline())
                {
                    m_axislist = null;

                    if (m_axislist == null || m_axislist.Count == 0)
                    {
                        // Rebuilt with false as the second argument, the same as the JOG path.
                        bool result = AxisMonitor.CreateAxisMonitor(ref m_axislist, false, true);
                        if (result == false)
                        {
                            System.Windows.Input.Mouse.OverrideCursor = null;
                            return;
                        }
                    }

                    if (App.Doc != null)
                        App.Doc.AxisMonitors = m_axislist;


                    if (this.VisibleAxes != null)
                        this.VisibleAxes.Clear();

                    // Teaching dialog; getMonitorData treats it like the JOG dialog and sends
                    // ClearInching when a start finishes.
                    ToolOperationTeachingViewModel viewModel = new ToolOperationTeachingViewModel();
                    viewModel.RelationViewModel = this;
                    viewModel.AxisMonitors = this.AxisMonitors;
                    openDlgViewModel = viewModel;

                    for (int i = 0; i < m_axislist.Count; i++)
                    {
                        m_axislist[i].VM = viewModel;
                    }

                    // Blocks until the teaching dialog closes.
                    ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, viewModel, "ShowToolOperationTeaching");

                    openDlgViewModel = this;
                }
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }

        /// <summary>
        /// 教示制御ウインドウのコマンドが実行できるかを判定を行います。
        /// </summary>
        /// <returns><c>true</c>, if execute teaching was caned, <c>false</c> otherwise.</returns>
        private bool CanExecuteTeaching()
        {
            // Always true; the check runs inside ExecuteTeaching.
            return true;
        }
        #endregion

        /// <summary>
        /// ToolOperation終了処理を行います。
        /// </summary>
        private void ExecuteExitToolOperation()
        {
            try
            {
                //v1.0.0.1 ToolOperation画面の状態フラグをfalseに
                MainFrameViewModel.IsRunToolOperation = false;

                // The flag is cleared before ExitCommand closes the window, and Dispose clears it
                // again.
                ExitCommand.Execute();
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
            }
        }

        /// <summary>
        /// ToolOperation終了コマンドが実行できるかを判定を行います。
        /// </summary>
        /// <returns><c>true</c>, if execute exit tool operation was caned, <c>false</c> otherwise.</returns>
        private bool CanExecuteExitToolOperation()
        {
            // Always true, so the exit button is never disabled.
            return true;
        }

        /// <summary>
        /// データ取得スレッド管理オブジェクトの制御を行います。
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        void m_worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // スレッドには共通処理の言語設定を行う
            CommonFunc.SetLanguage(App.Reg_Language);

            // Each pass runs three steps in a fixed order: checkOnline, handShakeToolOp, then
            // getMonitorData. A cancellation check follows each step, so a Dispose request is
            // honoured between steps instead of only once per pass.
            while (true)
            {
                if (m_worker.CancellationPending) break;
                // A failed step calls errorClose, which nulls m_worker. The loop breaks at once,
                // so it never reads m_worker.CancellationPending after the field is gone.
                if (!checkOnline())
                {
                    errorClose();
                    break;
                }
                if (m_worker.CancellationPending) break;

                // The handshake runs on every pass, not only once, so a request word that appears
                // later is answered within one pass.
                if (!handShakeToolOp())
                {
                    errorClose();
                    break;
                }
                if (m_worker.CancellationPending) break;

                // getMonitorData returns false only when an exception was caught, and then
                // errorClose ends polling.
                if (!getMonitorData())
                {
                    errorClose();
                    break;
                }
                if (m_worker.CancellationPending) break;

                // 50 ms pause; one full cycle is this pause plus the time of the three
                // communication steps.
                System.Threading.Thread.Sleep(50);
            }

            // Reached on every exit from the loop: cancellation, or any of the three failure
            // paths.
            m_evComplete.Set();
        }

        /// <summary>
        /// エラー発生により強制クローズ時の制御を行います。
        /// </summary>
        private void errorClose()
        {
            // Runs on the worker thread, from inside the DoWork handler of the worker it disposes;
            // that handler breaks out right after this returns.
            try
            {
                // v1.6.0.3 BackgroundWorkerに関する処理を変更
                if (m_worker != null)
                {
                    m_worker.Dispose();
                    m_worker = null;
                }
                // Closes the communication link before the dialogs and this window are closed.
                MewtocolManager.MewComClose();

                // openDlgViewModel differs from this only while one of the Execute methods is
                // showing its dialog.
                if (openDlgViewModel != this)
                {
                    // The origin return, positioning, JOG and teaching dialogs get CloseInputView
                    // before their ExitCommand; the servo dialog matches none of these tests and
                    // only gets ExitCommand.
                    if (openDlgViewModel is ToolOperationOriginReturnViewModel)
                        ((ToolOperationOriginReturnViewModel)openDlgViewModel).CloseInputView();
                    if (openDlgViewModel is ToolOperationPositioningViewModel)
                        ((ToolOperationPositioningViewModel)openDlgViewModel).CloseInputView();
                    if (openDlgViewModel is ToolOperationJOGViewModel)
                        ((ToolOperationJOGViewModel)openDlgViewModel).CloseInputView();
                    if (openDlgViewModel is ToolOperationTeachingViewModel)
                        ((ToolOperationTeachingViewModel)openDlgViewModel).CloseInputView();

                    // Closes whichever dialog is open through its own ExitCommand, which lets the
                    // modal ShowWindow call on the UI thread return.
                    openDlgViewModel.ExitCommand.Execute();
                }

                // checkOnline and handShakeToolOp set the same flag on their failure paths. This
                // class never sets it back to false.
                MewtocolManager.HasErrorToolOperationComm = true;
                ExitCommand.Execute();

            }
            catch (Exception e)
            {
                // Exceptions from closing the link or the dialogs are handled here so they do not
                // escape from the DoWork handler.
                CommonFunc.ProcException(e, true);
            }
        }

        #region モニタデータ取得

        /// <summary>
        /// モニタデータ取得制御を行います。
        /// </summary>
        /// <returns><c>true</c>, if monitor data was gotten, <c>false</c> otherwise.</returns>
        private bool getMonitorData()
        {
            try
            {
                // i and j are loop counters during setup and are reused near the end as the two
                // words of each error and warning code.
                int i, j;

                // With VisibleAxes null, nothing is read and the method returns true, so polling
                // continues without updating any axis.
                if (this.VisibleAxes != null)
                {
                    // v1.6.0.3 BackgroundWorkerに関する処理を変更
                    if (m_worker != null && m_worker.CancellationPending)
                        return true;

                    if (m_axislist != null)
                    {
                        uint slotno = App.SLOT_NO;
                        int[] addr_stt = new int[5];
                        int dev_cnt = 0;
                        int errorStatus = 0;
                        // One table collects every address to read. setMoniDevice fills it,
                        // RecGoMonitorData reads it in a single call, and getMoniData unpacks it
                        // in exactly the order the entries were added.
                        WrapMewtocolDLL.TMEWCOM7_MONI wMoniTbl = new WrapMewtocolDLL.TMEWCOM7_MONI();

                        wMoniTbl.dev2 = new WrapMewtocolDLL.TDEV27[2304];

                        // Each per-axis block starts at base + stride × (cycle − 1). For axis 3
                        // the first block is 9792 + 32 × 2 = 9856, the error block 9104 + 6 × 2 =
                        // 9116 and the last block 12864 + 128 × 2 = 13120.
                        int lStTransAddr = 9792;// [DM4000]
                        int lTransSize = 32;
                        int lStTransAddrW = 2754; // [W7000]
                        int lTransSizeW = 32;
                        int lStTransAddrWX = 5954; // [DM6000]
                        int lTransSizeWX = 32; // [DM6000]
                        int lStTransAddrErrC = 9104;  // [DM3000]
                        int lTransSize2 = 3 * 2;
                        int lStTransAddrComC = 12864; // [DM5000]
                        int lTransSizeComC = 32 * 4;


                        // 軸毎のモニタリストを読み込み用に軸数分(96*6)ループ
                        int pn = 0; // DT番地
                        // pn is advanced by setMoniDevice through its ref parameter and ends as
                        // the table size; dev_cnt separately counts the entries added.
                        int addr_wk;

                        // モニタ対象DM番地エリアの設定（FALALM<->OUT8320), 3 Bytes * (4 + 2) Axies
                        // by V4.3.0.0 mod
                        addr_stt[0] = 186;
                        // Header of 22 entries, added once per pass whatever the axis count: six
                        // words from 186, six from 192, four from 134 and six from 144. They are
                        // unpacked first, in the same order, into ax_err, ax_warn, FALALM4 and
                        // OUT8320.
                        for (i = 0; i < 6; i++)
                        {
                            MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0] + i, 2, ref wMoniTbl, ref pn);
                        }
                        addr_stt[0] = 192; // WL番地  WL04240  ～  04242
                        for (i = 0; i < 6; i++ )
                        {
                            MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0] + i, 2, ref wMoniTbl, ref pn);
                        }
                        addr_stt[0] = 134;
                        for (i = 0; i < 4; i++)
                        {
                            MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0] + i, 2, ref wMoniTbl, ref pn);
                        }
                        addr_stt[0] = 144;
                        for (i = 0; i < 6; i++)
                        {
                            MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0] + i, 2, ref wMoniTbl, ref pn);
                        }
                        // Per-axis entries are added only for axes in VisibleAxes, and the unpack
                        // loop uses the same test, so the two stay aligned only while VisibleAxes
                        // keeps the same contents between the two loops.
                        foreach (AxisMonitor axis in m_axislist)
                        {
                            if (this.VisibleAxes.Contains(axis.No))
                            {
                                int cycle;

                                // Axes 1 to 64 map to cycle 1 to 64. Higher numbers are treated as
                                // virtual and shifted by 36: axis 101 gives 101 − 100 + 64 = 65,
                                // and axis 132 gives 96.
                                if (axis.No <= 64)
                                {
                                    cycle = axis.No;
                                    axis.IsVirtualAxis = false;
                                }
                                else
                                {
                                    cycle = axis.No - 100 + 64;
                                    axis.IsVirtualAxis = true;
                                }

                                // For axis 101 (cycle 65), addr_wk = 9792 + 32 × 64 = 11840 and
                                // addr_error = 9104 + 6 × 64 = 9488.
                                addr_wk = lStTransAddr + lTransSize * (cycle - 1);
                                int addr_error = lStTransAddrErrC + lTransSize2 * (cycle - 1);
                                int addr_comm = lStTransAddrComC + lTransSizeComC * (cycle - 1);

                                // DT9792以降
                                addr_stt[0] = addr_wk + 24;
                                // Each setMoniDevice call from here pairs by position with one
                                // getMoniData read below. wk+24 feeds ControlMode_Current,
                                // addr_error the synchronization word, and addr_error+1 the
                                // synchronization function bits.
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);

                                addr_stt[0] = addr_error;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                addr_stt[0] = addr_error + 1;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);

                                // wk+16, wk+17 and wk+18 pair with TableNo, AuxiliaryOutputCode
                                // and PositioningTableRepeatCount_Current, in that order.
                                addr_stt[0] = addr_wk + 16;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                addr_stt[0] = addr_wk + 17; // V2809(CM0094)偏差値を取得
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                addr_stt[0] = addr_wk + 18;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                // 2544 + (cycle − 1) pairs with PositioningRepeatCount and wk+20
                                // with Value. The fourth argument is 4 for the entries read into
                                // Value, ConversionValue, OriginCoordinate, JOGTargetSpeed,
                                // InchingMoveDistance and Deviation, and 2 for the rest.
                                addr_stt[0] = 2544 + (cycle - 1);
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                addr_stt[0] = addr_wk + 20;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 4, ref wMoniTbl, ref pn);
                                // addr_comm pairs with UnitCode, wk+22 with ConversionValue,
                                // addr_comm+78 with OriginCoordinate and addr_comm+32 with the
                                // origin return mode.
                                addr_stt[0] = addr_comm;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                addr_stt[0] = addr_wk + 22;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 4, ref wMoniTbl, ref pn);
                                addr_stt[0] = addr_comm + 78;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 4, ref wMoniTbl, ref pn);
                                addr_stt[0] = addr_comm + 32;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                // addr_comm+44 and addr_comm+46 pair with JOGTargetSpeed and
                                // InchingMoveDistance; 2448 + (cycle − 1) pairs with StartTableNo
                                // and 896 + (cycle − 1) with the speed percentage.
                                addr_stt[0] = addr_comm + 44;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 4, ref wMoniTbl, ref pn);
                                addr_stt[0] = addr_comm + 46;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 4, ref wMoniTbl, ref pn);
                                addr_stt[0] = 2448 + (cycle - 1);
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                addr_stt[0] = 896 + (cycle - 1);
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                // Four entries are added only for non-virtual axes, read back as
                                // Deviation, ActualSpeed, TorqueDirective and the servo bit byte.
                                // A virtual axis therefore uses 20 entries and a real one 24.
                                if (!axis.IsVirtualAxis)
                                {
                                    addr_stt[0] = addr_wk + 14;
                                    MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 4, ref wMoniTbl, ref pn);
                                    addr_stt[0] = addr_wk + 13;
                                    MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                    addr_stt[0] = addr_wk + 12;
                                    MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                    addr_stt[0] = addr_wk + 10;
                                    MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                }

                                // W7000番台以降
                                addr_stt[0] = lStTransAddrW + lTransSizeW * (cycle - 1);
                                // Two consecutive words from the W block, read back as i then j
                                // for ErrorCode.
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                addr_stt[0]++;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);

                                // W6000番台以降
                                addr_stt[0] = lStTransAddrWX + lTransSizeWX * (cycle - 1);
                                // Two consecutive words from the next block, read back as i then j
                                // for WarningCode.
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                                addr_stt[0]++;
                                MewtocolManager.setMoniDevice(slotno, dev_cnt++, addr_stt[0], 2, ref wMoniTbl, ref pn);
                            }
                        }

                        // Tells RecGoMonitorData how much of the table setMoniDevice filled.
                        wMoniTbl.i_size = pn;

                        // Sends the whole table in one request; the getMoniData calls below read
                        // its results.
                        MewtocolManager.RecGoMonitorData(ref wMoniTbl);

                        //======================================================
                        // エラーの場合
                        if (errorStatus != 0)          // エラーの場合
                        {
                            MewtocolManager.HasErrorToolOperationComm = true;
                            return false;
                        }
                        // v1.6.0.3 BackgroundWorkerに関する処理を変更
                        if (m_worker != null && m_worker.CancellationPending) return true;

                        // Six 16-bit words hold 96 bits, one for each idx from 1 to 96; FALALM4
                        // holds 64 bits and is tested only for non-virtual idx 1 to 64.
                        short[] ax_err = new short[6];
                        short[] ax_warn = new short[6];

                        short[] FALALM4 = new short[4]; // AX93 ～ AX96

                        short[] OUT8320 = new short[6];

                        if (m_axislist != null)
                        {
                            // データ達エリアに値を読込
                            pn = 0;
                            // pn restarts at 0 and now acts as the read cursor. Each getMoniData
                            // call must match the entry that setMoniDevice added at the same
                            // position, or every later field is shifted.
                            for( i = 0; i < 6; i++ )
                            {
                                ax_err[i] = (short)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                            }
                            for (i = 0; i < 6; i++)
                            {
                                ax_warn[i] = (short)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                            }
                            // Indices 4 to 7 fill FALALM4[0] to FALALM4[3]: four reads, matching
                            // the four entries added from address 134.
                            for (i = 4; i < 8; i++)
                            {

                                FALALM4[i-4] = (short)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                            }
                            // v3.4.0.3 add
                            for (i = 0; i < 6; i++)
                            {
                                OUT8320[i] = (short)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                            }

                            // 取得した値を軸モニタに設定する
                            foreach (AxisMonitor axis in m_axislist)
                            {
                                // Same visibility test as when the entries were added, which keeps
                                // the read cursor in step with this axis's entries.
                                if (VisibleAxes.Contains(axis.No))
                                {
                                    int idx;

                                    // Same mapping as cycle above, giving idx 1 to 96.
                                    if (axis.No <= 64)
                                    {
                                        idx = axis.No;
                                        axis.IsVirtualAxis = false;
                                    }
                                    else
                                    {
                                        idx = axis.No - 100 + 64;
                                        axis.IsVirtualAxis = true;
                                    }

                                    //現在値取得による通信軸認識　←　SynqNet接続有無対応
                                    axis.IsConnect = true;
                                    //実行中軸認識
                                    axis.IsBusy = false;

                                    //XY軸
                                    if (!axis.IsVirtualAxis)
                                    {
                                        //SynqNet接続有無対応
                                        if (CommonFunc.checkBitFlag(FALALM4, (ushort)(idx - 1)))
                                            axis.IsConnect = true;
                                        else
                                            axis.IsConnect = false;
                                    }
                                    else
                                    {
                                        // Virtual axes are counted as connected without a bit
                                        // test.
                                        axis.IsConnect = true;
                                    }

                                    // A set OUT8320 bit at idx − 1 marks the axis busy. The status
                                    // below takes the first case that holds: error bit, warning
                                    // bit, not connected, busy, else Stop. An axis with both error
                                    // and warning bits set therefore shows Error.
                                    if (CommonFunc.checkBitFlag(OUT8320, (ushort)(idx - 1)))
                                    {
                                        axis.IsBusy = true;
                                    }
                                    else
                                    {
                                        axis.IsBusy = false;
                                    }


                                    //状態色判定
                                    if (CommonFunc.checkBitFlag(ax_err, (ushort)(idx - 1)))
                                        axis.StatusType = CommonConst.AxisStatusTypes.Error; //エラー
                                    else if (CommonFunc.checkBitFlag(ax_warn, (ushort)(idx - 1)))
                                        axis.StatusType = CommonConst.AxisStatusTypes.Warning;//警報
                                    else if (!axis.IsConnect)
                                        axis.StatusType = CommonConst.AxisStatusTypes.NotConnected;//非接続
                                    else if (axis.IsBusy)
                                        axis.StatusType = CommonConst.AxisStatusTypes.Running;//実行中
                                    else
                                        axis.StatusType = CommonConst.AxisStatusTypes.Stop;   //停止中

                                    // 現在制御モード
                                    axis.ControlMode_Current = string.Empty;
                                    // First per-axis read. Values 0, 1, 2, 3, 16 and 32 select a
                                    // resource string, and any other value shows dashes.
                                    switch ((int)MewtocolManager.getMoniData(pn++, ref wMoniTbl))
                                    {
                                        case 0:
                                            axis.ControlMode_Current = Resources.CM4001_00_00010;
                                            break;
                                        case 1:
                                            axis.ControlMode_Current = Resources.CM4001_00_00020;
                                            break;
                                        case 2:
                                            axis.ControlMode_Current = Resources.CM4001_00_00030;
                                            break;
                                        case 3:
                                            axis.ControlMode_Current = Resources.CM4001_00_00090;
                                            break;

                                        case 16:
                                            axis.ControlMode_Current = Resources.CM4001_00_00040;
                                            break;

                                        case 32:
                                            axis.ControlMode_Current = Resources.CM4001_00_00050;
                                            break;

                                        default:
                                            axis.ControlMode_Current = "--------";
                                            break;
                                    }

                                    // 同期モード関係
                                    int val = (int)MewtocolManager.getMoniData(pn++, ref wMoniTbl);

                                    // The low 15 bits give the master axis in idx numbering, and
                                    // bit 15 chooses the status text further down. Example: 0x8046
                                    // gives master 70, so SynchronizationMasterAxisNo = 70 − 64 +
                                    // 100 = 106 and the text is formatted with 6.
                                    int syncMasterAxis = val & 0x7fff;

                                    // 0, or anything above 96, shows no synchronization: master 0,
                                    // dashes, and changing synchronization disabled.
                                    if (syncMasterAxis <= 0 || syncMasterAxis > 96)
                                    {
                                        axis.SynchronizationMasterAxisNo = 0;
                                        axis.SynchronizationMasterAxis = "--------";
                                        axis.IsEnabledChangeSynchronization = false;
                                    }
                                    else if (syncMasterAxis > 0 && syncMasterAxis <= 64)
                                    {
                                        axis.SynchronizationMasterAxisNo = syncMasterAxis;
                                        // When the master is the axis itself, a separate resource
                                        // string replaces the formatted axis number.
                                        if (axis.No == syncMasterAxis)
                                            axis.SynchronizationMasterAxis = Resources.CM0000_00_00270;
                                        else
                                            axis.SynchronizationMasterAxis = string.Format(Resources.CM0000_00_00230, syncMasterAxis.ToString());
                                        axis.IsEnabledChangeSynchronization = true;
                                    }
                                    else if (syncMasterAxis > 64 && syncMasterAxis <= 96)
                                    {
                                        // Converts idx 65 to 96 back to the axis numbers 101 to
                                        // 132 used by axis.No.
                                        axis.SynchronizationMasterAxisNo = syncMasterAxis - 64 + 100;
                                        if (axis.No == (syncMasterAxis - 64 + 100))
                                            axis.SynchronizationMasterAxis = Resources.CM0000_00_00270;
                                        else
                                            axis.SynchronizationMasterAxis = string.Format(Resources.CM0000_00_00220, ((syncMasterAxis - 64)).ToString());
                                        axis.IsEnabledChangeSynchronization = true;
                                    }
                                    else
                                    {
                                        axis.SynchronizationMasterAxisNo = 0;
                                        axis.SynchronizationMasterAxis = "--------";
                                        axis.IsEnabledChangeSynchronization = false;
                                    }


                                    // Read even when there is no valid master, so the cursor stays
                                    // aligned with the entries added for this axis.
                                    ushort[] syncfunc = new ushort[] { (ushort)MewtocolManager.getMoniData(pn++, ref wMoniTbl) };
                                    if (syncMasterAxis > 0 && syncMasterAxis <= 96)
                                    {
                                        // Bits 0, 1 and 2 each add one resource string, joined
                                        // with "+". With bits 0 and 2 set, the text is the first
                                        // and third strings separated by "+"; with none set it is
                                        // dashes.
                                        bool pulseov = CommonFunc.checkBitFlag(syncfunc, 0);
                                        bool flagout = CommonFunc.checkBitFlag(syncfunc, 1);
                                        bool unevenerr = CommonFunc.checkBitFlag(syncfunc, 2);

                                        axis.SynchronousOutput = string.Empty;
                                        if (pulseov)
                                            axis.SynchronousOutput += Resources.CM4001_00_00060;
                                        if (flagout)
                                        {
                                            if (axis.SynchronousOutput.Length > 0)
                                                axis.SynchronousOutput += "+";
                                            axis.SynchronousOutput += Resources.CM4001_00_00070;
                                        }
                                        if (unevenerr)
                                        {
                                            if (axis.SynchronousOutput.Length > 0)
                                                axis.SynchronousOutput += "+";
                                            axis.SynchronousOutput += Resources.CM4001_00_00080;
                                        }
                                        if (axis.SynchronousOutput.Length == 0)
                                            axis.SynchronousOutput = "--------";
                                    }
                                    else
                                    {
                                        axis.SynchronousOutput = "--------";
                                    }

                                    if (syncMasterAxis > 0 && syncMasterAxis <= 96)
                                    {
                                        // Bit 15 of the synchronization word chooses between the
                                        // two status strings.
                                        if ((val & 0x8000) > 0)
                                            axis.SynchronizationStatus = Resources.CM4003_00_00020;
                                        else
                                            axis.SynchronizationStatus = Resources.CM0000_00_00280;
                                    }
                                    else
                                    {
                                        axis.SynchronizationStatus = "--------";
                                    }

                                    // 位置決め開始テーブル
                                    axis.TableNo = (ushort)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    // 補助出力指令
                                    axis.AuxiliaryOutputCode = (ushort)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    // 現在繰返回数
                                    axis.PositioningTableRepeatCount_Current = (ushort)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    // 位置決め繰返回数
                                    axis.PositioningRepeatCount = (ushort)MewtocolManager.getMoniData(pn++, ref wMoniTbl);

                                    // 現在値
                                    axis.Value = (int)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    // 単位
                                    axis.UnitCode = (ushort)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    // The unit name is derived from the raw code read just above.
                                    axis.Unit = CommonFunc.getUnitNameByOuterCD(axis.UnitCode);
                                    // 換算値
                                    axis.ConversionValue = (int)MewtocolManager.getMoniData(pn++, ref wMoniTbl);


                                    // 原点座標
                                    axis.OriginCoordinate = (int)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    // 原点復帰方式
                                    axis.OriginReturnMode = CommonFunc.getOriginReturnCodeName((CommonConst.OrigineReturnCode)(int)MewtocolManager.getMoniData(pn++, ref wMoniTbl));

                                    // JOG目標速度
                                    axis.JOGTargetSpeed = (uint)MewtocolManager.getMoniData(pn++, ref wMoniTbl);

                                    // 寸動移動量
                                    axis.InchingMoveDistance = (int)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    // 開始テーブルNO
                                    axis.StartTableNo = (ushort)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    // 速度倍率
                                    axis.SpeedMagnificationStr = ((ushort)MewtocolManager.getMoniData(pn++, ref wMoniTbl)).ToString() + " %";
                                    // XY軸
                                    if (!axis.IsVirtualAxis)
                                    {
                                        // 偏差値
                                        axis.Deviation = (int)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                        // 実速度測定
                                        axis.ActualSpeed = MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                        // トルク指令値
                                        axis.TorqueDirective = ((int)MewtocolManager.getMoniData(pn++, ref wMoniTbl)) / 10.0;

                                        // 複合ビット情報
                                        byte[] bflg = new byte[] { (byte)MewtocolManager.getMoniData(pn++, ref wMoniTbl) };
                                        // Only the low byte of the read value survives the byte
                                        // cast; bit 6 sets IsServoReady and bit 7 OnToolServo.
                                        // TorqueDirective above is the raw value divided by 10, so
                                        // 153 shows 15.3.
                                        axis.IsServoReady = CommonFunc.checkBitFlag(bflg, 0x6);
                                        axis.OnToolServo = CommonFunc.checkBitFlag(bflg, 0x7);
                                    }
                                    else
                                    {
                                        // No deviation, speed, torque or servo entries were added
                                        // for virtual axes, so these fields are zeroed without
                                        // consuming any reads.
                                        axis.Deviation = 0;
                                        axis.ActualSpeed = 0;
                                        axis.TorqueDirective = 0;
                                        axis.IsServoReady = false;
                                        axis.OnToolServo = false;
                                    }
                                    // 20130626 エラーコードと警報コードの表示を追加する start
                                    i = (int)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    // ErrorCode shows j then i as four hex digits each: i = 0x12
                                    // and j = 0x1 give "0001-0012", and both zero give dashes.
                                    j = (int)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    if (i != 0 || j != 0)
                                        axis.ErrorCode = j.ToString("X4") + "-" + i.ToString("X4");
                                    else
                                        axis.ErrorCode = "--------";
                                    // Same layout for WarningCode, from the two words of the
                                    // second block.
                                    i = (int)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    j = (int)MewtocolManager.getMoniData(pn++, ref wMoniTbl);
                                    if (i != 0 || j != 0)
                                        axis.WarningCode = j.ToString("X4") + "-" + i.ToString("X4");
                                    else
                                        axis.WarningCode = "--------";
                                    // 20130626 エラーコードと警報コードの表示を追加する end

                                    // 処理要求部の各要求をクリアする
                                    if (axis.IsStart && (!axis.IsBusy))
                                    {
                                        // A start counts as finished once OUT8320 no longer marks
                                        // the axis busy. IsStart is cleared before the matching
                                        // clear request is sent.
                                        axis.IsStart = false;
                                        // Without a pending deceleration stop, the request depends
                                        // on the dialog type held in axis.VM. With one pending,
                                        // ClearDecelerationStop is sent instead.
                                        if (!axis.IsDecelerationStopRequesting)
                                        {
                                            if (axis.VM != null)
                                            {
                                                // v1.5.5.6 原点復帰走行の完了条件を修正
                                                if (axis.VM.GetType() == typeof(ToolOperationOriginReturnViewModel))
                                                {
                                                    // A nonzero return exits the foreach. Later axes in
                                                    // the list are not updated this pass, this axis
                                                    // skips the IsEnableStart assignment, and the method
                                                    // still returns true.
                                                    if (MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.ClearOriginReturn) != 0)
                                                        break;
                                                }
                                                else if (axis.VM.GetType() == typeof(ToolOperationPositioningViewModel))
                                                {
                                                    // Positioning dialog axes get ClearPositioningStart,
                                                    // and a failure ends the pass the same way.
                                                    if (MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.ClearPositioningStart) != 0)
                                                        break;
                                                }
                                                // v1.2.1.0 JOG制御のみ寸動完了待ちの処理を修正
                                                else if (axis.VM.GetType() == typeof(ToolOperationJOGViewModel) || axis.VM.GetType() == typeof(ToolOperationTeachingViewModel))
                                                {
                                                    // JOG and teaching dialogs both use ClearInching. An
                                                    // axis whose VM is the servo dialog, or null, gets
                                                    // no clear request.
                                                    if (MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.ClearInching) != 0)
                                                        break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.ClearDecelerationStop) != 0)
                                                break;
                                            // Reached only when the request returned 0.
                                            axis.IsDecelerationStopRequesting = false;
                                        }

                                    }

                                }
                                else
                                {
                                    // Axes outside VisibleAxes are marked InVisible, and none of
                                    // their data is read or changed.
                                    axis.StatusType = CommonConst.AxisStatusTypes.InVisible;
                                }

                                // Set for every axis the loop reaches, whether visible or not.
                                axis.IsEnableStart = true;
                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Any exception, including one raised during a read, is reported and returned as
                // false, which makes the DoWork loop call errorClose.
                CommonFunc.ProcException(e, true);
                return false;
            }
            // True also covers the paths that read nothing: VisibleAxes null, m_axislist null, or
            // cancellation seen before the reads.
            return true;
        }

        #endregion

        #region　通信確認・ハンドシェイク

        /// <summary>
        /// 通信確認を実施します。
        /// </summary>
        /// <returns><c>true</c>, if online was checked, <c>false</c> otherwise.</returns>
        private bool checkOnline()
        {
            try
            {
                // v1.2.1.0 標準通信設定修正
                // 旧方式：エラーが発生するたびStatusReadで接続要求を送っているので、v1.0.2.2で追加した
                // 標準通信のエラー処理がうまく動いていない。標準通信のエラー処理と競合しないように
                // ステーション状態取得(StatusRead)の箇所を修正する
                if (!MewtocolManager.MewStatusRead())
                {
                    //通信異常によりウィンドウを閉じる
                    // v1.2.1.0 標準通信異常のエラー処理を修正
                    MewtocolManager.HasErrorToolOperationComm = true;
                    // Returning false makes m_worker_DoWork call errorClose and end polling.
                    return false;
                }
            }
            catch (Exception e)
            {
                // An exception is also returned as failure, but this path does not set
                // HasErrorToolOperationComm.
                CommonFunc.ProcException(e, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// ネゴシエーションを実施します。
        /// </summary>
        /// <returns><c>true</c>, if shake hands was handed, <c>false</c> otherwise.</returns>
        private bool handShakeToolOp()
        {
            try
            {
                short[] w_val;
                short[] w_days = new short[1];
                int sendCnt = 1;
                int retValue;

                // Reads one word at address 1025. A nonzero return counts as a failed read and
                // sets the error flag below.
                if (MewtocolManager.MewCommMemReadOnly(1025, 1, out w_val) == 0)
                {
                    // Convert.ToString(0xBBBB, 16) gives "bbbb". Parsing that as a hex short
                    // yields the same 16-bit pattern as the signed value −17477, so it can be
                    // compared with the short just read.
                    if (w_val[0] == short.Parse(Convert.ToString(0xBBBB, 16), System.Globalization.NumberStyles.HexNumber))
                    {
                        // 接続要求のハンドシェイクを送る
                        sendCnt = 1;
                        // Same conversion, so 0xAAAA becomes −21846. The reply is written only
                        // when the word read equals the first pattern; any other value leaves
                        // memory untouched, and the step succeeds.
                        w_days[0] = short.Parse(Convert.ToString(0xAAAA, 16), System.Globalization.NumberStyles.HexNumber);
                        retValue = MewtocolManager.MewCommMemWriteOnly(1025, sendCnt, w_days);
                        // A failed write returns false but, unlike a failed read, does not set
                        // HasErrorToolOperationComm.
                        if (retValue != 0)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // ハンドシェイク要求の取得に失敗したら、エラーと見なす
                    // v1.2.1.0 標準通信異常のエラー処理を修正
                    MewtocolManager.HasErrorToolOperationComm = true;
                    // Failing to read the word is treated as a communication error, so the worker
                    // closes the window through errorClose.
                    return false;
                }
            }

            catch (Exception e)
            {
                // Exceptions are reported and returned as failure, which also leads to errorClose.
                CommonFunc.ProcException(e, true);
                return false;
            }

            return true;
        }
        #endregion
    }
}
