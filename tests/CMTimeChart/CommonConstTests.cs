using System;
using CMTimeChart.Common;
using Xunit;

namespace Tests.CMTimeChart
{
    /// <summary>
    /// The EtherCAT cycle (μs) and its code in the trigger condition data, as the trigger download and upload map them.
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
    }
}
