/*
 * Holds the state of one trigger for the logging monitor screen: five on/off flags, a header title
 * derived from the trigger number, and text forms of four of the flags. Every setter ignores a
 * value equal to the current one. Otherwise it raises change notifications, including one for each
 * dependent title or text property, because those properties store nothing and are recomputed on
 * each read. LoggingMonitorDataList is an observable collection of these objects, so a bound view
 * sees entries being added or removed.
 */
#region using


using Livet;
using CMTimeChart.Common;

using CMTimeChart.Properties;
using Misc = System.Reflection.Missing;
using System.Runtime.InteropServices.ComTypes;
using System.Reflection;

#endregion using

namespace CMTimeChart.Models
{
    /// <summary>
    /// ロギングモニタ画面で使用するデータ
    /// </summary>
    public class LoggingMonitorData : NotificationObject
    {
        #region フィールド

        /// <summary>
        /// ON固定値文字列
        /// </summary>
        private const string STRING_VALUE_ON = "ON";

        /// <summary>
        /// -固定値文字列
        /// </summary>
        private const string STRING_VALUE_OFF = "-";

        /// <summary>
        /// トリガ番号
        /// </summary>
        private ushort m_TriggerNo;

        /// <summary>
        /// ロギングトリガ登録状態
        /// </summary>
        private bool m_TriggerRegistrationNotification;

        /// <summary>
        /// ロギングトリガ使用可否
        /// </summary>
        private bool m_AllowTriggerUse;

        /// <summary>
        /// ロギング中兼トリガ登録中
        /// </summary>
        private bool m_LoggingRunningFlag;

        /// <summary>
        /// ロギングデータ無し
        /// </summary>
        private bool m_ExistLoggingData;

        /// <summary>
        /// ロギング実行許可
        /// </summary>
        private bool m_LoggingAllow;

        #endregion フィールド

        #region プロパティ

        /// <summary>
        /// ヘッダ用のタイトル
        /// </summary>
        public string HeaderTitle
        {
            get
            {
                // The stored number is zero-based, so the title is one higher and padded to two
                // digits: 0 gives "T01" and 15 gives "T16". The addition is done in int, so 65535
                // gives "T65536" rather than wrapping.
                return "T" + (m_TriggerNo + 1).ToString("00");
            }
        }

        /// <summary>
        /// トリガ番号
        /// </summary>
        public ushort TriggerNo
        {
            get
            {
                return m_TriggerNo;
            }
            set
            {
                // 同じデータがセットされたら処理しない
                if (m_TriggerNo == value)
                {
                    return;
                }

                // Any ushort is accepted without a range check; LoggingMonitorViewModel assigns 0
                // through 15.
                m_TriggerNo = value;
                RaisePropertyChanged("TriggerNo");
                // HeaderTitle is computed from m_TriggerNo, so it must be announced here or bound
                // headers keep the old title.
                RaisePropertyChanged("HeaderTitle");
            }
        }

        /// <summary>
        /// ロギングトリガ登録状態
        /// </summary>
        public bool TriggerRegistrationNotification
        {
            get
            {
                return m_TriggerRegistrationNotification;
            }
            set
            {
                // 同じデータがセットされたら処理しない
                if (m_TriggerRegistrationNotification == value)
                {
                    return;
                }

                m_TriggerRegistrationNotification = value;
                RaisePropertyChanged("TriggerRegistrationNotification");
                // The text property reads the same field, so it is announced together with the
                // flag.
                RaisePropertyChanged("TriggerRegistrationNotificationAsString");
            }
        }

        /// <summary>
        /// ロギングトリガ使用可否
        /// </summary>
        public bool AllowTriggerUse
        {
            get
            {
                return m_AllowTriggerUse;
            }
            set
            {
                // 同じデータがセットされたら処理しない
                if (m_AllowTriggerUse == value)
                {
                    return;
                }

                m_AllowTriggerUse = value;
                RaisePropertyChanged("AllowTriggerUse");
                // Keeps the ON/- column in step with this flag.
                RaisePropertyChanged("AllowTriggerUseAsString");
            }
        }

        /// <summary>
        /// ロギング中兼トリガ登録中
        /// </summary>
        public bool LoggingRunningFlag
        {
            get
            {
                return m_LoggingRunningFlag;
            }
            set
            {
                // 同じデータがセットされたら処理しない
                if (m_LoggingRunningFlag == value)
                {
                    return;
                }

                m_LoggingRunningFlag = value;
                RaisePropertyChanged("LoggingRunningFlag");
                // Keeps the ON/- column in step with this flag.
                RaisePropertyChanged("LoggingRunningFlagAsString");
            }
        }

        /// <summary>
        ///  ロギングデータ無し
        /// </summary>
        public bool ExistLoggingData
        {
            get
            {
                return m_ExistLoggingData;
            }
            set
            {
                // 同じデータがセットされたら処理しない
                if (m_ExistLoggingData == value)
                {
                    return;
                }

                m_ExistLoggingData = value;
                RaisePropertyChanged("ExistLoggingData");
                // Keeps the ON/- column in step with this flag.
                RaisePropertyChanged("ExistLoggingDataAsString");
            }
        }

        /// <summary>
        ///  ロギング実行許可
        /// </summary>
        public bool LoggingAllow
        {
            get
            {
                return m_LoggingAllow;
            }
            set
            {
                // 同じデータがセットされたら処理しない
                if (m_LoggingAllow == value)
                {
                    return;
                }

                m_LoggingAllow = value;
                // LoggingAllow has no text counterpart, so only its own name is raised.
                RaisePropertyChanged("LoggingAllow");
            }
        }

        /// <summary>
        ///  ロギングトリガ登録状態
        /// </summary>
        public string TriggerRegistrationNotificationAsString
        {
            get
            {
                // True maps to "ON" and false to "-". The initial empty string is always replaced,
                // so the result is never empty.
                string displayValue = string.Empty;
                if (m_TriggerRegistrationNotification)
                {
                    displayValue = STRING_VALUE_ON;
                }
                else
                {
                    displayValue = STRING_VALUE_OFF;
                }

                return displayValue;
            }
        }

        /// <summary>
        ///  ロギングトリガ使用可否
        /// </summary>
        public string AllowTriggerUseAsString
        {
            get
            {
                // Same ON/- mapping, driven by m_AllowTriggerUse.
                string displayValue = string.Empty;
                if (m_AllowTriggerUse)
                {
                    displayValue = STRING_VALUE_ON;
                }
                else
                {
                    displayValue = STRING_VALUE_OFF;
                }

                return displayValue;
            }
        }

        /// <summary>
        ///  ロギング中兼トリガ登録中
        /// </summary>
        public string LoggingRunningFlagAsString
        {
            get
            {
                // Same ON/- mapping, driven by m_LoggingRunningFlag.
                string displayValue = string.Empty;
                if (m_LoggingRunningFlag)
                {
                    displayValue = STRING_VALUE_ON;
                }
                else
                {
                    displayValue = STRING_VALUE_OFF;
                }

                return displayValue;
            }
        }

        /// <summary>
        ///  ロギングデータ無し
        /// </summary>
        public string ExistLoggingDataAsString
        {
            get
            {
                // Same ON/- mapping, driven by m_ExistLoggingData.
                string displayValue = string.Empty;
                if (m_ExistLoggingData)
                {
                    displayValue = STRING_VALUE_ON;
                }
                else
                {
                    displayValue = STRING_VALUE_OFF;
                }

                return displayValue;
            }
        }
        #endregion プロパティ
    }
    /// <summary>
    /// ロギングモニタデータリスト
    /// </summary>
    public class LoggingMonitorDataList : System.Collections.ObjectModel.ObservableCollection<LoggingMonitorData>
    {
    }
}
