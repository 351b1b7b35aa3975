/*
 * Decrypts the positioning-settings block of a project file and unpacks it, field by field, into
 * m_structPositioning during the load of the partial ProjectFileDataClass. The method takes the
 * whole file buffer and the caller's read position, and uses seek points from the already-loaded
 * m_structMCHeader to size the encrypted block before calling Decrypt on it. It then walks the
 * plain bytes with a local offset and reads each value little-endian through EndianConvToNum: two
 * management values, then every real axis and every virtual axis, each followed by its positioning
 * table. The file version in StructMCHeader switches a few fields between an older 16-bit layout
 * or a built-in default and the current layout. On success the caller's position moves past the
 * block; on failure it stays where it was and a negative code is returned.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using EcCore;

namespace CMIntegrator.Common
{
    /// <summary>
    /// プロジェクト情報クラス
    /// </summary>
    /// <remarks>
    /// プロジェクトを読込む際に使用する
    /// </remarks>
    public partial class ProjectFileDataClass : IDisposable
    {
        /// <summary>
        /// ポジショニング設定を読込む
        /// </summary>
        /// <param name="p_buf">入力file</param>
        /// <param name="p_numNowPos">現在の読み出し位置</param>
        /// <returns>実行結果</returns>
        private int loadPositioningSettings(byte[] p_buf, ref ulong p_numNowPos)
        {
            // Starts at -3, so that if anything below throws, the catch falls through to the final
            // return with -3. It becomes the success code only after every axis has been parsed.
            int numRes = -3;

            // The whole read runs in one try block. If an exception is thrown part way through,
            // the fields of m_structPositioning that were already written keep their new values,
            // because nothing is rolled back.
            try
            {
                // Holds the decrypted plain bytes of the block. Every offset used later is an
                // offset into this array, not into p_buf.
                byte[] ret;
                // Decrypt sets this status code through its ref parameter, and it is compared with
                // EErrorCode.EC_OK right after the call.
                int res = 0;
                // Read cursor within the decrypted bytes. It must start at zero and advance by
                // exactly the byte size of each value read, in stored order. Reading a field out
                // of order, or missing one advance, shifts every value that follows.
                ulong numStart = 0x00;
                // The encrypted block length is the gap between two header seek points: the one
                // stored under the positioning-settings entry minus the one under the
                // change-point-settings entry. For example, seek points of 0x2000 and 0x1800 give
                // 0x800, so 2048 bytes are decrypted and the caller's position later moves by
                // 2048. Both values come from m_structMCHeader, so the header must be loaded
                // before this method runs.
                ulong numBlockSize = m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enPOSITIONING_SETTINGS].numDataSeekpoint - m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enCHANGE_POINT_SETTINGS].numDataSeekpoint;

                // Decrypts numBlockSize bytes of p_buf, starting at the caller's current position.
                // The call also passes the data size recorded for the change-point entry and the
                // class key AES_KEY. Both the position and the length are narrowed to Int32 for
                // the call, and the outcome comes back through res rather than the return value.
                ret = Decrypt(p_buf, (Int32)p_numNowPos, (Int32)numBlockSize, m_structMCHeader.structDataInfoArray[(int)TFLConstants.en_DATA_DEFINE.enCHANGE_POINT_SETTINGS].numDataSize, AES_KEY, ref res);
                // A failed decryption returns before numStart or p_numNowPos is touched, so the
                // caller's position still points at the start of this block.
                if (res != (int)EErrorCode.EC_OK)
                {
                    //* 復号化エラー
                    switch (res)
                    {
                        // Codes -2 and -1 from Decrypt are passed through unchanged. Every other
                        // non-OK code collapses to -3, the same value an exception produces, so a
                        // caller cannot tell those two cases apart.
                        case -2: numRes = -2; break;
                        case -1: numRes = -1; break;
                        default: numRes = -3; break;
                    }
                    return numRes;
                }

                //* 管理情報
                EndianConvToNum(ret, ref m_structPositioning.numManagementInformationDataIdentification, Endian.Little, (int)numStart);
                // Marshal.SizeOf on a field gives the unmanaged byte size of its type, so each
                // cursor step follows the field's declaration. Changing a field's type in the
                // struct therefore changes the byte layout this method expects.
                numStart += (uint)Marshal.SizeOf(m_structPositioning.numManagementInformationDataIdentification);
                // Read from the offset immediately after the identification value, whatever that
                // value's width is.
                EndianConvToNum(ret, ref m_structPositioning.numManagementInformationVersion, Endian.Little, (int)numStart);
                numStart += (uint)Marshal.SizeOf(m_structPositioning.numManagementInformationVersion);

                //* 軸情報
                for (int i = 0; i < (int)TFLConstants.en_AXIS_INFORMATION.AXIS_MAX; i++)
                {
                    // Each real axis, from index 0 up to but not including AXIS_MAX, is read as
                    // one contiguous record that opens with the station address.
                    // structAxisSettingsArray must already hold at least that many elements,
                    // because this loop indexes it without allocating it.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numStationAddress, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numStationAddress);
                    // Reserved fields are still read and stored, because their bytes take up space
                    // in the record and the cursor has to step over them to reach the next value.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numReserve01, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numReserve01);
                    // The unit setting is read as a raw code, and its values are not interpreted
                    // while loading.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numUnitSettings, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numUnitSettings);
                    // Pulses per revolution and movement per revolution are stored as separate raw
                    // values. No scaling or ratio is computed here.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numNumberOfPulsesPerOneRound, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numNumberOfPulsesPerOneRound);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numQuantityOfMovementPerOneRound, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numQuantityOfMovementPerOneRound);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numReserve02, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numReserve02);
                    // The soft-limit flag, the upper limit and the lower limit are read in that
                    // fixed order and copied as stored, without being compared with each other.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numSoftlimitEnabled, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numSoftlimitEnabled);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numSoftlimitUpperLimit, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numSoftlimitUpperLimit);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numSoftlimitLowerLimit, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numSoftlimitLowerLimit);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numAuxiliaryOutputMode, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numAuxiliaryOutputMode);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numAuxiliaryOutputDelayRatio, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numAuxiliaryOutputDelayRatio);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numAmpOperationSettings, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numAmpOperationSettings);
                    // The pulse output control code is read at its field width. Like the other
                    // code fields, it is only stored here and never decoded.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numPulseOutputControlCode, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numPulseOutputControlCode);
                    // Everything up to and including this move-distance check operation has the
                    // same layout in every file version. Some of the fields after it differ by
                    // version.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numMoveDistanceCheckOperation, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numMoveDistanceCheckOperation);
                    //* ひとつ前のバージョンの場合
                    if (StructMCHeader.numFileVersion == (int)EVersion.enEarly)
                    {
                        // Files of the early version store the move-distance check pulse in 16
                        // bits. The value is read into a UInt16 temporary and then assigned to the
                        // field, and the cursor moves by 2 bytes (the size of UInt16) rather than
                        // by the field's own size. For example, if this value starts at offset 100
                        // in an early file, the correction numerator that follows is read at
                        // offset 102.
                        UInt16 numTemp = 0;
                        EndianConvToNum(ret, ref numTemp, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(numTemp);
                        m_structPositioning.structAxisSettingsArray[i].numMoveDistanceCheckPulse = numTemp;
                    }
                    else
                    {
                        // Current-format files store the pulse count at the field's own width, so
                        // the cursor advance is taken from the field itself.
                        EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numMoveDistanceCheckPulse, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numMoveDistanceCheckPulse);
                    }
                    // The numerator and denominator of the move-distance correction are read as
                    // two separate integers. No division happens here, so each value is loaded
                    // exactly as stored.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numMoveDistanceCheckCorrectionMolecule, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numMoveDistanceCheckCorrectionMolecule);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numMoveDistanceCheckCorrectionDenominator, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numMoveDistanceCheckCorrectionDenominator);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numMoveDistanceCheckInterval, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numMoveDistanceCheckInterval);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numStartUpSpeed, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numStartUpSpeed);
                    //* ひとつ前のバージョンの場合
                    if (StructMCHeader.numFileVersion == (int)EVersion.enEarly)
                    {
                        //* 初期値[ms]
                        UInt16 numTemp = 0;
                        // Early files hold no completion-width check time at all, so no bytes are
                        // read and numStart does not move. The value comes from
                        // CommonFunc.GetInitialValue under the given key instead; if that lookup
                        // leaves numTemp untouched, the field gets 0.
                        CommonFunc.GetInitialValue("AxisParameterSettingCompletionWidthCheckTime", ref numTemp);
                        m_structPositioning.structAxisSettingsArray[i].numCompletionWidthCheckTime = numTemp;
                    }
                    else
                    {
                        // In current files the check time is a stored field, so here the cursor
                        // does advance. This is the only place where the two layouts differ by a
                        // whole field rather than by a field's width.
                        EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numCompletionWidthCheckTime, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numCompletionWidthCheckTime);
                    }
                    //* ひとつ前のバージョンの場合
                    if (StructMCHeader.numFileVersion == (int)EVersion.enEarly)
                    {
                        // The completion width follows the same early 16-bit layout as the pulse
                        // count: it is read as UInt16, assigned to the field, and the cursor moves
                        // by 2.
                        UInt16 numTemp = 0;
                        EndianConvToNum(ret, ref numTemp, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(numTemp);
                        m_structPositioning.structAxisSettingsArray[i].numCompletionWidth = numTemp;
                    }
                    else
                    {
                        EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numCompletionWidth, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numCompletionWidth);
                    }
                    // From the monitor-value error setting through the torque judgment value, the
                    // layout is the same in every version.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numMonitorValueErrorSettings, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numMonitorValueErrorSettings);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numTorqueJudgmentValue, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numTorqueJudgmentValue);
                    //* ひとつ前のバージョンの場合
                    if (StructMCHeader.numFileVersion == (int)EVersion.enEarly)
                    {
                        // The actual-speed judgment value is the last version-dependent field in
                        // the real-axis record. After it the layout is identical across versions
                        // again, including the table rows.
                        UInt16 numTemp = 0;
                        EndianConvToNum(ret, ref numTemp, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(numTemp);
                        m_structPositioning.structAxisSettingsArray[i].numActualSpeedJudgmentValue = numTemp;
                    }
                    else
                    {
                        EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numActualSpeedJudgmentValue, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numActualSpeedJudgmentValue);
                    }
                    // The origin-return group comes next in a fixed run: settings code, direction,
                    // acceleration time, deceleration time, target speed, creep speed and
                    // deviation counter clear time. Each is read at its own width.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numOriginReturnSettingsCode, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numOriginReturnSettingsCode);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numOriginReturnDirection, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numOriginReturnDirection);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numOriginReturnAccelarationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numOriginReturnAccelarationTime);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numOriginReturnDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numOriginReturnDecelerationTime);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numOriginReturnTargetSpeed, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numOriginReturnTargetSpeed);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numOriginReturnCreepSpeed, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numOriginReturnCreepSpeed);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numOriginReturnDeviationCounterClearTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numOriginReturnDeviationCounterClearTime);
                    // The JOG settings, the inching amount and the four stop deceleration times
                    // come next, in exactly this order.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numJogOperationSettingsCode, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numJogOperationSettingsCode);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numJogOperationAccelarationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numJogOperationAccelarationTime);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numJogOperationDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numJogOperationDecelerationTime);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numJogOperationTargetSpeed, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numJogOperationTargetSpeed);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numQuantityOfMovementInching, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numQuantityOfMovementInching);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numDecelerationStopSlodownTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numDecelerationStopSlodownTime);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numEmergencyStopDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numEmergencyStopDecelerationTime);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numLimitStopDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numLimitStopDecelerationTime);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numErrorStopDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numErrorStopDecelerationTime);
                    // The two contact-stopper values for origin return come before the J-point
                    // group.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numOriginReturnContactStopperTorqueJudgmentValue, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numOriginReturnContactStopperTorqueJudgmentValue);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numOriginReturnContactStopperJudgmentTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numOriginReturnContactStopperJudgmentTime);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numJpointControlCode, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numJpointControlCode);
                    // The J-point acceleration time, deceleration time and target speed follow its
                    // control code, in that order.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numJpointAccelarationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numJpointAccelarationTime);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numJpointDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numJpointDecelerationTime);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numJpointTargetSpeed, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numJpointTargetSpeed);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numTpointTorqueRamp, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numTpointTorqueRamp);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numTpointMovementDirection, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numTpointMovementDirection);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numTpointTargetTorqueValue, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numTpointTargetTorqueValue);
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numTPointTorqueControlCode, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numTPointTorqueControlCode);
                    // The origin coordinate closes the fixed part of each axis record. The
                    // positioning table for the same axis follows immediately in the byte stream.
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsArray[i].numOriginCoordinateValue, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsArray[i].numOriginCoordinateValue);

                    //* ポジショニングテーブルデータ
                    m_structPositioning.structAxisSettingsArray[i].structPositioningTableDataList = new List<TFLPositioning_AxisSettings_TableData>();
                    // A new list replaces any earlier one on every load, so reloading does not add
                    // to old rows. The code reads no row count from the data; exactly
                    // POSITIONING_TABLE_MAX rows are read for each axis.
                    for (int j = 0; j < (int)TFLConstants.en_POSITIONING_TABLE_INFORMATION.POSITIONING_TABLE_MAX; j++)
                    {
                        // A fresh row object is created for each row and filled field by field
                        // before it is added, so each list entry holds its own values.
                        TFLPositioning_AxisSettings_TableData structTemp = new TFLPositioning_AxisSettings_TableData();
                        // Table rows have the same layout in every file version, and none of their
                        // fields depends on numFileVersion.
                        EndianConvToNum(ret, ref structTemp.numControlCode, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numControlCode);
                        EndianConvToNum(ret, ref structTemp.numOperrationPattern, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numOperrationPattern);
                        EndianConvToNum(ret, ref structTemp.numReserve01, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numReserve01);
                        // Acceleration time, deceleration time, target speed and movement quantity
                        // are read in that order, followed by the auxiliary point and the dwell
                        // time. This order must match the stored layout.
                        EndianConvToNum(ret, ref structTemp.numPositioningAccelerationTime, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numPositioningAccelerationTime);
                        EndianConvToNum(ret, ref structTemp.numPositioningDecelerationTime, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numPositioningDecelerationTime);
                        EndianConvToNum(ret, ref structTemp.numPositioningTargetSpeed, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numPositioningTargetSpeed);
                        EndianConvToNum(ret, ref structTemp.numPositioningMovementQuantity, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numPositioningMovementQuantity);
                        EndianConvToNum(ret, ref structTemp.numAuxiliaryPoint, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numAuxiliaryPoint);
                        EndianConvToNum(ret, ref structTemp.numDwellTime, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numDwellTime);
                        // The auxiliary output code and the repeat count follow, then a trailing
                        // reserved value that is read and stored so the cursor steps over its
                        // bytes.
                        EndianConvToNum(ret, ref structTemp.numAuxiliaryOutputCode, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numAuxiliaryOutputCode);
                        EndianConvToNum(ret, ref structTemp.numRepeatCount, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numRepeatCount);
                        EndianConvToNum(ret, ref structTemp.numReserve02, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numReserve02);
                        // The row is appended only after all its fields are read. If a read throws
                        // part way through, the partly filled row never reaches the list.
                        m_structPositioning.structAxisSettingsArray[i].structPositioningTableDataList.Add(structTemp);
                    }
                }
                //* 仮想軸情報
                for (int i = 0; i < (int)TFLConstants.en_AXIS_INFORMATION.VIRTUAL_AXIS_MAX; i++)
                {
                    //* 局番号
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numStationAddress, Endian.Little, (int)numStart);
                    // Virtual axes are read straight after the last real axis's table:
                    // VIRTUAL_AXIS_MAX records, with the same field order and the same version
                    // rules as real axes, while the cursor simply continues.
                    // structAxisSettingsVirtualAxisArray must already hold that many elements.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numStationAddress);

                    //* 予備01
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numReserve01, Endian.Little, (int)numStart);
                    // Reserved bytes are consumed here as well, which keeps the cursor aligned
                    // with the stored layout.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numReserve01);

                    //* 単位設定
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numUnitSettings, Endian.Little, (int)numStart);
                    // Unit, pulses per revolution and movement per revolution follow in the same
                    // order as for real axes.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numUnitSettings);

                    //* 1回転当たりのパルス数
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numNumberOfPulsesPerOneRound, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numNumberOfPulsesPerOneRound);

                    //* 1回転当たりの移動量
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numQuantityOfMovementPerOneRound, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numQuantityOfMovementPerOneRound);

                    //* 予備02
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numReserve02, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numReserve02);

                    //* ソフトリミット有効/無効設定
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numSoftlimitEnabled, Endian.Little, (int)numStart);
                    // The soft-limit enable flag and both limits are stored as raw values, as for
                    // real axes.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numSoftlimitEnabled);

                    //* ソフトリミット+限界値
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numSoftlimitUpperLimit, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numSoftlimitUpperLimit);

                    //* ソフトリミット-限界値
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numSoftlimitLowerLimit, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numSoftlimitLowerLimit);

                    //* 補助出力モード
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numAuxiliaryOutputMode, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numAuxiliaryOutputMode);

                    //* 補助出力遅れ割合
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numAuxiliaryOutputDelayRatio, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numAuxiliaryOutputDelayRatio);

                    //* 増幅器動作設定
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numAmpOperationSettings, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numAmpOperationSettings);

                    //* パルス出力制御
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numPulseOutputControlCode, Endian.Little, (int)numStart);
                    // The pulse output control code and the move-distance check operation come
                    // before the first version-dependent field, as in the real-axis record.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numPulseOutputControlCode);

                    //* 移動量確認動作
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMoveDistanceCheckOperation, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMoveDistanceCheckOperation);

                    //* ひとつ前のバージョンの場合
                    if (StructMCHeader.numFileVersion == (int)EVersion.enEarly)
                    {
                        //* 移動量確認検出パルス数
                        UInt16 numTemp = 0;
                        // As for real axes, early files store this pulse count in 16 bits. It is
                        // read as UInt16, assigned to the field, and the cursor advances by 2.
                        EndianConvToNum(ret, ref numTemp, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(numTemp);
                        m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMoveDistanceCheckPulse = numTemp;
                    }
                    else
                    {
                        //* 移動量確認検出パルス数
                        EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMoveDistanceCheckPulse, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMoveDistanceCheckPulse);
                    }

                    //* 移動量確認補正分子
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMoveDistanceCheckCorrectionMolecule, Endian.Little, (int)numStart);
                    // The correction numerator and denominator are two separate stored integers,
                    // and nothing is divided here.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMoveDistanceCheckCorrectionMolecule);

                    //* 移動量確認補正分母
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMoveDistanceCheckCorrectionDenominator, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMoveDistanceCheckCorrectionDenominator);

                    //* 移動量確認監視間隔
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMoveDistanceCheckInterval, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMoveDistanceCheckInterval);

                    //* 起動速度
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numStartUpSpeed, Endian.Little, (int)numStart);
                    // The start-up speed is the last field read before the completion-width check
                    // time, which early files leave out.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numStartUpSpeed);

                    //* ひとつ前のバージョンの場合
                    if (StructMCHeader.numFileVersion == (int)EVersion.enEarly)
                    {
                        //* 初期値[ms]
                        UInt16 numTemp = 0;
                        // No bytes are read here for early files either. The default from
                        // CommonFunc.GetInitialValue, under the same key used for real axes, fills
                        // the field, and numStart stays where it is.
                        CommonFunc.GetInitialValue("AxisParameterSettingCompletionWidthCheckTime", ref numTemp);
                        m_structPositioning.structAxisSettingsVirtualAxisArray[i].numCompletionWidthCheckTime = numTemp;
                    }
                    else
                    {
                        //* 完了幅確認時間[ms]
                        EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numCompletionWidthCheckTime, Endian.Little, (int)numStart);
                        // Current files store this value, so the cursor advances past it.
                        numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numCompletionWidthCheckTime);
                    }

                    //* ひとつ前のバージョンの場合
                    if (StructMCHeader.numFileVersion == (int)EVersion.enEarly)
                    {
                        //* 完了幅[*0.0001degまたは*0.0001mm]
                        UInt16 numTemp = 0;
                        // In early files the completion width is 16 bits wide, so the cursor moves
                        // by 2.
                        EndianConvToNum(ret, ref numTemp, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(numTemp);
                        m_structPositioning.structAxisSettingsVirtualAxisArray[i].numCompletionWidth = numTemp;
                    }
                    else
                    {
                        //* 完了幅[*0.0001degまたは*0.0001mm]
                        EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numCompletionWidth, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numCompletionWidth);
                    }

                    //* モニタ値エラー判定設定
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMonitorValueErrorSettings, Endian.Little, (int)numStart);
                    // The monitor-value error setting and the torque judgment value have one
                    // layout in every version.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numMonitorValueErrorSettings);

                    //* トルク判定値
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numTorqueJudgmentValue, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numTorqueJudgmentValue);

                    //* ひとつ前のバージョンの場合
                    if (StructMCHeader.numFileVersion == (int)EVersion.enEarly)
                    {
                        //* 実速度判定値
                        UInt16 numTemp = 0;
                        // This is the last version-dependent width in the virtual-axis record. The
                        // rest of the record and its table are the same in all versions.
                        EndianConvToNum(ret, ref numTemp, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(numTemp);
                        m_structPositioning.structAxisSettingsVirtualAxisArray[i].numActualSpeedJudgmentValue = numTemp;
                    }
                    else
                    {
                        //* 実速度判定値
                        EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numActualSpeedJudgmentValue, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numActualSpeedJudgmentValue);
                    }

                    //* 原点復帰設定コード
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnSettingsCode, Endian.Little, (int)numStart);
                    // The origin-return group, from the settings code to the deviation counter
                    // clear time, is read in the same order as for real axes.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnSettingsCode);

                    //* 原点復帰方向
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnDirection, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnDirection);

                    //* 原点復帰加速時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnAccelarationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnAccelarationTime);

                    //* 原点復帰減速時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnDecelerationTime);

                    //* 原点復帰目標速度
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnTargetSpeed, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnTargetSpeed);

                    //* 原点復帰クリープ速度
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnCreepSpeed, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnCreepSpeed);

                    //* 原点復帰偏差カウンタクリア時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnDeviationCounterClearTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnDeviationCounterClearTime);

                    //* JOG動作設定コード
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJogOperationSettingsCode, Endian.Little, (int)numStart);
                    // The JOG values, the inching amount and the stop deceleration times follow,
                    // in the same order as for real axes.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJogOperationSettingsCode);

                    //* JOG動作加速時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJogOperationAccelarationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJogOperationAccelarationTime);

                    //* JOG動作減速時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJogOperationDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJogOperationDecelerationTime);

                    //* JOG動作目標速度:Word JOG
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJogOperationTargetSpeed, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJogOperationTargetSpeed);

                    //* インチング移動量
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numQuantityOfMovementInching, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numQuantityOfMovementInching);

                    //* 減速停止スローダウン時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numDecelerationStopSlodownTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numDecelerationStopSlodownTime);

                    //* 非常停止減速時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numEmergencyStopDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numEmergencyStopDecelerationTime);

                    //* リミット停止減速時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numLimitStopDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numLimitStopDecelerationTime);

                    //* エラー停止減速時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numErrorStopDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numErrorStopDecelerationTime);

                    //* 原点復帰補助動作ストッパトルク判定値
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnContactStopperTorqueJudgmentValue, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnContactStopperTorqueJudgmentValue);

                    //* 原点復帰補助動作ストッパ判定時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnContactStopperJudgmentTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginReturnContactStopperJudgmentTime);

                    //* J点制御コード
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJpointControlCode, Endian.Little, (int)numStart);
                    // The J-point and T-point groups follow. The T-point control code is the last
                    // of them, just before the origin coordinate.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJpointControlCode);

                    //* J点加速時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJpointAccelarationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJpointAccelarationTime);

                    //* J点減速時間
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJpointDecelerationTime, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJpointDecelerationTime);

                    //* J点目標速度
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJpointTargetSpeed, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numJpointTargetSpeed);

                    //* T点トルクランプ
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numTpointTorqueRamp, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numTpointTorqueRamp);

                    //* T点移動方向
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numTpointMovementDirection, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numTpointMovementDirection);

                    //* T点目標トルク指令値
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numTpointTargetTorqueValue, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numTpointTargetTorqueValue);

                    //* T点トルク制御コード
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numTPointTorqueControlCode, Endian.Little, (int)numStart);
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numTPointTorqueControlCode);

                    //* 原点座標
                    EndianConvToNum(ret, ref m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginCoordinateValue, Endian.Little, (int)numStart);
                    // After the origin coordinate, the virtual axis's positioning table starts at
                    // the current cursor.
                    numStart += (uint)Marshal.SizeOf(m_structPositioning.structAxisSettingsVirtualAxisArray[i].numOriginCoordinateValue);

                    //* ポジショニングテーブルデータ
                    m_structPositioning.structAxisSettingsVirtualAxisArray[i].structPositioningTableDataList = new List<TFLPositioning_AxisSettings_TableData>();
                    // Each virtual axis also gets a fresh list of exactly POSITIONING_TABLE_MAX
                    // rows, which replaces its previous list.
                    for (int j = 0; j < (int)TFLConstants.en_POSITIONING_TABLE_INFORMATION.POSITIONING_TABLE_MAX; j++)
                    {
                        // The row layout matches the real-axis table row field for field.
                        TFLPositioning_AxisSettings_TableData structTemp = new TFLPositioning_AxisSettings_TableData();
                        EndianConvToNum(ret, ref structTemp.numControlCode, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numControlCode);
                        EndianConvToNum(ret, ref structTemp.numOperrationPattern, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numOperrationPattern);
                        EndianConvToNum(ret, ref structTemp.numReserve01, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numReserve01);
                        EndianConvToNum(ret, ref structTemp.numPositioningAccelerationTime, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numPositioningAccelerationTime);
                        EndianConvToNum(ret, ref structTemp.numPositioningDecelerationTime, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numPositioningDecelerationTime);
                        EndianConvToNum(ret, ref structTemp.numPositioningTargetSpeed, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numPositioningTargetSpeed);
                        EndianConvToNum(ret, ref structTemp.numPositioningMovementQuantity, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numPositioningMovementQuantity);
                        EndianConvToNum(ret, ref structTemp.numAuxiliaryPoint, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numAuxiliaryPoint);
                        EndianConvToNum(ret, ref structTemp.numDwellTime, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numDwellTime);
                        EndianConvToNum(ret, ref structTemp.numAuxiliaryOutputCode, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numAuxiliaryOutputCode);
                        EndianConvToNum(ret, ref structTemp.numRepeatCount, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numRepeatCount);
                        EndianConvToNum(ret, ref structTemp.numReserve02, Endian.Little, (int)numStart);
                        numStart += (uint)Marshal.SizeOf(structTemp.numReserve02);
                        // The row is appended only after the whole row has been read, as in the
                        // real-axis loop.
                        m_structPositioning.structAxisSettingsVirtualAxisArray[i].structPositioningTableDataList.Add(structTemp);
                    }
                }

                // Reaching this line means every real and virtual axis, each with its table, was
                // read without an exception.
                numRes = (int)EErrorCode.EC_OK;

                // The caller's position moves by the encrypted block length taken from the header,
                // not by the number of decrypted bytes consumed in numStart. Any bytes in the
                // block after the last table row are therefore stepped over. With a block size of
                // 2048, a position of 0x1800 becomes 0x2000.
                p_numNowPos += numBlockSize;
            }
            catch (Exception ex)
            {
                // Any exception from decryption or parsing is passed to CommonFunc.ProcException,
                // with false as its second argument, and then swallowed. The method then returns
                // -3 with p_numNowPos unchanged.
                CommonFunc.ProcException(ex, false);
            }

            // Returns EC_OK on success, -1 or -2 passed through from Decrypt, or -3 for any other
            // decryption error or for an exception.
            return numRes;
        }
    }
}
