/*
 * Holds the status bar's texts and flags as change-notifying properties. The constructor starts a
 * 300 ms System.Timers.Timer whose handler rebuilds the key-lock text from the keyboard toggle
 * states, so KeyLock is updated from a thread-pool thread rather than the UI thread.
 * InitStatusInfo builds the destination text from App.KYOKU_BAN and App.SLOT_NO and puts the
 * status into the offline state. UpdateCommunicationDestination rebuilds only the destination
 * text. Setting ConnectStatus also asks the main window's view model, through its dispatcher, to
 * refresh whether the online switch command can run.
 */
using System;
using System.Windows;
using System.Windows.Forms;        //Control.IsKeyLocked
using System.Runtime.InteropServices;
using App = CMIntegrator.App;
using System.Timers;
using CMIntegrator.Common;

namespace CMIntegrator.Models
{
    /// <summary>
    /// ステータスバー表示内容のモデルです。
    /// </summary>
    public class StatusBarInfo : Livet.NotificationObject
    {
        #region フィールド
        /// <summary>
        /// GetKeyState from user32 reports a key's state; its low-order bit is 1 while a toggle key
        /// is switched on, which IsKeyLocked below tests.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetKeyState(int nVirtKey);

        private string m_strTips = string.Empty;
        /// <summary>
        /// Initial texts shown before InitStatusInfo runs; InitStatusInfo replaces the destination,
        /// the online status and the model information.
        /// </summary>
        private string m_strCommunicationDest = Properties.Resources.CM4002_00_00020;
        private string m_strOnlineStatus = Properties.Resources.CM0000_00_00090;
        private string m_strModelInformation = "simulation/COMXX";
        private string m_strKeyLock = string.Empty;

        /// <summary>
        /// Without a SynchronizingObject the Elapsed handler runs on a thread-pool thread, so
        /// KeyLock changes are raised off the UI thread.
        /// </summary>
        private System.Timers.Timer m_timer = new System.Timers.Timer();
        private AxisParameter.AxisUnitSetting m_unit;

        private bool m_bolConnectStatus;
        private Visibility m_positionUnitVisibility;
        private Visibility m_positionSpeedVisibility;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public StatusBarInfo()
        {
            // The handler is attached before Start, so the first tick after 300 ms already updates
            // KeyLock; the timer keeps repeating because AutoReset defaults to true.
            m_timer.Elapsed += new ElapsedEventHandler(m_timer_Elapsed);
            m_timer.Interval = 300;
            m_timer.Start();
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Tipsを取得または設定します。
        /// </summary>
        public string Tips
        {
            get
            {
                return this.m_strTips;
            }
            set
            {
                if (this.m_strTips == value)
                    return;

                this.m_strTips = value;
                this.RaisePropertyChanged("Tips");
            }
        }

        /// <summary>
        /// 通信接続状態を取得または設定します。
        /// </summary>
        public bool ConnectStatus
        {
            get
            {
                return this.m_bolConnectStatus;
            }
            set
            {
                // Unlike the other setters this one has no equality check, so every assignment
                // raises ConnectStatus and refreshes the menu state, even when the value is
                // unchanged.
                this.m_bolConnectStatus = value;
                this.RaisePropertyChanged("ConnectStatus");
                var objMainFrame = App.Doc.MainFrame;
                // オンライン/オフライン切替メニューの実行可否を更新する(通信スレッドからも呼ばれる。CMTimeChart にメインフレームは無い)
                if (objMainFrame != null)
                {
                    // BeginInvoke queues the refresh on the window's dispatcher and returns
                    // without waiting, so a caller on another thread is not blocked; the cast
                    // expects the main frame's DataContext to be a MainFrameViewModel.
                    objMainFrame.Dispatcher.BeginInvoke(new Action(() => ((ViewModels.MainFrameViewModel)objMainFrame.DataContext).RaiseCanExecuteSwitchOnline()));
                }
            }
        }

        /// <summary>
        /// 通信先を取得または設定します。
        /// </summary>
        public string CommunicationDestination
        {
            get
            {
                return this.m_strCommunicationDest;
            }
            set
            {
                if (this.m_strCommunicationDest == value)
                    return;

                this.m_strCommunicationDest = value;
                this.RaisePropertyChanged("CommunicationDestination");
            }
        }

        /// <summary>
        /// 現在の単位を取得または設定します。
        /// </summary>
        public AxisParameter.AxisUnitSetting UnitSetting
        {
            get
            {
                return this.m_unit;
            }
            set
            {
                if (this.m_unit == value)
                    return;

                this.m_unit = value;
                this.RaisePropertyChanged("UnitSetting");
            }
        }

        /// <summary>
        /// オンライン状態を取得または設定します。
        /// </summary>
        public string OnlineStatus
        {
            get
            {
                return this.m_strOnlineStatus;
            }
            set
            {
                if (this.m_strOnlineStatus == value)
                    return;

                this.m_strOnlineStatus = value;
                this.RaisePropertyChanged("OnlineStatus");
            }
        }

        /// <summary>
        /// モデル情報を取得または設定します。
        /// </summary>
        public string ModelInformation
        {
            get
            {
                return this.m_strModelInformation;
            }
            set
            {
                if (this.m_strModelInformation == value)
                    return;

                this.m_strModelInformation = value;
                this.RaisePropertyChanged("ModelInformation");
            }
        }

        /// <summary>
        /// キーロックを取得または設定します。
        /// </summary>
        public string KeyLock
        {
            get
            {
                return this.m_strKeyLock;
            }
            set
            {
                if (this.m_strKeyLock == value)
                    return;

                this.m_strKeyLock = value;
                this.RaisePropertyChanged("KeyLock");
            }
        }

        /// <summary>
        /// 単位/パルス（CONTROL）を取得または設定します。
        /// </summary>
        public Visibility PositionUnitVisibility
        {
            get
            {
                return m_positionUnitVisibility;
            }
            set
            {
                if (m_positionUnitVisibility == value)
                    return;
                m_positionUnitVisibility = value;
                this.RaisePropertyChanged("PositionUnitVisibility");
            }
        }

        /// <summary>
        /// 速度/パルス・秒（CONTROL）を取得または設定します。
        /// </summary>
        public Visibility PositionSpeedVisibility
        {
            get
            {
                return m_positionSpeedVisibility;
            }
            set
            {
                if (m_positionSpeedVisibility == value)
                    return;
                m_positionSpeedVisibility = value;
                this.RaisePropertyChanged("PositionSpeedVisibility");
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// ステータスに表示する情報を初期化します。
        /// </summary>
        public void InitStatusInfo()
        {
            try
            {
                string strStation = string.Empty;

                // A KYOKU_BAN of 0 selects the local station label; any other value appends its
                // number to the other-station label. For example, KYOKU_BAN 3 and SLOT_NO 1 give
                // the other-station label followed by 3, then " - ", the slot label and 1.
                if (App.KYOKU_BAN == 0)
                {
                    strStation += CommonConst.TSTATUSBAR_INFO.STATION_LOCAL;
                }
                else
                {
                    strStation += string.Format(CommonConst.TSTATUSBAR_INFO.STATION_OTHER + "{0}", App.KYOKU_BAN); 
                }

                strStation += string.Format(" - " + CommonConst.TSTATUSBAR_INFO.SLOT_NO_NAME + "{0}", App.SLOT_NO);
                this.CommunicationDestination = strStation;
                // The status always starts offline with ConnectStatus false, so this setter also
                // triggers the online-switch command refresh; model information is then cleared.
                this.OnlineStatus = CommonConst.TSTATUSBAR_INFO.STS_OFFLINE_NAME;
                this.ConnectStatus = false;
                this.ModelInformation = string.Empty;
            }
            catch (Exception ex)
            {
                // Any exception while building the texts goes to CommonFunc.ProcException with
                // true instead of reaching the caller.
                CommonFunc.ProcException(ex, true);
            }
        }

        /// <summary>
        /// 通信先の情報を更新します。
        /// </summary>
        public void UpdateCommunicationDestination()
        {
            // Builds the same destination text as InitStatusInfo without touching the online
            // status or the connection state; it has no try/catch, so an exception here reaches
            // the caller.
            string strStation = string.Empty;

            if (App.KYOKU_BAN == 0)
            {
                strStation = CommonConst.TSTATUSBAR_INFO.STATION_LOCAL;
            }
            else
            {
                strStation = string.Format(CommonConst.TSTATUSBAR_INFO.STATION_OTHER + "{0}", App.KYOKU_BAN); 
            }

            strStation += string.Format(" - " + CommonConst.TSTATUSBAR_INFO.SLOT_NO_NAME + "{0}", App.SLOT_NO);

            this.CommunicationDestination = strStation;
        }

        /// <summary>
        /// キーロックのタイマーで実行する処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The language is set from App.Reg_Language on every tick, ahead of the resource
            // lookup that labels the first lock.
            CommonFunc.SetLanguage(App.Reg_Language);

            string strLockStatus = string.Empty;

            // Each active lock adds its label padded with spaces, in a fixed order: the
            // resource-labelled key, CAPS, NUM, SCRL. With Caps Lock and Num Lock on, the text is
            // " CAPS  NUM "; with none on, it is empty.
            strLockStatus += (IsKeyLocked(0x15) ? " " + Properties.Resources.CM4002_00_00010 + " " : string.Empty);
            strLockStatus += Control.IsKeyLocked(Keys.CapsLock) ? " CAPS " : string.Empty;
            strLockStatus += Control.IsKeyLocked(Keys.NumLock) ? " NUM " : string.Empty;
            strLockStatus += Control.IsKeyLocked(Keys.Scroll) ? " SCRL " : string.Empty;
            // KeyLock notifies only when the text differs, so the 300 ms polling raises
            // PropertyChanged only on an actual change.
            this.KeyLock = strLockStatus;
        }

        /// <summary>
        /// 指定されたキーがロックされているかどうかを返します。
        /// </summary>
        /// <param name="keyVal"></param>
        /// <returns></returns>
        bool IsKeyLocked(int keyVal)
        {
            // Only the low-order toggle bit is tested; the high-order pressed bit is ignored, so a
            // key that is held down but not toggled reads as not locked.
            int iRet = GetKeyState(keyVal);
            return ((iRet & 0x01) == 0x01);
        }
        #endregion
    }
}
