using System;
using System.Linq;
using CMTimeChart.Common;
using Xunit;

namespace Tests.CMTimeChart
{
    /// <summary>
    /// CMTimeChart's constants as the trigger conditions, the sampling period and the device reference use them:
    /// the EtherCAT cycle (μs) and its code in the trigger condition data, the bit sizes.
    /// </summary>
    public class CommonConstTests
    {
        [Fact]
        public void EveryCommunicationCycle_HasATriggerConditionCode_AndComesBackFromIt()
        {
            foreach (CommonConst.Commcycle cycle in Enum.GetValues(typeof(CommonConst.Commcycle)))
            {
                CommonConst.CommcycleForTriggerConditionData code = CommonConst.COMMCYCLE_TO_TRIGGERCONDITIONCOMMCYCLE[cycle];

                Assert.Equal(cycle, CommonConst.TRIGGERCONDITIONCOMMCYCLE_TO_COMMCYCLE[code]);
            }
            Assert.Equal(Enum.GetValues(typeof(CommonConst.CommcycleForTriggerConditionData)).Length,
                         CommonConst.TRIGGERCONDITIONCOMMCYCLE_TO_COMMCYCLE.Count);
        }

        [Fact]
        public void CommunicationCycle_CastToInt_IsMicroseconds_AsTheSamplingPeriodReckonsIt()
        {
            // TriggerConditionsData: one sampling period (ms) = cycle (μs) / 1000 × sampling cycle multiple × 8 points
            decimal cycleMs = (decimal)(int)CommonConst.TRIGGERCONDITIONCOMMCYCLE_TO_COMMCYCLE[CommonConst.CommcycleForTriggerConditionData.cycle500] / 1000;

            Assert.Equal(0.5m, cycleMs);
            Assert.Equal(new[] { 500, 1000, 2000, 4000 },
                         Enum.GetValues(typeof(CommonConst.Commcycle)).Cast<int>().OrderBy(x => x).ToArray());
        }

        [Fact]
        public void TriggerConditionCodes_AreTheUnitsCodes0To3()
        {
            Assert.Equal(new[] { 0, 1, 2, 3 },
                         CommonConst.COMMCYCLE_TO_TRIGGERCONDITIONCOMMCYCLE.OrderBy(x => (int)x.Key).Select(x => (int)x.Value).ToArray());
        }

        [Fact]
        public void BitSizes_OfWordAndDWord()
        {
            Assert.Equal(16, CommonConst.TBITSIZE.WORD);
            Assert.Equal(32, CommonConst.TBITSIZE.DWORD);
        }

        [Fact]
        public void SearchTypes_AreTheFourteenKernels()
        {
            Assert.Equal(14, Enum.GetValues(typeof(CommonConst.EnumSearchType)).Length);
        }
    }
}
