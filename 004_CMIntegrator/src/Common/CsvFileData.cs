/*
 * Exports a Document's settings as a set of CSV files in one destination folder, all sharing a
 * base name and told apart by a one-letter suffix. exportCsv commits the document, checks the base
 * name and path length, and then runs an overwrite check for each of seven setting kinds. Those
 * checks add any existing target files to one shared list. If any listed file is read-only the
 * export stops; otherwise the user is asked to confirm the overwrite, and the seven writers run in
 * the same order as the checks, stopping at the first failure. Problems are shown as MessageBox
 * warnings and reported as a false return. exportCsvMcCommonSettings is one of those writers; it
 * emits one label/value line per common motion setting.
 */
#region re#u

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using CMIntegrator.Models;
using CMIntegrator.Properties;
using CMIntegrator.Views;

using System.Linq;
using System.Security.Cryptography;
#endregion

namespace CMIntegrator.Common
{
    public partial class CsvFileData : Object
    {
        /// <summary>
        /// Compared with getByteLength of the full path rather than its character count, so this is
        /// a limit in bytes.
        /// </summary>
        public const int    MAX_PATH_LENGTH = (255);
        public const string DISABLE_STRING  = "--------";
        public const string DOUBLEQUOTE     = "\"";

        #region CSV#tt@C
        /// <summary>
        /// File names are built as base name + suffix + ".CSV"; for example, base "Line1" with the
        /// common-settings suffix "M" gives "Line1M.CSV".
        /// </summary>
        public const string CSVFILE_EXTENTION              = "CSV";
        public const string CSVFILE_SUFFIX_AXISPARAMETER   = "P";
        public const string CSVFILE_SUFFIX_SYNCPARAMETER   = "S";
        public const string CSVFILE_SUFFIX_POSITIONING     = "T";
        public const string CSVFILE_SUFFIX_POSITIONING_GROUP   = "G";
        public const string CSVFILE_SUFFIX_POSITIONING_VIRTUAL = "V";
        public const string CSVFILE_SUFFIX_CAMPATTERN      = "C";
        public const string CSVFILE_SUFFIX_ETHERCAT        = "E";
        public const string CSVFILE_SUFFIX_MCCOMMON        = "M";
        public const string CSVFILE_SUFFIX_TORQUECONTROL   = "X";
        #endregion

        private const int SPACER_SIZE_1 = 3;
        private const int SPACER_SIZE_2 = 14;
        private const int SPACER_SIZE_3 = 15;

        /// <summary>
        /// Returns true only after all seven writers succeed. It returns false on a bad base name,
        /// an over-long path, a failing overwrite check, a read-only existing file, a "No" at the
        /// overwrite prompt, or a failing writer.
        /// </summary>
        public static bool exportCsv(Document    p_tgtDoc,
                                     string      p_dstPath, string p_baseFileName)
        {
            // Filled by reference by every _OverWriteCheck call below; each entry carries the
            // existing file's path, its kind, and the short name used in the prompts.
            List<TCHECK_RESUL_TFILE_EXIST> overWriteFileList = new List<TCHECK_RESUL_TFILE_EXIST>();
            // Runs before any validation, so it is called even when the export is later rejected.
            p_tgtDoc.CommitAllData();

            #region t@C薳vۂ̃`FbN
            //t@C薳͂Ȃ邱Ƃ͂Ȃ
            if (p_baseFileName.Length == 0) {
                // The empty-name test comes before the trim test so that an empty name and a
                // whitespace-only name get different warnings.
                MessageBox.Show(Resources.DM1001_02_00340, "Control Motion Integrator",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // A name such as "   " passes the length test above (length 3) but trims to length 0
            // and is rejected here.
            if (p_baseFileName.Trim().Length == 0) {
                MessageBox.Show(Resources.DM1001_02_00310, "Control Motion Integrator",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            //t@Ct(.,/,:,*,?,",<,>,|,)܂܂Ă邩
            if (!isSafeStringsForFileName(p_baseFileName)) {
                // Rejects the base name when isSafeStringsForFileName returns false; nothing has
                // been written at this point.
                MessageBox.Show(Resources.DM1001_02_00300, "Control Motion Integrator",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // Measures one sample name: base + cam-pattern suffix "C" + index 0 padded to "000" +
            // ".CSV". For base "AB" in folder "D:\out" that is "D:\out\ABC000.CSV". This is the
            // only path-length test in this method.
            if (getByteLength(Path.Combine(p_dstPath, p_baseFileName + CSVFILE_SUFFIX_CAMPATTERN + (0).ToString().PadLeft(3,'0') + ".CSV")) > MAX_PATH_LENGTH) {
                MessageBox.Show(Resources.DM1001_02_00320, "Control Motion Integrator",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            #endregion
            #region CSV#tt@C̃u݃`FbN
            //}`#䓮ݒ
            if (!exportCsvMcCommonSettings_OverWriteCheck(p_tgtDoc, p_dstPath, p_baseFileName, ref overWriteFileList)) {
                // A false from any overwrite check ends the export before any writer in this
                // method has run, and the later checks are skipped.
                return false;
            }

            //V#pONİݒ
            if (!exportCsvAxisParameter_OverWriteCheck(p_tgtDoc, p_dstPath, p_baseFileName, ref overWriteFileList)) {
                return false;
            }

            //Ɠ#pONİݒ
            if (!exportCsvSynchronismParameter_OverWriteCheck(p_tgtDoc, p_dstPath, p_baseFileName, ref overWriteFileList)) {
                return false;
            }

            //ʒuߕ#ݒ
            if (!exportCsvPositioning_OverWriteCheck(p_tgtDoc, p_dstPath, p_baseFileName, ref overWriteFileList)) {
                return false;
            }

            //J#ݒ
            if (!exportCsvCamSettings_OverWriteCheck(p_tgtDoc, p_dstPath, p_baseFileName, ref overWriteFileList)) {
                return false;
            }

            //EtherCAT#ʐMݒ
            if (!exportCsvEtherCATSettings_OverWriteCheck(p_tgtDoc, p_dstPath, p_baseFileName, ref overWriteFileList)) {
                return false;
            }
            
            //g#N݈݂̒l̏o
            if (!exportCsvTorqueLimitSetting_OverWriteCheck(p_tgtDoc, p_dstPath, p_baseFileName, ref overWriteFileList)) {
                return false;
            }
            #endregion
            #region t@C݂Ȃۂ̃`FbN
            // First pass over the collected files: only read-only ones are listed, and any such
            // file blocks the whole export.
            if (overWriteFileList.Count() > 0) {
                //t@C݂Ȃ邩
                Boolean existsReadOnlyFile = false;
                String  messageBoxText = String.Empty;

                messageBoxText += Resources.DM1001_02_00330 + "\n";
                messageBoxText += "\n";
                Boolean existsPosTableFile = false;
                Boolean existsCamPtrnFile  = false;
                foreach (TCHECK_RESUL_TFILE_EXIST fileExistChk in overWriteFileList) {
                    if ((File.GetAttributes(fileExistChk.filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
                        //݂t@C鎞͌x\
                        existsReadOnlyFile = true;

                        // Positioning tables and cam patterns can add several entries of the same
                        // kind, so only the first read-only entry of each kind is added to the
                        // text. For example, three read-only cam-pattern files produce a single
                        // line, while every other kind is listed per entry.
                        switch (fileExistChk.fileKind) {
                        case EnumCsvFileKind.PositioningTable:
                            if (existsPosTableFile) { continue; }
                            existsPosTableFile = true;
                            messageBoxText += fileExistChk.fileDispNameSmall + "\n";
                            // Inside the switch, continue moves on to the next list entry, so
                            // nothing after the switch runs for this file.
                            continue;

                        case EnumCsvFileKind.CamPattern:
                            if (existsCamPtrnFile)  { continue; }
                            existsCamPtrnFile  = true;
                            messageBoxText += fileExistChk.fileDispNameSmall + "\n";
                            continue;

                        default:
                            messageBoxText += fileExistChk.fileDispNameSmall + "\n";
                            continue;
                        }
                    }
                }
                // At least one read-only file was found; the user sees the warning listing them
                // and is never offered the overwrite prompt.
                if (existsReadOnlyFile) {
                    MessageBox.Show(messageBoxText, "Control Motion Integrator", 
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            // Second pass: no listed file is read-only by now, so every existing file is offered
            // for overwrite. Positioning tables and cam patterns are again shown once per kind.
            if (overWriteFileList.Count() > 0) {
                String  messageBoxText = String.Empty;

                messageBoxText += Resources.DM1001_02_00290 + "\n";
                messageBoxText += "\n";
                Boolean appendPosTableMsg = false;
                Boolean appendCamPtrnMsg  = false;
                foreach(TCHECK_RESUL_TFILE_EXIST fileExistChk in overWriteFileList) {
                    switch (fileExistChk.fileKind) {
                    case EnumCsvFileKind.PositioningTable:
                        if (!appendPosTableMsg) {
                            appendPosTableMsg  = true;
                            messageBoxText += fileExistChk.fileDispNameSmall + "\n";
                        }
                        break;

                    case EnumCsvFileKind.CamPattern:
                        if (!appendCamPtrnMsg)  {
                            appendCamPtrnMsg  = true;
                            messageBoxText += fileExistChk.fileDispNameSmall + "\n";
                        }
                        break;

                    default:
                            messageBoxText += fileExistChk.fileDispNameSmall + "\n";
                        break;
                    }
                }
                // Only "No" aborts; "Yes" falls through to the writers, which replace the existing
                // files.
                if (MessageBox.Show(messageBoxText, "Control Motion Integrator",
                        MessageBoxButton.YesNo, MessageBoxImage.Question)
                    == MessageBoxResult.No) { return false; }
            }
            #endregion
            #region CSV#
            //}`#䓮ݒ
            if (!exportCsvMcCommonSettings(p_tgtDoc, p_dstPath, p_baseFileName)) {
                // A failing writer stops the remaining ones; files already written earlier in this
                // sequence are left in place.
                return false;
            }

            //V#pONİݒ
            if (!exportCsvAxisParameter(p_tgtDoc, p_dstPath, p_baseFileName)) {
                return false;
            }

            //Ɠ#pONİݒ
            if (!exportCsvSynchronismParameter(p_tgtDoc, p_dstPath, p_baseFileName)) {
                return false;
            }

            //ʒuߕ#ݒ
            if (!exportCsvPositioning(p_tgtDoc, p_dstPath, p_baseFileName)) {
                return false;
            }

            //J#ݒ
            if (!exportCsvCamSettings(p_tgtDoc, p_dstPath, p_baseFileName)) {
                return false;
            }

            //EtherCAT#ʐMݒ
            if (!exportCsvEtherCATSettings(p_tgtDoc, p_dstPath, p_baseFileName)) {
                return false;
            }

            //g#N݈݂̒l̏o
            if (!exportCsvTorqueLimitSetting(p_tgtDoc, p_dstPath, p_baseFileName)) {
                return false;
            }

            // Reached only when all seven writers have returned true.
            return true;
            #endregion
        }

        #region #䓮ݒ
        /// <summary>
        /// Writes base name + "M" + ".CSV", replacing any existing contents. The first line is a
        /// title; each following line is a quoted label, a comma, and the value. Numeric values are
        /// written as plain ToString text, while choice values are turned into display strings by
        /// getSelectStringMcCommonSettings and then quoted. Returns false if any exception occurs.
        /// </summary>
        public static bool exportCsvMcCommonSettings( Document    p_tgtDoc,
                                                      string      p_dstPath, string p_baseFileName )
        {
            Boolean isSuccess = false;
            // Kept outside the try so the catch block can name the file in its warning.
            String  tgtFileName = String.Empty;

            try {
                #region CSV#f[^o

                // #zΏۂf[^Ă
                String  filePath = System.IO.Path.Combine(p_dstPath, p_baseFileName + CSVFILE_SUFFIX_MCCOMMON + ".CSV");
                String  work     = String.Empty;
                // Set before the writer is opened, so the catch block names this file even if
                // opening it fails.
                tgtFileName = Resources.CM0001_00_00010;

                // csvEncode is read on the next line, so this call has to stay before the
                // StreamWriter is constructed.
                SetEncoding();
                // The false argument opens the file for overwrite rather than append.
                using (System.IO.StreamWriter destFile = new System.IO.StreamWriter(filePath, false, csvEncode)) {
                    #region Fo͑Ώۂv
                    //Fo͑輫
                        work = enclosedDoubleQuote(Resources.CM0001_00_00010, true);
                    // The title line holds only the quoted resource text, with no comma or value.
                    destFile.WriteLine(work);
                    #endregion
                    #region G[한JE^l
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.XM6008_00_00100, true);                                        // $PdoErrDecisionCountThreshold
                        work += ",";
                        // Written unquoted; a threshold of 3 gives the label text from
                        // enclosedDoubleQuote, then ",3".
                        work += p_tgtDoc.McCommon.PdoErrDecisionCountThreshold.ToString();
                    destFile.WriteLine(work);
                    #endregion
                    #region S@\̎Ԓl
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.XM6008_00_00010 , true);                                       // $AllParticipationWaitingTime
                        work += ",";
                        work += p_tgtDoc.McCommon.AllParticipationWaitingTime.ToString();                          // #GNg~[ORΏ
                    destFile.WriteLine(work);
                    #endregion
                    #region G[ɕۂ䓮ݒ
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.XM6008_00_00070, true);                                        // $ErroroccurOperation
                        work += ",";
                        // The enum is cast to int and looked up under the matching item id, so the
                        // file holds the display text of the choice rather than its number.
                        work += enclosedDoubleQuote(getSelectStringMcCommonSettings(CsvFileData.EnumComboBoxItemIdMcCommonSettings.ErroroccurOperation, (int)p_tgtDoc.McCommon.ErroroccurOperation), true);
                    destFile.WriteLine(work);
                    #endregion
                    #region x~ɕۂ䓮ݒ
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.XM6008_00_00020, true);                                        // $DelayStopOperation
                        work += ",";
                        work += enclosedDoubleQuote(getSelectStringMcCommonSettings(CsvFileData.EnumComboBoxItemIdMcCommonSettings.DelayStopOperation, (int)p_tgtDoc.McCommon.DelayStopOperation), true);
                    destFile.WriteLine(work);
                    #endregion
                    #region CPU j[hs
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.DM5001_04_01530, true);                                        // $RunPrgAction
                        work += ",";
                        work += enclosedDoubleQuote(getSelectStringMcCommonSettings(CsvFileData.EnumComboBoxItemIdMcCommonSettings.RunPrgAction, (int)p_tgtDoc.McCommon.RunPrgAction), true);
                    destFile.WriteLine(work);
                    #endregion
                    #region CPU j[ɑ΂s׈Ɉُ
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.DM5001_04_01670, true);                                        // $NotifyAbnormalityToCpuUnit
                        work += ",";
                        work += enclosedDoubleQuote(getSelectStringMcCommonSettings(CsvFileData.EnumComboBoxItemIdMcCommonSettings.NotifyAbnormalityToCpuUnit, (int)p_tgtDoc.McCommon.NotifyAbnormalityToCpuUnit), true);
                    destFile.WriteLine(work);
                    #endregion
                    #region MÊ삪Ă؎s̓_s
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.DM5001_04_01680, true);                                        // $InterpolationOperationControlPPointOperation
                        work += ",";
                        work += enclosedDoubleQuote(getSelectStringMcCommonSettings(CsvFileData.EnumComboBoxItemIdMcCommonSettings.InterpolationOperationControlPPointOperation, (int)p_tgtDoc.McCommon.InterpolationOperationControlPPointOperation), true);
                    destFile.WriteLine(work);
                    #endregion
                    #region ϐԒl̏oTCY
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.DM5001_04_01750, true);                                        // $MonitorValueSize
                        work += ",";
                        work += enclosedDoubleQuote(getSelectStringMcCommonSettings(CsvFileData.EnumComboBoxItemIdMcCommonSettings.MonitorValueSize, (int)p_tgtDoc.McCommon.MonitorValueSize), true);
                    destFile.WriteLine(work);
                    #endregion
                    #region MONITOR_TIME̐ݒ
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.XM6008_00_00110, true);                                        // $TooloperationMonitorTime
                        work += ",";
                        work += p_tgtDoc.McCommon.TooloperationMonitorTime.ToString();
                    destFile.WriteLine(work);
                    #endregion
                    #region m[Av̋
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.CM6008_00_00300, true);                                        // $NodeAddressDiscrimination
                        work += ",";
                        // Only these two members add a value; any other value leaves the line as
                        // the label followed by a trailing comma.
                        switch (p_tgtDoc.McCommon.NodeAddressDiscrimination) {
                        case McCommonSetting.EnumNodeAddressDiscrimination.FollowStationAddressSetting:
                            work += enclosedDoubleQuote(Resources.CM6008_00_00310, true);
                            break;

                        case McCommonSetting.EnumNodeAddressDiscrimination.FollowSettingOfSlave:
                            work += enclosedDoubleQuote(Resources.CM6008_00_00320, true);
                            break;
                        }
                    destFile.WriteLine(work);
                    #endregion
                    #region EtherCAT ʐM
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.XM6008_00_00040, true);                                        // $EtherCatCommcycle
                        work += ",";
                        // The enum is cast to int, so its numeric value is written unquoted
                        // instead of a display string.
                        work += ((int)p_tgtDoc.McCommon.EtherCatCommcycle).ToString();
                    destFile.WriteLine(work);
                    #endregion
                    #region ʐMfm
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.XM6008_00_00080, true);                                        // $Revisioncheck
                        work += ",";
                        work += enclosedDoubleQuote(getSelectStringMcCommonSettings(CsvFileData.EnumComboBoxItemIdMcCommonSettings.RevisionCheck, (int)p_tgtDoc.McCommon.Revisioncheck), true);
                    destFile.WriteLine(work);
                    #endregion
                    #region PDO M
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.XM6008_00_00030, true);                                        // $EcpacketReqflg
                        work += ",";
                        work += enclosedDoubleQuote(getSelectStringMcCommonSettings(CsvFileData.EnumComboBoxItemIdMcCommonSettings.EcpacketReqflg, (int)p_tgtDoc.McCommon.EcpacketReqflg), true);
                    destFile.WriteLine(work);
                    #endregion
                    #region PDO M̃^CAEg
                        work = String.Empty;
                        work = enclosedDoubleQuote(Resources.XM6008_00_00060, true);                                        // $EcpacketMonitorRun
                        work += ",";
                        work += enclosedDoubleQuote(getSelectStringMcCommonSettings(CsvFileData.EnumComboBoxItemIdMcCommonSettings.EcpacketMonitorRun, (int)p_tgtDoc.McCommon.EcpacketMonitorRun), true);
                    destFile.WriteLine(work);
                    #endregion

                    // isSuccess becomes true only after every line has been written and the file
                    // closed.
                    destFile.Close();

                    isSuccess = true;
                }
                #endregion

            }
            catch (Exception ex) {
                // Any exception, whether from opening, writing, or a value lookup, lands here. The
                // file may already have been created or truncated by the writer and left partly
                // written.
                MessageBox.Show(String.Format(Resources.DM1001_04_00290, tgtFileName), "Control Motion Integrator", 
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                isSuccess = false;
            }

            // False unless the using block ran to its end.
            return isSuccess;
        }
        #endregion
    }
}
