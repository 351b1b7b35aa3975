namespace CMIntegrator.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using CMIntegrator.Models;
    using CMIntegrator.Properties;
    using EcResources;
    using EcViewModel;
    using EcViewModel.TreeVM;

    /// <summary>
    /// 保存ファイルを扱うクラス（差分比較、EtherCAT設定ファイル）
    /// </summary>
    public partial class ProjectFileDataClass : IDisposable
    {
        #region 比較結果

        /// <summary>
        /// 比較で扱わない項目（予約領域と位置決めテーブルの一覧）
        /// </summary>
        private static readonly string[] COMPARE_EXCLUDED_FIELDS = new string[]
        {
            "numReserve01", "numReserve02", "structPositioningTableDataList",
        };

        /// <summary>
        /// ユニットに無い（ファイル比較のときだけ比べる）軸設定の項目
        /// </summary>
        private static readonly string[] COMPARE_FILE_ONLY_AXIS_FIELDS = new string[]
        {
            "numStationAddress", "numPulseOutputControlCode", "numMoveDistanceCheckCorrectionMolecule", "numMoveDistanceCheckCorrectionDenominator",
            "numMoveDistanceCheckInterval", "numStartUpSpeed", "numOriginReturnDeviationCounterClearTime", "numTPointTorqueControlCode",
        };

        /// <summary>
        /// ユニットに無い（ファイル比較のときだけ比べる）同期制御設定の項目
        /// </summary>
        private static readonly string[] COMPARE_FILE_ONLY_SYNC_FIELDS = new string[]
        {
            "numClutchOnValue", "numClutchOffValue", "numClutchSynchronizationMasterCycle",
        };

        /// <summary>
        /// 軸設定の比較項目（項目ID = 添字 + 1）
        /// </summary>
        private static readonly FieldInfo[] COMPARE_AXIS_SETTINGS_FIELDS = getCompareFields(typeof(TFLPositioning_AxisSettings));

        /// <summary>
        /// 位置決めテーブルの比較項目（項目ID = 添字 + 1）
        /// </summary>
        private static readonly FieldInfo[] COMPARE_TABLE_FIELDS = getCompareFields(typeof(TFLPositioning_AxisSettings_TableData));

        /// <summary>
        /// 同期制御設定の比較項目（項目ID = 添字 + 1）
        /// </summary>
        private static readonly FieldInfo[] COMPARE_SYNC_FIELDS = getCompareFields(typeof(TFLSynchronizationControlSettings_SettingsData));

        /// <summary>
        /// 位置決め：繰返し回数の項目ID
        /// </summary>
        private const int COMPARE_ITEM_REPEAT_COUNT = 50;

        /// <summary>
        /// 位置決め：コメントの項目ID
        /// </summary>
        private const int COMPARE_ITEM_POSITIONING_COMMENT = 51;

        /// <summary>
        /// 軸情報：軸種別の項目ID
        /// </summary>
        private const int COMPARE_ITEM_AXIS_TYPE = 5;

        /// <summary>
        /// 軸情報：局番号の項目ID
        /// </summary>
        private const int COMPARE_ITEM_STATION_ADDRESS = 6;

        /// <summary>
        /// 比較対象名（グループ, 項目ID）→ 名称
        /// </summary>
        private static readonly Dictionary<Tuple<short, int>, string> COMPARE_RESULT_FIELDNAME = createCompareFieldNames();

        /// <summary>
        /// MC共通設定に相違があるか
        /// </summary>
        public bool ExistDifferenceCompareResult_McCommonSettings { get; private set; }

        /// <summary>
        /// 軸情報に相違があるか
        /// </summary>
        public bool ExistDifferenceCompareResult_AxisInfo { get; private set; }

        /// <summary>
        /// 軸パラメータに相違があるか
        /// </summary>
        public bool ExistDifferenceCompareResult_Parameter { get; private set; }

        /// <summary>
        /// 位置決めに相違があるか
        /// </summary>
        public bool ExistDifferenceCompareResult_Positioning { get; private set; }

        /// <summary>
        /// 同期制御に相違があるか
        /// </summary>
        public bool ExistDifferenceCompareResult_Synchronization { get; private set; }

        /// <summary>
        /// カムパターンに相違があるか
        /// </summary>
        public bool ExistDifferenceCompareResult_CamPattern { get; private set; }

        /// <summary>
        /// 比較する項目（予約以外のフィールド、宣言順）を取得する
        /// </summary>
        private static FieldInfo[] getCompareFields(Type p_type)
        {
            return p_type.GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => !COMPARE_EXCLUDED_FIELDS.Contains(x.Name))
                .OrderBy(x => x.MetadataToken)
                .ToArray();
        }

        /// <summary>
        /// 比較対象名の辞書を作る（グループ名と、軸設定・テーブル・同期制御の項目名）
        /// </summary>
        private static Dictionary<Tuple<short, int>, string> createCompareFieldNames()
        {
            Dictionary<Tuple<short, int>, string> names = new Dictionary<Tuple<short, int>, string>();
            names.Add(Tuple.Create((short)COMPARE_GROUP_AXIS, 0), Resources.MM0000_00_00032);
            names.Add(Tuple.Create((short)COMPARE_GROUP_PARAMETER, 0), Resources.MM0000_00_00033);
            names.Add(Tuple.Create((short)COMPARE_GROUP_POSITIONING, 0), Resources.MM0000_00_00036);
            names.Add(Tuple.Create((short)COMPARE_GROUP_SYNCHRONIZATION, 0), Resources.MM0000_00_00034);
            names.Add(Tuple.Create((short)COMPARE_GROUP_CAM, 0), Resources.MM0000_00_00035);
            names.Add(Tuple.Create((short)COMPARE_GROUP_MC_COMMON, 0), Resources.MM0000_00_00039);

            addFieldNames(names, COMPARE_GROUP_PARAMETER, COMPARE_AXIS_SETTINGS_FIELDS);
            addFieldNames(names, COMPARE_GROUP_POSITIONING, COMPARE_TABLE_FIELDS);
            addFieldNames(names, COMPARE_GROUP_SYNCHRONIZATION, COMPARE_SYNC_FIELDS);
            return names;
        }

        /// <summary>
        /// 項目名（フィールド名から接頭辞 num を除いたもの）を辞書に加える
        /// </summary>
        private static void addFieldNames(Dictionary<Tuple<short, int>, string> p_names, int p_group, FieldInfo[] p_fields)
        {
            for (int i = 0; i < p_fields.Length; i++)
            {
                string name = p_fields[i].Name.StartsWith("num") ? p_fields[i].Name.Substring(3) : p_fields[i].Name;
                p_names[Tuple.Create((short)p_group, i + 1)] = name;
            }
        }

        /// <summary>
        /// 比較結果の有無を消す
        /// </summary>
        private void clearCompareResultFlags()
        {
            this.ExistDifferenceCompareResult_McCommonSettings = false;
            this.ExistDifferenceCompareResult_AxisInfo = false;
            this.ExistDifferenceCompareResult_Parameter = false;
            this.ExistDifferenceCompareResult_Positioning = false;
            this.ExistDifferenceCompareResult_Synchronization = false;
            this.ExistDifferenceCompareResult_CamPattern = false;
        }

        /// <summary>
        /// 比較結果からグループごとの相違の有無を求める
        /// </summary>
        /// <param name="p_result">比較結果（相違なしはnull）</param>
        private void analizeCompareResult(List<TCOMPARE_RESULT> p_result)
        {
            this.clearCompareResultFlags();
            if (p_result == null)
            {
                return;
            }

            foreach (TCOMPARE_RESULT result in p_result)
            {
                int group = result.group;
                //基本情報の区画バージョンの相違は、軸番号欄に区画のグループを持つ
                if (group == COMPARE_GROUP_BASE && result.itemID == 3)
                {
                    group = result.axisNo;
                }

                switch (group)
                {
                    case COMPARE_GROUP_AXIS: this.ExistDifferenceCompareResult_AxisInfo = true; break;
                    case COMPARE_GROUP_PARAMETER: this.ExistDifferenceCompareResult_Parameter = true; break;
                    case COMPARE_GROUP_POSITIONING: this.ExistDifferenceCompareResult_Positioning = true; break;
                    case COMPARE_GROUP_SYNCHRONIZATION: this.ExistDifferenceCompareResult_Synchronization = true; break;
                    case COMPARE_GROUP_CAM: this.ExistDifferenceCompareResult_CamPattern = true; break;
                    case COMPARE_GROUP_MC_COMMON: this.ExistDifferenceCompareResult_McCommonSettings = true; break;
                }
            }
        }

        /// <summary>
        /// 2つの値を比べ、異なれば比較結果に加える
        /// </summary>
        /// <param name="p_savData">画面（比較元）の値</param>
        /// <param name="p_tgtData">比較先の値</param>
        /// <param name="p_group">グループ</param>
        /// <param name="p_axisNo">軸番号</param>
        /// <param name="p_itemID">項目ID</param>
        /// <param name="p_dataNo">データ番号</param>
        /// <param name="p_result">異なればtrueにする</param>
        /// <param name="p_resultList">比較結果</param>
        /// <returns>比較できたらtrue</returns>
        private static bool compareValue(object p_savData, object p_tgtData, int p_group, int p_axisNo, int p_itemID, int p_dataNo, ref bool p_result, ref List<TCOMPARE_RESULT> p_resultList)
        {
            if (p_resultList == null)
            {
                return false;
            }

            if (!object.Equals(p_savData, p_tgtData))
            {
                p_result = true;

                TCOMPARE_RESULT param = new TCOMPARE_RESULT();
                param.group = p_group;
                param.axisNo = p_axisNo;
                param.itemID = p_itemID;
                param.dataNo = p_dataNo;
                param.srcValue = p_savData;
                param.tgtValue = p_tgtData;
                p_resultList.Add(param);
            }
            return true;
        }

        /// <summary>
        /// 構造体の項目を1つずつ比べる
        /// </summary>
        private static bool compareFields(object p_savData, object p_tgtData, FieldInfo[] p_fields, string[] p_fileOnlyFields, bool p_isFileCompare,
            int p_group, int p_axisNo, int p_dataNo, ref List<TCOMPARE_RESULT> p_resultList)
        {
            bool result = false;
            for (int i = 0; i < p_fields.Length; i++)
            {
                if (!p_isFileCompare && p_fileOnlyFields != null && p_fileOnlyFields.Contains(p_fields[i].Name))
                {
                    continue;
                }
                if (!compareValue(p_fields[i].GetValue(p_savData), p_fields[i].GetValue(p_tgtData), p_group, p_axisNo, i + 1, p_dataNo, ref result, ref p_resultList))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 比較の共通処理
        /// </summary>
        /// <param name="p_compare">比較し、0:正常 -9:異常 を返す処理</param>
        /// <returns>0:正常 -9:異常（例外も）</returns>
        private static int compareSection(Func<int> p_compare)
        {
            try
            {
                return p_compare();
            }
            catch (Exception)
            {
                return -9;
            }
        }

        /// <summary>
        /// 画面のデータで使っている軸番号（1～64、101～132）
        /// </summary>
        private List<int> getUseAxisNos()
        {
            List<int> list = new List<int>();
            for (int index = 0; index < 96; index++)
            {
                bool isUse = (index < 64)
                    ? CommonFunc.checkBitFlag(m_structMcSystem.numUseAxisArray, (ushort)index)
                    : CommonFunc.checkBitFlag(m_structMcSystem.numUseVirtualAxisArray, (ushort)(index - 64));
                if (isUse)
                {
                    list.Add(indexToAxisNo(index));
                }
            }
            return list;
        }

        #endregion

        #region 比較

        /// <summary>
        /// 軸パラメータ（位置決め設定のうち軸設定）の比較
        /// </summary>
        private int ComparePrameterInfo(TFLPositioning p_tgtData, ref List<TCOMPARE_RESULT> p_result, bool isFileCompare)
        {
            return this.compareEachAxis(
                index => getByAxisIndex(m_structPositioning.structAxisSettingsArray, m_structPositioning.structAxisSettingsVirtualAxisArray, index),
                index => getByAxisIndex(p_tgtData.structAxisSettingsArray, p_tgtData.structAxisSettingsVirtualAxisArray, index),
                COMPARE_AXIS_SETTINGS_FIELDS, COMPARE_FILE_ONLY_AXIS_FIELDS, isFileCompare, COMPARE_GROUP_PARAMETER, ref p_result);
        }

        /// <summary>
        /// 使用軸ごとに、軸ごとの設定（構造体）の項目を比べる
        /// </summary>
        /// <param name="p_getSavData">全軸の添字（0～95）から画面（比較元）の設定を取得する処理</param>
        /// <param name="p_getTgtData">全軸の添字（0～95）から比較先の設定を取得する処理</param>
        /// <param name="p_fields">比較項目</param>
        /// <param name="p_fileOnlyFields">ファイル比較のときだけ比べる項目</param>
        /// <param name="p_isFileCompare">ファイル比較ならtrue</param>
        /// <param name="p_group">グループ</param>
        /// <param name="p_result">比較結果</param>
        /// <returns>0:正常 -9:異常</returns>
        private int compareEachAxis(Func<int, object> p_getSavData, Func<int, object> p_getTgtData, FieldInfo[] p_fields, string[] p_fileOnlyFields, bool p_isFileCompare,
            int p_group, ref List<TCOMPARE_RESULT> p_result)
        {
            List<TCOMPARE_RESULT> resultList = p_result;
            return compareSection(() =>
            {
                foreach (int axisNo in this.getUseAxisNos())
                {
                    int index = axisNoToIndex(axisNo);
                    if (!compareFields(p_getSavData(index), p_getTgtData(index), p_fields, p_fileOnlyFields, p_isFileCompare, p_group, axisNo, 0, ref resultList))
                    {
                        return -9;
                    }
                }

                return 0;
            });
        }

        /// <summary>
        /// 位置決めテーブル、繰返し回数（、ファイル比較ではコメント）の比較
        /// </summary>
        private int ComparePositioningInfo(ProjectFileDataClass p_tgtPF, ref List<TCOMPARE_RESULT> p_result, bool isFileCompare)
        {
            List<TCOMPARE_RESULT> resultList = p_result;
            return compareSection(() =>
            {
                bool result = false;
                foreach (int axisNo in this.getUseAxisNos())
                {
                    int index = axisNoToIndex(axisNo);

                    //繰返し回数
                    if (!compareValue(m_structMemoryMapCommonArea.numPositioningTableRepeatCountArray[index],
                                      p_tgtPF.StructMemoryMapCommonArea.numPositioningTableRepeatCountArray[index],
                                      COMPARE_GROUP_POSITIONING, axisNo, COMPARE_ITEM_REPEAT_COUNT, 0, ref result, ref resultList))
                    {
                        return -9;
                    }

                    //テーブル
                    TFLPositioning_AxisSettings savAxis, tgtAxis;
                    this.getAxisSettings(axisNo, out savAxis);
                    p_tgtPF.getAxisSettings(axisNo, out tgtAxis);
                    int tableCount = m_structMcSystem.numPositioningTableCountArray[index];
                    if (tableCount <= 0)
                    {
                        tableCount = (int)TFLConstants.en_POSITIONING_TABLE_INFORMATION.POSITIONING_TABLE_MAX;
                    }
                    for (int j = 0; j < tableCount; j++)
                    {
                        TFLPositioning_AxisSettings_TableData savTable = getTable(savAxis, j);
                        TFLPositioning_AxisSettings_TableData tgtTable = getTable(tgtAxis, j);
                        if (tableEquals(savTable, tgtTable))
                        {
                            continue;
                        }
                        if (!compareFields(savTable, tgtTable, COMPARE_TABLE_FIELDS, null, isFileCompare, COMPARE_GROUP_POSITIONING, axisNo, j + 1, ref resultList))
                        {
                            return -9;
                        }
                    }
                }

                //コメント（ユニットとの比較では比べない）
                if (isFileCompare)
                {
                    Dictionary<Tuple<int, int>, string> savComments = m_structPositioningCommentList.ToDictionary(x => Tuple.Create((int)x.numAxisNo, (int)x.numTableNo), x => x.strComment);
                    Dictionary<Tuple<int, int>, string> tgtComments = p_tgtPF.StructPositioningCommentList.ToDictionary(x => Tuple.Create((int)x.numAxisNo, (int)x.numTableNo), x => x.strComment);
                    foreach (Tuple<int, int> key in savComments.Keys.Union(tgtComments.Keys).OrderBy(x => x.Item1).ThenBy(x => x.Item2))
                    {
                        string savComment, tgtComment;
                        savComments.TryGetValue(key, out savComment);
                        tgtComments.TryGetValue(key, out tgtComment);
                        if (!compareValue(savComment ?? string.Empty, tgtComment ?? string.Empty, COMPARE_GROUP_POSITIONING, key.Item1, COMPARE_ITEM_POSITIONING_COMMENT, key.Item2, ref result, ref resultList))
                        {
                            return -9;
                        }
                    }
                }

                return 0;
            });
        }

        /// <summary>
        /// テーブルが等しいか（予約を除く）
        /// </summary>
        private static bool tableEquals(TFLPositioning_AxisSettings_TableData p_a, TFLPositioning_AxisSettings_TableData p_b)
        {
            return p_a.numControlCode == p_b.numControlCode
                && p_a.numOperrationPattern == p_b.numOperrationPattern
                && p_a.numPositioningAccelerationTime == p_b.numPositioningAccelerationTime
                && p_a.numPositioningDecelerationTime == p_b.numPositioningDecelerationTime
                && p_a.numPositioningTargetSpeed == p_b.numPositioningTargetSpeed
                && p_a.numPositioningMovementQuantity == p_b.numPositioningMovementQuantity
                && p_a.numAuxiliaryPoint == p_b.numAuxiliaryPoint
                && p_a.numDwellTime == p_b.numDwellTime
                && p_a.numAuxiliaryOutputCode == p_b.numAuxiliaryOutputCode
                && p_a.numRepeatCount == p_b.numRepeatCount;
        }

        /// <summary>
        /// 同期制御設定の比較
        /// </summary>
        private int CompareSynchronizationInfo(TFLSynchronizationControlSettings p_tgtData, ref List<TCOMPARE_RESULT> p_result, bool isFileCompare)
        {
            return this.compareEachAxis(
                index => getByAxisIndex(m_structSynchronizationControlSettings.structSynchronizationSettingDataArray,
                    m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray, index),
                index => getByAxisIndex(p_tgtData.structSynchronizationSettingDataArray, p_tgtData.structSynchronizationSettingDataVirtualAxisArray, index),
                COMPARE_SYNC_FIELDS, COMPARE_FILE_ONLY_SYNC_FIELDS, isFileCompare, COMPARE_GROUP_SYNCHRONIZATION, ref p_result);
        }

        /// <summary>
        /// カムパターンの比較（分解能、使用カム、カムごとのセクションと調整データ）
        /// </summary>
        /// <remarks>
        /// 項目ID 1:分解能 2:使用/未使用 3:セクション数 4:位相ずれ 5:調整データ、
        /// 100×(セクション番号)+1:開始位相 +2:変位量 +3:カムカーブ。データ番号はカム番号。
        /// </remarks>
        private int CompareCamPatternInfo(TFLCamPattern p_tgtData, ref List<TCOMPARE_RESULT> p_result, bool isFileCompare)
        {
            List<TCOMPARE_RESULT> resultList = p_result;
            return compareSection(() =>
            {
                bool result = false;
                int wkGroup = COMPARE_GROUP_CAM;
                int camMax = (int)TFLConstants.en_CAM_PATTERN_INFORMATION.CAM_PATTERN_MAX;

                if (!compareValue(m_structCamPattern.numResolution, p_tgtData.numResolution, wkGroup, 0, 1, 0, ref result, ref resultList))
                {
                    return -9;
                }

                for (int camIndex = 0; camIndex < camMax; camIndex++)
                {
                    int camNo = camIndex + 1;
                    bool savUse = CommonFunc.checkBitFlag(m_structCamPattern.byteUseCamFlag, (ushort)camIndex);
                    bool tgtUse = CommonFunc.checkBitFlag(p_tgtData.byteUseCamFlag, (ushort)camIndex);
                    if (!compareValue(savUse, tgtUse, wkGroup, 0, 2, camNo, ref result, ref resultList))
                    {
                        return -9;
                    }
                    if (!savUse || !tgtUse)
                    {
                        continue;
                    }

                    TFLCamPattern_PatternManagementInformation sav = m_structCamPattern.structCamPatternManagementInformationArray[camIndex];
                    TFLCamPattern_PatternManagementInformation tgt = p_tgtData.structCamPatternManagementInformationArray[camIndex];
                    if (!compareValue(sav.numSectionCnt, tgt.numSectionCnt, wkGroup, 0, 3, camNo, ref result, ref resultList)
                     || !compareValue(sav.numPhaseShift, tgt.numPhaseShift, wkGroup, 0, 4, camNo, ref result, ref resultList))
                    {
                        return -9;
                    }

                    int sectionCount = Math.Min(sav.numSectionCnt, tgt.numSectionCnt);
                    for (int sec = 0; sec < sectionCount; sec++)
                    {
                        int itemBase = 100 * (sec + 1);
                        if (!compareValue(sav.structSectionDataArray[sec].numStartPhase, tgt.structSectionDataArray[sec].numStartPhase, wkGroup, 0, itemBase + 1, camNo, ref result, ref resultList)
                         || !compareValue(sav.structSectionDataArray[sec].numDisplacement, tgt.structSectionDataArray[sec].numDisplacement, wkGroup, 0, itemBase + 2, camNo, ref result, ref resultList)
                         || !compareValue(sav.structSectionDataArray[sec].numCamCurveNo, tgt.structSectionDataArray[sec].numCamCurveNo, wkGroup, 0, itemBase + 3, camNo, ref result, ref resultList))
                        {
                            return -9;
                        }
                    }

                    //調整データ（位相点と調整値の並び）
                    string savAdjust = getCamAdjustText(m_structCamPattern, camIndex);
                    string tgtAdjust = getCamAdjustText(p_tgtData, camIndex);
                    if (!compareValue(savAdjust, tgtAdjust, wkGroup, 0, 5, camNo, ref result, ref resultList))
                    {
                        return -9;
                    }
                }

                return 0;
            });
        }

        /// <summary>
        /// カムの調整データを「位相点:調整値」の並びの文字列にする
        /// </summary>
        private static string getCamAdjustText(TFLCamPattern p_cam, int p_camIndex)
        {
            List<string> items = new List<string>();
            TFLCamPattern_AdjustData adjust = p_cam.structCamAdjustSetingsData;
            TFLCamPattern_AdjustDataSettingsSectionInformation[] sections = adjust.structAdjustDataMagagemtInfomationArray[p_camIndex].structAdjustSectionInfoArray;
            if (sections == null)
            {
                return string.Empty;
            }
            foreach (TFLCamPattern_AdjustDataSettingsSectionInformation section in sections)
            {
                for (uint i = section.numForAdjustDataOffset; i < section.numForAdjustDataOffset + section.numAdustDataCnt && i < adjust.structAdjustDataDetailList.Count; i++)
                {
                    items.Add(adjust.structAdjustDataDetailList[(int)i].numPhasePoint + ":" + adjust.structAdjustDataDetailList[(int)i].numAdjustValue);
                }
            }
            return string.Join(",", items);
        }

        #endregion

        #region EtherCAT設定ファイル

        /// <summary>
        /// EtherCAT設定（構成、PIM、NAD）を一時作業フォルダに書き出して集める
        /// </summary>
        /// <returns>成否</returns>
        private bool collectEtherCatDataFiles()
        {
            m_structEtherCatDataList = new List<TFLEtherCatDataFile>();
            try
            {
                string folder = string.Empty;
                if (CommonFunc.createWorkFolderForTempFiles(ref folder) != 0)
                {
                    return false;
                }

                MainDialogViewModel settingEtherCat = App.Doc.SettingEtherCatDialog;
                List<string> fileNames = new List<string>();

                //EtherCATデバイス構成
                if (settingEtherCat != null && settingEtherCat.IoDevicesVm != null && 0 < settingEtherCat.IoDevicesVm.Children.Count)
                {
                    if (!settingEtherCat.Save(Path.Combine(folder, FILENAME_EC_CONFIGURATION)))
                    {
                        return false;
                    }
                    fileNames.Add(FILENAME_EC_CONFIGURATION);

                    if (settingEtherCat.GetSlaveItems().Any(x => 0 < x.AxisNo))
                    {
                        if (!settingEtherCat.SaveEcPimFile(Path.Combine(folder, FILENAME_EC_PIM)))
                        {
                            return false;
                        }
                        fileNames.Add(FILENAME_EC_PIM);
                    }
                }

                //軸種別と局番号（NAD）
                if (saveEcNadFile(App.Doc, Path.Combine(folder, FILENAME_EC_NAD), false) != 0)
                {
                    return false;
                }
                fileNames.Add(FILENAME_EC_NAD);

                foreach (string fileName in fileNames)
                {
                    TFLEtherCatDataFile dataFile = new TFLEtherCatDataFile();
                    dataFile.strFileName = fileName;
                    dataFile.byteData = File.ReadAllBytes(Path.Combine(folder, fileName));
                    m_structEtherCatDataList.Add(dataFile);
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return false;
            }
        }

        /// <summary>
        /// 読み込んだEtherCAT設定を一時作業フォルダに取り出す（前のファイルは消す）
        /// </summary>
        /// <returns>成否</returns>
        private bool extractEtherCatDataFiles()
        {
            try
            {
                string folder = string.Empty;
                if (CommonFunc.createWorkFolderForTempFiles(ref folder) != 0)
                {
                    return false;
                }

                foreach (string fileName in new string[] { FILENAME_EC_CONFIGURATION, FILENAME_EC_PIM, FILENAME_EC_NAD })
                {
                    string path = Path.Combine(folder, fileName);
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }

                foreach (TFLEtherCatDataFile dataFile in m_structEtherCatDataList)
                {
                    File.WriteAllBytes(Path.Combine(folder, dataFile.strFileName), dataFile.byteData);
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return false;
            }
        }

        /// <summary>
        /// 読み込んだプロジェクトのEtherCAT設定（一時作業フォルダに取り出したもの）を設定画面とDocumentに取り込む
        /// </summary>
        /// <returns>成否</returns>
        public static bool importEcFiles()
        {
            try
            {
                string folder = CommonFunc.getWorkFolderPathForTmpFiles();
                MainDialogViewModel settingEtherCat = App.Doc.SettingEtherCatDialog;

                //デバイス構成
                string configuration = Path.Combine(folder, FILENAME_EC_CONFIGURATION);
                if (File.Exists(configuration))
                {
                    if (!settingEtherCat.Load(configuration))
                    {
                        return false;
                    }
                }
                else
                {
                    settingEtherCat.Reset();
                }

                //パラメータインデックスマッピング
                string pim = Path.Combine(folder, FILENAME_EC_PIM);
                if (File.Exists(pim) && !settingEtherCat.LoadEcPimFile(pim))
                {
                    return false;
                }

                //軸種別と局番号
                string nad = Path.Combine(folder, FILENAME_EC_NAD);
                if (File.Exists(nad) && loadEcNadFile(App.Doc, nad) != 0)
                {
                    return false;
                }

                //MC共通設定を設定画面へ
                settingEtherCat.MasterCycleTimeInCMI = (uint)App.Doc.McCommon.EtherCatCommcycle;
                settingEtherCat.CmiRevisionCheck = CommonFunc.ConvertRevisionCheckCMItoEC(App.Doc.McCommon.Revisioncheck);
                updateEtherCatAxisInformation(App.Doc);

                //スレーブの局番号を軸パラメータへ
                App.Doc.saveEtherCatSetting();
                return true;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return false;
            }
        }

        /// <summary>
        /// 設定画面に使用軸と軸種別を渡す
        /// </summary>
        private static void updateEtherCatAxisInformation(Document p_doc)
        {
            MainDialogViewModel settingEtherCat = p_doc.SettingEtherCatDialog;
            List<int> usedAxisNoList = new List<int>();
            List<MainDialogViewModel.TAxisKindData> kindList = new List<MainDialogViewModel.TAxisKindData>();
            foreach (Axis axis in p_doc.AxisList)
            {
                if (axis.IsVirtual)
                {
                    continue;
                }
                usedAxisNoList.Add(axis.No);
                MainDialogViewModel.TAxisKindData kind = new MainDialogViewModel.TAxisKindData();
                kind.axisNo = (ushort)axis.No;
                kind.isEncorder = (axis.AxisType == CommonConst.SlaveType.Encordor);
                kindList.Add(kind);
            }
            settingEtherCat.UsedAxisList = usedAxisNoList;
            settingEtherCat.AxisIsEncorderList = kindList;
        }

        /// <summary>
        /// NADファイル（スレーブの局番号、軸番号、軸種別、識別方法）を作成する
        /// </summary>
        /// <param name="p_doc">Document</param>
        /// <param name="p_strFilePath">作成するファイルのパス</param>
        /// <param name="p_isDownload">true:ユニットへのダウンロード用（使用軸のみ）</param>
        /// <returns>0:正常 -1:異常</returns>
        public static int saveEcNadFile(Document p_doc, string p_strFilePath, bool p_isDownload)
        {
            try
            {
                List<EcFuncs.TNAD_DATA> nadList = new List<EcFuncs.TNAD_DATA>();
                MainDialogViewModel settingEtherCat = p_doc.SettingEtherCatDialog;

                EcFuncs.NodeAddressDistinctionMethod method =
                    (p_doc.McCommon.NodeAddressDiscrimination == McCommonSetting.EnumNodeAddressDiscrimination.FollowSettingOfSlave)
                    ? EcFuncs.NodeAddressDistinctionMethod.ExID : EcFuncs.NodeAddressDistinctionMethod.ESC_Register;

                if (settingEtherCat != null)
                {
                    foreach (SlaveViewModel slave in settingEtherCat.GetSlaveItems().Where(x => 0 < x.AxisNo).OrderBy(x => x.AxisNo))
                    {
                        Axis axis;
                        p_doc.AxisList.GetMainAxis(slave.AxisNo, out axis);
                        if (p_isDownload && axis == null)
                        {
                            continue;
                        }

                        //多軸製品は先頭の軸が残りの軸を子に持つ
                        SlaveViewModel owner = (slave.Parent as SlaveViewModel) ?? slave;

                        EcFuncs.TNAD_DATA nad = new EcFuncs.TNAD_DATA();
                        nad.stationAddress = slave.PhysAddr;
                        nad.axisNo = (ushort)slave.AxisNo;
                        nad.axisClassification = (axis == null) ? EcFuncs.AxisClassification.Other
                            : (axis.AxisType == CommonConst.SlaveType.Encordor) ? EcFuncs.AxisClassification.EncordorAxis
                            : EcFuncs.AxisClassification.ServoAxis;
                        nad.isMultiNode = owner.IsMultiAxesSlave;
                        nad.multiNodeCount = (byte)(owner.IsMultiAxesSlave ? owner.AxisItems.Count() : 0);
                        nad.nodeAddressDistinctionMethod = method;
                        nadList.Add(nad);
                    }
                }

                if (string.IsNullOrEmpty(EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH))
                {
                    EcFuncs.TEMP_DIRECTORY_DOWNLOAD_PATH = App.UsersTmpDataFolderForDownload;
                }
                return EcFuncs.makeToolCommNadDataDownloadFile(Path.GetFullPath(p_strFilePath), nadList) ? 0 : -1;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return -1;
            }
        }

        /// <summary>
        /// NADファイルを読み込む（EcFuncs.makeToolCommNadDataDownloadFile の並び：件数、以降1件4ワード）
        /// </summary>
        /// <param name="p_strFilePath">ファイルのパス</param>
        /// <param name="p_nadList">読んだNAD情報</param>
        /// <returns>読めたらtrue</returns>
        public static bool readEcNadFile(string p_strFilePath, out List<EcFuncs.TNAD_DATA> p_nadList)
        {
            p_nadList = new List<EcFuncs.TNAD_DATA>();
            try
            {
                byte[] bytes = File.ReadAllBytes(p_strFilePath);
                if (bytes.Length < 2)
                {
                    return false;
                }
                ushort[] words = convByteArrayToUshortWordArray(bytes, false);
                int count = words[0];
                if (words.Length < 1 + count * 4)
                {
                    return false;
                }
                for (int i = 0; i < count; i++)
                {
                    int pos = 1 + i * 4;
                    EcFuncs.TNAD_DATA nad = new EcFuncs.TNAD_DATA();
                    nad.stationAddress = words[pos];
                    nad.axisNo = words[pos + 1];
                    nad.axisAttributes = words[pos + 2];
                    nad.axisClassification = (EcFuncs.AxisClassification)(words[pos + 2] & 0xFF);
                    nad.isMultiNode = (words[pos + 2] & 0x100) != 0;
                    nad.multiNodeCount = (byte)((words[pos + 2] >> 9) & 0x7F);
                    nad.nodeAddressDistinctionMethod = (EcFuncs.NodeAddressDistinctionMethod)words[pos + 3];
                    p_nadList.Add(nad);
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return false;
            }
        }

        /// <summary>
        /// NADファイルを読み込み、軸種別、局番号、スレーブの軸番号、識別方法をDocumentに反映する
        /// </summary>
        /// <param name="p_doc">Document</param>
        /// <param name="p_strFilePath">ファイルのパス</param>
        /// <returns>0:正常 -1:異常</returns>
        public static int loadEcNadFile(Document p_doc, string p_strFilePath)
        {
            try
            {
                List<EcFuncs.TNAD_DATA> nadList;
                if (!readEcNadFile(p_strFilePath, out nadList))
                {
                    return -1;
                }

                MainDialogViewModel settingEtherCat = p_doc.SettingEtherCatDialog;
                List<SlaveViewModel> slaves = (settingEtherCat != null) ? settingEtherCat.GetSlaveItems() : new List<SlaveViewModel>();

                foreach (EcFuncs.TNAD_DATA nad in nadList)
                {
                    Axis axis;
                    p_doc.AxisList.GetMainAxis(nad.axisNo, out axis);
                    if (axis != null)
                    {
                        bool isEncoder = (nad.axisClassification == EcFuncs.AxisClassification.EncordorAxis);
                        axis.AxisType = isEncoder ? CommonConst.SlaveType.Encordor : CommonConst.SlaveType.Servo;
                        axis.Parameter.StationAddress = nad.stationAddress;

                        if (p_doc.AxisType_RealAxes != null)
                        {
                            AxisTypeSetting typeSetting = p_doc.AxisType_RealAxes.Find(x => x.AxisNo == nad.axisNo);
                            if (typeSetting != null)
                            {
                                typeSetting.IsEncordor = isEncoder;
                            }
                        }
                    }

                    foreach (SlaveViewModel slave in slaves.Where(x => x.PhysAddr == nad.stationAddress))
                    {
                        slave.AxisNo = nad.axisNo;
                    }
                }

                if (0 < nadList.Count)
                {
                    p_doc.McCommon.NodeAddressDiscrimination = (nadList[0].nodeAddressDistinctionMethod == EcFuncs.NodeAddressDistinctionMethod.ExID)
                        ? McCommonSetting.EnumNodeAddressDiscrimination.FollowSettingOfSlave
                        : McCommonSetting.EnumNodeAddressDiscrimination.FollowStationAddressSetting;
                }

                if (settingEtherCat != null)
                {
                    updateEtherCatAxisInformation(p_doc);
                }
                return 0;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return -1;
            }
        }

        /// <summary>
        /// EtherCAT設定画面から呼ばれる：NADファイルを保存する
        /// </summary>
        /// <param name="fileName">ファイルのパス</param>
        /// <returns>0:正常 -1:異常</returns>
        public static int SaveEcNadFileForEc(string fileName)
        {
            return saveEcNadFile(App.Doc, fileName, false);
        }

        /// <summary>
        /// EtherCAT設定画面から呼ばれる：NADファイルを読み込む
        /// </summary>
        /// <param name="fileName">ファイルのパス</param>
        /// <returns>0:正常 -1:異常</returns>
        public static int LoadEcNadFileForEc(string fileName)
        {
            return loadEcNadFile(App.Doc, fileName);
        }

        /// <summary>
        /// 2つのNADファイルの軸種別と局番号を比較する
        /// </summary>
        /// <param name="p_srcNadFilePath">画面のDocから作成したNADファイル</param>
        /// <param name="p_tgtNadFilePath">比較先のNADファイル（無ければEtherCAT設定なし）</param>
        /// <param name="p_result">比較結果</param>
        /// <returns>0:正常 -9:異常</returns>
        private int CompareAxisTypeFromEcNadFile(string p_srcNadFilePath, string p_tgtNadFilePath, ref List<TCOMPARE_RESULT> p_result)
        {
            List<TCOMPARE_RESULT> resultList = p_result;
            return compareSection(() =>
            {
                List<EcFuncs.TNAD_DATA> srcList = new List<EcFuncs.TNAD_DATA>();
                List<EcFuncs.TNAD_DATA> tgtList = new List<EcFuncs.TNAD_DATA>();
                if (File.Exists(p_srcNadFilePath) && !readEcNadFile(p_srcNadFilePath, out srcList))
                {
                    return -9;
                }
                if (File.Exists(p_tgtNadFilePath) && !readEcNadFile(p_tgtNadFilePath, out tgtList))
                {
                    return -9;
                }

                bool result = false;
                foreach (int axisNo in srcList.Select(x => (int)x.axisNo).Union(tgtList.Select(x => (int)x.axisNo)).OrderBy(x => x))
                {
                    EcFuncs.TNAD_DATA src = srcList.FirstOrDefault(x => x.axisNo == axisNo);
                    EcFuncs.TNAD_DATA tgt = tgtList.FirstOrDefault(x => x.axisNo == axisNo);
                    bool srcExists = srcList.Any(x => x.axisNo == axisNo);
                    bool tgtExists = tgtList.Any(x => x.axisNo == axisNo);

                    object srcType = srcExists ? (object)src.axisClassification : null;
                    object tgtType = tgtExists ? (object)tgt.axisClassification : null;
                    if (!compareValue(srcType, tgtType, COMPARE_GROUP_AXIS, axisNo, COMPARE_ITEM_AXIS_TYPE, 0, ref result, ref resultList))
                    {
                        return -9;
                    }

                    object srcStation = srcExists ? (object)src.stationAddress : null;
                    object tgtStation = tgtExists ? (object)tgt.stationAddress : null;
                    if (!compareValue(srcStation, tgtStation, COMPARE_GROUP_AXIS, axisNo, COMPARE_ITEM_STATION_ADDRESS, 0, ref result, ref resultList))
                    {
                        return -9;
                    }
                }

                return 0;
            });
        }

        #endregion
    }
}
