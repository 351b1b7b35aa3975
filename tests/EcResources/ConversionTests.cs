using EcResources;
using Xunit;

namespace Tests.EcResources
{
    /// <summary>
    /// Byte, endian and hex conversions.
    /// </summary>
    public class ConversionTests
    {
        [Fact]
        public void NumbersRoundTripThroughBytesInBothEndians()
        {
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, EcFuncs.NumGetByte((uint)0x12345678, EcFuncs.Endian.Big));
            Assert.Equal(new byte[] { 0x78, 0x56, 0x34, 0x12 }, EcFuncs.NumGetByte((uint)0x12345678, EcFuncs.Endian.Little));

            short value = 0;
            EcFuncs.EndianConvToNum(new byte[] { 0xAA, 0xFE, 0xFF }, ref value, EcFuncs.Endian.Little, 1);
            Assert.Equal(-2, value);

            // a big-endian number read at an offset of a longer buffer
            uint word = 0;
            EcFuncs.EndianConvToNum(new byte[] { 0xAA, 0xBB, 0x12, 0x34, 0x56, 0x78, 0xCC, 0xDD }, ref word, EcFuncs.Endian.Big, 2);
            Assert.Equal(0x12345678u, word);

            // boxed values take the overload of their type
            Assert.Equal(new byte[] { 0xFF, 0xFE }, EcFuncs.NumGetByte((object)(short)-2, EcFuncs.Endian.Big));
        }

        [Fact]
        public void WordOrderSwapsEachPairOfBytes()
        {
            Assert.Equal(new byte[] { 0x02, 0x01, 0x04, 0x03 }, EcFuncs.convByteOrderToWordOrder(new byte[] { 0x01, 0x02, 0x03, 0x04 }));
            Assert.Equal((ushort)0x0102, EcFuncs.ConvByteArrayToWordValue(new byte[] { 0x01, 0x02 }, 0));
            // the last single byte is the high byte
            Assert.Equal((ushort)0x0300, EcFuncs.ConvByteArrayToWordValue(new byte[] { 0x01, 0x02, 0x03 }, 2));
        }

        [Fact]
        public void HexStringsAreWrittenPaddedAndParsedBack()
        {
            Assert.Equal("0x001a", EcFuncs.ConvHexStr((ushort)0x1A, 4));
            Assert.Equal("0x001A", EcFuncs.ConvHexStr((object)(ushort)0x1A));
            Assert.Equal("-", EcFuncs.ConvHexStr((object)null));
            Assert.Equal("0x123456789ABCDEF0", EcFuncs.ConvHexStr((object)0x123456789ABCDEF0UL));
            Assert.Equal("0x01,0xab", EcFuncs.ConvNumAryToStr(new byte[] { 0x01, 0xAB }, 0, 2));
            Assert.Equal("Null", EcFuncs.ConvNumAryToStr(new byte[0], 0, 2));

            Assert.Equal(new byte[] { 0x01, 0xAB, 0x50 }, EcFuncs.HexStringGetByte("0x01,0xAB,0x5", ",", "0x", null));
            Assert.Null(EcFuncs.HexStringGetByte("0xZZ", ",", "0x", null));
        }

        [Fact]
        public void ToolCommFileNamesFollowTheDataIdTable()
        {
            string name;
            EcFuncs.CMI_VERSION = new System.Reflection.AssemblyFileVersionAttribute("1.0.0.0");
            Assert.Equal(0, EcFuncs.MewCommMakeFileName(28, out name));
            Assert.StartsWith("090_", name);
            // a data ID past the table gets the exception file type
            Assert.Equal(0, EcFuncs.MewCommMakeFileName(EcFuncs.TOOL_COMM_FILETYPE.Length, out name));
            Assert.StartsWith("XXX_", name);
        }

        [Fact]
        public void PdoDataOfOneDirectionIsConvertedAndAnUnknownTypeRefused()
        {
            EcFuncs.TPDODATA_VALUE input = new EcFuncs.TPDODATA_VALUE { stationAddress = 1, name = "In", dataType = "UINT", useBitSize = 16, direction = EcFuncs.CommDirection.Tx };
            System.Collections.Generic.List<EcFuncs.TPDODATA_VALUE> values;
            Assert.True(EcFuncs.convPdoData(new System.Collections.Generic.List<EcFuncs.TPDODATA_VALUE> { input }, new byte[] { 0x12, 0x34 }, new byte[0], 1, out values));
            Assert.Equal((ushort)0x1234, Assert.Single(values).value);
            input.dataType = "REAL";
            Assert.False(EcFuncs.convPdoData(new System.Collections.Generic.List<EcFuncs.TPDODATA_VALUE> { input }, new byte[] { 0x12, 0x34 }, new byte[0], 1, out values));
        }

        [Fact]
        public void BitFlagsAreCheckedAcrossBytes()
        {
            Assert.True(EcFuncs.checkBitFlag(new byte[] { 0x00, 0x02 }, 9));
            Assert.False(EcFuncs.checkBitFlag(new byte[] { 0x00, 0x02 }, 8));
            Assert.True(EcFuncs.checkBitFlag((ushort)0x8000, 15));
        }
    }
}
