using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CMIntegrator.ViewModels;
using CMTimeChart.Common;
using CMTimeChart.Models;
using Xunit;
using static CMIntegrator.Common.WrapMewtocolDLL;
using MewtocolManager = CMIntegrator.Common.MewtocolManager;

namespace Tests.CMTimeChart
{
    /// <summary>
    /// LoggingData, one trigger's samples: the maximum and minimum the device list shows, the engineering CSV export,
    /// the word/byte order of the unit's files (ProjectFileDataClass), and the logging data the unit (the MEWTOCOL stand-in) keeps.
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

        private static TMEWDLL_SEND s_Send = new TMEWDLL_SEND { chrIn_TaskName = new char[TASKNAME_LENGTH], meoIn_Mewopen = CommunicationSettingViewModel.DefaultSetting() };

        /// <summary>the unit memory of the motion unit in slot 1, as MewtocolManager addresses it</summary>
        private static TDEV27 Um(int p_Address, byte p_DataUnit)
        {
            return new TDEV27 { i_code = 37, i_num = p_Address, bt_DeviceType = 2, i_bank = 1, bt_DataUnit = p_DataUnit };
        }

        private static void WriteWords(int p_Address, params short[] p_Words)
        {
            TDEV27 dev = Um(p_Address, 2);
            Assert.Equal(0, MewMMWT(ref s_Send, 0, 1, p_Words.Length, ref dev, ref p_Words[0]));
        }

        private static short ReadWord(int p_Address)
        {
            short[] word = new short[1];
            TDEV27 dev = Um(p_Address, 2);
            Assert.Equal(0, MewMMRD(ref s_Send, 0, 1, 1, ref dev, ref word[0]));
            return word[0];
        }

        /// <summary>one frame through the work area as MewCommWorkAreaCommWriteCMI / ReadCMI hand it over; the file uploaded</summary>
        private static byte[] Transfer(short p_Download, short p_DataId, short p_Trigger, byte[] p_File)
        {
            int count;
            short[] command;
            MewtocolManager.MakeWorkCommand(p_Download, p_DataId, new MewtocolManager.TAdditionalInfo { additionalInfo01 = p_Trigger }, out count, out command);
            command[(int)MewtocolManager.WORKAREACOMMAND.Command] = (short)MewtocolManager.MEWTOCOL_RESONCECODE.RETSTS_NORMAL;
            command[(int)MewtocolManager.WORKAREACOMMAND.Frame] = 1;
            command[(int)MewtocolManager.WORKAREACOMMAND.DataLength] = (short)p_File.Length;
            TDEV27 data = Um(MewtocolManager.WORK_DATA_ADDRESS, 1);
            if (p_File.Length > 0)
            {
                Assert.Equal(0, MewMMWT(ref s_Send, 0, 1, p_File.Length, ref data, ref p_File[0]));
            }
            WriteWords(MewtocolManager.WORK_REQUEST_ADDRESS, command);
            Assert.Equal((short)MewtocolManager.TOOLCOMMRESPONSECODE.TOOLCOMM_COMPLETE, ReadWord(MewtocolManager.WORK_REQUEST_ADDRESS + 1));

            byte[] file = new byte[ReadWord(MewtocolManager.WORK_REQUEST_ADDRESS + 3)];
            Assert.Equal(0, MewMMRD(ref s_Send, 0, 1, file.Length, ref data, ref file[0]));
            WriteWords(MewtocolManager.WORK_REQUEST_ADDRESS, new short[count]);
            return file;
        }

        /// <summary>
        /// Download (data ID 28), start (UM 9747), the logging monitor's reads, stop and upload (data ID 29) as CMTimeChart runs them;
        /// the uploaded words are checked against the form ProjectFileDataClass.applyUnitUploadData_LoggingData reads, which itself
        /// can't run here (LoggingDevice holds a WPF Color).
        /// </summary>
        [Fact]
        public void UnitLogging_UploadsTheSamplesOfTheRegisteredDevices()
        {
            // trigger 2 logs UM 9804 (U16), UM 9812 (U32) and UM 138 bit 4; the other 15 have no devices
            // device: [no][target McUnit][type][node][upper address (2 words)][lower address (2 words)]
            ushort[] devices = { 2, 0, 0, 0, 0, 9804, 0, 0, 0, 1, 0, 1, 0, 9812, 0, 0, 0, 1, 0, 0, 4, 0, 138, 0, 4, 0 };
            ushort[] trigger2 = new ushort[] { 2, 0, 1, 3, 0, 0, 0, 0 }.Concat(new ushort[38]).Concat(devices).ToArray();
            ushort[] conditions = new ushort[] { ProjectFileDataClass.UNIT_DATA_VERSION, 16 }.Concat(Enumerable.Range(0, 16).SelectMany(i =>
                i == 2 ? trigger2 : new ushort[] { (ushort)i, 0, 1, 3, 0, 0, 0, 0 }.Concat(new ushort[40]))).ToArray();

            Assert.Equal(0, MewOpen(ref s_Send));
            Transfer(1, 28, 0, ProjectFileDataClass.convWordArrayToByteArray(conditions, false));
            WriteWords(9777, 4);
            Assert.Equal(4, ReadWord(9776));
            WriteWords(9747, 4);

            // the logging monitor's reads (LoggingMonitorViewModel), one sample each: the block's 3 of the 4 are kept
            TMEWCOM7_MONI monitor = new TMEWCOM7_MONI { dev2 = new TDEV27[5] };
            for (short i = 0; i < 4; i++)
            {
                WriteWords(9804, (short)(100 + i));
                WriteWords(9812, i, 0x1234);
                WriteWords(138, (short)((i % 2) << 4));
                int count = 0;
                foreach (int address in new[] { 9776, 9777, 9778, 9779, 9747 })
                {
                    MewtocolManager.setMoniDevice(1, count, address, 2, ref monitor, ref count);
                }
                monitor.i_size = count;
                Assert.Equal(0, MewtocolManager.RecGoMonitorData(ref monitor));
                Assert.Equal(4, MewtocolManager.getMoniData(2, ref monitor));
            }
            WriteWords(9747, 0);
            Assert.Equal(0, ReadWord(9778));
            Assert.Equal(4, ReadWord(9779));

            ushort[] words = ProjectFileDataClass.convByteArrayToUshortWordArray(Transfer(0, 29, 2, new byte[0]), false);
            Assert.Equal(new ushort[] { ProjectFileDataClass.UNIT_DATA_VERSION, 2, 3, (ushort)DateTime.Now.Year }, words.Take(4).ToArray());
            Assert.Equal(trigger2, words.Skip(10).Take(trigger2.Length).ToArray());
            Assert.Equal(new ushort[] { 100, 101, 102, 0, 0x1234, 1, 0x1234, 2, 0x1234, 0, 1, 0 }, words.Skip(10 + trigger2.Length).ToArray());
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
