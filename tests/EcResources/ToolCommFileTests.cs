using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EcResources;
using Xunit;

namespace Tests.EcResources
{
    /// <summary>
    /// Tool-communication files: built for download, read back as the unit returns them on upload.
    /// </summary>
    public class ToolCommFileTests : IDisposable
    {
        private readonly string m_dir;

        public ToolCommFileTests()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "ectest" + Guid.NewGuid().ToString("N"));
            EcFuncs.TEMP_DIRECTORY_PATH = m_dir;
            EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH = Path.Combine(m_dir, "down");
            EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH = Path.Combine(m_dir, "up");
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// The unit hands a downloaded file back on upload: the readers look for it as upload path \ name.
        /// </summary>
        private string Upload(string p_name)
        {
            File.Copy(Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, p_name), EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH + @"\" + p_name, true);
            return p_name;
        }

        private static ObjectDictionaryList.TObjects CoeObject(ushort p_index, byte p_subIndex, ObjectDictionaryList.ENUM_EC_TYPE p_type, ushort p_bits, object p_value)
        {
            ObjectDictionaryList.TObjects obj = new ObjectDictionaryList.TObjects();
            obj.index = p_index;
            obj.subIndex = p_subIndex;
            obj.ecType = p_type;
            obj.bitLength = p_bits;
            obj.settingValue = p_value;
            obj.dataTotalSize = (ushort)(6 + (p_bits + 15) / 16);
            return obj;
        }

        [Fact]
        public void NadFileHoldsCountThenStationAxisAttributeAndMethodPerNode()
        {
            var nads = new List<EcFuncs.TNAD_DATA>
            {
                new EcFuncs.TNAD_DATA { stationAddress = 0x1001, axisNo = 3, axisClassification = EcFuncs.AxisClassification.EncordorAxis, isMultiNode = true, multiNodeCount = 2, nodeAddressDistinctionMethod = EcFuncs.NodeAddressDistinctionMethod.ExID },
            };

            Assert.True(EcFuncs.makeToolCommNadDataDownloadFile("nad.bin", nads));

            byte[] bytes = File.ReadAllBytes(Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, "nad.bin"));
            ushort[] words = EcFuncs.convByteArrayToUshortWordArray(bytes, false);
            // attribute: classification, bit 8 multi-node, count from bit 9
            Assert.Equal(new ushort[] { 1, 0x1001, 3, (ushort)(1 | 0x100 | (2 << 9)), 1 }, words);
        }

        [Fact]
        public void CoeFileReadsBackTheObjectsInTheIndexRange()
        {
            var objects = new List<ObjectDictionaryList.TObjects>
            {
                CoeObject(0x6040, 0, ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED16, 16, (ushort)0x000F),
                CoeObject(0x607A, 0, ObjectDictionaryList.ENUM_EC_TYPE.INTEGER32, 32, -1000),
                CoeObject(0x1000, 0, ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED32, 32, (uint)0x00020192),
                CoeObject(0x6100, 0, ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED48, 48, (ulong)0x112233445566),
                CoeObject(0x6101, 0, ObjectDictionaryList.ENUM_EC_TYPE.INTEGER64, 64, -5000000000L),
                CoeObject(0x6102, 0, ObjectDictionaryList.ENUM_EC_TYPE.INTEGER24, 24, -2),
            };

            Assert.True(EcFuncs.makeToolCommCoeDataDownloadFile("coe.bin", objects, 0x6000, 0x6FFF));
            // each record is its size word and the 6 header words and value words that it counts (the 48-bit value takes 3)
            Assert.Equal(2 * (8 + 9 + 10 + 11 + 9), File.ReadAllBytes(Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, "coe.bin")).Length);
            ObjectDictionaryList list;
            Assert.True(EcFuncs.convertToolCommCoeData(Upload("coe.bin"), out list));

            Assert.Equal((ushort)0x000F, list[0x6040, 0].settingValue);
            Assert.Equal(-1000, list[0x607A, 0].settingValue);
            Assert.Equal(typeof(int), list[0x607A, 0].logicType);
            Assert.False(list.IsContain(0x1000, 0));
            Assert.Equal((ulong)0x112233445566, list[0x6100, 0].settingValue);
            Assert.Equal(-5000000000L, list[0x6101, 0].settingValue);
            Assert.Equal(-2, list[0x6102, 0].settingValue);
            // what was uploaded downloads again; a type the file has no form for is refused, not written short
            Assert.True(EcFuncs.makeToolCommCoeDataDownloadFile("coe2.bin", list.getTObjectsList(), 0x6000, 0x6FFF));
            objects.Add(CoeObject(0x6103, 0, ObjectDictionaryList.ENUM_EC_TYPE.REAL32, 32, (ulong)0x3F800000));
            Assert.False(EcFuncs.makeToolCommCoeDataDownloadFile("coe3.bin", objects, 0x6000, 0x6FFF));
        }

        [Fact]
        public void CoeWriteDependsOnTheStateAndItsWriteFlag()
        {
            var flags = new List<ObjectDictionaryList.ECoeOdFlags> { ObjectDictionaryList.ECoeOdFlags.EPreOpAccessWrite };

            Assert.True(EcFuncs.checkCoeCanWrite(EcFuncs.EcEtherCatState.EPreop, flags));
            Assert.False(EcFuncs.checkCoeCanWrite(EcFuncs.EcEtherCatState.EOp, flags));
            Assert.False(EcFuncs.checkCoeCanWrite(EcFuncs.EcEtherCatState.ESafeop, flags));
        }

        [Fact]
        public void EsmRequestIsWrittenAndTheUploadedStateReadAndAFileOfAnotherSizeIsRefused()
        {
            Assert.True(EcFuncs.makeToolCommEsmDataDownloadFile("esm.bin", EcFuncs.EsmOperation.PREOP));
            Assert.Equal(new byte[] { 0x02, 0x00 }, File.ReadAllBytes(Path.Combine(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH, "esm.bin")));

            ushort esm;
            File.WriteAllBytes(EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH + @"\esm.bin", new byte[] { 0x00, 0x08 });
            Assert.True(EcFuncs.convertToolCommEsmData("esm.bin", out esm));
            Assert.Equal((ushort)EcFuncs.EsmOperation.OP, esm);

            File.WriteAllBytes(EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH + @"\bad.bin", new byte[3]);
            Assert.False(EcFuncs.convertToolCommEsmData("bad.bin", out esm));
            Assert.False(EcFuncs.convertToolCommEsmData("missing.bin", out esm));
        }

        [Fact]
        public void EscRegisterReadsBackWithItsBitFields()
        {
            EcFuncs.TEscRegisterData alStatus;
            Assert.True(EcFuncs.createEscRegisterData(0x0130, out alStatus));
            alStatus.valueBytes = new byte[] { 0, 0 };
            for (int i = 0; i < alStatus.subTables.Count; i++)
            {
                var table = alStatus.subTables[i];
                // Actual State = Pre-Operational (2), Error Ind = 1
                table.valueBytes = new byte[] { (byte)(table.startBit == 0 ? 2 : 1) };
                alStatus.subTables[i] = table;
            }

            Assert.True(EcFuncs.makeToolCommEscDataDownloadFileByRegister("esc.bin", alStatus));
            List<EcFuncs.TEscRegisterData> registers;
            Assert.True(EcFuncs.convertToolCommEscData(Upload("esc.bin"), 0x0130, 0x0130, out registers));

            Assert.Equal((ushort)0x0012, registers[0].value);
            Assert.Equal((byte)2, registers[0].subTables.Single(x => x.description == "Actual State").value);
            Assert.Equal((byte)1, registers[0].subTables.Single(x => x.description == "Error Ind").value);
            Assert.False(EcFuncs.createEscRegisterData(0x0003, out alStatus));

            // a last record at an address that starts no register (0x0003) leaves the registers read before it
            File.WriteAllBytes(EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH + @"\gap.bin", new byte[] { 0x30, 0x01, 0, 0x12, 0x31, 0x01, 0, 0x00, 0x03, 0x00, 0, 0xFF });
            Assert.True(EcFuncs.convertToolCommEscData("gap.bin", 0x0130, 0x0130, out registers));
            Assert.Equal((ushort)0x0012, registers.Single().value);
        }

        [Fact]
        public void EscIndexRangeCoversTheWholeLastRegister()
        {
            ushort start, end;
            Assert.True(EcFuncs.convEscIndexToAddress(0x0100, 0x0134, out start, out end));

            Assert.Equal(0x0110, start);
            Assert.Equal(0x0135, end);
        }

        [Fact]
        public void EepromEntryReadsBackAndATooLargeValueOrAnUnwritableTypeIsRefused()
        {
            Assert.True(EcFuncs.makeToolCommEepromDataDownloadFile("eeprom.bin", 0x0008, 0x0000066Fu));
            List<EcFuncs.TEEPROMData> entries;
            Assert.True(EcFuncs.convertToolCommEepromData(Upload("eeprom.bin"), 0, 0x3F, out entries));

            Assert.Equal("Vendor ID", entries[0].name);
            Assert.Equal((uint)0x66F, entries[0].value);
            Assert.False(EcFuncs.makeToolCommEepromDataDownloadFile("eeprom.bin", 0x0004, 0x10000));
            Assert.False(EcFuncs.makeToolCommEepromDataDownloadFile("eeprom.bin", 0x0010, 1));
        }

        [Fact]
        public void PimFileReadsBackOntoTheBaseMap()
        {
            var baseMap = EcFuncs.GetPimBaseMap();
            var source = baseMap.First(x => x.Value.Item1 == "Position actual value").Key;
            var mapping = new EcFuncs.TPIM_MAPPING_DATA
            {
                sourceIndex = source.Item1, sourceSubIndex = source.Item2, sourceUseBitPosition = source.Item3,
                mappingFlag = EcFuncs.PIM_MappingFlag.ExistMappingItem,
                destinationIndex = 0x2001, destinationSubIndex = 1, dataType = EcFuncs.PIM_DataType.I32,
            };
            var fixedValue = new EcFuncs.TPIM_MAPPING_DATA
            {
                sourceIndex = 0x6077, mappingFlag = EcFuncs.PIM_MappingFlag.FixedValue, dataType = EcFuncs.PIM_DataType.I16, fixedValue = -5,
            };
            var axes = new List<EcFuncs.TPIM_DATA>
            {
                new EcFuncs.TPIM_DATA { axisNo = 4, mappingDatas = new List<EcFuncs.TPIM_MAPPING_DATA> { mapping, fixedValue } },
            };
            string path = Path.Combine(m_dir, "pim.bin");

            Assert.True(EcFuncs.makeToolCommPimDataDownloadFile(path, axes));
            List<EcFuncs.TPIM_DATA> read;
            Assert.True(EcFuncs.convertToolCommPimData(path, out read));

            Assert.Equal(4, read.Single().axisNo);
            Assert.Equal(baseMap.Count, read[0].mappingDatas.Count);
            var position = read[0].mappingDatas.Single(x => x.sourceIndex == source.Item1);
            Assert.Equal(0x2001, position.destinationIndex);
            Assert.Equal(EcFuncs.PIM_DataType.I32, position.dataType);
            var torque = read[0].mappingDatas.Single(x => x.sourceIndex == 0x6077);
            Assert.Equal(-5m, torque.fixedValue);
            Assert.Equal(EcFuncs.PIM_MappingFlag.FixedValue, torque.mappingFlag);
        }

        [Fact]
        public void MasterInformationIsReadFromItsTwelveBytes()
        {
            byte[] info = { 5, 0, 2, 0, 1, 0, 0, 0, 1, 0, 1, 0 };
            File.WriteAllBytes(EcFuncs.TEMP_DIRECTORY_UPLOAD_PATH + @"\master.bin", info);

            EcFuncs.TMasterInformationData master;
            Assert.True(EcFuncs.convertToolCommMasterInformationData("master.bin", out master));

            Assert.Equal(5, master.nNumberOfFoundSlaves);
            Assert.Equal(2, master.nNumberOfDCSlaves);
            Assert.True(master.bDcInSync);
            Assert.False(master.bToporogyOk);
        }
    }
}
