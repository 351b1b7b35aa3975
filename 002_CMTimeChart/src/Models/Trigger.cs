/*
 * Describes one trigger as a comparison between a source device and a target device under a chosen
 * compare method, and raises Livet property-change notifications so bound views refresh. The
 * default constructor leaves both devices null, so a caller must assign them before any code reads
 * their fields. The copy constructor gives the new trigger its own LoggingDevice instances built
 * from the source's devices instead of sharing them.
 */
using CMTimeChart.Common;
using CMTimeChart.Models;
using Livet;
using System.Windows;

namespace CMTimeChart.Models
{
    /// <summary>
    /// トリガーAかトリガーBか区別できる
    /// </summary>
    public class Trigger : NotificationObject
	{
        public enum ETrigSetTarget
        {
            A,
            B,
        }
		/// <summary>
		/// The member summaries give the operator each value stands for; a new trigger starts with
		/// EdgeOn.
		/// </summary>
		public enum EnumCompareMethod
        {
            /// <summary>
			/// ＝ 
			/// </summary>
            Equal,
            /// <summary>
			/// ↑
			/// </summary>
            EdgeOn,
            /// <summary>
			/// ↓
			/// </summary>
            EdgeOff,
            /// <summary>
			/// ↑↓
			/// </summary>
            EdgeOnOff,
			/// <summary>
			/// ≠ 
			/// </summary>
            NotEqual,
			/// <summary>
			/// ≧ 
			/// </summary>
            GreaterEqual,
			/// <summary>
			/// ≦ 
			/// </summary>
            LessEqual,
        }

        LoggingDevice m_CompareSource;
		LoggingDevice m_CompareTarget;
        EnumCompareMethod m_CompareMethod = EnumCompareMethod.EdgeOn;

		/// <summary>
		/// ロギング対象デバイスの情報を使用しないインスタンスを生成
		/// </summary>
		public Trigger()
        {
        }

        /// <summary>
        /// ロギング対象デバイスの情報を使用するインスタンスを生成
        /// </summary>
        public Trigger(Trigger p_TriggerData)
        {
            // Requires p_TriggerData and both of its devices to be non-null, because each device
            // is passed to LoggingDevice's copy constructor.
            CompareMethod = p_TriggerData.CompareMethod;
            CompareSource = new LoggingDevice(p_TriggerData.CompareSource);
            CompareTarget = new LoggingDevice(p_TriggerData.CompareTarget);
        }

        public LoggingDevice CompareSource
        {
            get { return m_CompareSource; }
            set
            { 
                // Assigning the same value again returns early with no notification, so bindings
                // do not refresh needlessly; the other two setters use the same guard.
                if (m_CompareSource==value)
                    return;
                m_CompareSource = value;
                RaisePropertyChanged("CompareSource");
            }
        }

        public LoggingDevice CompareTarget
        {
            get { return m_CompareTarget; }
            set
            { 
                if (m_CompareTarget==value)
                    return;
                m_CompareTarget = value;
                RaisePropertyChanged("CompareTarget");
            }
        }

        public EnumCompareMethod CompareMethod
        {
            get { return m_CompareMethod; }
            set
            { 
                if (m_CompareMethod==value)
                    return;
                m_CompareMethod = value;
                RaisePropertyChanged("CompareMethod");
                // 比較値が使えるかをViewに知らせます。
                RaisePropertyChanged("IsEnableCompValue");
            }
        }
    }
}
