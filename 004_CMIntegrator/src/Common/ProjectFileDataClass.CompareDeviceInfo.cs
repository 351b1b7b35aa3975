/*
 * Copies cam-pattern data held in StructCamPattern into a Document's cam pattern view. It also
 * compares the header and common-area structures held by this object with target structures passed
 * in, using a caller-supplied result list. The cam loader first rebuilds the view's cam list from
 * 256 usage flags, then fills each cam's sections, then overlays adjustment points and recomputes
 * curves, so each stage relies on the one before it. The three compare methods pass saved and
 * target values, a group, an axis slot, an item and a data number, a ref flag and the result list
 * to compareValue, and turn any false return into -9. The cam loader returns 0 on success and -1
 * or -9 on failure; the compare methods return 0 or -9.
 */
namespace CMIntegrator.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    /// <summary>
    /// ファイルデータ情報クラス
    /// </summary>
    public partial class ProjectFileDataClass : IDisposable
    {
        /// <summary>
        /// デバイスヘッダ
        /// </summary>
        public TFLMCHeader StructMCHeader { get; set; }
        /// <summary>
        /// デバイス共通エリア
        /// </summary>
        public TFLMemoryMapCommonArea StructMemoryMapCommonArea { get; set; }
        /// <summary>
        /// カムパターン
        /// </summary>
        public TFLCamPattern StructCamPattern { get; set; }

        #region カムパターン

        /// <summary>
        /// カムパターン情報をドキュメントに設定
        /// </summary>
        private int convertToDocument_CamPattern(Document p_DocData)
        {
            // -1 is the code reported when an exception is caught; the -9 returned from inside the
            // try for a missing cam bypasses this variable.
            int ret_code = -1;

            try
            {
                // A resolution of 0 skips all loading below, and the method still returns 0 with
                // the view left as it was.
                ushort document_CamResolution = this.StructCamPattern.numResolution;
                // 解像度
                if (0 < document_CamResolution)
                {
                    p_DocData.CamPatternView.CamPatternSettingVML.Resolution = document_CamResolution;

                    // キャムNo取得
                    int maxCams = 0;
                    // The cam limit is looked up by the pair (resolution, App.MAX_AXIS as short);
                    // when no entry exists for that pair the view falls back to 256, the same
                    // count the usage-flag loops scan.
                    if (!CommonConst.MAX_CAMS_DICTIONARY.TryGetValue(System.Tuple.Create(document_CamResolution, (short)App.MAX_AXIS), out maxCams))
                    {
                        // Error
                        p_DocData.CamPatternView.CamPatternSettingVML.MaxCams = 256;
                    }
                    else
                    {
                        p_DocData.CamPatternView.CamPatternSettingVML.MaxCams = maxCams;
                    }

                    // Cleared before AddNewCams so the list holds only the cams flagged in this
                    // data, not entries from earlier loads.
                    p_DocData.CamPatternView.CamPatternSettingVML.CamPatternList.Clear();

                    var camNumbers = new List<int>();
                    // Scans all 256 usage flags; cam numbers are 1-based, so flag index 0 yields
                    // cam 1 and index 255 yields cam 256.
                    for (int loopCamInnerNo = 0; loopCamInnerNo < 256; loopCamInnerNo++)
                    {
                        if (CommonFunc.checkBitFlag(this.StructCamPattern.byteUseCamFlag, (ushort)loopCamInnerNo))
                        {
                            // 使用
                            camNumbers.Add(loopCamInnerNo + 1);
                        }
                    }

                    // With no flagged cam the view is reset through Initialize instead of being
                    // populated.
                    if (0 < camNumbers.Count())
                    {
                        // After this call the loop below walks CamPatternList and indexes the
                        // management array by CamNumber - 1, undoing the 1-based numbering, so cam
                        // 5 reads element 4.
                        p_DocData.CamPatternView.CamPatternSettingVML.AddNewCams(camNumbers);

                        // 使用カムを設定
                        for (int controlInnerNo = 0; controlInnerNo < p_DocData.CamPatternView.CamPatternSettingVML.CamPatternList.Count(); controlInnerNo++)
                        {
                            // 転送データカム 管理情報
                            TFLCamPattern_PatternManagementInformation cam_fileData
                                = this.StructCamPattern.structCamPatternManagementInformationArray[p_DocData.CamPatternView.CamPatternSettingVML.CamPatternList[controlInnerNo].CamNumber - 1];

                            // 取得カム
                            var cam = p_DocData.CamPatternView.CamPatternSettingVML.CamPatternList[controlInnerNo].Cam;

                            // Called before any section is inserted or filled, so the section data
                            // written below are the last values put into the cam.
                            cam.ChangeResolution(document_CamResolution);

                            cam.PhaseShift = cam_fileData.numPhaseShift;
                            // カムセクション情報
                            for (int sectionNo = 0; sectionNo < cam_fileData.numSectionCnt; sectionNo++)
                            {
                                // セクション追加のみ。データは下記に入れるので0が入っていても必要
                                if (0 < sectionNo)
                                {
                                    // Section 0 is not inserted: its data are written straight
                                    // into SectionDataInnerArray[0], so the newly added cam
                                    // already holds that entry. Each further section is inserted
                                    // at its start phase, cast to ushort, before its data are
                                    // filled. Example: numSectionCnt 3 inserts sections 1 and 2,
                                    // then all three receive displacement and curve number.
                                    cam.InsertSectionPhaseShort(sectionNo, (ushort)cam_fileData.structSectionDataArray[sectionNo].numStartPhase);
                                }

                                // セクションクラスデータ
                                CCam.TSectionDataInner section = cam.SectionDataInnerArray[sectionNo];
                                section.displacement = cam_fileData.structSectionDataArray[sectionNo].numDisplacement;
                                section.lineKind = cam_fileData.structSectionDataArray[sectionNo].numCamCurveNo;
                                // The element is read into a local, edited and stored back; for a
                                // struct element, editing the local alone would leave the array
                                // unchanged.
                                cam.SectionDataInnerArray[sectionNo] = section;
                            }
                        }

                        // 調整カム

                        // 格納
                        for (int loopCamInnerNo = 0; loopCamInnerNo < 256; loopCamInnerNo++)
                        {
                            // Second pass over the same usage flags, run after every flagged cam
                            // has been added, so each lookup by cam number searches the complete
                            // list.
                            if (CommonFunc.checkBitFlag(this.StructCamPattern.byteUseCamFlag, (ushort)loopCamInnerNo))
                            {
                                // 使用カム
                                var cam_index = p_DocData.CamPatternView.CamPatternSettingVML.CamPatternList.FindIndex(x => x.CamNumber == loopCamInnerNo + 1);
                                // A flagged cam missing from the list stops loading with -9; cams
                                // already processed keep the adjustments applied to them.
                                if (cam_index < 0)
                                {
                                    return -9;
                                }

                                // カム曲線情報をマイナス値優先ではなく0度加算優先に整列させたものを補正位置データに準備
                                p_DocData.CamPatternView.CamPatternSettingVML.CamPatternList[cam_index].Cam.MakeCamCurveCalc();
                                // The calculated positions are built and copied to the adjust
                                // array before any adjustment point is registered for this cam.
                                p_DocData.CamPatternView.CamPatternSettingVML.CamPatternList[cam_index].Cam.CopyPosArrayCalcToPosArrayAdjust();

                                // 補正位置データ
                                for (int hosei_sect = 0; hosei_sect < 20; hosei_sect++)
                                {
                                    // Each cam has 20 adjustment sections, each giving a count and
                                    // an offset into the shared structAdjustDataDetailList. The
                                    // management entry is selected by the 0-based flag index, not
                                    // by the 1-based CamNumber. Example: offset 40 and count 3
                                    // read detail entries 40, 41 and 42; a count of 0 reads
                                    // nothing and leaves that section's flag unset.
                                    uint wk_cnt = this.StructCamPattern.structCamAdjustSetingsData.structAdjustDataMagagemtInfomationArray[loopCamInnerNo].structAdjustSectionInfoArray[hosei_sect].numAdustDataCnt;
                                    int wk_offset = (int)this.StructCamPattern.structCamAdjustSetingsData.structAdjustDataMagagemtInfomationArray[loopCamInnerNo].structAdjustSectionInfoArray[hosei_sect].numForAdjustDataOffset;

                                    // wk_offset + wk_cnt adds an int and a uint, so C# evaluates
                                    // the bound as a long and it cannot wrap for large counts.
                                    for (int i = wk_offset; i < wk_offset + wk_cnt; i++)
                                    {
                                        ushort posNo = this.StructCamPattern.structCamAdjustSetingsData.structAdjustDataDetailList[i].numPhasePoint;
                                        // The stored value is divided by 10000000 and passed as
                                        // text, so 25000000 becomes "2.5"; double.ToString uses
                                        // the current culture, so the decimal separator follows
                                        // it.
                                        string all_sa = (this.StructCamPattern.structCamAdjustSetingsData.structAdjustDataDetailList[i].numAdjustValue / 10000000.0).ToString();

                                        // ○注意
                                        // カム設定画面Viewには、補正データ一覧の値10000000倍で登録すること。
                                        p_DocData.CamPatternView.CamPatternSettingVML.CamPatternList[cam_index].Cam.RegistPositionDataFromString(posNo, all_sa);

                                        // 補正データ有効フラグをセットする
                                        p_DocData.CamPatternView.CamPatternSettingVML.CamPatternList[cam_index].Cam.SetAdjustFlg(hosei_sect, 1);
                                    }
                                }

                                // Runs once per cam after the points of all 20 sections are
                                // registered.
                                p_DocData.CamPatternView.CamPatternSettingVML.CamPatternList[cam_index].Cam.MakeAllDifferentialCurves();
                            }
                        }
                    }
                    else
                    {
                        //カムパターンタブ初期化処理
                        p_DocData.CamPatternView.Initialize();

                        p_DocData.CamPatternView.Initialize();
                    }
                }

                // Also reached when the resolution is 0, so nothing loaded still counts as
                // success.
                ret_code = 0;

            }
            catch (Exception ex)
            {
                // Exceptions go to CommonFunc.ProcException with false and become -1, distinct
                // from the -9 used for a missing cam.
                CommonFunc.ProcException(ex, false);
                ret_code = -1;
            }
            return ret_code;
        }

        #endregion

        #region デバイス情報比較

        /// <summary>
        /// デバイス情報比較
        /// </summary>
        private int CompareBaselInfo(TFLMCHeader p_tgtData, ref List<TCOMPARE_RESULT> p_result, bool isFileCompare)
        {
            // result is passed by ref to compareValue and reset before each call; this method
            // never reads it afterwards.
            bool result = false;
            int wkGroup = 0;
            int wkItem = 0;

            result = false;
            // Item 1, the model info, is compared in both modes; every later item only when
            // isFileCompare is true.
            wkItem = 1;
            // Values are boxed as object so one compareValue signature serves fields of different
            // types.
            object savData = this.StructMCHeader.numMcuModelInfo;
            object tgtData = p_tgtData.numMcuModelInfo;
            if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref result, ref p_result))
            {
                // The first failed comparison ends the method; whatever p_result already holds
                // stays in it.
                return -9;
            }

            if (isFileCompare)
            {
                result = false;
                wkItem = 2;
                savData = this.StructMCHeader.numFileVersion;
                tgtData = p_tgtData.numFileVersion;
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref result, ref p_result))
                {
                    return -9;
                }

                result = false;
                wkItem = 3;
                // Only entries 4, 5, 6 and 9 of structDataInfoArray are compared. All four use
                // item 3 and differ in the fourth argument (1, 2, 8, 16), the slot CompareAxisInfo
                // fills with an axis number. There is no try/catch here, so a null array or one
                // shorter than 10 elements throws to the caller instead of returning -9.
                savData = this.StructMCHeader.structDataInfoArray[4].numDataVersion;
                tgtData = p_tgtData.structDataInfoArray[4].numDataVersion;
                if (!compareValue(savData, tgtData, wkGroup, 1, wkItem, 0, ref result, ref p_result))
                {
                    return -9;
                }

                result = false;
                wkItem = 3;
                savData = this.StructMCHeader.structDataInfoArray[5].numDataVersion;
                tgtData = p_tgtData.structDataInfoArray[5].numDataVersion;
                if (!compareValue(savData, tgtData, wkGroup, 2, wkItem, 0, ref result, ref p_result))
                {
                    return -9;
                }

                result = false;
                wkItem = 3;
                savData = this.StructMCHeader.structDataInfoArray[6].numDataVersion;
                tgtData = p_tgtData.structDataInfoArray[6].numDataVersion;
                if (!compareValue(savData, tgtData, wkGroup, 8, wkItem, 0, ref result, ref p_result))
                {
                    return -9;
                }

                result = false;
                wkItem = 3;
                savData = this.StructMCHeader.structDataInfoArray[9].numDataVersion;
                tgtData = p_tgtData.structDataInfoArray[9].numDataVersion;
                if (!compareValue(savData, tgtData, wkGroup, 16, wkItem, 0, ref result, ref p_result))
                {
                    return -9;
                }
            }

            // 0 means every compareValue call returned true.
            return 0;
        }

        #endregion

        #region デバイス情報:デバイス共通エリア

        /// <summary>
        /// デバイス情報:デバイス共通エリア
        /// </summary>
        private int CompareMcCommonSettingsInfo(TFLMemoryMapCommonArea p_tgtData, ref List<TCOMPARE_RESULT> p_result, bool isFileCompare)
        {
            bool result = false;
            // ret starts at -9 and becomes 0 only after the last comparison, so an exception at
            // any point returns -9.
            int ret = -9;
            try
            {
                bool forResult = false;
                // Every entry uses group 32 with axis slot 0 and data number 0, so the item number
                // alone tells the compared settings apart.
                int wkGroup = 32;
                int wkItem = 0;

                forResult = false;
                // Items 2, 3, 5 and 8 compare whole field values.
                wkItem = 2;
                object savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsPdoErrorDecisionCountThreshold;
                object tgtData = p_tgtData.numSystemOperationSettingsPdoErrorDecisionCountThreshold;
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 3;
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsAllParticipationWaitingTime;
                tgtData = p_tgtData.numSystemOperationSettingsAllParticipationWaitingTime;
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 5;
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsOperationOfDecelerationStopOp;
                tgtData = p_tgtData.numSystemOperationSettingsOperationOfDecelerationStopOp;
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 8;
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsEtherCatCommunicationCycle;
                tgtData = p_tgtData.numSystemOperationSettingsEtherCatCommunicationCycle;
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 10;
                // From item 10 on, a single settings word is compared bit by bit. Each side is
                // ANDed with 2 raised to the flag's bit position, which equals 1 shifted left by
                // it, so only that bit counts. Example: a position of 5 gives mask 32, and a word
                // of 0x25 yields 32. Changes in other bits of the word do not affect this item.
                // The mask is built as a double and cast to int, which is exact for positions 0 to
                // 30.
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_SCRATCH_ACTIVE_INHIBIT_FLAG);
                tgtData = p_tgtData.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_SCRATCH_ACTIVE_INHIBIT_FLAG);
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 11;
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_SYNC_ABS_DIFF);
                tgtData = p_tgtData.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_SYNC_ABS_DIFF);
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 9;
                // Item 9 masks three bits at once. Adding the three powers of two equals OR-ing
                // them when the positions differ, so positions 2, 3 and 4 would give 4 + 8 + 16 =
                // 28, and a change in any of those bits changes the masked value.
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)(Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_MANDRILL_RETURN_MODE_0)
                    + Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_MANDRILL_RETURN_MODE_1)
                    + Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_MANDRILL_RETURN_MODE_2));
                tgtData = p_tgtData.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)(Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_MANDRILL_RETURN_MODE_0)
                    + Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_MANDRILL_RETURN_MODE_1)
                    + Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_MANDRILL_RETURN_MODE_2));
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 4;
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_SCRATCH_BACKLASH_CORRECTION);
                tgtData = p_tgtData.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_SCRATCH_BACKLASH_CORRECTION);
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 6;
                // Item 6 combines two bits the same way; positions 0 and 1 would give mask 3.
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)(Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_MECHANICAL_WAVE_REDUCER_0)
                    + Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_MECHANICAL_WAVE_REDUCER_1));
                tgtData = p_tgtData.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)(Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_MECHANICAL_WAVE_REDUCER_0)
                    + Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_MECHANICAL_WAVE_REDUCER_1));
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 12;
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_FORCE_OTHER_FUNCTION_STOP);
                tgtData = p_tgtData.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_FORCE_OTHER_FUNCTION_STOP);
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 13;
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_ALARM_RESET_PROTECTION_FUNCTION);
                tgtData = p_tgtData.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_ALARM_RESET_PROTECTION_FUNCTION);
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 14;
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_SETTING_CHANGE_PROTECTION_FUNCTION);
                tgtData = p_tgtData.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_SETTING_CHANGE_PROTECTION_FUNCTION);
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                forResult = false;
                wkItem = 15;
                savData = this.StructMemoryMapCommonArea.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_SVON_RESET_PROTECT_CTRL);
                tgtData = p_tgtData.numSystemOperationSettingsMcSystemOperationSettings
                    & (int)Math.Pow(2, (int)CPrmSystemOperationSettings.MCSOPRMF_SVON_RESET_PROTECT_CTRL);
                if (!compareValue(savData, tgtData, wkGroup, 0, wkItem, 0, ref forResult, ref p_result))
                {
                    return -9;
                }
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = wkGroup;
                    param.axisNo = 0;
                    param.itemID = wkItem;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                // Reached only after all thirteen comparisons returned true.
                ret = 0; 

            }
            catch (Exception)
            {
                // The exception is not logged here, unlike in the cam loader's ProcException call;
                // the caller sees only -9.
                ret = -9;
            }
            return ret;
        }

        #endregion

        #region デバイス情報:軸情報

        /// <summary>
        /// デバイス情報:軸情報
        /// </summary>
        private int CompareAxisInfo(TFLMemoryMapCommonArea p_tgtData, ref List<TCOMPARE_RESULT> p_result, bool isFileCompare)
        {
            // result gathers differences with |= so one flag covers a whole group of fields, and
            // at most one record is added per group rather than one per field.
            bool result = false;
            int ret = -9;
            try
            {
                #region 補間軸グループ

                result = false;
                // The loop variable named axisNo is the interpolation-group index, from 0 up to
                // App.MAX_SUPPLEMENT_GROUP. Both arrays must be non-null and equal in length,
                // otherwise the method returns -9. Arrays shorter than the group count throw, and
                // the catch also returns -9.
                for (int axisNo = 0; axisNo < App.MAX_SUPPLEMENT_GROUP; axisNo++)
                {
                    if ((this.StructMemoryMapCommonArea.structInterpolationGroupSettingsArray != null)
                        && (p_tgtData.structInterpolationGroupSettingsArray != null))
                    {
                        if (this.StructMemoryMapCommonArea.structInterpolationGroupSettingsArray.Count() != p_tgtData.structInterpolationGroupSettingsArray.Count())
                        {
                            return -9;
                        }
                        
                        // object.Equals boxes both fields; boxed numbers of the same type compare
                        // by value, so a field counts as different only when the two words differ.
                        // Each group compares six words: four real-axis words and two virtual-axis
                        // words.
                        result |= !object.Equals(this.StructMemoryMapCommonArea.structInterpolationGroupSettingsArray[axisNo].numAxis16to01, p_tgtData.structInterpolationGroupSettingsArray[axisNo].numAxis16to01);
                        result |= !object.Equals(this.StructMemoryMapCommonArea.structInterpolationGroupSettingsArray[axisNo].numAxis32to17, p_tgtData.structInterpolationGroupSettingsArray[axisNo].numAxis32to17);
                        result |= !object.Equals(this.StructMemoryMapCommonArea.structInterpolationGroupSettingsArray[axisNo].numAxis48to33, p_tgtData.structInterpolationGroupSettingsArray[axisNo].numAxis48to33);
                        result |= !object.Equals(this.StructMemoryMapCommonArea.structInterpolationGroupSettingsArray[axisNo].numAxis64to49, p_tgtData.structInterpolationGroupSettingsArray[axisNo].numAxis64to49);
                        result |= !object.Equals(this.StructMemoryMapCommonArea.structInterpolationGroupSettingsArray[axisNo].numVirtualAxis16to01, p_tgtData.structInterpolationGroupSettingsArray[axisNo].numVirtualAxis16to01);
                        result |= !object.Equals(this.StructMemoryMapCommonArea.structInterpolationGroupSettingsArray[axisNo].numVirtualAxis32to17, p_tgtData.structInterpolationGroupSettingsArray[axisNo].numVirtualAxis32to17);
                    }
                    else
                    {
                        return -9;
                    }
                }
                // A difference in any group adds one record directly, without compareValue: group
                // 1, item 1, axis slot 0 and data number 0.
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = 1;
                    param.axisNo = 0;
                    param.itemID = 1;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                #endregion

                #region 独立軸グループ

                // The independent-axis words are compared the same way, but from a single struct
                // rather than an array, and any difference is reported as item 2.
                result = false;
                result |= !object.Equals(this.StructMemoryMapCommonArea.structIndependentAxisSettings.numAxis16to01, p_tgtData.structIndependentAxisSettings.numAxis16to01);
                result |= !object.Equals(this.StructMemoryMapCommonArea.structIndependentAxisSettings.numAxis32to17, p_tgtData.structIndependentAxisSettings.numAxis32to17);
                result |= !object.Equals(this.StructMemoryMapCommonArea.structIndependentAxisSettings.numAxis48to33, p_tgtData.structIndependentAxisSettings.numAxis48to33);
                result |= !object.Equals(this.StructMemoryMapCommonArea.structIndependentAxisSettings.numAxis64to49, p_tgtData.structIndependentAxisSettings.numAxis64to49);
                result |= !object.Equals(this.StructMemoryMapCommonArea.structIndependentAxisSettings.numVirtualAxis16to01, p_tgtData.structIndependentAxisSettings.numVirtualAxis16to01);
                result |= !object.Equals(this.StructMemoryMapCommonArea.structIndependentAxisSettings.numVirtualAxis32to17, p_tgtData.structIndependentAxisSettings.numVirtualAxis32to17);
                if (result)
                {
                    var param = new TCOMPARE_RESULT();
                    param.group = 1;
                    param.axisNo = 0;
                    param.itemID = 2;
                    param.dataNo = 0;
                    p_result.Add(param);
                }

                #endregion

                #region トルク制限

                // グループ情報
                bool forResult = false;
                // The torque flags use group 1 and item 3, with one compareValue call per axis and
                // axis numbers 1 to 64 in the axis slot, so each result is tied to one axis.
                int wkGroup = 1;
                int wkItem = 0;
                wkItem = 3;
                ushort[] iPos, iTgtPos;
                // The words are listed lowest axes first, in the order their names run, and flag
                // index i is reported as axis i + 1. So index 16 is reported as axis 17, which the
                // field names place in the second word.
                iPos = new ushort[4] {
                    this.StructMemoryMapCommonArea.numTorqueLimitEnabledFlagAxis16to01,
                    this.StructMemoryMapCommonArea.numTorqueLimitEnabledFlagAxis32to17,
                    this.StructMemoryMapCommonArea.numTorqueLimitEnabledFlagAxis48to33,
                    this.StructMemoryMapCommonArea.numTorqueLimitEnabledFlagAxis64to49
                };
                iTgtPos = new ushort[4] {
                    p_tgtData.numTorqueLimitEnabledFlagAxis16to01,
                    p_tgtData.numTorqueLimitEnabledFlagAxis32to17,
                    p_tgtData.numTorqueLimitEnabledFlagAxis48to33,
                    p_tgtData.numTorqueLimitEnabledFlagAxis64to49
                };

                // 64軸分
                for (int i = 0; i < 64; i++)
                {
                    int axisNo = i + 1;

                    // The boolean flag state is boxed and compared for each axis, not the raw
                    // words.
                    object savData = CommonFunc.checkBitFlag(
                        iPos,
                        (ushort)i);
                    object tgtData = CommonFunc.checkBitFlag(
                        iTgtPos,
                        (ushort)i);
                    if (!compareValue(savData, tgtData, wkGroup, axisNo, wkItem, 0, ref forResult, ref p_result))
                    {
                        return -9;
                    }
                }

                // 64軸分
                for (int i = 0; i < 64; i++)
                {
                    int axisNo = i + 1;

                    // サブグループ情報 無し
                    forResult = false;
                    // Torque limit values are item 4, one per axis from numTorqueLimitValueArray
                    // indices 0 to 63; an array shorter than 64 on either side throws and yields
                    // -9.
                    wkItem = 4;
                    object savData
                        = this.StructMemoryMapCommonArea.numTorqueLimitValueArray[i];
                    object tgtData
                        = p_tgtData.numTorqueLimitValueArray[i];
                    if (!compareValue(savData, tgtData, wkGroup, axisNo, wkItem, 0, ref forResult, ref p_result))
                    {
                        return -9;
                    }
                }

                #endregion

                // Reached only after both axis-group checks and all 128 torque comparisons.
                ret = 0;

            }
            catch (Exception)
            {
                ret = -9;
            }
            return ret;
        }

        #endregion
    }
}
