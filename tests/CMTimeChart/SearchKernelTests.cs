using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CMTimeChart.Common;
using CMTimeChart.Models;
using Xunit;

namespace Tests.CMTimeChart
{
    /// <summary>
    /// The 14 search kernels of ChartControl (Find → getFindIndex_*) on the sample lists Find builds,
    /// and the conversion of a device's raw samples to the values searched.
    /// </summary>
    public class SearchKernelTests
    {
        /// <summary>Bits: rising edges at 2 and 6, falling edges at 4 and 7.</summary>
        private static readonly long[] BITS = { 0, 0, 1, 1, 0, 0, 1, 0 };

        /// <summary>Values: maximum 10 at 2 and 4, minimum -3 at 1 and 5.</summary>
        private static readonly long[] VALUES = { 5, -3, 10, 7, 10, -3, 0 };

        /// <summary>
        /// Runs ChartControl.getFindIndex_p_Kernel; returns the index found or -1.
        /// </summary>
        private static int Search(string p_Kernel, long[] p_Data, ushort p_Start, CommonConst.EnumSearchDirection p_Direction, params long[] p_Values)
        {
            MethodInfo kernel = typeof(ChartControl).GetMethod("getFindIndex_" + p_Kernel, BindingFlags.NonPublic | BindingFlags.Static);
            List<object> args = new List<object> { p_Data.ToList(), p_Start, p_Direction };
            args.AddRange(p_Values.Cast<object>());
            args.Add((ushort)0);
            object[] argArray = args.ToArray();
            bool found = (bool)kernel.Invoke(null, argArray);
            return found ? (ushort)argArray[argArray.Length - 1] : -1;
        }

        private const CommonConst.EnumSearchDirection NEXT = CommonConst.EnumSearchDirection.FindNext;
        private const CommonConst.EnumSearchDirection PREV = CommonConst.EnumSearchDirection.FindPrevious;

        [Fact]
        public void BitUp_FindsTheNextAndThePreviousRisingEdge()
        {
            Assert.Equal(2, Search("FindBitUp", BITS, 0, NEXT));
            Assert.Equal(6, Search("FindBitUp", BITS, 2, NEXT));
            Assert.Equal(-1, Search("FindBitUp", BITS, 6, NEXT));
            Assert.Equal(6, Search("FindBitUp", BITS, 7, PREV));
            Assert.Equal(2, Search("FindBitUp", BITS, 6, PREV));
            Assert.Equal(-1, Search("FindBitUp", BITS, 2, PREV));
        }

        [Fact]
        public void BitDown_FindsTheNextAndThePreviousFallingEdge()
        {
            Assert.Equal(4, Search("FindBitDown", BITS, 0, NEXT));
            Assert.Equal(7, Search("FindBitDown", BITS, 4, NEXT));
            Assert.Equal(4, Search("FindBitDown", BITS, 7, PREV));
            Assert.Equal(-1, Search("FindBitDown", BITS, 4, PREV));
        }

        [Fact]
        public void BitOnAndOff_FindTheNextAndThePreviousSampleInThatState()
        {
            Assert.Equal(2, Search("FindBitOn", BITS, 0, NEXT));
            Assert.Equal(6, Search("FindBitOn", BITS, 3, NEXT));
            Assert.Equal(3, Search("FindBitOn", BITS, 5, PREV));
            Assert.Equal(4, Search("FindBitOff", BITS, 2, NEXT));
            Assert.Equal(1, Search("FindBitOff", BITS, 4, PREV));
            Assert.Equal(-1, Search("FindBitOn", BITS, 7, NEXT));
            Assert.Equal(-1, Search("FindBitOff", BITS, 0, PREV));
        }

        [Fact]
        public void MaxAndMin_StepThroughEverySampleOfTheExtremeValue()
        {
            Assert.Equal(2, Search("FindMaxValue", VALUES, 0, NEXT));
            Assert.Equal(4, Search("FindMaxValue", VALUES, 2, NEXT));
            Assert.Equal(-1, Search("FindMaxValue", VALUES, 4, NEXT));
            Assert.Equal(2, Search("FindMaxValue", VALUES, 4, PREV));
            Assert.Equal(5, Search("FindMinValue", VALUES, 1, NEXT));
            Assert.Equal(1, Search("FindMinValue", VALUES, 5, PREV));
        }

        [Fact]
        public void Comparisons_FindTheFirstSampleAfterOrBeforeTheStartThatMatches()
        {
            Assert.Equal(3, Search("FindEq", VALUES, 0, NEXT, 7));
            Assert.Equal(3, Search("FindNe", VALUES, 2, NEXT, 10));
            Assert.Equal(1, Search("FindLe", VALUES, 0, NEXT, 0));
            Assert.Equal(2, Search("FindGe", VALUES, 0, NEXT, 10));
            Assert.Equal(5, Search("FindLt", VALUES, 1, NEXT, 0));
            Assert.Equal(4, Search("FindGt", VALUES, 2, NEXT, 7));
            Assert.Equal(0, Search("FindGt", VALUES, 2, PREV, 0));
            Assert.Equal(-1, Search("FindEq", VALUES, 4, NEXT, 7));
        }

        [Fact]
        public void Ranges_TakeTheBoundsInEitherOrder_AndIncludeThem()
        {
            Assert.Equal(3, Search("FindInRange", VALUES, 0, NEXT, 8, 0));
            Assert.Equal(6, Search("FindInRange", VALUES, 4, NEXT, 0, 8));
            Assert.Equal(4, Search("FindOutRange", VALUES, 3, NEXT, 0, 8));
            Assert.Equal(2, Search("FindOutRange", VALUES, 3, PREV, 8, 0));
        }

        [Fact]
        public void WordSamples_AreSearchedAsTheDeviceTypesValues()
        {
            MethodInfo convert = typeof(ChartControl).GetMethod("convFindSouceDataListFromWordDevice", BindingFlags.NonPublic | BindingFlags.Static);
            LoggingData.TLoggingDataListForDWord samples = new LoggingData.TLoggingDataListForDWord
            {
                deviceIndexNo = 1,
                devicePrimaryKey = 5,
                loggingDataList = new List<uint> { 0xFFFF, 0x8000, 0xFFFFFFFF },
            };

            Assert.Equal(new long[] { 65535, 32768, 65535 }, (List<long>)convert.Invoke(null, new object[] { LoggingDevice.EnumDeviceType.U16, samples }));
            Assert.Equal(new long[] { -1, -32768, -1 }, (List<long>)convert.Invoke(null, new object[] { LoggingDevice.EnumDeviceType.I16, samples }));
            Assert.Equal(new long[] { 65535, 32768, 4294967295 }, (List<long>)convert.Invoke(null, new object[] { LoggingDevice.EnumDeviceType.U32, samples }));
            Assert.Equal(new long[] { 65535, 32768, -1 }, (List<long>)convert.Invoke(null, new object[] { LoggingDevice.EnumDeviceType.I32, samples }));
            Assert.Empty((List<long>)convert.Invoke(null, new object[] { LoggingDevice.EnumDeviceType.BIT, samples }));
        }
    }
}
