using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CMIntegrator.Common;
using Xunit;

namespace Tests.CMIntegrator
{
    /// <summary>
    /// The project file (*.cmi) below the document: the sections as createByteArray_* writes them and load* reads them
    /// back, the AES sections, the header checks that refuse a wrong or cut file, the compare, and the CSV string rules.
    /// Only the methods that reach neither App nor a WPF type are called (private ones through reflection).
    /// </summary>
    public class ProjectFileTests
    {
        #region helpers

        private const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Calls a method of ProjectFileDataClass by name (the one with as many parameters as given); out and ref
        /// parameters come back in p_args.
        /// </summary>
        private static object Call(object p_target, string p_name, object[] p_args)
        {
            MethodInfo method = typeof(ProjectFileDataClass).GetMethods(ANY)
                .Single(m => m.Name == p_name && m.GetParameters().Length == p_args.Length);
            return method.Invoke(method.IsStatic ? null : p_target, p_args);
        }

        /// <summary>
        /// The plain bytes of a section.
        /// </summary>
        private static byte[] Section(ProjectFileDataClass p_pf, string p_create)
        {
            object[] args = new object[] { null };
            Assert.True((bool)Call(p_pf, p_create, args), p_create);
            return (byte[])args[0];
        }

        /// <summary>
        /// Reads a section by its load* method from the file image, from the given position.
        /// </summary>
        private static int Load(ProjectFileDataClass p_pf, string p_load, byte[] p_file, ref ulong p_pos)
        {
            object[] args = new object[] { p_file, p_pos };
            int ret = (int)Call(p_pf, p_load, args);
            p_pos = (ulong)args[1];
            return ret;
        }

        /// <summary>
        /// Compares two values field by field (structs, classes, arrays, lists).
        /// </summary>
        private static void AssertDeepEqual(object p_expected, object p_actual, string p_path)
        {
            if (p_expected == null || p_actual == null)
            {
                Assert.True(p_expected == null && p_actual == null, p_path);
                return;
            }
            Type type = p_expected.GetType();
            if (type.IsPrimitive || type.IsEnum || p_expected is string)
            {
                Assert.True(object.Equals(p_expected, p_actual), p_path + ": " + p_expected + " != " + p_actual);
                return;
            }
            if (p_expected is IList)
            {
                IList expected = (IList)p_expected, actual = (IList)p_actual;
                Assert.True(expected.Count == actual.Count, p_path + ".Count");
                for (int i = 0; i < expected.Count; i++)
                {
                    AssertDeepEqual(expected[i], actual[i], p_path + "[" + i + "]");
                }
                return;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                AssertDeepEqual(field.GetValue(p_expected), field.GetValue(p_actual), p_path + "." + field.Name);
            }
        }

        /// <summary>
        /// A project with something in every section: axes 1, 2 and virtual 1 in use, axes 1 and 2 in group 1,
        /// parameters, tables, synchronisation, security data, comments and a cam with adjustment data.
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
            system.numPositioningTableCountArray[0] = 1000;
            system.numPositioningTableCountArray[1] = 1000;
            system.numPositioningTableCountArray[64] = 10;
            system.numInterpolationGroupAxisNoArray[0] = 1;
            system.numInterpolationGroupAxisNoArray[1] = 2;
            system.numToolOperationMonitorTime = 30;

            pf.StructAxisCommentList.Add(new ProjectFileDataClass.TFLAxisComment { numAxisNo = 1, numCommentByteCnt = 8, strComment = "Feed" });
            pf.StructAxisCommentList.Add(new ProjectFileDataClass.TFLAxisComment { numAxisNo = 101, numCommentByteCnt = 12, strComment = "仮想\"軸\"," });
            pf.StructPositioningCommentList.Add(new ProjectFileDataClass.TFLPositioningComment { numAxisNo = 1, numTableNo = 3, numCommentByteCnt = 6, strComment = "cut" });

            ProjectFileDataClass.TFLMemoryMapCommonArea map = pf.StructMemoryMapCommonArea;
            map.structInterpolationGroupSettingsArray[0].numAxis16to01 = 0x0003;
            map.structIndependentAxisSettings.numVirtualAxis16to01 = 0x0001;
            map.numSpeedLimitEnabledFlagAxis16to01 = 0x0001;
            map.numSpeedLimitValueArray[0] = 123456;
            map.numTorqueLimitEnabledFlagAxis16to01 = 0x0002;
            map.numTorqueLimitValueArray[1] = 2500;
            map.numPositioningTableRepeatCountArray[0] = 7;
            map.numSystemOperationSettingsEtherCatCommunicationCycle = 1000;
            map.numSystemOperationSettingsMcSystemOperationSettings = 0x8009;

            ProjectFileDataClass.TFLPositioning_AxisSettings axis1 = pf.StructPositioning.structAxisSettingsArray[0];
            axis1.numStationAddress = 1001;
            axis1.numUnitSettings = 0x0100;
            axis1.numNumberOfPulsesPerOneRound = 131072;
            axis1.numQuantityOfMovementPerOneRound = 10000;
            axis1.numSoftlimitUpperLimit = int.MaxValue;
            axis1.numSoftlimitLowerLimit = int.MinValue;
            axis1.numCompletionWidth = 70000;
            axis1.numTorqueJudgmentValue = 5000;
            axis1.numOriginReturnTargetSpeed = -5;
            axis1.numTpointTorqueRamp = uint.MaxValue;
            axis1.numOriginCoordinateValue = -123;
            axis1.structPositioningTableDataList[2] = new ProjectFileDataClass.TFLPositioning_AxisSettings_TableData
            {
                numControlCode = 0x1021, numOperrationPattern = 1, numPositioningAccelerationTime = 100, numPositioningDecelerationTime = 200,
                numPositioningTargetSpeed = 50000, numPositioningMovementQuantity = -40000, numAuxiliaryPoint = 15, numDwellTime = 10,
                numAuxiliaryOutputCode = 3, numRepeatCount = 7,
            };
            axis1.structPositioningTableDataList[999] = new ProjectFileDataClass.TFLPositioning_AxisSettings_TableData { numPositioningMovementQuantity = 1 };
            pf.StructPositioning.structAxisSettingsArray[0] = axis1;
            pf.StructPositioning.structAxisSettingsVirtualAxisArray[0].numQuantityOfMovementInching = 42;

            ProjectFileDataClass.TFLSynchronizationControlSettings_SettingsData sync = pf.StructSynchronizationControlSettings.structSynchronizationSettingDataArray[1];
            sync.numCommonSynchronizationMasterAxis = 101;
            sync.numCommonSynchronizationOutputFunctionSelection = 0x0007;
            sync.numDifferenceValue = 10000;
            sync.numElectronicGearMoleculesOfGearRatio = -3;
            sync.numElectronicGearDenominatorOfGearRatio = 7;
            sync.numClutchOffTriggerType = 0x11;
            sync.numElectronicCamStroke = 360000;
            sync.numElectronicCamAdvanceAngleCorrectionReferenceSpeed = 4000000000;
            pf.StructSynchronizationControlSettings.structSynchronizationSettingDataArray[1] = sync;

            pf.StructAmpParameterControl.numAmpNo = 2;
            pf.StructAmpParameterControl.numParameterData = -1;

            pf.StructSecurityData.numRegistryDataCnt = 1;
            pf.StructSecurityData.structSecurityDataList.Add(new ProjectFileDataClass.TFLSecurityData_Data
            {
                numRegistrationNo = 1, numPermissionValue = 0xFFFF0000, numPermissionCondition = 2,
                numPasswordByteCnt = 8, strPassword = "pass", numCommentByteCnt = 4, strComment = "管理",
            });

            ProjectFileDataClass.TFLCamPattern cam = pf.StructCamPattern;
            cam.numResolution = 1024;
            cam.byteUseCamFlag[0] = 0x05;                  // cams 1 and 3
            cam.structCamPatternManagementInformationArray[0].numSectionCnt = 2;
            cam.structCamPatternManagementInformationArray[0].numPhaseShift = 16;
            cam.structCamPatternManagementInformationArray[0].structSectionDataArray[1] =
                new ProjectFileDataClass.TFLCamPattern_SectionData { numStartPhase = 512, numDisplacement = 1000000, numCamCurveNo = 3 };
            cam.structCamAdjustSetingsData.structAdjustDataDetailList.Add(new ProjectFileDataClass.TFLCamPattern_AdjustDataDetail { numPhasePoint = 520, numAdjustValue = -12345 });
            cam.structCamAdjustSetingsData.structAdjustDataDetailList.Add(new ProjectFileDataClass.TFLCamPattern_AdjustDataDetail { numPhasePoint = 521, numAdjustValue = 67890 });
            cam.structCamAdjustSetingsData.numAdustDataTotalCnt = 2;
            cam.structCamAdjustSetingsData.structAdjustDataMagagemtInfomationArray[0].structAdjustSectionInfoArray[1] =
                new ProjectFileDataClass.TFLCamPattern_AdjustDataSettingsSectionInformation { numAdustDataCnt = 2, numForAdjustDataOffset = 0 };
            return pf;
        }

        /// <summary>
        /// The whole file image of a project as saveProjectFile makes it (header, then the ten sections encrypted),
        /// without an EtherCAT section.
        /// </summary>
        private static byte[] FileImage(ProjectFileDataClass p_pf)
        {
            ulong totalSizeOffset = 0;
            ulong[] seekOffsets = new ulong[10];
            ulong[] sizeOffsets = new ulong[10];
            object[] headerArgs = new object[] { null, totalSizeOffset, seekOffsets, sizeOffsets };
            Assert.True((bool)Call(p_pf, "createByteArray_McHeader", headerArgs));

            byte[][] plain = new byte[][]
            {
                Section(p_pf, "createByteArray_McSystem"),
                Section(p_pf, "createByteArray_AxisComment"),
                Section(p_pf, "createByteArray_PositioningComment"),
                null,
                Section(p_pf, "createByteArray_MemoryMapCommon"),
                Section(p_pf, "createByteArray_PositioningSettings"),
                Section(p_pf, "createByteArray_SynchronizationControlSettings"),
                Section(p_pf, "createByteArray_AmpParameterControl"),
                Section(p_pf, "createByteArray_SecurityData"),
                Section(p_pf, "createByteArray_CamPattern"),
            };
            ulong[] plainSizes = plain.Select(x => x == null ? 0UL : (ulong)x.Length).ToArray();
            byte[] key = (byte[])typeof(ProjectFileDataClass).GetField("AES_KEY", ANY).GetValue(null);
            object[] encrypted = plain.Select(x => x == null ? null : Call(null, "Encrypt", new object[] { x, key })).ToArray();

            object[] appendArgs = new object[]
            {
                headerArgs[0], encrypted[0], encrypted[1], encrypted[2], encrypted[3], encrypted[4], encrypted[5], encrypted[6], encrypted[7], encrypted[8], encrypted[9],
                headerArgs[1], headerArgs[2], headerArgs[3], plainSizes, null,
            };
            Assert.True((bool)Call(p_pf, "ApendData", appendArgs));
            return ((System.IO.MemoryStream)appendArgs[15]).ToArray();
        }

        /// <summary>
        /// Reads a file image back section by section as loadProjectFile does (the EtherCAT section, empty here, is
        /// stepped over: extracting it writes into the program's work folder).
        /// </summary>
        private static ProjectFileDataClass ReadBack(byte[] p_file)
        {
            ProjectFileDataClass pf = new ProjectFileDataClass();
            ulong pos = 0;
            Assert.Equal(0, Load(pf, "loadMcHeader", p_file, ref pos));
            Assert.Equal(0, Load(pf, "loadMcSystem", p_file, ref pos));
            Assert.Equal(0, Load(pf, "loadAxisComment", p_file, ref pos));
            Assert.Equal(0, Load(pf, "loadPositioningComment", p_file, ref pos));
            pos = pf.StructMCHeader.structDataInfoArray[4].numDataSeekpoint;
            Assert.Equal(0, Load(pf, "loadMemoryMapCommon", p_file, ref pos));
            Assert.Equal(0, Load(pf, "loadPositioningSettings", p_file, ref pos));
            Assert.Equal(0, Load(pf, "loadSynchronizationControlSettings", p_file, ref pos));
            Assert.Equal(0, Load(pf, "loadAmpParameterControl", p_file, ref pos));
            Assert.Equal(0, Load(pf, "loadSecurityData", p_file, ref pos));
            Assert.Equal(0, Load(pf, "loadCamPattern", p_file, ref pos));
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

        [Fact]
        public void Header_RecordsEachSectionsPlainSizeAndPlace()
        {
            ProjectFileDataClass pf = Sample();
            byte[] file = FileImage(pf);

            ProjectFileDataClass.TFLMCHeader header = pf.StructMCHeader;
            Assert.Equal((ulong)file.Length, header.numDataSize);
            Assert.Equal(Section(pf, "createByteArray_McSystem").Length, (int)header.structDataInfoArray[0].numDataSize);
            // sections follow each other; the empty EtherCAT section takes no room
            for (int i = 1; i < 10; i++)
            {
                Assert.True(header.structDataInfoArray[i - 1].numDataSeekpoint <= header.structDataInfoArray[i].numDataSeekpoint);
            }
            Assert.Equal(header.structDataInfoArray[3].numDataSeekpoint, header.structDataInfoArray[4].numDataSeekpoint);
            // the positioning section: one 32-byte table a table, 1000 tables for each of 96 axes
            Assert.True(header.structDataInfoArray[5].numDataSize > 96UL * 1000 * 32);
        }

        #endregion

        #region encryption

        [Fact]
        public void Encrypt_Decrypt_RoundTrip()
        {
            byte[] key = (byte[])typeof(ProjectFileDataClass).GetField("AES_KEY", ANY).GetValue(null);
            Assert.Equal(32, key.Length);
            byte[] plain = Enumerable.Range(0, 1000).Select(i => (byte)(i * 7)).ToArray();

            byte[] encrypted = (byte[])Call(null, "Encrypt", new object[] { plain, key });
            Assert.NotEqual(plain, encrypted.Skip(16).Take(plain.Length).ToArray());

            byte[] buffer = new byte[] { 9, 9, 9 }.Concat(encrypted).ToArray();
            object[] args = new object[] { buffer, 3, encrypted.Length, (ulong)plain.Length, key, 99 };
            byte[] decrypted = (byte[])Call(null, "Decrypt", args);
            Assert.Equal(0, (int)args[5]);
            Assert.Equal(plain, decrypted);

            // an empty section is still one block after the IV
            byte[] empty = (byte[])Call(null, "Encrypt", new object[] { new byte[0], key });
            Assert.Equal(32, empty.Length);
        }

        [Fact]
        public void Decrypt_WrongKeyOrSize_IsRefused()
        {
            byte[] key = (byte[])typeof(ProjectFileDataClass).GetField("AES_KEY", ANY).GetValue(null);
            byte[] plain = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
            byte[] encrypted = (byte[])Call(null, "Encrypt", new object[] { plain, key });

            byte[] otherKey = key.Select(b => (byte)(b ^ 0x5A)).ToArray();
            object[] wrongKey = new object[] { encrypted, 0, encrypted.Length, (ulong)plain.Length, otherKey, 0 };
            Assert.Null(Call(null, "Decrypt", wrongKey));
            Assert.NotEqual(0, (int)wrongKey[5]);

            object[] wrongSize = new object[] { encrypted, 0, encrypted.Length, (ulong)plain.Length + 1, key, 0 };
            Assert.Null(Call(null, "Decrypt", wrongSize));
            Assert.Equal(-3, (int)wrongSize[5]);

            object[] outside = new object[] { encrypted, 16, encrypted.Length, (ulong)plain.Length, key, 0 };
            Assert.Null(Call(null, "Decrypt", outside));
            Assert.Equal(-1, (int)outside[5]);
        }

        #endregion

        #region refused files

        [Fact]
        public void NotAProjectFile_IsRefused()
        {
            byte[] file = FileImage(Sample());
            file[0] ^= 0xFF;

            ulong pos = 0;
            Assert.Equal(-1, Load(new ProjectFileDataClass(), "loadMcHeader", file, ref pos));
            Assert.Equal(0UL, pos);

            ulong shortPos = 0;
            Assert.Equal(-2, Load(new ProjectFileDataClass(), "loadMcHeader", new byte[] { 1, 2, 3 }, ref shortPos));
        }

        [Fact]
        public void TruncatedFile_IsRefused()
        {
            byte[] file = FileImage(Sample());
            byte[] cut = file.Take(file.Length - 10).ToArray();

            ulong pos = 0;
            Assert.Equal(-2, Load(new ProjectFileDataClass(), "loadMcHeader", cut, ref pos));
        }

        [Fact]
        public void NewerFileVersion_IsRefused()
        {
            byte[] file = FileImage(Sample());
            file[8] = 99;           // file version after the 8-byte identification

            ulong pos = 0;
            Assert.Equal(-5, Load(new ProjectFileDataClass(), "loadMcHeader", file, ref pos));
        }

        [Fact]
        public void DamagedSection_IsRefused()
        {
            ProjectFileDataClass pf = Sample();
            byte[] file = FileImage(pf);
            // a changed IV spoils the first plain block of the cam section: its identification
            int camStart = (int)pf.StructMCHeader.structDataInfoArray[9].numDataSeekpoint;
            file[camStart] ^= 0xFF;

            ProjectFileDataClass read = new ProjectFileDataClass();
            ulong pos = 0;
            Assert.Equal(0, Load(read, "loadMcHeader", file, ref pos));
            pos = read.StructMCHeader.structDataInfoArray[9].numDataSeekpoint;
            Assert.NotEqual(0, Load(read, "loadCamPattern", file, ref pos));
        }

        #endregion

        #region compare

        [Fact]
        public void Compare_FindsAChangedSynchronisationValue()
        {
            ProjectFileDataClass source = Sample();
            ProjectFileDataClass target = ReadBack(FileImage(source));

            List<ProjectFileDataClass.TCOMPARE_RESULT> same = new List<ProjectFileDataClass.TCOMPARE_RESULT>();
            Assert.Equal(0, (int)Call(source, "CompareSynchronizationInfo", new object[] { target.StructSynchronizationControlSettings, same, true }));
            Assert.Empty(same);

            ProjectFileDataClass.TFLSynchronizationControlSettings_SettingsData data = target.StructSynchronizationControlSettings.structSynchronizationSettingDataArray[1];
            data.numDifferenceValue = 20000;
            target.StructSynchronizationControlSettings.structSynchronizationSettingDataArray[1] = data;

            object[] args = new object[] { target.StructSynchronizationControlSettings, new List<ProjectFileDataClass.TCOMPARE_RESULT>(), true };
            Assert.Equal(0, (int)Call(source, "CompareSynchronizationInfo", args));
            ProjectFileDataClass.TCOMPARE_RESULT found = Assert.Single((List<ProjectFileDataClass.TCOMPARE_RESULT>)args[1]);
            Assert.Equal(ProjectFileDataClass.COMPARE_GROUP_SYNCHRONIZATION, found.group);
            Assert.Equal(2, found.axisNo);
            Assert.Equal(10000, found.srcValue);
            Assert.Equal(20000, found.tgtValue);
            Assert.Equal("DifferenceValue", source.getCompareFieldName(found.group, found.itemID));
        }

        [Fact]
        public void Compare_FindsAChangedTable_AndSetsTheGroupFlag()
        {
            ProjectFileDataClass source = Sample();
            ProjectFileDataClass target = ReadBack(FileImage(source));
            ProjectFileDataClass.TFLPositioning_AxisSettings axis1 = target.StructPositioning.structAxisSettingsArray[0];
            ProjectFileDataClass.TFLPositioning_AxisSettings_TableData table = axis1.structPositioningTableDataList[2];
            table.numPositioningTargetSpeed = 1;
            axis1.structPositioningTableDataList[2] = table;

            object[] args = new object[] { target, new List<ProjectFileDataClass.TCOMPARE_RESULT>(), true };
            Assert.Equal(0, (int)Call(source, "ComparePositioningInfo", args));
            List<ProjectFileDataClass.TCOMPARE_RESULT> results = (List<ProjectFileDataClass.TCOMPARE_RESULT>)args[1];
            ProjectFileDataClass.TCOMPARE_RESULT found = Assert.Single(results);
            Assert.Equal(1, found.axisNo);
            Assert.Equal(3, found.dataNo);                 // table number
            Assert.Equal(50000u, found.srcValue);

            Assert.False(source.ExistDifferenceCompareResult_Positioning);
            Call(source, "analizeCompareResult", new object[] { results });
            Assert.True(source.ExistDifferenceCompareResult_Positioning);
            Assert.False(source.ExistDifferenceCompareResult_Synchronization);
        }

        [Fact]
        public void CompareValue_RecordsOnlyDifferences()
        {
            List<ProjectFileDataClass.TCOMPARE_RESULT> list = new List<ProjectFileDataClass.TCOMPARE_RESULT>();
            object[] same = new object[] { (ushort)5, (ushort)5, 1, 2, 3, 4, false, list };
            Assert.True((bool)Call(null, "compareValue", same));
            Assert.False((bool)same[6]);
            object[] differ = new object[] { (ushort)5, (ushort)6, 1, 2, 3, 4, false, list };
            Assert.True((bool)Call(null, "compareValue", differ));
            Assert.True((bool)differ[6]);
            ProjectFileDataClass.TCOMPARE_RESULT found = Assert.Single(list);
            Assert.Equal(1, found.group);
            Assert.Equal(2, found.axisNo);
            Assert.Equal(3, found.itemID);
            Assert.Equal(4, found.dataNo);
        }

        #endregion

        #region unit data images

        [Fact]
        public void UnitImages_SynchronisationMonitorAndComments_RoundTrip()
        {
            ProjectFileDataClass source = Sample();

            object[] monitor = new object[] { null };
            Assert.Equal(0, (int)Call(source, "makeUnitDownloadData_SynchronizationSettings_SynchronizationMonitorArea", monitor));
            Assert.Equal(96 * 6, ((ushort[])monitor[0]).Length);
            ProjectFileDataClass read = new ProjectFileDataClass();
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
        public void Csv_FileNameRules()
        {
            Assert.True(CsvFileData.isSafeStringsForFileName("Machine_01"));
            Assert.False(CsvFileData.isSafeStringsForFileName("a/b"));
            Assert.False(CsvFileData.isSafeStringsForFileName("a\0b"));
        }

        [Fact]
        public void Csv_Quoting_DoublesTheQuotes()
        {
            Assert.Equal("\"Axis 1\"", CsvFileData.enclosedDoubleQuote("Axis 1"));
            Assert.Equal("\"say \"\"hi\"\"\"", CsvFileData.enclosedDoubleQuote("say \"hi\""));
            Assert.Equal("\"say \"hi\"\"", CsvFileData.enclosedDoubleQuote("say \"hi\"", false));
            Assert.Equal("say \\\"hi\\\"", CsvFileData.escapeDoubleQuote("say \"hi\"", false));
            Assert.Equal("   ", CsvFileData.GetSpace(3));
        }

        [Fact]
        public void Csv_ByteLength_IsShiftJis()
        {
            Assert.Equal(4, CsvFileData.getByteLength("abcd"));
            Assert.Equal(3, CsvFileData.getByteLength("軸1"));     // 2 bytes for the kanji, 1 for the digit
        }

        [Fact]
        public void Csv_UnitConversions()
        {
            // pulses stay whole numbers, inches keep their decimals
            Assert.Equal("1234", CsvFileData.ConvertMoveDistanceStringFromPulse(1234m, global::CMIntegrator.Models.AxisParameter.AxisUnitSetting.Pulse));
            Assert.Equal("0.1234", CsvFileData.ConvertMoveDistanceStringFromPulse(1234m, global::CMIntegrator.Models.AxisParameter.AxisUnitSetting.Inch));
            Assert.Equal("123.4", CsvFileData.ConvertMoveStringFromPulse(1234m, global::CMIntegrator.Models.AxisParameter.AxisUnitSetting.Um));
            Assert.Equal("1.234", CsvFileData.ConvertSpeedStringFromPulse(1234m, global::CMIntegrator.Models.AxisParameter.AxisUnitSetting.Degree));
            Assert.Equal(1000, CsvFileData.ConversionRatioSpeed(global::CMIntegrator.Models.AxisParameter.AxisUnitSetting.Inch2));
            Assert.Equal(10000, CsvFileData.ConversionRatioMove(global::CMIntegrator.Models.AxisParameter.AxisUnitSetting.Inch2));
        }

        #endregion
    }
}
