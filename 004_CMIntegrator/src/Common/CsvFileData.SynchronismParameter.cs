/*
 * Writes the synchronous control parameters of the document's axes to a CSV file, with one column
 * per axis and one line per parameter. It first builds a list of axis numbers from the document's
 * supplement groups and sequence-type main axes. Every row then walks that same list in the same
 * order, so each column lines up under its axis label in the header row. Each cell is filled by
 * looking up the axis, and its master axis, through App.Doc.AxisList.GetMainAxis. A cell gets a
 * real value only when the master exists and the row's feature flag is on; otherwise it gets the
 * quoted DISABLE_STRING. Any exception is caught and shown as a warning dialog, and the method
 * then returns false.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using CMIntegrator.Models;

namespace CMIntegrator.Common
{
    /// <summary>
    /// (afc)実行時パラメータ画面で設定したパラメータのCSVファイルデータクラス
    /// </summary>
    public partial class CsvFileData
    {
        #region publicメソッド

        /// <summary>
        /// 同期制御パラメータのCSVファイルを出力する
        /// </summary>
        /// <param name="p_tgtDoc">出力対象のドキュメント</param>
        /// <param name="p_dstPath">出力ファイルパス</param>
        /// <param name="p_baseFileName">ベースファイル名</param>
        /// <returns>出力に成功した場合true</returns>
        public static bool exportCsvSynchronismParameter(Document p_tgtDoc, string p_dstPath, string p_baseFileName)
        {
            // retValue starts false and is set true only after the last row has been written and
            // the writer closed. An exception at any earlier point leaves it false, so a partly
            // written file is reported to the caller as a failure.
            bool retValue = false;
            // csvFileSubname is the text placed into the failure message in the catch block. It is
            // assigned before the encoding is set and the writer is opened, so a failure while
            // opening the file or writing any row is reported with this export's name.
            string csvFileSubname = string.Empty;

            try
            {
                // The output name is the base file name with a fixed "S.CSV" suffix, placed in
                // p_dstPath. For example, a base name of "PRJ" gives "PRJS.CSV" in the destination
                // folder.
                string CsvPath = Path.Combine(p_dstPath, p_baseFileName + "S.CSV");

                // One buffer is reused for every line. Each row starts from a quoted label, or an
                // empty first cell for the header. One cell per listed axis is appended, then the
                // line is written with WriteLine and the buffer is reset to empty for the next
                // row.
                string outputCsvBuffer = string.Empty;
                // Axis numbers in this list decide the column order of every row. Supplement-group
                // axes numbered 1 to 100 are added first. Then come main axes that are not in
                // supplement mode, are numbered 100 or less, and have AxisType Sequence. Main axes
                // in supplement mode are skipped by the continue in the second loop.
                List<Int32> outputAxisNoList = new List<int>();

                // 同期制御パラメータ出力
                csvFileSubname = Properties.Resources.CM0001_00_00030;

                // SetEncoding must run before the StreamWriter is built, because the writer is
                // constructed with csvEncode, which this call prepares. Moving the writer creation
                // above this call would open the file with whatever encoding csvEncode held from
                // earlier.
                SetEncoding();

                // The false argument means an existing file at CsvPath is overwritten rather than
                // appended to. The using block disposes the writer even when a row throws, and the
                // exception then reaches the catch below.
                using (StreamWriter Cesw = new StreamWriter(CsvPath, false, csvEncode))
                {
                    // 主軸・補助軸データ作成
                    // 補助軸グループ優先
                    foreach (SupplementGroup suppGrp in p_tgtDoc.SupplementGroupList)
                    {
                        // Only supplement axes numbered 1 to 100 are taken from each group. For
                        // example, a group holding axes numbered 3 and 150 adds only 3. Groups are
                        // visited in list order, and so are the axes within each group.
                        foreach (Axis suppAxis in suppGrp.AxisList.Where(suppAxis => suppAxis.No > 0 && suppAxis.No <= 100))
                        {
                            // Supplement axes are added before any main axis, so they take the
                            // leftmost columns in every row of the file.
                            outputAxisNoList.Add(suppAxis.No);
                        }
                    }
                    // 軸リストはシーケンスのみ取得する
                    foreach (Axis mainAxis in p_tgtDoc.AxisList)
                    {
                        // 補助軸機能に紐づく軸は対象外
                        if (mainAxis.IsSupplementMode == true) continue;

                        // 仮想軸はリストに追加しない(仮想補助軸、1-100軸目にシーケンス割当されている仮想軸は出力対象とする)
                        if (mainAxis.No <= 100 && mainAxis.AxisType == CommonConst.SlaveType.Sequence)
                            outputAxisNoList.Add(mainAxis.No);
                    }

                    // The first line holds only the quoted title, with no axis cells after it.
                    outputCsvBuffer = enclosedDoubleQuote(Properties.Resources.CM0001_00_00030, true);  // 同期制御パラメータ

                    // The title is written on its own line before the axis header row.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "軸"
                    outputCsvBuffer = string.Empty;
                    // The header row begins with a lone comma, which leaves its first cell empty.
                    // The axis labels then sit in the same columns as the data cells, which follow
                    // the row labels in the later rows.
                    outputCsvBuffer += ",";

                    // Every row uses this loop shape. Index i walks outputAxisNoList, the axis is
                    // looked up, zero or one cell is appended, and a comma is added only between
                    // cells. Because every row walks the same list in the same order, column k in
                    // any row belongs to the axis labeled in column k of the header.
                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        // Lookups go through App.Doc.AxisList, not p_tgtDoc. When no axis matches
                        // the number, tgtAxis comes back null and nothing is appended. The
                        // separator below is still added, so that axis's column is left empty and
                        // the later columns keep their positions.
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            // ResetIsVirtualAxis runs before IsVirtual is read, so the header
                            // label follows the axis's current virtual state. Only the header row
                            // makes this call for the listed axes; the master-axis row below reads
                            // IsVirtual as it finds it.
                            tgtAxis.ResetIsVirtualAxis();

                            // The label choice has three cases: a supplement-mode axis uses its
                            // supplement name, a non-virtual axis uses one format, and a virtual
                            // axis uses another.
                            if (tgtAxis.IsSupplementMode == true)
                            {
                                // A supplement-mode axis is labeled with its SupplementName as
                                // stored, not with its number, and the name is appended without
                                // quoting.
                                outputCsvBuffer += tgtAxis.SupplementName;
                            }
                            else
                            {
                                if (tgtAxis.IsVirtual == false)
                                {
                                    // A non-virtual axis label comes from the CM0000_00_00230
                                    // format string filled with the axis number; for example, axis
                                    // 12 is formatted with 12.
                                    outputCsvBuffer += string.Format(Properties.Resources.CM0000_00_00230, tgtAxis.No);
                                }
                                else
                                {
                                    // A virtual axis label uses the CM0000_00_00220 format string
                                    // with the number reduced by 100; for example, an axis
                                    // numbered 103 would be formatted with 3.
                                    outputCsvBuffer += string.Format(Properties.Resources.CM0000_00_00220, tgtAxis.No - 100);
                                }
                            }
                        }

                        // A comma is added after every cell except the last. With three listed
                        // axes, commas follow i = 0 and i = 1 but not i = 2, so the line has no
                        // trailing comma. With an empty list, the loop adds nothing and the row is
                        // just its label and one comma.
                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    // The header line is written, and the buffer is cleared for the master-axis
                    // row.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "同期主軸"
                    outputCsvBuffer = enclosedDoubleQuote(Properties.Resources.XM4001_00_00150, true);  // 同期主軸
                    // The comma after the quoted row label separates it from the first axis cell.
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            // The master axis is found from the target axis's
                            // SynchronismParameter.MasterAxisNo with the same lookup. A null
                            // result means the number matches no axis, and that case is handled by
                            // the else branch below.
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // Master labels follow the same supplement-name, real and virtual
                                // rules as the header row, so a reader can match the master back
                                // to its column label.
                                if (masterAxis.IsSupplementMode == true)
                                {
                                    outputCsvBuffer += masterAxis.SupplementName;
                                }
                                else
                                {
                                    if (masterAxis.IsVirtual == false)
                                    {
                                        // A non-virtual master is labeled with the same format
                                        // string as a non-virtual header axis; for example, master
                                        // number 4 is formatted with 4.
                                        outputCsvBuffer += string.Format(Properties.Resources.CM0000_00_00230, masterAxis.No);
                                    }
                                    else
                                    {
                                        // A virtual master has its number reduced by 100 before
                                        // formatting, matching the header rule.
                                        outputCsvBuffer += string.Format(Properties.Resources.CM0000_00_00220, masterAxis.No - 100);
                                    }
                                    // The encoder check sits inside the non-supplement branch, so
                                    // only numbered master labels can get the "(E)" suffix. For
                                    // example, a non-virtual master 4 of type Encordor becomes the
                                    // formatted label for 4 followed by "(E)".
                                    if (masterAxis.AxisType == CommonConst.SlaveType.Encordor)
                                    {
                                        outputCsvBuffer += "(E)";
                                    }
                                }
                            }
                            else
                            {
                                // When the master lookup finds nothing, the cell holds the quoted
                                // CM6003_00_00150 resource string instead of a label. This row
                                // shows that text, while the rows below show DISABLE_STRING for
                                // the same case.
                                outputCsvBuffer += enclosedDoubleQuote(Properties.Resources.CM6003_00_00150, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    // The master-axis line is written before the deceleration rows start.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "解除モード"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + Properties.Resources.XM6003_00_00060, true);  // 解除モード
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            // From this row on, every parameter cell first resolves the master
                            // axis again. When that lookup fails, the cell is the quoted
                            // DISABLE_STRING no matter what the target axis stores.
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // The stored enum value is cast to int and passed, together with
                                // the row's combo-box item ID, to
                                // getSelectStringSynchronismParameter. That call returns the
                                // display text for that choice, and the text is written quoted.
                                // The same lookup is used for every enum-valued row below, each
                                // with its own item ID.
                                outputCsvBuffer += enclosedDoubleQuote(getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter.DecelerationStopMethod,
                                        (int)tgtAxis.SynchronismParameter.DecelerationStopMethod), true);
                            }
                            else
                            {
                                // With no master axis, the release-mode cell is marked disabled
                                // rather than showing the stored method.
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    // The release-mode line is written, and the deceleration-time row follows
                    // under the same master check.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "減速停止時間"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + Properties.Resources.XM6003_00_00070, true);  // 減速停止時間
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // Numeric parameters are written with ToString and no quotes,
                                // while text cells go through enclosedDoubleQuote. This row needs
                                // only an existing master; it has no feature flag.
                                outputCsvBuffer += tgtAxis.SynchronismParameter.DecelerationStopTime.ToString();
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    // The deceleration-time line is written before the electronic-gear group
                    // begins.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "同期開始・解除"
                    outputCsvBuffer = enclosedDoubleQuote(Properties.Resources.XM6003_00_00080, true);  // 同期開始・解除
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // The on/off rows write one of two resource strings:
                                // CM6003_00_00120 when the feature is in use, and CM6003_00_00110
                                // when it is not. The clutch-use and cam-use rows below use the
                                // same pair.
                                if (tgtAxis.SynchronismParameter.ElectronicGearSetting.IsUse)
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(Properties.Resources.CM6003_00_00120, true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(Properties.Resources.CM6003_00_00110, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }

                    // The gear on/off line is written. The three gear rows that follow share one
                    // gate: the master must exist and ElectronicGearSetting.IsUse must be true.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "比率変更 分子"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + Properties.Resources.XM6003_00_00120, true);  // 比率変更 分子
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // The gear ratio numerator is written as a plain number only when
                                // the gear is in use. With the gear off, the cell is the quoted
                                // DISABLE_STRING, just as when the master is missing.
                                if (tgtAxis.SynchronismParameter.ElectronicGearSetting.IsUse)
                                {
                                    outputCsvBuffer += tgtAxis.SynchronismParameter.ElectronicGearSetting.GearRatioMolecule.ToString();
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }

                    // The numerator line is written before the denominator row, which applies the
                    // identical gate.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "比率変更 分母"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + Properties.Resources.XM6003_00_00110, true);  // 比率変更 分母
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.ElectronicGearSetting.IsUse)
                                {
                                    // The denominator is written as a plain number under the same
                                    // master and IsUse conditions as the numerator, so the two
                                    // cells of an axis are either both values or both disabled.
                                    outputCsvBuffer += tgtAxis.SynchronismParameter.ElectronicGearSetting.GearRatioDenominator.ToString();
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }

                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "比率変更 変速時間"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + Properties.Resources.XM6003_00_00100, true);  // 比率変更 変速時間
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.ElectronicGearSetting.IsUse)
                                {
                                    // The gear ratio change time is the last cell gated by
                                    // ElectronicGearSetting.IsUse; the clutch group below is gated
                                    // by ClutchSetting instead.
                                    outputCsvBuffer += tgtAxis.SynchronismParameter.ElectronicGearSetting.GearRatioChangeTime.ToString();
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }

                    // The gear change-time line is written, and the clutch group starts.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "クラッチを使用する"
                    outputCsvBuffer = enclosedDoubleQuote(Properties.Resources.XM6003_00_00050, true);  // クラッチを使用する
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // The clutch-use row writes the same two resource strings as the
                                // gear row. Its IsUse flag is the gate for the clutch-on and
                                // clutch-off trigger rows that follow.
                                if (tgtAxis.SynchronismParameter.ClutchSetting.IsUse)
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(Properties.Resources.CM6003_00_00120, true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(Properties.Resources.CM6003_00_00110, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "クラッチ ON トリガータイミング"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + Properties.Resources.XM6003_00_00140, true);  // クラッチ ON トリガータイミング
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // The clutch-on trigger needs only an existing master and
                                // ClutchSetting.IsUse. The stored OnTrigger value is turned into
                                // display text through its own combo-box item ID.
                                if (tgtAxis.SynchronismParameter.ClutchSetting.IsUse)
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OnTrigger,
                                            (int)tgtAxis.SynchronismParameter.ClutchSetting.OnTrigger), true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    // The labels of the clutch-on sub-items below add GetSpace(SPACER_SIZE_2)
                    // after GetSpace(3). This gives them a longer prefix than the clutch-on
                    // trigger label and marks them as nested under it.
                    outputCsvBuffer = string.Empty;

                    // "クラッチ ON エッジ選択"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + GetSpace(SPACER_SIZE_2) +
                                                          Properties.Resources.XM6003_00_00180, true);  // クラッチ ON エッジ選択
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.ClutchSetting.IsUse)
                                {
                                    // The clutch-on edge selection is written as display text
                                    // whenever the clutch is in use, no matter which trigger was
                                    // chosen.
                                    outputCsvBuffer += enclosedDoubleQuote(getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OnEdgeSelect,
                                            (int)tgtAxis.SynchronismParameter.ClutchSetting.OnEdgeSelect), true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "クラッチ ON 方式"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + GetSpace(SPACER_SIZE_2) +
                                                          Properties.Resources.XM6003_00_00130, true);  // クラッチ ON 方式
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.ClutchSetting.IsUse)
                                {
                                    // The clutch-on method row also depends only on
                                    // ClutchSetting.IsUse. Its stored value decides whether the
                                    // three slip rows below get values.
                                    outputCsvBuffer += enclosedDoubleQuote(getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OnMethod,
                                            (int)tgtAxis.SynchronismParameter.ClutchSetting.OnMethod), true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "クラッチ ON 速度制御 方式"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + GetSpace(SPACER_SIZE_2) +
                                                          Properties.Resources.XM6003_00_00150, true);  // クラッチ ON 速度制御 方式
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // The slip rows require both ClutchSetting.IsUse and OnMethod
                                // equal to Slip. For example, a clutch that is in use with a
                                // non-Slip on-method gives DISABLE_STRING in the slip method, slip
                                // time and slip curve rows, while its trigger, edge and method
                                // cells still show values.
                                if (tgtAxis.SynchronismParameter.ClutchSetting.IsUse &&
                                    (tgtAxis.SynchronismParameter.ClutchSetting.OnMethod == ClutchSetting.ClutchOnMethod.Slip))
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OnSlipMethod,
                                            (int)tgtAxis.SynchronismParameter.ClutchSetting.OnSlipMethod), true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "クラッチ ON 速度制御 期間"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + GetSpace(SPACER_SIZE_2) +
                                                          Properties.Resources.XM6003_00_00160, true);  // クラッチ ON 速度制御 期間
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.ClutchSetting.IsUse &&
                                    (tgtAxis.SynchronismParameter.ClutchSetting.OnMethod == ClutchSetting.ClutchOnMethod.Slip))
                                {
                                    // The clutch-on slip time is written as a plain number, under
                                    // the same two-part gate as the slip method.
                                    outputCsvBuffer += tgtAxis.SynchronismParameter.ClutchSetting.OnSlipTime.ToString();
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "クラッチ ON 速度制御 速度曲線"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + GetSpace(SPACER_SIZE_2) +
                                                          Properties.Resources.XM6003_00_00170, true);  // クラッチ ON 速度制御 速度曲線
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.ClutchSetting.IsUse &&
                                    (tgtAxis.SynchronismParameter.ClutchSetting.OnMethod == ClutchSetting.ClutchOnMethod.Slip))
                                {
                                    // The clutch-on slip curve is written as display text for the
                                    // stored OnSlipCurve value, under the same two-part gate as
                                    // the slip method.
                                    outputCsvBuffer += enclosedDoubleQuote(getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OnSlipCurve,
                                            (int)tgtAxis.SynchronismParameter.ClutchSetting.OnSlipCurve), true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    // The clutch-on group ends here. The clutch-off trigger label goes back to the
                    // single GetSpace(3) prefix, and its cell is gated by ClutchSetting.IsUse,
                    // like the clutch-on trigger.
                    outputCsvBuffer = string.Empty;

                    // "クラッチ OFF トリガータイミング"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + Properties.Resources.XM6003_00_00200, true);  // クラッチ OFF トリガータイミング
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.ClutchSetting.IsUse)
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OffTrigger,
                                            (int)tgtAxis.SynchronismParameter.ClutchSetting.OffTrigger), true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    // The clutch-off sub-item labels add GetSpace(SPACER_SIZE_3) after
                    // GetSpace(3). Their cells are gated by separate IsEnable flags on
                    // SynchronismParameter rather than by ClutchSetting directly.
                    outputCsvBuffer = string.Empty;

                    // "クラッチ OFF エッジ選択"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + GetSpace(SPACER_SIZE_3) +
                                                          Properties.Resources.XM6003_00_00240, true);  // クラッチ OFF エッジ選択
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.ClutchSetting.IsUse)
                                {
                                    // The clutch-off edge selection still uses ClutchSetting.IsUse
                                    // as its gate, unlike the rows after it.
                                    outputCsvBuffer += enclosedDoubleQuote(getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OffEdgeSelect,
                                            (int)tgtAxis.SynchronismParameter.ClutchSetting.OffEdgeSelect), true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "クラッチ OFF 同期主軸フェーズ比率"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + GetSpace(SPACER_SIZE_3) +
                                                          Properties.Resources.XM6003_00_00320, true);  // クラッチ OFF 同期主軸フェーズ比率
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // The phase ratio cell is gated by
                                // SynchronismParameter.IsEnableClutchOffPhaseRatio. The value
                                // itself is read from ClutchSetting.OffPhaseRatio and written as a
                                // plain number. Whether it appears therefore depends on how that
                                // property is computed, not on a condition written here.
                                if (tgtAxis.SynchronismParameter.IsEnableClutchOffPhaseRatio)
                                {
                                    outputCsvBuffer += tgtAxis.SynchronismParameter.ClutchSetting.OffPhaseRatio.ToString();
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "クラッチ OFF 方式"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + GetSpace(SPACER_SIZE_3) +
                                                          Properties.Resources.XM6003_00_00190, true);  // クラッチ OFF 方式
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // The clutch-off method uses its own flag,
                                // IsEnableClutchOffMethod. Its cell can be disabled independently
                                // of the phase ratio cell of the same axis.
                                if (tgtAxis.SynchronismParameter.IsEnableClutchOffMethod)
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OffMethod,
                                            (int)tgtAxis.SynchronismParameter.ClutchSetting.OffMethod), true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "クラッチ OFF 速度制御 方式"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + GetSpace(SPACER_SIZE_3) +
                                                          Properties.Resources.XM6003_00_00210, true);  // クラッチ OFF 速度制御 方式
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // The off-slip method, time and curve rows each check their own
                                // IsEnable flag. Unlike the clutch-on slip rows, no OffMethod
                                // comparison appears in this method.
                                if (tgtAxis.SynchronismParameter.IsEnableClutchOffSlipMethod)
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OffSlipMethod,
                                            (int)tgtAxis.SynchronismParameter.ClutchSetting.OffSlipMethod), true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "クラッチ OFF 速度制御 期間"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + GetSpace(SPACER_SIZE_3) +
                                                          Properties.Resources.XM6003_00_00220, true);  // クラッチ OFF 速度制御 期間
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.IsEnableClutchOffSlipTime)
                                {
                                    // The off-slip time is written as a plain number when
                                    // IsEnableClutchOffSlipTime is true.
                                    outputCsvBuffer += tgtAxis.SynchronismParameter.ClutchSetting.OffSlipTime.ToString();
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "クラッチ OFF 速度制御 速度曲線"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + GetSpace(SPACER_SIZE_3) +
                                                          Properties.Resources.XM6003_00_00230, true);  // クラッチ OFF 速度制御 速度曲線
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.IsEnableClutchOffSlipCurve)
                                {
                                    // The off-slip curve is the last clutch row. Its display text
                                    // comes from the ClutchSetting_OffSlipCurve item ID.
                                    outputCsvBuffer += enclosedDoubleQuote(getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OffSlipCurve,
                                            (int)tgtAxis.SynchronismParameter.ClutchSetting.OffSlipCurve), true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }

                    }

                    // The clutch group ends here, and the electronic-cam rows follow.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "電子カムを使用する"
                    outputCsvBuffer = enclosedDoubleQuote(Properties.Resources.XM6003_00_00090, true);  // 電子カムを使用する
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                // The cam-use row writes the same enabled and disabled resource
                                // pair as the gear and clutch rows. ElectronicCamSetting.IsUse
                                // then gates the master cycle, pattern number and stroke rows.
                                if (tgtAxis.SynchronismParameter.ElectronicCamSetting.IsUse)
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(Properties.Resources.CM6003_00_00120, true);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(Properties.Resources.CM6003_00_00110, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "同期マスタ軸周期"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + Properties.Resources.XM6003_00_00030, true);  // 同期マスタ軸周期
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.ElectronicCamSetting.IsUse)
                                {
                                    // The synchronization master cycle is passed to
                                    // ConvertMoveStringFromPulse with the target axis's
                                    // Parameter.UnitSetting. The target axis's units are used, not
                                    // the master's, and the returned string is appended without
                                    // quotes.
                                    outputCsvBuffer += ConvertMoveStringFromPulse(tgtAxis.SynchronismParameter.ElectronicCamSetting.SynchronizationMasterCycle,
                                                                                  tgtAxis.Parameter.UnitSetting);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    // The master-cycle line is written before the cam pattern row.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "CAM 形状番号"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + Properties.Resources.XM6003_00_00270, true);  // CAM 形状番号
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.ElectronicCamSetting.IsUse)
                                {
                                    // The cam pattern number is written as a plain number, with no
                                    // unit conversion, unlike the master cycle and stroke rows
                                    // around it.
                                    outputCsvBuffer += tgtAxis.SynchronismParameter.ElectronicCamSetting.CamPatternNo.ToString();
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "CAM ストローク"
                    outputCsvBuffer = enclosedDoubleQuote(GetSpace(3) + Properties.Resources.XM6003_00_00040, true);  // CAM ストローク
                    outputCsvBuffer += ",";

                    for (var i = 0; i < outputAxisNoList.Count(); i++)
                    {
                        Axis tgtAxis;
                        App.Doc.AxisList.GetMainAxis(outputAxisNoList[i], out tgtAxis);
                        if (tgtAxis != null)
                        {
                            Axis masterAxis;
                            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);

                            if (masterAxis != null)
                            {
                                if (tgtAxis.SynchronismParameter.ElectronicCamSetting.IsUse)
                                {
                                    // The cam stroke goes through the same pulse-to-move
                                    // conversion with the target axis's UnitSetting as the master
                                    // cycle.
                                    outputCsvBuffer += ConvertMoveStringFromPulse(tgtAxis.SynchronismParameter.ElectronicCamSetting.CamStroke,
                                                                                  tgtAxis.Parameter.UnitSetting);
                                }
                                else
                                {
                                    outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                outputCsvBuffer += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }

                        if (i < outputAxisNoList.Count() - 1)
                        {
                            outputCsvBuffer += ",";
                        }
                    }
                    // The stroke line closes the cam group. The remaining rows are built by helper
                    // methods.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // 進み角補正
                    // "進み角補正を使用する"
                    outputCsvBuffer = exportCsvSynchronismParameterIsAdvanceAngleCorrectionUse(outputAxisNoList);
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "進み角補正基準量"
                    outputCsvBuffer = exportCsvSynchronismParameterAdvanceAngleCorrectionReferenceAmount(outputAxisNoList);
                    // The reference amount row uses the same list.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "進み角補正基準速度"
                    outputCsvBuffer = exportCsvSynchronismParameterAdvanceAngleCorrectionReferenceSpeed(outputAxisNoList);
                    // The reference speed row uses the same list.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // "進み角補正変速時間"
                    outputCsvBuffer = exportCsvSynchronismParameterAdvanceAngleCorrectionChangeTime(outputAxisNoList);
                    // The change-time row is the last data line in the file.
                    Cesw.WriteLine(outputCsvBuffer);
                    outputCsvBuffer = string.Empty;

                    // The writer is closed after the final row, so buffered text is flushed before
                    // success is recorded. The using block's dispose then runs on a writer that is
                    // already closed.
                    Cesw.Close();

                    // Success is set only here, after the last row and the close have completed
                    // without an exception.
                    retValue = true;
                }
            }
            catch (Exception)
            {
                // Every exception type is caught here, whether from opening the file, encoding,
                // lookups or writing. A warning dialog is shown with the DM1001_04_00290 format
                // filled with csvFileSubname, and nothing is rethrown, so the caller learns of the
                // failure only from the false return.
                MessageBox.Show(
                    string.Format(Properties.Resources.DM1001_04_00290, csvFileSubname),
                    "Control Motion Integrator", MessageBoxButton.OK, MessageBoxImage.Warning);
                // Clearing retValue again keeps the result false even if a failure happened after
                // it had been set.
                retValue = false;
            }

            // The caller receives true only when the whole file was written. A file left partly
            // written before an exception is still reported as false.
            return retValue;
        }
        #endregion
    }
}
