using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using CMIntegrator.Common;
using EcResources;
using Xunit;

namespace Tests.CMIntegrator
{
    /// <summary>
    /// The project file (*.cmi) below the document: the sections as createByteArray_* writes them and load* reads them
    /// back, the AES sections, the header checks that refuse a wrong or cut file, the compare (with the EtherCAT NAD
    /// files), the unit data images and the CSV string rules. Only the methods that reach neither App nor a WPF type
    /// are called (private ones through reflection): save/load/compare as a whole go through App's work folder.
    /// </summary>
    public class ProjectFileTests
    {
        #region helpers

        private const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>The sections in file order; the EtherCAT section (empty here) is stepped over: it goes through App's work folder.</summary>
        private static readonly string[] SECTIONS = { "McSystem", "AxisComment", "PositioningComment", null, "MemoryMapCommon",
            "PositioningSettings", "SynchronizationControlSettings", "AmpParameterControl", "SecurityData", "CamPattern" };

        /// <summary>
        /// Calls a method of ProjectFileDataClass by name (the one with as many parameters as given); out and ref
        /// parameters come back in p_args.
        /// </summary>
        private static object Call(object p_target, string p_name, object[] p_args)
        {
            MethodInfo method = typeof(ProjectFileDataClass).GetMethods(ANY).Single(m => m.Name == p_name && m.GetParameters().Length == p_args.Length);
            return method.Invoke(method.IsStatic ? null : p_target, p_args);
        }

        /// <summary>Reads a section by its load* method from the file image, from the given position.</summary>
        private static int Load(ProjectFileDataClass p_pf, string p_load, byte[] p_file, ref ulong p_pos)
        {
            object[] args = new object[] { p_file, p_pos };
            int ret = (int)Call(p_pf, p_load, args);
            p_pos = (ulong)args[1];
            return ret;
        }

        /// <summary>Compares two values field by field (structs, classes, arrays, lists).</summary>
        private static void AssertDeepEqual(object p_expected, object p_actual, string p_path)
        {
            if (p_expected == null || p_actual == null || p_expected.GetType().IsPrimitive || p_expected.GetType().IsEnum || p_expected is string)
            {
                Assert.True(object.Equals(p_expected, p_actual), p_path + ": " + p_expected + " != " + p_actual);
            }
            else if (p_expected is IList)
            {
                IList expected = (IList)p_expected, actual = (IList)p_actual;
                Assert.True(expected.Count == actual.Count, p_path + ".Count");
                for (int i = 0; i < expected.Count; i++)
                {
                    AssertDeepEqual(expected[i], actual[i], p_path + "[" + i + "]");
                }
            }
            else
            {
                foreach (FieldInfo field in p_expected.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    AssertDeepEqual(field.GetValue(p_expected), field.GetValue(p_actual), p_path + "." + field.Name);
                }
            }
        }

        /// <summary>
        /// A project with something in every section: axes 1, 2 and virtual 1 in use, axes 1 and 2 in group 1,
        /// parameters at their limits, tables, synchronisation, security data, comments and a cam with adjustment data.
        /// </summary>
        private static ProjectFileDataClass Sample()
        {
            ProjectFileDataClass pf = new ProjectFileDataClass();
            Call(pf, "initBaseInfo", new object[0]);
            pf.StructMCHeader.numMcuModelInfo = 0x617;
            pf.StructMCHeader.numFirmwareVersion = 0x0200;

            ProjectFileDataClass.TFLMcSystem system = pf.StructMcSystem;
            system.numKisyuCode = 0x617;
            system.numUseAxisArray[0] = 0x0003;
            system.numUseVirtualAxisArray[0] = 0x0001;
            system.numEncoderAxisArray[0] = 0x0002;
            system.numPositioningTableCountArray[64] = 10;
            system.numInterpolationGroupAxisNoArray[1] = 2;
            pf.StructAxisCommentList.Add(new ProjectFileDataClass.TFLAxisComment { numAxisNo = 101, numCommentByteCnt = 12, strComment = "仮想\"軸\"," });
            pf.StructPositioningCommentList.Add(new ProjectFileDataClass.TFLPositioningComment { numAxisNo = 1, numTableNo = 3, numCommentByteCnt = 6, strComment = "cut" });

            ProjectFileDataClass.TFLMemoryMapCommonArea map = pf.StructMemoryMapCommonArea;
            map.structInterpolationGroupSettingsArray[0].numAxis16to01 = 0x0003;
            map.structIndependentAxisSettings.numVirtualAxis16to01 = 0x0001;
            map.numSpeedLimitValueArray[0] = 123456;
            map.numTorqueLimitValueArray[1] = 2500;
            map.numSystemOperationSettingsMcSystemOperationSettings = 0x8009;

            ProjectFileDataClass.TFLPositioning_AxisSettings axis1 = pf.StructPositioning.structAxisSettingsArray[0];
            axis1.numUnitSettings = 0x0100;
            axis1.numSoftlimitUpperLimit = int.MaxValue;
            axis1.numSoftlimitLowerLimit = int.MinValue;
            axis1.numOriginReturnTargetSpeed = -5;
            axis1.numTpointTorqueRamp = uint.MaxValue;
            axis1.structPositioningTableDataList[2] = new ProjectFileDataClass.TFLPositioning_AxisSettings_TableData
            {
                numControlCode = 0x1021, numPositioningTargetSpeed = 50000, numPositioningMovementQuantity = -40000, numAuxiliaryPoint = 15, numRepeatCount = 7,
            };
            axis1.structPositioningTableDataList[999] = new ProjectFileDataClass.TFLPositioning_AxisSettings_TableData { numPositioningMovementQuantity = 1 };
            pf.StructPositioning.structAxisSettingsArray[0] = axis1;
            pf.StructPositioning.structAxisSettingsVirtualAxisArray[0].numQuantityOfMovementInching = 42;

            ProjectFileDataClass.TFLSynchronizationControlSettings_SettingsData sync = pf.StructSynchronizationControlSettings.structSynchronizationSettingDataArray[1];
            sync.numCommonSynchronizationMasterAxis = 101;
            sync.numDifferenceValue = 10000;
            sync.numElectronicGearMoleculesOfGearRatio = -3;
            sync.numClutchOffTriggerType = 0x11;
            sync.numElectronicCamAdvanceAngleCorrectionReferenceSpeed = 4000000000;
            pf.StructSynchronizationControlSettings.structSynchronizationSettingDataArray[1] = sync;

            pf.StructAmpParameterControl.numParameterData = -1;
            pf.StructSecurityData.numRegistryDataCnt = 1;
            pf.StructSecurityData.structSecurityDataList.Add(new ProjectFileDataClass.TFLSecurityData_Data
            {
                numRegistrationNo = 1, numPermissionValue = 0xFFFF0000, numPasswordByteCnt = 8, strPassword = "pass", numCommentByteCnt = 4, strComment = "管理",
            });

            ProjectFileDataClass.TFLCamPattern cam = pf.StructCamPattern;
            cam.numResolution = 1024;
            cam.byteUseCamFlag[0] = 0x05;                  // cams 1 and 3
            cam.structCamPatternManagementInformationArray[0].numSectionCnt = 2;
            cam.structCamPatternManagementInformationArray[0].structSectionDataArray[1] =
                new ProjectFileDataClass.TFLCamPattern_SectionData { numStartPhase = 512, numDisplacement = 1000000, numCamCurveNo = 3 };
            cam.structCamAdjustSetingsData.structAdjustDataDetailList.Add(new ProjectFileDataClass.TFLCamPattern_AdjustDataDetail { numPhasePoint = 520, numAdjustValue = -12345 });
            cam.structCamAdjustSetingsData.numAdustDataTotalCnt = 1;
            cam.structCamAdjustSetingsData.structAdjustDataMagagemtInfomationArray[0].structAdjustSectionInfoArray[1] =
                new ProjectFileDataClass.TFLCamPattern_AdjustDataSettingsSectionInformation { numAdustDataCnt = 1 };
            return pf;
        }

        /// <summary>
        /// The whole file image of a project as saveProjectFile makes it: the header, then the sections encrypted.
        /// </summary>
        private static byte[] FileImage(ProjectFileDataClass p_pf)
        {
            object[] header = new object[] { null, 0UL, new ulong[10], new ulong[10] };
            Assert.True((bool)Call(p_pf, "createByteArray_McHeader", header));
            byte[] key = (byte[])typeof(ProjectFileDataClass).GetField("AES_KEY", ANY).GetValue(null);
            byte[][] plain = SECTIONS.Select(x =>
            {
                object[] args = new object[] { null };
                Assert.True(x == null || (bool)Call(p_pf, "createByteArray_" + x, args), x);
                return (byte[])args[0];
            }).ToArray();

            object[] append = new object[] { header[0] }
                .Concat(plain.Select(x => x == null ? null : Call(null, "Encrypt", new object[] { x, key })))
                .Concat(new object[] { header[1], header[2], header[3], plain.Select(x => x == null ? 0UL : (ulong)x.Length).ToArray(), null }).ToArray();
            Assert.True((bool)Call(p_pf, "ApendData", append));
            return ((MemoryStream)append[15]).ToArray();
        }

        /// <summary>Reads a file image back section after section as loadProjectFile does.</summary>
        private static ProjectFileDataClass ReadBack(byte[] p_file)
        {
            ProjectFileDataClass pf = new ProjectFileDataClass();
            ulong pos = 0;
            Assert.Equal(0, Load(pf, "loadMcHeader", p_file, ref pos));
            foreach (string section in SECTIONS.Where(x => x != null))
            {
                Assert.True(Load(pf, "load" + section, p_file, ref pos) == 0, section);
            }
            Assert.Equal((ulong)p_file.Length, pos);
            return pf;
        }

        #endregion

        #region sections

        [Fact]
        public void Sections_WrittenAndReadBack_AreEqual()
        {
            ProjectFileDataClass written = Sample();
            byte[] file = FileImage(written);

            ProjectFileDataClass read = ReadBack(file);

            Assert.Equal(0x617u, read.StructMCHeader.numMcuModelInfo);
            Assert.Equal((ushort)ProjectFileDataClass.EVersion.enCurrent, read.StructMCHeader.numFileVersion);
            Assert.Equal((ulong)file.Length, read.StructMCHeader.numDataSize);
            AssertDeepEqual(written.StructMcSystem, read.StructMcSystem, "McSystem");
            AssertDeepEqual(written.StructAxisCommentList, read.StructAxisCommentList, "AxisComment");
            AssertDeepEqual(written.StructPositioningCommentList, read.StructPositioningCommentList, "PositioningComment");
            AssertDeepEqual(written.StructMemoryMapCommonArea, read.StructMemoryMapCommonArea, "MemoryMap");
            AssertDeepEqual(written.StructPositioning, read.StructPositioning, "Positioning");
            AssertDeepEqual(written.StructSynchronizationControlSettings, read.StructSynchronizationControlSettings, "Sync");
            AssertDeepEqual(written.StructAmpParameterControl, read.StructAmpParameterControl, "Amp");
            AssertDeepEqual(written.StructSecurityData, read.StructSecurityData, "Security");
            AssertDeepEqual(written.StructCamPattern, read.StructCamPattern, "Cam");
        }

        #endregion

        #region refused files

        [Fact]
        public void Decrypt_RefusesAWrongKeySizeOrPlace()
        {
            byte[] key = (byte[])typeof(ProjectFileDataClass).GetField("AES_KEY", ANY).GetValue(null);
            byte[] plain = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
            byte[] encrypted = (byte[])Call(null, "Encrypt", new object[] { plain, key });
            Assert.NotEqual(plain, encrypted.Skip(16).Take(plain.Length).ToArray());

            object[] wrongKey = new object[] { encrypted, 0, encrypted.Length, (ulong)plain.Length, key.Select(b => (byte)(b ^ 0x5A)).ToArray(), 0 };
            Assert.Null(Call(null, "Decrypt", wrongKey));
            Assert.NotEqual(0, (int)wrongKey[5]);
            object[] wrongSize = new object[] { encrypted, 0, encrypted.Length, (ulong)plain.Length + 1, key, 0 };
            Assert.Null(Call(null, "Decrypt", wrongSize));
            Assert.Equal(-3, (int)wrongSize[5]);
            object[] outside = new object[] { encrypted, 16, encrypted.Length, (ulong)plain.Length, key, 0 };
            Assert.Null(Call(null, "Decrypt", outside));
            Assert.Equal(-1, (int)outside[5]);
        }

        [Fact]
        public void WrongCutNewerOrDamagedFile_IsRefused()
        {
            ProjectFileDataClass pf = Sample();
            byte[] file = FileImage(pf);
            Func<byte[], int> header = p_file => { ulong pos = 0; return Load(new ProjectFileDataClass(), "loadMcHeader", p_file, ref pos); };

            byte[] other = (byte[])file.Clone();
            other[0] ^= 0xFF;
            Assert.Equal(-1, header(other));
            Assert.Equal(-2, header(new byte[] { 1, 2, 3 }));
            Assert.Equal(-2, header(file.Take(file.Length - 10).ToArray()));
            byte[] newer = (byte[])file.Clone();
            newer[8] = 99;                  // file version after the 8-byte identification
            Assert.Equal(-5, header(newer));

            // a changed IV spoils the first plain block of the cam section: its identification
            ulong camPos = pf.StructMCHeader.structDataInfoArray[9].numDataSeekpoint;
            file[camPos] ^= 0xFF;
            ProjectFileDataClass read = new ProjectFileDataClass();
            ulong headerPos = 0;
            Assert.Equal(0, Load(read, "loadMcHeader", file, ref headerPos));
            Assert.NotEqual(0, Load(read, "loadCamPattern", file, ref camPos));
        }

        #endregion

        #region compare

        [Fact]
        public void Compare_FindsChangedValues_AndFlagsTheirGroups()
        {
            ProjectFileDataClass source = Sample();
            ProjectFileDataClass target = ReadBack(FileImage(source));
            object[] same = new object[] { target.StructSynchronizationControlSettings, new List<ProjectFileDataClass.TCOMPARE_RESULT>(), true };
            Assert.Equal(0, (int)Call(source, "CompareSynchronizationInfo", same));
            Assert.Empty((List<ProjectFileDataClass.TCOMPARE_RESULT>)same[1]);

            target.StructSynchronizationControlSettings.structSynchronizationSettingDataArray[1].numDifferenceValue = 20000;
            ProjectFileDataClass.TFLPositioning_AxisSettings axis1 = target.StructPositioning.structAxisSettingsArray[0];
            ProjectFileDataClass.TFLPositioning_AxisSettings_TableData table = axis1.structPositioningTableDataList[2];
            table.numPositioningTargetSpeed = 1;
            axis1.structPositioningTableDataList[2] = table;

            object[] sync = new object[] { target.StructSynchronizationControlSettings, new List<ProjectFileDataClass.TCOMPARE_RESULT>(), true };
            Assert.Equal(0, (int)Call(source, "CompareSynchronizationInfo", sync));
            ProjectFileDataClass.TCOMPARE_RESULT found = Assert.Single((List<ProjectFileDataClass.TCOMPARE_RESULT>)sync[1]);
            Assert.Equal(new object[] { ProjectFileDataClass.COMPARE_GROUP_SYNCHRONIZATION, 2, 10000, 20000 }, new object[] { found.group, found.axisNo, found.srcValue, found.tgtValue });
            Assert.Equal("DifferenceValue", source.getCompareFieldName(found.group, found.itemID));

            object[] positioning = new object[] { target, new List<ProjectFileDataClass.TCOMPARE_RESULT>(), true };
            Assert.Equal(0, (int)Call(source, "ComparePositioningInfo", positioning));
            List<ProjectFileDataClass.TCOMPARE_RESULT> results = (List<ProjectFileDataClass.TCOMPARE_RESULT>)positioning[1];
            found = Assert.Single(results);
            Assert.Equal(new object[] { 1, 3, 50000u }, new object[] { found.axisNo, found.dataNo, found.srcValue });   // axis 1, table 3

            Call(source, "analizeCompareResult", new object[] { results });
            Assert.True(source.ExistDifferenceCompareResult_Positioning);
            Assert.False(source.ExistDifferenceCompareResult_Synchronization);
        }

        /// <summary>
        /// The EtherCAT part of the compare: the axis types and station addresses of the NAD files (EcFuncs writes them,
        /// readEcNadFile reads them back); an axis on one side only is a difference too.
        /// </summary>
        [Fact]
        public void Compare_FindsChangedEtherCatAxisTypesAndStations()
        {
            string dir = Path.Combine(Path.GetTempPath(), "nad" + Guid.NewGuid().ToString("N"));
            EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH = dir;
            Func<string, EcFuncs.TNAD_DATA[], string> nadFile = (p_name, p_nads) =>
            {
                Assert.True(EcFuncs.makeToolCommNadDataDownloadFile(Path.Combine(dir, p_name), p_nads.ToList()));
                return Path.Combine(dir, p_name);
            };
            EcFuncs.TNAD_DATA servo1 = new EcFuncs.TNAD_DATA { stationAddress = 0x1001, axisNo = 1, axisClassification = EcFuncs.AxisClassification.ServoAxis };
            EcFuncs.TNAD_DATA encoder2 = new EcFuncs.TNAD_DATA { stationAddress = 0x1002, axisNo = 2, axisClassification = EcFuncs.AxisClassification.EncordorAxis, isMultiNode = true, multiNodeCount = 2 };
            EcFuncs.TNAD_DATA moved1 = servo1;
            moved1.stationAddress = 0x1005;
            try
            {
                List<EcFuncs.TNAD_DATA> read;
                Assert.True(ProjectFileDataClass.readEcNadFile(nadFile("src.nad", new[] { servo1, encoder2 }), out read));
                Assert.Equal(new object[] { (ushort)0x1002, EcFuncs.AxisClassification.EncordorAxis, true, (byte)2 },
                    new object[] { read[1].stationAddress, read[1].axisClassification, read[1].isMultiNode, read[1].multiNodeCount });

                object[] args = new object[] { Path.Combine(dir, "src.nad"), nadFile("tgt.nad", new[] { moved1 }), new List<ProjectFileDataClass.TCOMPARE_RESULT>() };
                Assert.Equal(0, (int)Call(new ProjectFileDataClass(), "CompareAxisTypeFromEcNadFile", args));
                List<ProjectFileDataClass.TCOMPARE_RESULT> results = (List<ProjectFileDataClass.TCOMPARE_RESULT>)args[2];
                Assert.Equal(new[] { "1:6:4097:4101", "2:5:EncordorAxis:", "2:6:4098:" },
                    results.Select(r => r.axisNo + ":" + r.itemID + ":" + r.srcValue + ":" + r.tgtValue));

                File.WriteAllBytes(Path.Combine(dir, "cut.nad"), new byte[] { 3, 0, 1, 0 });    // three nodes announced, none there
                Assert.False(ProjectFileDataClass.readEcNadFile(Path.Combine(dir, "cut.nad"), out read));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        #endregion

        #region unit data images

        [Fact]
        public void UnitImages_SynchronisationMonitorCommentsAndCams_RoundTrip()
        {
            ProjectFileDataClass source = Sample();
            ProjectFileDataClass read = new ProjectFileDataClass();

            object[] monitor = new object[] { null };
            Assert.Equal(0, (int)Call(source, "makeUnitDownloadData_SynchronizationSettings_SynchronizationMonitorArea", monitor));
            Assert.Equal(96 * 6, ((ushort[])monitor[0]).Length);
            Assert.Equal(0, read.applyUnitUploadData_SynchronizationSettings_SynchronizationMonitorArea((ushort[])monitor[0]));
            Assert.Equal(10000, read.StructSynchronizationControlSettings.structSynchronizationSettingDataArray[1].numDifferenceValue);

            object[] comments = new object[] { null };
            Assert.Equal(0, (int)Call(source, "makeUnitDownloadData_CommentData", comments));
            Assert.Equal(0, read.applyUnitUploadData_CommentData((ushort[])comments[0]));
            AssertDeepEqual(source.StructAxisCommentList, read.StructAxisCommentList, "AxisComment");
            AssertDeepEqual(source.StructPositioningCommentList, read.StructPositioningCommentList, "PositioningComment");

            object[] cam = new object[] { null };
            Assert.Equal(0, (int)Call(source, "makeUnitDownloadData_CamPattern", cam));
            Assert.Equal(0, read.applyUnitUploadData_CamPattern((ushort[])cam[0]));
            AssertDeepEqual(source.StructCamPattern, read.StructCamPattern, "Cam");
        }

        [Fact]
        public void UnitImages_AxisGroupArea_RefusesAnAxisInTwoGroups()
        {
            ushort[] words = new ushort[33 * 6];
            words[0] = 0x0003;              // group 1: axes 1, 2
            words[32 * 6] = 0x0004;         // independent: axis 3
            ProjectFileDataClass pf = new ProjectFileDataClass();
            Assert.Equal(0, pf.applyUnitUploadData_MemoryMapCommon_AxisGroupArea(words));
            Assert.Equal(0x0003, pf.StructMemoryMapCommonArea.structInterpolationGroupSettingsArray[0].numAxis16to01);
            Assert.Equal(0x0004, pf.StructMemoryMapCommonArea.structIndependentAxisSettings.numAxis16to01);

            words[6] = 0x0002;              // group 2 takes axis 2 as well
            Assert.Equal(-4, new ProjectFileDataClass().applyUnitUploadData_MemoryMapCommon_AxisGroupArea(words));
        }

        #endregion

        #region CSV string rules

        [Fact]
        public void Csv_FileNameQuotingAndByteLengthRules()
        {
            Assert.True(CsvFileData.isSafeStringsForFileName("Machine_01"));
            Assert.False(CsvFileData.isSafeStringsForFileName("a/b"));
            Assert.False(CsvFileData.isSafeStringsForFileName("a\0b"));

            Assert.Equal("\"say \"\"hi\"\"\"", CsvFileData.enclosedDoubleQuote("say \"hi\""));
            Assert.Equal("\"say \"hi\"\"", CsvFileData.enclosedDoubleQuote("say \"hi\"", false));
            Assert.Equal("say \\\"hi\\\"", CsvFileData.escapeDoubleQuote("say \"hi\"", false));

            Assert.Equal(4, CsvFileData.getByteLength("abcd"));
            Assert.Equal(3, CsvFileData.getByteLength("軸1"));     // 2 bytes for the kanji, 1 for the digit (Shift_JIS)
        }

        #endregion
    }
}
