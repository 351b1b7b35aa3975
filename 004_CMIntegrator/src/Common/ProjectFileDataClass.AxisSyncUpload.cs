/*
 * Decodes word arrays uploaded from the unit into the positioning axis settings in
 * m_structPositioning and the synchronization control settings in
 * m_structSynchronizationControlSettings. Each method turns the words into bytes with
 * convWordArrayToByteArray. It then walks 96 fixed-layout records in order: the first 64 go to the
 * real-axis arrays and the last 32 to the virtual-axis arrays, with little-endian fields read by
 * EndianConvToNum and reserved bytes skipped. The two positioning methods fill different fields of
 * the same axis entries, and the two synchronization methods do the same for their entries, so
 * each call leaves alone the fields the other one set. When App.FIRM_VERSION_CMI equals the
 * version 1.0 value, some fields are narrowed, masked or replaced by configured initial values.
 * Each method returns 0 on success and -9 on empty input or on any exception.
 */
namespace CMIntegrator.Common
{
    using EcCore.Enum;
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows;

    /// <summary>
    /// Information class on the project file.
    /// </summary>
    public partial class ProjectFileDataClass : IDisposable
    {
        /// <summary>
        /// Apply positioning AxisParameterArea data read from the unit.
        /// </summary>
        /// <param name="p_numDataArray">Ushort array of readable axis parameters</param>
        /// <returns>0:Normal completion, -1 or less:Abnormal termination</returns>
        public int applyUnitUploadData_MemoryMapCommon_AxisParameterArea(UInt16[] p_numDataArray)
        {
            // Starts at -9 so that the early return on null or empty input reports failure. It
            // becomes 0 only after all 96 records have been applied, which means a caller cannot
            // tell "no data" apart from an exception by the return value.
            int    numResult      = -9;        // Positioning MemoryMapCommon AxisParameterArea acquisition data application process return value

            // An exception thrown anywhere inside, for example by a conversion or a read, is
            // caught below, logged, and turned into -9. Axis entries written back in earlier
            // iterations keep their new values, while the partly filled local copy of the current
            // axis is dropped, so a failure can leave the arrays half updated.
            try
            {
                // Null check
                if (p_numDataArray == null || p_numDataArray.Count() <= 0)
                {
                    // If there is no acquisition data, do not save (judgment cannot be made with a flag)
                    return numResult;
                }

                // Running byte position shared by all 96 records and never reset per axis, so each
                // record starts where the previous one ended. Each field read advances it by that
                // field's marshalled size, and each reserved gap advances it by a fixed count. It
                // is cast to int for each read.
                UInt64 numDataOffset = 0;       // Byte offset in the data acquired from the unit
                // Converts the uploaded words to bytes so that fields of any width can be
                // addressed by byte offset; the same true argument is passed in every method of
                // this file.
                byte[] numByteArray = convWordArrayToByteArray(p_numDataArray, true);
                // Working copy of one axis entry. It is loaded from the array slot, filled field
                // by field, and stored back into the same slot at the end of the iteration.
                TFLPositioning_AxisSettings structAxisSettings;

                // All axis settings read (64 axes + 32 virtual axes = 96 axes)
                for (int i = 0; i < 96; i++)
                {
                    // Assign axis settings
                    if (i < 64)
                    {
                        // Actual axis settings
                        structAxisSettings = m_structPositioning.structAxisSettingsArray[i];
                    }
                    else
                    {
                        // Virtual axis settings
                        structAxisSettings = m_structPositioning.structAxisSettingsVirtualAxisArray[i - 64];
                    }

                    // Unit settings
                    EndianConvToNum(numByteArray, ref structAxisSettings.numUnitSettings, Endian.Little, (int)numDataOffset);
                    // Marshal.SizeOf on the field gives its unmanaged byte size, so the offset
                    // follows the field's declared type. Changing a field's type therefore changes
                    // the layout this parser expects. For example, a 2-byte field read at offset 0
                    // moves the offset to 2, and the 2 reserved bytes then move it to 4.
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numUnitSettings);
                    numDataOffset += 2;         // Reserved area

                    // Number of pulses per round
                    EndianConvToNum(numByteArray, ref structAxisSettings.numNumberOfPulsesPerOneRound, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numNumberOfPulsesPerOneRound);

                    // Amount of movement per round
                    EndianConvToNum(numByteArray, ref structAxisSettings.numQuantityOfMovementPerOneRound, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numQuantityOfMovementPerOneRound);
                    // Reserved bytes are skipped without being read. Each such count must match
                    // the gap in the unit's record; otherwise every later field of this axis, and
                    // every later axis, would be read from the wrong place.
                    numDataOffset += 8;         // Reserved area

                    // Move distance check operation
                    EndianConvToNum(numByteArray, ref structAxisSettings.numMoveDistanceCheckOperation, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numMoveDistanceCheckOperation);

                    // Soft limit
                    EndianConvToNum(numByteArray, ref structAxisSettings.numSoftlimitEnabled, Endian.Little, (int)numDataOffset);
                    // The soft limit enable flag, upper limit and lower limit are read back to
                    // back with no gap between them, and 4 reserved bytes follow the lower limit.
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numSoftlimitEnabled);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numSoftlimitUpperLimit, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numSoftlimitUpperLimit);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numSoftlimitLowerLimit, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numSoftlimitLowerLimit);
                    numDataOffset += 4;         // Reserved area

                    // Auxiliary output
                    EndianConvToNum(numByteArray, ref structAxisSettings.numAuxiliaryOutputMode, Endian.Little, (int)numDataOffset);
                    // The auxiliary output mode and delay ratio are adjacent, and there is no
                    // reserved gap before the AMP operation setting that follows them.
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numAuxiliaryOutputMode);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numAuxiliaryOutputDelayRatio, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numAuxiliaryOutputDelayRatio);

                    // AMP operation setting
                    EndianConvToNum(numByteArray, ref structAxisSettings.numAmpOperationSettings, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numAmpOperationSettings);
                    numDataOffset += 4;         // Reserved area

                    // Completion width check time
                    EndianConvToNum(numByteArray, ref structAxisSettings.numCompletionWidthCheckTime, Endian.Little, (int)numDataOffset);
                    // The completion width check time is always read and the offset is advanced
                    // here, before any version handling, so the layout is the same whether or not
                    // the value is later replaced.
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numCompletionWidthCheckTime);
                    // On version 1.0 the check time just read from the unit is discarded and
                    // replaced by the configured initial value. Other versions keep the uploaded
                    // value, because this switch has no default branch.
                    switch (App.FIRM_VERSION_CMI)
                    {
                        case (UInt16)ProductFirmVersion.ProductFirmVersion_Version1_0:
                            // Designated range check time fixed value[msec]
                            UInt16 numInpOutputTime = 0;
                            // GetInitialValue fills the local by reference from the entry keyed
                            // "AxisParameterSettingCompletionWidthCheckTime"; the local starts at
                            // 0 before the call.
                            CommonFunc.GetInitialValue<UInt16>("AxisParameterSettingCompletionWidthCheckTime", ref numInpOutputTime);
                            structAxisSettings.numCompletionWidthCheckTime = numInpOutputTime;
                            break;
                    }

                    // Move distance check pulse
                    switch (App.FIRM_VERSION_CMI)
                    {
                        // Version 1.0 reads only a 16-bit value at the field's offset and widens
                        // it into the field. Because the data is little-endian, those two bytes
                        // are the low word. The offset still moves by the field's full marshalled
                        // size, so the completion width that follows starts at the same byte for
                        // every version.
                        case (UInt16)ProductFirmVersion.ProductFirmVersion_Version1_0:
                            UInt16 numPG0 = 0;
                            EndianConvToNum(numByteArray, ref numPG0, Endian.Little, (int)numDataOffset);
                            structAxisSettings.numMoveDistanceCheckPulse = numPG0;
                            numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numMoveDistanceCheckPulse);
                            break;

                        // Other versions read the field at its full declared width.
                        default:
                            EndianConvToNum(numByteArray, ref structAxisSettings.numMoveDistanceCheckPulse, Endian.Little, (int)numDataOffset);
                            numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numMoveDistanceCheckPulse);
                            break;
                    }

                    // Completion width
                    switch (App.FIRM_VERSION_CMI)
                    {
                        // Version 1.0 uses the same narrowing as the move distance check pulse:
                        // the low word is read into a 16-bit local and then widened. The offset
                        // moves by the field's full size so that the monitor value error settings
                        // stay aligned.
                        case (UInt16)ProductFirmVersion.ProductFirmVersion_Version1_0:
                            // Only the lower word is used
                            UInt16 numPG1 = 0;
                            EndianConvToNum(numByteArray, ref numPG1, Endian.Little, (int)numDataOffset);
                            structAxisSettings.numCompletionWidth = numPG1;
                            numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numCompletionWidth);
                            break;

                        // Other versions read the completion width at its full declared width.
                        default:
                            EndianConvToNum(numByteArray, ref structAxisSettings.numCompletionWidth, Endian.Little, (int)numDataOffset);
                            numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numCompletionWidth);
                            break;
                    }

                    // Monitor value error settings
                    EndianConvToNum(numByteArray, ref structAxisSettings.numMonitorValueErrorSettings, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numMonitorValueErrorSettings);
                    // Bit 4 (mask 0x10) is cleared after the read, so a version 1.0 upload never
                    // carries that flag into the project; for example, 0x0013 becomes 0x0003. All
                    // other bits pass through unchanged.
                    switch (App.FIRM_VERSION_CMI)
                    {
                        case (UInt16)ProductFirmVersion.ProductFirmVersion_Version1_0:
                            // Bit 4 is not supported by this firmware
                            structAxisSettings.numMonitorValueErrorSettings = (UInt16)(structAxisSettings.numMonitorValueErrorSettings & ~0x10);
                            break;
                    }

                    // Torque judgment value
                    EndianConvToNum(numByteArray, ref structAxisSettings.numTorqueJudgmentValue, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numTorqueJudgmentValue);

                    // Actual speed judgment value
                    switch (App.FIRM_VERSION_CMI)
                    {
                        case (UInt16)ProductFirmVersion.ProductFirmVersion_Version1_0:
                            UInt16 numRV0 = 0;
                            EndianConvToNum(numByteArray, ref numRV0, Endian.Little, (int)numDataOffset);
                            structAxisSettings.numActualSpeedJudgmentValue = numRV0;
                            numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numActualSpeedJudgmentValue);
                            break;

                        default:
                            EndianConvToNum(numByteArray, ref structAxisSettings.numActualSpeedJudgmentValue, Endian.Little, (int)numDataOffset);
                            numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numActualSpeedJudgmentValue);
                            break;
                    }

                    // Return to origin settings
                    EndianConvToNum(numByteArray, ref structAxisSettings.numOriginReturnSettingsCode, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numOriginReturnSettingsCode);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numOriginReturnDirection, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numOriginReturnDirection);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numOriginReturnAccelarationTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numOriginReturnAccelarationTime);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numOriginReturnDecelerationTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numOriginReturnDecelerationTime);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numOriginReturnTargetSpeed, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numOriginReturnTargetSpeed);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numOriginReturnCreepSpeed, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numOriginReturnCreepSpeed);
                    numDataOffset += 2;         // Reserved area

                    // Jog operation settings
                    EndianConvToNum(numByteArray, ref structAxisSettings.numJogOperationSettingsCode, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numJogOperationSettingsCode);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numJogOperationAccelarationTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numJogOperationAccelarationTime);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numJogOperationDecelerationTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numJogOperationDecelerationTime);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numJogOperationTargetSpeed, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numJogOperationTargetSpeed);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numQuantityOfMovementInching, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numQuantityOfMovementInching);
                    numDataOffset += 2;         // Reserved area

                    // Deceleration stop deceleration time
                    EndianConvToNum(numByteArray, ref structAxisSettings.numDecelerationStopSlodownTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numDecelerationStopSlodownTime);
                    numDataOffset += 2;         // Reserved area

                    // Emergency stop deceleration time
                    EndianConvToNum(numByteArray, ref structAxisSettings.numEmergencyStopDecelerationTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numEmergencyStopDecelerationTime);
                    numDataOffset += 2;         // Reserved area

                    // Limit stop deceleration time
                    EndianConvToNum(numByteArray, ref structAxisSettings.numLimitStopDecelerationTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numLimitStopDecelerationTime);
                    numDataOffset += 2;         // Reserved area

                    // Error stop deceleration time
                    EndianConvToNum(numByteArray, ref structAxisSettings.numErrorStopDecelerationTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numErrorStopDecelerationTime);
                    numDataOffset += 10;        // Reserved area

                    // Detection of stopper contact for return to origin
                    EndianConvToNum(numByteArray, ref structAxisSettings.numOriginReturnContactStopperTorqueJudgmentValue, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numOriginReturnContactStopperTorqueJudgmentValue);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numOriginReturnContactStopperJudgmentTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numOriginReturnContactStopperJudgmentTime);
                    numDataOffset += 4;         // Reserved area

                    // J-point control settings
                    EndianConvToNum(numByteArray, ref structAxisSettings.numJpointControlCode, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numJpointControlCode);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numJpointAccelarationTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numJpointAccelarationTime);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numJpointDecelerationTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numJpointDecelerationTime);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numJpointTargetSpeed, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numJpointTargetSpeed);
                    numDataOffset += 4;         // Reserved area

                    // T-point control settings
                    EndianConvToNum(numByteArray, ref structAxisSettings.numTpointTorqueRamp, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numTpointTorqueRamp);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numTpointMovementDirection, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numTpointMovementDirection);
                    EndianConvToNum(numByteArray, ref structAxisSettings.numTpointTargetTorqueValue, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numTpointTargetTorqueValue);
                    numDataOffset += 4;         // Reserved area

                    // Origin position correction value
                    EndianConvToNum(numByteArray, ref structAxisSettings.numOriginCoordinateValue, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numOriginCoordinateValue);
                    // The 96 reserved bytes close the axis record. The next iteration continues
                    // from the resulting offset, which is where the next axis's unit settings
                    // begin.
                    numDataOffset += 96;        // Reserved area

                    // Stores the working copy back into the slot it was loaded from. The same i <
                    // 64 split is used: indexes 0 to 63 go to the real-axis array, and 64 to 95 go
                    // to the virtual-axis array at i - 64, so i = 70 writes virtual slot 6.
                    if (i < 64)
                    {
                        // Actual axis settings
                        m_structPositioning.structAxisSettingsArray[i] = structAxisSettings;
                    }
                    else
                    {
                        // Virtual axis settings
                        m_structPositioning.structAxisSettingsVirtualAxisArray[i - 64] = structAxisSettings;
                    }
                }

                // Normal completion
                numResult = 0;
            }
            catch (Exception ex)
            {
                #region Termination process
                // Abnormal termination
                numResult       = -9;

                // Error output
                CommonFunc.ProcException(ex, false);
                #endregion
            }

            // The caller receives 0 only when the loop finished all 96 axes; any other path yields
            // -9.
            return numResult;
        }


        /// <summary>
        /// Apply positioning AxisMonitorArea data read from the unit.
        /// </summary>
        /// <param name="p_numDataArray">Ushort array of readable axis parameters</param>
        /// <returns>0:Normal completion, -1 or less:Abnormal termination</returns>
        public int applyUnitUploadData_MemoryMapCommon_AxisMonitorArea(UInt16[] p_numDataArray)
        {
            // Starts at -9 so that empty input and exceptions share the same failure code.
            int    numResult      = -9;        // Positioning MemoryMapCommon AxisMonitorArea acquisition data application process return value

            // An exception partway through leaves the axes already written back updated and the
            // others unchanged, and is logged before -9 is returned.
            try
            {
                // Null check
                if (p_numDataArray == null || p_numDataArray.Count() <= 0)
                {
                    // If there is no acquisition data, do not save (judgment cannot be made with a flag)
                    return numResult;
                }

                // Byte position across all 96 monitor records, carried from one axis to the next
                // without reset.
                UInt64 numDataOffset = 0;       // Byte offset in the data acquired from the unit
                // Converted the same way as the parameter area, so offsets here are byte offsets
                // into the uploaded words.
                byte[] numByteArray = convWordArrayToByteArray(p_numDataArray, true);
                // Loaded from the same axis arrays the parameter-area method fills, so values read
                // there survive this pass.
                TFLPositioning_AxisSettings structAxisSettings;

                // All axis settings read (64 axes + 32 virtual axes = 96 axes)
                for (int i = 0; i < 96; i++)
                {
                    // Assign axis settings
                    if (i < 64)
                    {
                        // Actual axis settings
                        structAxisSettings = m_structPositioning.structAxisSettingsArray[i];
                    }
                    else
                    {
                        // Virtual axis settings
                        structAxisSettings = m_structPositioning.structAxisSettingsVirtualAxisArray[i - 64];
                    }

                    // Each monitor record opens with 16 reserved bytes. Only the station address
                    // is taken from this area; every other field of the entry is left as it was,
                    // including the parameter values set by
                    // applyUnitUploadData_MemoryMapCommon_AxisParameterArea.
                    numDataOffset += 16;        // Reserved area

                    // Station address
                    EndianConvToNum(numByteArray, ref structAxisSettings.numStationAddress, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structAxisSettings.numStationAddress);
                    // The record length is 16 plus the station address size plus 44 bytes; with a
                    // 2-byte address, for example, each record is 62 bytes and axis i starts at
                    // byte 62 × i.
                    numDataOffset += 44;        // Reserved area

                    // Writes the updated copy back using the same real and virtual split, so
                    // virtual axes are stored at index i - 64.
                    if (i < 64)
                    {
                        // Actual axis settings
                        m_structPositioning.structAxisSettingsArray[i] = structAxisSettings;
                    }
                    else
                    {
                        // Virtual axis settings
                        m_structPositioning.structAxisSettingsVirtualAxisArray[i - 64] = structAxisSettings;
                    }
                }

                // Normal completion
                numResult = 0;
            }
            catch (Exception ex)
            {
                #region Termination process
                // Abnormal termination
                numResult       = -9;

                // Error output
                CommonFunc.ProcException(ex, false);
                #endregion
            }

            // Returns 0 only after the station address of all 96 axes has been applied.
            return numResult;
        }


#region SYNCHRONIZATION SETTINGS

        /// <summary>
        /// Apply synchronous control setting data acquired from the unit.
        /// </summary>
        /// <param name="p_numDataArray">Ushort array of readable axis parameters</param>
        /// <returns>0:Normal completion, -1 or less:Abnormal termination</returns>
        public int applyUnitUploadData_SynchronizationSettings(UInt16[] p_numDataArray)
        {
            // Starts at -9; the early return on empty data leaves every synchronization entry
            // untouched.
            int    numResult      = -9;        // Positioning SynchronizationSettings application process return value

            // A failure during the loop keeps the entries already stored, logs the exception, and
            // returns -9.
            try
            {
                // Null check
                if (p_numDataArray == null || p_numDataArray.Count() <= 0)
                {
                    // If there is no acquisition data, do not save (judgment cannot be made with a flag)
                    return numResult;
                }

                // Byte position shared by all 96 synchronization records. Each record is read
                // field by field with fixed reserved gaps between groups.
                UInt64 numDataOffset = 0;       // Byte offset in the data acquired from the unit
                byte[] numByteArray = convWordArrayToByteArray(p_numDataArray, true);
                // Working copy of one axis's synchronization settings, loaded from and stored back
                // into the same slot.
                TFLSynchronizationControlSettings_SettingsData structSetting;

                // All axis settings read (64 axes + 32 virtual axes = 96 axes)
                for (int i = 0; i < 96; i++)
                {
                    // Assign axis settings
                    if (i < 64)
                    {
                        // Actual axis settings
                        structSetting = m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[i];
                    }
                    else
                    {
                        // Virtual axis settings
                        structSetting = m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[i - 64];
                    }

                    // Synchronous master axis
                    UInt16 numCommonSynchronizationMasterAxis = 0;
                    // The master axis number is read into a local rather than straight into the
                    // field, because it is remapped before being stored. The local's 2-byte size
                    // is what advances the offset.
                    EndianConvToNum(numByteArray, ref numCommonSynchronizationMasterAxis, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(numCommonSynchronizationMasterAxis);

                    // Numbers up to 64 are taken as real axes and stored unchanged, including 0.
                    // Larger numbers are shifted into the project's virtual-axis numbering: 65
                    // becomes VIRTUALAXIS_NO_START + 1, 66 becomes VIRTUALAXIS_NO_START + 2, and
                    // so on.
                    if (numCommonSynchronizationMasterAxis <= 64)
                    {
                        // Real axis
                        structSetting.numCommonSynchronizationMasterAxis = numCommonSynchronizationMasterAxis;
                    }
                    else
                    {
                        // Virtual axis
                        structSetting.numCommonSynchronizationMasterAxis = (UInt16)((numCommonSynchronizationMasterAxis - 64) + CommonConst.VIRTUALAXIS_NO_START);
                    }

                    // Synchronization master output function selection
                    EndianConvToNum(numByteArray, ref structSetting.numCommonSynchronizationOutputFunctionSelection, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numCommonSynchronizationOutputFunctionSelection);
                    // On version 1.0, bit 3 (mask 0x08) of the output function selection is
                    // cleared after the read; for example, 0x000F becomes 0x0007. Other versions
                    // keep every bit.
                    switch (App.FIRM_VERSION_CMI)
                    {
                        case (UInt16)ProductFirmVersion.ProductFirmVersion_Version1_0:
                            // Synchronization master output function does not support original starting point detection signal.
                            structSetting.numCommonSynchronizationOutputFunctionSelection = (UInt16)(structSetting.numCommonSynchronizationOutputFunctionSelection & ~0x08);
                            break;
                    }

                    // Deceleration stop method and deceleration time
                    EndianConvToNum(numByteArray, ref structSetting.numDecelerationStopMethod, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numDecelerationStopMethod);
                    EndianConvToNum(numByteArray, ref structSetting.numDecelerationStopTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numDecelerationStopTime);
                    numDataOffset += 24;        // Reserved area

                    // Electronic gear
                    EndianConvToNum(numByteArray, ref structSetting.numElectronicGearMoleculesOfGearRatio, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numElectronicGearMoleculesOfGearRatio);
                    EndianConvToNum(numByteArray, ref structSetting.numElectronicGearDenominatorOfGearRatio, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numElectronicGearDenominatorOfGearRatio);
                    EndianConvToNum(numByteArray, ref structSetting.numElectronicGearChangeTimeOfGearRatio, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numElectronicGearChangeTimeOfGearRatio);
                    numDataOffset += 22;        // Reserved area

                    // Clutch ON trigger
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOnTriggerType, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOnTriggerType);
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOnEdgeSelection, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOnEdgeSelection);
                    numDataOffset += 12;        // Reserved area

                    // Clutch OFF trigger
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOffTriggerType, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOffTriggerType);
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOffEdgeSelection, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOffEdgeSelection);

                    // Clutch OFF phase ratio
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOffPhaseRatio, Endian.Little, (int)numDataOffset);
                    // The phase ratio is read from the data first so that the offset moves past it
                    // for every version.
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOffPhaseRatio);
                    // On version 1.0 the uploaded phase ratio is replaced with the configured
                    // initial value, read as an int and cast to UInt16 to fit the field. Other
                    // versions keep the uploaded value.
                    switch (App.FIRM_VERSION_CMI)
                    {
                        case (UInt16)ProductFirmVersion.ProductFirmVersion_Version1_0:
                            // Use the initial value
                            int numInitialOrder = 0;
                            CommonFunc.GetInitialValue<int>("SynchronismParameterSettingClutchOffPhaseRatio", ref numInitialOrder);
                            structSetting.numClutchOffPhaseRatio = (UInt16)numInitialOrder;
                            break;
                    }
                    // The 10 reserved bytes are skipped after the version check and apply to all
                    // versions, because the replacement above does not touch the offset.
                    numDataOffset += 10;        // Reserved area

                    // Clutch ON method
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOnMethod, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOnMethod);
                    // The clutch ON method is followed by 2 reserved bytes, and the slip fields
                    // start after that gap.
                    numDataOffset += 2;         // Reserved area

                    // Clutch ON slip
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOnSlipMethod, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOnSlipMethod);
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOnSlipTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOnSlipTime);
                    // A 4-byte gap separates the slip time from the slip curve selection, and 18
                    // more bytes follow the curve selection; the clutch OFF slip group below
                    // repeats this same layout.
                    numDataOffset += 4;         // Reserved area
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOnSlipCurveSelection, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOnSlipCurveSelection);
                    numDataOffset += 18;        // Reserved area

                    // Clutch OFF method
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOffMethod, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOffMethod);
                    numDataOffset += 2;         // Reserved area

                    // Clutch OFF slip
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOffSlipMethod, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOffSlipMethod);
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOffSlipTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOffSlipTime);
                    numDataOffset += 4;         // Reserved area
                    EndianConvToNum(numByteArray, ref structSetting.numClutchOffSlipCurveSelection, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numClutchOffSlipCurveSelection);
                    numDataOffset += 18;        // Reserved area

                    // Electronic cam control: Synchronous master shaft cycle setting
                    EndianConvToNum(numByteArray, ref structSetting.numElectronicCamControlSynchronizationMasterAxisPeriod, Endian.Little, (int)numDataOffset);
                    // The master axis period for electronic cam control is followed by 2 reserved
                    // bytes before the cam pattern number.
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numElectronicCamControlSynchronizationMasterAxisPeriod);
                    numDataOffset += 2;         // Reserved area

                    // Electronic cam: CAM pattern No. used
                    EndianConvToNum(numByteArray, ref structSetting.numElectronicCamUseCamPatternNo, Endian.Little, (int)numDataOffset);
                    // The cam pattern number and the cam stroke are read contiguously, with no gap
                    // before the advance angle correction group.
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numElectronicCamUseCamPatternNo);

                    // Electronic cam: Cam stroke
                    EndianConvToNum(numByteArray, ref structSetting.numElectronicCamStroke, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numElectronicCamStroke);

                    // Electronic cam: Advance angle correction
                    EndianConvToNum(numByteArray, ref structSetting.numElectronicCamAdvanceAngleCorrectionReferenceAmount, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numElectronicCamAdvanceAngleCorrectionReferenceAmount);
                    EndianConvToNum(numByteArray, ref structSetting.numElectronicCamAdvanceAngleCorrectionReferenceSpeed, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numElectronicCamAdvanceAngleCorrectionReferenceSpeed);
                    EndianConvToNum(numByteArray, ref structSetting.numElectronicCamAdvanceAngleCorrectionChangeTime, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numElectronicCamAdvanceAngleCorrectionChangeTime);
                    // On version 1.0 the three advance angle correction values just read are
                    // replaced with configured initial values: the amount is stored as an int, the
                    // speed is cast to UInt32 and the change time to UInt16. The offset was
                    // already advanced past all three.
                    switch (App.FIRM_VERSION_CMI)
                    {
                        case (UInt16)ProductFirmVersion.ProductFirmVersion_Version1_0:
                            // Use the initial values for amount, speed and change time
                            int numInitialAmount = 0;
                            CommonFunc.GetInitialValue<int>("AdvanceAngleCorrectionReferenceAmount", ref numInitialAmount);
                            structSetting.numElectronicCamAdvanceAngleCorrectionReferenceAmount = numInitialAmount;
                            int numInitialSpeed = 0;
                            CommonFunc.GetInitialValue<int>("AdvanceAngleCorrectionReferenceSpeed", ref numInitialSpeed);
                            structSetting.numElectronicCamAdvanceAngleCorrectionReferenceSpeed = (UInt32)numInitialSpeed;
                            int numInitialChangeTime = 0;
                            CommonFunc.GetInitialValue<int>("AdvanceAngleCorrectionChangeTime", ref numInitialChangeTime);
                            structSetting.numElectronicCamAdvanceAngleCorrectionChangeTime = (UInt16)numInitialChangeTime;
                            break;
                    }
                    // The 42 reserved bytes close the synchronization record. The next axis's
                    // master axis number starts at the resulting offset.
                    numDataOffset += 42;        // Reserved area

                    // Stores the updated copy into the real-axis array for indexes below 64, and
                    // into the virtual-axis array at i - 64 otherwise.
                    if (i < 64)
                    {
                        // Actual axis settings
                        m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[i] = structSetting;
                    }
                    else
                    {
                        // Virtual axis settings
                        m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[i - 64] = structSetting;
                    }
                }

                // Normal completion
                numResult = 0;
            }
            catch (Exception ex)
            {
                #region Termination process
                // Abnormal termination
                numResult       = -9;

                // Error output
                CommonFunc.ProcException(ex, false);
                #endregion
            }

            // Returns 0 only when all 96 synchronization records were applied without an
            // exception.
            return numResult;
        }


        /// <summary>
        /// Apply synchronization control setting data SynchronizationMonitorArea acquired from the unit.
        /// </summary>
        /// <param name="p_numDataArray">Ushort array of readable axis parameters</param>
        /// <returns>0:Normal completion, -1 or less:Abnormal termination</returns>
        public int applyUnitUploadData_SynchronizationSettings_SynchronizationMonitorArea(UInt16[] p_numDataArray)
        {
            // Starts at -9 so that empty input and exceptions both report failure.
            int    numResult      = -9;        // SynchronizationMonitorArea acquisition data application process return value

            // On an exception, the entries already stored keep the monitor values written so far;
            // the error is logged and -9 is returned.
            try
            {
                // Null check
                if (p_numDataArray == null || p_numDataArray.Count() <= 0)
                {
                    // If there is no acquisition data, do not save (judgment cannot be made with a flag)
                    return numResult;
                }

                // Byte position carried across all 96 monitor records.
                UInt64 numDataOffset = 0;       // Byte offset in the data acquired from the unit
                byte[] numByteArray = convWordArrayToByteArray(p_numDataArray, true);
                // Loaded from the same synchronization arrays that
                // applyUnitUploadData_SynchronizationSettings fills, so the fields set there are
                // kept.
                TFLSynchronizationControlSettings_SettingsData structSetting;

                // All axis settings read (64 axes + 32 virtual axes = 96 axes)
                for (int i = 0; i < 96; i++)
                {
                    // Assign axis settings
                    if (i < 64)
                    {
                        // Actual axis settings
                        structSetting = m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[i];
                    }
                    else
                    {
                        // Virtual axis settings
                        structSetting = m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[i - 64];
                    }

                    // Each record starts with 4 reserved bytes. Only the group operation
                    // difference and operating method are taken from this area.
                    numDataOffset += 4;         // Reserved area

                    // Group operation allowable difference
                    EndianConvToNum(numByteArray, ref structSetting.numDifferenceValue, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numDifferenceValue);

                    // Group operating method setting
                    EndianConvToNum(numByteArray, ref structSetting.numGroupOperatingMethod, Endian.Little, (int)numDataOffset);
                    numDataOffset += (UInt64)Marshal.SizeOf(structSetting.numGroupOperatingMethod);
                    // The record length is 4 plus the two field sizes plus 2 bytes; with a 4-byte
                    // difference and a 2-byte method, for example, each record is 12 bytes and
                    // axis i starts at byte 12 × i.
                    numDataOffset += 2;         // Reserved area

                    // Writes the copy back with the same real and virtual split, so index 64 lands
                    // in virtual slot 0.
                    if (i < 64)
                    {
                        // Actual axis settings
                        m_structSynchronizationControlSettings.structSynchronizationSettingDataArray[i] = structSetting;
                    }
                    else
                    {
                        // Virtual axis settings
                        m_structSynchronizationControlSettings.structSynchronizationSettingDataVirtualAxisArray[i - 64] = structSetting;
                    }
                }

                // Normal completion
                numResult = 0;
            }
            catch (Exception ex)
            {
                #region Termination process
                // Abnormal termination
                numResult       = -9;

                // Error output
                CommonFunc.ProcException(ex, false);
                #endregion
            }

            // Returns 0 after every record has been stored, or -9 from the early return or the
            // catch block.
            return numResult;
        }
#endregion

    }
}
