/*
 * Observable collection of logging devices that raises change notifications on add and remove,
 * with lookup by device primary key.
 */
using System.Linq;
using System.Collections.ObjectModel;
using CMTimeChart.Common;

namespace CMTimeChart.Models
{
    /// <summary>
    /// ロギング対象デバイスのリストです。
    /// </summary>
    public class LoggingDevicesList : ObservableCollection<LoggingDevice>
    {
        /// <summary>
        /// 検索対象となるPrimaryKeyからロギング対象デバイスを取得する
        /// </summary>
        /// <param name="p_DevicePrimaryKey"></param>
        /// <returns></returns>
        public LoggingDevice GetDevice(ushort p_DevicePrimaryKey)
        {
            // Returns the first device whose key matches, or null when none matches or the list is
            // empty.
            return this.FirstOrDefault(x => x.DevicePrimaryKey == p_DevicePrimaryKey);
        }
    }
}
