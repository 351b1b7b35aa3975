/*
 * Uploads data from a controller over Mewtocol into temp files and the open project, and wraps the
 * controller memory, configuration and axis-status reads and writes. MewCommToolCommReceiveAllData
 * walks the UNIT_DOWNLOAD_DATA table. For each enabled row it calls MewCommWorkAreaCommReadCMI to
 * get a file, then MewCommToolCommImportData either records that file's path in p_ecFiles or
 * parses its words into pj. MewCommFileWriteMeltByte and MewCommFileReadComp turn byte blobs into
 * files and back, unpacking or packing LZH archives when flagged. The memory wrappers share
 * objLock, bufferUnitNumber and pCommMewSendData; the *Only variants use the link as it is, while
 * MewCommMemRead and MewCommMemWrite call MewComStart(false) first. The slot and axis queries are
 * built on these reads and on MewComCFGR.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using CMIntegrator.Common;
using CMIntegrator.ViewModels;
namespace CMIntegrator.Common
{
    /// <summary>
    /// Mewtocol通信クラス
    /// </summary>
    public partial class MewtocolManager
    {
        /// <summary>
        /// ControllerToolCommと同等の動作を行います
        /// </summary>
        public static int MewCommToolCommReceiveAllData(ref ProjectFileDataClass pj, ref MewtocolManager.TECFILES p_ecFiles, out short p_nResponseCode, out List<MewtocolManager.TTOOLCOMM_RESULT> p_ResultList)
        {
            // ret and r both start at 1. If every row is skipped, no upload runs, r stays 1 and
            // the method returns 1, not 0.
            int ret = 1;
            int r = 1;
            int i = 0;

            short workAreaCode = 128;
            short processingDivision = 0;
            int workAreaCommStatus = 1;
            int dataConvertVersion = 0;

            short workUploadCode = 0;

            // Conv用
            TAdditionalInfo convAddInfo = new TAdditionalInfo();

            string softCode = String.Empty;
            string strFile = String.Empty;

            // Set only after an Eni row uploads without the MM-ignore response. Until then, Nam,
            // Nad and Pim rows get a result entry but are not uploaded, so the table must list Eni
            // before them for those rows to be read.
            bool isCloseAfterNadUpload = false;
            // Gets one entry for each row that is uploaded or recorded as skipped, in table order.
            // Rows skipped for firmware or a zero convert version get no entry.
            p_ResultList = new List<TTOOLCOMM_RESULT>();
            bool isMMCommandIgnore = false;

            // Stays 0 until the first upload. A Nam/Nad/Pim row recorded before any upload
            // therefore reports 0.
            p_nResponseCode = 0;

            try
            {

                // Column 0 of each row is the processing division and column 1 is the data convert
                // version.
                for (i = 0; i < MewtocolManager.UNIT_DOWNLOAD_DATA.GetLength(0); i++)
                {
                    ushort firmVerFlag = App.FIRM_VERSION_CMI;

                    // When App.FIRM_VERSION_CMI equals 256, rows for division 18, 13 and Pim are
                    // dropped entirely: no upload and no result entry.
                    if (firmVerFlag == 256 &&
                       (MewtocolManager.UNIT_DOWNLOAD_DATA[i, 0] == 18
                     || MewtocolManager.UNIT_DOWNLOAD_DATA[i, 0] == 13
                     || MewtocolManager.UNIT_DOWNLOAD_DATA[i, 0] == CommConstants.ProcessingDivisions.Pim))
                     {
                        continue;
                     }

                    // Runs before every row, after every completed upload and once more after the
                    // loop, including after an exception.
                    checkOnlineWithSetResut();

                    processingDivision = (short)MewtocolManager.UNIT_DOWNLOAD_DATA[i, 0];
                    dataConvertVersion = MewtocolManager.UNIT_DOWNLOAD_DATA[i, 1];

                    // These divisions are only read after the Eni upload has set
                    // isCloseAfterNadUpload.
                    if (processingDivision == CommConstants.ProcessingDivisions.Nam ||
                        processingDivision == CommConstants.ProcessingDivisions.Nad ||
                        processingDivision == CommConstants.ProcessingDivisions.Pim)
                    {
                        // The recorded response code is whatever p_nResponseCode holds now, that
                        // is, the code from the previous upload or 0 if none has run. It is not a
                        // reading for this division.
                        if (isCloseAfterNadUpload == false)
                        {
                            TTOOLCOMM_RESULT reslt = new TTOOLCOMM_RESULT();
                            reslt.dataId = processingDivision;
                            reslt.responseCD = p_nResponseCode;
                            p_ResultList.Add(reslt);
                            continue;
                        }
                    }

                    // A convert version of 0 disables the row: nothing is uploaded or recorded for
                    // it.
                    if (dataConvertVersion != 0)
                    {
                        workUploadCode = 0;

                        GetProcessingDivision(processingDivision, workUploadCode, out workAreaCode);

                        workAreaCommStatus = 1;

                        WriteLogComm("MewCommToolCommRecieveAllData(),ToolComm:Upload Process Start");

                        // Reads the division through the work area. The response code and the
                        // produced file path come back as out values. A nonzero return stops the
                        // whole loop and becomes the method's return value.
                        r = MewCommWorkAreaCommReadCMI(processingDivision, convAddInfo, workAreaCommStatus, softCode, out p_nResponseCode, out strFile, true);
                        if (r != 0)
                        {
                            WriteLogComm("MewCommToolCommRecieveAllData(),ToolComm:Upload Process Error" + "(" + r.ToString() + ")");
                            ret = r;
                            break;
                        }
                        else
                        {
                            // A result is recorded as soon as the upload succeeds, before the file
                            // is imported. A later import failure still leaves this entry in the
                            // list.
                            TTOOLCOMM_RESULT reslt = new TTOOLCOMM_RESULT();
                            reslt.dataId = processingDivision;
                            reslt.responseCD = p_nResponseCode;
                            p_ResultList.Add(reslt);

                            // Once set, the flag stays set for all later rows. It also blocks the
                            // Eni check below for the rest of the loop.
                            if (p_nResponseCode == CommConstants.ResponseCodes.UnitUploadMMCommandIgnore)
                            {
                                isMMCommandIgnore = true;
                            }

                            // Only a successful Eni upload whose response was not MM-ignore
                            // unlocks the Nam, Nad and Pim rows.
                            if (processingDivision == CommConstants.ProcessingDivisions.Eni && !isMMCommandIgnore)
                            {
                                isCloseAfterNadUpload = true;
                            }
                        }

                        // For a normal response the produced file is imported. An empty path
                        // imports nothing and the loop goes on with the next row.
                        if (p_nResponseCode != CommConstants.ResponseCodes.UnitUploadMMCommandIgnore)
                        {
                            if (!String.IsNullOrEmpty(strFile))
                            {
                                string path = Path.GetFileName(strFile);

                                // A path that no longer exists on disk aborts the loop with -1.
                                // Because r is also -1, the post-loop check cannot reset ret to 0.
                                if (System.IO.File.Exists(strFile))
                                {
                                    // The import writes into pj and p_ecFiles through the ref
                                    // parameters. A nonzero import result becomes the return value
                                    // and ends the loop.
                                    r = MewCommToolCommImportData(processingDivision, strFile, ref pj, ref p_ecFiles);
                                    if (r != 0)
                                    {
                                        ret = r;
                                        break;
                                    }

                                }
                                else
                                {
                                    r = -1;
                                    ret = -1;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // On an MM-ignore response there is no file to import. The stored file
                            // name for the four EC divisions is cleared so no earlier path is
                            // kept; other divisions are left untouched.
                            switch (processingDivision)
                            {
                                case CommConstants.ProcessingDivisions.Eni:
                                    {
                                        p_ecFiles.ecEniFileName = String.Empty;
                                    }
                                    break;
                                case CommConstants.ProcessingDivisions.Nam:
                                    p_ecFiles.ecNamFileName = String.Empty;
                                    break;
                                case CommConstants.ProcessingDivisions.Nad:
                                    {
                                        p_ecFiles.ecNadFileName = String.Empty;
                                    }
                                    break;
                                case CommConstants.ProcessingDivisions.Pim:
                                    p_ecFiles.ecPimFileName = String.Empty;
                                    break;
                            }
                            ret = 0;
                        }

                        WriteLogComm("MewCommToolCommRecieveAllData(),ToolComm:Upload Process End");

                        checkOnlineWithSetResut();
                    }
                }

                // Every break leaves r nonzero, so this only turns ret into 0 when the last upload
                // or import succeeded. For example, three rows all returning 0 leave r == 0 and
                // the method returns 0.
                if (r == 0)
                {
                    ret = 0;
                }

                // Overrides the response code from the last row whenever any row answered
                // MM-ignore, so the caller sees it even if later rows answered differently.
                if (isMMCommandIgnore)
                {
					// ｺﾝﾊﾟｲﾙ指定及びﾋﾞｯﾄ解析結果によるMM命令実行不要
					p_nResponseCode = CommConstants.ResponseCodes.UnitUploadMMCommandIgnore;
                }
            }
            catch (Exception ex)
            {
                // The exception is handed to ProcException and swallowed. ret keeps its value at
                // that moment, which is 1 if nothing had finished yet.
                CommonFunc.ProcException(ex);
            }

            checkOnlineWithSetResut();

            return ret;
        }

        /// <summary>
        /// MewCommToolCommRecieveAllDataから呼ばれる
        /// </summary>
        public static int MewCommToolCommImportData(int p_nDataID, string p_sFileFullPath, ref ProjectFileDataClass pj, ref TECFILES p_ecFiles)
        {
            // Return values are 0 on success, including IDs the switch ignores; 1 for most apply
            // failures or an exception; and -42 or -40 for the axis group area.
            int ret = 1;
            int r = 1;

            ushort[] wordData = new ushort[0];

            try
            {
                // The whole file is read and converted to words before the switch. The path-only
                // divisions therefore also need a readable file: a read failure throws, is caught
                // below, and returns 1.
                wordData = ProjectFileDataClass.convByteArrayToUshortWordArray(File.ReadAllBytes(p_sFileFullPath), false);

                // The EC divisions only store the trimmed file path in p_ecFiles. The numbered
                // divisions pass the word array to a matching apply method on pj.
                switch (p_nDataID)
                {
                    case CommConstants.ProcessingDivisions.Eni:
                    {
                        if (p_sFileFullPath != null)
                        {
                            // TrimEnd removes trailing white space from the stored path.
                            p_ecFiles.ecEniFileName = p_sFileFullPath.TrimEnd();
                        }
                        else
                        {
                            p_ecFiles.ecNadFileName = String.Empty;
                        }
                    }
                    break;
                    case CommConstants.ProcessingDivisions.Nam:
                        if (p_sFileFullPath != null)
                        {
                            p_ecFiles.ecNamFileName = p_sFileFullPath.TrimEnd();
                        }
                        else
                        {
                            p_ecFiles.ecNadFileName = String.Empty;
                        }

                        break;
                    case CommConstants.ProcessingDivisions.Nad:
                        if (p_sFileFullPath != null)
                        {
                            p_ecFiles.ecNadFileName = p_sFileFullPath.TrimEnd();
                        }
                        else
                        {
                            p_ecFiles.ecNadFileName = String.Empty;
                        }
                        break;
                    case 4:
                        // Every apply call in this switch returns at once on a nonzero result, so
                        // later steps, including ret = 0, are skipped.
                        r = pj.applyUnitUploadData_CamPattern(wordData);
                        if (r != 0)
                        {
                            ret = 1;
                            return ret;
                        }
                        break;
                    case 5:
                        r = pj.applyUnitUploadData_MemoryMapCommon_PositioningTable(wordData);
                        if (r != 0)
                        {
                            ret = 1;
                            return ret;
                        }
                        break;
                    case 6:
                        r = pj.applyUnitUploadData_MemoryMapCommon_SystemInfoArea(wordData);
                        if (r != 0)
                        {
                            ret = 1;
                            return ret;
                        }
                        break;
                    case 11:
                        r = pj.applyUnitUploadData_MemoryMapCommon_AxisGroupArea(wordData);
                        // A -4 from the axis group area is reported as -42 and any other failure
                        // as -40. This lets callers tell the two apart, unlike the other areas,
                        // which all fail with 1.
                        if (r == -4)
                        {
                            ret = -42;
                            return ret;
                        }
                        else if (r != 0)
                        {
                            ret = -40;
                            return ret;
                        }
                        break;
                    case 12:
                        r = pj.applyUnitUploadData_MemoryMapCommon_SpeedLimitArea(wordData);
                        if (r != 0)
                        {
                            ret = 1;
                            return ret;
                        }
                        break;
                    case 13:
                        r = pj.applyUnitUploadData_MemoryMapCommon_TorqueLimitArea(wordData);
                        if (r != 0)
                        {
                            ret = 1;
                            return ret;
                        }
                        break;
                    case 14:
                        r = pj.applyUnitUploadData_SynchronizationSettings_SynchronizationMonitorArea(wordData);
                        if (r != 0)
                        {
                            ret = 1;
                            return ret;
                        }
                        break;
                    case 15:
                        r = pj.applyUnitUploadData_MemoryMapCommon_SystemSettingsArea(wordData);
                        if (r != 0)
                        {
                            ret = 1;
                            return ret;
                        }
                        break;
                    case 16:
                        r = pj.applyUnitUploadData_MemoryMapCommon_AxisParameterArea(wordData);
                        if (r != 0)
                        {
                            ret = 1;
                            return ret;
                        }
                        break;
                    case 17:
                        r = pj.applyUnitUploadData_SynchronizationSettings(wordData);
                        if (r != 0)
                        {
                            ret = 1;
                            return ret;
                        }
                        break;
                    case 18:
                        r = pj.applyUnitUploadData_CommentData(wordData);
                        if (r != 0)
                        {
                            ret = 1;
                            return ret;
                        }
                        break;
                    case CommConstants.ProcessingDivisions.Pim:
                        if (p_sFileFullPath != null)
                        {
                            p_ecFiles.ecPimFileName = p_sFileFullPath.TrimEnd();
                        }
                        else
                        {
                            p_ecFiles.ecPimFileName = String.Empty;
                        }
                        break;

                    // These IDs are accepted without importing anything and still return 0. IDs
                    // missing from the switch also fall through to 0.
                    case 7:
                        break;
                    case 8:
                        break;
                    case 9:
                        break;
                    case 10:
                        break;
                    case 19:
                        break;
                    case 20:
                        break;
                    case 21:
                        break;
                    case 22:
                        break;
                    case 23:
                        break;
                    case 24:
                        break;
                    case 25:
                        break;
                    case 26:
                        break;
                    case 144:
                        break;
                }

                ret = 0;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Writes p_bFileData into the upload temp folder and returns the path to use. When
        /// p_bMeltFlg is true, the blob is written as an LZH archive and unpacked, and the path of
        /// one extracted file is returned. Returns 0 on success and 1 on empty input, a folder or
        /// name failure, an unpack failure or an exception.
        /// </summary>
        public static int MewCommFileWriteMeltByte(int p_nDataID, byte[] p_bFileData, Boolean p_bMeltFlg, out String p_sMeltFileFullPath)
        {
            int ret = 1;

            string strFileName = String.Empty;
            string strFileTmpFolder = String.Empty;
            string strFileFullPath = String.Empty;

            string strTempLzhUnpackFolder = String.Empty;

            RegistryManager registryManager = new RegistryManager();

            string[] strTargetFiles = new string[0];

            string strConvFile = String.Empty;

            p_sMeltFileFullPath = String.Empty;

            try
            {
                // Null or empty data returns 1 with p_sMeltFileFullPath left empty, and no folder
                // or file is created.
                if (p_bFileData == null || p_bFileData.Length == 0)
                {
                    ret = 1;
                    return ret;
                }

                strFileTmpFolder = String.Empty;

                // The helper fills strFileTmpFolder through the ref parameter; a nonzero result
                // aborts with 1.
                if (CommonFunc.createWorkFolderForTempFiles_Upload(ref strFileTmpFolder) != 0)
                {
                    return 1;
                }

                // The base file name comes from the data ID. An ID MewCommMakeFileName rejects
                // ends the method with 1.
                if (MewCommMakeFileName(p_nDataID, out strFileName) != 0)
                {
                    ret = 1;
                    return ret;
                }

                // Plain data for Eni gets XMLEXTENSION appended and other IDs keep the bare name.
                // Packed data always gets LZHEXTENSION so LzhRestore below can find it by that
                // name.
                if (p_bMeltFlg == false)
                {
                    if (p_nDataID == CommConstants.ProcessingDivisions.Eni)
                    {
                        strFileFullPath = Path.Combine(strFileTmpFolder, strFileName + XMLEXTENSION);
                    }
                    else
                    {
                        strFileFullPath = Path.Combine(strFileTmpFolder, strFileName);
                    }
                }
                else
                {
                    strFileFullPath = Path.Combine(strFileTmpFolder, strFileName + LZHEXTENSION);
                }

                // The archive or plain file is written in both cases, so the packed archive also
                // stays in the temp folder.
                FileOperationManager.FileWriteByteData(strFileFullPath, p_bFileData);

                if (p_bMeltFlg == true)
                {
                    // The unpack folder name includes the data ID in hexadecimal, so different IDs
                    // unpack into separate subfolders.
                    strTempLzhUnpackFolder = strFileTmpFolder + @"\Pack_" + CommonFunc.ConvHexStr(p_nDataID, (ushort)4, String.Empty);
                    Directory.CreateDirectory(strTempLzhUnpackFolder);

                    if (!FileOperationManager.LzhRestore(strFileTmpFolder, strFileName + LZHEXTENSION, strTempLzhUnpackFolder))
                    {
                        return 1;
                    }

                    // Only files matching this pattern count as extracted data, and just the first
                    // match is used. Directory.GetFiles does not guarantee an order, so an archive
                    // with several matches has no fixed pick.
                    strTargetFiles = Directory.GetFiles(strTempLzhUnpackFolder, "???_????*");

                    // If nothing matches, the returned path stays empty but the method still
                    // returns 0, so callers must check the path.
                    if (strTargetFiles.Length != 0)
                    {
                        strConvFile = Path.GetFileName(strTargetFiles[0]);
                        // The file is copied up into the temp folder, overwriting any earlier
                        // copy, because the unpack subfolder is deleted next.
                        System.IO.File.Copy(strTargetFiles[0], strFileTmpFolder + @"\" + strConvFile, true);
                        p_sMeltFileFullPath = strFileTmpFolder + @"\" + strConvFile;
                    }


                    // The subfolder is removed after the copy, so the returned path points at the
                    // copy in the parent folder.
                    FileOperationManager.DirectoryForceDelete(strTempLzhUnpackFolder, 5, 50);

                }
                else
                {
                    p_sMeltFileFullPath = strFileFullPath;
                }

                ret = 0;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Reads a file's bytes for sending and returns them with their count. When p_bCompFlg is
        /// true, the file is first packed into an LZH archive beside it and the archive's bytes are
        /// returned instead. Returns 1 on an empty path, a missing file, a pack failure or an
        /// exception, and 0 otherwise.
        /// </summary>
        public static int MewCommFileReadComp(String p_sFileFullPath, Boolean p_bCompFlg, out int p_nFileByteCnt, out byte[] p_bFileData)
        {
            int ret = 1;
            string strCompFile = String.Empty;
            string shortName = String.Empty;
            string srcPath = String.Empty;
            string strExtension = String.Empty;
            string dirPath = String.Empty;

            // The outputs start as null and 0, so on any failure p_bFileData stays null.
            p_bFileData = null;
            p_nFileByteCnt = 0;

            try
            {
                if (String.IsNullOrEmpty(p_sFileFullPath))
                {
                    ret = 1;
                    return ret;
                }

                if (!File.Exists(p_sFileFullPath))
                {
                    ret = 1;
                    return ret;
                }

                if (p_bCompFlg == false)
                {
                    strCompFile = p_sFileFullPath;
                }
                else
                {
                    shortName = Path.GetFileName(p_sFileFullPath);
                    strExtension = Path.GetExtension(p_sFileFullPath);
                    dirPath = Path.GetDirectoryName(p_sFileFullPath);

                    if (!String.IsNullOrEmpty(strExtension))
                    {
                        // Builds the archive's file name by swapping the extension for
                        // LZHEXTENSION. For example, data.bin becomes data plus LZHEXTENSION; a
                        // name without an extension just gets LZHEXTENSION appended.
                        srcPath = shortName.Replace(strExtension, LZHEXTENSION);
                    }
                    else
                    {
                        srcPath = shortName + LZHEXTENSION;
                    }

                    if (!String.IsNullOrEmpty(strExtension))
                    {
                        // The same swap on the full path gives the archive location to read back.
                        // It must match where LzhPack writes srcPath inside dirPath.
                        strCompFile = p_sFileFullPath.Replace(strExtension, LZHEXTENSION);
                    }
                    else
                    {
                        strCompFile = p_sFileFullPath + LZHEXTENSION;
                    }

                    // LzhPack receives the archive name, the file's folder and the source file
                    // name. A false result returns 1 before any bytes are read.
                    if (!FileOperationManager.LzhPack(srcPath, dirPath, shortName))
                    {
                        return 1;
                    }
                }


                // ReadFileBynary fills p_bFileData. If it comes back null, the Length access
                // throws and the method returns 1.
                FileOperationManager.ReadFileBynary(strCompFile, out p_bFileData);

                p_nFileByteCnt = p_bFileData.Length;

                ret = 0;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Builds the work-area command as WORKAREACOMMAND_LENGTH shorts. Word 0 and word 1 are 0,
        /// words 2 and 3 hold the length, word 4 holds the work area code, word 5 the data ID, and
        /// words 6 to 11 hold zeros or the six additional info values. The layout needs a length of
        /// at least 12; a shorter array throws, is caught, and the method returns -1.
        /// </summary>
        public static int MakeWorkCommand(short p_nProcessingDivision, short p_nDataId, TAdditionalInfo p_tAddInfo, out int p_nWriteNum, out short[] p_nWriteData)
        {
            int ret = -1;
            short workAreaCode = 0;

            // The length is set before the try, so the out values are valid even when filling
            // fails.
            p_nWriteNum = WORKAREACOMMAND_LENGTH;
            p_nWriteData = new short[p_nWriteNum];

            try
            {
                p_nWriteData[0] = 0;//UNUSED STATUS
                p_nWriteData[1] = 0;
                p_nWriteData[5] = p_nDataId;
                p_nWriteData[2] = (short)p_nWriteNum;
                p_nWriteData[3] = (short)p_nWriteNum;

                // The data ID and processing division are passed to GetProcessingDivision in this
                // order, and its out value goes into word 4.
                GetProcessingDivision(p_nDataId, p_nProcessingDivision, out workAreaCode);

                p_nWriteData[4] = workAreaCode;

                // IDs in the first group and 144 send zeros in words 6 to 11. The second group
                // copies the six additional info fields from p_tAddInfo.
                switch (p_nDataId)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                    case 26:
                    case 27:
                    case 28:
                        p_nWriteData[6] = 0;
                        p_nWriteData[7] = 0;
                        p_nWriteData[8] = 0;
                        p_nWriteData[9] = 0;
                        p_nWriteData[10] = 0;
                        p_nWriteData[11] = 0;
                        break;

                    case 8:
                    case 9:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 25:
                    case 29:
                        p_nWriteData[6] = p_tAddInfo.additionalInfo01;
                        p_nWriteData[7] = p_tAddInfo.additionalInfo02;
                        p_nWriteData[8] = p_tAddInfo.additionalInfo03;
                        p_nWriteData[9] = p_tAddInfo.additionalInfo04;
                        p_nWriteData[10] = p_tAddInfo.additionalInfo05;
                        p_nWriteData[11] = p_tAddInfo.additionalInfo06;
                        break;

                    case 144:
                        p_nWriteData[6] = 0;
                        p_nWriteData[7] = 0;
                        p_nWriteData[8] = 0;
                        p_nWriteData[9] = 0;
                        p_nWriteData[10] = 0;
                        p_nWriteData[11] = 0;
                        break;

                    // ID 19, and any ID not listed, leaves words 6 to 11 at their default 0 from
                    // the new array. The result is then the same as the zero-filled groups.
                    case 19:
                        break;
                }

                ret = 0;
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
            }
            return ret;
        }

        /// <summary>
        /// Reads the controller's configuration block into a new array. It goes online first if
        /// needed, runs the main frame's dispatcher timer around the call, and closes the link
        /// afterwards. Returns Normal, CommErr, or EcInUseOffline when going online fails or an
        /// exception occurs.
        /// </summary>
        public static int MewComCFGR(out ushort[] p_configDataArray)
        {
            int ret = (int)CommConstants.ProcReturn.CommErr;
            p_configDataArray = null;

            try
            {
                if (!m_isMewCommOnline)
                {
                    // When going online fails, a message box is shown and the method returns
                    // before starting the timer. That return also skips MewComClose and
                    // StopDispatcherTimer below.
                    if (!MewComOnline())
                    {
                        System.Windows.MessageBox.Show(Properties.Resources.DM0000_04_00090,
                            "Control Motion Integrator",
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        return (int)CommConstants.ProcReturn.EcInUseOffline;
                    }
                }

                // The timer started here is stopped after MewComClose at the end, on both success
                // and exception.
                MainFrameViewModel mfVM = App.Doc.MainFrame.DataContext as MainFrameViewModel;
                mfVM.StartDispatcherTimer();

                uint[] dwParam = new uint[4];
                ushort[] configData = new ushort[MewtocolManager.UPDOWN_DATA_SIZE];
                // The DLL fills the configData buffer by reference from its first element, so the
                // buffer must already have UPDOWN_DATA_SIZE elements. The station number comes
                // from App.KYOKU_BAN.
                int comRet = WrapMewtocolDLL.MewCFGR(ref pCommMewSendData, (short)App.KYOKU_BAN, 11, ref dwParam[0], ref configData[0]);

                if (comRet == 0)
                {
                    p_configDataArray = new ushort[MewtocolManager.UPDOWN_DATA_SIZE];
                    // The data is copied into a fresh array, so p_configDataArray is only non-null
                    // on success.
                    Array.Copy(configData, p_configDataArray, configData.Length);
                    ret = (int)CommConstants.ProcReturn.Normal;
                }
                else
                {
                    ret = (int)CommConstants.ProcReturn.CommErr;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex);
                // An exception is reported as EcInUseOffline rather than CommErr.
                ret = (int)CommConstants.ProcReturn.EcInUseOffline;
            }

            // The link is closed after every attempt that got past the online check, whether it
            // succeeded or failed.
            MewComClose();

            MainFrameViewModel mfViewModel = App.Doc.MainFrame.DataContext as MainFrameViewModel;
            mfViewModel.StopDispatcherTimer();

            return ret;
        }

        /// <summary>
        /// 選択可能なスロット一覧を取得します。
        /// </summary>
        /// <param name="p_slotInformations">スロット情報</param>
        /// <param name="p_modelNumbers">型番コード</param>
        /// <returns>0:正常終了, 1:異常終了 or 通信エラー</returns>
        public static int GetSelectableSlotInfomations(out List<SlotInformation> p_slotInformations, out List<short> p_modelNumbers)
        {
            int ret = (int)CommConstants.ProcReturn.CommErr;
            try
            {
                // The lists are created before MewComCFGR runs, so a communication failure returns
                // its code with empty, non-null lists.
                p_slotInformations = new List<SlotInformation>();
                p_modelNumbers = new List<short>();

                ushort[] configData = null;

                ret = MewComCFGR(out configData);
                if (ret != (int)CommConstants.ProcReturn.Normal)
                {
                    return ret;
                }

                // Word 16 of the configuration gives the slot count. Each slot takes three
                // consecutive words starting at SLOT_INFORMATION_ADDRESS. For example, slot 0
                // reads the base address plus 0, 1 and 2, and slot 1 reads plus 3, 4 and 5.
                int slotCount = configData[16];

                int offset = SLOT_INFORMATION_ADDRESS;
                for (int i = 0; i < slotCount; i++)
                {
                    SlotInformation slotInfo = new SlotInformation();

                    // SlotNumber keeps the loop index, so when invalid slots are dropped the kept
                    // slots show their original numbers with gaps.
                    slotInfo.SlotNumber = i;
                    slotInfo.ModelCode = configData[offset++];
                    slotInfo.Version = configData[offset++];
                    slotInfo.ConstSetting = configData[offset++];

                    // Only slots with a valid model code are added. The two lists are always
                    // filled together and stay index-aligned.
                    if (CommonFunc.IsValidModelCode((short)slotInfo.ModelCode))
                    {
                        p_slotInformations.Add(slotInfo);
                        p_modelNumbers.Add((short)slotInfo.ModelCode);
                    }
                }

                return (int)CommConstants.ProcReturn.Normal;
            }
            catch (Exception ex)
            {
                // A slot count that runs past the array throws here; both lists are then set to
                // null and CommErr is returned.
                CommonFunc.ProcException(ex);
                p_slotInformations = null;
                p_modelNumbers = null;
                return (int)CommConstants.ProcReturn.CommErr;
            }
        }


        /// <summary>
        /// MewCommReadRTCommand()と同等の動作を行います
        /// </summary>
        public static int MewCommReadRTCommand(out String p_sRTdata)
        {
            int ret = -1;
            int r = 0;
            // The whole exchange runs under objLock, including the sleep and message pump at the
            // end.
            lock (objLock)
            {

                short nComPort = 0;

                byte[] byteData = new byte[256];

                p_sRTdata = String.Empty;
                try
                {

                    // A failed MewComStart(false) gives -1, and the DLL is not called.
                    if (MewComStart(false) == false)
                    {
                        r = -1;
                    }
                    else
                    {
                        r = 0;
                    }

                    if (r == 0)
                    {

                        // The DLL writes a zero-terminated byte string into the 256-byte buffer,
                        // and port 0 is passed as the unit.
                        r = WrapMewtocolDLL.MewRT(ref pCommMewSendData, (short)nComPort, byteData);

                        if (r == 0)
                        {

                            // Each byte up to the first zero becomes one char of the same numeric
                            // value. With no zero byte in the buffer, the index runs past 256 and
                            // throws; ret then stays -1 and p_sRTdata keeps the partial text.
                            for (int i = 0; byteData[i] != 0; i++)
                            {
                                p_sRTdata = p_sRTdata + Convert.ToChar(Convert.ToInt16(byteData[i])).ToString();
                            }

                            ret = 0;
                        }
                        else
                        {
                            ret = r;
                        }
                    }
                    else
                    {
                        ret = r;
                    }
                }
                catch (Exception ex)
                {
                    TRACE(ex);
                }
                // The short sleep and Application.DoEvents run after every outcome, even after an
                // exception is traced. DoEvents pumps pending messages while the lock is still
                // held.
                Thread.Sleep(10);
                System.Windows.Forms.Application.DoEvents();
                return ret;
            }
        }
        #region 汎用MEWTOCOL呼び出し関数

        /// <summary>
        /// CMコントローラからメモリを読み出します
        /// </summary>
        public static int MewCommMemRead(int p_Address, int p_ReadCnt, out short[] p_Read)
        {
            int ret = 1;
            int r = 0;

            p_Read = new short[0];
            try
            {
                // The link is opened first. If that fails, -1 is returned and p_Read stays an
                // empty array.
                if (MewComStart(false) == false)
                {
                    r = -1;
                }
                else
                {
                    r = 0;
                }
                if (r == 0)
                {
                    // The return value is r: -1 when the start failed, otherwise the result of
                    // MewCommMemReadOnly. The method returns 1 only when an exception is thrown
                    // here.
                    r = MewCommMemReadOnly(p_Address, p_ReadCnt, out p_Read);
                }
                else
                {
                    ret = r;
                }
                ret = r;
            }
            catch (Exception ex)
            {
                TRACE(ex);
            }

            return ret;
        }

        /// <summary>
        /// CMコントローラにメモリを出力します
        /// </summary>
        public static int MewCommMemWrite(int p_Address, int p_WriteCnt, short[] p_WriteData)
        {
            int ret = 1;
            int r = 0;

            IntPtr p_Write = IntPtr.Zero;

            try
            {
                // Same pattern as MewCommMemRead: -1 when the start fails, otherwise the result of
                // MewCommMemWriteOnly, or 1 on an exception.
                if (MewComStart(false) == false)
                {
                    r = -1;
                }
                else
                {
                    r = 0;
                }
                if (r == 0)
                {
                    r = MewCommMemWriteOnly(p_Address, p_WriteCnt, p_WriteData);
                }
                ret = r;
            }
            catch (Exception ex)
            {
                TRACE(ex);
            }

            return ret;
        }

        /// <summary>
        /// CMコントローラからメモリを読み出します
        /// CMコントローラ以外から通信した時は通信エラーとなる
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        public static int MewCommMemReadOnly(int p_Address, int p_ReadCnt, out short[] p_Read)
        {
            int ret = 1;

            // When App.Doc is null, the method returns 0 and a zero-filled array of the requested
            // length without touching the lock or the link.
            if (App.Doc == null)
            {
                p_Read = new short[p_ReadCnt];
                return 0;
            }

            lock (objLock)
            {
                short unitnumber = 0;
                byte memType = 0;
                int readWriteCount = 0;
                // UWORDでメモリを扱う
                WrapMewtocolDLL.TDEV27 dev = new WrapMewtocolDLL.TDEV27();
                int checkCode = 0;
                p_Read = new short[0];

                try
                {
                    unitnumber = bufferUnitNumber;
                    memType = 1;
                    readWriteCount = p_ReadCnt;
                    dev = new WrapMewtocolDLL.TDEV27();
                    dev.i_code = 37;//データ格納形式  = ３７：BCD4 + CC
                    checkCode = 0;
                    // Addresses above DEVICE_MAXNUM are clamped to it rather than rejected. For
                    // example, DEVICE_MAXNUM + 10 reads from DEVICE_MAXNUM. The same clamp is used
                    // in every read and write wrapper below.
                    if (p_Address > DEVICE_MAXNUM)
                    {
                        checkCode = DEVICE_MAXNUM;
                    }
                    else
                    {
                        checkCode = p_Address;
                    }
                    dev.i_num = checkCode;

                    dev.ll_dat = 0;
                    dev.bt_DeviceType = 2;//0x00 = 未使用，0x02 = フラッグ，0x04 = 入力接点，0x05 = 出力接点，0x06 = 内部リレー
                    dev.i_bank = App.SLOT_NO;
                    // A data unit of 2 matches the short elements of p_Read. The byte and DWord
                    // variants use 1 and 4 with byte and int arrays.
                    dev.bt_DataUnit = 2;
                    // The array is sized before the online check, so an offline call returns 1
                    // with a zero-filled array of p_ReadCnt elements.
                    p_Read = new short[p_ReadCnt];

                    // An offline link returns 1 straight away and skips the 10 ms sleep.
                    if (!IsMewCommOnline)
                    {
                        return (int)ret;
                    }

                    // The DLL fills memory starting at the first element passed by reference, so
                    // p_Read must hold p_ReadCnt elements. With a count of 0, p_Read[0] throws,
                    // which is caught below and returns 1.
                    if (WrapMewtocolDLL.MewMMRD(ref pCommMewSendData, unitnumber, memType, readWriteCount, ref dev, ref p_Read[0]) == 0)
                    {
                        ret = 0;
                    }
                    Thread.Sleep(10);
                }
                catch (AccessViolationException ex)
                {
                    CommonFunc.ProcException(ex, false);
                }
                catch (Exception ex)
                {
                    TRACE(ex);
                }
            }

            return ret;
        }

        /// <summary>
        /// CMコントローラからメモリをバイトで読み出します
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        public static int MewCommMemReadOnlyByte(int p_Address, int p_ReadCnt, out byte[] p_Read)
        {
            // Unlike MewCommMemReadOnly, this variant has no App.Doc check, so it always goes
            // through the lock and the online test.
            int ret = 1;

            lock (objLock)
            {
                short unitnumber = 0;
                byte memType = 0;
                int readWriteCount = 0;
                // Byteでメモリを扱う
                WrapMewtocolDLL.TDEV27 dev = new WrapMewtocolDLL.TDEV27();
                int checkCode = 0;
                p_Read = new byte[0];

                try
                {
                    unitnumber = bufferUnitNumber;
                    memType = 1;
                    readWriteCount = p_ReadCnt;
                    dev = new WrapMewtocolDLL.TDEV27();
                    dev.i_code = 37;//データ格納形式  = ３７：BCD4 + CC
                    checkCode = 0;
                    if (p_Address > DEVICE_MAXNUM)
                    {
                        checkCode = DEVICE_MAXNUM;
                    }
                    else
                    {
                        checkCode = p_Address;
                    }

                    dev.i_num = checkCode;
                    dev.ll_dat = 0;
                    dev.bt_DeviceType = 2;//0x00 = 未使用，0x02 = フラッグ，0x04 = 入力接点，0x05 = 出力接点，0x06 = 内部リレー
                    dev.i_bank = App.SLOT_NO;
                    dev.bt_DataUnit = 1;//Byteデータ
                    // The array is allocated before the online check, so an offline call returns 1
                    // with a zero-filled buffer.
                    p_Read = new byte[p_ReadCnt];

                    if (!IsMewCommOnline)
                    {
                        return (int)ret;
                    }

                    if (WrapMewtocolDLL.MewMMRD(ref pCommMewSendData, unitnumber, memType, readWriteCount, ref dev, ref p_Read[0]) == 0)
                    {
                        ret = 0;
                    }
                    // After the read, DoEvents pumps messages while objLock is still held. The
                    // word variant only sleeps.
                    Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                }
                catch (AccessViolationException ex)
                {
                    CommonFunc.ProcException(ex, false);
                }
                catch (Exception ex)
                {
                    TRACE(ex);
                }
            }

            return ret;
        }

        /// <summary>
        /// CMコントローラからメモリをDWordで読み出します
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        public static int MewCommMemReadOnlyDWord(int p_Address, int p_ReadCnt, out int[] p_Read)
        {
            int ret = 1;

            lock (objLock)
            {
                short unitnumber = 0;
                byte memType = 0;
                int readWriteCount = 0;
                // DWordでメモリを扱う
                WrapMewtocolDLL.TDEV27 dev = new WrapMewtocolDLL.TDEV27();

                int checkCode = 0;
                p_Read = new int[0];

                try
                {
                    unitnumber = bufferUnitNumber;
                    memType = 1;
                    readWriteCount = p_ReadCnt;
                    dev = new WrapMewtocolDLL.TDEV27();
                    dev.i_code = 37;//データ格納形式  = ３７：BCD4 + CC
                    checkCode = 0;
                    if (p_Address > DEVICE_MAXNUM)
                    {
                        checkCode = DEVICE_MAXNUM;
                    }
                    else
                    {
                        checkCode = p_Address;
                    }

                    dev.i_num = checkCode;
                    dev.ll_dat = 0;
                    dev.bt_DeviceType = 2;//0x00 = 未使用，0x02 = フラッグ，0x04 = 入力接点，0x05 = 出力接点，0x06 = 内部リレー
                    dev.i_bank = App.SLOT_NO;
                    dev.bt_DataUnit = 4;//DWordデータ
                    // One int per requested element matches the 4-byte data unit set above.
                    p_Read = new int[p_ReadCnt];

                    if (!IsMewCommOnline)
                    {
                        return (int)ret;
                    }

                    if (WrapMewtocolDLL.MewMMRD(ref pCommMewSendData, unitnumber, memType, readWriteCount, ref dev, ref p_Read[0]) == 0)
                    {
                        ret = 0;
                    }
                    Thread.Sleep(10);
                    System.Windows.Forms.Application.DoEvents();
                }
                catch (AccessViolationException ex)
                {
                    CommonFunc.ProcException(ex, false);
                }
                catch (Exception ex)
                {
                    TRACE(ex);
                }
            }

            return ret;
        }

        /// <summary>
        /// CMコントローラにメモリを出力します
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        public static int MewCommMemWriteOnly(int p_Address, int p_WriteCnt, short[] p_WriteData)
        {
            // Returns 0 on success, the DLL's nonzero code on a failed write, and 1 when offline
            // or after an exception.
            int ret = 1;

            lock (objLock)
            {
                int r = 0;
                IntPtr p_Write = IntPtr.Zero;
                short byteUnitNumber = 0;
                byte memType = 0;
                int readWriteCount = 0;
                // UWORDでメモリを扱う
                WrapMewtocolDLL.TDEV27 dev = new WrapMewtocolDLL.TDEV27();
                int checkCode = 0;
                try
                {
                    byteUnitNumber = bufferUnitNumber;
                    memType = 1;
                    readWriteCount = p_WriteCnt;
                    dev = new WrapMewtocolDLL.TDEV27();
                    dev.i_code = 37;//データ格納形式  = ３７：BCD4 + CC
                    checkCode = 0;
                    if (p_Address > DEVICE_MAXNUM)
                    {
                        checkCode = DEVICE_MAXNUM;
                    }
                    else
                    {
                        checkCode = p_Address;
                    }

                    dev.i_num = checkCode;
                    dev.ll_dat = 0;
                    dev.bt_DeviceType = 2;//0x00 = 未使用，0x02 = フラッグ，0x04 = 入力接点，0x05 = 出力接点，0x06 = 内部リレー
                    dev.i_bank = App.SLOT_NO;
                    dev.bt_DataUnit = 2;//UWordデータ

                    if (!IsMewCommOnline)
                    {
                        return (int)ret;
                    }

                    // The DLL reads p_WriteCnt elements starting at p_WriteData[0]. An empty array
                    // throws here and the method returns 1.
                    r = WrapMewtocolDLL.MewMMWT(ref pCommMewSendData, byteUnitNumber, memType, readWriteCount, ref dev, ref p_WriteData[0]);
                    if (r != 0)
                    {
                        ret = r;
                    }
                    else
                    {
                        ret = 0;
                    }
                }
                catch (AccessViolationException ex)
                {
                    CommonFunc.ProcException(ex, false);
                }
                catch (Exception ex)
                {
                    TRACE(ex);
                }
                // The sleep runs after a write attempt or an exception, but the offline return
                // above exits the lock before reaching it.
                Thread.Sleep(10);
            }
            return ret;
        }

        /// <summary>
        /// CMコントローラにメモリを出力します
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        public static int MewCommMemWriteOnlyByte(int p_Address, int p_WriteCnt, byte[] p_WriteData)
        {
            int ret = 1;

            lock (objLock)
            {
                int r = 0;
                IntPtr p_Write = IntPtr.Zero;
                short byteUnitNumber = 0;
                byte memType = 0;
                int readWriteCount = 0;
                // バイトでメモリを扱う
                WrapMewtocolDLL.TDEV27 dev = new WrapMewtocolDLL.TDEV27();
                int checkCode = 0;
                try
                {
                    byteUnitNumber = bufferUnitNumber;
                    memType = 1;
                    readWriteCount = p_WriteCnt;
                    dev = new WrapMewtocolDLL.TDEV27();
                    dev.i_code = 37;//データ格納形式  = ３７：BCD4 + CC
                    checkCode = 0;
                    if (p_Address > DEVICE_MAXNUM)
                    {
                        checkCode = DEVICE_MAXNUM;
                    }
                    else
                    {
                        checkCode = p_Address;
                    }

                    dev.i_num = checkCode;
                    dev.ll_dat = 0;
                    dev.bt_DeviceType = 2;//0x00 = 未使用，0x02 = フラッグ，0x04 = 入力接点，0x05 = 出力接点，0x06 = 内部リレー
                    dev.i_bank = App.SLOT_NO;
                    dev.bt_DataUnit = 1;//Bytetデータ

                    // Offline returns 1 without sleeping or pumping messages.
                    if (!IsMewCommOnline)
                    {
                        return ret;
                    }

                    // p_WriteData must hold at least p_WriteCnt bytes; the native call reads from
                    // its first element.
                    r = WrapMewtocolDLL.MewMMWT(ref pCommMewSendData, byteUnitNumber, memType, readWriteCount, ref dev, ref p_WriteData[0]);
                    if (r != 0)
                    {
                        ret = r;
                    }
                    else
                    {
                        ret = 0;
                    }
                }
                catch (AccessViolationException ex)
                {
                    CommonFunc.ProcException(ex, false);
                }
                catch (Exception ex)
                {
                    TRACE(ex);
                }
                Thread.Sleep(10);
                System.Windows.Forms.Application.DoEvents();
            }
            return ret;
        }

        /// <summary>
        /// CMコントローラにメモリを出力します
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        public static int MewCommMemWriteOnlyDWord(int p_Address, int p_WriteCnt, int[] p_WriteData)
        {
            int ret = 1;

            lock (objLock)
            {
                int r = 0;
                IntPtr p_Write = IntPtr.Zero;
                short byteUnitNumber = 0;
                byte memType = 0;
                int readWriteCount = 0;
                // DWORDでメモリを扱う
                WrapMewtocolDLL.TDEV27 dev = new WrapMewtocolDLL.TDEV27();
                int checkCode = 0;
                try
                {
                    byteUnitNumber = bufferUnitNumber;
                    memType = 1;
                    readWriteCount = p_WriteCnt;
                    dev = new WrapMewtocolDLL.TDEV27();
                    dev.i_code = 37;//データ格納形式  = ３７：BCD4 + CC
                    checkCode = 0;
                    if (p_Address > DEVICE_MAXNUM)
                    {
                        checkCode = DEVICE_MAXNUM;
                    }
                    else
                    {
                        checkCode = p_Address;
                    }

                    dev.i_num = checkCode;
                    dev.ll_dat = 0;
                    dev.bt_DeviceType = 2;//0x00 = 未使用，0x02 = フラッグ，0x04 = 入力接点，0x05 = 出力接点，0x06 = 内部リレー
                    dev.i_bank = App.SLOT_NO;
                    dev.bt_DataUnit = 4;//DWordデータ

                    if (!IsMewCommOnline)
                    {
                        return ret;
                    }

                    // Same write path with 4-byte units; the DLL's return code is passed through
                    // unchanged when nonzero.
                    r = WrapMewtocolDLL.MewMMWT(ref pCommMewSendData, byteUnitNumber, memType, readWriteCount, ref dev, ref p_WriteData[0]);
                    if (r != 0)
                    {
                        ret = r;
                    }
                    else
                    {
                        ret = 0;
                    }
                }
                catch (AccessViolationException ex)
                {
                    CommonFunc.ProcException(ex, false);
                }
                catch (Exception ex)
                {
                    TRACE(ex);
                }
                Thread.Sleep(10);
                System.Windows.Forms.Application.DoEvents();
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// CMコントローラから入手した情報から使用しているスロットに設定されている型番コードを調べます
        /// </summary>
        /// <param name="unitTypeCd">使用しているスロットに設定されている型番コードが返ります</param>
        /// <returns>
        ///  -1   :CMコントローラのデータ取得に失敗
        ///  0    :該当軸はあります
        ///  1    :該当軸はありません
        /// </returns>
        public static int MewExistUseAxisFromUnitData(ref short unitTypeCd)
        {
            // Uses the *Only read, so MewComStart is not called and the link must already be
            // online.
            int ret = -1;

            short[] buff;
            // unitTypeCd is updated as soon as the first read succeeds. If the second read then
            // fails, the caller gets -1 with unitTypeCd already changed.
            if (MewCommMemReadOnly(1, 1, out buff) != 0)
            {
                return -1;
            }
            unitTypeCd = buff[0];

            // The 198-word block at 1168 goes to ExistUseAxisFromUnitData. A true result gives 0
            // and a false result gives 1.
            if (MewCommMemReadOnly(1168, 198, out buff) != 0)
            {
                return -1;
            }

            if (ExistUseAxisFromUnitData(buff))
            {
                ret = 0;
            }
            else
            {
                ret = 1;
            }

            return ret;
        }

        /// <summary>
        /// 指定された番号の軸が接続されているか取得します
        /// </summary>
        /// <param name="p_numTargetAxis">調査したい軸番号を指定。非搭載軸なら-1を返す</param>
        /// <param name="p_bolIsConnect">True:接続してる False:接続してない</param>
        public static int MewIsAxisConnect(int p_numTargetAxis, ref bool p_bolIsConnect)
        {
            int intRet = -1;

            try
            {
                int intTargetAxis = 0;
                bool boolIsVirtualAxis = false;

                p_bolIsConnect = false;

                // Axis numbers are mapped to one bit index: 1 to 64 become 0 to 63, and 101 to 132
                // become 64 to 95. For example, axis 17 gives 16 and axis 101 gives 64. Any other
                // number returns -1 with p_bolIsConnect left false.
                if (p_numTargetAxis > 0 && p_numTargetAxis <= 64)        //1～64  : 実軸
                {
                    intTargetAxis = p_numTargetAxis - 1;
                    boolIsVirtualAxis = false;
                }
                else if (p_numTargetAxis > 100 && p_numTargetAxis <= 132)//101～132: 仮想軸
                {
                    intTargetAxis = p_numTargetAxis - 100 + 64 - 1;
                    boolIsVirtualAxis = true;
                }
                else
                {
                    return -1;
                }

                if (!boolIsVirtualAxis)
                {
                    int intAdr = AXISCONNECT_INFO_ADDRESS;  //軸接続情報のアドレス
                    // Four words give 64 bits, one for each real axis at indexes 0 to 63.
                    int intCnt = 4;                         //0～64軸分
                    short[] p_Read = new short[intCnt];

                    // MewCommMemRead opens the link through MewComStart(false) before reading. A
                    // failed read returns -1 with p_bolIsConnect still false.
                    if (MewCommMemRead(intAdr, intCnt, out p_Read) == 0)
                    {
                        p_bolIsConnect = CommonFunc.checkBitFlag(p_Read, (ushort)intTargetAxis);
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    // Virtual axes are reported as connected without reading the controller.
                    p_bolIsConnect = true;//仮想軸は接続中とする
                }

                intRet = 0;
            }
            catch (Exception)
            {
                intRet = -1;
            }

            return intRet;
        }


        /// <summary>
        /// 指定された番号の軸が接続されているか取得します
        /// （MewComStart()を呼ばず）排他制御を行わない
        /// </summary>
        /// <param name="p_numTargetAxis">調査したい軸番号を指定。非搭載軸なら-1を返す</param>
        /// <param name="p_bolIsConnect">True:接続してる False:接続してない</param>
        public static int MewIsAxisConnectOnly(int p_numTargetAxis, ref bool p_bolIsConnect)
        {
            int intRet = -1;

            try
            {
                int intTargetAxis = 0;
                bool boolIsVirtualAxis = false;

                p_bolIsConnect = false;

                if (p_numTargetAxis > 0 && p_numTargetAxis <= 64)        //1～64  : 実軸
                {
                    intTargetAxis = p_numTargetAxis - 1;
                    boolIsVirtualAxis = false;
                }
                else if (p_numTargetAxis > 100 && p_numTargetAxis <= 132)//101～132: 仮想軸
                {
                    intTargetAxis = p_numTargetAxis - 100 + 64 - 1;
                    boolIsVirtualAxis = true;
                }
                else
                {
                    return -1;
                }

                if (!boolIsVirtualAxis)
                {
                    int intAdr = AXISCONNECT_INFO_ADDRESS;  //軸接続情報のアドレス
                    int intCnt = 4;                         //0～64軸分
                    short[] p_Read = new short[intCnt];

                    // Same check as MewIsAxisConnect, but it reads through MewCommMemReadOnly, so
                    // the link must already be open. It still takes objLock inside the read.
                    if (MewCommMemReadOnly(intAdr, intCnt, out p_Read) == 0)
                    {
                        p_bolIsConnect = CommonFunc.checkBitFlag(p_Read, (ushort)intTargetAxis);
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    p_bolIsConnect = true;//仮想軸は接続中とする
                }

                intRet = 0;
            }
            catch (Exception)
            {
                intRet = -1;
            }

            return intRet;
        }


        /// <summary>
        /// 指定された番号の軸が運転中か取得します
        /// </summary>
        /// <param name="p_numTargetAxis">調査したい軸番号を指定</param>
        /// <param name="p_bolIsBusy">True:運転中 False:停止中</param>
        public static int MewIsBusyAxis(int p_numTargetAxis, ref bool p_bolIsBusy)
        {
            int intRet = -1;

            try
            {
                int intTargetAxis = 0;
                // Unlike the connect checks, virtual axes are also read here, because the busy
                // block covers both ranges.
                p_bolIsBusy = false;

                if (p_numTargetAxis > 0 && p_numTargetAxis <= 64)        //1～64  : 実軸
                {
                    intTargetAxis = p_numTargetAxis - 1;
                }
                else if (p_numTargetAxis > 100 && p_numTargetAxis <= 132)//101～132: 仮想軸
                {
                    intTargetAxis = p_numTargetAxis - 100 + 64 - 1;
                }
                else
                {
                    return -1;
                }

                // Six words at address 144 give 96 bits, covering indexes 0 to 95. For example,
                // axis 132 maps to 95, the last bit of the sixth word, and axis 1 maps to 0.
                int intAdr = 144;  //軸BUSY情報のアドレス
                int intCnt = 6;
                short[] p_Read = new short[intCnt];
                // This read calls MewComStart(false) first. A failed read returns -1 with
                // p_bolIsBusy false.
                if (MewCommMemRead(intAdr, intCnt, out p_Read) == 0)
                {
                    p_bolIsBusy = CommonFunc.checkBitFlag(p_Read, (ushort)intTargetAxis);
                }
                else
                {
                    return -1;
                }

                intRet = 0;
            }
            catch (Exception)
            {
                intRet = -1;
            }

            return intRet;
        }

    }
}
