/*
 * Keeps 16 LoggingMonitorData entries, one for each trigger number 0 to 15, and refreshes them
 * through MewtocolManager. ReDrawMonitorValue registers five device words, reads them in one
 * monitor request, and spreads bit position i of each word onto entry i. InitializeMonitorValue
 * clears the flags. Both methods index the list 0 to 15, so MonitorDataList must hold at least 16
 * entries in trigger order.
 */
#region using

using System;

using CMTimeChart.Common;
using CMIntegrator.Common;
using static CMIntegrator.Common.WrapMewtocolDLL;
using CMTimeChart.Models;

using TimeChartComponent;


#endregion using

namespace CMTimeChart.ViewModels
{
    /// <summary>
    /// モニタビューViewModel
    /// </summary>
    public class LoggingMonitorViewModel : Livet.ViewModel
    {
        #region フィールド

        /// <summary>
        /// ロギングモニタデータリスト
        /// </summary>
        private LoggingMonitorDataList m_MonitorDataList;

        #endregion フィールド

        #region コンストラクタ

        /// <summary>
        /// 既定のコンストラクタ
        /// </summary>
        public LoggingMonitorViewModel()
        {
            // Registration on the shared document is skipped when App.Doc is null; the list below
            // is built either way.
            if (App.Doc != null)
            {
                App.Doc.LoggingMonitorVM = this;
            }

            // ViewModelの初期化
            m_MonitorDataList = new LoggingMonitorDataList();
            // Entries are added in order, so list index i holds trigger number i, which
            // ReDrawMonitorValue relies on.
            for (ushort i = 0; i < 16; i++)
            {
                LoggingMonitorData item = new LoggingMonitorData();
                item.TriggerNo = i;
                m_MonitorDataList.Add(item);
            }
        }

        #endregion コンストラクタ

        #region プロパティ

        /// <summary>
        /// モニタデータ格納リスト
        /// </summary>
        public LoggingMonitorDataList MonitorDataList
        {
            get
            {
                return m_MonitorDataList;
            }

            set
            {
                // 同じデータがセットされたら処理しない
                if (m_MonitorDataList == value)
                {
                    return;
                }

                m_MonitorDataList = value;
                RaisePropertyChanged("MonitorDataList");
            }
        }

        #endregion プロパティ

        #region メソッド

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// ロギングモニタ描画処理
        /// </summary>
        public bool ReDrawMonitorValue(out bool p_IsCommError)
        {
            // Set before anything can fail, so every return path leaves it defined. It becomes
            // true only when the monitor request itself reports failure.
            p_IsCommError = false;

            try
            {
                // 受信時のデバイスを格納する構造体
                TMEWCOM7_MONI monitorStr = new TMEWCOM7_MONI();
                // cnt is passed by reference to every setMoniDevice call, and its final value
                // becomes i_size.
                int cnt = 0;

                monitorStr.dev2 = new TDEV27[256 * 9];

                int devNoTop = 9776;
                int index = 0;

                // ロギングトリガ登録状態
                MewtocolManager.setMoniDevice(App.SLOT_NO, index++, devNoTop, 2, ref monitorStr, ref cnt);           // D9776
                MewtocolManager.setMoniDevice(App.SLOT_NO, index++, devNoTop + 1, 2, ref monitorStr, ref cnt);       // D9777
                MewtocolManager.setMoniDevice(App.SLOT_NO, index++, devNoTop + 2, 2, ref monitorStr, ref cnt);       // D9778
                MewtocolManager.setMoniDevice(App.SLOT_NO, index++, devNoTop + 3, 2, ref monitorStr, ref cnt);       // D9779

                // ロギングSTBIT
                MewtocolManager.setMoniDevice(App.SLOT_NO, index++, 9747, 2, ref monitorStr, ref cnt); // D9747

                monitorStr.i_size = cnt;
                // Any non-zero result counts as a communication failure, and the flags in the list
                // are left as they were.
                if (MewtocolManager.RecGoMonitorData(ref monitorStr) != 0)
                {
                    p_IsCommError = true;
                    return false;
                }
                // Reset to 0 because the results are read back by the same indexes used when
                // registering.
                index = 0;

                // ロギングトリガ登録状態
                ushort triggerRegistrationNotification = (ushort)MewtocolManager.getMoniData(index++, ref monitorStr);
                ushort allowTriggerUse = (ushort)MewtocolManager.getMoniData(index++, ref monitorStr);
                ushort loggingRunningFlag = (ushort)MewtocolManager.getMoniData(index++, ref monitorStr);
                ushort existLoggingData = (ushort)MewtocolManager.getMoniData(index++, ref monitorStr);
                ushort loggingAllow = (ushort)MewtocolManager.getMoniData(index++, ref monitorStr);

                // Entry i takes bit position i from each of the five words, so one 16-bit word
                // covers all 16 triggers.
                for (ushort i = 0; i < 16; i++)
                {
                    MonitorDataList[i].TriggerRegistrationNotification = CommonFunc.checkBitFlag(triggerRegistrationNotification, i);
                    MonitorDataList[i].AllowTriggerUse = CommonFunc.checkBitFlag(allowTriggerUse, i);
                    MonitorDataList[i].LoggingRunningFlag = CommonFunc.checkBitFlag(loggingRunningFlag, i);
                    MonitorDataList[i].ExistLoggingData = CommonFunc.checkBitFlag(existLoggingData, i);
                    MonitorDataList[i].LoggingAllow = CommonFunc.checkBitFlag(loggingAllow, i);
                }
            }
            catch (Exception ex)
            {
                // Other exceptions are reported through ProcException and return false with
                // p_IsCommError still false, which tells them apart from a failed request.
                CommonFunc.ProcException(ex, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// ロギングモニタ値初期化
        /// </summary>
        public void InitializeMonitorValue()
        {
            // Only four flags are cleared; LoggingAllow keeps its last value.
            for (ushort i = 0; i < 16; i++)
            {
                MonitorDataList[i].TriggerRegistrationNotification = false;
                MonitorDataList[i].AllowTriggerUse = false;
                MonitorDataList[i].LoggingRunningFlag = false;
                MonitorDataList[i].ExistLoggingData = false;
            }
        }

        #endregion メソッド
    }
}
