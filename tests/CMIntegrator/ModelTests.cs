using System;
using System.Linq;
using System.Reflection;
using CMIntegrator.Common;
using CMIntegrator.Models;
using CMIntegrator.ViewModels;
using Xunit;

namespace Tests.CMIntegrator
{
    /// <summary>
    /// The models' own rules that stand apart from App: the axis units as the panes, the CSV export and the monitors
    /// show them, the axis parameters' limits, the synchronous control's input rules and the MC common settings' check.
    /// (SupplementGroup, AxisStatus/AxisMonitor's filling and the other data checks read
    /// App and its document.)
    /// </summary>
    public class ModelTests
    {
        /// <summary>
        /// A value in pulses shows the same in the axis-parameter pane (AxisParameter.*Disp), the CSV export (CsvFileData)
        /// and the monitors and tool operation (AxisMonitor, by the unit code the unit reports), for every axis unit; an
        /// input in the shown unit goes back to the same pulses, within the unit's 32-bit range.
        /// </summary>
        [Fact]
        public void Units_ShowTheSameInPaneCsvAndMonitor()
        {
            const int PULSES = 1234567;
            AxisMonitor monitor = new AxisMonitor(1, "Axis 1");
            foreach (AxisParameter.AxisUnitSetting unit in Enum.GetValues(typeof(AxisParameter.AxisUnitSetting)))
            {
                ushort code = (ushort)unit;
                AxisParameter parameter = new AxisParameter(1, "Axis 1") { UnitSetting = unit, InchingMoveDistance = PULSES, JogTargetSpeed = PULSES, MoveDistance = PULSES };
                string move = CsvFileData.ConvertMoveStringFromPulse(PULSES, unit);
                string speed = CsvFileData.ConvertSpeedStringFromPulse(PULSES, unit);
                decimal ratio = PULSES / decimal.Parse(move);

                Assert.Equal(decimal.Parse(move), parameter.InchingMoveDistanceDisp);
                Assert.Equal(decimal.Parse(speed), parameter.JogTargetSpeedDisp);
                Assert.Equal(decimal.Parse(CsvFileData.ConvertMoveDistanceStringFromPulse(PULSES, unit)), parameter.MoveDistanceDisp);
                Assert.Equal(new[] { move, move, move, speed, speed }, new[]
                {
                    monitor.ConvertConversionValueFromUM(PULSES, code), monitor.ConvertOriginCoordinateFromUM(PULSES, code),
                    monitor.ConvertInchingMoveDistanceFromUM(PULSES, code), monitor.ConvertJOGTargetSpeedFromUM(PULSES, code),
                    monitor.ConvertActualSpeed2WordFromUM(PULSES, code),
                });

                parameter.SoftLimitMaxDisp = decimal.Parse(move);
                Assert.Equal(PULSES, parameter.SoftLimitMax);
                Assert.Equal(PULSES, monitor.ConvertConversionValueToUM(decimal.Parse(move), code));
                Assert.Equal(PULSES, monitor.ConvertJOGTargetSpeedToUM(decimal.Parse(speed), code));

                double max = 0, min = 0, step = 0;
                bool allowDecimal = false;
                string format = null;
                Assert.True(monitor.GetConversionValueInputRange(code, ref max, ref min, ref step, ref allowDecimal, ref format));
                Assert.Equal(new object[] { int.MaxValue / ratio, int.MinValue / ratio, 1 / ratio, ratio != 1 },
                    new object[] { (decimal)max, (decimal)min, (decimal)step, allowDecimal });
            }
            double none = 0;
            bool noDecimal = false;
            string noFormat = null;
            Assert.False(monitor.GetConversionValueInputRange(0x0400, ref none, ref none, ref none, ref noDecimal, ref noFormat));
        }

        /// <summary>
        /// A new positioning table (as a new project or a new axis makes it) takes its initial values from the program's
        /// config (004_CMIntegrator/App.config, the test's own config here): a target speed the positioning check accepts.
        /// </summary>
        [Fact]
        public void NewTable_TakesATargetSpeedThePositioningCheckAccepts()
        {
            Positioning table = new Positioning(1, 1);
            Assert.InRange(table.TargetSpeed, 1, int.MaxValue);
            Assert.Equal(Positioning.Operation.EndPoint, table.OperationPattern);
        }

        /// <summary>
        /// Pulses per turn, movement per turn and speeds stay above zero: the display units divide by them.
        /// </summary>
        [Fact]
        public void AxisParameter_KeepsRatiosAndSpeedsAboveZero()
        {
            AxisParameter parameter = new AxisParameter(1, "Axis 1") { PulseCount = 0, MoveDistance = -5, JogTargetSpeed = 0, OriginReturnTargetSpeed = -1 };

            Assert.Equal(new long[] { 1, 1, 1, 1 }, new long[] { parameter.PulseCount, parameter.MoveDistance, parameter.JogTargetSpeed, parameter.OriginReturnTargetSpeed });
        }

        /// <summary>
        /// The synchronous-control pane's input rules: nothing without a master axis; the clutch's release settings only
        /// for an edge-triggered clutch, the phase ratio only for "I/O + phase", slips only for the slip method; a copy
        /// (multiple-axes copy) keeps settings of its own.
        /// </summary>
        [Fact]
        public void Synchronism_InputRulesFollowTheChosenSettings()
        {
            SynchronismParameter sync = new SynchronismParameter(2, "Axis 2");
            sync.ElectronicGearSetting.IsUse = sync.ClutchSetting.IsUse = sync.ElectronicCamSetting.IsUse = true;
            Assert.False(sync.IsEnableGearRatioMolecule || sync.IsEnableClutchOnTrigger || sync.IsEnableCamStroke);

            sync.MasterAxisNo = 1;
            Assert.True(sync.IsEnableGearRatioMolecule && sync.IsEnableClutchOnTrigger && sync.IsEnableCamStroke);
            Assert.False(sync.IsEnableClutchOffTrigger || sync.IsEnableClutchOnSlipTime || sync.IsEnableAdvanceAngleCorrectionReferenceSpeed);

            sync.ClutchSetting.OnEdgeSelect = ClutchSetting.ClutchOnEdgeSelect.RisingEdge;
            sync.ClutchSetting.OnMethod = ClutchSetting.ClutchOnMethod.Slip;
            Assert.True(sync.IsEnableClutchOffTrigger && sync.IsEnableClutchOnSlipTime);
            Assert.False(sync.IsEnableClutchOffPhaseRatio || sync.IsEnableClutchOffMethod);

            sync.ClutchSetting.OffTrigger = ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase;
            sync.ClutchSetting.OffEdgeSelect = ClutchSetting.ClutchOffEdgeSelect.FallingEdge;
            sync.ClutchSetting.OffMethod = ClutchSetting.ClutchOffMethod.Slip;
            Assert.True(sync.IsEnableClutchOffPhaseRatio && sync.IsEnableClutchOffSlipCurve);

            SynchronismParameter copy = (SynchronismParameter)sync.Clone();
            copy.ClutchSetting.OffMethod = ClutchSetting.ClutchOffMethod.Direct;
            Assert.True(sync.IsEnableClutchOffSlipCurve);
            Assert.False(copy.IsEnableClutchOffSlipCurve);
        }

        /// <summary>
        /// A cam master cycle beyond the unit's 32-bit range, typed into the synchronous-control pane, is left out, not thrown.
        /// </summary>
        [Fact]
        public void SynchronismPane_LeavesOutAMasterCycleBeyondItsRange()
        {
            SynchronismParameterBind bind = new SynchronismParameterBind(new SynchronismParameter(1, "Axis 1"));
            decimal before = bind.CamSynchronizationMasterCycle;

            bind.CamSynchronizationMasterCycle = 3000000000m;
            Assert.Equal(before, bind.CamSynchronizationMasterCycle);
        }

        /// <summary>
        /// The MC common settings' data check, item by item: the defaults pass; a value beyond its word, a tool-operation
        /// monitor time of 0 and a selection not in the list are refused.
        /// </summary>
        [Fact]
        public void McCommonCheck_RefusesOutOfRangeAndUnknownSelections()
        {
            MethodInfo checkItem = typeof(McCommonDatCheck).GetMethod("CheckParameterItem", BindingFlags.NonPublic | BindingFlags.Instance);
            McCommonSetting setting = new McCommonSetting();
            Func<McCommonDatCheck.McCommonParamItemID, int> check = p_id => (int)checkItem.Invoke(new McCommonDatCheck(), new object[] { setting, p_id, false, false });
            Assert.All(Enum.GetValues(typeof(McCommonDatCheck.McCommonParamItemID)).Cast<McCommonDatCheck.McCommonParamItemID>(), id => Assert.Equal(0, check(id)));

            setting.PdoErrDecisionCountThreshold = 65536;
            setting.TooloperationMonitorTime = 0;
            setting.EtherCatCommcycle = (McCommonSetting.Commcycle)3000;
            Assert.Equal(-1, check(McCommonDatCheck.McCommonParamItemID.PdoErrDecisionCountThreshold));
            Assert.Equal(-1, check(McCommonDatCheck.McCommonParamItemID.TooloperationMonitorTime));
            Assert.Equal(-1, check(McCommonDatCheck.McCommonParamItemID.EtherCatCommcycle));
            Assert.Equal(0, check(McCommonDatCheck.McCommonParamItemID.AllParticipationWaitingTime));
        }
    }
}
