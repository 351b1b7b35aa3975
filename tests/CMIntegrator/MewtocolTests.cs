using System;
using System.IO;
using System.Linq;
using CMIntegrator.Common;
using CMIntegrator.ViewModels;
using Xunit;
using static CMIntegrator.Common.WrapMewtocolDLL;

namespace Tests.CMIntegrator
{
    /// <summary>
    /// MewtocolManager's monitor data conversion, its work-area request, tool-communication file names and LZH
    /// packing (FileOperationManager with the unlha32 stand-in as partner), and the connection settings.
    /// MewtocolManager's own loops read App's slot and station numbers and work folders and are not reachable here.
    /// </summary>
    public class MewtocolTests
    {
        [Fact]
        public void MonitorDevices_RoundTripThroughTheByteForm()
        {
            TMEWCOM7_MONI monitor = new TMEWCOM7_MONI { i_size = 2, dev2 = new[]
            {
                new TDEV27 { i_code = 37, i_num = 9776, ll_dat = 0x1234, bt_DeviceType = 2, i_bank = 1, bt_DataUnit = 2 },
                new TDEV27 { i_code = 37, i_num = 0x7FFFF, ll_dat = -5, bt_DeviceType = 2, i_bank = 64, bt_DataUnit = 4 },
            } };

            byte[] bytes;
            Assert.True(MewtocolManager.convTMEWCOM7_MONI2ByteArray(monitor, out bytes));

            // little endian: i_size, then per device i_code, i_num, ll_dat, bt_DeviceType, i_bank, bt_DataUnit
            Assert.Equal(4 + 2 * 22, bytes.Length);
            Assert.Equal(new byte[] { 2, 0, 0, 0, 37, 0, 0, 0, 0x30, 0x26, 0, 0, 0x34, 0x12 }, bytes.Take(14).ToArray());
            TMEWCOM7_MONI back = new TMEWCOM7_MONI { dev2 = new TDEV27[2] };
            Assert.True(MewtocolManager.convByteArray2TMEWCOM7_MONI(bytes, ref back));
            Assert.Equal(monitor.dev2, back.dev2);

            // a buffer too small for the devices announced is refused
            TMEWCOM7_MONI small = new TMEWCOM7_MONI { dev2 = new TDEV27[1] };
            Assert.False(MewtocolManager.convByteArray2TMEWCOM7_MONI(bytes, ref small));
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

            vm.IPAddress = "10.0.0";
            Assert.False(vm.IsValidSetting());
            vm.IPAddress = "10.0.0.21";
            vm.OkCommand.Execute();
            Assert.True(vm.Result);
        }
    }
}
