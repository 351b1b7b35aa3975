using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using CMIntegrator.Common;
using CMIntegrator.ViewModels;
using Xunit;
using static CMIntegrator.Common.WrapMewtocolDLL;

namespace Tests.CMIntegrator
{
    /// <summary>
    /// The MEWTOCOL binding (WrapMewtocolDLL), MewtocolManager's unit addresses and work-area contract, its
    /// work-area request, tool-communication file names and LZH packing (FileOperationManager with the unlha32
    /// stand-in), and the connection settings, with the unit stand-in (stubs/MewtocolDLL) as the partner.
    /// MewtocolManager's own loops read App's slot and station numbers and work folders and are not reachable here.
    /// </summary>
    public class MewtocolTests : IDisposable
    {
        private const int UNIT_SLOT = 1;

        private TMEWDLL_SEND m_send;

        public MewtocolTests()
        {
            m_send = new TMEWDLL_SEND();
            m_send.chrIn_TaskName = "Tests".PadRight(TASKNAME_LENGTH, '\0').ToCharArray();
            m_send.btMewType = 1;
            m_send.meoIn_Mewopen = CommunicationSettingViewModel.DefaultSetting();
            Assert.Equal(0, MewOpen(ref m_send));
        }

        public void Dispose()
        {
            MewClose(ref m_send);
        }

        /// <summary>A unit-memory device as MewtocolManager.setMoniDevice fills it.</summary>
        private static TDEV27 Device(int p_address, byte p_dataUnit)
        {
            return new TDEV27 { i_code = 37, i_num = p_address, bt_DeviceType = 2, i_bank = UNIT_SLOT, bt_DataUnit = p_dataUnit };
        }

        /// <summary>The monitor request in the byte form MewMonitorRead7 takes: i_size, then the devices.</summary>
        private static byte[] ToMonitorBytes(TDEV27[] p_devices)
        {
            int size = Marshal.SizeOf(typeof(TDEV27));
            byte[] bytes = new byte[4 + size * p_devices.Length];
            BitConverter.GetBytes(p_devices.Length).CopyTo(bytes, 0);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                for (int i = 0; i < p_devices.Length; i++)
                {
                    Marshal.StructureToPtr(p_devices[i], buffer, false);
                    Marshal.Copy(buffer, bytes, 4 + size * i, size);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return bytes;
        }

        private static TDEV27[] FromMonitorBytes(byte[] p_bytes)
        {
            int size = Marshal.SizeOf(typeof(TDEV27));
            TDEV27[] devices = new TDEV27[BitConverter.ToInt32(p_bytes, 0)];
            GCHandle pin = GCHandle.Alloc(p_bytes, GCHandleType.Pinned);
            try
            {
                for (int i = 0; i < devices.Length; i++)
                {
                    devices[i] = (TDEV27)Marshal.PtrToStructure(pin.AddrOfPinnedObject() + 4 + size * i, typeof(TDEV27));
                }
            }
            finally
            {
                pin.Free();
            }
            return devices;
        }

        private short[] ReadWords(int p_address, int p_count)
        {
            short[] data = new short[p_count];
            TDEV27 dev = Device(p_address, 2);
            Assert.Equal(0, MewMMRD(ref m_send, 0, 1, p_count, ref dev, ref data[0]));
            return data;
        }

        private void WriteWords(int p_address, params short[] p_data)
        {
            TDEV27 dev = Device(p_address, 2);
            Assert.Equal(0, MewMMWT(ref m_send, 0, 1, p_data.Length, ref dev, ref p_data[0]));
        }

        [Fact]
        public void Structures_HaveTheLayoutTheNativeSideUses()
        {
            // 22 bytes a device, as MewtocolManager.convTMEWCOM7_MONI2ByteArray writes it
            Assert.Equal(22, Marshal.SizeOf(typeof(TDEV27)));
            Assert.Equal(16, (int)Marshal.OffsetOf(typeof(TDEV27), "bt_DeviceType"));
            Assert.Equal(21, (int)Marshal.OffsetOf(typeof(TDEV27), "bt_DataUnit"));
            Assert.Equal(36, Marshal.SizeOf(typeof(TMEWOPEN)));
            Assert.Equal(128, Marshal.SizeOf(typeof(TMEWDLL_SEND)));
            Assert.Equal(88, (int)Marshal.OffsetOf(typeof(TMEWDLL_SEND), "meoIn_Mewopen"));
        }

        [Fact]
        public void MonitorDevices_RoundTripThroughTheByteForm()
        {
            TDEV27[] devices = { Device(9776, 2), Device(4, 4), new TDEV27 { i_code = 37, i_num = 0x7FFFF, ll_dat = -5, bt_DeviceType = 2, i_bank = 64, bt_DataUnit = 1 } };

            byte[] bytes = ToMonitorBytes(devices);

            Assert.Equal(4 + 3 * 22, bytes.Length);
            // little endian, fields in order: i_code, i_num, ll_dat, bt_DeviceType, i_bank, bt_DataUnit
            Assert.Equal(new byte[] { 37, 0, 0, 0, 0x30, 0x26, 0, 0 }, bytes.Skip(4).Take(8).ToArray());
            Assert.Equal(new byte[] { 2, UNIT_SLOT, 0, 0, 0, 2 }, bytes.Skip(4 + 16).Take(6).ToArray());
            TDEV27[] back = FromMonitorBytes(bytes);
            Assert.Equal(devices, back);
        }

        [Fact]
        public void MonitorRead_FillsEachDeviceFromUnitMemory()
        {
            WriteWords(20000, 0x1234, unchecked((short)0xFEDC), 0x0001, 0x0002);

            byte[] moni = ToMonitorBytes(new[] { Device(20000, 2), Device(20001, 2), Device(20002, 4), Device(20000, 1) });
            byte[] regist = BitConverter.GetBytes(0);
            Assert.Equal(0, MewMonitorRead7(ref m_send, 0, ref regist[0], ref moni[0]));

            TDEV27[] read = FromMonitorBytes(moni);
            Assert.Equal(0x1234, (short)read[0].ll_dat);
            Assert.Equal(unchecked((short)0xFEDC), (short)read[1].ll_dat);
            Assert.Equal(0x00020001, (int)read[2].ll_dat);
            Assert.Equal(0x34, read[3].ll_dat);
        }

        [Fact]
        public void UnitMemory_KeepsWordsBytesAndDoubleWords()
        {
            byte[] bytes = { 1, 2, 3, 4, 5 };
            TDEV27 byteDev = Device(21000, 1);
            Assert.Equal(0, MewMMWT(ref m_send, 0, 1, bytes.Length, ref byteDev, ref bytes[0]));
            int[] dwords = { -7, int.MaxValue };
            TDEV27 dwordDev = Device(21010, 4);
            Assert.Equal(0, MewMMWT(ref m_send, 0, 1, dwords.Length, ref dwordDev, ref dwords[0]));

            Assert.Equal(new short[] { 0x0201, 0x0403, 0x0005 }, ReadWords(21000, 3));
            int[] back = new int[2];
            Assert.Equal(0, MewMMRD(ref m_send, 0, 1, 2, ref dwordDev, ref back[0]));
            Assert.Equal(dwords, back);

            // another slot holds no motion unit; after MewClose nothing is answered
            TDEV27 otherSlot = Device(21000, 2);
            otherSlot.i_bank = 3;
            short[] word = new short[1];
            Assert.NotEqual(0, MewMMRD(ref m_send, 0, 1, 1, ref otherSlot, ref word[0]));
            MewClose(ref m_send);
            Assert.NotEqual(0, MewMMRD(ref m_send, 0, 1, 1, ref byteDev, ref bytes[0]));
        }

        [Fact]
        public void RackConfiguration_ShowsTheMotionUnitSlot_AndModeChangeIsReported()
        {
            uint[] param = new uint[4];
            ushort[] config = new ushort[MewtocolManager.UPDOWN_DATA_SIZE];
            Assert.Equal(0, MewCFGR(ref m_send, 0, 11, ref param[0], ref config[0]));
            Assert.Equal(UNIT_SLOT + 1, config[16]);
            Assert.Equal((ushort)CommonConst.TKISYU_CD.AFP7MC64EC, config[MewtocolManager.SLOT_INFORMATION_ADDRESS + 3 * UNIT_SLOT]);

            // the model code where MewtocolManager.ITEM_ADDRESS[READ_ITEM.KISYU_CD] (1) points
            Assert.Equal(CommonConst.TKISYU_CD.AFP7MC64EC, ReadWords(1, 1)[0]);

            TExtRt extRt = new TExtRt();
            TStrd7 plc = new TStrd7();
            Assert.Equal(0, MewMODS(ref m_send, 0, 0));
            Assert.Equal(0, FpOnline7(ref m_send, 0, ref extRt, ref plc, string.Empty, "Tests"));
            Assert.Equal(0, plc.usMode & 1);
            Assert.Equal(0, MewMODS(ref m_send, 0, 1));
            Assert.Equal(0, FpOnline7(ref m_send, 0, ref extRt, ref plc, string.Empty, "Tests"));
            Assert.Equal(1, plc.usMode & 1);
        }

        /// <summary>
        /// The work-area contract of MewtocolManager.8.cs: "01" request with the file in frames, answered
        /// 4/16 on download and 5/16 on upload; an upload returns what the download wrote.
        /// </summary>
        [Fact]
        public void WorkArea_UploadReturnsWhatTheDownloadWrote()
        {
            byte[] file = Enumerable.Range(0, MewtocolManager.WORKAREADATA_MAX_BYTE + 100).Select(i => (byte)(i * 7)).ToArray();
            short dataId = (short)MewtocolManager.CMIConst.Data.TOOL_DATA_MEMORY_MAP_COMMON_SPEED_LIMIT_AREA;

            Func<short, short, short, byte[], short> request = (p_command, p_frame, p_division, p_data) =>
            {
                if (p_data.Length > 0)
                {
                    TDEV27 dataDev = Device(MewtocolManager.WORK_DATA_ADDRESS, 1);
                    Assert.Equal(0, MewMMWT(ref m_send, 0, 1, p_data.Length, ref dataDev, ref p_data[0]));
                }
                short[] command = new short[MewtocolManager.WORKAREACOMMAND_LENGTH];
                command[(int)MewtocolManager.WORKAREACOMMAND.Frame] = p_frame;
                command[(int)MewtocolManager.WORKAREACOMMAND.DataLength] = (short)p_data.Length;
                command[(int)MewtocolManager.WORKAREACOMMAND.ProcessingDivision] = p_division;
                command[(int)MewtocolManager.WORKAREACOMMAND.DataID] = dataId;
                WriteWords(MewtocolManager.WORK_REQUEST_ADDRESS + 2, command.Skip(2).ToArray());
                WriteWords(MewtocolManager.WORK_REQUEST_ADDRESS, p_command, 0);
                short[] answer = ReadWords(MewtocolManager.WORK_REQUEST_ADDRESS, MewtocolManager.WORKAREACOMMAND_LENGTH);
                Assert.Equal(p_command, answer[(int)MewtocolManager.WORKAREACOMMAND.Command]);
                return answer[(int)MewtocolManager.WORKAREACOMMAND.ResponseCode];
            };
            Action clear = () => WriteWords(MewtocolManager.WORK_REQUEST_ADDRESS, new short[MewtocolManager.WORKAREACOMMAND_LENGTH]);

            // download (processing division 0x81): a full frame, then the shorter last one
            Assert.Equal((short)MewtocolManager.TOOLCOMMRESPONSECODE.TOOLCOMM_CONTINUE_TOOL,
                request((short)MewtocolManager.MEWTOCOL_RESONCECODE.RETSTS_NORMAL, 1, MewtocolManager.TWORK_PROC_DIVISION.WRITE_NOCOMPRESSION, file.Take(MewtocolManager.WORKAREADATA_MAX_BYTE).ToArray()));
            Assert.Equal(MewtocolManager.CMI_TOOLCOMM_COMMUNICATING, ReadWords(MewtocolManager.CMI_TOOLCOMM_COMMUNICATING_FLAG_ADDRESS, 1)[0]);
            Assert.Equal((short)MewtocolManager.TOOLCOMMRESPONSECODE.TOOLCOMM_COMPLETE,
                request((short)MewtocolManager.MEWTOCOL_RESONCECODE.RETSTS_CONTINUE, 2, MewtocolManager.TWORK_PROC_DIVISION.WRITE_NOCOMPRESSION, file.Skip(MewtocolManager.WORKAREADATA_MAX_BYTE).ToArray()));
            clear();
            Assert.Equal(0, ReadWords(MewtocolManager.CMI_TOOLCOMM_COMMUNICATING_FLAG_ADDRESS, 1)[0]);

            // upload (processing division 0x80): 5 while more follows, 16 with the last frame
            byte[] uploaded = new byte[0];
            short response = (short)MewtocolManager.TOOLCOMMRESPONSECODE.TOOLCOMM_CONTINUE_UNIT;
            for (short frame = 1; response == (short)MewtocolManager.TOOLCOMMRESPONSECODE.TOOLCOMM_CONTINUE_UNIT; frame++)
            {
                short command = (frame == 1) ? (short)MewtocolManager.MEWTOCOL_RESONCECODE.RETSTS_NORMAL : (short)MewtocolManager.MEWTOCOL_RESONCECODE.RETSTS_CONTINUE;
                response = request(command, frame, MewtocolManager.TWORK_PROC_DIVISION.READ_NOCOMPRESSION, new byte[0]);
                int size = (ushort)ReadWords(MewtocolManager.WORK_REQUEST_ADDRESS, MewtocolManager.WORKAREACOMMAND_LENGTH)[(int)MewtocolManager.WORKAREACOMMAND.DataLength];
                byte[] part = new byte[size];
                TDEV27 dataDev = Device(MewtocolManager.WORK_DATA_ADDRESS, 1);
                Assert.Equal(0, MewMMRD(ref m_send, 0, 1, size, ref dataDev, ref part[0]));
                uploaded = uploaded.Concat(part).ToArray();
            }
            clear();
            Assert.Equal((short)MewtocolManager.TOOLCOMMRESPONSECODE.TOOLCOMM_COMPLETE, response);
            Assert.Equal(file, uploaded);

            // nothing kept for another data ID: "no data"
            dataId = (short)MewtocolManager.CMIConst.Data.TOOL_DATA_MEMORY_MAP_COMMON_TORQUE_LIMIT_AREA;
            Assert.Equal(MewtocolManager.CommConstants.ResponseCodes.UnitUploadMMCommandIgnore,
                request((short)MewtocolManager.MEWTOCOL_RESONCECODE.RETSTS_NORMAL, 1, MewtocolManager.TWORK_PROC_DIVISION.READ_NOCOMPRESSION, new byte[0]));
            clear();
        }

        [Fact]
        public void WorkAreaNames_FollowTheCommandLayout()
        {
            Assert.Equal((int)MewtocolManager.WORKAREACOMMAND.Frame, (int)MewtocolManager.ADDRESS_SPLIT.EndCode);
            Assert.Equal((int)MewtocolManager.WORKAREACOMMAND.DataID, (int)MewtocolManager.ADDRESS_SPLIT.EndCode3);
            Assert.Equal(MewtocolManager.WORKAREACOMMAND_LENGTH, Enum.GetValues(typeof(MewtocolManager.WORKAREACOMMAND)).Length);
            Assert.Equal(MewtocolManager.WORKAREACOMMAND_LENGTH, Enum.GetValues(typeof(MewtocolManager.ADDRESS_SPLIT)).Length);
            Assert.Equal(0x10, (int)MewtocolManager.ResponseCodeJudge.RETSTS_GETSUCCESS);
            Assert.Equal(0x18, (int)MewtocolManager.ResponseCodeJudge.RETSTS_ACCESS);
            Assert.Equal((int)MewtocolManager.TOOLCOMMRESPONSECODE.TOOLCOMM_PROCESSING, (int)MewtocolManager.ResponseCodeJudge.RETSTS_ACCESS);
            // the loops compare both kinds of return value with the same numbers
            Assert.Equal((int)MewtocolManager.eRetCode.RETSTS_TIMEOUT, (int)MewtocolManager.CMIConst.ResEthernetCommand.RES_CMI_COMMAND_TIMEOUT_CMI);
            Assert.Equal((int)MewtocolManager.eRetCode.RETSTS_TIMEOUT_UNIT, (int)MewtocolManager.CMIConst.ResEthernetCommand.RES_CMI_COMMAND_TIMEOUT_UNIT);
            Assert.Equal((int)MewtocolManager.eRetCode.RETSTS_OTHER_ERR, (int)MewtocolManager.CMIConst.ResEthernetCommand.RES_CANCEL);
            Assert.Equal((int)MewtocolManager.eIntervalWaitMode.intervalWaitGetResponse, (int)MewtocolManager.CMIConst.TimeoutRetry.RETRY);
        }

        /// <summary>
        /// The work-area request as MakeWorkCommand builds it: the data ID, the processing division by data ID and
        /// direction (compressed C1/C0 or plain 81/80, none for the FROM initialisation) and the additional
        /// information only for the IDs that carry it.
        /// </summary>
        [Fact]
        public void WorkCommand_TakesDivisionByDataIdAndDirection()
        {
            MewtocolManager.TAdditionalInfo info = new MewtocolManager.TAdditionalInfo { additionalInfo01 = 5, additionalInfo06 = 6 };
            Func<short, MewtocolManager.TOOLCOMMDATAID, short[]> make = (p_download, p_id) =>
            {
                int count;
                short[] command;
                Assert.Equal(0, MewtocolManager.MakeWorkCommand(p_download, (short)p_id, info, out count, out command));
                Assert.Equal(MewtocolManager.WORKAREACOMMAND_LENGTH, count);
                return command.Skip((int)MewtocolManager.WORKAREACOMMAND.ProcessingDivision).ToArray();
            };

            Assert.Equal(new short[] { 0xC1, 4, 0, 0, 0, 0, 0, 0 }, make(1, MewtocolManager.TOOLCOMMDATAID.DATAID_CAM));
            Assert.Equal(new short[] { 0xC0, 9, 5, 0, 0, 0, 0, 6 }, make(0, MewtocolManager.TOOLCOMMDATAID.DATAID_COE));
            Assert.Equal(new short[] { 0x81, 3, 0, 0, 0, 0, 0, 0 }, make(1, MewtocolManager.TOOLCOMMDATAID.DATAID_NAD));
            Assert.Equal(new short[] { 0x80, 28, 0, 0, 0, 0, 0, 0 }, make(0, MewtocolManager.TOOLCOMMDATAID.DATAID_TRIGGER_CONDITION));
            Assert.Equal(new short[] { 0, 20, 5, 0, 0, 0, 0, 6 }, make(1, MewtocolManager.TOOLCOMMDATAID.DATAID_INITIALIZE_FROM));
        }

        [Fact]
        public void FileNames_MapBackToTheirDataId()
        {
            string name;
            short id;
            for (short dataId = 1; dataId < MewtocolManager.TOOL_COMM_FILETYPE.Length; dataId++)
            {
                Assert.Equal(0, MewtocolManager.MewCommMakeFileName(dataId, out name));
                Assert.True(MewtocolManager.MewCommGetDataIDFromFileName(name, out id) && id == dataId, name);
            }
            Assert.Equal(0, MewtocolManager.MewCommMakeFileName(28, out name));
            Assert.StartsWith("090_", name);                 // CMTimeChart's trigger conditions
            Assert.Equal(0, MewtocolManager.MewCommMakeFileName(200, out name));
            Assert.StartsWith("XXX_", name);
            Assert.Equal(8, name.Length);
            Assert.False(MewtocolManager.MewCommGetDataIDFromFileName("004", out id));
        }

        /// <summary>
        /// A compressed download file as MewCommWorkAreaCommWriteCMI reads it (MewCommFileReadComp packs it with
        /// LzhPack), and the archive restored as MewCommFileWriteMeltByte does on upload (LzhRestore).
        /// </summary>
        [Fact]
        public void CompressedFile_PacksAndRestores()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lzh" + Guid.NewGuid().ToString("N"));
            string melt = Path.Combine(dir, "Pack_0004");
            Directory.CreateDirectory(melt);
            try
            {
                string name;
                MewtocolManager.MewCommMakeFileName((int)MewtocolManager.TOOLCOMMDATAID.DATAID_CAM, out name);
                byte[] data = Enumerable.Range(0, 5000).Select(i => (byte)(i * 13)).ToArray();
                File.WriteAllBytes(Path.Combine(dir, name), data);

                int size;
                byte[] packed;
                Assert.Equal(0, MewtocolManager.MewCommFileReadComp(Path.Combine(dir, name), true, out size, out packed));
                Assert.Equal(File.ReadAllBytes(Path.Combine(dir, name + MewtocolManager.LZHEXTENSION)), packed);
                Assert.Equal(packed.Length, size);

                Assert.True(FileOperationManager.LzhRestore(dir, name + MewtocolManager.LZHEXTENSION, melt));
                Assert.Equal(data, File.ReadAllBytes(Path.Combine(melt, name)));

                Assert.Equal(1, MewtocolManager.MewCommFileReadComp(Path.Combine(dir, "none"), true, out size, out packed));
                Assert.False(FileOperationManager.LzhRestore(dir, "none.lzh", melt));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void CommunicationSetting_GivesBackTheOpenSetting()
        {
            TMEWOPEN serial = CommunicationSettingViewModel.DefaultSetting();
            serial.s_bnocom = 4;
            serial.s_paddrrate = 8;
            serial.s_intparity = 2;
            serial.s_stop = 2;
            var vm = new CommunicationSettingViewModel(serial);
            Assert.True(vm.IsSerial);
            Assert.Equal(230400, vm.BaudRate);
            Assert.Equal(serial, vm.GetSetting());

            vm.IsEthernet = true;
            vm.IPAddress = "10.0.0.20";
            vm.IPPort = 9094;
            TMEWOPEN ethernet = vm.GetSetting();
            Assert.Equal(MEWTYPE_ETHERNET, ethernet.s_mewtype);
            Assert.Equal("10.0.0.20", ethernet.s_ipaddress);
            Assert.True(vm.IsValidSetting());

            // the stand-in's MewOpen takes what the dialog gives
            TMEWDLL_SEND send = m_send;
            send.meoIn_Mewopen = ethernet;
            Assert.Equal(0, MewOpen(ref send));

            vm.IPAddress = "10.0.0";
            Assert.False(vm.IsValidSetting());
            vm.IPAddress = "10.0.0.21";
            vm.OkCommand.Execute();
            Assert.True(vm.Result);
        }
    }
}
