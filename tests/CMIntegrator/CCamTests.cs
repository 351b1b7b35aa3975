using System;
using System.Collections.Generic;
using System.Linq;
using CMIntegrator.Common;
using Xunit;

namespace Tests.CMIntegrator
{
    /// <summary>
    /// The cam curve class CCam as the cam pattern view models use it: sections entered as the grid enters them
    /// (Regist*FromString, RegistItemComboIndex), UpdateCamCurve, the arrays the graph draws, resolution change, phase shift.
    /// </summary>
    public class CCamTests
    {
        private const ushort RESOLUTION = 1024;

        /// <summary>
        /// A cam of two sections split at 50%: section 1 to p_first %, section 2 to p_second %, with the given curves.
        /// </summary>
        private static CCam TwoSections(CCam.ENUM_CURVE_INDEX p_curve1, string p_first, CCam.ENUM_CURVE_INDEX p_curve2, string p_second)
        {
            var cam = new CCam(RESOLUTION);
            Assert.True(cam.InsertSectionPhaseShort(1, RESOLUTION / 2));
            Assert.Equal(CCam.RET_OK, cam.RegistItemComboIndex(CCam.ITEM_CURVE_KIND, 0, (int)p_curve1));
            Assert.Equal(CCam.RET_OK, cam.RegistItemComboIndex(CCam.ITEM_CURVE_KIND, 1, (int)p_curve2));
            Assert.Equal(CCam.RET_OK, cam.RegistDisplacementFromString(0, p_first));
            Assert.Equal(CCam.RET_OK, cam.RegistDisplacementFromString(1, p_second));
            cam.UpdateCamCurve();
            return cam;
        }

        [Fact]
        public void NewCam_IsOneConstantSpeedSectionTo100Percent()
        {
            var cam = new CCam(RESOLUTION);

            Assert.Equal(1, cam.GetSectionNum());
            Assert.Equal(0.0, cam.GetSectionStartPhaseParcent(0));
            Assert.Equal(100.0, cam.GetSectionEndPhaseParcent(0));
            Assert.Equal(100.0, cam.GetSectionDisplacementDouble(0));
            Assert.Equal((int)CCam.ENUM_CURVE_INDEX.F0, cam.GetLineIndex(0));
            List<double> position = cam.GetCalcArray();
            Assert.Equal(RESOLUTION, position.Count);
            Assert.Equal(0.0, position[0]);
            Assert.Equal(50.0, position[512], 9);
            // constant speed: the same velocity from the first point to the last
            Assert.All(cam.GetVelocityArray(), v => Assert.Equal(100.0, v, 9));
            Assert.All(cam.GetAccelArray(), a => Assert.Equal(0.0, a));
        }

        [Fact]
        public void Cycloid_ReachesItsStrokeAtTheSectionEnd_AtRestAtBothEnds()
        {
            var cam = TwoSections(CCam.ENUM_CURVE_INDEX.F3, "100", CCam.ENUM_CURVE_INDEX.F3, "0");

            List<double> position = cam.GetAdjustArray();
            List<double> velocity = cam.GetVelocityArray();
            Assert.Equal(0.0, position[0]);
            Assert.Equal(100.0, position[512]);             // section 2 starts where section 1 ends
            Assert.Equal(50.0, position[256], 9);            // cycloid is symmetric
            Assert.Equal(0.0, velocity[0], 9);
            Assert.True(Math.Abs(velocity[511]) < 0.01);
            Assert.Equal(0.0, velocity[512], 9);
            Assert.Equal(100.0, velocity[256], 9);           // rise at its fastest in the middle
            Assert.Equal(-100.0, velocity[768], 9);          // return the same way back
            Assert.Equal(0.0, cam.GetAccelArray()[0], 9);    // cycloid starts without acceleration
        }

        [Fact]
        public void TwoSections_JoinContinuously()
        {
            // modified trapezoid rise and return: position and velocity continuous at the joint
            var cam = TwoSections(CCam.ENUM_CURVE_INDEX.F6, "80", CCam.ENUM_CURVE_INDEX.F6, "-20");
            List<double> position = cam.GetAdjustArray();
            Assert.Equal(80.0, position[512]);
            double largestStep = Enumerable.Range(1, RESOLUTION - 1).Max(i => Math.Abs(position[i] - position[i - 1]));
            Assert.True(largestStep < 0.5, "largest step " + largestStep);

            // single-dwell cycloid rise then return: the return is turned round, acceleration continuous at the top
            cam = TwoSections(CCam.ENUM_CURVE_INDEX.F16, "100", CCam.ENUM_CURVE_INDEX.F16, "0");
            List<double> accel = cam.GetAccelArray();
            Assert.Equal(100.0, cam.GetAdjustArray()[512]);
            Assert.Equal(0.0, accel[0], 9);                       // dwell side: no acceleration
            Assert.True(accel[511] < -50.0);                       // top: decelerating ...
            Assert.True(Math.Abs(accel[512] - accel[511]) < 0.5);  // ... and the return goes on the same
            Assert.True(Math.Abs(cam.GetVelocityArray()[512]) < 1e-9);
        }

        [Fact]
        public void ChangeResolution_KeepsTheShape()
        {
            var cam = TwoSections(CCam.ENUM_CURVE_INDEX.F7, "100", CCam.ENUM_CURVE_INDEX.F2, "30");
            List<double> before = cam.GetCalcArray();

            cam.ChangeResolution(2048);

            List<double> after = cam.GetCalcArray();
            Assert.Equal(2048, cam.GetResolution());
            Assert.Equal(2048, after.Count);
            Assert.Equal(1024, cam.GetSectionStartPhasePoint(1));
            Assert.Equal(50.0, cam.GetSectionStartPhaseParcent(1));
            Assert.Equal(30.0, cam.GetSectionDisplacementDouble(1));
            for (int i = 0; i < RESOLUTION; i++)
            {
                Assert.Equal(before[i], after[2 * i], 9);
            }
        }

        [Fact]
        public void ChangeResolution_Lowered_KeepsEachSectionBelowTheNewResolution()
        {
            var cam = new CCam(32768);
            Assert.True(cam.InsertSectionPhaseShort(1, 32766));

            cam.ChangeResolution(1024);

            Assert.Equal(1023, cam.GetSectionStartPhasePoint(1));
            Assert.Equal(1u, cam.GetSectionDataNum(1));
        }

        [Fact]
        public void PhaseShift_MovesTheSectionsOnTheShownPhase()
        {
            var cam = TwoSections(CCam.ENUM_CURVE_INDEX.F3, "100", CCam.ENUM_CURVE_INDEX.F3, "0");
            List<double> before = cam.GetCalcArray();

            // the first section's start phase is the phase shift
            Assert.Equal(CCam.RET_OK, cam.RegistStartPhaseOfFirstSectionFromString(0, "25"));
            cam.UpdateCamCurve();

            Assert.Equal(256, cam.PhaseShift);
            Assert.Equal(256, cam.GetPhaseShift());
            Assert.Equal(25.0.ToString("0.0000000"), cam.GetShiftPhaseString());
            Assert.Equal(25.0, cam.GetSectionStartPhaseParcent(0));
            Assert.Equal(75.0, cam.GetSectionEndPhaseParcent(0));
            Assert.Equal(75.0, cam.GetSectionStartPhaseParcent(1));
            Assert.Equal(25.0, cam.GetSectionEndPhaseParcent(1));   // wraps round the cycle
            // the data keep their internal order; the point shown at phase p is internal point p - shift
            Assert.Equal(before, cam.GetCalcArray());
            Assert.Equal(25.0, cam.ConvPhasePointToParcent(0 + cam.PhaseShift));

            // a start phase entered on the shown phase lands shift points earlier
            Assert.Equal(CCam.RET_OK, cam.RegistStartPhaseFromString(1, "80"));
            Assert.Equal(563, cam.GetSectionStartPhasePoint(1));     // (80 - 25) % of 1024, rounded
        }

        [Fact]
        public void InvalidSectionEntries_AreRefused_AndLeaveTheDataAsItWas()
        {
            var cam = TwoSections(CCam.ENUM_CURVE_INDEX.F3, "100", CCam.ENUM_CURVE_INDEX.F3, "0");

            Assert.Equal(CCam.RET_ERR_FORMAT, cam.RegistStartPhaseFromString(1, "abc"));
            Assert.Equal(CCam.RET_ERR_FORMAT, cam.RegistDisplacementFromString(0, ""));
            Assert.Equal(CCam.RET_ERR_RANGE, cam.RegistStartPhaseFromString(1, "-1"));
            Assert.Equal(CCam.RET_ERR_RANGE, cam.RegistStartPhaseFromString(1, "100"));
            Assert.Equal(CCam.RET_ERR_ORDER, cam.RegistStartPhaseFromString(1, "0"));   // not after section 1
            Assert.Equal(CCam.RET_ERR_RANGE, cam.RegistDisplacementFromString(0, "150"));
            Assert.Equal(CCam.RET_ERR_RANGE, cam.RegistItemComboIndex(CCam.ITEM_CURVE_KIND, 0, 20));
            Assert.True(cam.RegistItemComboIndex(3, 0, 1) < 0);
            Assert.True(cam.RegistStartPhaseOfFirstSectionFromString(0, "x") < 0);
            Assert.True(cam.RegistPositionDataFromString(RESOLUTION, "1") < 0);

            Assert.Equal(512, cam.GetSectionStartPhasePoint(1));
            Assert.Equal(100.0, cam.GetSectionDisplacementDouble(0));
            Assert.Equal((int)CCam.ENUM_CURVE_INDEX.F3, cam.GetLineIndex(0));
            Assert.Equal(0, cam.PhaseShift);
            Assert.False(Enum.IsDefined(typeof(CCam.ENUM_CURVE_KIND), (ushort)4));  // the data check's test of a curve number
        }

        [Fact]
        public void PositionAdjustment_IsKeptForItsSection_UntilCleared()
        {
            var cam = TwoSections(CCam.ENUM_CURVE_INDEX.F3, "100", CCam.ENUM_CURVE_INDEX.F3, "0");

            Assert.Equal(CCam.RET_OK, cam.RegistPositionDataFromString(100, "12"));
            cam.SetAdjustFlg(0, 1);
            cam.UpdateCamCurve();
            Assert.Equal(12.0, cam.GetPosAdjustDataDouble(100));
            Assert.True(cam.IsDiffPositionDoubleForSection(0));
            Assert.False(cam.IsDiffPositionDoubleForSection(1));
            Assert.Equal(999, cam.GetAdjusttSettableCount());

            var copy = new CCam(cam);
            cam.SetAdjustFlg(0, 0);
            cam.UpdateCamCurve();
            Assert.Equal(cam.GetCalcArray()[100], cam.GetPosAdjustDataDouble(100));
            Assert.Equal(1000, cam.GetAdjusttSettableCount());
            Assert.Equal(12.0, copy.GetPosAdjustDataDouble(100));   // the copy is its own
        }
    }
}
