namespace CMIntegrator.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using EcCore.Enum;

    /// <summary>
    /// 保存ファイルを扱うクラス（ユニットのデータイメージ：ダウンロード用データの作成とアップロードしたデータの反映）
    /// </summary>
    /// <remarks>
    /// ワード配列は各ワードが下位バイト先（convByteArrayToUshortWordArray(..., true)）、
    /// 2ワードの値は下位ワードが先。1軸あたりの大きさ：軸パラメータ領域256バイト、同期制御設定224バイト、
    /// 同期制御監視設定12バイト、位置決めテーブル32バイト×1000。
    /// </remarks>
    public partial class ProjectFileDataClass : IDisposable
    {
        #region 定数

        /// <summary>
        /// 軸パラメータ領域の1軸あたりのバイト数
        /// </summary>
        private const int UNIT_AXIS_PARAMETER_SIZE = 256;

        /// <summary>
        /// 同期制御設定領域の1軸あたりのバイト数
        /// </summary>
        private const int UNIT_SYNCHRONIZATION_SETTING_SIZE = 224;

        /// <summary>
        /// 同期制御監視設定領域の1軸あたりのバイト数
        /// </summary>
        private const int UNIT_SYNCHRONIZATION_MONITOR_SIZE = 12;

        /// <summary>
        /// システム設定領域（FROM格納データ）の機種コードのワード位置（MewtocolManager.READ_ITEM.KISYU_CD）
        /// </summary>
        private const int UNIT_SYSTEM_INFO_KISYU_CD = 0;

        /// <summary>
        /// システム設定領域（FROM格納データ）のファームウェアバージョンのワード位置（MewtocolManager.READ_ITEM.FIRMWARE_VER）
        /// </summary>
        private const int UNIT_SYSTEM_INFO_FIRMWARE_VER = 1;

        #endregion

        #region ダウンロード用データの作成の共通処理

        /// <summary>
        /// 指定バイト数の0を書き込む（予約領域）
        /// </summary>
        private static void writeReserve(Stream p_stream, int p_numByteCount)
        {
            p_stream.Write(new byte[p_numByteCount], 0, p_numByteCount);
        }

        /// <summary>
        /// バイト配列をワード配列（下位バイト先）にする。奇数長は0を足す
        /// </summary>
        private static ushort[] toUnitWordArray(byte[] p_byteArray)
        {
            byte[] bytes = p_byteArray;
            if ((bytes.Length % 2) != 0)
            {
                bytes = new byte[p_byteArray.Length + 1];
                Array.Copy(p_byteArray, bytes, p_byteArray.Length);
            }
            if (bytes.Length == 0)
            {
                return new ushort[0];
            }
            return convByteArrayToUshortWordArray(bytes, true);
        }

        /// <summary>
        /// ユニットの同期対象軸番号（1～64:実軸 65～96:仮想軸）にする
        /// </summary>
        private static UInt16 toUnitMasterAxisNo(UInt16 p_fileMasterAxisNo)
        {
            if (CONVERSIONRATIO_SPEEDLIMITVALUE < p_fileMasterAxisNo)
            {
                return (UInt16)(p_fileMasterAxisNo - CONVERSIONRATIO_SPEEDLIMITVALUE + 64);
            }
            return p_fileMasterAxisNo;
        }

        #endregion

        #region ユニットダウンロード用の関数

        /// <summary>
        /// 軸パラメータ領域（各軸設定）のダウンロード用データを作成する（applyUnitUploadData_MemoryMapCommon_AxisParameterArea の並び）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int makeUnitDownloadData_MemoryMapCommon_AxisParameterArea(out ushort[] p_numDataArray)
        {
            int ret = -9;
            p_numDataArray = null;

            try
            {
                bool isVersion1 = (App.FIRM_VERSION_CMI == (UInt16)ProductFirmVersion.ProductFirmVersion_Version1_0);

                using (MemoryStream memStream = new MemoryStream())
                {
                    for (int i = 0; i < 96; i++)
                    {
                        TFLPositioning_AxisSettings axis = (i < 64)
                            ? m_structPositioning.structAxisSettingsArray[i]
                            : m_structPositioning.structAxisSettingsVirtualAxisArray[i - 64];
                        long start = memStream.Position;

                        writeValue(memStream, axis.numUnitSettings);
                        writeReserve(memStream, 2);
                        writeValue(memStream, axis.numNumberOfPulsesPerOneRound);
                        writeValue(memStream, axis.numQuantityOfMovementPerOneRound);
                        writeReserve(memStream, 8);
                        writeValue(memStream, axis.numMoveDistanceCheckOperation);
                        writeValue(memStream, axis.numSoftlimitEnabled);
                        writeValue(memStream, axis.numSoftlimitUpperLimit);
                        writeValue(memStream, axis.numSoftlimitLowerLimit);
                        writeReserve(memStream, 4);
                        writeValue(memStream, axis.numAuxiliaryOutputMode);
                        writeValue(memStream, axis.numAuxiliaryOutputDelayRatio);
                        writeValue(memStream, axis.numAmpOperationSettings);
                        writeReserve(memStream, 4);
                        writeValue(memStream, axis.numCompletionWidthCheckTime);
                        if (isVersion1)
                        {
                            //移動量確認パルス数は下位1ワードのみ
                            writeValue(memStream, (UInt16)Math.Min(axis.numMoveDistanceCheckPulse, UInt16.MaxValue));
                            writeReserve(memStream, 2);
                            //完了幅は2ワード目の1ワードのみ
                            writeReserve(memStream, 2);
                            writeValue(memStream, (UInt16)Math.Min(axis.numCompletionWidth, UInt16.MaxValue));
                            //モニタ値エラー判定のワーニング（bit4）は非対応
                            writeValue(memStream, (UInt16)(axis.numMonitorValueErrorSettings & ~0x10));
                            writeValue(memStream, axis.numTorqueJudgmentValue);
                            //実速度判定値は下位1ワードのみ
                            writeValue(memStream, (UInt16)Math.Min(axis.numActualSpeedJudgmentValue, UInt16.MaxValue));
                            writeReserve(memStream, 2);
                        }
                        else
                        {
                            writeValue(memStream, axis.numMoveDistanceCheckPulse);
                            writeValue(memStream, axis.numCompletionWidth);
                            writeValue(memStream, axis.numMonitorValueErrorSettings);
                            writeValue(memStream, axis.numTorqueJudgmentValue);
                            writeValue(memStream, axis.numActualSpeedJudgmentValue);
                        }
                        writeValue(memStream, axis.numOriginReturnSettingsCode);
                        writeValue(memStream, axis.numOriginReturnDirection);
                        writeValue(memStream, axis.numOriginReturnAccelarationTime);
                        writeValue(memStream, axis.numOriginReturnDecelerationTime);
                        writeValue(memStream, axis.numOriginReturnTargetSpeed);
                        writeValue(memStream, axis.numOriginReturnCreepSpeed);
                        writeReserve(memStream, 2);
                        writeValue(memStream, axis.numJogOperationSettingsCode);
                        writeValue(memStream, axis.numJogOperationAccelarationTime);
                        writeValue(memStream, axis.numJogOperationDecelerationTime);
                        writeValue(memStream, axis.numJogOperationTargetSpeed);
                        writeValue(memStream, axis.numQuantityOfMovementInching);
                        writeReserve(memStream, 2);
                        writeValue(memStream, axis.numDecelerationStopSlodownTime);
                        writeReserve(memStream, 2);
                        writeValue(memStream, axis.numEmergencyStopDecelerationTime);
                        writeReserve(memStream, 2);
                        writeValue(memStream, axis.numLimitStopDecelerationTime);
                        writeReserve(memStream, 2);
                        writeValue(memStream, axis.numErrorStopDecelerationTime);
                        writeReserve(memStream, 10);
                        writeValue(memStream, axis.numOriginReturnContactStopperTorqueJudgmentValue);
                        writeValue(memStream, axis.numOriginReturnContactStopperJudgmentTime);
                        writeReserve(memStream, 4);
                        writeValue(memStream, axis.numJpointControlCode);
                        writeValue(memStream, axis.numJpointAccelarationTime);
                        writeValue(memStream, axis.numJpointDecelerationTime);
                        writeValue(memStream, axis.numJpointTargetSpeed);
                        writeReserve(memStream, 4);
                        writeValue(memStream, axis.numTpointTorqueRamp);
                        writeValue(memStream, axis.numTpointMovementDirection);
                        writeValue(memStream, axis.numTpointTargetTorqueValue);
                        writeReserve(memStream, 4);
                        writeValue(memStream, axis.numOriginCoordinateValue);
                        writeReserve(memStream, 96);

                        if (memStream.Position - start != UNIT_AXIS_PARAMETER_SIZE)
                        {
                            return ret;
                        }
                    }

                    p_numDataArray = toUnitWordArray(memStream.ToArray());
                }
                ret = 0;
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }
            return ret;
        }

        /// <summary>
        /// 同期制御設定領域のダウンロード用データを作成する（applyUnitUploadData_SynchronizationSettings の並び）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int makeUnitDownloadData_SynchronizationSettings(out ushort[] p_numDataArray)
        {
            int ret = -9;
            p_numDataArray = null;

            try
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    for (int i = 0; i < 96; i++)
                    {
                        TFLSynchronizationControlSettings_SettingsData data = (i < 64)
                            ? m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[i]
                            : m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[i - 64];
                        long start = memStream.Position;

                        writeValue(memStream, toUnitMasterAxisNo(data.numCommonSynchronizationMasterAxis));
                        writeValue(memStream, data.numCommonSynchronizationOutputFunctionSelection);
                        writeValue(memStream, data.numDecelerationStopMethod);
                        writeValue(memStream, data.numDecelerationStopTime);
                        writeReserve(memStream, 24);
                        writeValue(memStream, data.numElectronicGearMoleculesOfGearRatio);
                        writeValue(memStream, data.numElectronicGearDenominatorOfGearRatio);
                        writeValue(memStream, data.numElectronicGearChangeTimeOfGearRatio);
                        writeReserve(memStream, 22);
                        writeValue(memStream, data.numClutchOnTriggerType);
                        writeValue(memStream, data.numClutchOnEdgeSelection);
                        writeReserve(memStream, 12);
                        writeValue(memStream, data.numClutchOffTriggerType);
                        writeValue(memStream, data.numClutchOffEdgeSelection);
                        writeValue(memStream, data.numClutchOffPhaseRatio);
                        writeReserve(memStream, 10);
                        writeValue(memStream, data.numClutchOnMethod);
                        writeReserve(memStream, 2);
                        writeValue(memStream, data.numClutchOnSlipMethod);
                        writeValue(memStream, data.numClutchOnSlipTime);
                        writeReserve(memStream, 4);
                        writeValue(memStream, data.numClutchOnSlipCurveSelection);
                        writeReserve(memStream, 18);
                        writeValue(memStream, data.numClutchOffMethod);
                        writeReserve(memStream, 2);
                        writeValue(memStream, data.numClutchOffSlipMethod);
                        writeValue(memStream, data.numClutchOffSlipTime);
                        writeReserve(memStream, 4);
                        writeValue(memStream, data.numClutchOffSlipCurveSelection);
                        writeReserve(memStream, 18);
                        writeValue(memStream, data.numElectronicCamControlSynchronizationMasterAxisPeriod);
                        writeReserve(memStream, 2);
                        writeValue(memStream, data.numElectronicCamUseCamPatternNo);
                        writeValue(memStream, data.numElectronicCamStroke);
                        writeValue(memStream, data.numElectronicCamAdvanceAngleCorrectionReferenceAmount);
                        writeValue(memStream, data.numElectronicCamAdvanceAngleCorrectionReferenceSpeed);
                        writeValue(memStream, data.numElectronicCamAdvanceAngleCorrectionChangeTime);
                        writeReserve(memStream, 42);

                        if (memStream.Position - start != UNIT_SYNCHRONIZATION_SETTING_SIZE)
                        {
                            return ret;
                        }
                    }

                    p_numDataArray = toUnitWordArray(memStream.ToArray());
                }
                ret = 0;
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }
            return ret;
        }

        /// <summary>
        /// 同期制御監視設定領域のダウンロード用データを作成する（applyUnitUploadData_SynchronizationSettings_SynchronizationMonitorArea の並び）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int makeUnitDownloadData_SynchronizationSettings_SynchronizationMonitorArea(out ushort[] p_numDataArray)
        {
            int ret = -9;
            p_numDataArray = null;

            try
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    for (int i = 0; i < 96; i++)
                    {
                        TFLSynchronizationControlSettings_SettingsData data = (i < 64)
                            ? m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[i]
                            : m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[i - 64];

                        writeReserve(memStream, 4);
                        writeValue(memStream, data.numDifferenceValue);
                        writeValue(memStream, data.numGroupOperatingMethod);
                        writeReserve(memStream, 2);
                    }

                    p_numDataArray = toUnitWordArray(memStream.ToArray());
                }
                ret = 0;
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }
            return ret;
        }

        /// <summary>
        /// 位置決めテーブル（全96軸×1000テーブル）のダウンロード用データを作成する
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int makeUnitDownloadData_MemoryMapCommon_PositioningTable(out ushort[] p_numDataArray)
        {
            int ret = -9;
            p_numDataArray = null;

            try
            {
                int tableMax = (int)TFLConstants.en_POSITIONING_TABLE_INFORMATION.POSITIONING_TABLE_MAX;
                using (MemoryStream memStream = new MemoryStream())
                {
                    for (int i = 0; i < 96; i++)
                    {
                        TFLPositioning_AxisSettings axis = (i < 64)
                            ? m_structPositioning.structAxisSettingsArray[i]
                            : m_structPositioning.structAxisSettingsVirtualAxisArray[i - 64];
                        for (int j = 0; j < tableMax; j++)
                        {
                            TFLPositioning_AxisSettings_TableData table = new TFLPositioning_AxisSettings_TableData();
                            if (axis.structPositioningTableDataList != null && j < axis.structPositioningTableDataList.Count)
                            {
                                table = axis.structPositioningTableDataList[j];
                            }
                            writeTableData(memStream, table);
                        }
                    }

                    p_numDataArray = toUnitWordArray(memStream.ToArray());
                }
                ret = 0;
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }
            return ret;
        }

        /// <summary>
        /// カムパターンのダウンロード用データを作成する（保存ファイルの区画と同じ並び）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int makeUnitDownloadData_CamPattern(out ushort[] p_numDataArray)
        {
            int ret = -9;
            p_numDataArray = null;

            try
            {
                byte[] camData;
                if (!this.createByteArray_CamPattern(out camData))
                {
                    return ret;
                }
                p_numDataArray = toUnitWordArray(camData);
                ret = 0;
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }
            return ret;
        }

        /// <summary>
        /// コメントデータのダウンロード用データを作成する
        /// （軸コメントのバイト数(4) + 位置決めコメントのバイト数(4) + 軸コメント + 位置決めコメント。並びは保存ファイルの区画と同じ）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int makeUnitDownloadData_CommentData(out ushort[] p_numDataArray)
        {
            int ret = -9;
            p_numDataArray = null;

            try
            {
                byte[] axisComment, positioningComment;
                if (!this.createByteArray_AxisComment(out axisComment) || !this.createByteArray_PositioningComment(out positioningComment))
                {
                    return ret;
                }

                using (MemoryStream memStream = new MemoryStream())
                {
                    writeValue(memStream, (UInt32)axisComment.Length);
                    writeValue(memStream, (UInt32)positioningComment.Length);
                    memStream.Write(axisComment, 0, axisComment.Length);
                    memStream.Write(positioningComment, 0, positioningComment.Length);
                    p_numDataArray = toUnitWordArray(memStream.ToArray());
                }
                ret = 0;
            }
            catch (Exception ex)
            {
                ret = -9;
                CommonFunc.ProcException(ex, false);
            }
            return ret;
        }

        #endregion

        #region ユニットアップロードの反映

        /// <summary>
        /// システム設定領域（FROM格納データ：0ワード目 機種コード、1ワード目 ファームウェアバージョン）を反映する
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int applyUnitUploadData_MemoryMapCommon_SystemInfoArea(UInt16[] p_numDataArray)
        {
            if (p_numDataArray == null || p_numDataArray.Length < 2)
            {
                return -9;
            }
            m_structMCHeader.numMcuModelInfo = p_numDataArray[UNIT_SYSTEM_INFO_KISYU_CD];
            m_structMCHeader.numFirmwareVersion = p_numDataArray[UNIT_SYSTEM_INFO_FIRMWARE_VER];
            return 0;
        }

        /// <summary>
        /// 位置決めテーブル繰返し回数領域（96ワード）を反映する
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int applyUnitUploadData_MemoryMapCommon_PositioningTableRepeatCountArea(UInt16[] p_numDataArray)
        {
            if (p_numDataArray == null || p_numDataArray.Length < 96)
            {
                return -9;
            }
            for (int i = 0; i < 96; i++)
            {
                m_structMemoryMapCommonArea.numPositioningTableRepeatCountArray[i] = p_numDataArray[i];
            }
            return 0;
        }

        /// <summary>
        /// 軸グループ設定領域（補間グループ32 + 独立軸、各6ワード）を反映する
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -4:同じ軸が複数のグループにある -9:異常</returns>
        public int applyUnitUploadData_MemoryMapCommon_AxisGroupArea(UInt16[] p_numDataArray)
        {
            int groupMax = (int)TFLConstants.en_AXIS_INFORMATION.INTERPOLATION_GROUP_MAX;
            if (p_numDataArray == null || p_numDataArray.Length < (groupMax + 1) * 6)
            {
                return -9;
            }

            UInt16[] usedBits = new UInt16[6];
            for (int group = 0; group <= groupMax; group++)
            {
                TFLMemoryMapCommonArea_AxisGroupSettings settings = new TFLMemoryMapCommonArea_AxisGroupSettings();
                settings.numAxis16to01 = p_numDataArray[group * 6 + 0];
                settings.numAxis32to17 = p_numDataArray[group * 6 + 1];
                settings.numAxis48to33 = p_numDataArray[group * 6 + 2];
                settings.numAxis64to49 = p_numDataArray[group * 6 + 3];
                settings.numVirtualAxis16to01 = p_numDataArray[group * 6 + 4];
                settings.numVirtualAxis32to17 = p_numDataArray[group * 6 + 5];

                //同じ軸が2つのグループにあってはならない
                for (int w = 0; w < 6; w++)
                {
                    if ((usedBits[w] & p_numDataArray[group * 6 + w]) != 0)
                    {
                        return -4;
                    }
                    usedBits[w] |= p_numDataArray[group * 6 + w];
                }

                //補間グループは4軸まで
                if (group < groupMax && (int)TFLConstants.en_AXIS_INFORMATION.INTERPOLATION_GROUP_AXIS_MAX < getAxisGroupAxisNos(settings).Count)
                {
                    return -4;
                }

                if (group < groupMax)
                {
                    m_structMemoryMapCommonArea.structInterpolationGroupSettingsArray[group] = settings;
                }
                else
                {
                    m_structMemoryMapCommonArea.structIndependentAxisSettings = settings;
                }
            }
            return 0;
        }

        /// <summary>
        /// 速度制限領域（有効フラグ4ワード + 予約12ワード + 制限値64×2ワード）を反映する
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int applyUnitUploadData_MemoryMapCommon_SpeedLimitArea(UInt16[] p_numDataArray)
        {
            int numResult = -9;
            try
            {
                if (p_numDataArray == null || p_numDataArray.Length < 4 + 12 + 64 * 2)
                {
                    return numResult;
                }
                byte[] numByteArray = convWordArrayToByteArray(p_numDataArray, true);
                ulong numDataOffset = 0;
                readValue(numByteArray, ref numDataOffset, ref m_structMemoryMapCommonArea.numSpeedLimitEnabledFlagAxis16to01);
                readValue(numByteArray, ref numDataOffset, ref m_structMemoryMapCommonArea.numSpeedLimitEnabledFlagAxis32to17);
                readValue(numByteArray, ref numDataOffset, ref m_structMemoryMapCommonArea.numSpeedLimitEnabledFlagAxis48to33);
                readValue(numByteArray, ref numDataOffset, ref m_structMemoryMapCommonArea.numSpeedLimitEnabledFlagAxis64to49);
                numDataOffset += 24;        // 予約
                for (int i = 0; i < 64; i++)
                {
                    readValue(numByteArray, ref numDataOffset, ref m_structMemoryMapCommonArea.numSpeedLimitValueArray[i]);
                }
                numResult = 0;
            }
            catch (Exception ex)
            {
                numResult = -9;
                CommonFunc.ProcException(ex, false);
            }
            return numResult;
        }

        /// <summary>
        /// トルク制限領域（有効フラグ4ワード + 制限値64ワード）を反映する
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int applyUnitUploadData_MemoryMapCommon_TorqueLimitArea(UInt16[] p_numDataArray)
        {
            if (p_numDataArray == null || p_numDataArray.Length < 4 + 64)
            {
                return -9;
            }
            m_structMemoryMapCommonArea.numTorqueLimitEnabledFlagAxis16to01 = p_numDataArray[0];
            m_structMemoryMapCommonArea.numTorqueLimitEnabledFlagAxis32to17 = p_numDataArray[1];
            m_structMemoryMapCommonArea.numTorqueLimitEnabledFlagAxis48to33 = p_numDataArray[2];
            m_structMemoryMapCommonArea.numTorqueLimitEnabledFlagAxis64to49 = p_numDataArray[3];
            for (int i = 0; i < 64; i++)
            {
                m_structMemoryMapCommonArea.numTorqueLimitValueArray[i] = p_numDataArray[4 + i];
            }
            return 0;
        }

        /// <summary>
        /// システム動作設定領域（32ワード、makeUnitDownloadData_MemoryMapCommon_SystemSettingsArea の並び）を反映する
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int applyUnitUploadData_MemoryMapCommon_SystemSettingsArea(UInt16[] p_numDataArray)
        {
            if (p_numDataArray == null || p_numDataArray.Length < 14)
            {
                return -9;
            }
            TFLMemoryMapCommonArea target = m_structMemoryMapCommonArea;
            target.numSystemOperationSettingsAmpControlMode = p_numDataArray[1];
            target.numSystemOperationSettingsEtherCatCommunicationCycle = p_numDataArray[4];
            target.numSystemOperationSettingsEtherCatOperationOfCommunicationCycleOver = p_numDataArray[5];
            target.numSystemOperationSettingsAllParticipationWaitingTime = p_numDataArray[6];
            target.numSystemOperationSettingsPdoErrorDecisionCountThreshold = p_numDataArray[7];
            target.numSystemOperationSettingsMcSystemOperationSettings = p_numDataArray[8];
            target.numSystemOperationSettingsOperationOfDecelerationStopOp = p_numDataArray[13];
            return 0;
        }

        /// <summary>
        /// 位置決めテーブル（全96軸×1000テーブル）を反映する
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int applyUnitUploadData_MemoryMapCommon_PositioningTable(UInt16[] p_numDataArray)
        {
            int numResult = -9;
            try
            {
                int tableMax = (int)TFLConstants.en_POSITIONING_TABLE_INFORMATION.POSITIONING_TABLE_MAX;
                if (p_numDataArray == null || p_numDataArray.Length < 96 * tableMax * 16)
                {
                    return numResult;
                }
                byte[] numByteArray = convWordArrayToByteArray(p_numDataArray, true);
                ulong numDataOffset = 0;
                for (int i = 0; i < 96; i++)
                {
                    List<TFLPositioning_AxisSettings_TableData> list = new List<TFLPositioning_AxisSettings_TableData>(tableMax);
                    for (int j = 0; j < tableMax; j++)
                    {
                        list.Add(readTableData(numByteArray, ref numDataOffset));
                    }
                    if (i < 64)
                    {
                        m_structPositioning.structAxisSettingsArray[i].structPositioningTableDataList = list;
                    }
                    else
                    {
                        m_structPositioning.structAxisSettingsVirtualAxisArray[i - 64].structPositioningTableDataList = list;
                    }
                }
                numResult = 0;
            }
            catch (Exception ex)
            {
                numResult = -9;
                CommonFunc.ProcException(ex, false);
            }
            return numResult;
        }

        /// <summary>
        /// 1テーブル分の位置決めテーブルを読み込む（writeTableData の並び）
        /// </summary>
        private static TFLPositioning_AxisSettings_TableData readTableData(byte[] p_buf, ref ulong p_numPos)
        {
            TFLPositioning_AxisSettings_TableData table = new TFLPositioning_AxisSettings_TableData();
            readValue(p_buf, ref p_numPos, ref table.numControlCode);
            readValue(p_buf, ref p_numPos, ref table.numOperrationPattern);
            readValue(p_buf, ref p_numPos, ref table.numReserve01);
            readValue(p_buf, ref p_numPos, ref table.numPositioningAccelerationTime);
            readValue(p_buf, ref p_numPos, ref table.numPositioningDecelerationTime);
            readValue(p_buf, ref p_numPos, ref table.numPositioningTargetSpeed);
            readValue(p_buf, ref p_numPos, ref table.numPositioningMovementQuantity);
            readValue(p_buf, ref p_numPos, ref table.numAuxiliaryPoint);
            readValue(p_buf, ref p_numPos, ref table.numDwellTime);
            readValue(p_buf, ref p_numPos, ref table.numAuxiliaryOutputCode);
            readValue(p_buf, ref p_numPos, ref table.numRepeatCount);
            readValue(p_buf, ref p_numPos, ref table.numReserve02);
            return table;
        }

        /// <summary>
        /// カムパターンを反映する（保存ファイルの区画と同じ並び）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int applyUnitUploadData_CamPattern(UInt16[] p_numDataArray)
        {
            int numResult = -9;
            try
            {
                if (p_numDataArray == null || p_numDataArray.Length == 0)
                {
                    return numResult;
                }
                byte[] numByteArray = convWordArrayToByteArray(p_numDataArray, true);
                ulong numDataOffset = 0;
                numResult = this.parseCamPattern(numByteArray, ref numDataOffset) ? 0 : -9;
            }
            catch (Exception ex)
            {
                numResult = -9;
                CommonFunc.ProcException(ex, false);
            }
            return numResult;
        }

        /// <summary>
        /// コメントデータを反映する（makeUnitDownloadData_CommentData の並び）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int applyUnitUploadData_CommentData(UInt16[] p_numDataArray)
        {
            int numResult = -9;
            try
            {
                m_structAxisCommentList = new List<TFLAxisComment>();
                m_structPositioningCommentList = new List<TFLPositioningComment>();

                //コメントが一度も書かれていないユニットは空
                if (p_numDataArray == null || p_numDataArray.Length == 0 || p_numDataArray.All(x => x == 0))
                {
                    return 0;
                }

                byte[] numByteArray = convWordArrayToByteArray(p_numDataArray, true);
                ulong numDataOffset = 0;
                UInt32 axisCommentLength = 0, positioningCommentLength = 0;
                readValue(numByteArray, ref numDataOffset, ref axisCommentLength);
                readValue(numByteArray, ref numDataOffset, ref positioningCommentLength);
                if ((ulong)numByteArray.LongLength < numDataOffset + axisCommentLength + positioningCommentLength)
                {
                    return numResult;
                }

                ulong axisCommentEnd = numDataOffset + axisCommentLength;
                if (0 < axisCommentLength)
                {
                    parseAxisComment(numByteArray, ref numDataOffset, m_structAxisCommentList);
                }
                numDataOffset = axisCommentEnd;
                if (0 < positioningCommentLength)
                {
                    parsePositioningComment(numByteArray, ref numDataOffset, m_structPositioningCommentList);
                }
                numResult = 0;
            }
            catch (Exception ex)
            {
                numResult = -9;
                CommonFunc.ProcException(ex, false);
            }
            return numResult;
        }

        #endregion
    }
}
