/*
 * Writes controller settings from a document to CSV files and checks beforehand which target files
 * already exist. Each file name is a common base name plus a one-letter suffix. The export methods
 * build each row as a comma-joined string, quote text cells through enclosedDoubleQuote and write
 * through a StreamWriter using the shared csvEncode field; positioning and cam exports hand each
 * group, axis or pattern file to sub-methods. Each _OverWriteCheck method derives a path, or calls
 * a sub-check of the same kind, and appends a TCHECK_RESUL_TFILE_EXIST entry to the caller's list
 * for a file that is already present, so those entries can be gathered before any export runs.
 * getSelectStringMcCommonSettings turns a setting's numeric selection into its display text.
 */
using System;
using System.Collections.Generic;
using CMIntegrator.Models;
using CMIntegrator.ViewModels;
using System.IO;
using System.Linq;
using System.Windows;
using EcViewModel.TreeVM;

namespace CMIntegrator.Common
{
    public partial class CsvFileData
    {
        /// <summary>
        /// （CSVファイル書き込み）ポジショニング設定（概要）
        /// </summary>
        /// <param name="p_tgtDoc">書き込み対象Docブック</param>
        /// <param name="p_dstPath">書き込み先ディレクトリパス</param>
        /// <param name="p_baseFileName">拡張子を除いた共通のファイル名</param>
        /// <returns>true：成功、false：失敗</returns>
        static public bool exportCsvPositioning(CMIntegrator.Common.Document p_tgtDoc, string p_dstPath, string p_baseFileName)
        {
            // Stays false unless every group file and every single-axis file is handed off
            // successfully. The first sub-export that fails returns false at once, and files
            // produced by earlier sub-exports are not undone.
            bool ret_ = false;

            try
            {
                //軸グループの一覧を取得 ---
                System.Collections.Generic.List<int> suppGrpNoList = new System.Collections.Generic.List<int>();
                // suppGrpNoList holds zero-based indexes into SupplementGroupList, while
                // mainAxisNoList holds axis numbers, not indexes; the two loops below use them
                // differently.
                System.Collections.Generic.List<int> mainAxisNoList = new System.Collections.Generic.List<int>();

                //ポジショニングしない軸グループは除く
                for (int iLoopAxisGrp = 0; iLoopAxisGrp < p_tgtDoc.SupplementGroupList.Count(); iLoopAxisGrp++)
                {
                    //フリー軸が軸グループにひとつでもあれば
                    if (p_tgtDoc.SupplementGroupList[iLoopAxisGrp].AxisList.Count() > p_tgtDoc.SupplementGroupList[iLoopAxisGrp].FreeAxisCount)
                    {
                        // A group is kept when its axis count exceeds FreeAxisCount, that is, when
                        // at least one member is not free. For example, 3 axes with FreeAxisCount
                        // 3 are skipped, and 3 axes with FreeAxisCount 2 are kept.
                        suppGrpNoList.Add(iLoopAxisGrp);
                    }
                }

                //軸グループに入っていない軸を取得
                foreach (CMIntegrator.Models.Axis tmpItem in p_tgtDoc.AxisList)
                {
                    //補助軸でなく、直線補間、円弧補間でもない軸が確認対象
                    if ((tmpItem.IsSupplementMode == false) &&
                        (((EnumAxisType)tmpItem.AxisType) == EnumAxisType.NORMAL))
                    {
                        // Only axes outside supplement mode whose AxisType equals NORMAL get a
                        // file of their own here.
                        mainAxisNoList.Add(tmpItem.No);
                    }
                }


                //メインである軸グループ毎
                foreach (int tmpSuppGrpNo in suppGrpNoList)
                {
                    // The file label comes from the SupplementGroupName of the first member with a
                    // positive number. If no member has one, the label stays empty and the
                    // sub-export is still called with an empty list and an empty label.
                    string outFileName_ = string.Empty;
                    System.Collections.Generic.List<CMIntegrator.Models.Axis> tgtAxisList = new System.Collections.Generic.List<CMIntegrator.Models.Axis>();

                    foreach (Axis tmpItem in p_tgtDoc.SupplementGroupList[tmpSuppGrpNo].AxisList)
                    {
                        //フリー軸でなければ
                        //AxisNo<=0 フリー軸
                        if (tmpItem.No > 0)
                        {
                            // Axes numbered 0 or below count as free axes and are left out. The
                            // remaining axes keep the order of the group's AxisList.
                            tgtAxisList.Add(tmpItem);

                            //まだファイル名が決まっていなければ
                            if (outFileName_ == string.Empty)
                            {
                                outFileName_ = tmpItem.SupplementGroupName;
                            }
                        }
                    }

                    //対象の軸グループ分ファイル出力
                    ret_ = exportCsvPositioningSub(p_dstPath, p_baseFileName, tgtAxisList, (tmpSuppGrpNo + 1), outFileName_, true);
                    // The sub-export gets the group index plus one, so index 0 becomes group
                    // number 1. The final argument is true for group files and false for the
                    // single-axis files below.
                    if (ret_ == false)
                    {
                        return false;
                    }
                }

                //軸グループに属さない軸単位にファイル出力
                foreach (int tmpMainAxisNo in mainAxisNoList)
                {
                    string outFileName_ = string.Empty;
                    System.Collections.Generic.List<CMIntegrator.Models.Axis> tgtAxisList = new System.Collections.Generic.List<CMIntegrator.Models.Axis>();

                    //メインからCM取り出し(主設定からなのでInput用にする)
                    CMIntegrator.Models.Axis tmpMainInput;
                    // The axis is looked up by number through App.Doc.AxisList. If GetMainAxis
                    // leaves tmpMainInput null, reading Name throws and the catch below returns
                    // false.
                    App.Doc.AxisList.GetMainAxis(tmpMainAxisNo, out tmpMainInput);

                    //ファイル出力する対象作成
                    tgtAxisList.Add(tmpMainInput);

                    //ファイル名を決定
                    outFileName_ = tmpMainInput.Name;

                    //対象の軸グループ分ファイル出力
                    ret_ = exportCsvPositioningSub(p_dstPath, p_baseFileName, tgtAxisList, tmpMainInput.No, outFileName_, false);
                    if (ret_ == false)
                    {
                        return false;
                    }
                }

                ret_ = true;

            }
            catch
            {
                // Any exception ends the export with false. No message is shown in this method,
                // unlike the torque-limit and EtherCAT exports.
                ret_ = false;
            }

            return ret_;
        }

        /// <summary>
        /// （CSVファイル書き込み）トルク制限設定（概要）
        /// </summary>
        /// <param name="p_tgtDoc">書き込み対象Docブック</param>
        /// <param name="p_dstPath">書き込み先ディレクトリパス</param>
        /// <param name="p_baseFileName">拡張子を除いた共通のファイル名</param>
        /// <returns>true：成功、false：失敗</returns>
        static public bool exportCsvTorqueLimitSetting(CMIntegrator.Common.Document p_tgtDoc, string p_dstPath, string p_baseFileName)
        {
            // retVal becomes true only after all three data lines are written and the writer is
            // closed.
            bool retVal = false;
            // errorWord names the setting inside the failure message. It is assigned before the
            // file is opened, so it is already set for every failure that can come from writing.
            string errorWord = string.Empty;

            try
            {
                //出力ファイルパス
                string outFilePath = System.IO.Path.Combine(p_dstPath, p_baseFileName + "X.CSV");

                string writeLine = string.Empty;

                //全軸CM一覧を取得
                System.Collections.Generic.List<Int32> tgtCmList = new System.Collections.Generic.List<Int32>();

                errorWord = CMIntegrator.Properties.Resources.MM0000_00_00038;

                // Append is false, so an existing X.CSV is replaced. The encoding is whatever
                // csvEncode holds at this point; this method does not call SetEncoding.
                using (StreamWriter writer = new System.IO.StreamWriter(outFilePath, false, csvEncode))
                {

                    //軸グループを追加
                    foreach (CMIntegrator.Models.SupplementGroup tmpItem in p_tgtDoc.SupplementGroupList)
                    {
                        // The column order is fixed here, and every later row walks this same list
                        // so that cells stay under their titles. Supplement-group members numbered
                        // 1 to 100 come first, in group order. After them come the plain axes: not
                        // in supplement mode, AxisType NORMAL and No at most 100, with no lower
                        // bound checked for them.
                        tgtCmList.AddRange(tmpItem.AxisList.Where(w => w.No > 0 && w.No <= 100).Select(s => s.No).ToList());
                    }

                    //機能したままの軸を追加
                    tgtCmList.AddRange(p_tgtDoc.AxisList.Where(w => ((w as CMIntegrator.Models.Axis).IsSupplementMode == false) && ((int)((w as CMIntegrator.Models.Axis).AxisType) == (int)(EnumAxisType.NORMAL)) && w.No <= 100).Select(s => s.No).ToList());
                    //CSVファイルのヘッダ
                    writeLine = enclosedDoubleQuote(CMIntegrator.Properties.Resources.MM0000_00_00038, true);
                    // The first line holds the quoted setting title alone, as a single cell.
                    writer.WriteLine(writeLine);

                    //CSVファイルのタイトル（軸名）
                    writeLine = string.Empty;

                    // The leading comma leaves the first cell of the title row empty, above the
                    // parameter labels that open the two data rows. With three axes the row is an
                    // empty cell followed by three title cells.
                    writeLine += ",";
                    for (int loopCM = 0; loopCM < tgtCmList.Count(); loopCM++)
                    {
                        CMIntegrator.Models.Axis tgtAxis;
                        // Each column looks its axis up again through App.Doc.AxisList. A null
                        // result leaves that cell empty, but the separator below is still added,
                        // so the column count never changes.
                        App.Doc.AxisList.GetMainAxis(tgtCmList[loopCM], out tgtAxis);

                        if (tgtAxis != null)
                        {
                            // ResetIsVirtualAxis is called on each found axis before IsVirtual is
                            // tested below, so the test reads the axis state after this call.
                            tgtAxis.ResetIsVirtualAxis();

                            // A supplement-mode axis shows its SupplementName, and a non-virtual
                            // axis shows its number through the CM0000_00_00230 format. A virtual
                            // axis gets an empty title cell, yet its two data cells below are
                            // still filled, because those rows do not test IsVirtual.
                            if (tgtAxis.IsSupplementMode)
                            {
                                //補助軸動作
                                writeLine += tgtAxis.SupplementName;
                            }
                            else if (tgtAxis.IsVirtual == false)
                            {
                                //機能したまま実行（仮想軸、補間軸は除く）
                                writeLine += string.Format(CMIntegrator.Properties.Resources.CM0000_00_00230, tgtAxis.No);
                            }
                        }

                        // No comma follows the last column. With n axes this loop adds n-1
                        // separators, which with the leading one gives n+1 cells.
                        if (loopCM < (tgtCmList.Count() - 1))
                        {
                            writeLine += ",";
                        }
                    }
                    writer.WriteLine(writeLine);

                    //CSVファイルのタイトル（パラメータ："トルク制限有効/無効パラメータ「トルク制限値」"）
                    writeLine = string.Empty;
                    // Second row: the parameter label, then for each axis its torque-limit flag,
                    // cast to int, as quoted text from getSelectStringTorqueLimit.
                    writeLine = CMIntegrator.Properties.Resources.XM6007_00_00010;
                    writeLine += ",";
                    for (int loopCM = 0; loopCM < tgtCmList.Count(); loopCM++)
                    {
                        CMIntegrator.Models.Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(tgtCmList[loopCM], out tgtAxis);

                        if (tgtAxis != null)
                        {
                            writeLine += enclosedDoubleQuote(getSelectStringTorqueLimit((int)tgtAxis.Parameter.TorqueLimitFlag), true);
                        }

                        //最後の列以外で"，"を追加
                        if (loopCM < (tgtCmList.Count() - 1))
                        {
                            // This comma is added even when the axis lookup above failed, keeping
                            // the empty cell in its column.
                            writeLine += ",";
                        }
                    }
                    writer.WriteLine(writeLine);

                    //CSVファイルのタイトル（パラメータ："トルク制限値パラメータ「トルク制限値」"）
                    writeLine = string.Empty;
                    // Third row: the parameter label, then for each axis either its TorqueLimit
                    // value when the flag is Enabled, or DISABLE_STRING in quotes for any other
                    // flag value.
                    writeLine = CMIntegrator.Properties.Resources.XM6007_00_00040;
                    writeLine += ",";
                    for (int loopCM = 0; loopCM < tgtCmList.Count(); loopCM++)
                    {
                        CMIntegrator.Models.Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(tgtCmList[loopCM], out tgtAxis);

                        if (tgtAxis != null)
                        {
                            //トルク制限有効/無効パラメータが"有効"の場合、トルク制限値パラメータの値を出力
                            //それ以外の場合はダブルクォートで囲んだ"--------"を出力
                            if (tgtAxis.Parameter.TorqueLimitFlag == AxisParameter.LimitEnabledFlag.Enabled)
                            {
                                // Only this cell is written unquoted, so the limit stays a bare
                                // value in the CSV.
                                writeLine += tgtAxis.Parameter.TorqueLimit.ToString();
                            }
                            else
                            {
                                writeLine += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        //最後の列以外で"，"を追加
                        if (loopCM < (tgtCmList.Count() - 1))
                        {
                            writeLine += ",";
                        }
                    }
                    writer.WriteLine(writeLine);

                    // Close flushes the buffered text before retVal is set, so a failure while
                    // flushing still lands in the catch. Disposing the closed writer at the end of
                    // the using block does nothing further.
                    writer.Close();

                    retVal = true;
                }
            }
            catch (Exception)
            {
                // Any failure, from creating the file to writing a row, shows a warning box that
                // names errorWord through the DM1001_04_00290 format and returns false. A partly
                // written file is left on disk.
                MessageBox.Show(
                    string.Format(CMIntegrator.Properties.Resources.DM1001_04_00290, errorWord),
                    "Control Motion Integrator",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation
                    );

                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// （CSVファイル書き込み）カム設定（概要）
        /// </summary>
        /// <param name="p_tgtDoc">書き込み対象Docブック</param>
        /// <param name="p_dstPath">書き込み先ディレクトリパス</param>
        /// <param name="p_baseFileName">拡張子を除いた共通のファイル名</param>
        /// <returns>true：成功、false：失敗</returns>
        static public bool exportCsvCamSettings(CMIntegrator.Common.Document p_tgtDoc, string p_dstPath, string p_baseFileName)
        {
            //共通項目ファイルを出力
            if (exportCsvCamSettingsSubCommonInfo(p_tgtDoc, p_dstPath, p_baseFileName) == false)
            {
                // The common cam file must succeed first; if it fails, no pattern file is
                // attempted.
                return false;
            }

            //カムパターン数ループ
            for (int loopCamPattern = 0; loopCamPattern < p_tgtDoc.CamPatternView.CamPatternSettingVML.CamPatternList.Count(); loopCamPattern++)
            {
                // One sub-export runs per pattern, in CamPatternList order. The first failure
                // returns false, and later patterns are skipped. No try/catch wraps this method,
                // so an exception thrown while reading the pattern list reaches the caller.
                if (exportCsvCamSettingsSub(p_tgtDoc.CamPatternView.CamPatternSettingVML.CamPatternList[loopCamPattern], p_dstPath, p_baseFileName) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// （CSVファイル書き込み）EtherCAT設定（概要）
        /// </summary>
        /// <param name="p_tgtDoc">書き込み対象Docブック</param>
        /// <param name="p_dstPath">書き込み先ディレクトリパス</param>
        /// <param name="p_baseFileName">拡張子を除いた共通のファイル名</param>
        /// <returns>true：成功、false：失敗</returns>
        static public bool exportCsvEtherCATSettings(CMIntegrator.Common.Document p_tgtDoc, string p_dstPath, string p_baseFileName)
        {
            // ret_ becomes true only after the master row and every slave row are written and the
            // writer is closed.
            bool ret_ = false;
            // errWSymbolStr_ names the setting inside the failure message. It is set before the
            // encoding is prepared and the file is opened.
            string errWSymbolStr_ = string.Empty;

            try
            {
                //出力ファイルパス
                string outFilePath = Path.Combine(p_dstPath, p_baseFileName + "E.CSV");

                string writeLine = string.Empty;

                errWSymbolStr_ = CMIntegrator.Properties.Resources.CM0001_00_00070;

                // Called before the writer is created, so the StreamWriter below uses csvEncode as
                // this call leaves it.
                SetEncoding();

                // Append is false, so an existing E.CSV is replaced.
                using (StreamWriter writer = new System.IO.StreamWriter(outFilePath, false, csvEncode))
                {
                    //CSVファイルのヘッダ
                    writeLine = enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00070, true);
                    writer.WriteLine(writeLine);

                    //必要な分のタイトル行を出力
                    //タイトル行
                    writeLine = string.Empty;

                    // The title row has eleven quoted columns. The master row below fills the same
                    // eleven cells.
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00140, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00150, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00160, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00170, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00260, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00270, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00180, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00190, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00200, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00210, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM6008_00_00300, true);
                    writer.WriteLine(writeLine);


                    //出力必要な分の行を生成 topMaster
                    writeLine = string.Empty;
                    // Master row: cell 1 is the master label, 2 the display name, 3 to 6 empty, 7
                    // the DeviceName, 8 the LangMan entry at index 603, and 9 to 11 empty. The
                    // string.Empty appends add nothing; the commas alone create the empty cells.
                    writeLine += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00220, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(App.Doc.SettingEtherCatDialog.TopMaster.DispDeviceName, true);
                    writeLine += ",";
                    writeLine += string.Empty;
                    writeLine += ",";
                    writeLine += string.Empty;
                    writeLine += ",";
                    writeLine += string.Empty;
                    writeLine += ",";
                    writeLine += string.Empty;
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(App.Doc.SettingEtherCatDialog.TopMaster.DeviceName, true);
                    writeLine += ",";
                    writeLine += enclosedDoubleQuote(App.Doc.SettingEtherCatDialog.LangMan[603].Text, true);
                    writeLine += ",";
                    writeLine += string.Empty;
                    writeLine += ",";
                    writeLine += string.Empty;
                    writeLine += ",";
                    writeLine += string.Empty;

                    writer.WriteLine(writeLine);

                    //出力必要な分の行を生成 スレーブ
                    foreach (TreeViewSubItemViewModel dataPropertyTreeSlave in App.Doc.SettingEtherCatDialog.TopMaster.Children)
                    {
                        // Each child is cast to SlaveViewModel. A child of another type throws
                        // InvalidCastException, which ends the export through the catch below.
                        SlaveViewModel tmpDataPropTreeSlave = (SlaveViewModel)dataPropertyTreeSlave;

                        //対象となるスレーブの情報を記載
                        writeLine = string.Empty;
                        // exportCsvEtherCATSettings_Detail builds the whole line for one slave,
                        // and the same call is reused for sub-slaves.
                        writeLine = exportCsvEtherCATSettings_Detail(tmpDataPropTreeSlave);
                        writer.WriteLine(writeLine);


                        // Two levels are written. Each slave's row is followed at once by rows for
                        // its direct children, then the next slave follows; children of those
                        // children are not visited. With slaves A (children A1, A2) and B, the
                        // order is A, A1, A2, B.
                        foreach (TreeViewSubItemViewModel tmpSubSlave in tmpDataPropTreeSlave.Children)
                        {
                            SlaveViewModel tmpDataPropSubSlave = (SlaveViewModel)tmpSubSlave;
                            writeLine = string.Empty;
                            writeLine = exportCsvEtherCATSettings_Detail(tmpDataPropSubSlave);
                            writer.WriteLine(writeLine);
                        }
                    }


                    // Closing flushes before ret_ is set, so a failure while flushing is reported
                    // as a failure.
                    writer.Close();
                    ret_ = true;
                }

            }
            catch (Exception)
            {
                // This shows the same warning format as the torque-limit export, with the EtherCAT
                // setting name inserted.
                MessageBox.Show(
                    string.Format(CMIntegrator.Properties.Resources.DM1001_04_00290, errWSymbolStr_),
                    "Control Motion Integrator",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation
                    );

                ret_ = false;
            }

            return ret_;
        }
        /// <summary>
        /// （CSVファイル書き込み）MC共通設定（概要）の上書き確認処理
        /// </summary>
        /// <param name="p_tgtDoc">書き込み対象Docブック</param>
        /// <param name="p_dstPath">書き込み先ディレクトリパス</param>
        /// <param name="p_baseFileName">拡張子を除いた共通のファイル名</param>
        /// <param name="p_checkedList">上書き確認した結果（ExistフィールドがTrueだったら上書きが発生する）</param>
        /// <returns></returns>
        static public bool exportCsvMcCommonSettings_OverWriteCheck(CMIntegrator.Common.Document p_tgtDoc, string p_dstPath, string p_baseFileName, ref List<TCHECK_RESUL_TFILE_EXIST> p_checkedList)
        {
            // Returns false only when an exception is thrown. When the file is absent, it returns
            // true and leaves p_checkedList unchanged.
            try
            {
                //出力ファイルパス
                string outFilePath = Path.Combine(p_dstPath, p_baseFileName + "M.CSV");
                // The setting's display name goes into both fileDispNameFull and
                // fileDispNameSmall.
                string errWSymbolStr = CMIntegrator.Properties.Resources.CM0001_00_00010 /* "MC共通設定" */;

                //指定のファイルが存在しているなら追加する
                if (File.Exists(outFilePath))
                {
                    // An entry is built only for a file that already exists, so the list holds
                    // only existing target files.
                    var tmp = new TCHECK_RESUL_TFILE_EXIST();
                    tmp.filePath = outFilePath;    //出力予定のパス
                    tmp.fileKind = EnumCsvFileKind.McCommon;    //出力予定のファイルの種類
                    tmp.fileDispNameFull = errWSymbolStr;    //ファイルを表示する名前
                    tmp.fileDispNameSmall = errWSymbolStr;    //ファイルを表示する名前

                    // Entries are appended without looking for an earlier entry with the same
                    // path, so running the check twice lists the file twice.
                    p_checkedList.Add(tmp);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// （CSVファイル書き込み）軸パラメータ（概要）の上書き確認処理
        /// </summary>
        /// <param name="p_tgtDoc">書き込み対象Docブック</param>
        /// <param name="p_dstPath">書き込み先ディレクトリパス</param>
        /// <param name="p_baseFileName">拡張子を除いた共通のファイル名</param>
        /// <param name="p_checkedList">上書き確認した結果（ExistフィールドがTrueだったら上書きが発生する）</param>
        /// <returns></returns>
        static public bool exportCsvAxisParameter_OverWriteCheck(CMIntegrator.Common.Document p_tgtDoc, string p_dstPath, string p_baseFileName, ref List<TCHECK_RESUL_TFILE_EXIST> p_checkedList)
        {
            // Same pattern as the MC common check, with suffix P and kind AxisParameter.
            try
            {
                //出力ファイルパス
                string outFilePath = Path.Combine(p_dstPath, p_baseFileName + "P.CSV");
                string errWSymbolStr = CMIntegrator.Properties.Resources.CM0001_00_00020 /* "軸パラメータ" */;

                //指定のファイルが存在しているなら追加する
                if (File.Exists(outFilePath))
                {
                    var tmp = new TCHECK_RESUL_TFILE_EXIST();
                    tmp.filePath = outFilePath;    //出力予定のパス
                    tmp.fileKind = EnumCsvFileKind.AxisParameter;    //出力予定のファイルの種類
                    tmp.fileDispNameFull = errWSymbolStr;    //ファイルを表示する名前
                    tmp.fileDispNameSmall = errWSymbolStr;    //ファイルを表示する名前

                    p_checkedList.Add(tmp);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// （CSVファイル書き込み）シンクロ設定（概要）の上書き確認処理
        /// </summary>
        /// <param name="p_tgtDoc">書き込み対象Docブック</param>
        /// <param name="p_dstPath">書き込み先ディレクトリパス</param>
        /// <param name="p_baseFileName">拡張子を除いた共通のファイル名</param>
        /// <param name="p_checkedList">上書き確認した結果（ExistフィールドがTrueだったら上書きが発生する）</param>
        /// <returns></returns>
        static public bool exportCsvSynchronismParameter_OverWriteCheck(CMIntegrator.Common.Document p_tgtDoc, string p_dstPath, string p_baseFileName, ref List<TCHECK_RESUL_TFILE_EXIST> p_checkedList)
        {
            // Same pattern as the MC common check, with suffix S and kind SynchronismParameter.
            try
            {
                //出力ファイルパス
                string outFilePath = Path.Combine(p_dstPath, p_baseFileName + "S.CSV");
                string errWSymbolStr = CMIntegrator.Properties.Resources.CM0001_00_00030 /* "シンクロパラメータ" */;

                //指定のファイルが存在しているなら追加する
                if (File.Exists(outFilePath))
                {
                    var tmp = new TCHECK_RESUL_TFILE_EXIST();
                    tmp.filePath = outFilePath;    //出力予定のパス
                    tmp.fileKind = EnumCsvFileKind.SynchronismParameter;    //出力予定のファイルの種類
                    tmp.fileDispNameFull = errWSymbolStr;    //ファイルを表示する名前
                    tmp.fileDispNameSmall = errWSymbolStr;    //ファイルを表示する名前

                    p_checkedList.Add(tmp);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// （CSVファイル書き込み）ポジショニング設定（概要）の上書き確認処理
        /// </summary>
        /// <param name="p_tgtDoc">書き込み対象Docブック</param>
        /// <param name="p_dstPath">書き込み先ディレクトリパス</param>
        /// <param name="p_baseFileName">拡張子を除いた共通のファイル名</param>
        /// <param name="p_checkedList">上書き確認した結果（ExistフィールドがTrueだったら上書きが発生する）</param>
        /// <returns>true：成功、false：失敗</returns>
        static public bool exportCsvPositioning_OverWriteCheck(CMIntegrator.Common.Document p_tgtDoc, string p_dstPath, string p_baseFileName, ref List<TCHECK_RESUL_TFILE_EXIST> p_checkedList)
        {
            // Picks groups and axes much as exportCsvPositioning does and passes them to the
            // per-file sub-check, which receives p_checkedList by ref.
            bool ret_ = false;

            try
            {
                //軸グループの一覧を取得 ---
                System.Collections.Generic.List<int> suppGrpNoList = new System.Collections.Generic.List<int>();
                System.Collections.Generic.List<int> mainAxisNoList = new System.Collections.Generic.List<int>();

                //ポジショニングしない軸グループは除く
                for (int iLoopAxisGrp = 0; iLoopAxisGrp < p_tgtDoc.SupplementGroupList.Count(); iLoopAxisGrp++)
                {
                    //フリー軸が軸グループにひとつでもあれば
                    if (p_tgtDoc.SupplementGroupList[iLoopAxisGrp].AxisList.Count() > p_tgtDoc.SupplementGroupList[iLoopAxisGrp].FreeAxisCount)
                    {
                        // Group selection matches exportCsvPositioning, so the group numbers and
                        // labels passed below are the same as in that export.
                        suppGrpNoList.Add(iLoopAxisGrp);
                    }
                }

                //軸グループに入っていない軸を取得
                foreach (CMIntegrator.Models.Axis tmpItem in p_tgtDoc.AxisList)
                {
                    //補助軸でなければ
                    if (tmpItem.IsSupplementMode == false)
                    {
                        // Unlike exportCsvPositioning, AxisType is not tested here. Every axis not
                        // in supplement mode is included, whatever its AxisType.
                        mainAxisNoList.Add(tmpItem.No);
                    }
                }


                //メインである軸グループ毎
                foreach (int tmpSuppGrpNo in suppGrpNoList)
                {
                    string outFileName_ = string.Empty;
                    System.Collections.Generic.List<CMIntegrator.Models.Axis> tgtAxisList = new System.Collections.Generic.List<CMIntegrator.Models.Axis>();

                    foreach (Axis tmpItem in p_tgtDoc.SupplementGroupList[tmpSuppGrpNo].AxisList)
                    {
                        //フリー軸でなければ
                        //AxisNo<=0 フリー軸
                        if (tmpItem.No > 0)
                        {
                            tgtAxisList.Add(tmpItem);

                            //まだファイル名が決まっていなければ
                            if (outFileName_ == string.Empty)
                            {
                                outFileName_ = tmpItem.SupplementGroupName;
                            }
                        }
                    }

                    //対象の軸グループ分ファイル出力
                    ret_ = exportCsvPositioningSub_OverWriteCheck(p_dstPath, p_baseFileName, tgtAxisList, (tmpSuppGrpNo + 1), outFileName_, true, ref p_checkedList);
                    // The arguments match the export call: index plus one, the group name of the
                    // first positive-numbered member, and true.
                    if (ret_ == false) { return false; }
                }

                //軸グループに属さない軸単位にファイル出力
                foreach (int tmpMainAxisNo in mainAxisNoList)
                {
                    string outFileName_ = string.Empty;
                    System.Collections.Generic.List<CMIntegrator.Models.Axis> tgtAxisList = new System.Collections.Generic.List<CMIntegrator.Models.Axis>();

                    //メインからCM取り出し(主設定からなのでInput用にする)
                    CMIntegrator.Models.Axis tmpMainInput;
                    // If GetMainAxis leaves tmpMainInput null, reading Name throws and the catch
                    // turns that into false.
                    App.Doc.AxisList.GetMainAxis(tmpMainAxisNo, out tmpMainInput);

                    //ファイル出力する対象作成
                    tgtAxisList.Add(tmpMainInput);

                    //ファイル名を決定
                    outFileName_ = tmpMainInput.Name;

                    //対象の軸グループ分ファイル出力
                    ret_ = exportCsvPositioningSub_OverWriteCheck(p_dstPath, p_baseFileName, tgtAxisList, tmpMainInput.No, outFileName_, false, ref p_checkedList);
                    if (ret_ == false) { return false; }
                }

                ret_ = true;

            }
            catch
            {
                // Any exception returns false. Entries the sub-checks already added to
                // p_checkedList stay in it.
                ret_ = false;
            }

            return ret_;
        }

        /// <summary>
        /// （CSVファイル書き込み）カム設定（概要）の上書き確認処理
        /// </summary>
        /// <param name="p_tgtDoc">書き込み対象Docブック</param>
        /// <param name="p_dstPath">書き込み先ディレクトリパス</param>
        /// <param name="p_baseFileName">拡張子を除いた共通のファイル名</param>
        /// <param name="p_checkedList">上書き確認した結果（ExistフィールドがTrueだったら上書きが発生する）</param>
        /// <returns>true：成功、false：失敗</returns>
        static public bool exportCsvCamSettings_OverWriteCheck(CMIntegrator.Common.Document p_tgtDoc, string p_dstPath, string p_baseFileName, ref List<TCHECK_RESUL_TFILE_EXIST> p_checkedList)
        {
            //共通項目ファイルを出力
            if (exportCsvCamSettingsSubCommonInfo_OverWriteCheck(p_tgtDoc, p_dstPath, p_baseFileName, ref p_checkedList) == false)
            {
                // If the common cam check fails, no pattern is checked.
                return false;
            }

            //カムパターン数ループ
            for (int loopCamPattern = 0; loopCamPattern < p_tgtDoc.CamPatternView.CamPatternSettingVML.CamPatternList.Count(); loopCamPattern++)
            {
                // Patterns are checked in CamPatternList order, stopping at the first failure. As
                // in the export, no try/catch wraps this loop.
                if (exportCsvCamSettingsSub_OverWriteCheck(p_tgtDoc.CamPatternView.CamPatternSettingVML.CamPatternList[loopCamPattern], p_dstPath, p_baseFileName, ref p_checkedList) == false)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// （CSVファイル書き込み）EtherCAT設定（概要）の上書き確認処理
        /// </summary>
        /// <param name="p_tgtDoc">書き込み対象Docブック</param>
        /// <param name="p_dstPath">書き込み先ディレクトリパス</param>
        /// <param name="p_baseFileName">拡張子を除いた共通のファイル名</param>
        /// <param name="p_checkedList">上書き確認した結果（ExistフィールドがTrueだったら上書きが発生する）</param>
        /// <returns>true：成功、false：失敗</returns>
        static public bool exportCsvEtherCATSettings_OverWriteCheck(CMIntegrator.Common.Document p_tgtDoc, string p_dstPath, string p_baseFileName, ref List<TCHECK_RESUL_TFILE_EXIST> p_checkedList)
        {
            try
            {
                //出力ファイルパス
                string outFilePath = Path.Combine(p_dstPath, p_baseFileName + "E.CSV");
                // E.CSV is the name exportCsvEtherCATSettings opens with append false, so an entry
                // here means that export would replace the file.
                string errWSymbolStr = CMIntegrator.Properties.Resources.CM0001_00_00070 /* "EtherCAT設定" */;

                //指定のファイルが存在しているなら追加する
                if (File.Exists(outFilePath))
                {
                    var tmp = new TCHECK_RESUL_TFILE_EXIST();
                    tmp.filePath = outFilePath;    //出力予定のパス
                    tmp.fileKind = EnumCsvFileKind.EtherCATSetting;    //出力予定のファイルの種類
                    tmp.fileDispNameFull = errWSymbolStr;    //ファイルを表示する名前
                    tmp.fileDispNameSmall = errWSymbolStr;    //ファイルを表示する名前

                    p_checkedList.Add(tmp);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// （CSVファイル書き込み）トルク制限設定（概要）の上書き確認処理
        /// </summary>
        /// <param name="p_tgtDoc">書き込み対象Docブック</param>
        /// <param name="p_dstPath">書き込み先ディレクトリパス</param>
        /// <param name="p_baseFileName">拡張子を除いた共通のファイル名</param>
        /// <param name="p_checkedList">上書き確認した結果（ExistフィールドがTrueだったら上書きが発生する）</param>
        /// <returns>true：成功、false：失敗</returns>
        static public bool exportCsvTorqueLimitSetting_OverWriteCheck(CMIntegrator.Common.Document p_tgtDoc, string p_dstPath, string p_baseFileName, ref List<TCHECK_RESUL_TFILE_EXIST> p_checkedList)
        {
            try
            {
                //出力ファイルパス
                string outFilePath = Path.Combine(p_dstPath, p_baseFileName + "X.CSV");
                // X.CSV is the name exportCsvTorqueLimitSetting opens with append false, so an
                // entry here means that export would replace the file.
                string errWSymbolStr = CMIntegrator.Properties.Resources.MM0000_00_00038 /* "トルク制限設定" */;

                //指定のファイルが存在しているなら追加する
                if (File.Exists(outFilePath))
                {
                    var tmp = new TCHECK_RESUL_TFILE_EXIST();
                    tmp.filePath = outFilePath;    //出力予定のパス
                    tmp.fileKind = EnumCsvFileKind.TorqueLimitSetting;    //出力予定のファイルの種類
                    tmp.fileDispNameFull = errWSymbolStr;    //ファイルを表示する名前
                    tmp.fileDispNameSmall = errWSymbolStr;    //ファイルを表示する名前

                    p_checkedList.Add(tmp);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 選択状態の文字列(MC共通設定関係用)を取得する
        /// </summary>
        /// <param name="p_ItemId">項目Id</param>
        /// <param name="p_SelectValue">選択値</param>
        /// <returns>選択値の文字列</returns>
        static public String getSelectStringMcCommonSettings(EnumComboBoxItemIdMcCommonSettings p_ItemId, int p_SelectValue)
        {
            // The empty string is returned whenever the item id or the value matches no case.
            String retVal = string.Empty;

            switch (p_ItemId)
            {
                case EnumComboBoxItemIdMcCommonSettings.ErroroccurOperation:
                    // Casting an int to an enum never throws, so an out-of-range p_SelectValue
                    // matches no inner case and leaves the result empty.
                    switch ((McCommonSetting.ErrorOperation)p_SelectValue)
                    {
                        case McCommonSetting.ErrorOperation.StopAllaxe:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00110; // "全軸停止"
                            break;
                        case McCommonSetting.ErrorOperation.AxisOperationContinue:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00090; // "軸動作継続"
                            break;
                    }
                    break;

                case EnumComboBoxItemIdMcCommonSettings.DelayStopOperation:
                    switch ((McCommonSetting.StopOperation)p_SelectValue)
                    {
                        case McCommonSetting.StopOperation.DelayStop:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00060; // "減速停止"
                            break;
                        // For example, DelayStopOperation with a value equal to
                        // StopOperation.MomentStop yields CM6008_00_00030.
                        case McCommonSetting.StopOperation.MomentStop:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00030; // "瞬時停止"
                            break;
                    }
                    break;

                case EnumComboBoxItemIdMcCommonSettings.RunPrgAction:
                    switch ((McCommonSetting.PrgAction)p_SelectValue)
                    {
                        case McCommonSetting.PrgAction.ContinueOperation:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00150; // 動作継続
                            break;
                        // CM6008_00_00060 is also used for StopOperation.DelayStop above, so both
                        // settings show the same text for their delay-stop choice.
                        case McCommonSetting.PrgAction.DelayStop:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00060; // 減速停止
                            break;
                        case McCommonSetting.PrgAction.ImmediateStop:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00120; // 即時停止
                            break;
                    }
                    break;

                case EnumComboBoxItemIdMcCommonSettings.NotifyAbnormalityToCpuUnit:
                    switch ((McCommonSetting.NotifyAbnormality)p_SelectValue)
                    {
                        case McCommonSetting.NotifyAbnormality.NotNotified:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00240; // 通知しない
                            break;
                        case McCommonSetting.NotifyAbnormality.ToNotify:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00250; // 通知する
                            break;
                    }
                    break;

                case EnumComboBoxItemIdMcCommonSettings.InterpolationOperationControlPPointOperation:
                    switch ((McCommonSetting.InterpolationOperationControl)p_SelectValue)
                    {
                        case McCommonSetting.InterpolationOperationControl.AllowDirectionDeviation:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00260; // 方向のずれを許可する
                            break;
                        case McCommonSetting.InterpolationOperationControl.DisallowDirectionDeviation:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00270; // 方向のずれを許可しない
                            break;
                    }
                    break;

                case EnumComboBoxItemIdMcCommonSettings.MonitorValueSize:
                    switch ((McCommonSetting.ValueWordSize)p_SelectValue)
                    {
                        case McCommonSetting.ValueWordSize.SizeIs1word:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00280; // 1ワード
                            break;
                        case McCommonSetting.ValueWordSize.SizeIs2word:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00290; // 2ワード
                            break;
                    }
                    break;

                case EnumComboBoxItemIdMcCommonSettings.EcpacketReqflg:
                    switch ((McCommonSetting.EnabledDisabled)p_SelectValue)
                    {
                        case McCommonSetting.EnabledDisabled.Disabled:
                            // The Disabled text comes from a CM0000 resource, while the Enabled
                            // text comes from a CM6008 resource.
                            retVal = CMIntegrator.Properties.Resources.CM0000_00_00290; // 無効
                            break;
                        case McCommonSetting.EnabledDisabled.Enabled:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00170; // 有効
                            break;
                    }
                    break;
                case EnumComboBoxItemIdMcCommonSettings.EcpacketMonitorRun:
                    switch ((McCommonSetting.ExecuteUnExecute)p_SelectValue)
                    {
                        case McCommonSetting.ExecuteUnExecute.Execute:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00080; // 実行
                            break;
                        case McCommonSetting.ExecuteUnExecute.UnExecute:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00160; // 停止
                            break;
                    }
                    break;
                case EnumComboBoxItemIdMcCommonSettings.RevisionCheck:
                    // RevisionCheck is the only item with five choices; each other item maps two
                    // or three.
                    switch ((McCommonSetting.RevisionCheck)p_SelectValue)
                    {
                        case McCommonSetting.RevisionCheck.Disabled:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00190; // 無効
                            break;
                        case McCommonSetting.RevisionCheck.AllAxesCommonSettings_GreaterEqual:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00200; // 「以上」
                            break;
                        case McCommonSetting.RevisionCheck.AllAxesCommonSettings_Equal:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00210; // 「等しい」
                            break;
                        case McCommonSetting.RevisionCheck.AllAxesCommonSettings_LesserEqual:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00220; // 「以下」
                            break;
                        case McCommonSetting.RevisionCheck.IndividualAxisSetting:
                            retVal = CMIntegrator.Properties.Resources.CM6008_00_00230; // 個別軸設定に従う
                            break;
                    }
                    break;
            }

            // Callers get text only for listed ids and values and must handle the empty result
            // themselves.
            return retVal;
        }
    }
}
