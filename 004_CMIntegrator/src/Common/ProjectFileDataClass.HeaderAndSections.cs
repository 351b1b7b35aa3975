namespace CMIntegrator.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// 保存ファイルを扱うクラス（MCヘッダと各区画の書込み・読込み）
    /// </summary>
    public partial class ProjectFileDataClass : IDisposable
    {
        #region MCヘッダの配置

        /// <summary>
        /// MCヘッダのサイズ
        /// </summary>
        private const int MC_HEADER_SIZE = 32 + MC_HEADER_DATAINFO_SIZE * DATA_SECTION_COUNT;

        /// <summary>
        /// 区画情報1件のサイズ
        /// </summary>
        private const int MC_HEADER_DATAINFO_SIZE = 24;

        #endregion

        #region Byte配列を作成するメソッド

        /// <summary>
        /// MCヘッダと全区画のバイト配列（平文）を作成します
        /// </summary>
        /// <param name="p_byteArrayMCHeader">MCヘッダ</param>
        /// <param name="p_numFileHeaderOffsetTotalSize">MCヘッダ内のファイル全体サイズの位置</param>
        /// <param name="p_numFileHeaderOffsetSeekpointArray">MCヘッダ内の各区画の先頭位置の位置</param>
        /// <param name="p_numFileHeaderOffsetSizeArray">MCヘッダ内の各区画の平文サイズの位置</param>
        /// <param name="p_byteArrayMCSystem">[0]MCシステム情報</param>
        /// <param name="p_byteArrayAxisComment">[1]軸コメント</param>
        /// <param name="p_byteArrayPositioningComment">[2]位置決めコメント</param>
        /// <param name="p_byteArrayEtherCatData">[3]EtherCAT接続機器関連情報（無ければnull）</param>
        /// <param name="p_byteArrayMemoryMapCommon">[4]MC共通設定</param>
        /// <param name="p_byteArrayPositioningSettings">[5]位置決め設定</param>
        /// <param name="p_byteArraySynchronizationControlSettings">[6]同期制御設定</param>
        /// <param name="p_byteArrayAmpParameterControl">[7]AMP制御パラメータ</param>
        /// <param name="p_byteArraySecurityData">[8]セキュリティデータ</param>
        /// <param name="p_byteArrayCamPattern">[9]カムパターン</param>
        /// <returns>成否</returns>
        private bool CreatByteArray(out byte[] p_byteArrayMCHeader, ref ulong p_numFileHeaderOffsetTotalSize, ref ulong[] p_numFileHeaderOffsetSeekpointArray, ref ulong[] p_numFileHeaderOffsetSizeArray,
            out byte[] p_byteArrayMCSystem, out byte[] p_byteArrayAxisComment, out byte[] p_byteArrayPositioningComment, out byte[] p_byteArrayEtherCatData,
            out byte[] p_byteArrayMemoryMapCommon, out byte[] p_byteArrayPositioningSettings, out byte[] p_byteArraySynchronizationControlSettings,
            out byte[] p_byteArrayAmpParameterControl, out byte[] p_byteArraySecurityData, out byte[] p_byteArrayCamPattern)
        {
            p_byteArrayMCHeader = null;
            p_byteArrayMCSystem = null;
            p_byteArrayAxisComment = null;
            p_byteArrayPositioningComment = null;
            p_byteArrayEtherCatData = null;
            p_byteArrayMemoryMapCommon = null;
            p_byteArrayPositioningSettings = null;
            p_byteArraySynchronizationControlSettings = null;
            p_byteArrayAmpParameterControl = null;
            p_byteArraySecurityData = null;
            p_byteArrayCamPattern = null;

            //EtherCAT設定を集める
            if (!this.collectEtherCatDataFiles())
            {
                return false;
            }

            if (!this.createByteArray_McHeader(out p_byteArrayMCHeader, ref p_numFileHeaderOffsetTotalSize, ref p_numFileHeaderOffsetSeekpointArray, ref p_numFileHeaderOffsetSizeArray)
             || !this.createByteArray_McSystem(out p_byteArrayMCSystem)
             || !this.createByteArray_AxisComment(out p_byteArrayAxisComment)
             || !this.createByteArray_PositioningComment(out p_byteArrayPositioningComment)
             || !this.createByteArray_EtherCatData(out p_byteArrayEtherCatData)
             || !this.createByteArray_MemoryMapCommon(out p_byteArrayMemoryMapCommon)
             || !this.createByteArray_PositioningSettings(out p_byteArrayPositioningSettings)
             || !this.createByteArray_SynchronizationControlSettings(out p_byteArraySynchronizationControlSettings)
             || !this.createByteArray_AmpParameterControl(out p_byteArrayAmpParameterControl)
             || !this.createByteArray_SecurityData(out p_byteArraySecurityData)
             || !this.createByteArray_CamPattern(out p_byteArrayCamPattern))
            {
                return false;
            }

            //EtherCAT設定が無ければ区画は空
            if (m_structEtherCatDataList.Count == 0)
            {
                p_byteArrayEtherCatData = null;
            }

            return true;
        }

        /// <summary>
        /// 区画のバイト配列を作成する共通処理
        /// </summary>
        /// <param name="p_retArray">作成したバイト配列（失敗時はnull）</param>
        /// <param name="p_write">ストリームに区画の並びを書き込む処理</param>
        /// <returns>成否（書込みで例外が起きたら失敗）</returns>
        private static bool createSectionByteArray(out byte[] p_retArray, Action<Stream> p_write)
        {
            bool ret = false;
            p_retArray = null;

            using (var memStream = new MemoryStream())
            {
                try
                {
                    p_write(memStream);
                    ret = true;
                }
                catch (Exception e)
                {
                    CommonFunc.ProcException(e, false);
                }

                if (ret)
                {
                    p_retArray = memStream.ToArray();
                }
            }
            return ret;
        }

        /// <summary>
        /// MCヘッダのバイト配列を作成します（全体サイズ、区画の位置とサイズは ApendData で書き込む）
        /// </summary>
        private bool createByteArray_McHeader(out byte[] p_retArray, ref ulong p_numOffsetTotalSize, ref ulong[] p_numOffsetSeekpointArray, ref ulong[] p_numOffsetSizeArray)
        {
            ulong numOffsetTotalSize = p_numOffsetTotalSize;
            ulong[] numOffsetSeekpointArray = p_numOffsetSeekpointArray;
            ulong[] numOffsetSizeArray = p_numOffsetSizeArray;

            bool ret = createSectionByteArray(out p_retArray, memStream =>
            {
                //ファイル識別子
                memStream.Write(m_structMCHeader.byteFileIdentification, 0, 8);
                //ファイルバージョン
                writeValue(memStream, m_structMCHeader.numFileVersion);
                //ヘッダサイズ
                writeValue(memStream, (UInt16)MC_HEADER_SIZE);
                //機種コード
                writeValue(memStream, m_structMCHeader.numMcuModelInfo);
                //ファームウェアバージョン
                writeValue(memStream, m_structMCHeader.numFirmwareVersion);
                //区画の数
                writeValue(memStream, (UInt16)DATA_SECTION_COUNT);
                //予約
                writeValue(memStream, m_structMCHeader.numReserve);

                //ファイル全体のサイズ
                numOffsetTotalSize = (ulong)memStream.Position;
                writeValue(memStream, m_structMCHeader.numDataSize);

                //区画情報
                for (int i = 0; i < DATA_SECTION_COUNT; i++)
                {
                    writeValue(memStream, m_structMCHeader.structDataInfoArray[i].numDataVersion);
                    writeValue(memStream, m_structMCHeader.structDataInfoArray[i].numReserve01);
                    writeValue(memStream, m_structMCHeader.structDataInfoArray[i].numReserve02);

                    numOffsetSeekpointArray[i] = (ulong)memStream.Position;
                    writeValue(memStream, m_structMCHeader.structDataInfoArray[i].numDataSeekpoint);

                    numOffsetSizeArray[i] = (ulong)memStream.Position;
                    writeValue(memStream, m_structMCHeader.structDataInfoArray[i].numDataSize);
                }
            });
            p_numOffsetTotalSize = numOffsetTotalSize;

            //ヘッダは固定長
            if (ret && p_retArray.Length != MC_HEADER_SIZE)
            {
                p_retArray = null;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// MC データ:MCシステム情報のバイト配列を作成します
        /// </summary>
        private bool createByteArray_McSystem(out byte[] p_retArray)
        {
            return createSectionByteArray(out p_retArray, memStream =>
            {
                TFLMcSystem target = m_structMcSystem;
                writeValue(memStream, target.numManagementInformationDataIdentification);
                writeValue(memStream, target.numManagementInformationVersion);
                writeValue(memStream, target.numKisyuCode);
                writeValue(memStream, target.numFirmwareVersion);
                writeValues(memStream, target.numUseAxisArray);
                writeValues(memStream, target.numUseVirtualAxisArray);
                writeValues(memStream, target.numEncoderAxisArray);
                writeValues(memStream, target.numEncoderVirtualAxisArray);
                writeValues(memStream, target.numPositioningTableCountArray);
                writeValues(memStream, target.numInterpolationGroupAxisNoArray);
                writeValue(memStream, target.numToolOperationMonitorTime);
                writeValue(memStream, target.numNodeAddressDiscrimination);
                writeValue(memStream, target.numRevisionCheck);
                writeValue(memStream, target.numEcPacketRequestFlag);
                writeValue(memStream, target.numEcPacketMonitorRun);
                writeValue(memStream, target.numReserve);
            });
        }

        /// <summary>
        /// MC データ:軸コメントのバイト配列を作成します
        /// </summary>
        private bool createByteArray_AxisComment(out byte[] p_retArray)
        {
            return createSectionByteArray(out p_retArray, memStream =>
            {
                //コメント数
                writeValue(memStream, (UInt16)m_structAxisCommentList.Count);
                foreach (TFLAxisComment comment in m_structAxisCommentList)
                {
                    //軸番号
                    writeValue(memStream, comment.numAxisNo);
                    //コメント（バイト数付き）
                    writeString(memStream, comment.strComment);
                }
            });
        }

        /// <summary>
        /// MC データ:位置決めコメントのバイト配列を作成します
        /// </summary>
        private bool createByteArray_PositioningComment(out byte[] p_retArray)
        {
            return createSectionByteArray(out p_retArray, memStream =>
            {
                //コメント数
                writeValue(memStream, (UInt32)m_structPositioningCommentList.Count);
                foreach (TFLPositioningComment comment in m_structPositioningCommentList)
                {
                    //軸番号
                    writeValue(memStream, comment.numAxisNo);
                    //テーブル番号
                    writeValue(memStream, comment.numTableNo);
                    //コメント（バイト数付き）
                    writeString(memStream, comment.strComment);
                }
            });
        }

        /// <summary>
        /// MC データ:EtherCAT接続機器関連情報のバイト配列を作成します
        /// </summary>
        private bool createByteArray_EtherCatData(out byte[] p_retArray)
        {
            return createSectionByteArray(out p_retArray, memStream =>
            {
                //ファイル数
                writeValue(memStream, (UInt16)m_structEtherCatDataList.Count);
                foreach (TFLEtherCatDataFile dataFile in m_structEtherCatDataList)
                {
                    //ファイル名（バイト数付き）
                    writeString(memStream, dataFile.strFileName);
                    //ファイルの内容（バイト数付き）
                    byte[] data = dataFile.byteData ?? new byte[0];
                    writeValue(memStream, (UInt32)data.Length);
                    memStream.Write(data, 0, data.Length);
                }
            });
        }

        /// <summary>
        /// MC データ:MC共通設定（メモリマップ共通領域）のバイト配列を作成します
        /// </summary>
        private bool createByteArray_MemoryMapCommon(out byte[] p_retArray)
        {
            return createSectionByteArray(out p_retArray, memStream =>
            {
                TFLMemoryMapCommonArea target = m_structMemoryMapCommonArea;

                //情報データ識別子、情報バージョン
                writeValue(memStream, target.numManagementInformationDataIdentification);
                writeValue(memStream, target.numManagementInformationVersion);

                //補間グループ設定、独立軸設定
                for (int i = 0; i < target.structInterpolationGroupSettingsArray.Length; i++)
                {
                    writeAxisGroupSettings(memStream, target.structInterpolationGroupSettingsArray[i]);
                }
                writeAxisGroupSettings(memStream, target.structIndependentAxisSettings);

                //速度制限
                writeValue(memStream, target.numSpeedLimitEnabledFlagAxis16to01);
                writeValue(memStream, target.numSpeedLimitEnabledFlagAxis32to17);
                writeValue(memStream, target.numSpeedLimitEnabledFlagAxis48to33);
                writeValue(memStream, target.numSpeedLimitEnabledFlagAxis64to49);
                writeValues(memStream, target.numSpeedLimitValueArray);

                //トルク制限
                writeValue(memStream, target.numTorqueLimitEnabledFlagAxis16to01);
                writeValue(memStream, target.numTorqueLimitEnabledFlagAxis32to17);
                writeValue(memStream, target.numTorqueLimitEnabledFlagAxis48to33);
                writeValue(memStream, target.numTorqueLimitEnabledFlagAxis64to49);
                writeValues(memStream, target.numTorqueLimitValueArray);

                //位置決めテーブル繰返し回数
                writeValues(memStream, target.numPositioningTableRepeatCountArray);

                //システム動作設定
                writeValue(memStream, target.numSystemOperationSettingsAmpControlMode);
                writeValue(memStream, target.numSystemOperationSettingsEtherCatCommunicationCycle);
                writeValue(memStream, target.numSystemOperationSettingsEtherCatOperationOfCommunicationCycleOver);
                writeValue(memStream, target.numSystemOperationSettingsAllParticipationWaitingTime);
                writeValue(memStream, target.numSystemOperationSettingsPdoErrorDecisionCountThreshold);
                writeValue(memStream, target.numSystemOperationSettingsMcSystemOperationSettings);
                writeValue(memStream, target.numSystemOperationSettingsOperationOfDecelerationStopOp);
            });
        }

        /// <summary>
        /// 軸グループ設定を書き込む
        /// </summary>
        private static void writeAxisGroupSettings(Stream p_stream, TFLMemoryMapCommonArea_AxisGroupSettings p_settings)
        {
            writeValue(p_stream, p_settings.numAxis16to01);
            writeValue(p_stream, p_settings.numAxis32to17);
            writeValue(p_stream, p_settings.numAxis48to33);
            writeValue(p_stream, p_settings.numAxis64to49);
            writeValue(p_stream, p_settings.numVirtualAxis16to01);
            writeValue(p_stream, p_settings.numVirtualAxis32to17);
        }

        /// <summary>
        /// MC データ:位置決め設定のバイト配列を作成します（loadPositioningSettings の現在のバージョンの並び）
        /// </summary>
        private bool createByteArray_PositioningSettings(out byte[] p_retArray)
        {
            return createSectionByteArray(out p_retArray, memStream =>
            {
                //管理情報
                writeValue(memStream, m_structPositioning.numManagementInformationDataIdentification);
                writeValue(memStream, m_structPositioning.numManagementInformationVersion);

                //軸情報（実軸）
                for (int i = 0; i < (int)TFLConstants.en_AXIS_INFORMATION.AXIS_MAX; i++)
                {
                    writeAxisSettings(memStream, m_structPositioning.structAxisSettingsArray[i]);
                }
                //軸情報（仮想軸）
                for (int i = 0; i < (int)TFLConstants.en_AXIS_INFORMATION.VIRTUAL_AXIS_MAX; i++)
                {
                    writeAxisSettings(memStream, m_structPositioning.structAxisSettingsVirtualAxisArray[i]);
                }
            });
        }

        /// <summary>
        /// 1軸分の軸設定と位置決めテーブルを書き込む
        /// </summary>
        private static void writeAxisSettings(Stream p_stream, TFLPositioning_AxisSettings p_axis)
        {
            writeValue(p_stream, p_axis.numStationAddress);
            writeValue(p_stream, p_axis.numReserve01);
            writeValue(p_stream, p_axis.numUnitSettings);
            writeValue(p_stream, p_axis.numNumberOfPulsesPerOneRound);
            writeValue(p_stream, p_axis.numQuantityOfMovementPerOneRound);
            writeValue(p_stream, p_axis.numReserve02);
            writeValue(p_stream, p_axis.numSoftlimitEnabled);
            writeValue(p_stream, p_axis.numSoftlimitUpperLimit);
            writeValue(p_stream, p_axis.numSoftlimitLowerLimit);
            writeValue(p_stream, p_axis.numAuxiliaryOutputMode);
            writeValue(p_stream, p_axis.numAuxiliaryOutputDelayRatio);
            writeValue(p_stream, p_axis.numAmpOperationSettings);
            writeValue(p_stream, p_axis.numPulseOutputControlCode);
            writeValue(p_stream, p_axis.numMoveDistanceCheckOperation);
            writeValue(p_stream, p_axis.numMoveDistanceCheckPulse);
            writeValue(p_stream, p_axis.numMoveDistanceCheckCorrectionMolecule);
            writeValue(p_stream, p_axis.numMoveDistanceCheckCorrectionDenominator);
            writeValue(p_stream, p_axis.numMoveDistanceCheckInterval);
            writeValue(p_stream, p_axis.numStartUpSpeed);
            writeValue(p_stream, p_axis.numCompletionWidthCheckTime);
            writeValue(p_stream, p_axis.numCompletionWidth);
            writeValue(p_stream, p_axis.numMonitorValueErrorSettings);
            writeValue(p_stream, p_axis.numTorqueJudgmentValue);
            writeValue(p_stream, p_axis.numActualSpeedJudgmentValue);
            writeValue(p_stream, p_axis.numOriginReturnSettingsCode);
            writeValue(p_stream, p_axis.numOriginReturnDirection);
            writeValue(p_stream, p_axis.numOriginReturnAccelarationTime);
            writeValue(p_stream, p_axis.numOriginReturnDecelerationTime);
            writeValue(p_stream, p_axis.numOriginReturnTargetSpeed);
            writeValue(p_stream, p_axis.numOriginReturnCreepSpeed);
            writeValue(p_stream, p_axis.numOriginReturnDeviationCounterClearTime);
            writeValue(p_stream, p_axis.numJogOperationSettingsCode);
            writeValue(p_stream, p_axis.numJogOperationAccelarationTime);
            writeValue(p_stream, p_axis.numJogOperationDecelerationTime);
            writeValue(p_stream, p_axis.numJogOperationTargetSpeed);
            writeValue(p_stream, p_axis.numQuantityOfMovementInching);
            writeValue(p_stream, p_axis.numDecelerationStopSlodownTime);
            writeValue(p_stream, p_axis.numEmergencyStopDecelerationTime);
            writeValue(p_stream, p_axis.numLimitStopDecelerationTime);
            writeValue(p_stream, p_axis.numErrorStopDecelerationTime);
            writeValue(p_stream, p_axis.numOriginReturnContactStopperTorqueJudgmentValue);
            writeValue(p_stream, p_axis.numOriginReturnContactStopperJudgmentTime);
            writeValue(p_stream, p_axis.numJpointControlCode);
            writeValue(p_stream, p_axis.numJpointAccelarationTime);
            writeValue(p_stream, p_axis.numJpointDecelerationTime);
            writeValue(p_stream, p_axis.numJpointTargetSpeed);
            writeValue(p_stream, p_axis.numTpointTorqueRamp);
            writeValue(p_stream, p_axis.numTpointMovementDirection);
            writeValue(p_stream, p_axis.numTpointTargetTorqueValue);
            writeValue(p_stream, p_axis.numTPointTorqueControlCode);
            writeValue(p_stream, p_axis.numOriginCoordinateValue);

            //ポジショニングテーブルデータ
            writeTableDataList(p_stream, p_axis);
        }

        /// <summary>
        /// 1軸分の位置決めテーブルを最大数分書き込む（足りない分は空のテーブル）
        /// </summary>
        private static void writeTableDataList(Stream p_stream, TFLPositioning_AxisSettings p_axis)
        {
            int tableMax = (int)TFLConstants.en_POSITIONING_TABLE_INFORMATION.POSITIONING_TABLE_MAX;
            for (int j = 0; j < tableMax; j++)
            {
                writeTableData(p_stream, getTable(p_axis, j));
            }
        }

        /// <summary>
        /// 1テーブル分の位置決めテーブルを書き込む（32バイト）
        /// </summary>
        private static void writeTableData(Stream p_stream, TFLPositioning_AxisSettings_TableData p_table)
        {
            writeValue(p_stream, p_table.numControlCode);
            writeValue(p_stream, p_table.numOperrationPattern);
            writeValue(p_stream, p_table.numReserve01);
            writeValue(p_stream, p_table.numPositioningAccelerationTime);
            writeValue(p_stream, p_table.numPositioningDecelerationTime);
            writeValue(p_stream, p_table.numPositioningTargetSpeed);
            writeValue(p_stream, p_table.numPositioningMovementQuantity);
            writeValue(p_stream, p_table.numAuxiliaryPoint);
            writeValue(p_stream, p_table.numDwellTime);
            writeValue(p_stream, p_table.numAuxiliaryOutputCode);
            writeValue(p_stream, p_table.numRepeatCount);
            writeValue(p_stream, p_table.numReserve02);
        }

        #endregion

        #region 区画を読み込むメソッド

        /// <summary>
        /// MCヘッダを読み込み、ファイルとして正しいかを確かめる
        /// </summary>
        /// <param name="p_buf">ファイル全体</param>
        /// <param name="p_numNowPos">現在の読み出し位置（ヘッダの次へ進める）</param>
        /// <returns>0:正常 -1:識別子が違う -2:サイズが合わない（途中で切れている） -3:区画の位置が不正 -5:対応していないバージョン</returns>
        private int loadMcHeader(byte[] p_buf, ref ulong p_numNowPos)
        {
            int numRes = -3;

            try
            {
                //ヘッダの長さがなければ識別できない
                if (p_buf == null || p_buf.Length < MC_HEADER_SIZE)
                {
                    return -2;
                }

                ulong numStart = p_numNowPos;

                //ファイル識別子
                byte[] ident = readBytes(p_buf, ref numStart, 8);
                if (!ident.SequenceEqual(FILE_IDENTIFICATION))
                {
                    return -1;
                }
                Array.Copy(ident, m_structMCHeader.byteFileIdentification, 8);

                //ファイルバージョン
                readValue(p_buf, ref numStart, ref m_structMCHeader.numFileVersion);
                if (m_structMCHeader.numFileVersion != (UInt16)EVersion.enEarly && m_structMCHeader.numFileVersion != (UInt16)EVersion.enCurrent)
                {
                    return -5;
                }

                //ヘッダサイズ、機種、ファーム、区画の数
                readValue(p_buf, ref numStart, ref m_structMCHeader.numHeaderSize);
                readValue(p_buf, ref numStart, ref m_structMCHeader.numMcuModelInfo);
                readValue(p_buf, ref numStart, ref m_structMCHeader.numFirmwareVersion);
                readValue(p_buf, ref numStart, ref m_structMCHeader.numDataCount);
                readValue(p_buf, ref numStart, ref m_structMCHeader.numReserve);
                if (m_structMCHeader.numHeaderSize != MC_HEADER_SIZE || m_structMCHeader.numDataCount != DATA_SECTION_COUNT)
                {
                    return -3;
                }

                //ファイル全体のサイズ
                readValue(p_buf, ref numStart, ref m_structMCHeader.numDataSize);
                if (m_structMCHeader.numDataSize != (ulong)p_buf.LongLength)
                {
                    return -2;
                }

                //区画情報
                ulong prevSeekpoint = MC_HEADER_SIZE;
                for (int i = 0; i < DATA_SECTION_COUNT; i++)
                {
                    readValue(p_buf, ref numStart, ref m_structMCHeader.structDataInfoArray[i].numDataVersion);
                    readValue(p_buf, ref numStart, ref m_structMCHeader.structDataInfoArray[i].numReserve01);
                    readValue(p_buf, ref numStart, ref m_structMCHeader.structDataInfoArray[i].numReserve02);
                    readValue(p_buf, ref numStart, ref m_structMCHeader.structDataInfoArray[i].numDataSeekpoint);
                    readValue(p_buf, ref numStart, ref m_structMCHeader.structDataInfoArray[i].numDataSize);

                    //区画は並び順に、ヘッダの後ろからファイルの終わりまでに置かれる
                    ulong seekpoint = m_structMCHeader.structDataInfoArray[i].numDataSeekpoint;
                    if (seekpoint < prevSeekpoint || m_structMCHeader.numDataSize < seekpoint)
                    {
                        return -3;
                    }
                    prevSeekpoint = seekpoint;
                }
                if (m_structMCHeader.structDataInfoArray[0].numDataSeekpoint != MC_HEADER_SIZE)
                {
                    return -3;
                }

                p_numNowPos = numStart;
                numRes = 0;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
            }

            return numRes;
        }

        /// <summary>
        /// 区画を復号し、平文を解析する共通処理
        /// </summary>
        /// <param name="p_buf">ファイル全体</param>
        /// <param name="p_numNowPos">現在の読み出し位置（区画の次へ進める）</param>
        /// <param name="p_section">区画</param>
        /// <param name="p_parse">平文（区画が空ならnull）を解析し、0:正常 -3:異常 を返す処理</param>
        /// <returns>0:正常 -1～-3:異常（解析中の例外は-3）</returns>
        private int loadSection(byte[] p_buf, ref ulong p_numNowPos, TFLConstants.en_DATA_DEFINE p_section, Func<byte[], int> p_parse)
        {
            int numRes = -3;
            try
            {
                byte[] ret;
                numRes = this.decryptSection(p_buf, ref p_numNowPos, p_section, out ret);
                if (numRes != 0)
                {
                    return numRes;
                }
                numRes = p_parse(ret);
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                numRes = -3;
            }
            return numRes;
        }

        /// <summary>
        /// MCシステム情報を読み込む
        /// </summary>
        private int loadMcSystem(byte[] p_buf, ref ulong p_numNowPos)
        {
            return this.loadSection(p_buf, ref p_numNowPos, TFLConstants.en_DATA_DEFINE.enMC_SYSTEM, ret =>
            {
                ulong numStart = 0;
                TFLMcSystem target = m_structMcSystem;
                readValue(ret, ref numStart, ref target.numManagementInformationDataIdentification);
                readValue(ret, ref numStart, ref target.numManagementInformationVersion);
                readValue(ret, ref numStart, ref target.numKisyuCode);
                readValue(ret, ref numStart, ref target.numFirmwareVersion);
                readValues(ret, ref numStart, target.numUseAxisArray);
                readValues(ret, ref numStart, target.numUseVirtualAxisArray);
                readValues(ret, ref numStart, target.numEncoderAxisArray);
                readValues(ret, ref numStart, target.numEncoderVirtualAxisArray);
                readValues(ret, ref numStart, target.numPositioningTableCountArray);
                readValues(ret, ref numStart, target.numInterpolationGroupAxisNoArray);
                readValue(ret, ref numStart, ref target.numToolOperationMonitorTime);
                readValue(ret, ref numStart, ref target.numNodeAddressDiscrimination);
                readValue(ret, ref numStart, ref target.numRevisionCheck);
                readValue(ret, ref numStart, ref target.numEcPacketRequestFlag);
                readValue(ret, ref numStart, ref target.numEcPacketMonitorRun);
                readValue(ret, ref numStart, ref target.numReserve);

                return (target.numManagementInformationDataIdentification == (UInt16)TFLConstants.en_DATA_IDENTIFICATION.MC_SYSTEM) ? 0 : -3;
            });
        }

        /// <summary>
        /// 軸コメントを読み込む
        /// </summary>
        private int loadAxisComment(byte[] p_buf, ref ulong p_numNowPos)
        {
            return this.loadSection(p_buf, ref p_numNowPos, TFLConstants.en_DATA_DEFINE.enAXIS_COMMENT, ret =>
            {
                m_structAxisCommentList = new List<TFLAxisComment>();
                ulong numStart = 0;
                return (ret == null || parseAxisComment(ret, ref numStart, m_structAxisCommentList)) ? 0 : -3;
            });
        }

        /// <summary>
        /// 軸コメントの並びを解析する
        /// </summary>
        private static bool parseAxisComment(byte[] p_buf, ref ulong p_numPos, List<TFLAxisComment> p_list)
        {
            UInt16 count = 0;
            readValue(p_buf, ref p_numPos, ref count);
            for (int i = 0; i < count; i++)
            {
                TFLAxisComment comment = new TFLAxisComment();
                readValue(p_buf, ref p_numPos, ref comment.numAxisNo);
                readValue(p_buf, ref p_numPos, ref comment.numCommentByteCnt);
                comment.strComment = readString(p_buf, ref p_numPos, comment.numCommentByteCnt);
                p_list.Add(comment);
            }
            return true;
        }

        /// <summary>
        /// 位置決めコメントを読み込む
        /// </summary>
        private int loadPositioningComment(byte[] p_buf, ref ulong p_numNowPos)
        {
            return this.loadSection(p_buf, ref p_numNowPos, TFLConstants.en_DATA_DEFINE.enPOSITIONING_COMMENT, ret =>
            {
                m_structPositioningCommentList = new List<TFLPositioningComment>();
                ulong numStart = 0;
                return (ret == null || parsePositioningComment(ret, ref numStart, m_structPositioningCommentList)) ? 0 : -3;
            });
        }

        /// <summary>
        /// 位置決めコメントの並びを解析する
        /// </summary>
        private static bool parsePositioningComment(byte[] p_buf, ref ulong p_numPos, List<TFLPositioningComment> p_list)
        {
            UInt32 count = 0;
            readValue(p_buf, ref p_numPos, ref count);
            for (UInt32 i = 0; i < count; i++)
            {
                TFLPositioningComment comment = new TFLPositioningComment();
                readValue(p_buf, ref p_numPos, ref comment.numAxisNo);
                readValue(p_buf, ref p_numPos, ref comment.numTableNo);
                readValue(p_buf, ref p_numPos, ref comment.numCommentByteCnt);
                comment.strComment = readString(p_buf, ref p_numPos, comment.numCommentByteCnt);
                p_list.Add(comment);
            }
            return true;
        }

        /// <summary>
        /// EtherCAT接続機器関連情報を読み込み、ファイルを一時作業フォルダに取り出す
        /// </summary>
        private int loadEtherCatDataFile(byte[] p_buf, ref ulong p_numNowPos)
        {
            return this.loadSection(p_buf, ref p_numNowPos, TFLConstants.en_DATA_DEFINE.enETHERCAT_DATA, ret =>
            {
                m_structEtherCatDataList = new List<TFLEtherCatDataFile>();
                if (ret != null)
                {
                    ulong numStart = 0;
                    UInt16 count = 0;
                    readValue(ret, ref numStart, ref count);
                    for (int i = 0; i < count; i++)
                    {
                        TFLEtherCatDataFile dataFile = new TFLEtherCatDataFile();
                        UInt16 nameByteCnt = 0;
                        readValue(ret, ref numStart, ref nameByteCnt);
                        dataFile.strFileName = readString(ret, ref numStart, nameByteCnt);
                        UInt32 dataSize = 0;
                        readValue(ret, ref numStart, ref dataSize);
                        dataFile.byteData = readBytes(ret, ref numStart, (int)dataSize);

                        //一時作業フォルダの外へは書かせない
                        if (dataFile.strFileName != Path.GetFileName(dataFile.strFileName))
                        {
                            return -3;
                        }
                        m_structEtherCatDataList.Add(dataFile);
                    }
                }

                //一時作業フォルダに取り出す
                return this.extractEtherCatDataFiles() ? 0 : -3;
            });
        }

        /// <summary>
        /// MC共通設定（メモリマップ共通領域）を読み込む
        /// </summary>
        private int loadMemoryMapCommon(byte[] p_buf, ref ulong p_numNowPos)
        {
            return this.loadSection(p_buf, ref p_numNowPos, TFLConstants.en_DATA_DEFINE.enMEMORY_MAP_COMMON, ret =>
            {
                ulong numStart = 0;
                TFLMemoryMapCommonArea target = m_structMemoryMapCommonArea;

                readValue(ret, ref numStart, ref target.numManagementInformationDataIdentification);
                readValue(ret, ref numStart, ref target.numManagementInformationVersion);

                for (int i = 0; i < target.structInterpolationGroupSettingsArray.Length; i++)
                {
                    readAxisGroupSettings(ret, ref numStart, ref target.structInterpolationGroupSettingsArray[i]);
                }
                readAxisGroupSettings(ret, ref numStart, ref target.structIndependentAxisSettings);

                readValue(ret, ref numStart, ref target.numSpeedLimitEnabledFlagAxis16to01);
                readValue(ret, ref numStart, ref target.numSpeedLimitEnabledFlagAxis32to17);
                readValue(ret, ref numStart, ref target.numSpeedLimitEnabledFlagAxis48to33);
                readValue(ret, ref numStart, ref target.numSpeedLimitEnabledFlagAxis64to49);
                readValues(ret, ref numStart, target.numSpeedLimitValueArray);

                readValue(ret, ref numStart, ref target.numTorqueLimitEnabledFlagAxis16to01);
                readValue(ret, ref numStart, ref target.numTorqueLimitEnabledFlagAxis32to17);
                readValue(ret, ref numStart, ref target.numTorqueLimitEnabledFlagAxis48to33);
                readValue(ret, ref numStart, ref target.numTorqueLimitEnabledFlagAxis64to49);
                readValues(ret, ref numStart, target.numTorqueLimitValueArray);

                readValues(ret, ref numStart, target.numPositioningTableRepeatCountArray);

                readValue(ret, ref numStart, ref target.numSystemOperationSettingsAmpControlMode);
                readValue(ret, ref numStart, ref target.numSystemOperationSettingsEtherCatCommunicationCycle);
                readValue(ret, ref numStart, ref target.numSystemOperationSettingsEtherCatOperationOfCommunicationCycleOver);
                readValue(ret, ref numStart, ref target.numSystemOperationSettingsAllParticipationWaitingTime);
                readValue(ret, ref numStart, ref target.numSystemOperationSettingsPdoErrorDecisionCountThreshold);
                readValue(ret, ref numStart, ref target.numSystemOperationSettingsMcSystemOperationSettings);
                readValue(ret, ref numStart, ref target.numSystemOperationSettingsOperationOfDecelerationStopOp);

                return (target.numManagementInformationDataIdentification == (UInt16)TFLConstants.en_DATA_IDENTIFICATION.MEMORY_MAP_COMMON) ? 0 : -3;
            });
        }

        /// <summary>
        /// 軸グループ設定を読み込む
        /// </summary>
        private static void readAxisGroupSettings(byte[] p_buf, ref ulong p_numPos, ref TFLMemoryMapCommonArea_AxisGroupSettings p_settings)
        {
            readValue(p_buf, ref p_numPos, ref p_settings.numAxis16to01);
            readValue(p_buf, ref p_numPos, ref p_settings.numAxis32to17);
            readValue(p_buf, ref p_numPos, ref p_settings.numAxis48to33);
            readValue(p_buf, ref p_numPos, ref p_settings.numAxis64to49);
            readValue(p_buf, ref p_numPos, ref p_settings.numVirtualAxis16to01);
            readValue(p_buf, ref p_numPos, ref p_settings.numVirtualAxis32to17);
        }

        /// <summary>
        /// 同期制御設定を読み込む（createByteArray_SynchronizationControlSettings の並び）
        /// </summary>
        private int loadSynchronizationControlSettings(byte[] p_buf, ref ulong p_numNowPos)
        {
            return this.loadSection(p_buf, ref p_numNowPos, TFLConstants.en_DATA_DEFINE.enSYNCHRONIZATION_CONTROL_SETTINGS, ret =>
            {
                ulong numStart = 0;
                TFLSynchronizationControlSettings target = m_structSynchronizationControlSettings;
                readValue(ret, ref numStart, ref target.numManagementInformationDataIdentification);
                readValue(ret, ref numStart, ref target.numManagementInformationVersion);

                for (int i = 0; i < target.structSynchronizationSettingDataArray.Length; i++)
                {
                    readSynchronizationSettingData(ret, ref numStart, ref target.structSynchronizationSettingDataArray[i]);
                }
                for (int i = 0; i < target.structSynchronizationSettingDataVirtualAxisArray.Length; i++)
                {
                    readSynchronizationSettingData(ret, ref numStart, ref target.structSynchronizationSettingDataVirtualAxisArray[i]);
                }

                return (target.numManagementInformationDataIdentification == (UInt16)TFLConstants.en_DATA_IDENTIFICATION.SYNCHRONIZATION_CONTROL) ? 0 : -3;
            });
        }

        /// <summary>
        /// 1軸分の同期制御設定を読み込む
        /// </summary>
        private static void readSynchronizationSettingData(byte[] p_buf, ref ulong p_numPos, ref TFLSynchronizationControlSettings_SettingsData p_data)
        {
            readValue(p_buf, ref p_numPos, ref p_data.numCommonSynchronizationMasterAxis);
            readValue(p_buf, ref p_numPos, ref p_data.numDecelerationStopMethod);
            readValue(p_buf, ref p_numPos, ref p_data.numDecelerationStopTime);
            readValue(p_buf, ref p_numPos, ref p_data.numDifferenceValue);
            readValue(p_buf, ref p_numPos, ref p_data.numGroupOperatingMethod);
            readValue(p_buf, ref p_numPos, ref p_data.numCommonSynchronizationOutputFunctionSelection);
            readValue(p_buf, ref p_numPos, ref p_data.numElectronicGearMoleculesOfGearRatio);
            readValue(p_buf, ref p_numPos, ref p_data.numElectronicGearDenominatorOfGearRatio);
            readValue(p_buf, ref p_numPos, ref p_data.numElectronicGearChangeTimeOfGearRatio);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOnTriggerType);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOnEdgeSelection);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOffTriggerType);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOffEdgeSelection);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOffPhaseRatio);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOnMethod);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOnValue);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOnSlipMethod);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOnSlipTime);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOnSlipCurveSelection);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOffMethod);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOffValue);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOffSlipMethod);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOffSlipTime);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchOffSlipCurveSelection);
            readValue(p_buf, ref p_numPos, ref p_data.numClutchSynchronizationMasterCycle);
            readValue(p_buf, ref p_numPos, ref p_data.numElectronicCamControlSynchronizationMasterAxisPeriod);
            readValue(p_buf, ref p_numPos, ref p_data.numElectronicCamUseCamPatternNo);
            readValue(p_buf, ref p_numPos, ref p_data.numElectronicCamStroke);
            readValue(p_buf, ref p_numPos, ref p_data.numElectronicCamAdvanceAngleCorrectionReferenceAmount);
            readValue(p_buf, ref p_numPos, ref p_data.numElectronicCamAdvanceAngleCorrectionReferenceSpeed);
            readValue(p_buf, ref p_numPos, ref p_data.numElectronicCamAdvanceAngleCorrectionChangeTime);
        }

        /// <summary>
        /// AMP制御パラメータを読み込む（createByteArray_AmpParameterControl の並び）
        /// </summary>
        private int loadAmpParameterControl(byte[] p_buf, ref ulong p_numNowPos)
        {
            return this.loadSection(p_buf, ref p_numNowPos, TFLConstants.en_DATA_DEFINE.enAMP_PARAMETER_CONTROL, ret =>
            {
                ulong numStart = 0;
                TFLAmpParameterControl target = m_structAmpParameterControl;
                readValue(ret, ref numStart, ref target.numManagementInformationDataIdentification);
                readValue(ret, ref numStart, ref target.numManagementInformationVersion);
                readValue(ret, ref numStart, ref target.numAmpNo);
                readValue(ret, ref numStart, ref target.numControlFlag);
                readValue(ret, ref numStart, ref target.numStatus);
                readValue(ret, ref numStart, ref target.numMainIndexNo);
                readValue(ret, ref numStart, ref target.numSubindexNo);
                readValue(ret, ref numStart, ref target.numParameterData);

                return (target.numManagementInformationDataIdentification == (UInt16)TFLConstants.en_DATA_IDENTIFICATION.AMP_PARAMETER_CONTROL) ? 0 : -3;
            });
        }

        /// <summary>
        /// セキュリティデータを読み込む（createByteArray_SecurityData の並び）
        /// </summary>
        private int loadSecurityData(byte[] p_buf, ref ulong p_numNowPos)
        {
            return this.loadSection(p_buf, ref p_numNowPos, TFLConstants.en_DATA_DEFINE.enSECURITY_DATA, ret =>
            {
                ulong numStart = 0;
                m_structSecurityData = new TFLSecurityData();
                readValue(ret, ref numStart, ref m_structSecurityData.numRegistryDataCnt);
                if (64 < m_structSecurityData.numRegistryDataCnt)
                {
                    return -3;
                }
                for (int i = 0; i < m_structSecurityData.numRegistryDataCnt; i++)
                {
                    TFLSecurityData_Data data = new TFLSecurityData_Data();
                    readValue(ret, ref numStart, ref data.numRegistrationNo);
                    readValue(ret, ref numStart, ref data.numPermissionValue);
                    readValue(ret, ref numStart, ref data.numPermissionCondition);
                    readValue(ret, ref numStart, ref data.numPasswordByteCnt);
                    data.strPassword = readString(ret, ref numStart, data.numPasswordByteCnt);
                    readValue(ret, ref numStart, ref data.numCommentByteCnt);
                    data.strComment = readString(ret, ref numStart, data.numCommentByteCnt);
                    m_structSecurityData.structSecurityDataList.Add(data);
                }
                return 0;
            });
        }

        /// <summary>
        /// カムパターンを読み込む（createByteArray_CamPattern の並び）
        /// </summary>
        private int loadCamPattern(byte[] p_buf, ref ulong p_numNowPos)
        {
            return this.loadSection(p_buf, ref p_numNowPos, TFLConstants.en_DATA_DEFINE.enCAM_PATTERN, ret =>
            {
                ulong numStart = 0;
                return this.parseCamPattern(ret, ref numStart) ? 0 : -3;
            });
        }

        /// <summary>
        /// カムパターンの並びを解析する（ファイルとユニットで共通）
        /// </summary>
        private bool parseCamPattern(byte[] p_buf, ref ulong p_numPos)
        {
            TFLCamPattern target = m_structCamPattern;
            int camMax = (int)TFLConstants.en_CAM_PATTERN_INFORMATION.CAM_PATTERN_MAX;
            int sectionMax = (int)TFLConstants.en_CAM_PATTERN_INFORMATION.SECTION_MAX;

            readValue(p_buf, ref p_numPos, ref target.numManagementInformationDataIdentification);
            readValue(p_buf, ref p_numPos, ref target.numManagementInformationVersion);
            readValue(p_buf, ref p_numPos, ref target.numResolution);
            byte[] useFlag = readBytes(p_buf, ref p_numPos, target.byteUseCamFlag.Length);
            Array.Copy(useFlag, target.byteUseCamFlag, useFlag.Length);

            for (int camCnt = 0; camCnt < camMax; camCnt++)
            {
                readValue(p_buf, ref p_numPos, ref target.structCamPatternManagementInformationArray[camCnt].numSectionCnt);
                readValue(p_buf, ref p_numPos, ref target.structCamPatternManagementInformationArray[camCnt].numPhaseShift);
                if (sectionMax < target.structCamPatternManagementInformationArray[camCnt].numSectionCnt)
                {
                    return false;
                }
                for (int sec = 0; sec < sectionMax; sec++)
                {
                    TFLCamPattern_SectionData section = new TFLCamPattern_SectionData();
                    readValue(p_buf, ref p_numPos, ref section.numStartPhase);
                    readValue(p_buf, ref p_numPos, ref section.numDisplacement);
                    readValue(p_buf, ref p_numPos, ref section.numCamCurveNo);
                    readValue(p_buf, ref p_numPos, ref section.numReserve);
                    target.structCamPatternManagementInformationArray[camCnt].structSectionDataArray[sec] = section;
                }
            }

            //カム調整データ
            TFLCamPattern_AdjustData adjust = target.structCamAdjustSetingsData;
            readValue(p_buf, ref p_numPos, ref adjust.numAdustDataTotalCnt);
            for (int camCnt = 0; camCnt < camMax; camCnt++)
            {
                for (int sec = 0; sec < sectionMax; sec++)
                {
                    TFLCamPattern_AdjustDataSettingsSectionInformation info = new TFLCamPattern_AdjustDataSettingsSectionInformation();
                    readValue(p_buf, ref p_numPos, ref info.numAdustDataCnt);
                    readValue(p_buf, ref p_numPos, ref info.numReserve);
                    readValue(p_buf, ref p_numPos, ref info.numForAdjustDataOffset);
                    if (adjust.numAdustDataTotalCnt < (ulong)info.numForAdjustDataOffset + info.numAdustDataCnt)
                    {
                        return false;
                    }
                    adjust.structAdjustDataMagagemtInfomationArray[camCnt].structAdjustSectionInfoArray[sec] = info;
                }
            }

            adjust.structAdjustDataDetailList = new List<TFLCamPattern_AdjustDataDetail>();
            for (UInt32 i = 0; i < adjust.numAdustDataTotalCnt; i++)
            {
                TFLCamPattern_AdjustDataDetail detail = new TFLCamPattern_AdjustDataDetail();
                readValue(p_buf, ref p_numPos, ref detail.numPhasePoint);
                readValue(p_buf, ref p_numPos, ref detail.numReserve);
                readValue(p_buf, ref p_numPos, ref detail.numAdjustValue);
                adjust.structAdjustDataDetailList.Add(detail);
            }

            return target.numManagementInformationDataIdentification == (UInt16)TFLConstants.en_DATA_IDENTIFICATION.CAM_PATTERN;
        }

        #endregion
    }
}
