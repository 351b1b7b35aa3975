namespace CMIntegrator.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CMIntegrator.Models;
    using CMIntegrator.Properties;
    using CMIntegrator.ViewModels;

    /// <summary>
    /// 保存ファイルを扱うクラス（Documentとの変換）
    /// </summary>
    public partial class ProjectFileDataClass : IDisposable
    {
        #region 変換の定数

        /// <summary>
        /// トルク値（%）をファイルの値（0.1%単位）にする倍率
        /// </summary>
        private const double TORQUE_RATIO = 10.0;

        /// <summary>
        /// カム調整値（%）をファイルの値にする倍率
        /// </summary>
        private const double CAM_ADJUST_RATIO = 10000000.0;

        /// <summary>
        /// 同期用出力機能選択：電子ギア
        /// </summary>
        private const UInt16 SYNC_FUNCTION_GEAR = 0x0001;

        /// <summary>
        /// 同期用出力機能選択：クラッチ
        /// </summary>
        private const UInt16 SYNC_FUNCTION_CLUTCH = 0x0002;

        /// <summary>
        /// 同期用出力機能選択：電子カム
        /// </summary>
        private const UInt16 SYNC_FUNCTION_CAM = 0x0004;

        /// <summary>
        /// 同期用出力機能選択：進角補正
        /// </summary>
        private const UInt16 SYNC_FUNCTION_ADVANCE_ANGLE_CORRECTION = 0x0010;

        #endregion

        #region 変換の共通処理

        /// <summary>
        /// 変換の共通処理
        /// </summary>
        /// <param name="p_convert">変換処理</param>
        /// <returns>0:正常 -1:異常（例外が起きた）</returns>
        private static int convertSection(Action p_convert)
        {
            try
            {
                p_convert();
                return 0;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, false);
                return -1;
            }
        }

        /// <summary>
        /// MCシステム情報の使用軸（エンコーダ軸なら、エンコーダ軸も）のビットを立てる
        /// </summary>
        /// <param name="p_system">MCシステム情報</param>
        /// <param name="p_index">全軸の添字（0～95）</param>
        /// <param name="p_isEncoder">エンコーダ軸ならtrue</param>
        private static void setUseAxisBit(TFLMcSystem p_system, int p_index, bool p_isEncoder)
        {
            bool isVirtual = (64 <= p_index);
            int bitNo = isVirtual ? p_index - 64 : p_index;
            setBit(isVirtual ? p_system.numUseVirtualAxisArray : p_system.numUseAxisArray, bitNo);
            if (p_isEncoder)
            {
                setBit(isVirtual ? p_system.numEncoderVirtualAxisArray : p_system.numEncoderAxisArray, bitNo);
            }
        }

        #endregion

        #region Document → プロジェクトデータ

        /// <summary>
        /// MCヘッダ情報への変換
        /// </summary>
        private int convertFromDocument_McHeader(Document p_DocData)
        {
            m_structMCHeader.numMcuModelInfo = (UInt16)App.KISYU_CD;
            m_structMCHeader.numFirmwareVersion = App.FIRM_VERSION_CMI;
            return 0;
        }

        /// <summary>
        /// MCシステム情報（機種と軸構成）への変換
        /// </summary>
        private int convertFromDocument_McSystem(Document p_DocData)
        {
            return convertSection(() =>
            {
                TFLMcSystem target = m_structMcSystem;
                target.numKisyuCode = (UInt16)App.KISYU_CD;
                target.numFirmwareVersion = App.FIRM_VERSION_CMI;

                foreach (Axis axis in p_DocData.AxisList)
                {
                    int index = axisNoToIndex(axis.No);
                    if (index < 0)
                    {
                        continue;
                    }

                    //使用軸、エンコーダ軸
                    setUseAxisBit(target, index, axis.AxisType == CommonConst.SlaveType.Encordor);

                    //位置決めテーブル数
                    target.numPositioningTableCountArray[index] = (UInt16)Math.Min(axis.PositioningTableCount, (int)TFLConstants.en_POSITIONING_TABLE_INFORMATION.POSITIONING_TABLE_MAX);
                }

                //補間グループの構成軸（並び順のまま）
                int groupMax = (int)TFLConstants.en_AXIS_INFORMATION.INTERPOLATION_GROUP_MAX;
                int groupAxisMax = (int)TFLConstants.en_AXIS_INFORMATION.INTERPOLATION_GROUP_AXIS_MAX;
                if (p_DocData.SupplementGroupList != null)
                {
                    for (int groupIndex = 0; groupIndex < p_DocData.SupplementGroupList.Count && groupIndex < groupMax; groupIndex++)
                    {
                        AxisList groupAxes = p_DocData.SupplementGroupList[groupIndex].AxisList;
                        for (int k = 0; k < groupAxes.Count && k < groupAxisMax; k++)
                        {
                            int axisNo = groupAxes[k].No;
                            target.numInterpolationGroupAxisNoArray[groupIndex * groupAxisMax + k] = (UInt16)((0 < axisNo) ? axisNo : 0);
                        }
                    }
                }

                //MC共通設定のうちユニットに送らない項目
                target.numToolOperationMonitorTime = (UInt16)p_DocData.McCommon.TooloperationMonitorTime;
                target.numNodeAddressDiscrimination = (UInt16)p_DocData.McCommon.NodeAddressDiscrimination;
                target.numRevisionCheck = (UInt16)p_DocData.McCommon.Revisioncheck;
                target.numEcPacketRequestFlag = (UInt16)p_DocData.McCommon.EcpacketReqflg;
                target.numEcPacketMonitorRun = (UInt16)p_DocData.McCommon.EcpacketMonitorRun;
            });
        }

        /// <summary>
        /// 軸設定コメントへの変換
        /// </summary>
        private int convertFromDocument_AxisComment(Document p_DocData)
        {
            return convertSection(() =>
            {
                m_structAxisCommentList = new List<TFLAxisComment>();
                foreach (Axis axis in p_DocData.AxisList)
                {
                    if (axisNoToIndex(axis.No) < 0 || string.IsNullOrEmpty(axis.Comment))
                    {
                        continue;
                    }
                    TFLAxisComment comment = new TFLAxisComment();
                    comment.numAxisNo = (UInt16)axis.No;
                    comment.strComment = axis.Comment;
                    comment.numCommentByteCnt = (UInt16)System.Text.Encoding.Unicode.GetByteCount(axis.Comment);
                    m_structAxisCommentList.Add(comment);
                }
            });
        }

        /// <summary>
        /// 位置決め用パラメータコメントへの変換
        /// </summary>
        private int convertFromDocument_PositioningComment(Document p_DocData)
        {
            return convertSection(() =>
            {
                m_structPositioningCommentList = new List<TFLPositioningComment>();
                foreach (Axis axis in p_DocData.AxisList)
                {
                    if (axisNoToIndex(axis.No) < 0 || axis.Positioning == null)
                    {
                        continue;
                    }
                    foreach (Positioning positioning in axis.Positioning.Positionings)
                    {
                        if (string.IsNullOrEmpty(positioning.Comment))
                        {
                            continue;
                        }
                        TFLPositioningComment comment = new TFLPositioningComment();
                        comment.numAxisNo = (UInt16)axis.No;
                        comment.numTableNo = (UInt16)positioning.TableNo;
                        comment.strComment = positioning.Comment;
                        comment.numCommentByteCnt = (UInt16)System.Text.Encoding.Unicode.GetByteCount(positioning.Comment);
                        m_structPositioningCommentList.Add(comment);
                    }
                }
            });
        }

        /// <summary>
        /// MC共通設定情報（軸グループ、速度・トルク制限、繰返し回数、システム動作設定）への変換
        /// </summary>
        private int convertFromDocument_MemoryMapCommon(Document p_DocData)
        {
            return convertSection(() =>
            {
                TFLMemoryMapCommonArea target = m_structMemoryMapCommonArea;

                //補間グループ設定
                int groupMax = (int)TFLConstants.en_AXIS_INFORMATION.INTERPOLATION_GROUP_MAX;
                if (p_DocData.SupplementGroupList != null)
                {
                    for (int groupIndex = 0; groupIndex < p_DocData.SupplementGroupList.Count && groupIndex < groupMax; groupIndex++)
                    {
                        TFLMemoryMapCommonArea_AxisGroupSettings groupSettings = new TFLMemoryMapCommonArea_AxisGroupSettings();
                        foreach (AxisBase groupAxis in p_DocData.SupplementGroupList[groupIndex].AxisList)
                        {
                            if (0 < groupAxis.No)
                            {
                                setAxisGroupBit(ref groupSettings, groupAxis.No);
                            }
                        }
                        target.structInterpolationGroupSettingsArray[groupIndex] = groupSettings;
                    }
                }

                //独立軸設定、軸ごとの設定
                TFLMemoryMapCommonArea_AxisGroupSettings independent = new TFLMemoryMapCommonArea_AxisGroupSettings();
                UInt16[] speedFlags = new UInt16[4];
                UInt16[] torqueFlags = new UInt16[4];
                foreach (Axis axis in p_DocData.AxisList)
                {
                    int index = axisNoToIndex(axis.No);
                    if (index < 0)
                    {
                        continue;
                    }
                    if (!axis.IsSupplementMode)
                    {
                        setAxisGroupBit(ref independent, axis.No);
                    }

                    //位置決めテーブル繰返し回数
                    target.numPositioningTableRepeatCountArray[index] = (UInt16)axis.Parameter.PositioningRepeatCount;

                    //速度制限、トルク制限（実軸のみ）
                    if (index < 64)
                    {
                        if (axis.Parameter.SpeedLimitFlag == AxisParameter.LimitEnabledFlag.Enabled)
                        {
                            setBit(speedFlags, index);
                        }
                        target.numSpeedLimitValueArray[index] = axis.Parameter.SpeedLimit;

                        if (axis.Parameter.TorqueLimitFlag == AxisParameter.LimitEnabledFlag.Enabled)
                        {
                            setBit(torqueFlags, index);
                        }
                        target.numTorqueLimitValueArray[index] = (UInt16)Math.Round(axis.Parameter.TorqueLimit * TORQUE_RATIO);
                    }
                }
                target.structIndependentAxisSettings = independent;
                target.numSpeedLimitEnabledFlagAxis16to01 = speedFlags[0];
                target.numSpeedLimitEnabledFlagAxis32to17 = speedFlags[1];
                target.numSpeedLimitEnabledFlagAxis48to33 = speedFlags[2];
                target.numSpeedLimitEnabledFlagAxis64to49 = speedFlags[3];
                target.numTorqueLimitEnabledFlagAxis16to01 = torqueFlags[0];
                target.numTorqueLimitEnabledFlagAxis32to17 = torqueFlags[1];
                target.numTorqueLimitEnabledFlagAxis48to33 = torqueFlags[2];
                target.numTorqueLimitEnabledFlagAxis64to49 = torqueFlags[3];

                //システム動作設定
                McCommonSetting mcCommon = p_DocData.McCommon;
                target.numSystemOperationSettingsAmpControlMode = (UInt16)mcCommon.RunPrgAction;
                target.numSystemOperationSettingsEtherCatCommunicationCycle = (UInt16)mcCommon.EtherCatCommcycle;
                target.numSystemOperationSettingsAllParticipationWaitingTime = (UInt16)mcCommon.AllParticipationWaitingTime;
                target.numSystemOperationSettingsPdoErrorDecisionCountThreshold = (UInt16)mcCommon.PdoErrDecisionCountThreshold;
                target.numSystemOperationSettingsOperationOfDecelerationStopOp = (UInt16)mcCommon.DelayStopOperation;

                //MCシステム動作設定：画面の項目のビットだけを置き換える
                UInt16 settings = target.numSystemOperationSettingsMcSystemOperationSettings;
                settings = setOperationBit(settings, CPrmSystemOperationSettings.MCSOPRMF_ERROR_OCCUR_OPERATION, mcCommon.ErroroccurOperation == McCommonSetting.ErrorOperation.StopAllaxe);
                settings = setOperationBit(settings, CPrmSystemOperationSettings.MCSOPRMF_NOTIFY_ABNORMALITY, mcCommon.NotifyAbnormalityToCpuUnit == McCommonSetting.NotifyAbnormality.ToNotify);
                settings = setOperationBit(settings, CPrmSystemOperationSettings.MCSOPRMF_INTERPOLATION_P_POINT_OPERATION, mcCommon.InterpolationOperationControlPPointOperation == McCommonSetting.InterpolationOperationControl.DisallowDirectionDeviation);
                settings = setOperationBit(settings, CPrmSystemOperationSettings.MCSOPRMF_MONITOR_VALUE_SIZE, mcCommon.MonitorValueSize == McCommonSetting.ValueWordSize.SizeIs2word);
                target.numSystemOperationSettingsMcSystemOperationSettings = settings;
            });
        }

        /// <summary>
        /// MCシステム動作設定のビットを設定する
        /// </summary>
        private static UInt16 setOperationBit(UInt16 p_value, CPrmSystemOperationSettings p_bit, bool p_isOn)
        {
            UInt16 mask = (UInt16)(1 << (int)p_bit);
            return p_isOn ? (UInt16)(p_value | mask) : (UInt16)(p_value & ~mask);
        }

        /// <summary>
        /// MCシステム動作設定のビットを取得する
        /// </summary>
        private static bool getOperationBit(UInt16 p_value, CPrmSystemOperationSettings p_bit)
        {
            return (p_value & (1 << (int)p_bit)) != 0;
        }

        /// <summary>
        /// 位置決め関連情報（軸パラメータと位置決めテーブル）への変換
        /// </summary>
        private int convertFromDocument_Positioning(Document p_DocData)
        {
            return convertSection(() =>
            {
                foreach (Axis axis in p_DocData.AxisList)
                {
                    TFLPositioning_AxisSettings settings;
                    if (!this.getAxisSettings(axis.No, out settings))
                    {
                        continue;
                    }

                    this.convertFromAxisParameter(axis.Parameter, ref settings);

                    //位置決めテーブル：補間の副軸は主軸のテーブルに自軸の移動量・補助点を持つ
                    Axis mainAxis = axis;
                    if (axis.IsSupplementMode && axis.Positioning.IsSupplementSubAxis)
                    {
                        mainAxis = p_DocData.AxisList.GetSupplementMainAxis(axis) ?? axis;
                    }

                    List<TFLPositioning_AxisSettings_TableData> tableList = createEmptyTableList();
                    int tableCount = Math.Min(mainAxis.Positioning.Positionings.Count, tableList.Count);
                    for (int j = 0; j < tableCount; j++)
                    {
                        Positioning positioning = mainAxis.Positioning.Positionings[j];
                        MovesAuxiliary moves = positioning.MovesAuxiliary;
                        if (mainAxis != axis && j < axis.Positioning.Positionings.Count)
                        {
                            moves = axis.Positioning.Positionings[j].MovesAuxiliary;
                        }
                        tableList[j] = convertFromPositioning(positioning, moves, (UInt16)axis.Parameter.PositioningRepeatCount);
                    }
                    settings.structPositioningTableDataList = tableList;

                    this.setAxisSettings(axis.No, settings);
                }
            });
        }

        /// <summary>
        /// 軸パラメータを軸設定に変換する
        /// </summary>
        private void convertFromAxisParameter(AxisParameter p_param, ref TFLPositioning_AxisSettings p_settings)
        {
            p_settings.numStationAddress = p_param.StationAddress;
            p_settings.numUnitSettings = (UInt16)p_param.UnitSetting;
            p_settings.numNumberOfPulsesPerOneRound = p_param.PulseCount;
            p_settings.numQuantityOfMovementPerOneRound = p_param.MoveDistance;

            //ソフトリミット
            p_settings.numSoftlimitEnabled = (UInt16)(((int)p_param.SoftLimitPositioningEnabled & 1)
                                                    | (((int)p_param.SoftLimitOriginReturnEnabled & 1) << 1)
                                                    | (((int)p_param.SoftLimitJogEnabled & 1) << 2));
            p_settings.numSoftlimitUpperLimit = p_param.SoftLimitMax;
            p_settings.numSoftlimitLowerLimit = p_param.SoftLimitMin;

            //補助出力
            p_settings.numAuxiliaryOutputMode = (UInt16)(((int)p_param.AuxiliaryOutput & 0xFF) | ((p_param.AuxiliaryOutputTime & 0xFF) << 8));
            p_settings.numAuxiliaryOutputDelayRatio = (UInt16)p_param.AuxiliaryOutputDelayRatio;

            //アンプ動作設定（回転方向、リミット、入力論理）
            p_settings.numAmpOperationSettings = (UInt16)(((int)p_param.CwCcwDirectionSetting & 1)
                                                        | (((int)p_param.LimitSwitch & 1) << 1)
                                                        | (((int)p_param.LimitSwitchConnection & 1) << 2)
                                                        | (((int)p_param.LimitPlusLogic & 1) << 4)
                                                        | (((int)p_param.LimitMinusLogic & 1) << 5)
                                                        | (((int)p_param.OriginLogic & 1) << 6)
                                                        | (((int)p_param.NearOriginLogic & 1) << 7));

            //移動量確認
            p_settings.numMoveDistanceCheckOperation = (UInt16)p_param.MoveDistanceCheckOperation;
            p_settings.numMoveDistanceCheckPulse = p_param.MoveDistanceCheckPulse;
            p_settings.numMoveDistanceCheckCorrectionMolecule = p_param.MoveDistanceCheckCorrectionMolecule;
            p_settings.numMoveDistanceCheckCorrectionDenominator = p_param.MoveDistanceCheckCorrectionDenominator;
            p_settings.numMoveDistanceCheckInterval = p_param.MoveDistanceCheckInterval;
            p_settings.numStartUpSpeed = p_param.StartUpSpeed;

            //完了幅
            p_settings.numCompletionWidthCheckTime = (UInt16)p_param.CompletionWidthCheckTime;
            p_settings.numCompletionWidth = p_param.CompletionWidth;

            //モニタ値エラー判定（トルク:bit0,4 実速度:bit1,5 実速度判定値単位:bit8）
            p_settings.numMonitorValueErrorSettings = (UInt16)(((int)p_param.TorqueJudgementFlag & 0x11)
                                                             | (((int)p_param.ActualSpeedJudgementFlag & 0x11) << 1)
                                                             | (((int)p_param.ActualSpeedJudgementValueUnit & 1) << 8));
            p_settings.numTorqueJudgmentValue = (UInt16)Math.Round(p_param.TorqueJudgementValue * TORQUE_RATIO);
            p_settings.numActualSpeedJudgmentValue = p_param.ActualSpeedJudgementValue;

            //原点復帰
            p_settings.numOriginReturnSettingsCode = (UInt16)p_param.OriginReturnCode;
            p_settings.numOriginReturnDirection = (UInt16)p_param.OriginReturnDirection;
            p_settings.numOriginReturnAccelarationTime = (UInt16)p_param.OriginReturnSpeedUpTime;
            p_settings.numOriginReturnDecelerationTime = (UInt16)p_param.OriginReturnSpeedDownTime;
            p_settings.numOriginReturnTargetSpeed = p_param.OriginReturnTargetSpeed;
            p_settings.numOriginReturnCreepSpeed = p_param.OriginReturnCreepSpeed;
            p_settings.numOriginReturnDeviationCounterClearTime = (UInt16)p_param.OriginReturnDeviationCounterClearTime;
            p_settings.numOriginReturnContactStopperTorqueJudgmentValue = (UInt16)p_param.ContactStopperTorqueJudgmentValue;
            p_settings.numOriginReturnContactStopperJudgmentTime = (UInt16)p_param.ContactStopperJudgmentTime;
            p_settings.numOriginCoordinateValue = p_param.OriginReturnPosition;

            //JOG
            p_settings.numJogOperationSettingsCode = (UInt16)p_param.JogSpeedUpDownPattern;
            p_settings.numJogOperationAccelarationTime = (UInt16)p_param.JogSpeedUpTime;
            p_settings.numJogOperationDecelerationTime = (UInt16)p_param.JogSpeedDownTime;
            p_settings.numJogOperationTargetSpeed = p_param.JogTargetSpeed;
            p_settings.numQuantityOfMovementInching = p_param.InchingMoveDistance;

            //停止
            p_settings.numEmergencyStopDecelerationTime = (UInt16)p_param.EmergencyStopSpeedDownTime;
            p_settings.numLimitStopDecelerationTime = (UInt16)p_param.LimitStopSpeedDownTime;
            p_settings.numErrorStopDecelerationTime = (UInt16)p_param.ErrorStopSpeedDownTime;

            //J点
            p_settings.numJpointControlCode = (UInt16)p_param.JPointOperationSetting;
            p_settings.numJpointAccelarationTime = (UInt16)p_param.JPointSpeedUpTime;
            p_settings.numJpointDecelerationTime = (UInt16)p_param.JPointSpeedDownTime;
            p_settings.numJpointTargetSpeed = p_param.JPointTargetSpeed;

            //T点
            p_settings.numTpointTorqueRamp = p_param.TPointTorqueRamp;
            p_settings.numTpointMovementDirection = (UInt16)p_param.TPointMovementDirection;
            p_settings.numTpointTargetTorqueValue = (UInt16)Math.Round(p_param.TPointTargetTorque * TORQUE_RATIO);
            p_settings.numTPointTorqueControlCode = (UInt16)p_param.TPointTorqueControlCode;
        }

        /// <summary>
        /// 位置決めテーブル1件を変換する
        /// </summary>
        private static TFLPositioning_AxisSettings_TableData convertFromPositioning(Positioning p_positioning, MovesAuxiliary p_moves, UInt16 p_repeatCount)
        {
            TFLPositioning_AxisSettings_TableData table = new TFLPositioning_AxisSettings_TableData();
            table.numControlCode = (UInt16)(((int)p_positioning.ControlMethod & 0x0F)
                                          | (((int)p_positioning.SpeedUpDownPattern & 0x0F) << 4)
                                          | (((int)p_positioning.SupplementAction & 0xFF) << 8));
            table.numOperrationPattern = (UInt16)p_positioning.OperationPattern;
            table.numPositioningAccelerationTime = (UInt16)p_positioning.SpeedUpTime;
            table.numPositioningDecelerationTime = (UInt16)p_positioning.SpeedDownTime;
            table.numPositioningTargetSpeed = (UInt32)p_positioning.TargetSpeed;
            table.numPositioningMovementQuantity = p_moves.MoveDistance;
            table.numAuxiliaryPoint = p_moves.AuxiliaryPoint;
            table.numDwellTime = (UInt16)p_positioning.DwellTime;
            table.numAuxiliaryOutputCode = (UInt16)p_positioning.AuxiliaryOutput;
            table.numRepeatCount = p_repeatCount;
            return table;
        }

        /// <summary>
        /// 同期制御関連情報への変換
        /// </summary>
        private int convertFromDocument_SynchronizationControlSettings(Document p_DocData)
        {
            return convertSection(() =>
            {
                foreach (Axis axis in p_DocData.AxisList)
                {
                    int index = axisNoToIndex(axis.No);
                    if (index < 0 || axis.SynchronismParameter == null)
                    {
                        continue;
                    }

                    SynchronismParameter sync = axis.SynchronismParameter;
                    TFLSynchronizationControlSettings_SettingsData data = new TFLSynchronizationControlSettings_SettingsData();

                    //共通
                    data.numCommonSynchronizationMasterAxis = (UInt16)sync.MasterAxisNo;
                    data.numDecelerationStopMethod = (UInt16)sync.DecelerationStopMethod;
                    data.numDecelerationStopTime = (UInt16)sync.DecelerationStopTime;
                    data.numDifferenceValue = sync.DifferenceValue;
                    data.numGroupOperatingMethod = (UInt16)sync.GroupOperatingMethod;

                    UInt16 function = 0;
                    if (sync.ElectronicGearSetting.IsUse) { function |= SYNC_FUNCTION_GEAR; }
                    if (sync.ClutchSetting.IsUse) { function |= SYNC_FUNCTION_CLUTCH; }
                    if (sync.ElectronicCamSetting.IsUse) { function |= SYNC_FUNCTION_CAM; }
                    if (sync.ElectronicCamSetting.IsAdvanceAngleCorrectionUse) { function |= SYNC_FUNCTION_ADVANCE_ANGLE_CORRECTION; }
                    data.numCommonSynchronizationOutputFunctionSelection = function;

                    //電子ギア
                    data.numElectronicGearMoleculesOfGearRatio = sync.ElectronicGearSetting.GearRatioMolecule;
                    data.numElectronicGearDenominatorOfGearRatio = sync.ElectronicGearSetting.GearRatioDenominator;
                    data.numElectronicGearChangeTimeOfGearRatio = (UInt16)sync.ElectronicGearSetting.GearRatioChangeTime;

                    //クラッチ
                    ClutchSetting clutch = sync.ClutchSetting;
                    data.numClutchOnTriggerType = (UInt16)clutch.OnTrigger;
                    data.numClutchOnEdgeSelection = (UInt16)clutch.OnEdgeSelect;
                    data.numClutchOnMethod = (UInt16)clutch.OnMethod;
                    data.numClutchOnSlipMethod = (UInt16)clutch.OnSlipMethod;
                    data.numClutchOnSlipTime = (UInt16)clutch.OnSlipTime;
                    data.numClutchOnSlipCurveSelection = (UInt16)clutch.OnSlipCurve;
                    data.numClutchOffTriggerType = (UInt16)clutch.OffTrigger;
                    data.numClutchOffEdgeSelection = (UInt16)clutch.OffEdgeSelect;
                    data.numClutchOffPhaseRatio = (UInt16)clutch.OffPhaseRatio;
                    data.numClutchOffMethod = (UInt16)clutch.OffMethod;
                    data.numClutchOffSlipMethod = (UInt16)clutch.OffSlipMethod;
                    data.numClutchOffSlipTime = (UInt16)clutch.OffSlipTime;
                    data.numClutchOffSlipCurveSelection = (UInt16)clutch.OffSlipCurve;

                    //電子カム
                    ElectronicCamSetting cam = sync.ElectronicCamSetting;
                    data.numElectronicCamControlSynchronizationMasterAxisPeriod = (UInt32)cam.SynchronizationMasterCycle;
                    data.numElectronicCamUseCamPatternNo = (UInt16)cam.CamPatternNo;
                    data.numElectronicCamStroke = cam.CamStroke;
                    data.numElectronicCamAdvanceAngleCorrectionReferenceAmount = cam.AdvanceAngleCorrectionReferenceAmount;
                    data.numElectronicCamAdvanceAngleCorrectionReferenceSpeed = (UInt32)cam.AdvanceAngleCorrectionReferenceSpeed;
                    data.numElectronicCamAdvanceAngleCorrectionChangeTime = (UInt16)cam.AdvanceAngleCorrectionChangeTime;

                    setByAxisIndex(m_structSynchronizationControlSettings.structSynchronizationSettingDataArray,
                        m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray, index, data);
                }
            });
        }

        /// <summary>
        /// AMP制御パラメータ情報への変換（画面の設定は無く、識別子とバージョンのみ）
        /// </summary>
        private int convertFromDocument_AmpParameterControl(Document p_DocData)
        {
            m_structAmpParameterControl.numAmpNo = 0;
            m_structAmpParameterControl.numControlFlag = 0;
            m_structAmpParameterControl.numStatus = 0;
            m_structAmpParameterControl.numMainIndexNo = 0;
            m_structAmpParameterControl.numSubindexNo = 0;
            m_structAmpParameterControl.numParameterData = 0;
            return 0;
        }

        /// <summary>
        /// カム機能情報への変換
        /// </summary>
        private int convertFromDocument_CamPattern(Document p_DocData)
        {
            return convertSection(() =>
            {
                CamPatternSettingViewModelList camList = p_DocData.CamPatternView.CamPatternSettingVML;
                int sectionMax = (int)TFLConstants.en_CAM_PATTERN_INFORMATION.SECTION_MAX;
                int camMax = (int)TFLConstants.en_CAM_PATTERN_INFORMATION.CAM_PATTERN_MAX;

                m_structCamPattern.numResolution = camList.Resolution;
                Array.Clear(m_structCamPattern.byteUseCamFlag, 0, m_structCamPattern.byteUseCamFlag.Length);

                TFLCamPattern_AdjustData adjust = m_structCamPattern.structCamAdjustSetingsData;
                adjust.structAdjustDataDetailList = new List<TFLCamPattern_AdjustDataDetail>();

                foreach (CamPatternViewModel camVm in camList.CamPatternList.OrderBy(x => x.CamNumber))
                {
                    int camIndex = camVm.CamNumber - 1;
                    if (camIndex < 0 || camMax <= camIndex)
                    {
                        continue;
                    }
                    CCam cam = camVm.Cam;

                    //使用カム
                    m_structCamPattern.byteUseCamFlag[camIndex / 8] |= (byte)(1 << (camIndex % 8));

                    //セクション
                    TFLCamPattern_PatternManagementInformation info = m_structCamPattern.structCamPatternManagementInformationArray[camIndex];
                    info.numSectionCnt = (UInt16)Math.Min(cam.GetSectionNum(), sectionMax);
                    info.numPhaseShift = (UInt16)cam.PhaseShift;
                    for (int sec = 0; sec < sectionMax; sec++)
                    {
                        TFLCamPattern_SectionData section = new TFLCamPattern_SectionData();
                        if (sec < info.numSectionCnt)
                        {
                            section.numStartPhase = cam.SectionDataInnerArray[sec].startPhase;
                            section.numDisplacement = cam.SectionDataInnerArray[sec].displacement;
                            section.numCamCurveNo = cam.SectionDataInnerArray[sec].lineKind;
                        }
                        info.structSectionDataArray[sec] = section;
                    }
                    m_structCamPattern.structCamPatternManagementInformationArray[camIndex] = info;

                    //カム調整データ：計算値と異なる補正値を区間ごとに持つ
                    List<double> calcArray = cam.GetCalcArray();
                    List<double> adjustArray = cam.GetAdjustArray();
                    for (int sec = 0; sec < sectionMax; sec++)
                    {
                        TFLCamPattern_AdjustDataSettingsSectionInformation sectionInfo = new TFLCamPattern_AdjustDataSettingsSectionInformation();
                        sectionInfo.numForAdjustDataOffset = (UInt32)adjust.structAdjustDataDetailList.Count;
                        if (sec < info.numSectionCnt && cam.IsDiffPositionDoubleForSection(sec))
                        {
                            int start = cam.GetSectionStartPhasePoint(sec);
                            int end = start + (int)cam.GetSectionDataNum(sec);
                            for (int point = start; point < end && point < adjustArray.Count; point++)
                            {
                                if (adjustArray[point] == calcArray[point])
                                {
                                    continue;
                                }
                                TFLCamPattern_AdjustDataDetail detail = new TFLCamPattern_AdjustDataDetail();
                                detail.numPhasePoint = (UInt16)point;
                                detail.numAdjustValue = (Int32)Math.Round(adjustArray[point] * CAM_ADJUST_RATIO, MidpointRounding.AwayFromZero);
                                adjust.structAdjustDataDetailList.Add(detail);
                            }
                        }
                        sectionInfo.numAdustDataCnt = (UInt32)adjust.structAdjustDataDetailList.Count - sectionInfo.numForAdjustDataOffset;
                        adjust.structAdjustDataMagagemtInfomationArray[camIndex].structAdjustSectionInfoArray[sec] = sectionInfo;
                    }
                }
                adjust.numAdustDataTotalCnt = (UInt32)adjust.structAdjustDataDetailList.Count;
            });
        }

        #endregion

        #region プロジェクトデータ → Document

        /// <summary>
        /// 軸設定初期化：機種と軸構成（使用軸、軸種別、補間グループ、テーブル数）からDocumentの軸リストを作り直す
        /// </summary>
        private int convertToDocument_InitializeAxis(Document p_DocData)
        {
            return convertSection(() =>
            {
                TFLMcSystem system = m_structMcSystem;

                //機種
                if (system.numKisyuCode != 0)
                {
                    CommonFunc.InitialKisyuInfo((short)system.numKisyuCode);
                }

                //使用軸
                AxisList axisList = new AxisList();
                List<AxisTypeSetting> realTypes = new List<AxisTypeSetting>();
                List<AxisTypeSetting> virtualTypes = new List<AxisTypeSetting>();
                for (int index = 0; index < 96; index++)
                {
                    bool isVirtual = (64 <= index);
                    int bitNo = isVirtual ? index - 64 : index;
                    bool isUse = isVirtual ? CommonFunc.checkBitFlag(system.numUseVirtualAxisArray, (ushort)bitNo) : CommonFunc.checkBitFlag(system.numUseAxisArray, (ushort)bitNo);
                    bool isEncoder = isVirtual ? CommonFunc.checkBitFlag(system.numEncoderVirtualAxisArray, (ushort)bitNo) : CommonFunc.checkBitFlag(system.numEncoderAxisArray, (ushort)bitNo);

                    //軸種別設定（機種の軸数まで）
                    if ((!isVirtual && bitNo < App.MAX_AXIS) || (isVirtual && bitNo < App.MAX_VIRTUAL_AXIS))
                    {
                        AxisTypeSetting typeSetting = new AxisTypeSetting();
                        typeSetting.AxisNo = bitNo + 1;
                        typeSetting.IsVirtualAxis = isVirtual;
                        typeSetting.IsUseAxis = isUse;
                        typeSetting.IsEncordor = isUse && isEncoder;
                        if (isVirtual)
                        {
                            virtualTypes.Add(typeSetting);
                        }
                        else
                        {
                            realTypes.Add(typeSetting);
                        }
                    }

                    if (!isUse)
                    {
                        continue;
                    }

                    int axisNo = indexToAxisNo(index);
                    string axisName = isVirtual
                        ? string.Format(Resources.CM0000_00_00220, bitNo + 1)
                        : string.Format(Resources.CM0000_00_00230, bitNo + 1);
                    Axis axis = new Axis(axisNo, axisName);
                    axis.AxisType = isEncoder ? CommonConst.SlaveType.Encordor : CommonConst.SlaveType.Servo;

                    //位置決めテーブル
                    int tableCount = system.numPositioningTableCountArray[index];
                    if (tableCount <= 0)
                    {
                        tableCount = App.MAX_TABLE_COUNT;
                    }
                    axis.Positioning.InitializePositioningTable(tableCount);
                    axis.PositioningTableCount = tableCount;

                    axisList.Add(axis);
                }

                //補間グループ
                SupplementGroupList groupList = new SupplementGroupList();
                int groupAxisMax = (int)TFLConstants.en_AXIS_INFORMATION.INTERPOLATION_GROUP_AXIS_MAX;
                for (int groupIndex = 0; groupIndex < groupList.Count && groupIndex < (int)TFLConstants.en_AXIS_INFORMATION.INTERPOLATION_GROUP_MAX; groupIndex++)
                {
                    SupplementGroup group = groupList[groupIndex];
                    for (int k = 0; k < groupAxisMax; k++)
                    {
                        int axisNo = system.numInterpolationGroupAxisNoArray[groupIndex * groupAxisMax + k];
                        Axis groupAxis = null;
                        if (0 < axisNo)
                        {
                            axisList.GetMainAxis(axisNo, out groupAxis);
                        }
                        if (groupAxis == null)
                        {
                            groupAxis = new Axis(-1, string.Empty, string.Empty);
                        }
                        else
                        {
                            groupAxis.SupplementGroup = group;
                        }
                        if (k < group.AxisList.Count)
                        {
                            group.AxisList[k] = groupAxis;
                        }
                        else
                        {
                            group.AxisList.Add(groupAxis);
                        }
                    }
                }
                axisList.MakeSupplementAxis();

                p_DocData.AxisList = axisList;
                p_DocData.SupplementGroupList = groupList;
                p_DocData.AxisType_RealAxes = realTypes;
                p_DocData.AxisType_VirtualAxes = virtualTypes;
            });
        }

        /// <summary>
        /// MCヘッダ情報：機種が分からないファイルは読めない
        /// </summary>
        private int convertToDocument_McHeader(Document p_DocData)
        {
            short kisyuCode = (short)m_structMcSystem.numKisyuCode;
            if (kisyuCode == 0)
            {
                kisyuCode = (short)m_structMCHeader.numMcuModelInfo;
            }
            return CommonFunc.IsValidModelCode(kisyuCode) ? 0 : -1;
        }

        /// <summary>
        /// システム設定情報（MC共通設定のうちユニットに送らない項目）
        /// </summary>
        private int convertToDocument_McSystem(Document p_DocData)
        {
            return convertSection(() =>
            {
                McCommonSetting mcCommon = p_DocData.McCommon;
                if (m_structMcSystem.numToolOperationMonitorTime != 0)
                {
                    mcCommon.TooloperationMonitorTime = m_structMcSystem.numToolOperationMonitorTime;
                }
                mcCommon.NodeAddressDiscrimination = (McCommonSetting.EnumNodeAddressDiscrimination)m_structMcSystem.numNodeAddressDiscrimination;
                mcCommon.Revisioncheck = (McCommonSetting.RevisionCheck)m_structMcSystem.numRevisionCheck;
                mcCommon.EcpacketReqflg = (McCommonSetting.EnabledDisabled)m_structMcSystem.numEcPacketRequestFlag;
                mcCommon.EcpacketMonitorRun = (McCommonSetting.ExecuteUnExecute)m_structMcSystem.numEcPacketMonitorRun;
            });
        }

        /// <summary>
        /// 軸設定コメント
        /// </summary>
        private int convertToDocument_AxisComment(Document p_DocData)
        {
            return convertSection(() =>
            {
                foreach (TFLAxisComment comment in m_structAxisCommentList)
                {
                    Axis axis;
                    p_DocData.AxisList.GetMainAxis(comment.numAxisNo, out axis);
                    if (axis != null)
                    {
                        axis.Comment = comment.strComment;
                    }
                }
            });
        }

        /// <summary>
        /// MC共通設定情報（速度・トルク制限、繰返し回数、システム動作設定）
        /// </summary>
        private int convertToDocument_MemoryMapCommon(Document p_DocData)
        {
            return convertSection(() =>
            {
                TFLMemoryMapCommonArea source = m_structMemoryMapCommonArea;
                UInt16[] speedFlags = new UInt16[]
                {
                    source.numSpeedLimitEnabledFlagAxis16to01, source.numSpeedLimitEnabledFlagAxis32to17,
                    source.numSpeedLimitEnabledFlagAxis48to33, source.numSpeedLimitEnabledFlagAxis64to49,
                };
                UInt16[] torqueFlags = new UInt16[]
                {
                    source.numTorqueLimitEnabledFlagAxis16to01, source.numTorqueLimitEnabledFlagAxis32to17,
                    source.numTorqueLimitEnabledFlagAxis48to33, source.numTorqueLimitEnabledFlagAxis64to49,
                };

                foreach (Axis axis in p_DocData.AxisList)
                {
                    int index = axisNoToIndex(axis.No);
                    if (index < 0)
                    {
                        continue;
                    }
                    axis.Parameter.PositioningRepeatCount = source.numPositioningTableRepeatCountArray[index];
                    if (index < 64)
                    {
                        axis.Parameter.SpeedLimitFlag = CommonFunc.checkBitFlag(speedFlags, (ushort)index) ? AxisParameter.LimitEnabledFlag.Enabled : AxisParameter.LimitEnabledFlag.Disabled;
                        axis.Parameter.SpeedLimit = source.numSpeedLimitValueArray[index];
                        axis.Parameter.TorqueLimitFlag = CommonFunc.checkBitFlag(torqueFlags, (ushort)index) ? AxisParameter.LimitEnabledFlag.Enabled : AxisParameter.LimitEnabledFlag.Disabled;
                        axis.Parameter.TorqueLimit = source.numTorqueLimitValueArray[index] / TORQUE_RATIO;
                    }
                }

                //システム動作設定
                McCommonSetting mcCommon = p_DocData.McCommon;
                mcCommon.RunPrgAction = (McCommonSetting.PrgAction)source.numSystemOperationSettingsAmpControlMode;
                if (Enum.IsDefined(typeof(McCommonSetting.Commcycle), (int)source.numSystemOperationSettingsEtherCatCommunicationCycle))
                {
                    mcCommon.EtherCatCommcycle = (McCommonSetting.Commcycle)source.numSystemOperationSettingsEtherCatCommunicationCycle;
                }
                mcCommon.AllParticipationWaitingTime = source.numSystemOperationSettingsAllParticipationWaitingTime;
                mcCommon.PdoErrDecisionCountThreshold = source.numSystemOperationSettingsPdoErrorDecisionCountThreshold;
                mcCommon.DelayStopOperation = (McCommonSetting.StopOperation)source.numSystemOperationSettingsOperationOfDecelerationStopOp;

                UInt16 settings = source.numSystemOperationSettingsMcSystemOperationSettings;
                mcCommon.ErroroccurOperation = getOperationBit(settings, CPrmSystemOperationSettings.MCSOPRMF_ERROR_OCCUR_OPERATION)
                    ? McCommonSetting.ErrorOperation.StopAllaxe : McCommonSetting.ErrorOperation.AxisOperationContinue;
                mcCommon.NotifyAbnormalityToCpuUnit = getOperationBit(settings, CPrmSystemOperationSettings.MCSOPRMF_NOTIFY_ABNORMALITY)
                    ? McCommonSetting.NotifyAbnormality.ToNotify : McCommonSetting.NotifyAbnormality.NotNotified;
                mcCommon.InterpolationOperationControlPPointOperation = getOperationBit(settings, CPrmSystemOperationSettings.MCSOPRMF_INTERPOLATION_P_POINT_OPERATION)
                    ? McCommonSetting.InterpolationOperationControl.DisallowDirectionDeviation : McCommonSetting.InterpolationOperationControl.AllowDirectionDeviation;
                mcCommon.MonitorValueSize = getOperationBit(settings, CPrmSystemOperationSettings.MCSOPRMF_MONITOR_VALUE_SIZE)
                    ? McCommonSetting.ValueWordSize.SizeIs2word : McCommonSetting.ValueWordSize.SizeIs1word;
            });
        }

        /// <summary>
        /// 位置決め関連情報（軸パラメータと位置決めテーブル）
        /// </summary>
        private int convertToDocument_Positioning(Document p_DocData)
        {
            return convertSection(() =>
            {
                foreach (Axis axis in p_DocData.AxisList)
                {
                    TFLPositioning_AxisSettings settings;
                    if (!this.getAxisSettings(axis.No, out settings))
                    {
                        continue;
                    }

                    convertToAxisParameter(settings, axis.Parameter);

                    //位置決めテーブル（補間の副軸は移動量・補助点のみ自軸のもの）
                    if (settings.structPositioningTableDataList == null)
                    {
                        continue;
                    }
                    bool isSubAxis = axis.IsSupplementMode && axis.Positioning.IsSupplementSubAxis;
                    int tableCount = Math.Min(axis.Positioning.Positionings.Count, settings.structPositioningTableDataList.Count);
                    for (int j = 0; j < tableCount; j++)
                    {
                        convertToPositioning(settings.structPositioningTableDataList[j], axis.Positioning.Positionings[j], isSubAxis);
                    }
                }
            });
        }

        /// <summary>
        /// 軸設定を軸パラメータに変換する
        /// </summary>
        private static void convertToAxisParameter(TFLPositioning_AxisSettings p_settings, AxisParameter p_param)
        {
            p_param.StationAddress = p_settings.numStationAddress;
            if (Enum.IsDefined(typeof(AxisParameter.AxisUnitSetting), (int)p_settings.numUnitSettings))
            {
                p_param.UnitSetting = (AxisParameter.AxisUnitSetting)p_settings.numUnitSettings;
            }
            p_param.PulseCount = p_settings.numNumberOfPulsesPerOneRound;
            p_param.MoveDistance = p_settings.numQuantityOfMovementPerOneRound;

            //ソフトリミット
            p_param.SoftLimitPositioningEnabled = (AxisParameter.EnabledDisabled)(p_settings.numSoftlimitEnabled & 1);
            p_param.SoftLimitOriginReturnEnabled = (AxisParameter.EnabledDisabled)((p_settings.numSoftlimitEnabled >> 1) & 1);
            p_param.SoftLimitJogEnabled = (AxisParameter.EnabledDisabled)((p_settings.numSoftlimitEnabled >> 2) & 1);
            p_param.SoftLimitMax = p_settings.numSoftlimitUpperLimit;
            p_param.SoftLimitMin = p_settings.numSoftlimitLowerLimit;

            //補助出力
            p_param.AuxiliaryOutput = (AxisParameter.AuxiliaryOutputMode)(p_settings.numAuxiliaryOutputMode & 0xFF);
            p_param.AuxiliaryOutputTime = (p_settings.numAuxiliaryOutputMode >> 8) & 0xFF;
            p_param.AuxiliaryOutputDelayRatio = p_settings.numAuxiliaryOutputDelayRatio;

            //アンプ動作設定
            UInt16 amp = p_settings.numAmpOperationSettings;
            p_param.CwCcwDirectionSetting = (AxisParameter.CwCcwDirection)(amp & 1);
            p_param.LimitSwitch = (AxisParameter.EnabledDisabled)((amp >> 1) & 1);
            p_param.LimitSwitchConnection = (AxisParameter.LimitSwitchConnetWay)((amp >> 2) & 1);
            p_param.LimitPlusLogic = (AxisParameter.SwitchLogic)((amp >> 4) & 1);
            p_param.LimitMinusLogic = (AxisParameter.SwitchLogic)((amp >> 5) & 1);
            p_param.OriginLogic = (AxisParameter.SwitchLogic)((amp >> 6) & 1);
            p_param.NearOriginLogic = (AxisParameter.SwitchLogic)((amp >> 7) & 1);

            //移動量確認
            p_param.MoveDistanceCheckOperation = (AxisParameter.CheckOperation)p_settings.numMoveDistanceCheckOperation;
            p_param.MoveDistanceCheckPulse = p_settings.numMoveDistanceCheckPulse;
            p_param.MoveDistanceCheckCorrectionMolecule = p_settings.numMoveDistanceCheckCorrectionMolecule;
            p_param.MoveDistanceCheckCorrectionDenominator = p_settings.numMoveDistanceCheckCorrectionDenominator;
            p_param.MoveDistanceCheckInterval = p_settings.numMoveDistanceCheckInterval;
            p_param.StartUpSpeed = p_settings.numStartUpSpeed;

            //完了幅
            p_param.CompletionWidthCheckTime = p_settings.numCompletionWidthCheckTime;
            p_param.CompletionWidth = p_settings.numCompletionWidth;

            //モニタ値エラー判定
            UInt16 monitor = p_settings.numMonitorValueErrorSettings;
            p_param.TorqueJudgementFlag = (AxisParameter.JudgementFlag)(monitor & 0x11);
            p_param.ActualSpeedJudgementFlag = (AxisParameter.JudgementFlag)((monitor >> 1) & 0x11);
            p_param.ActualSpeedJudgementValueUnit = (AxisParameter.JudgementValueUnit)((monitor >> 8) & 1);
            p_param.TorqueJudgementValue = p_settings.numTorqueJudgmentValue / TORQUE_RATIO;
            p_param.ActualSpeedJudgementValue = p_settings.numActualSpeedJudgmentValue;

            //原点復帰
            p_param.OriginReturnCode = (AxisParameter.ReturnCode)p_settings.numOriginReturnSettingsCode;
            p_param.OriginReturnDirection = (AxisParameter.ReturnDirection)p_settings.numOriginReturnDirection;
            p_param.OriginReturnSpeedUpTime = p_settings.numOriginReturnAccelarationTime;
            p_param.OriginReturnSpeedDownTime = p_settings.numOriginReturnDecelerationTime;
            p_param.OriginReturnTargetSpeed = p_settings.numOriginReturnTargetSpeed;
            p_param.OriginReturnCreepSpeed = p_settings.numOriginReturnCreepSpeed;
            p_param.OriginReturnDeviationCounterClearTime = p_settings.numOriginReturnDeviationCounterClearTime;
            p_param.ContactStopperTorqueJudgmentValue = p_settings.numOriginReturnContactStopperTorqueJudgmentValue;
            p_param.ContactStopperJudgmentTime = p_settings.numOriginReturnContactStopperJudgmentTime;
            p_param.OriginReturnPosition = p_settings.numOriginCoordinateValue;

            //JOG
            p_param.JogSpeedUpDownPattern = (AxisParameter.SpeedUpDownPattern)p_settings.numJogOperationSettingsCode;
            p_param.JogSpeedUpTime = p_settings.numJogOperationAccelarationTime;
            p_param.JogSpeedDownTime = p_settings.numJogOperationDecelerationTime;
            p_param.JogTargetSpeed = p_settings.numJogOperationTargetSpeed;
            p_param.InchingMoveDistance = p_settings.numQuantityOfMovementInching;

            //停止
            p_param.EmergencyStopSpeedDownTime = p_settings.numEmergencyStopDecelerationTime;
            p_param.LimitStopSpeedDownTime = p_settings.numLimitStopDecelerationTime;
            p_param.ErrorStopSpeedDownTime = p_settings.numErrorStopDecelerationTime;

            //J点
            p_param.JPointOperationSetting = (AxisParameter.SpeedUpDownPattern)p_settings.numJpointControlCode;
            p_param.JPointSpeedUpTime = p_settings.numJpointAccelarationTime;
            p_param.JPointSpeedDownTime = p_settings.numJpointDecelerationTime;
            p_param.JPointTargetSpeed = p_settings.numJpointTargetSpeed;

            //T点
            p_param.TPointTorqueRamp = p_settings.numTpointTorqueRamp;
            p_param.TPointMovementDirection = (AxisParameter.MovementDirection)p_settings.numTpointMovementDirection;
            p_param.TPointTargetTorque = p_settings.numTpointTargetTorqueValue / TORQUE_RATIO;
            p_param.TPointTorqueControlCode = p_settings.numTPointTorqueControlCode;
        }

        /// <summary>
        /// 位置決めテーブル1件を画面のデータにする
        /// </summary>
        /// <param name="p_table">テーブル</param>
        /// <param name="p_positioning">画面のテーブル</param>
        /// <param name="p_isSubAxis">補間の副軸なら移動量・補助点のみ</param>
        private static void convertToPositioning(TFLPositioning_AxisSettings_TableData p_table, Positioning p_positioning, bool p_isSubAxis)
        {
            p_positioning.MovesAuxiliary.MoveDistance = p_table.numPositioningMovementQuantity;
            p_positioning.MovesAuxiliary.AuxiliaryPoint = p_table.numAuxiliaryPoint;
            if (p_isSubAxis)
            {
                return;
            }

            p_positioning.ControlMethod = (Positioning.ControlSystem)(p_table.numControlCode & 0x0F);
            p_positioning.SpeedUpDownPattern = (AxisParameter.SpeedUpDownPattern)((p_table.numControlCode >> 4) & 0x0F);
            p_positioning.SupplementAction = (Positioning.SupplementMode)((p_table.numControlCode >> 8) & 0xFF);
            p_positioning.OperationPattern = (Positioning.Operation)p_table.numOperrationPattern;
            p_positioning.SpeedUpTime = p_table.numPositioningAccelerationTime;
            p_positioning.SpeedDownTime = p_table.numPositioningDecelerationTime;
            p_positioning.TargetSpeed = (int)p_table.numPositioningTargetSpeed;
            p_positioning.DwellTime = p_table.numDwellTime;
            p_positioning.AuxiliaryOutput = p_table.numAuxiliaryOutputCode;
        }

        /// <summary>
        /// 同期制御関連情報
        /// </summary>
        private int convertToDocument_SynchronizationControlSettings(Document p_DocData)
        {
            return convertSection(() =>
            {
                foreach (Axis axis in p_DocData.AxisList)
                {
                    int index = axisNoToIndex(axis.No);
                    if (index < 0 || axis.SynchronismParameter == null)
                    {
                        continue;
                    }
                    TFLSynchronizationControlSettings_SettingsData data = getByAxisIndex(m_structSynchronizationControlSettings.structSynchronizationSettingDataArray,
                        m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray, index);

                    SynchronismParameter sync = axis.SynchronismParameter;
                    sync.MasterAxisNo = data.numCommonSynchronizationMasterAxis;
                    sync.DecelerationStopMethod = (SynchronismParameter.StopMethod)data.numDecelerationStopMethod;
                    sync.DecelerationStopTime = data.numDecelerationStopTime;
                    sync.DifferenceValue = data.numDifferenceValue;
                    sync.GroupOperatingMethod = (SynchronismParameter.SynchronismGroupOperatingMethod)data.numGroupOperatingMethod;

                    UInt16 function = data.numCommonSynchronizationOutputFunctionSelection;

                    //電子ギア
                    sync.ElectronicGearSetting.IsUse = (function & SYNC_FUNCTION_GEAR) != 0;
                    sync.ElectronicGearSetting.GearRatioMolecule = data.numElectronicGearMoleculesOfGearRatio;
                    sync.ElectronicGearSetting.GearRatioDenominator = data.numElectronicGearDenominatorOfGearRatio;
                    sync.ElectronicGearSetting.GearRatioChangeTime = data.numElectronicGearChangeTimeOfGearRatio;

                    //クラッチ
                    ClutchSetting clutch = sync.ClutchSetting;
                    clutch.IsUse = (function & SYNC_FUNCTION_CLUTCH) != 0;
                    clutch.OnTrigger = (ClutchSetting.ClutchOnTrigger)data.numClutchOnTriggerType;
                    clutch.OnEdgeSelect = (ClutchSetting.ClutchOnEdgeSelect)data.numClutchOnEdgeSelection;
                    clutch.OnMethod = (ClutchSetting.ClutchOnMethod)data.numClutchOnMethod;
                    clutch.OnSlipMethod = (ClutchSetting.SlipMethod)data.numClutchOnSlipMethod;
                    clutch.OnSlipTime = data.numClutchOnSlipTime;
                    clutch.OnSlipCurve = (ClutchSetting.SlipCurve)data.numClutchOnSlipCurveSelection;
                    clutch.OffTrigger = (ClutchSetting.ClutchOffTrigger)data.numClutchOffTriggerType;
                    clutch.OffEdgeSelect = (ClutchSetting.ClutchOffEdgeSelect)data.numClutchOffEdgeSelection;
                    clutch.OffPhaseRatio = data.numClutchOffPhaseRatio;
                    clutch.OffMethod = (ClutchSetting.ClutchOffMethod)data.numClutchOffMethod;
                    clutch.OffSlipMethod = (ClutchSetting.SlipMethod)data.numClutchOffSlipMethod;
                    clutch.OffSlipTime = data.numClutchOffSlipTime;
                    clutch.OffSlipCurve = (ClutchSetting.SlipCurve)data.numClutchOffSlipCurveSelection;

                    //電子カム
                    ElectronicCamSetting cam = sync.ElectronicCamSetting;
                    cam.IsUse = (function & SYNC_FUNCTION_CAM) != 0;
                    cam.IsAdvanceAngleCorrectionUse = (function & SYNC_FUNCTION_ADVANCE_ANGLE_CORRECTION) != 0;
                    cam.SynchronizationMasterCycle = (int)data.numElectronicCamControlSynchronizationMasterAxisPeriod;
                    cam.CamPatternNo = data.numElectronicCamUseCamPatternNo;
                    cam.CamStroke = data.numElectronicCamStroke;
                    cam.AdvanceAngleCorrectionReferenceAmount = data.numElectronicCamAdvanceAngleCorrectionReferenceAmount;
                    cam.AdvanceAngleCorrectionReferenceSpeed = (int)data.numElectronicCamAdvanceAngleCorrectionReferenceSpeed;
                    cam.AdvanceAngleCorrectionChangeTime = data.numElectronicCamAdvanceAngleCorrectionChangeTime;
                }
            });
        }

        /// <summary>
        /// AMP制御パラメータ情報（画面の設定は無い）
        /// </summary>
        private int convertToDocument_AmpParameterControl(Document p_DocData)
        {
            return 0;
        }

        /// <summary>
        /// 位置決め用パラメータコメント
        /// </summary>
        private int convertToDocument_PositioningComment(Document p_DocData)
        {
            return convertSection(() =>
            {
                foreach (TFLPositioningComment comment in m_structPositioningCommentList)
                {
                    Axis axis;
                    p_DocData.AxisList.GetMainAxis(comment.numAxisNo, out axis);
                    if (axis == null || comment.numTableNo < 1 || axis.Positioning.Positionings.Count < comment.numTableNo)
                    {
                        continue;
                    }
                    axis.Positioning.Positionings[comment.numTableNo - 1].Comment = comment.strComment;
                }
            });
        }

        /// <summary>
        /// ユニットからアップロードした領域だけをDocumentに変換する。
        /// 軸構成は軸グループ設定（補間グループと独立軸）から、機種はシステム情報から得る。
        /// </summary>
        /// <param name="p_DocData">[out]Documentのデータ</param>
        /// <param name="p_isAxisComment">true:軸コメントもユニットのものにする false:画面のコメントを残す</param>
        /// <param name="p_isPositioningComment">true:位置決めコメントもユニットのものにする false:画面のコメントを残す</param>
        /// <returns>変換処理成否</returns>
        public int convertToDocumentOnlyUnitArea(Document p_DocData, bool p_isAxisComment, bool p_isPositioningComment)
        {
            int ret = -1;
            try
            {
                //コメントを残す場合は、作り直す前に画面のコメントを控える
                if (!p_isAxisComment && this.convertFromDocument_AxisComment(p_DocData) != 0)
                {
                    return -1;
                }
                if (!p_isPositioningComment && this.convertFromDocument_PositioningComment(p_DocData) != 0)
                {
                    return -1;
                }

                //画面の軸種別とテーブル数を控え、軸構成をユニットの軸グループ設定から作る
                TFLMcSystem system = new TFLMcSystem();
                system.numManagementInformationDataIdentification = (UInt16)TFLConstants.en_DATA_IDENTIFICATION.MC_SYSTEM;
                system.numManagementInformationVersion = (UInt16)TFLConstants.en_DATA_VERSION.MC_SYSTEM;
                system.numKisyuCode = (UInt16)((m_structMCHeader.numMcuModelInfo != 0) ? m_structMCHeader.numMcuModelInfo : (UInt16)App.KISYU_CD);
                system.numFirmwareVersion = m_structMCHeader.numFirmwareVersion;

                List<int> useAxisNos = getAxisGroupAxisNos(m_structMemoryMapCommonArea.structIndependentAxisSettings);
                int groupAxisMax = (int)TFLConstants.en_AXIS_INFORMATION.INTERPOLATION_GROUP_AXIS_MAX;
                for (int groupIndex = 0; groupIndex < m_structMemoryMapCommonArea.structInterpolationGroupSettingsArray.Length; groupIndex++)
                {
                    List<int> groupAxisNos = getAxisGroupAxisNos(m_structMemoryMapCommonArea.structInterpolationGroupSettingsArray[groupIndex]);
                    for (int k = 0; k < groupAxisNos.Count && k < groupAxisMax; k++)
                    {
                        system.numInterpolationGroupAxisNoArray[groupIndex * groupAxisMax + k] = (UInt16)groupAxisNos[k];
                    }
                    useAxisNos.AddRange(groupAxisNos);
                }
                foreach (int axisNo in useAxisNos.Distinct())
                {
                    int index = axisNoToIndex(axisNo);
                    Axis oldAxis;
                    p_DocData.AxisList.GetMainAxis(axisNo, out oldAxis);
                    setUseAxisBit(system, index, oldAxis != null && oldAxis.AxisType == CommonConst.SlaveType.Encordor);
                    system.numPositioningTableCountArray[index] = (UInt16)((oldAxis != null) ? oldAxis.PositioningTableCount : App.MAX_TABLE_COUNT);
                }
                m_structMcSystem = system;

                if (this.convertToDocument_InitializeAxis(p_DocData) != 0
                 || this.convertToDocument_McHeader(p_DocData) != 0
                 || this.convertToDocument_AxisComment(p_DocData) != 0
                 || this.convertToDocument_MemoryMapCommon(p_DocData) != 0
                 || this.convertToDocument_Positioning(p_DocData) != 0
                 || this.convertToDocument_SynchronizationControlSettings(p_DocData) != 0
                 || this.convertToDocument_PositioningComment(p_DocData) != 0
                 || this.convertToDocument_CamPattern(p_DocData) != 0)
                {
                    return -1;
                }

                //現在登録されている軸種別タイプにより画面に表示する項目を編集する
                App.Doc.CreateMenuChildren();

                ret = 0;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
                ret = -1;
            }
            return ret;
        }

        #endregion
    }
}
