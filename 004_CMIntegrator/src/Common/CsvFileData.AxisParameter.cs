/*
 * Writes a document's axis parameters to a CSV file with one row per parameter and one column per
 * axis, so the layout is transposed rather than one record per axis. A single static method first
 * collects the axis numbers to export and fixes their column order. For every row it looks each
 * number up again in the application's axis list and appends that axis's cell, writing a label, a
 * separator and then the cells joined by commas. It needs SetEncoding to fill the shared csvEncode
 * field before the writer opens, and the name row to refresh each axis's virtual flag before later
 * rows read it; any exception ends the export with a message box and a false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using CMIntegrator.Models;
using CMIntegrator.Properties;
using CMIntegrator.Views;

namespace CMIntegrator.Common
{
    /// <summary>
    /// CsvFileData
    /// </summary>
    public partial class CsvFileData
    {

        /// <summary>
        /// Function that doing export CSV data(axis parameter)
        /// </summary>
        /// <param name="p_tgtDoc">Document class</param>
        /// <param name="p_dstPath">save directory path</param>
        /// <param name="p_baseFileName">base file name</param>
        /// <returns>true:complited false:not complited</returns>
        public static bool exportCsvAxisParameter(Document p_tgtDoc, string p_dstPath, string p_baseFileName)
        {
            // ret stays false until the last row has been written and the writer closed, so the
            // caller sees true only when every row reached the file without an exception.
            bool ret = false;
            // errorString is the text placed into the failure message; it is set to the title
            // resource before the file is opened, so a failure while opening or writing reports
            // that title.
            string errorString = string.Empty;

            // Every step, from building the path to the final Close, sits inside this try. An
            // unwritable directory, a null document list or a failing lookup therefore all end in
            // the same message box instead of reaching the caller.
            try
            {
                // The file name is the base name with "P.CSV" appended, e.g. directory "out" and
                // base name "Job1" give "out\Job1P.CSV" on Windows. Because the writer is opened
                // with append set to false, an existing file with that name is replaced.
                string targetFilePath = Path.Combine(p_dstPath, p_baseFileName + "P.CSV");
                // str is rebuilt from scratch for each row and written with one WriteLine, so each
                // CSV line is assembled fully in memory before it reaches the writer.
                string str = string.Empty;
                // axisNoList fixes both the column order and the column count for every row below;
                // each row loop walks it by index from 0 to Count - 1, so all rows stay aligned
                // under the header.
                List<int> axisNoList = new List<int>();
                //Title string
                errorString = Resources.CM0001_00_00020;
                //Encoding set
                SetEncoding();
                // The writer reads the static csvEncode field, which SetEncoding fills just
                // before; opening the writer first would use whatever that field held before this
                // export. If an exception escapes partway, the using block still disposes the
                // writer, and the rows written so far stay in the file.
                using (StreamWriter sw = new StreamWriter(targetFilePath, false, CsvFileData.csvEncode))
                {
                    // Get axis no order that may be used for further processing.
                    foreach (SupplementGroup tempSupplementGroup in p_tgtDoc.SupplementGroupList)
                    {
                        // Axes that belong to supplement groups come first, in group order and
                        // then in list order inside each group.
                        foreach (Axis temporaryAxis in tempSupplementGroup.AxisList)
                        {
                            // Only positive axis numbers are collected from supplement groups; an
                            // axis whose No is 0 or less gets no column.
                            if (temporaryAxis.No > 0)
                            {
                                axisNoList.Add(temporaryAxis.No);
                            }
                        }
                    }
                    // Main-list axes follow the supplement-group axes, so their columns always sit
                    // to the right of those. This loop has no No > 0 filter, so every
                    // non-supplement axis is added whatever its number. Neither loop removes
                    // duplicates: a number added by both produces two columns with identical
                    // contents.
                    foreach (Axis temporaryAxis in p_tgtDoc.AxisList)
                    {
                        // IsSupplementMode is read from the axis in p_tgtDoc, while every cell
                        // below is filled from the axis found under the same number in
                        // App.Doc.AxisList.
                        if (!temporaryAxis.IsSupplementMode)
                        {
                            axisNoList.Add(temporaryAxis.No);
                        }
                    }
                    //Title : Axis parameter
                    str = enclosedDoubleQuote(Resources.CM0001_00_00020, true);
                    // The title row holds only the single title cell, with no trailing separators
                    // or per-axis cells.
                    sw.WriteLine(str);

                    // Item name
                    str = string.Empty;
                    str = string.Empty;
                    // The header row starts with an empty cell so each axis name sits above its
                    // column, matching the label cell that every later row puts first.
                    str += ",";
                    // Every row loop below has this shape: one cell per listed number, and a comma
                    // after each cell except the last. Three axes give "a,b,c" after the leading
                    // cell; with an empty list the header row is just ",", and each parameter row
                    // is its label followed by one comma.
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        // GetMainAxis searches App.Doc, not p_tgtDoc. When no axis comes back, the
                        // cell stays empty but the separator step below still runs, so the row
                        // keeps its column count. ResetIsVirtualAxis runs only in this row, and
                        // the IsVirtual checks in later rows read the value it leaves, so this row
                        // must stay ahead of them.
                        if (targetAxis != null)
                        {
                            // Virtual Axis check update
                            targetAxis.ResetIsVirtualAxis();

                            // Axis name 
                            if (targetAxis.IsSupplementMode)
                            {
                                // Supplementing axis
                                str += targetAxis.SupplementName;
                            }
                            else
                            {
                                // Controlled axis
                                if (!targetAxis.IsVirtual)
                                {
                                    // A real controlled axis is named by formatting its own number
                                    // into the CM0000_00_00230 resource.
                                    str += string.Format(Resources.CM0000_00_00230, targetAxis.No);
                                }
                                else
                                {
                                    // A virtual axis is named with 100 subtracted from its number,
                                    // e.g. axis number 103 is formatted as 3 through
                                    // CM0000_00_00220. Supplement-mode axes take neither branch
                                    // and use their SupplementName as it stands.
                                    str += string.Format(Resources.CM0000_00_00220, targetAxis.No - 100);
                                }
                                // The "(E)" suffix is added after either naming branch, only for
                                // controlled axes whose slave type is Encordor; supplement-mode
                                // axes never receive it.
                                if (targetAxis.AxisType == CommonConst.SlaveType.Encordor)
                                {
                                    str += "(E)";
                                }
                            }
                        }
                        // Testing the index against Count - 1 keeps a trailing comma off the row
                        // end, so a row with n axes has exactly n - 1 separators after the label's
                        // comma.
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    // The header row's cells are axis names appended bare, unlike the label cells
                    // of later rows, which all pass through enclosedDoubleQuote.
                    sw.WriteLine(str);
                    str = string.Empty;
                    //Comment
                    str = enclosedDoubleQuote(Resources.XM6002_00_00410, true);
                    // The comma after the label is written unconditionally, so even a row with no
                    // axes has the label in the first column and an empty second field.
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // Trailing whitespace is stripped from the comment with TrimEnd before
                            // it goes to enclosedDoubleQuote. A null Comment would throw here and
                            // end the whole export through the catch.
                            str += enclosedDoubleQuote(targetAxis.Comment.TrimEnd(), true);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Repeated positioning count
                    str = enclosedDoubleQuote(Resources.XM6002_00_00370, true);
                    // This is the first numeric row. Its cells, like every plain count or time
                    // below, come straight from ToString with no unit conversion.
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // Numeric and converted cells are written bare. Selection text,
                            // comments and the disabled marker are passed through
                            // enclosedDoubleQuote.
                            str += targetAxis.Parameter.PositioningRepeatCount.ToString();
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Unit setting
                    str = enclosedDoubleQuote(Resources.XM6002_00_00040, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // Selection settings are written as display text. The enum value is
                            // cast to int and passed with the matching
                            // EnumComboBoxItemIdAxisParameter id to getSelectStringAxisParameter,
                            // and the result becomes the cell. Every selection row below follows
                            // the same pattern with its own id.
                            str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.UnitSetting,
                                                                                                    (int)targetAxis.Parameter.UnitSetting), true);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Number of pulse per rotation
                    str = enclosedDoubleQuote(Resources.XM6002_00_00380, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // When the unit setting is Pulse, this cell holds DISABLE_STRING
                            // instead of the count; any other unit setting writes PulseCount as a
                            // plain number.
                            if(targetAxis.Parameter.UnitSetting != AxisParameter.AxisUnitSetting.Pulse)
                            {
                                str += targetAxis.Parameter.PulseCount.ToString();
                            }
                            else
                            {
                                // DISABLE_STRING is the shared marker for a parameter that does
                                // not apply to this axis. It keeps the column filled, so a
                                // not-applicable value reads differently from an empty cell left
                                // by a failed lookup.
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    // This row has the same Pulse condition as the one above, but writes the
                    // string ConvertMoveDistanceStringFromPulse derives from PulseCount and the
                    // unit setting, not the raw count.
                    str = enclosedDoubleQuote(Resources.XM6002_00_00300, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            if (targetAxis.Parameter.UnitSetting != AxisParameter.AxisUnitSetting.Pulse)
                            {
                                str += ConvertMoveDistanceStringFromPulse(targetAxis.Parameter.PulseCount, targetAxis.Parameter.UnitSetting);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Normal/reverse rotation setting
                    str = enclosedDoubleQuote(Resources.XM6002_00_00490, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // A virtual axis gets DISABLE_STRING here; any non-virtual axis gets
                            // its CwCcwDirectionSetting as selection text.
                            if (!targetAxis.IsVirtual)
                            {
                                str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.CwCcwDirectionSetting,
                                                                                                                (int)targetAxis.Parameter.CwCcwDirectionSetting), true);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //LS setting
                    str = enclosedDoubleQuote(Resources.XM6002_00_00320, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The selection is written only for non-virtual axes. The next three
                            // rows test LimitSwitch rather than IsVirtual, so their cells depend
                            // solely on the stored LimitSwitch value.
                            if (!targetAxis.IsVirtual)
                            {
                                str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.LimitSwitch, 
                                                                                                    (int)targetAxis.Parameter.LimitSwitch), true);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //LS connection setting
                    str = enclosedDoubleQuote(Resources.XM6002_00_00310, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The connection type is written only when LimitSwitch is Enabled; any
                            // other value gives DISABLE_STRING.
                            if (targetAxis.Parameter.LimitSwitch==AxisParameter.EnabledDisabled.Enabled)
                            {
                                str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.LimitSwitchConnection, 
                                                                                                    (int)targetAxis.Parameter.LimitSwitchConnection), true);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //+side Logic setting
                    str = enclosedDoubleQuote(Resources.XM6002_00_00280, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // Plus-side logic uses the same LimitSwitch gate as the connection
                            // row, so these cells are disabled for exactly the same axes.
                            if (targetAxis.Parameter.LimitSwitch == AxisParameter.EnabledDisabled.Enabled)
                            {
                                str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.LimitPlusLogic, 
                                                                                                                (int)targetAxis.Parameter.LimitPlusLogic), true);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //-side Logic setting
                    str = enclosedDoubleQuote(Resources.XM6002_00_00280, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // Minus-side logic is gated on LimitSwitch like the two rows above,
                            // and reads LimitMinusLogic with its own combo-box id.
                            if (targetAxis.Parameter.LimitSwitch == AxisParameter.EnabledDisabled.Enabled)
                            {
                                str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.LimitMinusLogic, 
                                                                                                                (int)targetAxis.Parameter.LimitMinusLogic), true);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Software limit positioning
                    str = enclosedDoubleQuote(Resources.XM6002_00_00440, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // Each switch is a separate parameter, so one axis can have the limit
                            // active for positioning but not for JOG.
                            str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.SoftLimitPositioningEnabled, 
                                                                                                    (int)targetAxis.Parameter.SoftLimitPositioningEnabled), true);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Software limit origin return  
                    str = enclosedDoubleQuote(Resources.XM6002_00_00420, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.SoftLimitOriginReturnEnabled, 
                                                                                                    (int)targetAxis.Parameter.SoftLimitOriginReturnEnabled), true);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Software limit JOG 
                    str = enclosedDoubleQuote(Resources.XM6002_00_00430, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.AxisParam_SoftLimitJogEnabled, 
                                                                                                    (int)targetAxis.Parameter.SoftLimitJogEnabled), true);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //+side software limit
                    str = enclosedDoubleQuote(Resources.XM6002_00_00390, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // SoftLimitMax is passed with the axis's own UnitSetting to
                            // ConvertMoveStringFromPulse, so the same stored value can print
                            // differently on axes with different unit settings.
                            str += ConvertMoveStringFromPulse(targetAxis.Parameter.SoftLimitMax, targetAxis.Parameter.UnitSetting);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //-side software limit
                    str = enclosedDoubleQuote(Resources.XM6002_00_00400, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The minimum limit uses the same conversion as the maximum, so both
                            // limit rows follow each axis's unit setting in the same way.
                            str += ConvertMoveStringFromPulse(targetAxis.Parameter.SoftLimitMin, targetAxis.Parameter.UnitSetting);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);
                    
                    str = string.Empty;
                    //Auxiliary output
                    str = enclosedDoubleQuote(Resources.XM6002_00_00010, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.AuxiliaryOutput, 
                                                                                                    (int)targetAxis.Parameter.AuxiliaryOutput), true);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Auxiliary output time
                    str = enclosedDoubleQuote(Resources.XM6002_00_00030, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The output time is written as its raw number in every mode, not only
                            // when a delay mode is selected.
                            str += targetAxis.Parameter.AuxiliaryOutputTime.ToString();
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    //Auxiliary output delay ratio
                    str = string.Empty;
                    // The delay-ratio row is the only one gated on the auxiliary output mode.
                    str = enclosedDoubleQuote(Resources.XM6002_00_00020, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The ratio is written only when the auxiliary output mode is
                            // DelayMode; any other mode gives DISABLE_STRING for that axis.
                            if (targetAxis.Parameter.AuxiliaryOutput==AxisParameter.AuxiliaryOutputMode.DelayMode)
                            {
                                str += targetAxis.Parameter.AuxiliaryOutputDelayRatio.ToString();
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    //Issing mistake setting
                    str = string.Empty;
                    // The move-distance check operation here and its pulse threshold in the next
                    // row are both disabled for virtual axes.
                    str = enclosedDoubleQuote(Resources.XM6002_00_00590, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            if (!targetAxis.IsVirtual)
                            {
                                // The check operation is written as selection text, while the
                                // threshold below stays a raw pulse number.
                                str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.MoveDistanceCheckOperation, 
                                                                                                        (int)targetAxis.Parameter.MoveDistanceCheckOperation), true);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    str = enclosedDoubleQuote(Resources.XM6002_00_00600, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            if (!targetAxis.IsVirtual)
                            {
                                // MoveDistanceCheckPulse is written as plain ToString, not through
                                // a Convert function, so it ignores the unit setting that the
                                // distance rows follow.
                                str += targetAxis.Parameter.MoveDistanceCheckPulse.ToString();
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    // The completion check time row has no gate and is written for virtual and
                    // non-virtual axes alike.
                    str = enclosedDoubleQuote(Resources.XM6002_00_00610, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += targetAxis.Parameter.CompletionWidthCheckTime.ToString();
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);
                    //Positioning completion range
                    str = string.Empty;
                    // The completion range goes through ConvertMoveStringFromPulse with the axis
                    // unit setting, like the software-limit positions.
                    str = enclosedDoubleQuote(Resources.XM6002_00_00180, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += ConvertMoveStringFromPulse(targetAxis.Parameter.CompletionWidth, targetAxis.Parameter.UnitSetting);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Torquet judgement setting
                    str = enclosedDoubleQuote(Resources.XM6002_00_00360, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.TorqueJudgementFlag, 
                                                                                                    (int)targetAxis.Parameter.TorqueJudgementFlag), true);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Torquet judgement value
                    str = enclosedDoubleQuote(Resources.XM6002_00_00350, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The "0.0" format always prints one digit after the decimal point,
                            // e.g. 120 prints as "120.0" and 12.34 as "12.3".
                            str += targetAxis.Parameter.TorqueJudgementValue.ToString("0.0");
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Actual speed judgement mode
                    str = enclosedDoubleQuote(Resources.XM6002_00_00340, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.ActualSpeedJudgementFlag, 
                                                                                                    (int)targetAxis.Parameter.ActualSpeedJudgementFlag), true);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Actual speed judgement unit
                    str = enclosedDoubleQuote(Resources.XM6002_00_00620, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The unit cell depends on the controller-wide MonitorValueSize in
                            // App.Doc.McCommon, not on any axis setting. Only SizeIs2word writes
                            // the unit selection; every other size fills the whole row with
                            // DISABLE_STRING.
                            if (App.Doc.McCommon.MonitorValueSize == McCommonSetting.ValueWordSize.SizeIs2word)
                            {
                                str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.ActualSpeedJudgementValueUnit, 
                                                                                                        (int)targetAxis.Parameter.ActualSpeedJudgementValueUnit), true);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);
                    
                    str = string.Empty;
                    //Actual speed judgement value
                    str = enclosedDoubleQuote(Resources.XM6002_00_00330, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // With SizeIs1word the stored value is written as its raw number. Any
                            // other size falls through to the unit-based formatting below; that
                            // unit is shown in the row above when the size is SizeIs2word.
                            if(App.Doc.McCommon.MonitorValueSize == McCommonSetting.ValueWordSize.SizeIs1word)
                            {
                                str += targetAxis.Parameter.ActualSpeedJudgementValue.ToString();
                            }
                            else
                            {
                                if (targetAxis.Parameter.ActualSpeedJudgementValueUnit == AxisParameter.JudgementValueUnit.RpmDividedBy10)
                                {
                                    // With the RpmDividedBy10 unit, the stored value is divided by
                                    // 10 and printed with one decimal place, e.g. a quotient of
                                    // 150 prints as "150.0".
                                    str += (targetAxis.Parameter.ActualSpeedJudgementValue / 10).ToString("0.0");
                                }
                                else
                                {
                                    // Any other judgement unit is rendered as a speed by
                                    // ConvertSpeedStringFromPulse, using the axis's UnitSetting.
                                    str += ConvertSpeedStringFromPulse(targetAxis.Parameter.ActualSpeedJudgementValue, targetAxis.Parameter.UnitSetting);
                                }
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Origin set mode
                    str = enclosedDoubleQuote(Resources.XM6002_00_00160, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.OriginReturnCode, 
                                                                                                    (int)targetAxis.Parameter.OriginReturnCode), true);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Origin proximity input logic
                    str = enclosedDoubleQuote(Resources.XM6002_00_00110, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            if (!targetAxis.IsVirtual)
                            {
                                str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.NearOriginLogic, 
                                                                                                        (int)targetAxis.Parameter.NearOriginLogic), true);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Contact stopper judgment torque
                    str = enclosedDoubleQuote(Resources.XM6002_00_00090, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The contact-stopper torque applies only to the ContactStopper1 and
                            // ContactStopper2 return codes; any other code gives DISABLE_STRING.
                            if (targetAxis.Parameter.OriginReturnCode==AxisParameter.ReturnCode.ContactStopper1 ||
                                        targetAxis.Parameter.OriginReturnCode==AxisParameter.ReturnCode.ContactStopper2)
                            {
                                str += targetAxis.Parameter.ContactStopperTorqueJudgmentValue.ToString();
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);
                    
                    str = string.Empty;
                    //Contact stopper judgment time
                    str = enclosedDoubleQuote(Resources.XM6002_00_00080, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The judgment time uses the same two-code test as the torque row, so
                            // both cells are filled or both disabled for a given axis.
                            if (targetAxis.Parameter.OriginReturnCode == AxisParameter.ReturnCode.ContactStopper1 ||
                                        targetAxis.Parameter.OriginReturnCode == AxisParameter.ReturnCode.ContactStopper2)
                            {
                                str += targetAxis.Parameter.ContactStopperJudgmentTime.ToString();
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);
                    
                    str = string.Empty;
                    //Origin return direction
                    str = enclosedDoubleQuote(Resources.XM6002_00_00150, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The origin return direction, both origin times and both origin
                            // speeds are disabled for virtual axes. The origin set mode and origin
                            // return position are written for every axis.
                            if (!targetAxis.IsVirtual)
                            {
                                str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.OriginReturnDirection, 
                                                                                                        (int)targetAxis.Parameter.OriginReturnDirection), true);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Origin high speed acceleration time
                    str = enclosedDoubleQuote(Resources.XM6002_00_00120, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            if (!targetAxis.IsVirtual)
                            {
                                // The acceleration and deceleration times are written as raw
                                // numbers, unlike the origin speeds below, which are converted.
                                str += targetAxis.Parameter.OriginReturnSpeedUpTime.ToString();
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Origin high speed deceleration time
                    str = enclosedDoubleQuote(Resources.XM6002_00_00140, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            if (!targetAxis.IsVirtual)
                            {
                                str += targetAxis.Parameter.OriginReturnSpeedDownTime.ToString();
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);
                    
                    str = string.Empty;
                    //Origin high speed
                    str = enclosedDoubleQuote(Resources.XM6002_00_00170, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            if (!targetAxis.IsVirtual)
                            {
                                // The origin high speed and creep speed go through
                                // ConvertSpeedStringFromPulse with the axis unit setting, so their
                                // text follows the unit row.
                                str += ConvertSpeedStringFromPulse(targetAxis.Parameter.OriginReturnTargetSpeed, targetAxis.Parameter.UnitSetting);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);
                    
                    //Origin creep speed
                    str = string.Empty;
                    str = enclosedDoubleQuote(Resources.XM6002_00_00130, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            if (!targetAxis.IsVirtual)
                            {
                                str += ConvertSpeedStringFromPulse(targetAxis.Parameter.OriginReturnCreepSpeed, targetAxis.Parameter.UnitSetting);
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Origin return position
                    str = enclosedDoubleQuote(Resources.XM6002_00_00100, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The return position is written as a raw number with no unit
                            // conversion and no virtual check, unlike the software-limit
                            // positions, which go through ConvertMoveStringFromPulse.
                            str += targetAxis.Parameter.OriginReturnPosition.ToString();
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //JOG speed acceleration pattern
                    str = enclosedDoubleQuote(Resources.XM6002_00_00230, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.JogSpeedUpDownPattern, 
                                                                                                    (int)targetAxis.Parameter.JogSpeedUpDownPattern), true);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);
                    
                    str = string.Empty;
                    //JOG speed acceleration time
                    str = enclosedDoubleQuote(Resources.XM6002_00_00240, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += targetAxis.Parameter.JogSpeedUpTime.ToString();
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //JOG speed deceleration time
                    str = enclosedDoubleQuote(Resources.XM6002_00_00250, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += targetAxis.Parameter.JogSpeedDownTime.ToString();
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //JOG target speed
                    str = enclosedDoubleQuote(Resources.XM6002_00_00260, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The JOG target speed uses the same ConvertSpeedStringFromPulse
                            // conversion as the origin speeds.
                            str += ConvertSpeedStringFromPulse(targetAxis.Parameter.JogTargetSpeed, targetAxis.Parameter.UnitSetting);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Inching movement distance
                    str = enclosedDoubleQuote(Resources.XM6002_00_00480, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The inching distance is converted with ConvertMoveStringFromPulse,
                            // like the other distance cells.
                            str += ConvertMoveStringFromPulse(targetAxis.Parameter.InchingMoveDistance, targetAxis.Parameter.UnitSetting);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);
                    
                    str = string.Empty;
                    //Emergency stop deceleration time
                    str = enclosedDoubleQuote(Resources.XM6002_00_00060, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += targetAxis.Parameter.EmergencyStopSpeedDownTime.ToString();
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Limit stop deceleration time
                    str = enclosedDoubleQuote(Resources.XM6002_00_00290, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            if (!targetAxis.IsVirtual)
                            {
                                // A non-virtual axis writes its limit-stop time as a raw number; a
                                // virtual axis gets DISABLE_STRING.
                                str += targetAxis.Parameter.LimitStopSpeedDownTime.ToString();
                            }
                            else
                            {
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //Error stop deceleration time
                    str = enclosedDoubleQuote(Resources.XM6002_00_00070, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += targetAxis.Parameter.ErrorStopSpeedDownTime.ToString();
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //J point operation setting
                    str = enclosedDoubleQuote(Resources.XM6002_00_00210, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += enclosedDoubleQuote(getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter.JPointOperationSetting, 
                                                                                                    (int)targetAxis.Parameter.JPointOperationSetting), true);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //J point acceleration time
                    str = enclosedDoubleQuote(Resources.XM6002_00_00190, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += targetAxis.Parameter.JPointSpeedUpTime.ToString();
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);
                    
                    str = string.Empty;
                    //J point deceleration time
                    str = enclosedDoubleQuote(Resources.XM6002_00_00200, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            str += targetAxis.Parameter.JPointSpeedDownTime.ToString();
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    sw.WriteLine(str);

                    str = string.Empty;
                    //J point target speed
                    str = enclosedDoubleQuote(Resources.XM6002_00_00220, true);
                    str += ",";
                    for (int listNo = 0; listNo < axisNoList.Count(); listNo++)
                    {
                        Axis targetAxis;
                        //Target axis information searching
                        App.Doc.AxisList.GetMainAxis(axisNoList[listNo], out targetAxis);
                        if (targetAxis != null)
                        {
                            // The J-point target speed is converted by unit setting, like the
                            // other target speeds.
                            str += ConvertSpeedStringFromPulse(targetAxis.Parameter.JPointTargetSpeed, targetAxis.Parameter.UnitSetting);
                        }
                        if (listNo < axisNoList.Count() - 1)
                        {
                            str += ",";
                        }
                    }
                    // This is the last of 49 parameter rows. GetMainAxis runs once per axis for
                    // the header and for each parameter row, so three axes mean 150 lookups.
                    sw.WriteLine(str);                   
                    // Close flushes the buffered rows before ret is set, so a failure during that
                    // flush still lands in the catch and gives false. Disposing an already closed
                    // writer at the end of the using block is harmless.
                    sw.Close();
                    ret = true;
                }
            }
            catch (Exception)
            {
                // The message formats errorString into the DM1001_04_00290 resource. The exception
                // itself is dropped, so its type and text reach neither the user nor the return
                // value.
                MessageBox.Show(String.Format(Resources.DM1001_04_00290, errorString), "Control Motion Integrator",
                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                ret = false;
            }

            // True means the whole file was written and closed. False means the message box has
            // already been shown to the user.
            return ret;
        }
    }
}
