/*
 * Gives a device-list row a serial number on top of the shared logging device data. Setting the
 * value it already holds raises nothing, and any other value raises SerialNo so bound grids
 * refresh.
 */
#region using



#endregion using

namespace CMTimeChart.Models
{
    /// <summary>
    /// ロギング測定対象デバイス情報（デバイスリストビューで使用）
    /// </summary>
    public class DeviceListViewLoggingDevice : LoggingDevice
    {
        #region フィールド

        #endregion フィールド

        #region コンストラクタ

        /// <summary>
        /// 既定のコンストラクタ
        /// </summary>
        public DeviceListViewLoggingDevice()
            : base()
        {
        }

        #endregion コンストラクタ

        #region プロパティ

        private ushort m_SerialNumber;

        /// <summary>
        /// シリアル番号    Add 2012/01/31 for 複数トリガ対応
        /// </summary>
        public ushort SerialNo
        {
            get
            {
                return m_SerialNumber;
            }

            set
            {
                // Repeated list rebuilds that assign the same number therefore cause no extra grid
                // updates.
                if (m_SerialNumber == value)
                {
                    return;
                }
                m_SerialNumber = value;
                RaisePropertyChanged("SerialNo");
            }
        }

        #endregion プロパティ
    }
}
