/*
 * Supplies the right-hand status bar text, which is a tips string and a key-lock indicator. A
 * System.Timers.Timer started in the constructor fires every 300 ms. Each tick rebuilds the
 * key-lock string from the current toggle state of four keys and assigns it to KeyLock, whose
 * setter raises a notification only when the text differs. The timer runs from construction on,
 * and nothing in this class stops it.
 */
#region using


using Livet;
using CMTimeChart.Common;
using CMIntegrator.Common;

using Res = CMTimeChart.Properties.Resources;
using CMTimeChart.Properties;
using System.Runtime.InteropServices;
using Misc = System.Reflection.Missing;
using System.Runtime.InteropServices.ComTypes;
using System.Reflection;
using System.Timers;

#endregion using

namespace CMTimeChart.Models
{
    /// <summary>
    /// ステータスバー右側 状態表示エリア用データ
    /// </summary>
    public class StatusBarInfo : NotificationObject
    {
        #region WindowsAPI

        /// <summary>
        /// 仮想キーボードのキーに対する物理的なキーボードの状態を決定
        /// </summary>
        /// <param name="nVirtKey">仮想キー指定</param>
        /// <returns>キーの状態</returns>
        [DllImport("user32.dll")]
        private static extern int GetKeyState(int nVirtKey);

        #endregion

        #region フィールド

        /// <summary>
        /// Tips
        /// </summary>
        private string m_strTips = string.Empty;

        /// <summary>
        /// キーロック状態
        /// </summary>
        private string m_strKeyLock = string.Empty;

        #endregion

        /// <summary>
        /// 定時アクション管理タイマ
        /// </summary>
        private Timer m_timer = new Timer();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public StatusBarInfo()
        {
            // タイマ処理の設定
            m_timer.Elapsed += new ElapsedEventHandler(m_timer_Elapsed);
            // 300msごとに処理を行う
            m_timer.Interval = 300;
            // Elapsed is raised on a thread-pool thread unless a SynchronizingObject is set, and
            // none is set here, so the handler does not run on the UI thread.
            m_timer.Start();
        }

        #region プロパティー

        /// <summary>
        /// Tips（左寄せで表示）
        /// </summary>
        public string Tips
        {
            get
            {
                return m_strTips;
            }
            set
            {
                // 同じデータがセットされたら処理しない
                if (m_strTips == value)
                {
                    return;
                }

                m_strTips = value;
                RaisePropertyChanged("Tips");
            }
        }

        /// <summary>
        /// キーロック状態
        /// </summary>
        public string KeyLock
        {
            get
            {
                return m_strKeyLock;
            }
            set
            {
                // 同じデータがセットされたら処理しない
                if (m_strKeyLock == value)
                {
                    return;
                }

                m_strKeyLock = value;
                RaisePropertyChanged("KeyLock");
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// ステータス情報の初期化
        /// </summary>
        public void InitStatusInfo()
        {
            // メニューのデータは初期化しない

            // ツールヒント
            string strTips = string.Empty;
        }

        #endregion

        #region イベントハンドラ

        void m_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on every tick, before the localized resource text below is read.
            CommonFunc.SetLanguage(App.Reg_Language);
            // キーロック状態に表示を変更
            string STATUS_KEYLOCK = string.Empty;
            // Each locked key adds its label with a space on both sides. With Caps Lock and Num
            // Lock on and the other two off, the result is " CAPS  NUM "; with none on, it is
            // empty.
            STATUS_KEYLOCK += IsKeyLocked(0x15) ? " " + Res.TC1000_00_01750 + " " : string.Empty;
            STATUS_KEYLOCK += System.Windows.Forms.Control.IsKeyLocked(System.Windows.Forms.Keys.CapsLock) ? " CAPS " : string.Empty;
            STATUS_KEYLOCK += System.Windows.Forms.Control.IsKeyLocked(System.Windows.Forms.Keys.NumLock) ? " NUM " : string.Empty;
            STATUS_KEYLOCK += System.Windows.Forms.Control.IsKeyLocked(System.Windows.Forms.Keys.Scroll) ? " SCRL " : string.Empty;
            // Assigning through the property means the view is notified only when the set of
            // locked keys changes.
            KeyLock = STATUS_KEYLOCK;
        }

        #endregion

        #region その他

        /// <summary>
        /// 指定されたキーのキーボードの状態を取得する
        /// </summary>
        /// <param name="keyVal">キーの仮想コード</param>
        /// <returns></returns>
        ///<remarks>
        /// 説　　明：仮想キーボードのキーに対する物理的なキーボードの状態を決定。
        /// 引　　数：指定されたキーの仮想コード
        /// 戻　　値：キーボードの状態 ON:true、 OFF:false
        /// </remarks>
        private bool IsKeyLocked(int keyVal)
        {
            // GetKeyState sets the low-order bit of its result when the key is toggled on, so
            // masking with 1 reports the toggle state rather than whether the key is held down.
            return ((StatusBarInfo.GetKeyState(keyVal) & 1) == 1);
        }

        #endregion  
    }
}
