/*
 * Provides derived view models with Exit, OK and Back commands, a guidance text property,
 * message-box helpers and a window-transition helper. The commands are created lazily on first
 * read and call virtual Execute and CanExecute methods, so subclasses change their behaviour by
 * overriding those methods rather than replacing the commands. Every user-visible action goes
 * through the Livet Messenger. The view needs matching message triggers, with the key Information
 * for message boxes and the caller's key for transitions, for anything to be shown.
 */
using Livet.Commands;
using Livet.Messaging;
using Livet.Messaging.Windows;
using System;
using System.Linq;
using System.Windows;

namespace CMTimeChart.ViewModels
{
    /// <summary>
    /// 全ViewModel用基底クラス
    /// </summary>
    public class ViewModelBase : Livet.ViewModel
    {
        /// <summary> Viewを表示時の実行モード </summary>
        protected enum ShowWindowMode : int
        {
            /// <summary>
            /// ShowDialog neither hides nor closes the calling window, and ShowWindow checks the
            /// other two modes by name.
            /// </summary>
            ShowDialog = 0,             //モーダル表示
            ShowAndHide = 1,            //表示して、ビューは隠す
            ShowAndClose = 2            //表示して、ビューを閉じる
        }

        #region Command

        private ViewModelCommand m_cmdExit;
        public ViewModelCommand ExitCommand
        {
            get
            {
                // The command is created on first read and reused afterwards, so every binding
                // gets the same instance, wired to ExecuteExit and CanExecuteExit.
                if (m_cmdExit == null)
                {
                    m_cmdExit = new ViewModelCommand(ExecuteExit, CanExecuteExit);
                }
                return m_cmdExit;
            }
            set
            {
                // Assigning the same instance returns early, so no redundant PropertyChanged is
                // raised. OkCommand and BackCommand follow the same pattern.
                if (m_cmdExit == value)
                    return;
                m_cmdExit = value;
                RaisePropertyChanged("ExitCommand");
            }
        }


        private ViewModelCommand m_cmdOk;
        public ViewModelCommand OkCommand
        {
            get
            {
                if (m_cmdOk == null)
                {
                    m_cmdOk = new ViewModelCommand(ExecuteOK, CanExecuteOK);
                }
                return m_cmdOk;
            }
            set
            {
                if (m_cmdOk == value)
                    return;
                m_cmdOk = value;
                RaisePropertyChanged("OkCommand");
            }
        }

        private ViewModelCommand m_cmdBack;
        public ViewModelCommand BackCommand
        {
            get
            {
                if (m_cmdBack == null)
                {
                    m_cmdBack = new ViewModelCommand(ExecuteBack, CanExecuteBack);
                }
                return m_cmdBack;
            }
            set
            {
                if (m_cmdBack == value)
                    return;
                m_cmdBack = value;
                RaisePropertyChanged("BackCommand");
            }
        }
        #endregion


        #region View

        /// <summary> プロパティフィールド：GuidanceInformation:案内情報</summary>
        private string guidanceInformation = string.Empty;
        /// <summary> プロパティ：GuidanceInformation:案内情報</summary>
        public string GuidanceInformation
        {
            get
            {
                return this.guidanceInformation;
            }

            set
            {
                // An equal string returns early, so setting the same text twice raises one
                // notification, not two.
                if (this.guidanceInformation == value)
                    return;
                this.guidanceInformation = value;
                this.RaisePropertyChanged("GuidanceInformation");
            }
        }
        #endregion

        #region Initialize

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ViewModelBase()
        {

        }

        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void Initialize()
        {

        }

        #endregion

        #region Method
        public void ShowMessageBox(String p_Message, String p_Caption)
        {
            // The message carries the key Information, and only a view trigger listening for that
            // key acts on it.
            var message = new InformationMessage(p_Message, p_Caption, "Information");

            this.Messenger.Raise(message);
        }

        public void ShowMessageBox(String p_Message, String p_Caption, MessageBoxImage p_MessageBoxImage)
        {
            // This overload also passes the icon, and it is routed by the same Information key.
            var message = new InformationMessage(p_Message, p_Caption, p_MessageBoxImage, "Information");

            this.Messenger.Raise(message);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Dispose時の処理 子クラスのオーバーライド用
        /// </summary>
        /// <param name="disposing">マネージリソースを破棄する場合はtrue</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        #region Meeage発生時の処理

        /// <summary>
        /// 終了ボタン押下時処理
        /// </summary>
        protected  virtual void ExecuteExit()
        {
            // The bound window is asked to close through a Livet window action; overrides can run
            // their own checks before calling this.
            var message = new WindowActionMessage(WindowAction.Close);

            this.Messenger.Raise(message);
        }
        /// <summary>
        /// 終了ボタン押下可否
        /// </summary>
        /// <returns></returns>
        protected virtual bool CanExecuteExit()
        {
            // By default Exit is always enabled, and OK and Back below are enabled too.
            return true;
        }

        /// <summary>
        /// OKボタンコマンド
        /// </summary>
        protected virtual void ExecuteOK()
        {
        }
        /// <summary>
        /// OKボタン押下可否
        /// </summary>
        /// <returns></returns>
        protected virtual bool CanExecuteOK()
        {
            return true;
        }


        /// <summary>
        /// Backボタンコマンド
        /// </summary>
        protected virtual void ExecuteBack()
        {
        }
        /// <summary>
        /// Backボタン押下可否
        /// </summary>
        /// <returns></returns>
        protected virtual bool CanExecuteBack()
        {
            return true;
        }

        /// <summary>
        /// Windowを表示する共通処理
        /// </summary>
        /// <param name="mode">実行モード</param>
        /// <param name="viewmodel">表示するViewModelのインスタンス</param>
        /// <param name="strMessageKey">メッセージキー</param>
        protected void ShowWindow(ShowWindowMode mode, Livet.ViewModel viewmodel, String strMessageKey)
        {
            //--------------------
            //Windowを二度表示するとエラーが発生するので、
            //先にWindowを非表示または発動元のWindowを閉じます。
            //--------------------

            //アクティブなWindowを取得する
            //LINQ構文は.Netframework3.5から使用可能になります。
            var win = Application.Current.Windows.OfType<Window>().SingleOrDefault(window => window.IsActive);

            // The active window is taken before the transition. SingleOrDefault returns null when
            // no window is active and throws when more than one is. For ShowAndHide and
            // ShowAndClose the caller is hidden first, so the same window is never shown twice.
            try
            {
                if (mode == ShowWindowMode.ShowAndHide || mode == ShowWindowMode.ShowAndClose)
                {
                    win.Hide();
                }

                var message = new TransitionMessage(viewmodel, strMessageKey);
                // The TransitionMessage carries the target view model, and the view's trigger for
                // strMessageKey decides how the new window is opened.
                this.Messenger.Raise(message);

                //Window表示処理後にWindowを閉じる
                if (mode == ShowWindowMode.ShowAndClose)
                {
                        // The caller is closed only after Raise returns.
                        win.Close();
                }
            }
            finally
            {
                //Window表示処理後にWindow非表示の場合は、発動元のWindowを再表示する
                if (mode == ShowWindowMode.ShowAndHide)
                {
                    // This sits in finally, so for ShowAndHide the calling window is shown again
                    // even if the transition throws.
                    win.Show();
                }
            }
        }



        #endregion

    }
}
