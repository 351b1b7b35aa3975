using System.Linq;
using CMTimeChart.Models;
using Xunit;

namespace Tests.CMTimeChart
{
    /// <summary>
    /// DevicesReference, the table of the unit's devices that can be logged: an item and an axis to the device
    /// address written to the unit, and back from an address (uploaded trigger conditions) to the item and axis.
    /// </summary>
    public class DevicesReferenceTests
    {
        private static DevicesReference.TDEVICE_REFERENCE Resolve(LoggingDevice.EnumDeviceType p_Type, uint p_Upper, uint p_Lower, out ushort p_AxisNo)
        {
            DevicesReference.TDEVICE_REFERENCE info;
            Assert.Equal(0, new DevicesReference().resolveDeviceInfo(0, p_Type, p_Upper, p_Lower, out info, out p_AxisNo));
            return info;
        }

        [Fact]
        public void BitSignalOfAnAxis_IsItsBitInTheSignalsWords_AndResolvesBack()
        {
            // item 2: input signal from UM 138, one bit per axis
            uint upper, lower;
            LoggingDevice.EnumDeviceType type;
            Assert.Equal(0, new DevicesReference().getDeviceAddress(2, 5, out upper, out lower, out type));

            Assert.Equal(LoggingDevice.EnumDeviceType.BIT, type);
            Assert.Equal(138u, upper);
            Assert.Equal(4u, lower);

            ushort axisNo;
            Assert.Equal(2, Resolve(type, upper, lower, out axisNo).itemNo);
            Assert.Equal(5, axisNo);
        }

        [Fact]
        public void WordMonitorOfAnAxis_IsOffsetByTheAxisBlock_AndResolvesBack()
        {
            // item 215: axis monitor word 12 (UM 9804), 32 words per axis
            uint upper, lower;
            LoggingDevice.EnumDeviceType type;
            Assert.Equal(0, new DevicesReference().getDeviceAddress(215, 3, out upper, out lower, out type));

            Assert.Equal(LoggingDevice.EnumDeviceType.U16, type);
            Assert.Equal(9804u + 32 * 2, upper);
            Assert.Equal(0u, lower);

            ushort axisNo;
            DevicesReference.TDEVICE_REFERENCE info = Resolve(type, upper, lower, out axisNo);
            Assert.Equal(215, info.itemNo);
            Assert.Equal(DevicesReference.EnumDevicesReFerenceClassfication.AXIS_MONITOR_AREA, info.classification);
            Assert.Equal(3, axisNo);
        }

        [Fact]
        public void VirtualAxes_FollowTheSixtyFourRealAxes_AndAreNumberedFrom101()
        {
            // item 3: signal with virtual axes (UM 144, 6 words)
            uint upper, lower;
            LoggingDevice.EnumDeviceType type;
            Assert.Equal(0, new DevicesReference().getDeviceAddress(3, 101, out upper, out lower, out type));
            Assert.Equal(148u, upper);
            Assert.Equal(0u, lower);

            ushort axisNo;
            Assert.Equal(3, Resolve(type, upper, lower, out axisNo).itemNo);
            Assert.Equal(101, axisNo);

            // item 1 has no virtual axes
            Assert.Equal(-1, new DevicesReference().getDeviceAddress(1, 101, out upper, out lower, out type));
        }

        [Fact]
        public void ErrorCodeOfAnAxis_ResolvesThroughItsNotificationArea()
        {
            ushort axisNo;
            DevicesReference.TDEVICE_REFERENCE info = Resolve(LoggingDevice.EnumDeviceType.U32, 2754 + 32 * 2, 0, out axisNo);

            Assert.Equal(601, info.itemNo);
            Assert.Equal(3, axisNo);
        }

        [Fact]
        public void AddressWithoutAnItem_IsNotResolved()
        {
            DevicesReference.TDEVICE_REFERENCE info;
            ushort axisNo;

            // in no area, and the first word of axis 3's monitor block, which holds no item
            Assert.Equal(-1, new DevicesReference().resolveDeviceInfo(0, LoggingDevice.EnumDeviceType.U16, 100, 0, out info, out axisNo));
            Assert.Equal(-1, new DevicesReference().resolveDeviceInfo(0, LoggingDevice.EnumDeviceType.U16, 9792 + 32 * 2, 0, out info, out axisNo));
        }

        [Fact]
        public void AddressOutsideEveryArea_HasNoArea()
        {
            uint start;
            ushort offset;

            Assert.Equal(DevicesReference.EnumDevicesReFerenceClassfication.NONE, new DevicesReference().getDeviceArea(100, out start, out offset));
            Assert.Equal(DevicesReference.EnumDevicesReFerenceClassfication.TORQUE_LIMIT_AREA, new DevicesReference().getDeviceArea(1830, out start, out offset));
            Assert.Equal(1828u, start);
            Assert.Equal(1, offset);
        }

        [Fact]
        public void Classification_FiltersTheSelectableItems()
        {
            DevicesReference reference = new DevicesReference();
            reference.SelectedDeviceClassification = DevicesReference.EnumDevicesReFerenceClassfication.TORQUE_LIMIT_AREA;

            Assert.Equal(new ushort[] { 501, 502 }, reference.SelectableDeviceItems.Select(x => x.Key).ToArray());
            Assert.Equal(501, reference.SelectedDeviceItemNo);

            reference.SelectedDeviceClassification = DevicesReference.EnumDevicesReFerenceClassfication.NONE;
            Assert.Equal(reference.DevicesReferenceList.Count, reference.SelectableDeviceItems.Count);
        }

        [Fact]
        public void AxisChoices_AreTheRealAxes_AndTheVirtualOnesWhereTheDeviceHasThem()
        {
            DevicesReference reference = new DevicesReference();

            reference.SelectedDeviceItemNo = 3;
            Assert.Equal(64 + 32, reference.SelectableAxisNoItems.Count);
            Assert.True(reference.IsAllowSelectAxisNo);
            Assert.Equal("Virtual axis 1", reference.SelectableAxisNoItems.First(x => x.Key == 101).Value);

            reference.SelectedDeviceItemNo = 1;
            Assert.Equal(64, reference.SelectableAxisNoItems.Count);

            // the common I/O mirror does not belong to an axis
            reference.SelectedDeviceItemNo = 301;
            Assert.Null(reference.SelectableAxisNoItems);
            Assert.False(reference.IsAllowSelectAxisNo);
        }
    }
}
