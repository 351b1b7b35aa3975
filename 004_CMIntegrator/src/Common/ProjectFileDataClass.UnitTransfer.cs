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
            if (CommonConst.VIRTUALAXIS_NO_START < p_fileMasterAxisNo)
            {
                return (UInt16)(p_fileMasterAxisNo - CommonConst.VIRTUALAXIS_NO_START + 64);
            }
            return p_fileMasterAxisNo;
        }

        /// <summary>
        /// ダウンロード用データを作成する共通処理：書き込んだ並びをワード配列にする
        /// </summary>
        /// <param name="p_numDataArray">ワード配列（失敗時はnull）</param>
        /// <param name="p_write">ストリームに並びを書き込み、成否を返す処理</param>
        /// <returns>0:正常 -9:異常</returns>
        private static int makeUnitDownloadData(out ushort[] p_numDataArray, Func<Stream, bool> p_write)
        {
            int ret = -9;
            p_numDataArray = null;

            try
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    if (!p_write(memStream))
                    {
                        return ret;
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
        /// 全96軸（実軸64 + 仮想軸32）を1軸ずつ書き込むダウンロード用データを作成する
        /// </summary>
        /// <param name="p_numDataArray">ワード配列（失敗時はnull）</param>
        /// <param name="p_numAxisSize">1軸あたりのバイト数（0:確かめない）</param>
        /// <param name="p_writeAxis">ストリームに全軸の添字（0～95）の1軸分を書き込む処理</param>
        /// <returns>0:正常 -9:異常（1軸の大きさが違う場合も）</returns>
        private static int makeUnitDownloadDataEachAxis(out ushort[] p_numDataArray, int p_numAxisSize, Action<Stream, int> p_writeAxis)
        {
            return makeUnitDownloadData(out p_numDataArray, memStream =>
            {
                for (int i = 0; i < 96; i++)
                {
                    long start = memStream.Position;
                    p_writeAxis(memStream, i);
                    if (p_numAxisSize != 0 && memStream.Position - start != p_numAxisSize)
                    {
                        return false;
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// アップロードしたデータを反映する共通処理
        /// </summary>
        /// <param name="p_apply">反映し、0:正常 -9:異常 を返す処理</param>
        /// <returns>0:正常 -9:異常（例外も）</returns>
        private static int applyUnitUploadData(Func<int> p_apply)
        {
            try
            {
                return p_apply();
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return -9;
            }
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
            return makeUnitDownloadDataEachAxis(out p_numDataArray, UNIT_AXIS_PARAMETER_SIZE, (p_stream, p_index) =>
            {
                bool isVersion1 = (App.FIRM_VERSION_CMI == (UInt16)ProductFirmVersion.ProductFirmVersion_Version1_0);
                TFLPositioning_AxisSettings axis = getByAxisIndex(m_structPositioning.structAxisSettingsArray, m_structPositioning.structAxisSettingsVirtualAxisArray, p_index);

                writeValue(p_stream, axis.numUnitSettings);
                writeReserve(p_stream, 2);
                writeValue(p_stream, axis.numNumberOfPulsesPerOneRound);
                writeValue(p_stream, axis.numQuantityOfMovementPerOneRound);
                writeReserve(p_stream, 8);
                writeValue(p_stream, axis.numMoveDistanceCheckOperation);
                writeValue(p_stream, axis.numSoftlimitEnabled);
                writeValue(p_stream, axis.numSoftlimitUpperLimit);
                writeValue(p_stream, axis.numSoftlimitLowerLimit);
                writeReserve(p_stream, 4);
                writeValue(p_stream, axis.numAuxiliaryOutputMode);
                writeValue(p_stream, axis.numAuxiliaryOutputDelayRatio);
                writeValue(p_stream, axis.numAmpOperationSettings);
                writeReserve(p_stream, 4);
                writeValue(p_stream, axis.numCompletionWidthCheckTime);
                if (isVersion1)
                {
                    //移動量確認パルス数は下位1ワードのみ
                    writeValue(p_stream, (UInt16)Math.Min(axis.numMoveDistanceCheckPulse, UInt16.MaxValue));
                    writeReserve(p_stream, 2);
                    //完了幅は下位1ワードのみ
                    writeValue(p_stream, (UInt16)Math.Min(axis.numCompletionWidth, UInt16.MaxValue));
                    writeReserve(p_stream, 2);
                    //モニタ値エラー判定のワーニング（bit4）は非対応
                    writeValue(p_stream, (UInt16)(axis.numMonitorValueErrorSettings & ~0x10));
                    writeValue(p_stream, axis.numTorqueJudgmentValue);
                    //実速度判定値は下位1ワードのみ
                    writeValue(p_stream, (UInt16)Math.Min(axis.numActualSpeedJudgmentValue, UInt16.MaxValue));
                    writeReserve(p_stream, 2);
                }
                else
                {
                    writeValue(p_stream, axis.numMoveDistanceCheckPulse);
                    writeValue(p_stream, axis.numCompletionWidth);
                    writeValue(p_stream, axis.numMonitorValueErrorSettings);
                    writeValue(p_stream, axis.numTorqueJudgmentValue);
                    writeValue(p_stream, axis.numActualSpeedJudgmentValue);
                }
                writeValue(p_stream, axis.numOriginReturnSettingsCode);
                writeValue(p_stream, axis.numOriginReturnDirection);
                writeValue(p_stream, axis.numOriginReturnAccelarationTime);
                writeValue(p_stream, axis.numOriginReturnDecelerationTime);
                writeValue(p_stream, axis.numOriginReturnTargetSpeed);
                writeValue(p_stream, axis.numOriginReturnCreepSpeed);
                writeReserve(p_stream, 2);
                writeValue(p_stream, axis.numJogOperationSettingsCode);
                writeValue(p_stream, axis.numJogOperationAccelarationTime);
                writeValue(p_stream, axis.numJogOperationDecelerationTime);
                writeValue(p_stream, axis.numJogOperationTargetSpeed);
                writeValue(p_stream, axis.numQuantityOfMovementInching);
                writeReserve(p_stream, 2);
                writeValue(p_stream, axis.numDecelerationStopSlodownTime);
                writeReserve(p_stream, 2);
                writeValue(p_stream, axis.numEmergencyStopDecelerationTime);
                writeReserve(p_stream, 2);
                writeValue(p_stream, axis.numLimitStopDecelerationTime);
                writeReserve(p_stream, 2);
                writeValue(p_stream, axis.numErrorStopDecelerationTime);
                writeReserve(p_stream, 10);
                writeValue(p_stream, axis.numOriginReturnContactStopperTorqueJudgmentValue);
                writeValue(p_stream, axis.numOriginReturnContactStopperJudgmentTime);
                writeReserve(p_stream, 4);
                writeValue(p_stream, axis.numJpointControlCode);
                writeValue(p_stream, axis.numJpointAccelarationTime);
                writeValue(p_stream, axis.numJpointDecelerationTime);
                writeValue(p_stream, axis.numJpointTargetSpeed);
                writeReserve(p_stream, 4);
                writeValue(p_stream, axis.numTpointTorqueRamp);
                writeValue(p_stream, axis.numTpointMovementDirection);
                writeValue(p_stream, axis.numTpointTargetTorqueValue);
                writeReserve(p_stream, 4);
                writeValue(p_stream, axis.numOriginCoordinateValue);
                writeReserve(p_stream, 96);
            });
        }

        /// <summary>
        /// 同期制御設定領域のダウンロード用データを作成する（applyUnitUploadData_SynchronizationSettings の並び）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int makeUnitDownloadData_SynchronizationSettings(out ushort[] p_numDataArray)
        {
            return makeUnitDownloadDataEachAxis(out p_numDataArray, UNIT_SYNCHRONIZATION_SETTING_SIZE, (p_stream, p_index) =>
            {
                TFLSynchronizationControlSettings_SettingsData data = getByAxisIndex(
                    m_structSynchronizationControlSettings.structSynchronizationSettingDataArray, m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray, p_index);

                writeValue(p_stream, toUnitMasterAxisNo(data.numCommonSynchronizationMasterAxis));
                writeValue(p_stream, data.numCommonSynchronizationOutputFunctionSelection);
                writeValue(p_stream, data.numDecelerationStopMethod);
                writeValue(p_stream, data.numDecelerationStopTime);
                writeReserve(p_stream, 24);
                writeValue(p_stream, data.numElectronicGearMoleculesOfGearRatio);
                writeValue(p_stream, data.numElectronicGearDenominatorOfGearRatio);
                writeValue(p_stream, data.numElectronicGearChangeTimeOfGearRatio);
                writeReserve(p_stream, 22);
                writeValue(p_stream, data.numClutchOnTriggerType);
                writeValue(p_stream, data.numClutchOnEdgeSelection);
                writeReserve(p_stream, 12);
                writeValue(p_stream, data.numClutchOffTriggerType);
                writeValue(p_stream, data.numClutchOffEdgeSelection);
                writeValue(p_stream, data.numClutchOffPhaseRatio);
                writeReserve(p_stream, 10);
                writeValue(p_stream, data.numClutchOnMethod);
                writeReserve(p_stream, 2);
                writeValue(p_stream, data.numClutchOnSlipMethod);
                writeValue(p_stream, data.numClutchOnSlipTime);
                writeReserve(p_stream, 4);
                writeValue(p_stream, data.numClutchOnSlipCurveSelection);
                writeReserve(p_stream, 18);
                writeValue(p_stream, data.numClutchOffMethod);
                writeReserve(p_stream, 2);
                writeValue(p_stream, data.numClutchOffSlipMethod);
                writeValue(p_stream, data.numClutchOffSlipTime);
                writeReserve(p_stream, 4);
                writeValue(p_stream, data.numClutchOffSlipCurveSelection);
                writeReserve(p_stream, 18);
                writeValue(p_stream, data.numElectronicCamControlSynchronizationMasterAxisPeriod);
                writeReserve(p_stream, 2);
                writeValue(p_stream, data.numElectronicCamUseCamPatternNo);
                writeValue(p_stream, data.numElectronicCamStroke);
                writeValue(p_stream, data.numElectronicCamAdvanceAngleCorrectionReferenceAmount);
                writeValue(p_stream, data.numElectronicCamAdvanceAngleCorrectionReferenceSpeed);
                writeValue(p_stream, data.numElectronicCamAdvanceAngleCorrectionChangeTime);
                writeReserve(p_stream, 42);
            });
        }

        /// <summary>
        /// 同期制御監視設定領域のダウンロード用データを作成する（applyUnitUploadData_SynchronizationSettings_SynchronizationMonitorArea の並び）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int makeUnitDownloadData_SynchronizationSettings_SynchronizationMonitorArea(out ushort[] p_numDataArray)
        {
            return makeUnitDownloadDataEachAxis(out p_numDataArray, UNIT_SYNCHRONIZATION_MONITOR_SIZE, (p_stream, p_index) =>
            {
                TFLSynchronizationControlSettings_SettingsData data = getByAxisIndex(
                    m_structSynchronizationControlSettings.structSynchronizationSettingDataArray, m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray, p_index);

                writeReserve(p_stream, 4);
                writeValue(p_stream, data.numDifferenceValue);
                writeValue(p_stream, data.numGroupOperatingMethod);
                writeReserve(p_stream, 2);
            });
        }

        /// <summary>
        /// 位置決めテーブル（全96軸×1000テーブル）のダウンロード用データを作成する
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int makeUnitDownloadData_MemoryMapCommon_PositioningTable(out ushort[] p_numDataArray)
        {
            return makeUnitDownloadDataEachAxis(out p_numDataArray, 0, (p_stream, p_index) =>
            {
                writeTableDataList(p_stream, getByAxisIndex(m_structPositioning.structAxisSettingsArray, m_structPositioning.structAxisSettingsVirtualAxisArray, p_index));
            });
        }

        /// <summary>
        /// カムパターンのダウンロード用データを作成する（保存ファイルの区画と同じ並び）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int makeUnitDownloadData_CamPattern(out ushort[] p_numDataArray)
        {
            return makeUnitDownloadData(out p_numDataArray, p_stream =>
            {
                byte[] camData;
                if (!this.createByteArray_CamPattern(out camData))
                {
                    return false;
                }
                p_stream.Write(camData, 0, camData.Length);
                return true;
            });
        }

        /// <summary>
        /// コメントデータのダウンロード用データを作成する
        /// （軸コメントのバイト数(4) + 位置決めコメントのバイト数(4) + 軸コメント + 位置決めコメント。並びは保存ファイルの区画と同じ）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int makeUnitDownloadData_CommentData(out ushort[] p_numDataArray)
        {
            return makeUnitDownloadData(out p_numDataArray, p_stream =>
            {
                byte[] axisComment, positioningComment;
                if (!this.createByteArray_AxisComment(out axisComment) || !this.createByteArray_PositioningComment(out positioningComment))
                {
                    return false;
                }

                writeValue(p_stream, (UInt32)axisComment.Length);
                writeValue(p_stream, (UInt32)positioningComment.Length);
                p_stream.Write(axisComment, 0, axisComment.Length);
                p_stream.Write(positioningComment, 0, positioningComment.Length);
                return true;
            });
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
            return applyUnitUploadData(() =>
            {
                if (p_numDataArray == null || p_numDataArray.Length < 4 + 12 + 64 * 2)
                {
                    return -9;
                }
                byte[] numByteArray = convWordArrayToByteArray(p_numDataArray, true);
                ulong numDataOffset = 0;
                readValue(numByteArray, ref numDataOffset, ref m_structMemoryMapCommonArea.numSpeedLimitEnabledFlagAxis16to01);
                readValue(numByteArray, ref numDataOffset, ref m_structMemoryMapCommonArea.numSpeedLimitEnabledFlagAxis32to17);
                readValue(numByteArray, ref numDataOffset, ref m_structMemoryMapCommonArea.numSpeedLimitEnabledFlagAxis48to33);
                readValue(numByteArray, ref numDataOffset, ref m_structMemoryMapCommonArea.numSpeedLimitEnabledFlagAxis64to49);
                numDataOffset += 24;        // 予約
                readValues(numByteArray, ref numDataOffset, m_structMemoryMapCommonArea.numSpeedLimitValueArray);
                return 0;
            });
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
            return applyUnitUploadData(() =>
            {
                int tableMax = (int)TFLConstants.en_POSITIONING_TABLE_INFORMATION.POSITIONING_TABLE_MAX;
                if (p_numDataArray == null || p_numDataArray.Length < 96 * tableMax * 16)
                {
                    return -9;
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
                    TFLPositioning_AxisSettings axis = getByAxisIndex(m_structPositioning.structAxisSettingsArray, m_structPositioning.structAxisSettingsVirtualAxisArray, i);
                    axis.structPositioningTableDataList = list;
                    setByAxisIndex(m_structPositioning.structAxisSettingsArray, m_structPositioning.structAxisSettingsVirtualAxisArray, i, axis);
                }
                return 0;
            });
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
            return applyUnitUploadData(() =>
            {
                if (p_numDataArray == null || p_numDataArray.Length == 0)
                {
                    return -9;
                }
                byte[] numByteArray = convWordArrayToByteArray(p_numDataArray, true);
                ulong numDataOffset = 0;
                return this.parseCamPattern(numByteArray, ref numDataOffset) ? 0 : -9;
            });
        }

        /// <summary>
        /// コメントデータを反映する（makeUnitDownloadData_CommentData の並び）
        /// </summary>
        /// <param name="p_numDataArray">ワード配列</param>
        /// <returns>0:正常 -9:異常</returns>
        public int applyUnitUploadData_CommentData(UInt16[] p_numDataArray)
        {
            return applyUnitUploadData(() =>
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
                    return -9;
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
                return 0;
            });
        }

        #endregion
    }
}
