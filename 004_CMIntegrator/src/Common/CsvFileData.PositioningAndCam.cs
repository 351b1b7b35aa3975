/*
 * Writes the positioning table, common cam information and per-cam pattern CSV files, and checks
 * beforehand which of those target files already exist. Each export method builds its path from
 * the base file name and calls SetEncoding to set the shared static csvEncode. It then opens an
 * overwriting StreamWriter and writes a title row, header rows and data rows as comma-joined
 * strings, quoting text cells through enclosedDoubleQuote. If an exception is thrown, it shows a
 * warning box and returns false. Each _OverWriteCheck method repeats its export counterpart's path
 * rule and adds a record to the caller's list for a file that exists, without writing anything.
 * The EtherCAT slave and synchronism parameter helpers return one row string for the caller to
 * write.
 */
using static CMIntegrator.Common.CCam;
using CMIntegrator.Models;
using CMIntegrator.ViewModels;
using EcViewModel.TreeVM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace CMIntegrator.Common
{
  public partial class CsvFileData
  {
    /// <summary>
    /// ポジショニングテーブルCSVエクスポート
    /// </summary>
    /// <param name="p_dstPath"></param>
    /// <param name="p_baseFileName"></param>
    /// <param name="p_axisList"></param>
    /// <param name="p_No"></param>
    /// <param name="p_Title"></param>
    /// <returns></returns>
    private static bool exportCsvPositioningSub(String p_dstPath, String p_baseFileName, List<Axis> p_axisList, int p_No, String p_Title, bool p_isInterpolation)
    {
      List<int> writeNoList = new List<int>();
      bool retVal = false;
      String tgtFileName = string.Empty;

      //該当なしなら、リターンする。
      if (p_axisList == null || p_axisList.Count() == 0)
      {
        // A null or empty list returns false with no file created and no message shown, unlike the
        // failure path below.
        return false;
      }

      try
      {
        string tgtPath = string.Empty;
        // The file name depends on the mode. Interpolation gives TG plus a two-digit number (3 →
        // TG03). Otherwise axis 0 chooses between T (5 → T05) and TV, where 100 is subtracted
        // first (101 → TV01). Larger numbers are not cut, since PadLeft only pads.
        if (p_isInterpolation)
        {
          tgtPath = Path.Combine(p_dstPath, p_baseFileName + "TG" + p_No.ToString().PadLeft(2, '0') + ".CSV");
        }
        else
        {
          // IsVirtual is refreshed only on this single-axis path; the interpolation path and the
          // header below use whatever IsVirtual already holds.
          // exportCsvPositioningSub_OverWriteCheck repeats this naming so both resolve the same
          // path.
          p_axisList[0].ResetIsVirtualAxis();
          if (!p_axisList[0].IsVirtual)
          {
            tgtPath = Path.Combine(p_dstPath, p_baseFileName + "T" + p_No.ToString().PadLeft(2, '0') + ".CSV");
          }
          else
          {
            tgtPath = Path.Combine(p_dstPath, p_baseFileName + "TV" + (p_No - 100).ToString().PadLeft(2, '0') + ".CSV");
          }
        }

        // This display name is used only in the error message; if an exception is thrown before
        // this line, the message is formatted with an empty name.
        tgtFileName = String.Format(CMIntegrator.Properties.Resources.CM0001_00_00040, p_Title);

        String outputRow = string.Empty;

        // SetEncoding sets the shared static csvEncode and must run before the writer is created.
        // The writer opens with append false, so an existing file is overwritten; existence is
        // checked separately by exportCsvPositioningSub_OverWriteCheck.
        SetEncoding();
        using (var sw = new StreamWriter(tgtPath, false, csvEncode))
        {
          /*
           ポジショニングテーブル(T)xx.CSV
          軸X
          動作パターン	 ,速度フィードバック軸動作方式	 ,出力/終点座標	 
          補間軸
          補助動作時動作パターン	 ,速度フィードバック軸動作方式	 ,終点座標	 ,出力/始点補助座標	 ,出力/終点補助座標	 
          速度変化方式,速度増加時間[ms],速度減少時間[ms],目標速度[pps],停止待機時間[ms],補助出力,コメント

          [動作パターン]
              PTP（直線位置決め）、CPO（連続軌跡）、ARC2（2点経由円弧位置決め）、ARC3（中心指定・終点指定円弧位置決め）
          [速度フィードバック軸動作方式]
              一定指令速度、一定フィードバック速度、終点待ち
          [速度変化方式]
              直線速度変化、S字速度変化
          */

          outputRow = enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM0001_00_00040, p_Title), true);
          // The first row holds only the formatted title, as one quoted cell.
          sw.WriteLine(outputRow);

          outputRow = string.Empty;
          // Header row. Its column order must match the data rows in the loop below, and
          // interpolation inserts its extra columns at the same positions in both.
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6005_00_00170, true) + ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6005_00_00160, true) + ",";
          if (p_isInterpolation)
          {
            outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6005_00_00020, true) + ",";
          }
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6005_00_00040, true) + ",";
          // Axis 0's coordinate label uses a different resource for a virtual axis, with the axis
          // number reduced by 100 (104 → 4).
          if (!p_axisList[0].IsVirtual)
          {
            outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00010, p_axisList[0].No), true) + ",";
          }
          else
          {
            outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00030, p_axisList[0].No - 100), true) + ",";
          }
          if (p_isInterpolation)
          {
            if (!p_axisList[0].IsVirtual)
            {
              outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00020, p_axisList[0].No), true) + ",";
            }
            else
            {
              outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00040, p_axisList[0].No - 100), true) + ",";
            }

            // Each further axis at index 1 to 3 adds two header columns, with real and virtual
            // variants. List entries beyond index 3 get no columns here or in the data rows.
            if (p_axisList.Count() > 1)
            {
              if (!p_axisList[1].IsVirtual)
              {
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00050, p_axisList[1].No), true) + ",";
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00060, p_axisList[1].No), true) + ",";
              }
              else
              {
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00070, p_axisList[1].No - 100), true) + ",";
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00080, p_axisList[1].No - 100), true) + ",";
              }
            }
            if (p_axisList.Count() > 2)
            {
              if (!p_axisList[2].IsVirtual)
              {
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00090, p_axisList[2].No), true) + ",";
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00100, p_axisList[2].No), true) + ",";
              }
              else
              {
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00110, p_axisList[2].No - 100), true) + ",";
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00120, p_axisList[2].No - 100), true) + ",";
              }
            }
            if (p_axisList.Count() > 3)
            {
              if (!p_axisList[3].IsVirtual)
              {
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00130, p_axisList[3].No), true) + ",";
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00140, p_axisList[3].No), true) + ",";
              }
              else
              {
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00150, p_axisList[3].No - 100), true) + ",";
                outputRow += enclosedDoubleQuote(String.Format(CMIntegrator.Properties.Resources.CM6005_00_00160, p_axisList[3].No - 100), true) + ",";
              }
            }
          }
          // These trailing columns are common to both modes; the last one has no comma, so the row
          // does not end with an empty cell.
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6005_00_00150, true) + ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6005_00_00030, true) + ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6005_00_00050, true) + ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6005_00_00180, true) + ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6005_00_00060, true) + ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6005_00_00010, true) + ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6002_00_00410, true);
          sw.WriteLine(outputRow);

          // One data row is written per entry counted by axis 0's PositioningTableCount. The other
          // axes are read with the same index i, so each interpolated axis must hold at least that
          // many positionings.
          for (int i = 0; i < p_axisList[0].PositioningTableCount; i++)
          {
            outputRow = string.Empty;
            // The first cell is the 1-based row number, so index 0 is written as 1.
            outputRow += (i + 1).ToString();
            outputRow += ",";
            // Enum values become display text through getSelectStringPositioning and are quoted;
            // numeric cells are written unquoted.
            outputRow += enclosedDoubleQuote(getSelectStringPositioning(EnumComboBoxItemIdPositioning.OperationPattern, (int)p_axisList[0].Positioning.Positionings[i].OperationPattern), true);
            outputRow += ",";
            if (p_isInterpolation)
            {
              outputRow += enclosedDoubleQuote(getSelectStringPositioning(EnumComboBoxItemIdPositioning.SupplementAction, (int)p_axisList[0].Positioning.Positionings[i].SupplementAction), true);
              outputRow += ",";
            }
            outputRow += enclosedDoubleQuote(getSelectStringPositioning(EnumComboBoxItemIdPositioning.ControlMethod, (int)p_axisList[0].Positioning.Positionings[i].ControlMethod), true);

            outputRow += ",";
            // Distances are converted from pulses to text with axis 0's unit setting. In
            // interpolation mode, the values of axes 1 to 3 are also converted with axis 0's
            // setting.
            outputRow += ConvertMoveStringFromPulse(p_axisList[0].Positioning.Positionings[i].MovesAuxiliary.MoveDistance, p_axisList[0].Parameter.UnitSetting);
            outputRow += ",";

            if (p_isInterpolation)
            {
              outputRow += ConvertMoveStringFromPulse(p_axisList[0].Positioning.Positionings[i].MovesAuxiliary.AuxiliaryPoint, p_axisList[0].Parameter.UnitSetting);
              outputRow += ",";
              // Axis 1 is read without a count check in interpolation mode, so an interpolation
              // list must hold at least two axes; axes 2 and 3 are optional.
              outputRow += ConvertMoveStringFromPulse(p_axisList[1].Positioning.Positionings[i].MovesAuxiliary.MoveDistance, p_axisList[0].Parameter.UnitSetting);
              outputRow += ",";
              outputRow += ConvertMoveStringFromPulse(p_axisList[1].Positioning.Positionings[i].MovesAuxiliary.AuxiliaryPoint, p_axisList[0].Parameter.UnitSetting);
              outputRow += ",";

              if (p_axisList.Count() > 2)
              {
                outputRow += ConvertMoveStringFromPulse(p_axisList[2].Positioning.Positionings[i].MovesAuxiliary.MoveDistance, p_axisList[0].Parameter.UnitSetting);
                outputRow += ",";
                outputRow += ConvertMoveStringFromPulse(p_axisList[2].Positioning.Positionings[i].MovesAuxiliary.AuxiliaryPoint, p_axisList[0].Parameter.UnitSetting);
                outputRow += ",";
              }
              if (p_axisList.Count() > 3)
              {
                outputRow += ConvertMoveStringFromPulse(p_axisList[3].Positioning.Positionings[i].MovesAuxiliary.MoveDistance, p_axisList[0].Parameter.UnitSetting);
                outputRow += ",";
                outputRow += ConvertMoveStringFromPulse(p_axisList[3].Positioning.Positionings[i].MovesAuxiliary.AuxiliaryPoint, p_axisList[0].Parameter.UnitSetting);
                outputRow += ",";
              }
            }

            // Speed pattern, times, target speed, dwell and auxiliary output all come from axis 0
            // alone. Only the target speed goes through unit conversion; the times and the output
            // use plain ToString.
            outputRow += enclosedDoubleQuote(getSelectStringPositioning(EnumComboBoxItemIdPositioning.SpeedUpDownPattern, (int)p_axisList[0].Positioning.Positionings[i].SpeedUpDownPattern), true);
            outputRow += ",";
            outputRow += p_axisList[0].Positioning.Positionings[i].SpeedUpTime.ToString();
            outputRow += ",";
            outputRow += p_axisList[0].Positioning.Positionings[i].SpeedDownTime.ToString();
            outputRow += ",";
            outputRow += ConvertSpeedStringFromPulse(p_axisList[0].Positioning.Positionings[i].TargetSpeed, p_axisList[0].Parameter.UnitSetting);
            outputRow += ",";
            outputRow += p_axisList[0].Positioning.Positionings[i].DwellTime.ToString();
            outputRow += ",";
            outputRow += p_axisList[0].Positioning.Positionings[i].AuxiliaryOutput.ToString();
            outputRow += ",";
            // Trailing white space is trimmed from the comment before quoting.
            outputRow += enclosedDoubleQuote(p_axisList[0].Positioning.Positionings[i].Comment.TrimEnd(), true);

            sw.WriteLine(outputRow);
          }

          sw.Close();
        }
        // This point is reached only after every row has been written and the writer closed.
        retVal = true;

      }
      catch (Exception)
      {

        // Any exception from building the path, opening the file or reading axis data ends here. A
        // warning box names the file and the method returns false; rows written before the failure
        // stay in the file.
        MessageBox.Show(String.Format(CMIntegrator.Properties.Resources.DM1001_04_00290, tgtFileName),
          "Control Motion Integrator",
          MessageBoxButton.OK,
          MessageBoxImage.Exclamation);

        retVal = false;
      }



      return retVal;
    }

    /// <summary>
    /// カムパターンCSVエクスポート
    /// </summary>
    /// <param name="p_tgtDoc"></param>
    /// <param name="p_dstPath"></param>
    /// <param name="p_baseFileName"></param>
    /// <returns></returns>
    private static bool exportCsvCamSettingsSubCommonInfo(Document p_tgtDoc, String p_dstPath, String p_baseFileName)
    {
      bool retVal = false;
      string etxFileType = string.Empty;

      try
      {
        // The common cam file is always the base name plus C.CSV, with no number. The per-cam
        // files add a three-digit number, so their names differ from this one.
        string tgtPath = Path.Combine(p_dstPath, p_baseFileName + "C.CSV");

        string outputRow = string.Empty;
        List<int> writeNoList = new List<int>();

        etxFileType = CMIntegrator.Properties.Resources.CM0001_00_00050;

        // Shift_JIS or UTF-8 is chosen by language, and the writer overwrites any existing file.
        SetEncoding();
        using (var sw = new StreamWriter(tgtPath, false, csvEncode))
        {
          /*
           カムパターン(C)xx.CSV
          カムパターン共通情報	 
           ,誤差補正方式,誤差補正分解能[周期のパルス数]
           ,カムパターン点数
           ,登録カムNo
           */

          outputRow = enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00050, true);
          sw.WriteLine(outputRow);

          outputRow = string.Empty;
          outputRow = string.Empty;
          outputRow += ",";
          outputRow = string.Empty;
          outputRow = enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6004_00_00080, true);
          outputRow += ",";
          // The second row holds a label, then the resolution value from the cam pattern setting
          // view model.
          outputRow += p_tgtDoc.CamPatternView.CamPatternSettingVML.Resolution.ToString();
          sw.WriteLine(outputRow);

          outputRow = string.Empty;
          outputRow = enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00080, true);
          outputRow += ",";
          // The third row holds the number of registered cams, taken from the count of
          // CamPatternList.
          outputRow += p_tgtDoc.CamPatternView.CamPatternSettingVML.CamPatternList.Count().ToString();
          sw.WriteLine(outputRow);

          outputRow = string.Empty;
          outputRow = enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00090, true);
          outputRow += ",";
          // The fourth row lists every CamNumber in list order, with commas between them and none
          // after the last. Cams 1, 5 and 12 give label,1,5,12; an empty list leaves only the
          // label and a comma.
          for (int i = 0; i < p_tgtDoc.CamPatternView.CamPatternSettingVML.CamPatternList.Count(); i++)
          {
            outputRow += p_tgtDoc.CamPatternView.CamPatternSettingVML.CamPatternList[i].CamNumber.ToString();
            if (i < p_tgtDoc.CamPatternView.CamPatternSettingVML.CamPatternList.Count() - 1)
            {
              outputRow += ",";
            }
          }
          sw.WriteLine(outputRow);

          sw.Close();
        }
        retVal = true;
      }
      catch
      {

        // On failure the message names the common cam information file and the result is false.
        MessageBox.Show(String.Format(CMIntegrator.Properties.Resources.DM1001_04_00290, etxFileType),
          "Control Motion Integrator",
          MessageBoxButton.OK,
          MessageBoxImage.Exclamation);
        retVal = false;
      }

      return retVal;
    }

    /// <summary>
    /// カムパターンCSVエクスポート
    /// </summary>
    /// <param name="p_tgtCamVm"></param>
    /// <param name="p_dstPath"></param>
    /// <param name="p_baseFileName"></param>
    /// <returns></returns>
    private static bool exportCsvCamSettingsSub(CamPatternViewModel p_tgtCamVm, String p_dstPath, String p_baseFileName)
    {
      bool retVal = false;
      string etxFileType = string.Empty;

      try
      {
        // The per-cam file name pads the cam number to three digits: cam 7 → base name plus
        // C007.CSV.
        string tgtPath = Path.Combine(p_dstPath, p_baseFileName + "C" + p_tgtCamVm.CamNumber.ToString().PadLeft(3, '0') + ".CSV");

        string outputRow = string.Empty;
        List<int> writeNoList = new List<int>();

        // The display name for the error message is the cam info resource, a space, then the
        // padded number.
        etxFileType = CMIntegrator.Properties.Resources.CM0001_00_00060 + " " + p_tgtCamVm.CamNumber.ToString().PadLeft(3, '0');

        SetEncoding();
        using (var sw = new StreamWriter(tgtPath, false, csvEncode))
        {
          //CSVファイル分の文字を、StreamWriterに書きこみながら、段落を整形しています。
          //以下はサンプル出力です。

          /*
          カムパターン(C)xx.CSV
          カムパターン情報	 
          ,カム番号
          ,カム制御データ数
          ,位相ずれ（％）
          ,番号,方式,開始位相,カム目標値,ヒント,誤差補正,0:終端,1:速度,2:加速度,3:躍度,4:ジャーク変化率,5:登録カムNo
           */

          // ヘッダ
          outputRow = enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00060, true);
          sw.WriteLine(outputRow);

          // カムパターン情報
          outputRow = string.Empty;
          outputRow = string.Empty;
          outputRow += ",";
          outputRow = string.Empty;
          outputRow = enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6004_00_00020, true);
          outputRow += ",";
          outputRow += p_tgtCamVm.CamNumber.ToString();
          sw.WriteLine(outputRow);

          outputRow = string.Empty;
          outputRow = enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00100, true);    // カム制御データ数
          outputRow += ",";
          // The section count comes from the cam; it also decides which data rows below carry
          // section columns.
          outputRow += p_tgtCamVm.Cam.GetSectionNum().ToString();
          sw.WriteLine(outputRow);


          outputRow = string.Empty;
          outputRow = enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00110, true);    // カム位相ずれ
          outputRow += ",";
          // The phase shift is written as the text the cam object formats; it is not converted
          // here.
          outputRow += p_tgtCamVm.Cam.GetShiftPhaseString();
          sw.WriteLine(outputRow);

          // 間に空行を入れる
          sw.WriteLine(String.Empty);

          // 単位
          //1行目
          outputRow = string.Empty;
          // The two label rows line up with the data columns. Columns 0 to 3 hold section data,
          // column 4 is always empty, column 5 holds the difference marker, and columns 6 to 8
          // hold phase, index and adjusted value.
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00120, true);  //イニシャルパターン行
          outputRow += ",";
          outputRow += string.Empty;
          outputRow += ",";
          outputRow += string.Empty;
          outputRow += ",";
          outputRow += string.Empty;
          outputRow += ",";
          outputRow += string.Empty;
          outputRow += ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00130, true); //連続周期パターン行
          sw.WriteLine(outputRow);

          //2行目
          outputRow = string.Empty;
          // The second label row starts with an empty cell, below the first label.
          outputRow += string.Empty;
          outputRow += ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6004_00_00190, true);
          outputRow += ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6004_00_00150, true);
          outputRow += ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6004_00_00260, true);
          outputRow += ",";
          outputRow += string.Empty;
          outputRow += ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6004_00_00240, true);
          outputRow += ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6004_00_00170, true);
          outputRow += ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6004_00_00140, true);
          outputRow += ",";
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6004_00_00150, true);
          sw.WriteLine(outputRow);


          // Both arrays are indexed at every point from 0 to GetResolution() - 1, so each must
          // hold at least that many values.
          List<double> arrayCalc = p_tgtCamVm.Cam.GetCalcArray();
          List<double> arrayAdjust = p_tgtCamVm.Cam.GetAdjustArray();
          // One row is written per resolution point, whatever the section count: a resolution of
          // 360 gives 360 rows.
          for (int i = 0; i < p_tgtCamVm.Cam.GetResolution(); i++)
          {
            outputRow = string.Empty;

            // Only the first GetSectionNum() rows carry section data. Later rows get four empty
            // cells, so the remaining columns stay aligned.
            if (i < p_tgtCamVm.Cam.GetSectionNum())
            {
              outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.XM6004_00_00350 + (i + 1).ToString(), true);
              outputRow += ",";
              // The start phase is the integer from ConvPhasePointToIntParcent divided by
              // 10000000.0 and printed with seven decimals, so 250000000 is written as 25.0000000.
              outputRow += (p_tgtCamVm.Cam.ConvPhasePointToIntParcent(p_tgtCamVm.Cam.GetSectionStartPhasePoint(i)) / 10000000.0).ToString("0.0000000");
              outputRow += ",";
              outputRow += p_tgtCamVm.Cam.GetSectionDisplacementDouble(i).ToString("0.0000000");
              outputRow += ",";
              String curveString;
              // The curve name is looked up by the section's lineKind cast to ENUM_CURVE_KIND. An
              // unknown kind leaves the cell empty but keeps the comma.
              if (CAM_CURVENAME_DICTIONARY.TryGetValue((ENUM_CURVE_KIND)(p_tgtCamVm.Cam.SectionDataInnerArray[i].lineKind), out curveString))
              {
                outputRow += enclosedDoubleQuote(curveString, true);
              }
              else
              {
                outputRow += string.Empty;
              }
              outputRow += ",";
            }
            else
            {
              outputRow += string.Empty;
              outputRow += ",";
              outputRow += string.Empty;
              outputRow += ",";
              outputRow += string.Empty;
              outputRow += ",";
              outputRow += string.Empty;
              outputRow += ",";
            }

            outputRow += string.Empty;
            outputRow += ",";

            // A star marks a point whose adjusted value is not exactly equal to the calculated
            // one; equal values leave the cell empty.
            if (arrayCalc[i] != arrayAdjust[i])
            {
              outputRow += enclosedDoubleQuote("*", true);
            }
            else
            {
              outputRow += string.Empty;
            }
            outputRow += ",";
            // This is the phase for point i shifted by GetPhaseShift(). The UInt16 cast keeps the
            // low 16 bits under default unchecked arithmetic, so a sum of 65536 wraps to point 0.
            // The result is scaled like the start phase above.
            outputRow += (p_tgtCamVm.Cam.ConvPhasePointToIntParcent((UInt16)(((UInt16)i) + p_tgtCamVm.Cam.GetPhaseShift())) / 10000000.0).ToString("0.0000000");
            outputRow += ",";
            // The raw point index is 0-based, unlike the 1-based section labels.
            outputRow += i.ToString();
            outputRow += ",";

            string convValue;
            // If rounding to seven decimals gives 0.0000000 for a negative value, a minus sign is
            // added so the sign survives. A value of -0.00000004 whose text is 0.0000000 is
            // written as -0.0000000.
            convValue = arrayAdjust[i].ToString("0.0000000");
            if ((convValue == "0.0000000")
              && (arrayAdjust[i] < 0))
            {
              convValue = "-" + convValue;
            }
            outputRow += convValue;

            sw.WriteLine(outputRow);
          }

          sw.Close();
        }
        retVal = true;
      }
      catch (Exception)
      {

        // On failure the message names the cam info file with its padded number, and the result is
        // false.
        MessageBox.Show(String.Format(CMIntegrator.Properties.Resources.DM1001_04_00290, etxFileType),
          "Control Motion Integrator",
          MessageBoxButton.OK,
          MessageBoxImage.Exclamation);
        retVal = false;
      }

      return retVal;
    }

    /// <summary>
    /// EtherCAT設定CSVエクスポート
    /// </summary>
    /// <param name="p_tgtSlave"></param>
    /// <returns></returns>
    private static string exportCsvEtherCATSettings_Detail(SlaveViewModel p_tgtSlave)
    {
      // Builds one row for a slave and returns it without a line break; the caller writes it.
      string outputRow = string.Empty;

      outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00230, true);           //スレーブ
      outputRow += ",";
      outputRow += enclosedDoubleQuote(p_tgtSlave.DispSlaveName, true);
      outputRow += ",";
      outputRow += p_tgtSlave.PhysAddr.ToString();
      outputRow += ",";
      outputRow += enclosedDoubleQuote(p_tgtSlave.AxisData.DisplayName, true);
      outputRow += ",";
      // A connected axis count of zero or less is written as 1.
      if (p_tgtSlave.ConnectedAxesCount > 0)
      {
        outputRow += p_tgtSlave.ConnectedAxesCount.ToString();
      }
      else
      {
        outputRow += "1";
      }
      outputRow += ",";
      // For the axis type cell, AxisNo 0 picks one resource; otherwise IsEncorder chooses between
      // two others.
      if (p_tgtSlave.AxisNo == 0)
      {
        outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00300, true);
      }
      else
      {
        if (p_tgtSlave.IsEncorder)
        {
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00290, true);
        }
        else
        {
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00280, true);
        }
      }
      outputRow += ",";
      outputRow += enclosedDoubleQuote(p_tgtSlave.SlaveDescription, true);
      outputRow += ",";
      outputRow += enclosedDoubleQuote(p_tgtSlave.SlaveVendor, true);
      outputRow += ",";
      outputRow += enclosedDoubleQuote(p_tgtSlave.SlaveProductCode, true);
      outputRow += ",";
      outputRow += enclosedDoubleQuote(p_tgtSlave.SlaveRevisionNo, true);
      outputRow += ",";
      // Only BYDC and BYPORT add text. Any other value leaves the row ending in a comma, which
      // reads as an empty last cell.
      switch (p_tgtSlave.NodeAddressDiscrimination)
      {
        case SlaveViewModel.EnumNodeAddressDiscrimination.BYDC:
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00310, true);
          break;
        case SlaveViewModel.EnumNodeAddressDiscrimination.BYPORT:
          outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM0001_00_00320, true);
          break;
      }

      return outputRow;
    }


    /// <summary>
    /// ポジショニングテーブルCSVエクスポート重複チェック用
    /// </summary>
    /// <param name="p_dstPath"></param>
    /// <param name="p_baseFileName"></param>
    /// <param name="p_axisList"></param>
    /// <param name="p_No"></param>
    /// <param name="p_Title"></param>
    /// <returns></returns>
    private static bool exportCsvPositioningSub_OverWriteCheck(String p_dstPath, String p_baseFileName, List<Axis> p_axisList, int p_No, String p_Title, bool p_isInterpolation, ref List<TCHECK_RESUL_TFILE_EXIST> p_checkedList)
    {
      List<int> writeNoList = new List<int>();
      bool retVal = false;
      String tgtFileName = string.Empty;

      //該当なしなら、リターンする。
      if (p_axisList == null || p_axisList.Count() == 0)
      {
        // Returns false without adding a record when the list is null or empty.
        return false;
      }

      try
      {
        // These path rules match exportCsvPositioningSub, including the ResetIsVirtualAxis call,
        // so the checked path is the one that export overwrites; both must change together.
        string tgtPath = string.Empty;
        if (p_isInterpolation)
        {
          tgtPath = Path.Combine(p_dstPath, p_baseFileName + "TG" + p_No.ToString().PadLeft(2, '0') + ".CSV");
        }
        else
        {
          p_axisList[0].ResetIsVirtualAxis();
          if (!p_axisList[0].IsVirtual)
          {
            tgtPath = Path.Combine(p_dstPath, p_baseFileName + "T" + p_No.ToString().PadLeft(2, '0') + ".CSV");
          }
          else
          {
            tgtPath = Path.Combine(p_dstPath, p_baseFileName + "TV" + (p_No - 100).ToString().PadLeft(2, '0') + ".CSV");
          }
        }

        // This is the record's full display name; the short name is a fixed resource.
        tgtFileName = String.Format(CMIntegrator.Properties.Resources.CM0001_00_00040, p_Title);

        // A record is added only when the file exists. Earlier entries are not compared, so
        // checking the same path twice adds two records.
        if (File.Exists(tgtPath))
        {
          //重複の場合
          TCHECK_RESUL_TFILE_EXIST row;
          row = new TCHECK_RESUL_TFILE_EXIST();
          row.filePath = tgtPath;
          row.fileKind = EnumCsvFileKind.PositioningTable;
          row.fileDispNameFull = tgtFileName;
          row.fileDispNameSmall = CMIntegrator.Properties.Resources.CM0001_00_00240;
          p_checkedList.Add(row);
        }

        // True means the check ran, not that the file is absent; callers read the list for that.
        // An exception returns false without a message, unlike the export methods.
        retVal = true;

      }
      catch (Exception)
      {

        retVal = false;
      }

      return retVal;
    }
    /// <summary>
    /// カムパターンCSVエクスポート重複チェック
    /// </summary>
    /// <param name="p_tgtDoc"></param>
    /// <param name="p_dstPath"></param>
    /// <param name="p_baseFileName"></param>
    /// <returns></returns>
    private static bool exportCsvCamSettingsSubCommonInfo_OverWriteCheck(Document p_tgtDoc, String p_dstPath, String p_baseFileName, ref List<TCHECK_RESUL_TFILE_EXIST> p_checkedList)
    {
      bool retVal = false;
      string etxFileType = string.Empty;

      try
      {
        // This is the same fixed path that exportCsvCamSettingsSubCommonInfo writes.
        string tgtPath = Path.Combine(p_dstPath, p_baseFileName + "C.CSV");

        string outputRow = string.Empty;
        List<int> writeNoList = new List<int>();

        etxFileType = CMIntegrator.Properties.Resources.CM0001_00_00050;

        // For the common cam file, the full and short display names are the same resource.
        if (File.Exists(tgtPath))
        {
          //重複の場合
          TCHECK_RESUL_TFILE_EXIST row;
          row = new TCHECK_RESUL_TFILE_EXIST();
          row.filePath = tgtPath;
          row.fileKind = EnumCsvFileKind.CamCommonInfo;
          row.fileDispNameFull = etxFileType;
          row.fileDispNameSmall = etxFileType;
          p_checkedList.Add(row);
        }
        retVal = true;
      }
      catch
      {
        retVal = false;
      }

      return retVal;
    }

    /// <summary>
    /// カムパターンCSVエクスポート重複チェック
    /// </summary>
    /// <param name="p_tgtCamVm"></param>
    /// <param name="p_dstPath"></param>
    /// <param name="p_baseFileName"></param>
    /// <returns></returns>
    private static bool exportCsvCamSettingsSub_OverWriteCheck(CamPatternViewModel p_tgtCamVm, String p_dstPath, String p_baseFileName, ref List<TCHECK_RESUL_TFILE_EXIST> p_checkedList)
    {
      bool retVal = false;
      string etxFileType = string.Empty;

      try
      {
        // This is the same three-digit path that exportCsvCamSettingsSub writes. The record's full
        // name includes the number; the short name does not.
        string tgtPath = Path.Combine(p_dstPath, p_baseFileName + "C" + p_tgtCamVm.CamNumber.ToString().PadLeft(3, '0') + ".CSV");

        string outputRow = string.Empty;
        List<int> writeNoList = new List<int>();

        etxFileType = CMIntegrator.Properties.Resources.CM0001_00_00060 + " " + p_tgtCamVm.CamNumber.ToString().PadLeft(3, '0');


        if (File.Exists(tgtPath))
        {
          //重複の場合
          TCHECK_RESUL_TFILE_EXIST row;
          row = new TCHECK_RESUL_TFILE_EXIST();
          row.filePath = tgtPath;
          row.fileKind = EnumCsvFileKind.CamPattern;
          row.fileDispNameFull = etxFileType;
          row.fileDispNameSmall = CMIntegrator.Properties.Resources.CM0001_00_00060;
          p_checkedList.Add(row);
        }

        retVal = true;
      }
      catch (Exception)
      {
        retVal = false;
      }

      return retVal;
    }

    /// <summary>
    /// Sets csvEncode for every CSV writer in this class. Japanese, English and any unlisted or
    /// null language get Shift_JIS; the other listed languages get UTF-8. Encoding.UTF8 has a byte
    /// order mark, which StreamWriter writes at the start of the file it overwrites.
    /// </summary>
    private static void SetEncoding()
    {
      switch (App.Reg_Language)
      {
        case "Japanese":
          csvEncode = Encoding.GetEncoding("shift_jis");
          break;
        case "English":
          csvEncode = Encoding.GetEncoding("shift_jis");
          break;
        case "Chinese_s":
          csvEncode = Encoding.UTF8;
          break;
        case "Chinese_t":
          csvEncode = Encoding.UTF8;
          break;
        case "Korean":
          csvEncode = Encoding.UTF8;
          break;
        case "Spanish":
          csvEncode = Encoding.UTF8;
          break;
        case "Italian":
          csvEncode = Encoding.UTF8;
          break;
        case "German":
          csvEncode = Encoding.UTF8;
          break;
        case "French":
          csvEncode = Encoding.UTF8;
          break;
        case "Thai":
          csvEncode = Encoding.UTF8;
          break;
        default:
          csvEncode = Encoding.GetEncoding("shift_jis");
          break;
      }
    }

    #region CSVエクスポート　ファイル毎出力用 「共通設定」-「連動パラメータ」
    /// <summary>
    /// 連動パラメータ用：進み角補正有効判定
    /// </summary>
    /// <param name="tgtAxisNoList"></param>
    /// <returns></returns>
    private static String exportCsvSynchronismParameterIsAdvanceAngleCorrectionUse(List<Int32> tgtAxisNoList)
    {
      // Builds one row: an indented label, then one cell per axis number in tgtAxisNoList, in list
      // order.
      String outputRow = string.Empty;
      Axis tgtAxis, masterAxis;

      try
      {
        outputRow = enclosedDoubleQuote(GetSpace(3) + CMIntegrator.Properties.Resources.XM6003_00_00280/*#291*/, true);//（′３′は全角３文字スペースです）
        outputRow += ",";
        for (int i = 0; i < tgtAxisNoList.Count(); i++)
        {
          // Axes are looked up in the global App.Doc, not in a passed document. An axis number
          // that is not found adds no text, but the comma below still keeps its column as an empty
          // cell.
          App.Doc.AxisList.GetMainAxis(tgtAxisNoList[i], out tgtAxis);
          if (tgtAxis != null)
          {
            // A missing master axis, or an electronic cam that is not in use, writes
            // DISABLE_STRING instead of a setting.
            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);
            if (masterAxis != null)
            {
              if (tgtAxis.SynchronismParameter.ElectronicCamSetting.IsUse)
              {
                if (tgtAxis.SynchronismParameter.ElectronicCamSetting.IsAdvanceAngleCorrectionUse)
                {
                  outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM6003_00_00120/*#218*/, true);//"進み角補正を行う"
                }
                else
                {
                  outputRow += enclosedDoubleQuote(CMIntegrator.Properties.Resources.CM6003_00_00110/*#217*/, true);//"進み角補正を行わない"
                }
              }
              else
              {
                outputRow += enclosedDoubleQuote(DISABLE_STRING, true);
              }
            }
            else
            {
              outputRow += enclosedDoubleQuote(DISABLE_STRING, true);
            }
          }

          // Commas go only between cells, so the row has no trailing comma; an empty list yields
          // just the label and one comma.
          if (i < (tgtAxisNoList.Count() - 1))
          {
            outputRow += ",";
          }
        }

        return outputRow;
      }
      finally
      {
        // The finally block clears the locals on both return and exception. Nothing is caught, so
        // a lookup exception reaches the caller.
        tgtAxis = null;
        masterAxis = null;
      }
    }
    /// <summary>
    /// 連動パラメータ用：進み角補正量算出基準量
    /// </summary>
    /// <param name="tgtAxisNoList"></param>
    /// <returns></returns>
    private static String exportCsvSynchronismParameterAdvanceAngleCorrectionReferenceAmount(List<Int32> tgtAxisNoList)
    {
      String outputRow = string.Empty;
      Axis tgtAxis, masterAxis;

      try
      {
        // Uses the same row layout as the correction-use row above, with an indent of
        // SPACER_SIZE_2 instead of 3.
        outputRow = enclosedDoubleQuote(GetSpace(SPACER_SIZE_2) + CMIntegrator.Properties.Resources.XM6003_00_00290, true);//（′SPACER_SIZE_2′は全角SPACER_SIZE_2文字スペースです）
        outputRow += ",";
        for (int i = 0; i < tgtAxisNoList.Count(); i++)
        {
          App.Doc.AxisList.GetMainAxis(tgtAxisNoList[i], out tgtAxis);
          if (tgtAxis != null)
          {
            App.Doc.AxisList.GetMainAxis(tgtAxis.SynchronismParameter.MasterAxisNo, out masterAxis);
            if (masterAxis != null)
            {
              if (tgtAxis.SynchronismParameter.ElectronicCamSetting.IsUse)
              {
                if (tgtAxis.SynchronismParameter.ElectronicCamSetting.IsAdvanceAngleCorrectionUse)
                {
                  // The reference amount is cast to Decimal and converted with the master axis's
                  // unit setting, not the target axis's, and is written unquoted.
                  outputRow += ConvertMoveStringFromPulse((Decimal)tgtAxis.SynchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionReferenceAmount, masterAxis.Parameter.UnitSetting);
                }
                else
                {
                  outputRow += enclosedDoubleQuote(DISABLE_STRING, true);
                }
              }
              else
              {
                outputRow += enclosedDoubleQuote(DISABLE_STRING, true);
              }
            }
            else
            {
              outputRow += enclosedDoubleQuote(DISABLE_STRING, true);
            }
          }

          // As in the row above, the comma is written even for an axis number that is not found,
          // so every list entry keeps its own column.
          if (i < (tgtAxisNoList.Count() - 1))
          {
            outputRow += ",";
          }
        }

        return outputRow;
      }
      finally
      {
        tgtAxis = null;
        masterAxis = null;
      }
    }
    #endregion
  }
}
