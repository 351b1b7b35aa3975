using System.Runtime.Serialization;
using CMTimeChart.Models;
using Xunit;

namespace Tests.CMTimeChart
{
    /// <summary>
    /// Trigger conditions: the fixed compare value as the device type reads it, and the numbering of the device keys
    /// (TriggerConditionsDataList.IssueDevicePrimaryKey) that registration, upload and import use.
    /// </summary>
    public class TriggerConditionsTests
    {
        [Fact]
        public void FixedCompareValue_IsReadAsTheSourceDevicesType()
        {
            Assert.Equal(65535, TriggerConditionsData.ConvFixedCompValueFromUint(LoggingDevice.EnumDeviceType.U16, 0x1FFFF));
            Assert.Equal(-1, TriggerConditionsData.ConvFixedCompValueFromUint(LoggingDevice.EnumDeviceType.I16, 0xFFFF));
            Assert.Equal(4294967295, TriggerConditionsData.ConvFixedCompValueFromUint(LoggingDevice.EnumDeviceType.U32, 0xFFFFFFFF));
            Assert.Equal(-2147483648, TriggerConditionsData.ConvFixedCompValueFromUint(LoggingDevice.EnumDeviceType.I32, 0x80000000));
            Assert.Equal(1, TriggerConditionsData.ConvFixedCompValueFromUint(LoggingDevice.EnumDeviceType.BIT, 8));
            Assert.Equal(0, TriggerConditionsData.ConvFixedCompValueFromUint(LoggingDevice.EnumDeviceType.BIT, 0));
            Assert.Equal(0, TriggerConditionsData.ConvFixedCompValueFromUint(LoggingDevice.EnumDeviceType.FixedValue, 5));
        }

        [Fact]
        public void DeviceKeys_AreIssuedInTurn_FromTheLastOneUsed()
        {
            // The list's constructor makes the 16 trigger conditions, which take the EtherCAT cycle from App (WPF):
            // the key numbering is reached without it.
            TriggerConditionsDataList list = (TriggerConditionsDataList)FormatterServices.GetUninitializedObject(typeof(TriggerConditionsDataList));

            Assert.Equal(1, list.IssueDevicePrimaryKey());
            Assert.Equal(2, list.IssueDevicePrimaryKey());
            Assert.Equal(2, list.LastUseDevicePrimaryKey);

            list.SetLastUseDevicePrimaryKey(10);
            Assert.Equal(11, list.IssueDevicePrimaryKey());

            list.ResetDevicePrimaryKey();
            Assert.Equal(1, list.IssueDevicePrimaryKey());
        }
    }
}
