using System;
using System.Collections.Generic;
using System.IO;
using CMTimeChart.Common;
using CMTimeChart.Models;
using Xunit;

namespace Tests.CMTimeChart
{
    /// <summary>
    /// LoggingData, one trigger's samples: the maximum and minimum the device list shows, the engineering CSV export,
    /// and the word/byte order of the unit's files (ProjectFileDataClass).
    /// </summary>
    public class LoggingDataTests
    {
        private static LoggingData Samples()
        {
            LoggingData data = new LoggingData();
            data.TriggerInnerNo = 2;
            data.SamplingDataCount = 3;
            data.LoggingExecuteDateTime = new DateTime(2024, 5, 6, 7, 8, 9, 10);
            data.LoggingDataListForWordOrDwordList.Add(new LoggingData.TLoggingDataListForDWord { deviceIndexNo = 0, loggingDataList = new List<uint>() });
            data.LoggingDataListForWordOrDwordList.Add(new LoggingData.TLoggingDataListForDWord { deviceIndexNo = 1, devicePrimaryKey = 7, loggingDataList = new List<uint> { 0xFFFF, 1, 0x8000 } });
            data.LoggingDataListForWordOrDwordList.Add(new LoggingData.TLoggingDataListForDWord { deviceIndexNo = 2, devicePrimaryKey = 8, loggingDataList = new List<uint> { 0xFFFFFFFF, 5, 0x80000000 } });
            data.LoggingDataListForBitList.Add(new LoggingData.TLoggingDataListForBit { deviceIndexNo = 0, loggingDataList = new List<ushort>() });
            data.LoggingDataListForBitList.Add(new LoggingData.TLoggingDataListForBit { deviceIndexNo = 1, devicePrimaryKey = 9, loggingDataList = new List<ushort> { 0, 1, 0 } });
            return data;
        }

        private static Tuple<decimal, decimal> MaxMin(LoggingData p_Data, LoggingDevice.EnumDeviceType p_Type, ushort p_DeviceIndexNo)
        {
            decimal max, min;
            p_Data.GetMaxMinValue(p_Type, p_DeviceIndexNo, out max, out min);
            return Tuple.Create(max, min);
        }

        [Fact]
        public void MaxAndMin_AreTheDeviceTypesValues()
        {
            LoggingData data = Samples();

            Assert.Equal(Tuple.Create(65535m, 1m), MaxMin(data, LoggingDevice.EnumDeviceType.U16, 1));
            Assert.Equal(Tuple.Create(1m, -32768m), MaxMin(data, LoggingDevice.EnumDeviceType.I16, 1));
            Assert.Equal(Tuple.Create(4294967295m, 5m), MaxMin(data, LoggingDevice.EnumDeviceType.U32, 2));
            Assert.Equal(Tuple.Create(5m, -2147483648m), MaxMin(data, LoggingDevice.EnumDeviceType.I32, 2));
            Assert.Equal(Tuple.Create(1m, 0m), MaxMin(data, LoggingDevice.EnumDeviceType.BIT, 1));
        }

        [Fact]
        public void MaxAndMin_OfADeviceWithoutSamples_AreZero()
        {
            LoggingData data = Samples();

            Assert.Equal(Tuple.Create(0m, 0m), MaxMin(data, LoggingDevice.EnumDeviceType.U16, 0));
            Assert.Equal(Tuple.Create(0m, 0m), MaxMin(data, LoggingDevice.EnumDeviceType.U16, 9));
        }

        [Fact]
        public void EngineeringCsv_HoldsTheRawSamplesOfEveryDevice()
        {
            string path = Path.Combine(Path.GetTempPath(), "LogginData03_" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                Assert.Equal(0, Samples().exportCsvforEngMode(2, path));

                string[] lines = File.ReadAllLines(path);
                Assert.Equal("Trigger,3", lines[0]);
                Assert.Equal("LoggingExecuteDateTime,2024/05/06 07:08:09.010", lines[1]);
                Assert.Equal("SamplingDataCount,3", lines[2]);
                Assert.Equal("No,W1,W2,B1", lines[3]);
                Assert.Equal("1,65535,4294967295,0", lines[4]);
                Assert.Equal("3,32768,2147483648,0", lines[6]);
                Assert.Equal(7, lines.Length);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void EngineeringCsv_ToAnUnwritablePlace_Fails()
        {
            Assert.Equal(-1, Samples().exportCsvforEngMode(2, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "x.csv")));
        }

        [Fact]
        public void UnitFiles_HoldTheWordsHighByteFirst()
        {
            byte[] bytes = ProjectFileDataClass.convWordArrayToByteArray(new ushort[] { 0x1234, 0xABCD }, false);

            Assert.Equal(new byte[] { 0x12, 0x34, 0xAB, 0xCD }, bytes);
            Assert.Equal(new ushort[] { 0x1234, 0xABCD }, ProjectFileDataClass.convByteArrayToUshortWordArray(bytes, false));
        }
    }
}
