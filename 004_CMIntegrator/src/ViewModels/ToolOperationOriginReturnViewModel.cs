/*
 * Drives the test-run tab that lets a user clear errors and warnings, switch synchronized
 * operation, start or stop an origin return, and open input dialogs for origin coordinates and
 * speed magnification on the axis selected in a shared axis list. The axis list, the selected row,
 * the busy flag and the instance used for message boxes are static, so every instance of this view
 * model shares them. Each hardware command follows the same order. It cancels the relation
 * window's background worker and pumps the message queue until that worker is idle. It then issues
 * MewtocolManager calls and restarts the worker. The relation view model must be a
 * ToolOperationWindowViewModel, because every command path casts it to that type.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Livet.Commands;

using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.Properties;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// 動作試験(ツール操作原点復帰タブ)ビューモデルクラス
    /// </summary>
    public class ToolOperationOriginReturnViewModel : AxisViewModelBase
    {
        #region フィールド

        //親インスタンスを保持
        private static ToolOperationOriginReturnViewModel m_ViewModel;
        
        //軸情報リスト
        private static AxisMonitorList m_axislist = new AxisMonitorList();
        //選択行アイテムを保持
        private static AxisMonitor activeItem;
        //データ入力画面インスタンス
        private ToolOperationInputViewModel m_InputVM;
        //中解除同期中かどうか
        private static bool m_IsProcessing = false;//誤動作防止対応

        /// <summary>
        /// <value>リレー画面ビューモデル</value>
        /// </summary>
        private ViewModelBase relationViewModel;

        #endregion

        #region コマンド
        /// <summary>
        /// Backing fields for the command properties below; each stays null until its property
        /// getter is first read.
        /// </summary>
        Livet.Commands.ListenerCommand<string> errorClearCommand;//エラ***コマンド
        Livet.Commands.ListenerCommand<string> warningClearCommand;//ワーニ***コマンド
        Livet.Commands.ListenerCommand<string> changeSynchronizationCommand;//同期解除/同期運転コマンド
        Livet.Commands.ListenerCommand<string> originCoordinateCommand;//原点座標入力コマンド
        Livet.Commands.ListenerCommand<string> startUpCommand;//走行コマンド
        Livet.Commands.ListenerCommand<string> changeSpeedMagnificationCommand;//速度倍率変更コマンド
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ToolOperationOriginReturnViewModel()
        {
            //イベント設定
            this.AddListerHandler(m_axislist);

            // App.Doc may be null, in which case the list and this instance are simply not
            // published to it.
            if (App.Doc != null)
            {
                // Hands the static axis list to the document object so other code reaches the same
                // collection this tab binds to.
                App.Doc.AxisMonitors = m_axislist;
                App.Doc.ToolOperationOriginReturn = this;
            }
        }

        #endregion
        #region バインディングプロパティ

        /// <summary>
        /// リレー画面のビューモデルを取得。
        /// </summary>
        public ViewModelBase RelationViewModel
        {
            get
            {
                return this.relationViewModel;
            }

            // Equal values return early. A new instance gets this view model's handler so its
            // AxisMonitors notifications are forwarded, and the view is told to re-read
            // AxisMonitors.
            set
            {
                if (this.relationViewModel == value)
                {
                    return;
                }
                this.relationViewModel = value;
                if (this.relationViewModel != null)
                {
                    // Removing before adding keeps the handler attached at most once to this
                    // instance even if it was subscribed earlier.
                    this.relationViewModel.PropertyChanged -= RelationViewModel_PropertyChanged;
                    this.relationViewModel.PropertyChanged += RelationViewModel_PropertyChanged;
                }
                // Raised even when the new value is null, so the binding refreshes whenever the
                // relation view model changes.
                this.RaisePropertyChanged("AxisMonitors");
            }
        }

        /// <summary>
        ///軸情報リストを取得。
        /// </summary>
        public AxisMonitorList AxisMonitors
        {
            get
            {
                return m_axislist;
            }

            // Replaces the static list shared by all instances; no change notification is raised
            // here, and App.Doc keeps whatever list the constructor gave it.
            set
            {
                if (m_axislist == value)
                {
                    return;
                }
                m_axislist = value;
            }
        }

        /// <summary>
        /// 選択行アイテムを取得。
        /// </summary>
        public AxisMonitor ActiveItem
        {
            get
            {
                return activeItem;
            }

            // The selection is static, so setting it on one instance changes ActiveItem for every
            // instance; the notification goes only through this instance.
            set
            {
                if (activeItem == value)
                {
                    return;
                }
                activeItem = value;
                this.RaisePropertyChanged("ActiveItem");
            }
        }

        /// <summary>
        ///エラ***コマンドを取得。
        /// </summary>
        public ListenerCommand<string> ErrorClearCommand
        {
            get
            {
                // Created once and then reused, so bindings always receive the same command
                // object.
                if (errorClearCommand == null)
                {
                    errorClearCommand = new ListenerCommand<string>(ErrorClear, CanErrorClearCommand);
                }
                return errorClearCommand;
            }
        }

        /// <summary>
        ///ワーニ***コマンドを取得。
        /// </summary>
        public ListenerCommand<string> WarningClearCommand
        {
            get
            {
                if (warningClearCommand == null)
                {
                    warningClearCommand = new ListenerCommand<string>(WarningClear, CanWarningClearCommand);
                }
                return warningClearCommand;
            }
        }

        /// <summary>
        ///同期解除/同期運転コマンドを取得。
        /// </summary>
        public ListenerCommand<string> ChangeSynchronizationCommand
        {
            get
            {
                if (changeSynchronizationCommand == null)
                {
                    changeSynchronizationCommand = new ListenerCommand<string>(ChangeSynchronization, CanChangeSynchronizationCommand);
                }
                return changeSynchronizationCommand;
            }
        }

        /// <summary>
        ///原点座標入力コマンドを取得。
        /// </summary>
        public ListenerCommand<string> OriginCoordinateCommand
        {
            get
            {
                if (originCoordinateCommand == null)
                {
                    originCoordinateCommand = new ListenerCommand<string>(OriginCoordinate, CanOriginCoordinateCommand);
                }
                return originCoordinateCommand;
            }
        }

        /// <summary>
        ///走行コマンドを取得。
        /// </summary>
        public ListenerCommand<string> StartUpCommand
        {
            get
            {
                if (startUpCommand == null)
                {
                    startUpCommand = new ListenerCommand<string>(StartUp, CanStartUpCommand);
                }
                return startUpCommand;
            }
        }

        /// <summary>
        ///速度倍率変更コマンドを取得。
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
        #endregion

        #region helperメソッド
        /// <summary>
        /// ViewModel初期化処理
        /// </summary>
        public override void Initialize()
        {
            //親インスタンスを保持
            m_ViewModel = this;
            // Re-arms the busy guard when the view model is initialized, and makes this instance
            // the one whose ShowMessageBox every command uses; message-box paths need Initialize
            // to have run first.
            m_IsProcessing = false;//誤動作防止対応
        }
        /// <summary>
        /// エラ***コマンドが実行可能かどうかを取得します。
        /// </summary>
        public bool CanErrorClearCommand()
        {
            // Always executable; whether anything happens is decided inside ErrorClear by the busy
            // flag and the selection.
            return true;
        }

        /// <summary>
        /// エラ***コマンドイベント
        /// </summary>
        public void ErrorClear(string parameter)
        {
            //中解除同期中
            if (m_IsProcessing)
            {
                return;
            }
            // The flag only becomes true when a row is selected; with no selection the method
            // leaves the flag false and does nothing.
            m_IsProcessing = activeItem != null;

            // While the flag is true, any other command entered through DoEvents returns at once
            // instead of issuing a second controller request.
            if (activeItem != null)
            {
                //画面がWait状態になるようにする
                Mouse.OverrideCursor = Cursors.Wait;

                //手動再取得処理のバックグラウンドワーカーが完了するまで待つように修正
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                {
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
                }

                // Spins on the UI thread, pumping Windows Forms messages, until the relation view
                // model reports its worker idle, so the controller is not addressed by both at
                // once.
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                // Checked again after pumping, because the pumped messages may have replaced
                // Worker; when it is null the method returns immediately without sending the
                // clear.
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                // A nonzero result from the error clear for the selected axis number takes this
                // early path: wait for idle, restart the worker, restore the cursor and release
                // the flag.
                if (MewtocolManager.MewErrorClearOnly(activeItem.No) != 0)
                {
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    // This null test cannot fail after the return above; the worker is restarted
                    // so background monitoring resumes.
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    // Clearing OverrideCursor returns the mouse pointer to each element's own
                    // cursor.
                    Mouse.OverrideCursor = null;
                    m_IsProcessing = false;//誤動作防止対応

                    return;
                }

                //画面通信
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                // Success path: the same wait, restart and release as on failure. Monitoring
                // resumes only after the clear request has returned.
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                {
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                }

                //画面をWait状態解除
                Mouse.OverrideCursor = null;
                m_IsProcessing = false;//誤動作防止対応
            }
        }

        /// <summary>
        /// ワーニ***コマンドが実行可能かどうかを取得します。
        /// </summary>
        public bool CanWarningClearCommand()
        {
            return true;
        }

        /// <summary>
        /// ワーニ***コマンドイベント
        /// </summary>
        public void WarningClear(string parameter)
        {
            //中解除同期中
            if (m_IsProcessing)
            {
                return;
            }
            m_IsProcessing = activeItem != null;

            if (activeItem != null)
            {
                //画面がWait状態になるようにする
                Mouse.OverrideCursor = Cursors.Wait;

                //手動再取得処理のバックグラウンドワーカーが完了するまで待つように修正
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                {
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
                }

                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                // Same flow as ErrorClear, but it sends the warning clear for the selected axis
                // number.
                if (MewtocolManager.MewWarningClearOnly(activeItem.No) != 0)
                {
                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    Mouse.OverrideCursor = null;
                    m_IsProcessing = false;//誤動作防止対応

                    return;
                }

                //画面通信
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                {
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                }

                //画面をWait状態解除
                Mouse.OverrideCursor = null;
                m_IsProcessing = false;//誤動作防止対応
            }
        }

        /// <summary>
        /// 同期解除/同期運転コマンドが実行可能かどうかを取得します。
        /// </summary>
        public bool CanChangeSynchronizationCommand()
        {
            return true;
        }

        /// <summary>
        /// 同期解除/同期運転コマンドイベント
        /// </summary>
        public void ChangeSynchronization(string parameter)
        {
            //中解除同期中
            if (m_IsProcessing)
            {
                return;
            }
            m_IsProcessing = activeItem != null;

            if (activeItem != null)
            {
                // Starts as failure and is overwritten by each MewtocolManager call in turn:
                // pre-check, error-axis query, then the tool operation request.
                int iret = -1;

                //画面がWait状態になるようにする
                Mouse.OverrideCursor = Cursors.Wait;

                //手動再取得処理のバックグラウンドワーカーが完了するまで待つように修正
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                {
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
                }

                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                // Past this point the worker is stopped and the controller may be addressed
                // directly.
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                //バリューを格納
                AxisMonitor axis = activeItem;

                // Defaults used if the pre-check does not set them; syncType is later passed
                // unchanged to the tool operation request.
                bool bIsServoOn = false;
                bool bIsBusy = false;
                bool bIsNotOrigin = false;
                ushort syncType = 0;

                //ツール操作プレチェックの実行 
                iret = MewtocolManager.MewToolOperationPreCheck(axis.No, ref syncType, ref bIsServoOn, ref bIsBusy, ref bIsNotOrigin);
                // When the pre-check fails, no message is shown; the worker is restarted and the
                // flag is released.
                if (iret != 0)
                {
                    //画面通信
                    Mouse.OverrideCursor = null;

                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    //画面をWait状態解除
                    m_IsProcessing = false;
                    return;
                }
                //サーボON中チェック
                if (bIsServoOn)
                {
                    //画面通信
                    Mouse.OverrideCursor = null;

                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    // The worker is restarted before the warning is shown, so monitoring resumes
                    // first; this branch refuses the switch while the servo is on.
                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00190, "Control Motion Integrator", MessageBoxImage.Warning);

                    //画面をWait状態解除
                    m_IsProcessing = false;
                    return;
                }

                //現在動作中 チェック
                if (bIsBusy)
                {
                    //画面通信
                    Mouse.OverrideCursor = null;

                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    // Refused while the pre-check reports the axis busy.
                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00060, "Control Motion Integrator", MessageBoxImage.Warning);

                    //画面をWait状態解除
                    m_IsProcessing = false;
                    return;
                }

                //現在原点復帰未完 チェック
                if (axis.SynchronizationStatus != Resources.CM0000_00_00280)
                {
                    // Only when the axis is not already in synchronized operation (status text
                    // differs from resource CM0000_00_00280) does the code require a completed
                    // origin return and a non-error axis. An axis already synchronized skips both
                    // checks.
                    if (bIsNotOrigin)
                    {
                        //画面通信
                        Mouse.OverrideCursor = null;

                        while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        {
                            ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                        }

                        m_ViewModel.ShowMessageBox(Resources.DM4003_03_00070, "Control Motion Integrator", MessageBoxImage.Warning);

                        //画面をWait状態解除
                        m_IsProcessing = false;
                        return;
                    }
                    else
                    {
                        //また、軸がエラー中の場合は同期運転解除出来ない
                        bool bIsErrorAxis = false;

                        // Queries the axis error state separately; a nonzero result aborts
                        // silently, while a reported error shows warning DM4003_03_00230.
                        iret = MewtocolManager.MewIsErrorAxisOnly(axis.No,ref bIsErrorAxis);
                        if (iret != 0)
                        {
                            //画面通信
                            Mouse.OverrideCursor = null;

                            while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                            {
                                System.Windows.Forms.Application.DoEvents();
                            }

                            if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                            if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                            {
                                ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                            }

                            //画面をWait状態解除
                            m_IsProcessing = false;
                            return;
                        }

                        if (bIsErrorAxis)
                        {
                            //画面通信
                            Mouse.OverrideCursor = null;

                            while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                            {
                                System.Windows.Forms.Application.DoEvents();
                            }

                            if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                            if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                            {
                                ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                            }

                            m_ViewModel.ShowMessageBox(Resources.DM4003_03_00230, "Control Motion Integrator", MessageBoxImage.Warning);

                            //画面をWait状態解除
                            m_IsProcessing = false;
                            return;
                        }
                    }
                }

                //このパラメータが「0」になっている場合、原点復帰時に入力座標値に位置決めする
                if (axis.SynchronizationMasterAxisNo == 0)
                {
                    //画面通信
                    Mouse.OverrideCursor = null;

                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    // A master axis number of 0 means the axis has no master, so the switch is
                    // refused with a warning.
                    m_ViewModel.ShowMessageBox(
                        Resources.DM4003_03_00080,
                        "Control Motion Integrator", MessageBoxImage.Warning);

                    //画面をWait状態解除
                    m_IsProcessing = false;
                    return;
                }
                //自分自身にしてある場合、直接指令出力
                else if (axis.SynchronizationMasterAxisNo == axis.No)
                {
                    //画面通信
                    Mouse.OverrideCursor = null;

                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    // A master axis equal to the axis itself is also refused; the two resource
                    // texts are joined with a newline in one box.
                    m_ViewModel.ShowMessageBox(
                        Resources.DM4003_03_00090 + "\n"
                        + Resources.DM4003_03_00100, "Control Motion Integrator", MessageBoxImage.Warning);

                    //画面をWait状態解除
                    m_IsProcessing = false;
                    return;
                }

                //既に同期運転中の場合
                if (axis.SynchronizationStatus == Resources.CM0000_00_00280)
                {
                    //ツール操作要求の発行（説明：同期運転解除ON・操作＝奇数、同期運転解除ON中・操作＝奇数 → 原点復帰ON）
                    iret = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.ReleasedSynchronizationOn, syncType, false);
                }
                //同期運転中ではない場合
                else
                {
                    //ツール操作要求の発行（説明：通常制御中・操作＝奇数、同期運転解除OFF中・操作＝奇数 → 原点復帰ON）
                    iret = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.ReleasedSynchronizationOff, syncType, false);
                }

                // A failed request restores the cursor and releases the flag without a message.
                // The success path below does the same, but in the opposite order.
                if (iret != 0)
                {
                    //画面通信
                    Mouse.OverrideCursor = null;

                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    m_IsProcessing = false;
                    return;
                }

                //画面通信
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                {
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                }

                //画面をWait状態解除
                m_IsProcessing = false;
                // Restored last on success, after the worker has been restarted.
                Mouse.OverrideCursor = null;

            }
        }

        /// <summary>
        /// 原点座標入力コマンドが実行可能かどうかを取得します。
        /// </summary>
        public bool CanOriginCoordinateCommand()
        {
            return true;
        }
        /// <summary>
        /// 原点座標入力コマンドイベント
        /// </summary>
        public void OriginCoordinate(string parameter)
        {
            // No busy flag or worker handling here: the dialog itself applies the value. Nothing
            // happens without a selection.
            if (activeItem != null)
            {
                //操作処理実行確認画面　表示
                m_InputVM = new ToolOperationInputViewModel(activeItem, ToolOperationInputViewModel.DataType.OriginCoordinate);
                // ShowDialog mode blocks until the input window closes, so m_InputVM refers to an
                // open dialog for exactly that span.
                ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");

                // Cleared after the modal returns, so CloseInputView only acts while a dialog is
                // actually open.
                m_InputVM = null;
            }
        }

        /// <summary>
        /// 走行コマンドが実行可能かどうかを取得します。
        /// </summary>
        public bool CanStartUpCommand()
        {
            return true;
        }

        /// <summary>
        /// 走行コマンドイベント
        /// </summary>
        public void StartUp(string parameter)
        {
            //中解除同期中
            if (m_IsProcessing)
            {
                return;
            }
            // StartUp toggles: if the selected axis is already running an origin return it
            // requests a stop; otherwise, after the checks, it requests the start.
            m_IsProcessing = activeItem != null;

            if (activeItem != null)
            {
                int iret = -1;

                //画面がWait状態になるようにする
                Mouse.OverrideCursor = Cursors.Wait;

                //手動再取得処理のバックグラウンドワーカーが完了するまで待つように修正
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                {
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
                }

                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                //バリューを格納
                AxisMonitor axis = activeItem;

                bool bIsServoOn = false;
                bool bIsBusy = false;
                bool bIsNotOrigin = false;
                ushort syncType = 0;

                //ツール操作プレチェックの実行 
                iret = MewtocolManager.MewToolOperationPreCheck(axis.No, ref syncType, ref bIsServoOn, ref bIsBusy, ref bIsNotOrigin);
                // Pre-check failure aborts without a message, as in ChangeSynchronization; the
                // servo and busy warnings use different resources from that method.
                if (iret != 0)
                {
                    //画面通信
                    Mouse.OverrideCursor = null;

                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    m_IsProcessing = false;
                    return;
                }

                //サーボON中チェック
                if (bIsServoOn)
                {
                    //画面通信
                    Mouse.OverrideCursor = null;

                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00140, "Control Motion Integrator", MessageBoxImage.Warning);

                    m_IsProcessing = false;
                    return;
                }

                //現在動作中 チェック
                if (bIsBusy)
                {
                    //画面通信
                    Mouse.OverrideCursor = null;

                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00150, "Control Motion Integrator", MessageBoxImage.Warning);

                    m_IsProcessing = false;
                    return;
                }

                //現在原点復帰中 チェック
                if (axis.IsStart)
                {
                    //操作＝偶数：減速停止(原点復帰用) 

                    //ツール操作要求の発行
                    iret = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.DecelerationStopforOrigineReturn, syncType, false);
                    
                    // A stop request returning 0 or -9 marks the axis as stop-requested; any other
                    // nonzero result restarts the worker and returns without setting the flag.
                    // IsStart is not reset here.
                    if (iret != 0)
                    {
                        //エラーの場合、検出した旨を報告
                        if (iret != -9)
                        {
                            //画面通信
                            Mouse.OverrideCursor = null;

                            while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                            {
                                System.Windows.Forms.Application.DoEvents();
                            }

                            if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                            if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                            {
                                ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                            }

                            // Early exit leaves IsStart and IsDecelerationStopRequesting
                            // unchanged, so the row still shows the origin return as running.
                            m_IsProcessing = false;
                            return;
                        }
                        else
                        {
                            //ここに到達する場合、指令完了時の動作中エラーのみ。
                            //ここで落とすと画面が「待機状態」になり「停止」操作できない為、「停止要求中」フラグを立て、
                            //ユーザーが停止操作を行えるようにする。
                            activeItem.IsDecelerationStopRequesting = true;
                        }
                    }
                    else
                    {
                        //ツール操作応答の確認ができて初めて停止要求中フラグを立てる
                        // 要求結果は「成功」するが、応答が出ない場合がある為、
                        // 例え約30秒程度後であれども、応答を確認するまではフラグを立てない。
                        activeItem.IsDecelerationStopRequesting = true;
                    }
                }
                else if (bIsNotOrigin)//現在原点未完
                {
                    //画面通信
                    Mouse.OverrideCursor = null;

                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    // Starting is refused when the pre-check reports the origin not established.
                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00160, "Control Motion Integrator", MessageBoxImage.Warning);

                    m_IsProcessing = false;
                    return;
                }
                else if (axis.SynchronizationStatus == Resources.CM0000_00_00280)//同期運転中
                {
                    //画面通信
                    Mouse.OverrideCursor = null;

                    while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                    if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                    {
                        ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                    }

                    // Starting is refused while the axis status equals the synchronized-operation
                    // resource CM0000_00_00280.
                    m_ViewModel.ShowMessageBox(Resources.DM4003_03_00180, "Control Motion Integrator", MessageBoxImage.Warning);

                    m_IsProcessing = false;
                    return;
                }
                //開始要求を出す
                else
                {
                    //ツール操作要求の発行（説明：操作＝奇数：原点復帰用速度制御 → 奇数：減速停止(原点復帰用)）
                    iret = MewtocolManager.MewRequestToolOperation(axis.No, MewtocolManager.ToolOperationRequest.OriginReturn, syncType, false);

                    // For example, iret 0 or -9 falls to the else branch and sets IsStart. A value
                    // such as -1 restarts the worker and returns with IsStart untouched.
                    if ((iret != 0) && (iret != -9))
                    {
                        //画面通信
                        Mouse.OverrideCursor = null;

                        while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                        if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                        {
                            ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                        }

                        m_IsProcessing = false;
                        return;
                    }
                    else
                    {
                        //ここに到達する場合、１）正常応答　２）指令完了時の動作中エラーのみ
                        //出力後、原点復帰中フラグを立てる。
                        //時間が掛かる為、走行処理を継続する。
                        activeItem.IsStart = true;
                    }
                }

                //「原点復帰中」でない間　繰り返し
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    // Every branch that did not return (a stop request or a start request) ends
                    // here: wait for idle, restart the worker, then release the flag and cursor.
                    System.Windows.Forms.Application.DoEvents();
                }

                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                //画面通信
                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                {
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                }

                //画面をWait状態解除
                m_IsProcessing = false;
                // The cursor is restored after the flag is released, so the wait pointer stays up
                // until the worker has been restarted.
                Mouse.OverrideCursor = null;

            }
        }

        /// <summary>
        /// 速度倍率変更コマンドが実行可能かどうかを取得します。
        /// </summary>
        public bool CanChangeSpeedMagnificationCommand()
        {
            return true;
        }
        /// <summary>
        /// 速度倍率変更コマンドイベント
        /// </summary>
        public void ChangeSpeedMagnification(string parameter)
        {
            // Same dialog flow as OriginCoordinate, with the input window opened for speed
            // magnification.
            if (activeItem != null)
            {
                //操作処理実行確認画面　表示
                m_InputVM = new ToolOperationInputViewModel(activeItem, ToolOperationInputViewModel.DataType.SpeedMagnification);
                // Blocks until the dialog closes; CloseInputView can end it from elsewhere while
                // this call is still waiting.
                ShowWindow(ViewModelBase.ShowWindowMode.ShowDialog, m_InputVM, "ShowToolOperationInput");

                m_InputVM = null;
            }
        }

        /// <summary>
        /// 任意ウィンドウ終了ボタンクリック事件処理メソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="cancelEventArgs"></param>
        public void eventClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            //手動再取得処理のバックグラウンドワーカーが完了するまで待つように修正
            if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
            {
                ((ToolOperationWindowViewModel)relationViewModel).Worker.CancelAsync();
            }

            // Closing waits for the worker exactly like the commands, but without the busy flag or
            // the wait cursor.
            while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
            {
                System.Windows.Forms.Application.DoEvents();
            }

            // A null Worker after pumping ends the handler without cancelling the close and
            // without running the pre-check.
            if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

            // Filled by the all-axis pre-check below; only bIsOthersUsed affects the outcome. The
            // busy, servo and error results are read but not acted on.
            bool bIsBusy = false;               //全軸動作中
            bool bIsServoOnAllAxis = false;     //全軸サーボON
            bool bIsOthersUsed = false;         //他にソフトが監視中
            bool bIsError = false;              //全軸エラー
            ushort syncType = 0;
            //ツール操作プレチェックの実行 
            if (MewtocolManager.MewToolOperationPreCheckWithAllAxisBusyCheck(0, ref syncType, ref bIsBusy
                            , ref bIsServoOnAllAxis, ref bIsError, ref bIsOthersUsed) != 0)
            {
                // Pre-check called with axis 0 for the whole unit; a nonzero result restarts the
                // worker and lets the window close.
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                {
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                }

                return;
            }

            // When other software is reported as monitoring, the worker is restarted, a two-line
            // warning is shown and the close is cancelled.
            if (bIsOthersUsed)
            {
                while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

                if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
                {
                    ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
                }

                m_ViewModel.ShowMessageBox(
                    Resources.DM4003_03_00040 + "\n"
                    + Resources.DM4003_03_00050 , "Control Motion Integrator", MessageBoxImage.Warning);

                // Setting Cancel on the CancelEventArgs keeps the window open, so the user stays
                // on this screen.
                cancelEventArgs.Cancel = true;

                return;
            }

            //手動再取得処理のバックグラウンドワーカーが完了するまで待つように修正
            while (((ToolOperationWindowViewModel)relationViewModel).IsWorkerBusy)
            {
                System.Windows.Forms.Application.DoEvents();
            }

            // Normal close path: the worker is restarted here too, so it is left running even as
            // the window closes.
            if (((ToolOperationWindowViewModel)relationViewModel).Worker == null) return;

            if (((ToolOperationWindowViewModel)relationViewModel).Worker != null)
            {
                ((ToolOperationWindowViewModel)relationViewModel).Worker.RunWorkerAsync();
            }
            
        }

        /// <summary>
        /// 入力画面を閉じる
        /// </summary>
        public void CloseInputView()
        {
            // Ends an open input dialog from outside; any exception from ExecuteExitForOuter is
            // swallowed so the caller continues.
            try
            {
                // m_InputVM is non-null only while a dialog opened by OriginCoordinate or
                // ChangeSpeedMagnification is showing.
                if (m_InputVM != null)
                {
                    m_InputVM.ExecuteExitForOuter();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// DataModelによって使用されているリソースを解放します。
        /// </summary>
        /// <param name="disposing">マネージオブジェクトの破棄とアンマネージオブジェクトの破棄を行う場合はtrue、アンマネージオブジェクトのみの破棄を行う場合はfalse。</param>
        protected override void Dispose(bool disposing)
        {
            // relationViewModel must be set before disposal, because it is dereferenced without a
            // null test to detach the forwarding handler.
            this.relationViewModel.PropertyChanged -= RelationViewModel_PropertyChanged;

            base.Dispose(disposing);
        }


        /// <summary>
        /// リレー画面ビューモデルのプロパティ変更通知。
        /// </summary>
        private void RelationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only AxisMonitors changes on the relation view model are forwarded, re-raised under
            // the same name so this tab's list binding refreshes.
            if (e.PropertyName != "AxisMonitors")
            {
                return;
            }

            this.RaisePropertyChanged("AxisMonitors");
        }

        #endregion
    }
}
