/*
 * Adapts a StatusBarInfo object for the status bar. Most properties read straight through to it
 * and pad the text with one space on each side. The unit properties translate its UnitSetting into
 * display text through two lookup tables filled in the constructor. A Livet
 * PropertyChangedEventListener relays each change on the info object as a change of the same-named
 * property here, except UnitSetting, which is re-raised as PositionUnit and PositionSpeed. The
 * listener is created in the constructor and disposed in Dispose.
 */
using System.ComponentModel;
using CMIntegrator.Models;
using Livet.EventListeners;
using Livet;
using System.Windows;
using System.Collections.Generic;
using CMIntegrator.Common;

namespace CMIntegrator.ViewModels
{
    public class StatusBarViewModel : ViewModel
    {
        /// <summary>
        /// リスナー
        /// </summary>
        private PropertyChangedEventListener m_listner;

        /// <summary>
        /// 情報
        /// </summary>
        private StatusBarInfo m_info = new StatusBarInfo();

        /// <summary>
        /// 単位リストリスト
        /// </summary>
        private Dictionary<AxisParameter.AxisUnitSetting, string> m_unitList = new Dictionary<AxisParameter.AxisUnitSetting, string>();

        /// <summary>
        /// 単位リストリスト
        /// </summary>
        private Dictionary<AxisParameter.AxisUnitSetting, string> m_unitSpeedList = new Dictionary<AxisParameter.AxisUnitSetting, string>();

        /// <summary>
        /// 通信先名称
        /// </summary>
        private string m_strCommunicationDestination = string.Empty;

        /// <summary>
        /// オンライン状態
        /// </summary>
        private string m_strOnlineStatus = string.Empty;

        /// <summary>
        /// 機種情報
        /// </summary>
        private string m_strModelInformation = string.Empty;

        /// <summary>
        /// The passed StatusBarInfo replaces the one from the field initializer, and the listener
        /// is attached to the passed instance, so changes the caller makes reach the bindings.
        /// </summary>
        public StatusBarViewModel(StatusBarInfo info)
        {
            m_info = info;
            // Each AxisUnitSetting needs an entry in both tables; a setting missing from either
            // makes PositionUnit or PositionSpeed throw KeyNotFoundException. A position label
            // joins the unit, the MINIMUM_POSITION_COMMAND text and a step size, e.g. Um2 gives
            // "um " + that text + " 1".
            m_unitList.Add(AxisParameter.AxisUnitSetting.Pulse, "pulse");
            m_unitList.Add(AxisParameter.AxisUnitSetting.Um, "um " + CommonConst.TSTATUSBAR_INFO.MINIMUM_POSITION_COMMAND + " 0.1");
            m_unitList.Add(AxisParameter.AxisUnitSetting.Um2, "um " + CommonConst.TSTATUSBAR_INFO.MINIMUM_POSITION_COMMAND + " 1");
            m_unitList.Add(AxisParameter.AxisUnitSetting.Inch, "inch " + CommonConst.TSTATUSBAR_INFO.MINIMUM_POSITION_COMMAND + " 0.00001");
            m_unitList.Add(AxisParameter.AxisUnitSetting.Inch2, "inch " + CommonConst.TSTATUSBAR_INFO.MINIMUM_POSITION_COMMAND + " 0.0001");
            m_unitList.Add(AxisParameter.AxisUnitSetting.Degree, "degree " + CommonConst.TSTATUSBAR_INFO.MINIMUM_POSITION_COMMAND + " 0.1");
            m_unitList.Add(AxisParameter.AxisUnitSetting.Degree2, "degree " + CommonConst.TSTATUSBAR_INFO.MINIMUM_POSITION_COMMAND + " 1");

            // Speed labels leave out the step size, so Um and Um2 both show "um / s", and both
            // degree settings show "rev / s".
            m_unitSpeedList.Add(AxisParameter.AxisUnitSetting.Pulse, "pulse / s");
            m_unitSpeedList.Add(AxisParameter.AxisUnitSetting.Um, "um / s");
            m_unitSpeedList.Add(AxisParameter.AxisUnitSetting.Um2, "um / s");
            m_unitSpeedList.Add(AxisParameter.AxisUnitSetting.Inch, "inch / s");
            m_unitSpeedList.Add(AxisParameter.AxisUnitSetting.Inch2, "inch / s");
            m_unitSpeedList.Add(AxisParameter.AxisUnitSetting.Degree, "rev / s");
            m_unitSpeedList.Add(AxisParameter.AxisUnitSetting.Degree2, "rev / s");

            // Registering without a property name makes the handler receive every change raised by
            // m_info.
            m_listner = new PropertyChangedEventListener(m_info);
            m_listner.RegisterHandler(m_info_PropertyChanged);
        }

        /// <summary>
        /// 現在選択されているやつのチップス取得
        /// </summary>
        public string Tips
        {
            get
            {
                return m_info.Tips;
            }
        }

        /// <summary>
        /// 接続ステータスプロパティ
        /// </summary>
        public bool ConnectStatus
        {
            get
            {
                return m_info.ConnectStatus;
            }
        }

        /// <summary>
        /// 通信先名称
        /// </summary>
        public string CommunicationDestination
        {
            get
            {
                // Example: with prefix text P and destination D, the getter returns " P:D ".
                string tmp
                    = CommonConst.TSTATUSBAR_INFO.COMMDESTINATION
                    + ":"
                    + m_info.CommunicationDestination;
                return string.Format(" {0} ", tmp);
            }
        }

        /// <summary>
        /// カレント座標単位プロパティ
        /// </summary>
        public string PositionUnit
        {
            get
            {
                string tmp
                    = CommonConst.TSTATUSBAR_INFO.POSITIONUNIT
                    + ":";
                // For example, Pulse yields the POSITIONUNIT text followed by ":pulse", padded by
                // one space on each side.
                tmp += m_unitList[m_info.UnitSetting];

                return string.Format(" {0} ", tmp);
            }
        }

        /// <summary>
        /// カレント速度単位プロパティ
        /// </summary>
        public string PositionSpeed
        {
            get
            {
                string tmp
                    = CommonConst.TSTATUSBAR_INFO.POSITIONSPEED
                    + ":";
                tmp += m_unitSpeedList[m_info.UnitSetting];

                return string.Format(" {0} ", tmp);
            }
        }

        /// <summary>
        /// オンライン状態
        /// </summary>
        public string OnlineStatus
        {
            get
            {
                return string.Format(" {0} ", m_info.OnlineStatus);
            }
        }

        /// <summary>
        /// 機種情報
        /// </summary>
        public string ModelInformation
        {
            get
            {
                // An empty model string is returned without padding, so the segment takes no
                // space. A null value does not equal string.Empty and comes out as two spaces.
                if (m_info.ModelInformation == string.Empty)
                {
                    return string.Empty;
                }
                else
                {
                    return string.Format(" {0} ", m_info.ModelInformation);
                }
            }
        }

        /// <summary>
        /// キーロック
        /// </summary>
        public string KeyLock
        {
            get
            {
                return string.Format(" {0} ", m_info.KeyLock);
            }
        }

        /// <summary>
        /// 座標単位設定の表示
        /// </summary>
        public Visibility PositionUnitVisibility
        {
            get
            {
                return m_info.PositionUnitVisibility;
            }
        }

        /// <summary>
        /// 速度単位設定の表示
        /// </summary>
        public Visibility PositionSpeedVisibility
        {
            get
            {
                return m_info.PositionSpeedVisibility;
            }
        }

        /// <summary>
        /// Does nothing; all setup happens in the constructor.
        /// </summary>
        public void Initialize()
        { 
        
        }

        /// <summary>
        /// 通信先と機種名の更新
        /// </summary>
        public void UpdateCommunicationDestination()
        {
            // Any PropertyChanged that this raises on m_info reaches the bindings through
            // m_info_PropertyChanged.
            m_info.UpdateCommunicationDestination();
        }

        /// <summary>
        /// 開放処理
        /// </summary>
        /// <param name="disposing">trueの場合は明示的解放</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Disposing the listener after the base class detaches this view model from m_info, so
            // it stops relaying changes.
            m_listner.Dispose();
        }

        /// <summary >
        /// プロパティ変更通知イベント
        /// </summary>
        /// <param name="sender">送り主</param>
        /// <param name="e">イベント</param>
        private void m_info_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // UnitSetting has no property of the same name here, so it is translated into the two
            // properties that depend on it.
            if (e.PropertyName == "UnitSetting")
            {
                this.RaisePropertyChanged("PositionUnit");
                this.RaisePropertyChanged("PositionSpeed");
            }
            else
            { 
                // Every other name is relayed unchanged. This works because this class exposes a
                // property of the same name, such as Tips or KeyLock, which rebuilds its text from
                // m_info when read.
                RaisePropertyChanged(e.PropertyName);
            }
        }
    }
}
