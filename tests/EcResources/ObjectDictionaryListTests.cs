using System;
using System.IO;
using System.Linq;
using EcResources;
using Xunit;

namespace Tests.EcResources
{
    /// <summary>
    /// The CoE object dictionary as the unit uploads it, and its XML export/import.
    /// </summary>
    public class ObjectDictionaryListTests
    {
        /// <summary>
        /// One uploaded entry: big-endian words; the name and the value stand with their last word first.
        /// </summary>
        private static byte[] Entry(ushort p_index, ushort p_subIndex, ushort p_attribute, ushort p_type, ushort p_bits, string p_name, params ushort[] p_values)
        {
            byte[] name = System.Text.Encoding.ASCII.GetBytes(p_name);
            if (name.Length % 2 > 0) Array.Resize(ref name, name.Length + 1);
            ushort[] head = { (ushort)(6 + name.Length / 2 + p_values.Length), p_index, p_subIndex, p_attribute, p_type, p_bits, (ushort)p_name.Length };
            return EcFuncs.convWordArrayToByteArray(head, false)
                .Concat(EcFuncs.convByteOrderToWordOrder(name.Reverse().ToArray()))
                .Concat(EcFuncs.convWordArrayToByteArray(p_values.Reverse().ToArray(), false)).ToArray();
        }

        [Fact]
        public void UploadedEntriesAreParsedWithNameValueAndAccessFlags()
        {
            byte[] data = Entry(0x6040, 0, 0x0097, (ushort)ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED16, 16, "Controlword", 0x000F)
                .Concat(Entry(0x607A, 0, 0x0001, (ushort)ObjectDictionaryList.ENUM_EC_TYPE.INTEGER32, 32, "Target", 0xFFFF, 0xFC18)).ToArray();

            ObjectDictionaryList list = new ObjectDictionaryList(data);

            var control = list[0x6040, 0];
            Assert.Equal("Controlword", control.name);
            Assert.Equal((ushort)0x000F, control.settingValue);
            Assert.Equal("RX -- ( RW RO RO )", control.flagsAsString);
            Assert.Contains(ObjectDictionaryList.ECoeOdFlags.ERxPdoMapping, control.flags);
            Assert.Contains(ObjectDictionaryList.ECoeOdFlags.EPreOpAccessWrite, control.flags);
            Assert.Equal(-1000, list[0x607A, 0].settingValue);
            Assert.Equal(ObjectDictionaryList.ENUM_EC_TYPE.NULL, list[0x1000, 0].ecType);
        }

        [Fact]
        public void DiagnosisHistoryReadsTheMessagesUpToTheLastSubIndex255()
        {
            ushort octet = (ushort)ObjectDictionaryList.ENUM_EC_TYPE.OCTET_STRING;
            byte[] data = Entry(0x10F3, 0, 0x0007, (ushort)ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED8, 8, "", 255)
                .Concat(Entry(0x10F3, 1, 0x0007, (ushort)ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED8, 8, "", 250))
                .Concat(Entry(0x10F3, 5, 0x0007, (ushort)ObjectDictionaryList.ENUM_EC_TYPE.UNSIGNED16, 16, "", 0))
                .Concat(Entry(0x10F3, 6, 0x0007, octet, 160, "", new ushort[10]))
                .Concat(Entry(0x10F3, 255, 0x0007, octet, 160, "", new ushort[10])).ToArray();

            EcFuncs.TDIAGNOSIS_HISTORY history;
            Assert.True(EcFuncs.convDiagnosisHistory(new ObjectDictionaryList(data), out history));
            Assert.Equal(2, history.diagMessages.Count);
        }

        [Fact]
        public void XmlExportImportKeepsTheObjects()
        {
            byte[] data = Entry(0x6060, 0, 0x003F, (ushort)ObjectDictionaryList.ENUM_EC_TYPE.INTEGER8, 8, "Modes of operation", 0x0008);
            ObjectDictionaryList list = new ObjectDictionaryList(data);
            string path = Path.Combine(Path.GetTempPath(), "od" + Guid.NewGuid().ToString("N") + ".xml");

            try
            {
                Assert.True(ObjectDictionaryList.xmlExport(list, path));
                ObjectDictionaryList read;
                Assert.True(ObjectDictionaryList.xmlImport(path, out read));

                Assert.Equal("Modes of operation", read[0x6060, 0].name);
                Assert.Equal((sbyte)8, read[0x6060, 0].settingValue);
                Assert.Equal(typeof(sbyte), read[0x6060, 0].logicType);
            }
            finally
            {
                File.Delete(path);
            }

            ObjectDictionaryList none;
            Assert.False(ObjectDictionaryList.xmlImport(path, out none));
        }
    }
}
