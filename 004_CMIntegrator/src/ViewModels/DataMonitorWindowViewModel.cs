/*
 * Polls motion-controller status on a BackgroundWorker and writes the results into shared
 * AxisMonitor objects for the axis monitor window. The constructor builds or reuses a static axis
 * list and publishes it through App.Doc. Initialize starts the worker, whose loop runs
 * checkOnline, then getMonitorData, then sleeps 50 ms, until it is cancelled or communication
 * fails; a failure ends in errorClose and exit. getMonitorData registers every device read into
 * one monitor request, exchanges it once, then reads the replies back in exactly the same order.
 * The clear commands stop the worker, send the clear and restart it, and Dispose stops it for
 * good.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using System.Windows;

using Livet.Commands;

using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Properties;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// Much of the polling state lives in static fields, so it is shared by every instance of this
    /// window, not just the one that created it.
    /// </summary>
    public class DataMonitorWindowViewModel : AxisViewModelBase
    {
        #region フィールドの宣言
        /// <summary>
        /// Set by Initialize; WarningClear shows its message box through this stored instance.
        /// </summary>
        private static DataMonitorWindowViewModel m_ViewModel;
        /// <summary>
        /// Backing store for ActiveItem; because it is static, Dispose does not reset it and the
        /// selection outlives the window instance.
        /// </summary>
        private static AxisMonitor activeItem;
        /// <summary>
        /// Starts as an empty list. The constructor fills it when it is null or empty, and Dispose
        /// sets it to null so the next window rebuilds it.
        /// </summary>
        private static AxisMonitorList m_axislist = new AxisMonitorList();

        #region コマンドの宣言

        /// <summary>
        /// Created on first read of ErrorClearCommand and reused afterwards.
        /// </summary>
        private ListenerCommand<string> errorClearCommand;
        private ListenerCommand<string> warningClearCommand;

        /// <summary>
        /// Created on first read of HelpCommand unless a value was assigned through its setter.
        /// </summary>
        private ViewModelCommand m_cmdHelp;

        #endregion

        #region アンプのステータスの宣言

        /// <summary>
        /// アンプのステータス表示を定義する。
        /// </summary>
        [Flags()]
        enum AmpStatusDisplay : ushort
        {
            /// <summary>
            /// 無し
            /// </summary>
            Non = 0,
            /// <summary>
            /// インポジション
            /// </summary>
            InPosition = 0x0001,
            /// <summary>
            /// 予備コード（未使用）
            /// </summary>
            Reserve1 = 0x0002,
            /// <summary>
            /// 原点復帰完了
            /// </summary>
            OrigineReturnCompletion = 0x0004,
            /// <summary>
            /// トルク制限接触検知
            /// </summary>
            TorqueLimitContactDetection = 0x0008,
            /// <summary>
            /// 軽故障発生
            /// </summary>
            WarningOccurrence = 0x0010,
            /// <summary>
            /// 重故障発生
            /// </summary>
            AlarmOccurrence = 0x0020,
            /// <summary>
            /// サーボレディ
            /// </summary>
            ServoReady = 0x0040,
            /// <summary>
            /// サーボオン動作中
            /// </summary>
            ServoActive = 0x0080,
        }

        #endregion

        /// <summary>
        /// スレッドで処理する。
        /// </summary>
        BackgroundWorker m_worker = new BackgroundWorker() { WorkerSupportsCancellation = true };

        /// <summary>
        /// スレッドを同期する場合に使用
        /// </summary>
        AutoResetEvent m_evComplete = new AutoResetEvent(false);
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataMonitorWindowViewModel()
        {
            // The list is built only when nothing is shared yet; a window constructed while a
            // filled list exists reuses it as is.
            if (m_axislist == null || m_axislist.Count == 0)
            {
                // CreateAxisMonitor fills the list by reference. On failure the busy cursor is
                // cleared, the running flag is reset and the window exits before any handler is
                // attached or App.Doc is touched.
                if (!AxisMonitor.CreateAxisMonitor(ref m_axislist, false, false))
                {
                    System.Windows.Input.Mouse.OverrideCursor = null;
                    MainFrameViewModel.IsRunDataMonitor = false;
                    ExecuteExit();
                    return;
                }
            }
            // Runs on every successful construction, including when the list was reused rather
            // than rebuilt.
            AddListerHandler(m_axislist);
            if (App.Doc != null)
            {
                // Publishes the shared list and this instance through App.Doc; when App.Doc is
                // null the window still works but is not registered there.
                App.Doc.AxisMonitors = m_axislist;
                App.Doc.DataMonitor = this;
            }
        }

        #endregion

        #region プロパティの宣言.

        /// <summary>
        /// 表示中の軸番号
        /// 
        /// 表示中の軸のモニタデータを取得する。
        /// </summary>
        public List<int> VisibleAxes { get; set; }

        /// <summary>
        /// Reads and writes the static field, so every instance sees the same selection; change
        /// notification is raised only when the reference actually changes.
        /// </summary>
        public AxisMonitor ActiveItem
        {
            get { return activeItem; }
            set
            {
                if (activeItem == value)
                {
                    return;
                }

                activeItem = value;
                RaisePropertyChanged("ActiveItem");
            }
        }

        #endregion

        /// <summary>
        /// Read-only view of the static list; it returns null once Dispose has cleared it.
        /// </summary>
        public AxisMonitorList AxisMonitors { get { return m_axislist; } }

        /// <summary>
        /// エラークリアコマンド
        /// </summary>
        public ListenerCommand<string> ErrorClearCommand
        {
            get
            {
                // CanErrorClearCommand always returns true, so the command stays enabled;
                // ErrorClear itself does nothing when no axis is selected.
                if (errorClearCommand == null)
                {
                    errorClearCommand = new ListenerCommand<string>(ErrorClear, CanErrorClearCommand);
                }
                return errorClearCommand;
            }
        }

        /// <summary>
        /// ワーニングクリアコマンド
        /// </summary>
        public ListenerCommand<string> WarningClearCommand
        {
            get
            {
                if (warningClearCommand == null)
                {
                    // The enabled state comes from CanWarningClearCommand, which requires a
                    // selected axis that is not an encoder axis.
                    warningClearCommand = new ListenerCommand<string>(WarningClear, CanWarningClearCommand);
                }
                return warningClearCommand;
            }
        }

        public ViewModelCommand HelpCommand
        {
            get
            {
                // Built lazily with ExecuteHelp and CanExecuteHelp, which always allows it.
                if (m_cmdHelp == null)
                    m_cmdHelp = new ViewModelCommand(this.ExecuteHelp, this.CanExecuteHelp);
                return m_cmdHelp;
            }
            set
            {
                if (m_cmdHelp == value)
                {
                    return;
                }

                // The setter raises change notification only when a different command object is
                // assigned.
                m_cmdHelp = value;
                RaisePropertyChanged("HelpCommand");
            }
        }


        /// <summary>
        /// 軸モニタForm表示後の処理
        /// </summary>
        public override void Initialize()
        {
            // Stored before the worker starts, so WarningClear can reach this instance through the
            // static field.
            m_ViewModel = this;
            // DataMonitoringWindowが開いていることを示す
            MainFrameViewModel.IsRunDataMonitor = true;

            if (m_worker != null)
            {
                m_worker.WorkerSupportsCancellation = true;
                // The DoWork handler is attached only here; ErrorClear and WarningClear later
                // restart the same worker and rely on this single subscription.
                m_worker.DoWork += new DoWorkEventHandler(m_worker_DoWork);
                // m_worker_DoWork ignores the argument and reads the fields directly.
                m_worker.RunWorkerAsync(this);
            }
            else
            {
                // Reached when m_worker is already null, which the shown code does only in
                // errorClose and Dispose; the window closes instead of polling.
                MainFrameViewModel.IsRunDataMonitor = false;
                ExecuteExit();
                return;
            }
        }

        public void ExecuteHelp()
        {
            try
            {
                // Any exception from showing the dialog is swallowed, so the help command cannot
                // break the window.
                MessageBox.Show(Resources.DM4002_01_00010, "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception) { }
        }

        public bool CanExecuteHelp()
        {
            return true;
        }


        /// <summary>
        /// Always true; the selected-axis check is done inside ErrorClear.
        /// </summary>
        public bool CanErrorClearCommand() 
        { 
             return true; 
        }
        /// <summary>
        /// 選択中の軸のエラークリア
        /// </summary>
        public void ErrorClear(string parameter)
        {
            if (activeItem != null)
            {
                // Sequence: show the wait cursor, request cancellation, pump UI messages until the
                // worker is idle so the clear is not sent in the middle of a poll cycle, send the
                // clear, then restart polling.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                BackgroundWorker worker = m_worker;
                if (worker != null) { worker.CancelAsync(); }
                // DoEvents keeps the UI thread processing messages while waiting, so the worker's
                // completion can be handled.
                while (isWorkerBusy())
                { System.Windows.Forms.Application.DoEvents(); }
                // errorClose or Dispose may have set m_worker to null during the wait; in that
                // case the clear is skipped and polling is not restarted.
                if (m_worker == null) { return; }

                // Uses the axis number as held by AxisMonitor, not the ax index that
                // getMonitorData derives from it.
                MewtocolManager.MewErrorClearOnly(activeItem.No);

                // Waits again before restarting, because RunWorkerAsync throws
                // InvalidOperationException on a worker that is still busy.
                while (isWorkerBusy())
                { System.Windows.Forms.Application.DoEvents(); }
                if (m_worker == null) { return; }

                worker = m_worker;
                // Restarts the same worker, which runs m_worker_DoWork through the handler
                // attached in Initialize.
                if (worker != null) { worker.RunWorkerAsync(); }
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Examples: no selection gives false, an encoder axis gives false, and any other selected
        /// axis gives true.
        /// </summary>
        public bool CanWarningClearCommand()
        {
            if (activeItem == null) { return false; }
            if (!activeItem.IsEncorderAxis) { return true; }
            return false;
        }
        public void WarningClear(string parameter)
        {
            if (activeItem != null)
            {
                // The same rule as CanWarningClearCommand is enforced again at execution; an
                // encoder axis only gets a warning message, shown through m_ViewModel.
                if (activeItem.IsEncorderAxis)
                {
                    m_ViewModel.ShowMessageBox("エンコーダ軸のため、実行できません。", "Control Motion Integrator", MessageBoxImage.Warning);
                    return;
                }

                // Same stop, clear and restart sequence as ErrorClear, with the null checks after
                // each wait, but using the warning clear call.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                BackgroundWorker worker = m_worker;
                if (worker != null) { worker.CancelAsync(); }
                while (isWorkerBusy())
                { System.Windows.Forms.Application.DoEvents(); }
                if (m_worker == null) { return; }

                MewtocolManager.MewWarningClearOnly(activeItem.No);

                while (isWorkerBusy())
                { System.Windows.Forms.Application.DoEvents(); }
                if (m_worker == null) { return; }

                worker = m_worker;
                if (worker != null) { worker.RunWorkerAsync(); }
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }


        /// <summary>
        /// The field is copied to a local first, so errorClose setting it to null on the worker
        /// thread cannot cause a NullReferenceException between the null check and IsBusy.
        /// </summary>
        private bool isWorkerBusy()
        {
            BackgroundWorker worker = m_worker;
            return worker != null && worker.IsBusy;
        }

        protected override void Dispose(bool disposing)
        {
            // Polling is stopped before the shared list is cleared, so the worker loop is not
            // walking m_axislist when it becomes null.
            BackgroundWorker worker = m_worker;
            if(worker != null)
            {
                worker.Dispose();
                worker.CancelAsync();
                // Pumps UI messages until the DoWork loop observes the cancellation and returns.
                while (worker.IsBusy)
                { System.Windows.Forms.Application.DoEvents(); }
            }
            // A null worker tells ErrorClear, WarningClear and isWorkerBusy that polling is gone.
            m_worker = null;

            bool bretExistOperationTargetWindow = false;
            // Communication is closed only when CheckExistWindouGroup reports true for group 0 and
            // the link is still online.
            App.Doc.CheckExistWindouGroup(0, out bretExistOperationTargetWindow);
            if (bretExistOperationTargetWindow && MewtocolManager.IsMewCommOnline)
            {
                MewtocolManager.MewComClose();
            }

            // Clearing the static list and the App.Doc reference makes the next constructor build
            // a fresh list.
            m_axislist = null;
            App.Doc.AxisMonitors = null;

            // エラーコード発生時用
            if (!MewtocolManager.HasErrorToolOperationComm)
            {
                // When a communication error was recorded by checkOnline or errorClose, this block
                // is skipped, leaving the running flag and the main frame's timer unchanged.
                MainFrameViewModel.IsRunDataMonitor = false;
                ((MainFrameViewModel)App.Doc.MainFrame.DataContext).StopDispatcherTimer();
            }

            // The base disposal runs last, after polling and communication are shut down.
            base.Dispose(disposing);
        }

        #region モニタデータ取得スレッド用メソッド定義
        /// <summary>
        /// モニタデータ取得スレッドの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Called on the worker thread before getMonitorData reads any resource strings there.
            CommonFunc.SetLanguage(App.Reg_Language);
            
            // Cancellation is checked between every step, so a cancel from ErrorClear,
            // WarningClear or Dispose ends the loop at the next step instead of after a full
            // cycle.
            while(true)
            {
                //アプリケーションを閉じる処理
                if (m_worker.CancellationPending)
                { break; }

                // errorClose disposes m_worker and sets it to null, so the loop must break at once
                // rather than read CancellationPending again.
                if (!checkOnline())
                {
                    errorClose();
                    break;
                }

                //アプリケーションを閉じる処理
                if (m_worker.CancellationPending)
                { break; }

                // Both a failed exchange and an exception inside getMonitorData end polling
                // through errorClose.
                if (!getMonitorData())
                {
                    errorClose();
                    break;
                }

                //アプリケーションを閉じる処理
                if (m_worker.CancellationPending)
                { break; }
                
                // 取得時間調整
                Thread.Sleep(50);
            }
            // Signals once the loop ends; getMonitorData also sets this event after each
            // successful cycle.
            m_evComplete.Set();
        }

        /// <summary>
        /// CPUモニタの取得
        /// </summary>
        /// <returns></returns>
        private bool checkOnline()
        {
            try
            {
                // A false status read records a tool communication failure, which later makes
                // Dispose skip resetting the running flag and stopping the timer. An exception is
                // only reported through ProcException and does not set that flag.
                if (!MewtocolManager.MewStatusRead())
                {
                    MewtocolManager.HasErrorToolOperationComm = true;
                    return false;
                }
            }
            catch(Exception ex)
            {
                CommonFunc.ProcException(ex, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// データモニタウィンドウを閉じる
        /// </summary>
        private void errorClose()
        {
            try
            {
                // Runs on the worker thread itself; it drops the worker so the UI-side code sees
                // that no poller exists.
                if (m_worker != null)
                {
                    m_worker.Dispose();
                    m_worker = null;
                }
                // Closes communication without checking whether it is online, records the failure,
                // then runs ExitCommand to close the window.
                MewtocolManager.MewComClose();
                MewtocolManager.HasErrorToolOperationComm = true;
                ExitCommand.Execute();
            }
            catch(Exception ex)
            {
                // Any failure during shutdown is reported and not rethrown into the worker.
                CommonFunc.ProcException(ex, true);
            }
        }

        /// <summary>
        /// モニタデータの取得
        /// </summary>
        /// <returns></returns>
        private bool getMonitorData()
        {
            try
            {
                // When either VisibleAxes or the list is null, nothing is read and true is
                // returned, so polling continues idle.
                if (VisibleAxes != null && m_axislist != null)
                {
                    // The first pass registers each read with setMoniDevice, assigning sequential
                    // indices through mon_address and counting entries in cnt. The second pass
                    // reads the results with getMoniData using the same index sequence, so both
                    // passes must add and consume entries in exactly the same order and under the
                    // same conditions.
                    uint slot_no = App.SLOT_NO;
                    int address, cnt = 0;
                    int mon_address = 0;
                    WrapMewtocolDLL.TMEWCOM7_MONI mon;
                    mon = new WrapMewtocolDLL.TMEWCOM7_MONI();
                    mon_address = 0;
                    // There is room for 2304 entries; cnt records how many are actually used.
                    mon.dev2 = new WrapMewtocolDLL.TDEV27[2304];
                    const int D9640 = 9744;
                    const int D_AXIS_TO_POSITION = 1904;  //軸 → 現在位置用ベースアドレス
                    const int WORD = 2;


                    const int D_CONTROL_FLAGS_BASE = 9792;
                    const int D_AXIS_TO_CONTROL_WORD_SIZE = 32;  // 軸 → 制御フラグ・サイズ
                    const int D_AXIS_TO_INFOAXIS = 2754; // 軸アドレスの計算用
                    const int D_AXIS_TO_INFOAXIS_WORD_SIZE = 32;

                    const int D_AXIS_TO_MANUAL_CONTROL_TYPE = 5954; // 軸アドレスの計算用
                    const int D_AXIS_TO_MANUAL_CONTROL_WORD_SIZE = 32;

                    const int D_AMP_BASE = 9104; // 軸 → アンプ共通番地
                    const int W_AMP_SIZE = 3 * WORD;  //アンプサイズ

                    const int D_UNIT_TO_MECHACOMMON_BASE = 12864;  //軸 → メカ共通
                    const int D_UNIT_TO_MECHACOMMON_WORD_SIZE = 128;  //軸 → メカ共通サイズ
                    mon_address = 0;

                    // Global flag words come first: 6 error words from 186, 6 warning words from
                    // 192, 4 connection words from 134, 6 running words from 144 and 6 servo-on
                    // words from 138, taking indices 0 to 27.
                    address = 186; // エラー発生フラグ
                    for (int i = 0; i < 6; i++)
                    {
                        MewtocolManager.setMoniDevice(slot_no, mon_address++, address + i, WORD, ref mon, ref cnt);
                    }

                    address = 192; // ワーニング発生フラグ
                    for (int i = 0; i < 6; i++)
                    {
                        MewtocolManager.setMoniDevice(slot_no, mon_address++, address + i,WORD, ref mon, ref cnt);
                    }

                    address = 134; // 接続フラグ
                    for (int i = 0; i < 4; i++)
                    {
                        MewtocolManager.setMoniDevice(slot_no, mon_address++, address + i, WORD, ref mon, ref cnt);
                    }

                    address = 144; // 動作中フラグ
                    for (int i = 0; i < 6; i++)
                    {
                        MewtocolManager.setMoniDevice(slot_no, mon_address++, address + i, WORD, ref mon, ref cnt);
                    }

                    address = 138; // サーボオンフラグ
                    for (int i = 0; i < 6; i++)
                    {
                        MewtocolManager.setMoniDevice(slot_no, mon_address++, address + i, WORD, ref mon, ref cnt);
                    }

                    // Only axes listed in VisibleAxes get per-axis entries; other axes add nothing
                    // here and are marked InVisible in the second pass.
                    foreach (AxisMonitor item in m_axislist)
                    {
                        if (VisibleAxes.Contains(item.No))
                        {
                            int ax = 0; // メカ軸通し番号
                            // Axis numbers up to 64 are real axes and are used directly; higher
                            // numbers are treated as virtual and placed after them, for example No
                            // 101 gives ax 65 and No 132 gives ax 96.
                            if (item.No <= 64)
                            {
                                ax = item.No;
                                item.IsVirtualAxis = false;
                            }
                            else
                            {
                                ax = (item.No - 100) + 64;
                                item.IsVirtualAxis = true;
                            }

                            int axis_address = 0; // 軸ごとアドレス
                            // Each base address is a block start plus stride times (ax-1). For ax
                            // 3: position 1904+2*2=1908, control flags 9792+32*2=9856, amp
                            // 9104+6*2=9116, and mechanical common 12864+128*2=13120.
                            axis_address = (D_AXIS_TO_POSITION + WORD * (ax - 1));
                            int axis_control_address = D_CONTROL_FLAGS_BASE + D_AXIS_TO_CONTROL_WORD_SIZE * (ax - 1);
                            int axis_amp_address = D_AMP_BASE + W_AMP_SIZE * (ax - 1);
                            int axis_mechacommon_address = D_UNIT_TO_MECHACOMMON_BASE + D_UNIT_TO_MECHACOMMON_WORD_SIZE * (ax - 1);

                            // The first per-axis entry reads the same address for every axis, and
                            // in the second pass it supplies the word whose bit 14 decides
                            // MonitorValueSize.
                            address = D9640 + 8;
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address, WORD, ref mon, ref cnt); //  モニタ値サイズ
                            address = axis_control_address + 24;
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address , WORD, ref mon, ref cnt); //  制御モード
                            address = axis_amp_address + 00;
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address , WORD, ref mon, ref cnt); //   同期マスター軸
                            address = axis_amp_address + 01;
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address , WORD, ref mon, ref cnt); //   同期出力
                            address = axis_control_address + 16;
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address, WORD, ref mon, ref cnt); //   テーブルNo
                            address = axis_control_address + 17;
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address, WORD, ref mon, ref cnt); //   補助出力コード
                            address = axis_control_address + 18;
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address, WORD, ref mon, ref cnt); //   反復補助出力カウント現在値
                            // One word per axis starting at 2544, for example ax 3 reads 2546.
                            address = 2544 + (ax - 1);
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address, WORD, ref mon, ref cnt); // 反復繰り返し動作回数
                            address = axis_control_address + 20;
                            // Size WORD*2 registers a double-word read; the second pass takes it
                            // back as a single int.
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address , WORD * 2, ref mon, ref cnt); //   モニタ値(Dword)

                            address = axis_mechacommon_address ;
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address , WORD, ref mon, ref cnt); // 単位コード

                            address = axis_control_address + 22;
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address , WORD * 2, ref mon, ref cnt); //   換算値(Dword)

                            address = axis_mechacommon_address + 28;
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address , WORD, ref mon, ref cnt); // 実速度判定値単位

                            // Virtual axes skip these four entries, and the second pass skips the
                            // same four reads for them.
                            if (!item.IsVirtualAxis)
                            {
                                address = axis_control_address + 14;
                                MewtocolManager.setMoniDevice(slot_no, mon_address++, address , WORD * 2, ref mon, ref cnt); //   偏差(Dword)
                                address = axis_control_address + 13;
                                MewtocolManager.setMoniDevice(slot_no, mon_address++, address , WORD, ref mon, ref cnt); //   実速度

                                address = axis_address;
                                MewtocolManager.setMoniDevice(slot_no, mon_address++, address, WORD * 2, ref mon, ref cnt); //  実速度(Dword)

                                address = axis_control_address + 12;
                                MewtocolManager.setMoniDevice(slot_no, mon_address++, address , WORD, ref mon, ref cnt); //  トルク指令
                            }

                            // Error code low and high words sit at a stride of 32 from 2754, for
                            // example 2818 for ax 3; the warning words below use 5954 the same
                            // way, giving 6018 for ax 3.
                            address = D_AXIS_TO_INFOAXIS + D_AXIS_TO_INFOAXIS_WORD_SIZE * (ax - 1);
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address , WORD, ref mon, ref cnt); //  エラーコード下位
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address + 1 , WORD, ref mon, ref cnt); //  エラーコード上位

                            address = D_AXIS_TO_MANUAL_CONTROL_TYPE + D_AXIS_TO_MANUAL_CONTROL_WORD_SIZE * (ax - 1);
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address, WORD, ref mon, ref cnt); //  ワーニングコード下位
                            MewtocolManager.setMoniDevice(slot_no, mon_address++, address + 1, WORD, ref mon, ref cnt); //  ワーニングコード上位
                        }
                    }
                    // Tells the exchange how many entries of dev2 are filled.
                    mon.i_size = cnt;
                    // A non-zero result counts as a failed exchange: the worker is flagged for
                    // cancellation and false makes the loop call errorClose.
                    if (MewtocolManager.RecGoMonitorData(ref mon) != 0)
                    {
                        m_worker.CancelAsync(); 
                        return false;
                    }
                    //アプリケーションを閉じる処理
                    if (m_worker.CancellationPending) 
                    { 
                       // Returning before any decoding lets the loop see the pending cancel
                       // without updating any AxisMonitor.
                       return true;
                    }

                    //-----------------------------------
                    // 取得データ/データモニタウィンドウ反映の確認
                    //-----------------------------------
                    short[] ERON_P = new short[6]; // エラー発生フラグ
                    short[] WON_P = new short[6]; 
                    short[] busy = new short[4];
                    short[] MOVE_P = new short[6];
                    short[] SVON_P = new short[6];
                    if (m_axislist != null)
                    {

                        // The second pass restarts at index 0 and reads the 28 flag words in the
                        // order they were registered.
                        mon_address = 0;
                        for (int i = 0; i < 6; i++)
                        {
                            ERON_P[i] = (short)MewtocolManager.getMoniData(mon_address++, ref mon);
                        }
                        for (int i = 0; i < 6; i++)
                        {
                            WON_P[i] = (short)MewtocolManager.getMoniData(mon_address++, ref mon);
                        }
                        for (int i = 0; i < 4; i++)
                        {
                            busy[i] = (short)MewtocolManager.getMoniData(mon_address++, ref mon);
                        }
                        for (int i = 0; i < 6; i++)
                        {
                            MOVE_P[i] = (short)MewtocolManager.getMoniData(mon_address++, ref mon);
                        }
                        for (int i = 0; i < 6; i++)
                        {
                            SVON_P[i] = (short)MewtocolManager.getMoniData(mon_address++, ref mon);
                        }
                        // Each visible axis recomputes ax and IsVirtualAxis exactly as in the
                        // first pass, so its reads line up with its registrations.
                        foreach (AxisMonitor item in m_axislist)
                        {
                            if (VisibleAxes.Contains(item.No))
                            {
                                int ax = 0; // メカ軸通し番号
                                if (item.No <= 64)
                                {
                                    ax = item.No;
                                    item.IsVirtualAxis = false;
                                }
                                else
                                {
                                    ax = (item.No - 100) + 64;
                                    item.IsVirtualAxis = true;
                                }

                                // For real axes, the connection bit at ax-1 decides IsConnect;
                                // virtual axes always count as connected.
                                item.IsConnect = true;
                                item.IsBusy = false;
                                if (!item.IsVirtualAxis)
                                {
                                    if (CommonFunc.checkBitFlag(busy, (ushort)(ax - 1)))
                                        item.IsConnect = true;
                                    else
                                        item.IsConnect = false;
                                }
                                else
                                {
                                    item.IsConnect = true;
                                }

                                // The running bit at ax-1 decides IsBusy for both real and virtual
                                // axes.
                                if (CommonFunc.checkBitFlag(MOVE_P, (ushort)(ax - 1)))
                                    item.IsBusy = true;
                                else
                                    item.IsBusy = false;


                                // Precedence is error bit, then warning bit, then not connected,
                                // running or stop. Encoder axes then replace that last result with
                                // Running or None, using the servo-on bit for real axes and the
                                // running bit for virtual axes.
                                if (CommonFunc.checkBitFlag(ERON_P, (ushort)(ax - 1)))
                                    item.StatusType = CommonConst.AxisStatusTypes.Error;
                                else if (CommonFunc.checkBitFlag(WON_P, (ushort)(ax - 1)))
                                    item.StatusType = CommonConst.AxisStatusTypes.Warning;
                                else
                                {
                                    if (!item.IsConnect)
                                        item.StatusType = CommonConst.AxisStatusTypes.NotConnected;
                                    else if (item.IsBusy)
                                        item.StatusType = CommonConst.AxisStatusTypes.Running;
                                    else
                                        item.StatusType = CommonConst.AxisStatusTypes.Stop;
                                        
                                    if (item.IsEncorderAxis)
                                    {
                                        if (!item.IsVirtualAxis)
                                        {
                                            if (CommonFunc.checkBitFlag(SVON_P, (ushort)(ax - 1)))
                                                item.StatusType = CommonConst.AxisStatusTypes.Running;
                                            else
                                                item.StatusType = CommonConst.AxisStatusTypes.None;
                                        }
                                        else
                                        {
                                            if (CommonFunc.checkBitFlag(MOVE_P, (ushort)(ax - 1)))
                                                item.StatusType = CommonConst.AxisStatusTypes.Running;
                                            else
                                                item.StatusType = CommonConst.AxisStatusTypes.None;
                                        }
                                    }
                                }

                                // Bit 14 of this word selects a 2-word monitor value size; if it
                                // is clear, the size is 1 word.
                                ushort[] ctrl_flags_manual = new ushort[1];
                                ctrl_flags_manual[0] = (ushort)MewtocolManager.getMoniData(mon_address++, ref mon);
                                if(CommonFunc.checkBitFlag(ctrl_flags_manual, (ushort)14))
                                    item.MonitorValueSize = CMIntegrator.Models.McCommonSetting.ValueWordSize.SizeIs2word;
                                else
                                    item.MonitorValueSize = CMIntegrator.Models.McCommonSetting.ValueWordSize.SizeIs1word;
                                
                                // Seven known codes (0x00 to 0x04, 0x10 and 0x20) map to resource
                                // strings; any other code shows dashes.
                                item.ControlMode_Current = string.Empty;
                                int nCode = (int)MewtocolManager.getMoniData(mon_address++, ref mon);
                                switch (nCode)
                                { 
                                    case 0x00:
                                        item.ControlMode_Current = Resources.CM4001_00_00010;
                                        break;
                                    case 0x01:
                                        item.ControlMode_Current = Resources.CM4001_00_00020;
                                        break;
                                    case 0x02:
                                        item.ControlMode_Current = Resources.CM4001_00_00030;
                                        break;
                                    case 0x03:
                                        item.ControlMode_Current = Resources.CM4001_00_00090;
                                        break;
                                    case 0x04:
                                        item.ControlMode_Current = Resources.CM4001_00_00100;
                                        break;
                                    case 0x10:
                                        item.ControlMode_Current = Resources.CM4001_00_00040;
                                        break;
                                    case 0x20:
                                        item.ControlMode_Current = Resources.CM4001_00_00050;
                                        break;
                                    default:
                                        item.ControlMode_Current = "--------";
                                        break;

                                }

                                int nSyncAxisNo = (int)MewtocolManager.getMoniData(mon_address++, ref mon);
                                // The low 15 bits hold the master axis number and the top bit is a
                                // separate flag. For example, raw 0x8042 gives master 66, which is
                                // shown as virtual axis No (66-64)+100 = 102, with the top bit
                                // set.
                                int nSyncAxisNo2 = nSyncAxisNo & 0x7FFF;
                                // A master outside 1..96 means there is no valid master: the
                                // number is 0, the text is dashes and synchronization changes are
                                // disabled.
                                if(nSyncAxisNo2 <= 0 || nSyncAxisNo2 > 96)
                                {
                                    item.SynchronizationMasterAxisNo = 0;
                                    item.SynchronizationMasterAxis = "--------";
                                    item.IsEnabledChangeSynchronization = false;
                                }
                                else if(nSyncAxisNo2>0 && nSyncAxisNo2<=64)
                                {
                                    item.SynchronizationMasterAxisNo = nSyncAxisNo2;
                                    // When the master number equals this axis's own number, a
                                    // separate resource string replaces the formatted axis name.
                                    if (item.No == nSyncAxisNo2)
                                        item.SynchronizationMasterAxis =Resources.CM0000_00_00270;
                                    else
                                        item.SynchronizationMasterAxis = string.Format(Resources.CM0000_00_00230,nSyncAxisNo2.ToString());
                                    item.IsEnabledChangeSynchronization = true;
                                }
                                else if(nSyncAxisNo2>64 && nSyncAxisNo2<=96)
                                {
                                    // This reverses the first-pass mapping: ax 65 to 96 goes back
                                    // to axis numbers 101 to 132.
                                    item.SynchronizationMasterAxisNo = (nSyncAxisNo2-64) + 100;
                                    if (item.No == (nSyncAxisNo2 - 64) + 100)
                                        item.SynchronizationMasterAxis = Resources.CM0000_00_00270;
                                    else
                                        item.SynchronizationMasterAxis = string.Format(Resources.CM0000_00_00220, (nSyncAxisNo2 - 64).ToString());
                                    item.IsEnabledChangeSynchronization = true;
                                }
                                else
                                {
                                    item.SynchronizationMasterAxisNo = 0;
                                    item.SynchronizationMasterAxis = "--------";
                                    item.IsEnabledChangeSynchronization = false;
                                }
                                
                                // The word is always read to keep the index sequence aligned, but
                                // it is decoded only when a valid master exists.
                                ushort[] controlWord = new ushort[1];
                                controlWord[0] = (ushort)MewtocolManager.getMoniData(mon_address++, ref mon);
                                if(nSyncAxisNo2>0 && nSyncAxisNo2<=96)
                                {
                                    // Bits 0, 1 and 2 each append a resource string, joined with
                                    // "+". For example, bits 0 and 2 set give the first and third
                                    // strings; no bits set gives dashes.
                                    bool bretThermistor = CommonFunc.checkBitFlag(controlWord,(ushort)0);
                                    bool bretOver = CommonFunc.checkBitFlag(controlWord,(ushort)1);
                                   bool bretUnder = CommonFunc.checkBitFlag(controlWord,(ushort)2);

                                    item.SynchronousOutput = string.Empty;
                                    if(bretThermistor)
                                    {
                                        item.SynchronousOutput += CMIntegrator.Properties.Resources.CM4001_00_00060;
                                    }
                                    if(bretOver)
                                    {
                                        if (item.SynchronousOutput.Length > 0)
                                            item.SynchronousOutput += "+";
                                        item.SynchronousOutput += CMIntegrator.Properties.Resources.CM4001_00_00070;
                                    }
                                    if(bretUnder)
                                    {
                                        if (item.SynchronousOutput.Length > 0)
                                            item.SynchronousOutput += "+";
                                        item.SynchronousOutput += CMIntegrator.Properties.Resources.CM4001_00_00080;
                                    }
                                    if (item.SynchronousOutput.Length == 0)
                                        item.SynchronousOutput = "--------";
                                    
                                }
                                else
                                {
                                    item.SynchronousOutput = "--------";
                                }

                                if(nSyncAxisNo2>0 && nSyncAxisNo2<=96)
                                {
                                    // The top bit of the raw, unmasked sync word selects between
                                    // two status strings.
                                    if ((nSyncAxisNo & 0x8000) > 0)
                                        item.SynchronizationStatus = Resources.CM4003_00_00020;
                                    else
                                        item.SynchronizationStatus = Resources.CM0000_00_00280;
                                }
                                else
                                {
                                    item.SynchronizationStatus = "--------";
                                }

                                // Four single words, in registration order: table number,
                                // auxiliary output code, current repeat count and repeat count.
                                item.TableNo =(ushort)MewtocolManager.getMoniData(mon_address++, ref mon);
                                item.AuxiliaryOutputCode =(ushort)MewtocolManager.getMoniData(mon_address++, ref mon);
                                item.PositioningTableRepeatCount_Current =(ushort)MewtocolManager.getMoniData(mon_address++, ref mon);
                                item.PositioningRepeatCount =(ushort)MewtocolManager.getMoniData(mon_address++, ref mon);

                                // The value comes from the 2-word read, and the unit name is then
                                // looked up from the unit code read next.
                                item.Value = (int)MewtocolManager.getMoniData(mon_address++, ref mon);
                                item.UnitCode = (ushort)MewtocolManager.getMoniData(mon_address++, ref mon);
                                item.Unit = CommonFunc.getUnitNameByOuterCD(item.UnitCode);
                                item.ConversionValue =  (int)MewtocolManager.getMoniData(mon_address++, ref mon); 
                                ushort[] ctrl_flags_4 = new ushort[1];
                                ctrl_flags_4[0] = (ushort)MewtocolManager.getMoniData(mon_address++, ref mon);
                                // Bit 4 chooses command units per second; if it is clear, the unit
                                // is rpm divided by 10.
                                if (CommonFunc.checkBitFlag(ctrl_flags_4, (ushort)4))
                                    item.ActualSpeedJudgementValueUnit = CMIntegrator.Models.AxisParameter.JudgementValueUnit.CommandUnitPerSecond;
                                else
                                    item.ActualSpeedJudgementValueUnit = CMIntegrator.Models.AxisParameter.JudgementValueUnit.RpmDividedBy10;

                                if (!item.IsVirtualAxis)
                                {
                                    // Read only for real axes, matching the four registrations.
                                    // Torque is stored in tenths, for example raw -153 becomes
                                    // -15.3.
                                    item.Deviation = (int)MewtocolManager.getMoniData(mon_address++, ref mon);
                                    item.ActualSpeed = (Int16)MewtocolManager.getMoniData(mon_address++, ref mon);
                                    item.ActualSpeed2Word = (Int32)MewtocolManager.getMoniData(mon_address++, ref mon);
                                    item.TorqueDirective = ((Int16)MewtocolManager.getMoniData(mon_address++, ref mon))/10.0;
                                }
                                else
                                {
                                    item.Deviation = 0;
                                    item.ActualSpeed = 0;
                                    item.TorqueDirective = 0;
                                }

                                // The code is shown as the high word then the low word, each as
                                // 4-digit hex; for example high 0x0012 and low 0x0003 give
                                // 0012-0003, and both zero gives dashes.
                                int nLowData = (int)MewtocolManager.getMoniData(mon_address++, ref mon);
                                int nHeightData = (int)MewtocolManager.getMoniData(mon_address++, ref mon);
                                if (nLowData != 0 || nHeightData != 0)
                                    item.ErrorCode = nHeightData.ToString("X4") + "-" + nLowData.ToString("X4");
                                else
                                    item.ErrorCode = "--------";
                                
                                // The warning code uses the same high-low hex format and the same
                                // dashes rule as the error code.
                                int nLowDataW = (int)MewtocolManager.getMoniData(mon_address++, ref mon);
                                int nHeightDataW = (int)MewtocolManager.getMoniData(mon_address++, ref mon);
                                if (nLowDataW != 0 || nHeightDataW != 0)
                                    item.WarningCode = nHeightDataW.ToString("X4") + "-" + nLowDataW.ToString("X4");
                                else
                                    item.WarningCode = "--------";
                            }
                            else
                            {
                                // Hidden axes keep their other properties unchanged and only get
                                // the InVisible status.
                                item.StatusType = CommonConst.AxisStatusTypes.InVisible;
                            }
                        }
                    }
                    //アプリケーションを閉じる処理
                    if (m_worker.CancellationPending)
                    {
                        // A pending cancel returns before m_evComplete is set for this cycle.
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported and false is returned, which makes the loop call
                // errorClose.
                CommonFunc.ProcException(ex, true);
                return false;
            }
            // Set after each completed cycle, in addition to the set at the end of
            // m_worker_DoWork.
            m_evComplete.Set();

            return true;
        }
        #endregion
    }
}
