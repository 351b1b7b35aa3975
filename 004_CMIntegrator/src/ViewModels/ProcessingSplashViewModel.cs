/*
 * Shows a processing window while a supplied action runs on a BackgroundWorker thread, and closes
 * the window when the action ends. The worker starts in the constructor, so the action begins as
 * soon as the view model is created, before any view binds to it. On completion the handler sets
 * Complete and CloseWin and calls Close, which raises a Livet window close message keyed "Close".
 * The cancel button takes the same close path after setting IsCanceld and, when
 * IsToolCommCancelable is set, aborting tool communication through MewtocolManager. Response holds
 * the result code written by that abort call.
 */
using System;
using System.ComponentModel;
using Livet.Commands;
using Livet.Messaging.Windows;
using CMIntegrator.Common;
using CMIntegrator.Properties;
using CMIntegrator.Views;
using System.Windows;

namespace CMIntegrator.ViewModels
{
    /// <summary>
    /// 処理中画面のViewModel
    /// コメントを表示中で処理を実行する
    /// キャンセルが必要な処理は_backgroundWorker_DoWorkで実装
    /// Livet1.2だが、MessengerでCloseをするとCloseがとまる気がしてので、イベント用のメソッドを自前で作成
    /// </summary>
    public class ProcessingSplashViewModel : ViewModelBase
    {
        /// <summary>
        /// キャンセル中
        /// </summary>
        private bool isCanceld = false;
        /// <summary>
        /// メッセージテキスト
        /// </summary>
        private string message;
        /// <summary>
        /// バックグラウンド動作
        /// </summary>
        private BackgroundWorker wBackgroundWorker = new BackgroundWorker();
        /// <summary>
        /// 処理結果
        /// </summary>
        private object result;
        /// <summary>
        /// キャンセルボタン
        /// </summary>
        private ViewModelCommand cancelCommand;
        /// <summary>
        /// 閉じるボタン
        /// </summary>
        private ViewModelCommand closeCommand;
        /// <summary>
        /// 処理中画面内で実行する処理
        /// </summary>
        private Action action;
        /// <summary>
        /// 処理中画面内で実行する処理の結果
        /// </summary>
        private short m_Response;
        /// <summary>
        /// キャンセル可能かどうか
        /// </summary>
        private bool cancelable = true;

        /// <summary>
        /// 処理中画面
        /// </summary>
        public static ProcessingSplash ProcessWindow
        {
            get;
            set;
        }

        /// <summary>
        /// 処理中画面内で実行する処理の結果
        /// </summary>
        public short Response
        {
            get
            {
                return this.m_Response;
            }
            set
            {
                this.m_Response = value;
            }
        }

        /// <summary>
        /// 処理が完了したかどうか
        /// </summary>
        public bool Complete
        {
            get;
            private set;
        }

        /// <summary>
        /// 画面を閉じるかどうか
        /// </summary>
        public bool CloseWin
        {
            get;
            private set;
        }

        /// <summary>
        /// キャンセル中
        /// </summary>
        public bool IsCanceld
        {
            get { return this.isCanceld; }
            set
            {
                if (this.isCanceld == value)
                    return;
                this.isCanceld = value;
                this.RaisePropertyChanged("IsCanceld");
                // Refreshes the cancel button's enabled state, since CanCancel reads this flag;
                // once the flag is true the button is disabled.
                this.CancelCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// 表示メッセージ
        /// </summary>
        public string Message
        {
            get
            {
                return this.message;
            }
            set
            {
                if (this.message == value)
                    return;
                this.message = value;
                this.RaisePropertyChanged("Message");
            }
        }

        /// <summary>
        /// 処理結果
        /// </summary>
        public object Result
        {
            get { return this.result; }
        }

        /// <summary>
        /// キャンセルが可能かどうか
        /// </summary>
        public bool IsCancelable
        {
            get
            {
                return this.cancelable;
            }
            set
            {
                if (this.cancelable == value)
                    return;
                this.cancelable = value;
                this.RaisePropertyChanged("IsCancelable");
            }
        }

        /// <summary>
        /// キャンセルボタンコマンド
        /// </summary>
        public ViewModelCommand CancelCommand
        {
            get
            {
                if (this.cancelCommand == null)
                {
                    // Created once on first read, so every binding gets the same command, with
                    // CanCancel as its enable check.
                    this.cancelCommand = new ViewModelCommand(this.Cancel, this.CanCancel);
                }
                return this.cancelCommand;
            }
        }

        /// <summary>
        /// 閉じるボタンコマンド
        /// </summary>
        public ViewModelCommand CloseCommand
        {
            get
            {
                if (this.closeCommand == null)
                {
                    this.closeCommand = new ViewModelCommand(this.Close);
                }
                return this.closeCommand;
            }
        }

        /// <summary>
        /// 通信を中止するかどうか(true:中止する, false:中止しない)
        /// </summary>
        public bool IsToolCommCancelable { get; set; }

        /// <summary>
        /// 処理中画面を初期化
        /// </summary>
        /// <param name="p_Message">処理中に表示するメッセージ</param>
        /// <param name="action">処理中に表示される画面で実行する処理</param>
        public ProcessingSplashViewModel(string p_Message, System.Action action)
        {
            // The message and action are stored before the worker starts, so DoWork already sees
            // the action.
            this.Message = p_Message;
            this.action = action;
            this.Complete = false;
            this.CloseWin = false;
            // バックグラウンド動作の設定
            this.wBackgroundWorker.DoWork += new DoWorkEventHandler(this._backgroundWorker_DoWork);
            this.wBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this._backgroundWorker_RunWorkerCompleted);
            // From here on DoWork may run at the same time as the caller's window setup. The
            // handlers are attached just above, before the start, so completion is never missed.
            this.wBackgroundWorker.RunWorkerAsync();

        }

        /// <summary>
        /// キャンセル可能かどうか(キャンセル中はキャンセルボタン押下不可)
        /// </summary>
        /// <returns>true:キャンセルボタン押下可能, false:キャンセルボタン押下不可</returns>
        public bool CanCancel()
        {
                            // Returns false once Cancel has run, which blocks a second press.
                            return !this.IsCanceld;
        }

        /// <summary>
        /// キャンセルボタン押下時の処理
        /// </summary>
        public void Cancel()
        {
            // Logging and the abort run only when communication is flagged as cancelable;
            // otherwise Cancel just sets the flag and closes the window.
            if (this.IsToolCommCancelable)
            {
                MewtocolManager.WriteLogComm("Cancel(),START");
            }

            // Set before the abort and the close so the cancel button is disabled at once.
            this.IsCanceld = true;

            if (this.IsToolCommCancelable)
            {
                MewtocolManager.WriteLogComm("Cancel(),ViewModels.UnitUpDownLoadViewViewModel.IsUpDownLoadCommInProcessing = [" + ViewModels.UnitUpDownLoadViewViewModel.IsUpDownLoadCommInProcessing.ToString() + "]");
                MewtocolManager.WriteLogComm("Cancel(),InAbort");
                // The abort writes its result code into m_Response, which Response then exposes.
                // After it, both in-progress communication flags are cleared.
                MewtocolManager.MewCommWorkAreaCommWriteAbort(out this.m_Response);
                ViewModels.UnitUpDownLoadViewViewModel.IsUpDownLoadCommInProcessing = false;
                MewtocolManager.IsCommunicatingToolComm = false;
                MewtocolManager.WriteLogComm("Cancel(),END");
            }

            // 画面を閉じる
            this.Close();
        }

        /// <summary>
        /// 処理中画面を閉じる
        /// </summary>
        public void Close()
        {
            // 画面を閉じる
            this.Messenger.Raise(new WindowActionMessage(WindowAction.Close, "Close"));
        }

        /// <summary>
        /// オブジェクトを破棄します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// バックグラウンドで行う処理
        /// このメソッド内ではフォームのコントロールデータの
        /// 更新処理を行うことができない
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">発生したイベント データ</param>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread pool thread. An exception thrown by the action is caught by
            // BackgroundWorker and arrives as e.Error in the completion handler instead of
            // propagating.
            if (this.action != null)
            {
                this.action.Invoke();
            }
        }

        /// <summary>
        /// バックグラウンドで行う処理が終了した時のイベント
        /// </summary>
        /// <param name="sender">イベント発行元</param>
        /// <param name="e">発生したイベント データ</param>
        private void _backgroundWorker_RunWorkerCompleted(
            object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Every outcome sets CloseWin and closes the window. Complete is true only when the
            // action finished without an error or cancellation. When the worker was started from
            // the UI thread, this handler runs back on that thread.
            if (e.Cancelled)
            {
                // キャンセル処理
                this.Complete = false;
                this.CloseWin = true;
            }
            else if (e.Error != null)
            {
                this.Complete = false;
                this.CloseWin = true;
            }
            else
            {
                // 正常終了
                this.Complete = true;
                this.CloseWin = true;
            }
            // 画面を閉じる
            this.Close();
        }
    }
}
