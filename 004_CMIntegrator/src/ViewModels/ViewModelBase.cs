/*
 * Shared base for the application's Livet view models, giving each window Exit, OK and Back
 * commands, a change-notifying guidance text, and helpers that send messages to the view. Commands
 * are created lazily on first read and call protected virtual Execute/CanExecute hooks, so derived
 * classes change behavior by overriding those hooks rather than the properties. Message boxes,
 * window transitions and close requests are raised through the Messenger, while ShowWindow also
 * hides or closes the active window directly.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Livet;
using Livet.Commands;
using Livet.Messaging;
using Livet.Messaging.Windows;

namespace CMIntegrator.ViewModels
{
    public class ViewModelBase : ViewModel
    {
        private string guidanceInformation = string.Empty;

        #region ShowWindow
        /// <summary>
        /// Chooses what ShowWindow does with the window that was active before the new one opens.
        /// </summary>
        protected enum ShowWindowMode
        {
            ShowDialog = 0,					// Windowをダイアログで表示
            ShowAndHide = 1,				// ダイアログを表示して現在のダイアログを隠す
            ShowAndClose = 2,				// ダイアログを表示して現在のダイアログを閉じる
        }
        #endregion

        #region Coomandsプロパティ
        #region EndCommand

        private ViewModelCommand m_cmdExit;

        /// <summary>
        /// The command is built on first read; the setter raises change notification only when a
        /// different instance is assigned, so the view rebinds once per real change.
        /// </summary>
        public ViewModelCommand ExitCommand
        {
            get
            {
                if (m_cmdExit == null)
                {
                    m_cmdExit = new ViewModelCommand(ExecuteExit, CanExecuteExit);
                }
                return m_cmdExit;
            }
            set
            {
                if (m_cmdExit == value)
                {
                    return;
                }

                m_cmdExit = value;
                RaisePropertyChanged("ExitCommand");
            }
        }
        #endregion

        #region OkCommand

        private ViewModelCommand m_cmdOk;

        /// <summary>
        /// Same lazy pattern as ExitCommand, wired to the OK hooks.
        /// </summary>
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
                {
                    return;
                }

                m_cmdOk = value;
                RaisePropertyChanged("OkCommand");
            }
        }
        #endregion

        #region BackCommand

        private ViewModelCommand m_cmdBack;

        /// <summary>
        /// Same lazy pattern as ExitCommand, wired to the Back hooks.
        /// </summary>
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
                {
                    return;
                }

                m_cmdBack = value;
                RaisePropertyChanged("BackCommand");
            }
        }
        #endregion
        #endregion


        /// <summary>
        /// Assigning an equal string is ignored, so repeating the same text raises no notification.
        /// </summary>
        public string GuidanceInformation
        {
            get
            {
                return this.guidanceInformation;
            }
            set
            {
                if (this.guidanceInformation == value)
                {
                    return;
                }

                this.guidanceInformation = value;
                RaisePropertyChanged("GuidanceInformation");
            }
        }

        /// <summary>
        /// ViewModelを初期化する
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// メッセージボックス表示要求（通常ダイアログ）
        /// </summary>
        /// <param Name="p_Message">メッセージ</param>
        /// <param Name="p_Caption">キャプション</param>
        public void ShowMessageBox(string p_Message, string p_Caption)
        {
            // The message carries the key "Information", so only a view listening on that key
            // shows the box.
            this.Messenger.Raise(new InformationMessage(p_Message, p_Caption, "Information"));
        }

        /// <summary>
        /// メッセージボックス表示要求（通常ダイアログ / アイコン指定あり）
        /// </summary>
        /// <param Name="p_Message">メッセージ</param>
        /// <param Name="p_Caption">キャプション</param>
        /// <param Name="p_MessageBoxImage">アイコン情報</param>
        public void ShowMessageBox(string p_Message, string p_Caption, MessageBoxImage p_MessageBoxImage)
        {
            this.Messenger.Raise(new InformationMessage(p_Message, p_Caption, p_MessageBoxImage, "Information"));
        }

        #region プロテクト
        /// <summary>
        /// ダイアログ表示
        /// </summary>
        /// <param Name="mode">ShowDialog種別モード</param>
        /// <param Name="viewmodel">表示するViewModelのインスタンス</param>
        /// <param Name="strMessageKey">メッセージキー</param>
        protected void ShowWindow(ShowWindowMode mode, ViewModel viewmodel, string strMessageKey)
        {
            // ダイアログの表示前にオーナーを取得しておく
            Window l_objWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(window => window.IsActive);

            // l_objWindow was taken before anything is raised, so it is the caller's window, not
            // the new one. ShowAndHide hides it and then shows it again in the finally block.
            // ShowAndClose hides it and closes it once Raise returns. ShowDialog leaves it
            // untouched.
            try
            {
                // ShowDialogを隠すかどうかのフラグ
                if (mode == ShowWindowMode.ShowAndHide || mode == ShowWindowMode.ShowAndClose)
                {
                    l_objWindow.Hide();
                }

                // Livet resolves strMessageKey to the view-side transition action that opens the
                // window for viewmodel.
                this.Messenger.Raise(new TransitionMessage(viewmodel, strMessageKey));

                // ダイアログを閉じるかどうかのフラグ
                if (mode == ShowWindowMode.ShowAndClose)
                {
                    l_objWindow.Close();
                }
            }
            finally
            {
                if (mode == ShowWindowMode.ShowAndHide)
                {
                    // Running in finally restores the previous window even when Raise throws.
                    l_objWindow.Show();
                }
            }
        }
        #endregion

        /// <summary>
        /// Adds nothing to Livet's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region ExitCommand

        protected virtual void ExecuteExit()
        {
            // The default exit asks the view to close its window; VersionInfoWindowViewModel
            // reuses it for OK.
            this.Messenger.Raise(new WindowActionMessage(WindowAction.Close));
        }

        protected virtual bool CanExecuteExit()
        {
            // All three CanExecute hooks return true, so the commands stay enabled unless a
            // derived class overrides them.
            return true;
        }
        #endregion

        #region OkCommand
        /// <summary>
        /// Empty by default; OK and Back do nothing until a derived class overrides these.
        /// </summary>
        protected virtual void ExecuteOK()
        {
        }

        protected virtual bool CanExecuteOK()
        {
            return true;
        }
        #endregion

        #region BackCommand
        protected virtual void ExecuteBack()
        {
        }

        protected virtual bool CanExecuteBack()
        {
            return true;
        }
        #endregion
    }
}
