/*
 * Runs a caller-supplied action on a BackgroundWorker while a splash window is shown, and closes
 * that window when the action ends or the user cancels. The constructor wires both worker handlers
 * and starts the work straight away, so the action is already running when the view binds. On
 * completion, Complete records whether the run ended without cancellation or error, CloseWin is
 * set, and a Close window message goes out through the Livet messenger. Cancel marks the view
 * model cancelled, can log and abort a communication work-area write through MewtocolManager, and
 * then sends the same Close message.
 */
using Livet.Commands;
using Livet.Messaging.Windows;
using System;
using System.ComponentModel;

namespace CMTimeChart.ViewModels
{
    public class ProcessingSplashViewModel : ViewModelBase
    {
        bool isCanceld;
        private BackgroundWorker wBackgroundWorker = new BackgroundWorker();
        private String message;
        private object result;
        private bool cancelable = true;
        ViewModelCommand cancelCommand;
        ViewModelCommand closeCommand;
        private Action action;
        /// <summary>
        /// Receives the out result of the work-area write abort in Cancel and is read back through
        /// Response.
        /// </summary>
        private short m_Response;

        /// <summary>
        /// Both handlers are attached before RunWorkerAsync, so the completion event cannot be
        /// missed; the action starts on a worker thread as soon as the instance exists.
        /// </summary>
        public ProcessingSplashViewModel(string p_Message, Action action)
        {
            this.Message = p_Message;
            this.action = action;
            Complete = false;
            CloseWin = false;

            //バックグランド処理を行う部分の作成
            wBackgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            //バックグランド処理が終わった時の処理を行う部分の作成
            wBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);

            //バックグラウンド処理スタート
            wBackgroundWorker.RunWorkerAsync();
        }


        public static Views.ProcessingSplash ProcessWindow { get; set; }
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
        public bool Complete { get; private set; }

        /// <summary>
        /// Set only by the completion handler, so it is true when the window closes because the
        /// work finished and stays false when it closes through Cancel or CloseCommand.
        /// </summary>
        public bool CloseWin { get; private set; }

        public bool IsCanceld
        {
            get
            { return this.isCanceld; }
            set
            {
                if (this.isCanceld == value)
                    return;
                this.isCanceld = value;
                this.RaisePropertyChanged("IsCanceld");
                // Re-evaluates CanCancel, so the cancel button disables after the first cancel.
                CancelCommand.RaiseCanExecuteChanged();
            }
        }
        public String Message
        {
            get
            { return this.message; }
            set
            {
                if (this.message == value)
                    return;
                this.message = value;
                this.RaisePropertyChanged("Message");
            }
        }

        public object Result
        {
            get { return result; }
        }
        public bool IsCancelable
        {
            get
            { return this.cancelable; }
            set
            {
                if (this.cancelable == value)
                    return;
                this.cancelable = value;
                this.RaisePropertyChanged("IsCancelable");
            }
        }
        public ViewModelCommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                    cancelCommand = new ViewModelCommand(Cancel, CanCancel);
                return cancelCommand;
            }
        }
        public ViewModelCommand CloseCommand
        {
            get
            {
                if (closeCommand == null)
                    closeCommand = new ViewModelCommand(Close);
                return closeCommand;
            }
        }

        /// <summary>
        /// 通信ツール用キャンセル判定
        /// </summary>
        public bool IsToolCommCancelable { get; set; } = false;

        public bool CanCancel()
        {
            return !IsCanceld;
        }
        /// <summary>
        /// IsCanceld is set before the abort, so the command is already disabled while the abort
        /// runs; the window is closed whether or not communication cancel is enabled.
        /// </summary>
        public void Cancel()
        {
            if (IsToolCommCancelable == true)
            {
                CMIntegrator.Common.MewtocolManager.WriteLogComm("Cancel(),START");
            }

            this.IsCanceld = true;

            if (IsToolCommCancelable == true)
            {
                CMIntegrator.Common.MewtocolManager.WriteLogComm("Cancel(),InAbort");
                // 通信ワークエリア書込み中断
                CMIntegrator.Common.MewtocolManager.MewCommWorkAreaCommWriteAbort(out m_Response);
                // Cleared after the abort so the shared manager no longer reports a tool
                // communication in progress.
                CMIntegrator.Common.MewtocolManager.IsCommunicatingToolComm = false;
                CMIntegrator.Common.MewtocolManager.WriteLogComm("Cancel(),END");
            }


            Close();
        }

        /// <summary>
        /// The view needs a messenger action bound to the "Close" key for this message to close the
        /// window.
        /// </summary>
        public void Close()
        {
            this.Messenger.Raise(new WindowActionMessage(WindowAction.Close, "Close"));
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// An exception thrown by the action is caught by BackgroundWorker and arrives as e.Error
        /// in the completion handler; a null action finishes at once and counts as a normal
        /// completion.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            if (this.action != null)
            {
                this.action();
            }
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //キャンセルボタンが押されたか
            if (e.Cancelled == true)
            {
                this.Complete = false;
                
            }
            //エラーが発生したか
            else if (e.Error != null)
            {
                this.Complete = false;
            }
            //正常に終了したか
            else
            {
                this.Complete = true;
                

            }
            // Applied in every branch, so the window also closes after an error.
            this.CloseWin = true;
            this.Close();
        }
    }
}
