/*
 * Holds shared definitions for the CSV conversion class: unit-selection strings, a map from cam
 * curve kinds to resource display names, the CSV file kinds, a record for file-existence check
 * results, and enums that index combo-box items for each parameter screen. It also holds two
 * private exporters that each build one CSV row of electronic-cam advance-angle-correction values,
 * with one column per requested axis. Both exporters follow the same path. They write a quoted,
 * prefixed label, look up each slave axis and its master axis through App.Doc.AxisList, and then
 * write either the real value or the quoted DISABLE_STRING. They join the columns with commas and
 * add no trailing comma.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using CMIntegrator.Common;
using CMIntegrator.Properties;

using CMIntegrator.Models;

namespace CMIntegrator.Common
{
    /// <summary>
    /// CSV変換クラス
    /// </summary>
    public partial class CsvFileData
    {
        #region インナークラス

        /// <summary>
        /// 指令単位の文字列
        /// </summary>
        public struct TAXISPARAM_SELECTUNIT_STR
        {
            /// <summary>
            /// pulse
            /// </summary>
            public static readonly string PULSE = "P:pulse";
            /// <summary>
            /// M:um? Min0.1
            /// </summary>
            public static readonly string UM = "M:um[Min0.1]";
            /// <summary>
            /// M:um? Min1
            /// </summary>
            public static readonly string UM2 = "M:um[Min1]";
            /// <summary>
            /// I:inch Min0.00001
            /// </summary>
            public static readonly string INCH = "I:inch[Min0.00001]";
            /// <summary>
            /// I:inch Min0.0001
            /// </summary>
            public static readonly string INCH2 = "I:inch[Min0.0001]";
            /// <summary>
            /// D:degree Min0.1
            /// </summary>
            public static readonly string DEGREE = "D:degree[Min0.1]";
            /// <summary>
            /// D:degree Min1
            /// </summary>
            public static readonly string DEGREE2 = "D:degree[Min1]";
        }

        /// <summary>
        /// カムパターン種別と名称の辞書
        /// </summary>
        public static readonly Dictionary<CCam.ENUM_CURVE_KIND, string> CAM_CURVENAME_DICTIONARY = new Dictionary<CCam.ENUM_CURVE_KIND, string>()
        { 
            { CCam.ENUM_CURVE_KIND.F0, Properties.Resources.CM6004_00_00060 }, 
            { CCam.ENUM_CURVE_KIND.F1, Properties.Resources.CM6004_00_00050 },
            { CCam.ENUM_CURVE_KIND.F2, Properties.Resources.CM6004_00_00040 }, 
            { CCam.ENUM_CURVE_KIND.F3, Properties.Resources.CM6004_00_00020 },
            { CCam.ENUM_CURVE_KIND.F6, Properties.Resources.CM6004_00_00100 }, 
            { CCam.ENUM_CURVE_KIND.F7, Properties.Resources.CM6004_00_00090 },
            { CCam.ENUM_CURVE_KIND.F8, Properties.Resources.CM6004_00_00110 }, 
            { CCam.ENUM_CURVE_KIND.F9, Properties.Resources.CM6004_00_00070 },
            { CCam.ENUM_CURVE_KIND.F10, Properties.Resources.CM6004_00_00080 }, 
            { CCam.ENUM_CURVE_KIND.F11, Properties.Resources.CM6004_00_00030 },
            { CCam.ENUM_CURVE_KIND.F14, Properties.Resources.CM6004_00_00120 }, 
            { CCam.ENUM_CURVE_KIND.F15, Properties.Resources.CM6004_00_00130 },
            { CCam.ENUM_CURVE_KIND.F16, Properties.Resources.CM6004_00_00160 }, 
            { CCam.ENUM_CURVE_KIND.F17, Properties.Resources.CM6004_00_00180 },
            { CCam.ENUM_CURVE_KIND.F18, Properties.Resources.CM6004_00_00170 }, 
            { CCam.ENUM_CURVE_KIND.F19, Properties.Resources.CM6004_00_00150 },
            { CCam.ENUM_CURVE_KIND.F20, Properties.Resources.CM6004_00_00140 }, 
            { CCam.ENUM_CURVE_KIND.F21, Properties.Resources.CM6004_00_00190 },
            { CCam.ENUM_CURVE_KIND.F22, Properties.Resources.CM6004_00_00200 }, 
            { CCam.ENUM_CURVE_KIND.ACC92, Properties.Resources.CM6004_00_00010 }, 
        };

        /// <summary>
        /// CSVファイル種別
        /// </summary>
        public enum EnumCsvFileKind : int
        {
            /// <summary>
            /// MC共通設定
            /// </summary>
            McCommon,
            /// <summary>
            /// 軸パラメータ
            /// </summary>
            AxisParameter,
            /// <summary>
            /// 同期パラメータ
            /// </summary>
            SynchronismParameter,
            /// <summary>
            /// 位置決めテーブル
            /// </summary>
            PositioningTable,
            /// <summary>
            /// カム共通情報
            /// </summary>
            CamCommonInfo,
            /// <summary>
            /// カムパターン
            /// </summary>
            CamPattern,
            /// <summary>
            /// EtherCATマスタ設定
            /// </summary>
            EtherCATSetting,
            /// <summary>
            /// トルク制限値設定
            /// </summary>
            TorqueLimitSetting,
        }

        /// <summary>
        /// ファイル有無チェック結果格納
        /// </summary>
        public struct TCHECK_RESUL_TFILE_EXIST
        {
            /// <summary>
            /// Identifies which of the EnumCsvFileKind files this existence-check result describes.
            /// The path and the two display names below belong to that same file.
            /// </summary>
            public EnumCsvFileKind fileKind;    // ファイル種別
            /// <summary>
            /// The path used for the check. The two display-name fields hold separate strings for
            /// the full-path form and the bare file-name form.
            /// </summary>
            public string filePath;             // ファイルパス
            public string fileDispNameFull;     // ファイル表示名（フルパス）
            public string fileDispNameSmall;    // ファイル表示名（ファイル名）
        }

        #endregion

        #region プライベート変数

        /// <summary>
        /// A single Shift_JIS encoding instance, kept static so every CsvFileData member shares it
        /// instead of looking up the code page on each use.
        /// </summary>
        private static System.Text.Encoding csvEncode = System.Text.Encoding.GetEncoding("shift_jis");

        #endregion

        #region 内部定義

        /// <summary>
        /// 軸パラメータのコンボボックスアイテム項目の内部モデル
        /// </summary>
        public enum EnumComboBoxItemIdAxisParameter : int
        {
            /// <summary>
            /// 単位系
            /// </summary>
            UnitSetting = 0,
            /// <summary>
            /// 正転逆転方向設定
            /// </summary>
            CwCcwDirectionSetting,
            /// <summary>
            /// リミットスイッチ
            /// </summary>
            LimitSwitch,
            /// <summary>
            /// リミットスイッチ接続
            /// </summary>
            LimitSwitchConnection,
            /// <summary>
            /// リミット+側論理
            /// </summary>
            LimitPlusLogic,
            /// <summary>
            /// リミット-側論理
            /// </summary>
            LimitMinusLogic,
            /// <summary>
            /// ソフトリミット有効(位置決動作)
            /// </summary>
            SoftLimitPositioningEnabled,
            /// <summary>
            /// ソフトリミット有効(原点復帰動作/機械原点設定動作)
            /// </summary>
            SoftLimitOriginReturnEnabled,
            /// <summary>
            /// ソフトリミット有効(JOG, インチング動作)
            /// </summary>
            AxisParam_SoftLimitJogEnabled,
            /// <summary>
            /// 補助出力
            /// </summary>
            AuxiliaryOutput,
            /// <summary>
            /// 移動量チェック動作
            /// </summary>
            MoveDistanceCheckOperation,
            /// <summary>
            /// 判定対象トルク種別
            /// </summary>
            TorqueJudgementFlag,
            /// <summary>
            /// 判定対象速度種別
            /// </summary>
            ActualSpeedJudgementFlag,
            /// <summary>
            /// 判定速度値単位
            /// </summary>
            ActualSpeedJudgementValueUnit,
            /// <summary>
            /// 原点復帰方式
            /// </summary>
            OriginReturnCode,
            /// <summary>
            /// 原点付近の論理
            /// </summary>
            NearOriginLogic,
            /// <summary>
            /// 原点復帰方向
            /// </summary>
            OriginReturnDirection,
            /// <summary>
            /// Jog加減速パターン
            /// </summary>
            JogSpeedUpDownPattern,
            /// <summary>
            /// 経由点動作時設定
            /// </summary>
            JPointOperationSetting,
        }
        
        /// <summary>
        /// 同期パラメータのコンボボックスアイテム項目の内部モデル
        /// </summary>
        public enum EnumComboBoxItemIdSynchronismParameter : int
        {
            /// <summary>
            /// 減速停止方式
            /// </summary>
            DecelerationStopMethod = 0,
            /// <summary>
            /// クラッチ情報:ON条件
            /// </summary>
            ClutchSetting_OnTrigger,
            /// <summary>
            /// クラッチ情報:ONエッジ選択
            /// </summary>
            ClutchSetting_OnEdgeSelect,
            /// <summary>
            /// クラッチ情報:ON方式
            /// </summary>
            ClutchSetting_OnMethod,
            /// <summary>
            /// クラッチ情報:ONスリップ方法
            /// </summary>
            ClutchSetting_OnSlipMethod,
            /// <summary>
            /// クラッチ情報:ONスリップ曲線
            /// </summary>
            ClutchSetting_OnSlipCurve,
            /// <summary>
            /// クラッチ情報:OFF条件
            /// </summary>
            ClutchSetting_OffTrigger,
            /// <summary>
            /// クラッチ情報:OFFエッジ選択
            /// </summary>
            ClutchSetting_OffEdgeSelect,
            /// <summary>
            /// クラッチ情報:OFF方式
            /// </summary>
            ClutchSetting_OffMethod,
            /// <summary>
            /// クラッチ情報:OFFスリップ方法
            /// </summary>
            ClutchSetting_OffSlipMethod,
            /// <summary>
            /// クラッチ情報:OFFスリップ曲線
            /// </summary>
            ClutchSetting_OffSlipCurve,
        }

        /// <summary>
        /// 位置決めテーブルのコンボボックスアイテム項目の内部モデル
        /// </summary>
        public enum EnumComboBoxItemIdPositioning : int
        {
            /// <summary>
            /// 動作パターン
            /// </summary>
            OperationPattern = 0,
            /// <summary>
            /// 補助指令
            /// </summary>
            SupplementAction,
            /// <summary>
            /// 位置決め制御方式
            /// </summary>
            ControlMethod,
            /// <summary>
            /// 加減速パターン
            /// </summary>
            SpeedUpDownPattern,
        }

        /// <summary>
        /// MC共通設定のコンボボックスアイテム項目の内部モデル
        /// </summary>
        public enum EnumComboBoxItemIdMcCommonSettings : int
        {
            /// <summary>
            /// エラー発生時動作
            /// </summary>
            ErroroccurOperation = 0,
            /// <summary>
            /// 遅延停止動作
            /// </summary>
            DelayStopOperation,
            /// <summary>
            /// ファンクションモード動作
            /// </summary>
            RunPrgAction,
            /// <summary>
            /// CPUユニットへのエラー通知
            /// </summary>
            NotifyAbnormalityToCpuUnit,
            /// <summary>
            /// 補間動作制御：P点動作
            /// </summary>
            InterpolationOperationControlPPointOperation,
            /// <summary>
            /// モニタ値サイズ
            /// </summary>
            MonitorValueSize,
            /// <summary>
            /// EtherCAT通信監視 (パケット要求監視)
            /// </summary>
            EcpacketReqflg,
            /// <summary>
            /// EtherCAT通信監視 (パケットモニタ実行)
            /// </summary>
            EcpacketMonitorRun,
            /// <summary>
            /// 改版チェック
            /// </summary>
            RevisionCheck,
        }

        #endregion 内部定義
        

        #region 軸パラメータ　エクスポート

        #region 同期パラメータ

        /// <summary>
        /// エクスポート処理(アドバンス角補正基準速度：XM6003_00_300)
        /// </summary>
        /// <param name="tgtAxisNoList">対象軸No</param>
        /// <returns></returns>
        private static string exportCsvSynchronismParameterAdvanceAngleCorrectionReferenceSpeed(List<int> tgtAxisNoList)
        {
            // Builds the whole row in this string. For tgtAxisNoList [1, 2, 3] the result is the
            // label, a comma, then the three axis values joined by two commas, with no newline
            // added here.
            string str = string.Empty;
            // The master axis is looked up again on every iteration from the slave's MasterAxisNo.
            // Because it is an out argument, each call reassigns it, so no value carries over from
            // a previous axis.
            Axis tgtMasterAxis = null;
            Axis tgtSlaveAxis = null;

            // The try/finally holds no catch, so an exception from any lookup or conversion
            // reaches the caller, and no partial row is returned.
            try
            {
                // The first column is the row label, the XM6003_00_00300 resource text prefixed
                // with GetSpace(SPACER_SIZE_2), passed through enclosedDoubleQuote.
                str += enclosedDoubleQuote(GetSpace(CsvFileData.SPACER_SIZE_2) + Properties.Resources.XM6003_00_00300, true);
                // Separates the label from the first axis column, so the axis values start at the
                // second column.
                str += ",";

                // Iterates the axis numbers in the caller's order, so column order in the CSV
                // matches list order. An empty list yields only the label followed by a comma.
                for (int i = 0; i < tgtAxisNoList.Count(); i++)
                {
                    // Resolves the axis number to the slave axis. If the lookup leaves it null,
                    // nothing is appended for this axis, and only the separator below is written,
                    // which leaves an empty field.
                    App.Doc.AxisList.GetMainAxis(tgtAxisNoList[i], out tgtSlaveAxis);

                    // Only a found slave axis can supply synchronization settings. The
                    // missing-axis case falls through to the comma logic so the column count still
                    // equals the list length.
                    if (tgtSlaveAxis != null)
                    {
                        // The master axis is required because its unit setting decides how the
                        // slave's reference speed is formatted.
                        App.Doc.AxisList.GetMainAxis(tgtSlaveAxis.SynchronismParameter.MasterAxisNo, out tgtMasterAxis);

                        // If the master axis number does not resolve, the column is written as
                        // disabled rather than left empty, unlike a missing slave.
                        if (tgtMasterAxis != null)
                        {
                            // 電子カムを使用する
                            if (tgtSlaveAxis.SynchronismParameter.ElectronicCamSetting.IsUse)
                            {
                                // アドバンス角補正を使用する
                                if (tgtSlaveAxis.SynchronismParameter.ElectronicCamSetting.IsAdvanceAngleCorrectionUse)
                                {
                                    // The value is converted from pulse units with the master
                                    // axis's UnitSetting, not the slave's, so the same stored
                                    // speed prints differently when the master axis uses another
                                    // unit.
                                    str += ConvertSpeedStringFromPulse(tgtSlaveAxis.SynchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionReferenceSpeed, tgtMasterAxis.Parameter.UnitSetting);
                                }
                                else
                                {
                                    // The electronic cam is in use, but advance-angle correction
                                    // is off, so the column shows the disabled marker instead of a
                                    // speed.
                                    str += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                // With the electronic cam unused, the advance-angle setting does
                                // not apply, and the column is marked disabled.
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        else
                        {
                            // A slave whose master axis cannot be found gets the disabled marker.
                            str += enclosedDoubleQuote(DISABLE_STRING, true);
                        }
                    }
                    // Adds a separator after every column except the last. With three axes, commas
                    // follow indices 0 and 1 only, so the row has no trailing comma.
                    if (i < (tgtAxisNoList.Count() - 1))
                    {
                        str += ",";
                    }
                }

                // The returned row has no line terminator, so the caller is responsible for
                // joining rows.
                return str;
            }
            finally
            {
                // Clears the local axis references in the finally block. This runs on both normal
                // return and exception.
                tgtMasterAxis = null;
                tgtSlaveAxis = null;
            }
        }

        /// <summary>
        /// エクスポート処理(アドバンス角補正変更時間：XM6003_00_310)
        /// </summary>
        /// <param name="tgtAxisNoList">対象軸No</param>
        /// <returns></returns>
        private static string exportCsvSynchronismParameterAdvanceAngleCorrectionChangeTime(List<int> tgtAxisNoList)
        {
            // Same row layout as the reference-speed exporter, but this one writes the
            // advance-angle correction change time.
            string str = string.Empty;
            // Reassigned through the out parameter on every iteration. It is only checked for null
            // here, because this value needs no unit conversion.
            Axis tgtMasterAxis = null;
            Axis tgtSlaveAxis = null;

            // Exceptions propagate to the caller, and the finally block only clears the locals.
            try
            {
                // Label column from resource XM6003_00_00310, with the same
                // GetSpace(SPACER_SIZE_2) prefix and quoting as the sibling row.
                str += enclosedDoubleQuote(GetSpace(CsvFileData.SPACER_SIZE_2) + Properties.Resources.XM6003_00_00310, true);
                // Ends the label column before the per-axis values.
                str += ",";

                // One column per entry in the list's order. An empty list produces just the label
                // and a comma.
                for (int i = 0; i < tgtAxisNoList.Count(); i++)
                {
                    // A slave lookup that yields null leaves this column empty. Only the separator
                    // is still written.
                    App.Doc.AxisList.GetMainAxis(tgtAxisNoList[i], out tgtSlaveAxis);

                    // Only a resolved slave axis supplies the electronic-cam settings read below.
                    if (tgtSlaveAxis != null)
                    {
                        // The master axis is looked up only to confirm that it exists. Its unit is
                        // not used for this value.
                        App.Doc.AxisList.GetMainAxis(tgtSlaveAxis.SynchronismParameter.MasterAxisNo, out tgtMasterAxis);

                        // An unresolved master marks the column disabled, matching the
                        // reference-speed row.
                        if (tgtMasterAxis != null)
                        {
                            // 電子カムを使用する
                            if (tgtSlaveAxis.SynchronismParameter.ElectronicCamSetting.IsUse)
                            {
                                // アドバンス角補正を使用する
                                if (tgtSlaveAxis.SynchronismParameter.ElectronicCamSetting.IsAdvanceAngleCorrectionUse)
                                {
                                    // Appends the change time through string concatenation as
                                    // stored, with no unit conversion and no quoting. The
                                    // reference-speed row, by contrast, converts its value from
                                    // pulses.
                                    str += tgtSlaveAxis.SynchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionChangeTime;
                                }
                                else
                                {
                                    // The cam is used but advance-angle correction is off, so the
                                    // column is marked disabled.
                                    str += enclosedDoubleQuote(DISABLE_STRING, true);
                                }
                            }
                            else
                            {
                                // With the electronic cam unused, the column is marked disabled.
                                str += enclosedDoubleQuote(DISABLE_STRING, true);
                            }
                        }
                        else
                        {
                            // A missing master axis gets the disabled marker.
                            str += enclosedDoubleQuote(DISABLE_STRING, true);
                        }
                    }
                    // Writes a separator between columns only, never after the last one.
                    if (i < (tgtAxisNoList.Count() - 1))
                    {
                        str += ",";
                    }
                }

                // Returns the row without a line terminator. The caller assembles rows into the
                // file.
                return str;
            }
            finally
            {
                // Clears the references whether the loop finished or threw.
                tgtMasterAxis = null;
                tgtSlaveAxis = null;
            }
        }
        #endregion
        #endregion // 軸パラメータ　エクスポート
        
    }
} // namespace
