/*
 * Validates every axis's positioning table in the shared document and stops at the first bad
 * value. PosDataCheck walks App.Doc.AxisList one axis at a time and one row at a time. For each
 * row it visits the PosParamItemID items in order and applies each item's range or allowed-value
 * rule. GetUsedAxisNum gives the number of used axes in the axis's interpolation group, and that
 * number decides which interpolation modes are legal. On the first failure, SetErrMessage stores a
 * message built from TPosDataItemName resources and a GetColumnName label, the method returns -1
 * with the failing axis index, and ErrMessage exposes the message afterwards.
 */
using System;
using System.Text;
using CMIntegrator.Models;

namespace CMIntegrator.Common
{
    /// <summary>
    /// 位置決めデータチェッククラス
    /// </summary>
    public class PosDatCheck
    {
        #region 列挙体
        /// <summary>位置決め絶対値パラメータ項目ID</summary>
        public enum PosParamItemID
        {
            /// <summary>
            /// Enum.GetValues returns these items in underlying-value order, which here is
            /// declaration order (0 to 17). The row checks in PosDataCheck therefore run in this
            /// sequence, and the earliest failing item in this list is the one reported.
            /// </summary>
            dataPattern,               // パターン
            dataInterpolOpr,           // 補間指定
            dataCtrlSystem,            // 制御方式
            data1Move,                 // 第1軸移動量
            /// <summary>
            /// The four AuxPoint items have no case in the PosDataCheck switch, so their values are
            /// never validated. GetColumnName still maps them to column names.
            /// </summary>
            data1AuxPoint,             // 第1軸補助点
            data2Move,                 // 第2軸移動量
            data2AuxPoint,             // 第2軸補助点
            data3Move,                 // 第3軸移動量
            data3AuxPoint,             // 第3軸補助点
            data4Move,                 // 第4軸移動量
            data4AuxPoint,             // 第4軸補助点
            dataAccDecSystem,          // 加減速方式
            dataAccTime,               // 加速時間
            dataDecTime,               // 減速時間
            dataTargetSpeed,           // 目標速度
            dataDwelTime,              // 停留時間
            dataAuxOut,                // 補助出力
            dataComment,               // コメント
        }

        #endregion 列挙体

        #region メンバ定義
        /// <summary>エラー時のメッセージ設定用変数</summary>
        private string m_ErrMessage = string.Empty;

        /// <summary>エラー時の列名設定用変数</summary>
        private string m_ErrColumnName = string.Empty;

        /// <summary>
        /// Zero-based index of the table row being checked. PosDataCheck writes it before running
        /// each row's item checks.
        /// </summary>
        private int m_ErrTableNo;
        #endregion メンバ定義

        #region プロパティ定義
        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrMessage
        {
            // Returns whatever SetErrMessage stored first on this instance, because later messages
            // are ignored. A failure that comes only from an exception leaves it empty, unless an
            // earlier call on the same instance already stored a message.
            get { return m_ErrMessage; }
        }
        #endregion

        #region メソッド定義
        /// <summary>
        /// <para>機  能  名: 位置決めデータデータチェック</para>
        /// <para>関数  : PosDataCheck</para>
        /// <para>機能説明: ドキュメントの軸情報をもとに位置決めデータのデータチェックを行う</para>
        /// <para>戻  り    値: 0      ：正常終了</para>
        /// <para>        : 0以外：異常終了</para>
        /// </summary>
        /// <param name="p_errorAxisIndex">エラー発生位置決めデータの軸インデックス</param>
        /// <param name="p_isEnableFirmDiffCheck">ファーム差分チェック有効フラグ</param>
        /// <returns>int 戻値</returns>
        public int PosDataCheck(out int p_errorAxisIndex, bool p_isEnableFirmDiffCheck)
        {
            //戻り値用
            int retValue = 0;

            //エラー時の軸番号
            p_errorAxisIndex = -1;

            //データチェック中の軸番号
            int checkAxisIndex = -1;

            // Every failing check returns from inside this try, and the finally block still runs
            // after that return. As a result, p_errorAxisIndex is filled in for both rule failures
            // and exceptions.
            try
            {
                // 軸数分繰り返し
                for (int i = 0; i < App.Doc.AxisList.Count; i++)
                {
                    // Axes are read straight from the shared App.Doc, so the result reflects the
                    // document as it stands at the time of the call.
                    Axis axis = App.Doc.AxisList[i];
                    // Declared outside the loop so the finally block can report which axis was
                    // being checked when a rule failed or an exception escaped.
                    checkAxisIndex = i;

                    // 位置決めデータテーブル数
                    int tableCount = axis.Positioning.Positionings.Count;

                    // 位置決めデータテーブル数が使用可能データテーブル数を超えていたら
                    if (axis.PositioningTableCount < tableCount)
                    {
                        // A table with more rows than the axis can use fails before any row is
                        // inspected. For example, 12 rows against a limit of 10 formats the
                        // over-tables message with 12 and then 10.
                        retValue = -1;
                        SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_OVER_TABLES, tableCount, axis.PositioningTableCount));
                        return retValue;
                    }

                    // 使用軸数取得
                    int usedAxisNum = GetUsedAxisNum(i);

                    // 軸数が0～4以外ならエラー
                    if (usedAxisNum < 0 || usedAxisNum > 4)
                    {
                        // GetUsedAxisNum returns -1 when it catches an exception, and such an axis
                        // fails here. A group reporting more than four used axes also fails here.
                        // Both cases get the generic failure message, which carries no row or
                        // column.
                        retValue = -1;
                        SetErrMessage(TPosDataItemName.IDS_DATA_ERROR_CHECK_FAILURE);
                        return retValue;
                    }

                    // 実データ分繰り返し
                    for (int j = 0; j < tableCount; j++)
                    {
                        // Rows are checked in table order, so a later bad row is never reached
                        // while an earlier one fails.
                        Positioning positioning = axis.Positioning.Positionings[j];

                        m_ErrTableNo = j;

                        // 列IDの数だけ繰返
                        foreach (PosParamItemID id in Enum.GetValues(typeof(PosParamItemID)))
                        {
                            // 各処理
                            switch (id)
                            {
                                // パターン
                                case PosParamItemID.dataPattern:
                                    // For an axis in an interpolation group, the row-wide items
                                    // (pattern, control method, move amount of the first axis,
                                    // speeds, times, output, comment) are checked only through the
                                    // group's first axis; other members skip them. A stand-alone
                                    // axis checks them all.
                                    if (axis.IsSupplementMode == false || axis == axis.SupplementGroup.AxisList[0])
                                    {
                                        // 許容パターン以外はエラー
                                        if (axis.IsSupplementMode == false)
                                        {
                                            // A stand-alone axis accepts four patterns:
                                            // ContinuationPoint, EndPoint, PassPoint and
                                            // SpeedPoint.
                                            if (positioning.OperationPattern != Positioning.Operation.ContinuationPoint
                                                && positioning.OperationPattern != Positioning.Operation.EndPoint
                                                && positioning.OperationPattern != Positioning.Operation.PassPoint
                                                && positioning.OperationPattern != Positioning.Operation.SpeedPoint)
                                            {
                                                retValue = -1;
                                                // Every row-level failure formats the same message
                                                // with the one-based row number (j + 1) and the
                                                // localized column name of the failing item. For
                                                // example, index 0 is reported as row 1.
                                                SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                                return retValue;
                                            }
                                        }
                                        else if (positioning.OperationPattern != Positioning.Operation.ContinuationPoint
                                            && positioning.OperationPattern != Positioning.Operation.EndPoint
                                            && positioning.OperationPattern != Positioning.Operation.PassPoint)
                                        {
                                            // The first axis of a group accepts only
                                            // ContinuationPoint, EndPoint and PassPoint, so a
                                            // SpeedPoint row fails here.
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }

                                        // 最終行である
                                        if (j == tableCount - 1 && positioning.OperationPattern != Positioning.Operation.EndPoint)
                                        {
                                            // The last row must be EndPoint, and this runs after
                                            // the allowed-set check above. With three rows, index
                                            // 2 (reported as row 3) fails if it holds
                                            // ContinuationPoint or PassPoint.
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                // 補間指定
                                case PosParamItemID.dataInterpolOpr:
                                    // 2軸
                                    if (usedAxisNum == 2)
                                    {
                                        // With two used axes, only no interpolation, long-axis
                                        // speed and the three arc modes pass. Unlike most items,
                                        // this check is not limited to the group's first axis, so
                                        // every axis in such a group checks its own row.
                                        if (positioning.SupplementAction == Positioning.SupplementMode.None
                                            || positioning.SupplementAction == Positioning.SupplementMode.LongAxisSpeed
                                            || positioning.SupplementAction == Positioning.SupplementMode.ArcCW
                                            || positioning.SupplementAction == Positioning.SupplementMode.ArcCCW
                                            || positioning.SupplementAction == Positioning.SupplementMode.ArcPassPoint)
                                        {
                                        }
                                        else
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    // 3軸
                                    else if (usedAxisNum == 3)
                                    {
                                        // With three used axes, the allowed set is no
                                        // interpolation, long-axis speed and the helix modes:
                                        // clockwise, counter-clockwise and pass-point variants
                                        // about X, Y or Z. The arc modes are not allowed here.
                                        if (positioning.SupplementAction == Positioning.SupplementMode.None
                                            || positioning.SupplementAction == Positioning.SupplementMode.LongAxisSpeed
                                            || positioning.SupplementAction == Positioning.SupplementMode.HelixCW_X
                                            || positioning.SupplementAction == Positioning.SupplementMode.HelixCCW_X
                                            || positioning.SupplementAction == Positioning.SupplementMode.HelixCW_Y
                                            || positioning.SupplementAction == Positioning.SupplementMode.HelixCCW_Y
                                            || positioning.SupplementAction == Positioning.SupplementMode.HelixCW_Z
                                            || positioning.SupplementAction == Positioning.SupplementMode.HelixCCW_Z
                                            || positioning.SupplementAction == Positioning.SupplementMode.HelixPassPoint_X
                                            || positioning.SupplementAction == Positioning.SupplementMode.HelixPassPoint_Y
                                            || positioning.SupplementAction == Positioning.SupplementMode.HelixPassPoint_Z)
                                        {
                                        }
                                        else
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    // 4軸
                                    else if (usedAxisNum == 4)
                                    {
                                        // With four used axes, only no interpolation and long-axis
                                        // speed pass; arc and helix modes are rejected.
                                        if (positioning.SupplementAction == Positioning.SupplementMode.None
                                            || positioning.SupplementAction == Positioning.SupplementMode.LongAxisSpeed)
                                        {
                                        }
                                        else
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    // When usedAxisNum is 0 or 1, none of the branches match, so
                                    // the interpolation value is accepted whatever it holds.
                                    break;
                                // 制御方式
                                case PosParamItemID.dataCtrlSystem:
                                    if (axis.IsSupplementMode == false || axis == axis.SupplementGroup.AxisList[0])
                                    {
                                        // Only Absolute and Increment pass; any other
                                        // ControlSystem value fails.
                                        if (positioning.ControlMethod != Positioning.ControlSystem.Absolute
                                            && positioning.ControlMethod != Positioning.ControlSystem.Increment)
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                // 第1軸移動量
                                case (PosParamItemID.data1Move):
                                    if (axis.IsSupplementMode == false || axis == axis.SupplementGroup.AxisList[0])
                                    {
                                        // Any move distance outside the 32-bit signed range fails,
                                        // and the failure is reported under the first-axis move
                                        // column.
                                        if (positioning.MovesAuxiliary.MoveDistance < int.MinValue || int.MaxValue < positioning.MovesAuxiliary.MoveDistance)
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                case PosParamItemID.data2Move:
                                    // The second-axis move column is checked only when this axis
                                    // is the second member of its group. Each group member thus
                                    // checks its own MoveDistance, and a failure is labelled by
                                    // the member's position.
                                    if (axis.IsSupplementMode == true && axis == axis.SupplementGroup.AxisList[1])
                                    {
                                        if (positioning.MovesAuxiliary.MoveDistance < int.MinValue || int.MaxValue < positioning.MovesAuxiliary.MoveDistance)
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                case PosParamItemID.data3Move:
                                    // Checked only on the group's third member, with the same
                                    // 32-bit signed range as the other move columns.
                                    if (axis.IsSupplementMode == true && axis == axis.SupplementGroup.AxisList[2])
                                    {
                                        if (positioning.MovesAuxiliary.MoveDistance < int.MinValue || int.MaxValue < positioning.MovesAuxiliary.MoveDistance)
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                case PosParamItemID.data4Move:
                                    // Checked only on the group's fourth member, with the same
                                    // 32-bit signed range as the other move columns.
                                    if (axis.IsSupplementMode == true && axis == axis.SupplementGroup.AxisList[3])
                                    {
                                        if (positioning.MovesAuxiliary.MoveDistance < int.MinValue || int.MaxValue < positioning.MovesAuxiliary.MoveDistance)
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                // 加減速パターン
                                case PosParamItemID.dataAccDecSystem:
                                    if (axis.IsSupplementMode == false || axis == axis.SupplementGroup.AxisList[0])
                                    {
                                        // Only StraightLine and S_Shaped acceleration/deceleration
                                        // patterns pass.
                                        if (positioning.SpeedUpDownPattern != AxisParameter.SpeedUpDownPattern.StraightLine
                                            && positioning.SpeedUpDownPattern != AxisParameter.SpeedUpDownPattern.S_Shaped)
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                // 加速時間
                                case PosParamItemID.dataAccTime:
                                    if (axis.IsSupplementMode == false || axis == axis.SupplementGroup.AxisList[0])
                                    {
                                        // Inclusive range 0 to 10000; for example, 10000 passes
                                        // and 10001 fails.
                                        if (positioning.SpeedUpTime < 0 || positioning.SpeedUpTime > 10000)
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                // 減速時間
                                case PosParamItemID.dataDecTime:
                                    if (axis.IsSupplementMode == false || axis == axis.SupplementGroup.AxisList[0])
                                    {
                                        // Same inclusive limits of 0 to 10000 as the acceleration
                                        // time.
                                        if (positioning.SpeedDownTime < 0 || positioning.SpeedDownTime > 10000)
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                // 目標速度
                                case PosParamItemID.dataTargetSpeed:
                                    if (axis.IsSupplementMode == false || axis == axis.SupplementGroup.AxisList[0])
                                    {
                                        // Zero and negative speeds fail; the upper bound is
                                        // int.MaxValue.
                                        if (positioning.TargetSpeed < 1 || positioning.TargetSpeed > int.MaxValue)
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                // 停留時間
                                case PosParamItemID.dataDwelTime:
                                    if (axis.IsSupplementMode == false || axis == axis.SupplementGroup.AxisList[0])
                                    {
                                        // Inclusive range 0 to 32767, the non-negative range of a
                                        // 16-bit signed value.
                                        if (positioning.DwellTime < 0 || positioning.DwellTime > 32767)
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                // 補助出力
                                case PosParamItemID.dataAuxOut:
                                    if (axis.IsSupplementMode == false || axis == axis.SupplementGroup.AxisList[0])
                                    {
                                        // Inclusive range 0 to 65535, the range of an unsigned
                                        // 16-bit value.
                                        if (positioning.AuxiliaryOutput < 0 || positioning.AuxiliaryOutput > 65535)
                                        {
                                            retValue = -1;
                                            SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                            return retValue;
                                        }
                                    }
                                    break;
                                // コメント
                                case PosParamItemID.dataComment:
                                    if (axis.IsSupplementMode == false || axis == axis.SupplementGroup.AxisList[0])
                                    {
                                        // コメントが設定されている場合のみバイト長をチェックする
                                        if (!string.IsNullOrEmpty(positioning.Comment))
                                        {
                                            // Unicodeのバイト数を取得する
                                            int bytelen = Encoding.Unicode.GetByteCount(positioning.Comment);

                                            // UTF-16 uses two bytes per code unit, so the 256-byte
                                            // limit allows 128 code units. For example, 128
                                            // ordinary characters (256 bytes) pass and 129 (258
                                            // bytes) fail. A character outside the Basic
                                            // Multilingual Plane takes four bytes. Null or empty
                                            // comments skip this check.
                                            if (256 < bytelen)
                                            {
                                                retValue = -1;
                                                SetErrMessage(string.Format(TPosDataItemName.IDS_DATA_ERROR_CHECK_ERROR_EXISTS, j + 1, GetColumnName(id)));
                                                return retValue;
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception expt)
            {
                // 共通処理・例外処理
                CommonFunc.ProcException(expt, true);
                // The exception path returns -1 without calling SetErrMessage, so ErrMessage does
                // not describe this failure; the exception is handed to CommonFunc.ProcException
                // instead.
                retValue = -1;
            }
            finally
            {
                if (retValue != 0)
                {
                    // The caller gets an axis index only on failure. On success it keeps the -1
                    // assigned at the start.
                    p_errorAxisIndex = checkAxisIndex;
                }
            }

            // Returns 0 when every axis and row passed, which includes a document with no axes and
            // axes with empty tables.
            return retValue;
        }

        /// <summary>
        /// 軸の使用軸数を取得
        /// </summary>
        /// <param name="p_axisIndex">軸インデックス</param>
        /// <returns>int 使用軸数</returns>
        private int GetUsedAxisNum(int p_axisIndex)
        {
            // -1 is returned only when the try block throws, and PosDataCheck treats it as out of
            // range.
            int usedAxis = -1;

            try
            {
                // An axis without an interpolation group counts as 0 used axes, so PosDataCheck
                // skips the interpolation-mode check for it.
                if (App.Doc.AxisList[p_axisIndex].SupplementGroup != null)
                {

                    //グループ内軸数
                    int groupAxisNum = App.Doc.AxisList[p_axisIndex].SupplementGroup.AxisList.Count;

                    //未使用軸数
                    int remainCount = App.Doc.AxisList[p_axisIndex].SupplementGroup.FreeAxisCount;

                    // Used axes are the group's members minus its free count. For example, a group
                    // of 4 axes with 1 free gives 3, which selects the helix rule set in
                    // PosDataCheck.
                    usedAxis = groupAxisNum - remainCount;
                }
                else
                {
                    usedAxis = 0;
                }
            }
            catch (System.Exception expt)
            {
                // 共通処理・例外処理
                CommonFunc.ProcException(expt, true);
            }

            // The result depends only on the axis's group, so every member of one group gets the
            // same count.
            return usedAxis;
        }

        /// <summary>
        /// エラーメッセージを設定する
        /// </summary>
        /// <param name="p_message">エラーメッセージ内容</param>
        private void SetErrMessage(string p_message)
        {
            // Only the first message is kept. Later failures, including those from later
            // PosDataCheck calls on the same instance, leave it unchanged, because the field is
            // written only here and at its initializer.
            if (string.IsNullOrEmpty(this.m_ErrMessage))
            {
                this.m_ErrMessage = p_message;
            }
        }

        /// <summary>
        /// <para>機  能  名  : 列IDによって、列名を返す。</para>
        /// <para>関  数  名  : GetColumnName</para>
        /// <para>機能説明    : 列IDによって、列名を返す。</para>
        /// <para>戻 り 値    : 列名</para>
        /// </summary>
        /// <param name="p_columnID">列ID</param>
        /// <returns>列名</returns>
        private string GetColumnName(PosParamItemID p_columnID)
        {
            // Every PosParamItemID member has a case below, so the empty string is returned only
            // for an integer cast to the enum that matches no member.
            string retString = string.Empty;

            // The resource-name suffixes are not in enum order: target speed maps to ITEMNAME31
            // while dwell time maps to ITEMNAME28. A new item therefore needs its own explicit
            // case here.
            switch (p_columnID)
            {
                case PosParamItemID.dataPattern:
                    retString = TPosItemName.IDS_POS_ITEMNAME01;
                    break;
                case PosParamItemID.dataInterpolOpr:
                    retString = TPosItemName.IDS_POS_ITEMNAME03;
                    break;
                case PosParamItemID.dataCtrlSystem:
                    retString = TPosItemName.IDS_POS_ITEMNAME04;
                    break;
                case PosParamItemID.data1Move:
                    retString = TPosItemName.IDS_POS_ITEMNAME05;
                    break;
                case PosParamItemID.data1AuxPoint:
                    retString = TPosItemName.IDS_POS_ITEMNAME06;
                    break;
                case PosParamItemID.data2Move:
                    retString = TPosItemName.IDS_POS_ITEMNAME07;
                    break;
                case PosParamItemID.data2AuxPoint:
                    retString = TPosItemName.IDS_POS_ITEMNAME08;
                    break;
                case PosParamItemID.data3Move:
                    retString = TPosItemName.IDS_POS_ITEMNAME09;
                    break;
                case PosParamItemID.data3AuxPoint:
                    retString = TPosItemName.IDS_POS_ITEMNAME10;
                    break;
                case PosParamItemID.data4Move:
                    retString = TPosItemName.IDS_POS_ITEMNAME11;
                    break;
                case PosParamItemID.data4AuxPoint:
                    retString = TPosItemName.IDS_POS_ITEMNAME12;
                    break;
                case PosParamItemID.dataAccDecSystem:
                    retString = TPosItemName.IDS_POS_ITEMNAME23;
                    break;
                case PosParamItemID.dataAccTime:
                    retString = TPosItemName.IDS_POS_ITEMNAME24;
                    break;
                case PosParamItemID.dataDecTime:
                    retString = TPosItemName.IDS_POS_ITEMNAME25;
                    break;
                case PosParamItemID.dataTargetSpeed:
                    retString = TPosItemName.IDS_POS_ITEMNAME31;
                    break;
                case PosParamItemID.dataDwelTime:
                    retString = TPosItemName.IDS_POS_ITEMNAME28;
                    break;
                case PosParamItemID.dataAuxOut:
                    retString = TPosItemName.IDS_POS_ITEMNAME29;
                    break;
                case PosParamItemID.dataComment:
                    retString = TPosItemName.IDS_POS_ITEMNAME30;
                    break;
            }

            // The returned label is the second format argument of the data-error message built in
            // PosDataCheck.
            return retString;
        }
        #endregion メソッド定義

        #region 構造体定義
        /// <summary>
        /// 位置決めデータのデータチェックで使用項目名
        /// </summary>
        public struct TPosDataItemName
        {
            ///// <summary>サポートモードが無効です</summary>
            public static readonly string IDS_DATA_ERROR_CHECK_FAILURE
                = CMIntegrator.Properties.Resources.DM5001_04_00690;

            ///// <summary>データの値が不正です</summary>
            public static readonly string IDS_DATA_ERROR_CHECK_ERROR_EXISTS
                = CMIntegrator.Properties.Resources.DM5001_04_00710 + "\n" + CMIntegrator.Properties.Resources.DM5001_04_00720;

            ///// <summary>テーブル数オーバー</summary>
            public static readonly string IDS_DATA_ERROR_CHECK_ERROR_OVER_TABLES
                = CMIntegrator.Properties.Resources.DM5001_04_01550;
        }

        /// <summary>
        /// 位置決めデータ項目名
        /// </summary>
        public struct TPosItemName
        {
            ///// <summary>パターン</summary>
            public static readonly string IDS_POS_ITEMNAME01
                = CMIntegrator.Properties.Resources.DM5001_04_00730;

            ///// <summary>補間指定</summary>
            public static readonly string IDS_POS_ITEMNAME03
                = CMIntegrator.Properties.Resources.DM5001_04_00820;

            ///// <summary>制御方式</summary>
            public static readonly string IDS_POS_ITEMNAME04
                = CMIntegrator.Properties.Resources.DM5001_04_00800;

            ///// <summary>移動量</summary>
            public static readonly string IDS_POS_ITEMNAME05
                = CMIntegrator.Properties.Resources.DM5001_04_00530;

            ///// <summary>補助点</summary>
            public static readonly string IDS_POS_ITEMNAME06
                = CMIntegrator.Properties.Resources.DM5001_04_00540;

            ///// <summary>移動量</summary>
            public static readonly string IDS_POS_ITEMNAME07
                = CMIntegrator.Properties.Resources.DM5001_04_00550;

            ///// <summary>補助点</summary>
            public static readonly string IDS_POS_ITEMNAME08
                = CMIntegrator.Properties.Resources.DM5001_04_00560;

            ///// <summary>移動量</summary>
            public static readonly string IDS_POS_ITEMNAME09
                = CMIntegrator.Properties.Resources.DM5001_04_00570;

            ///// <summary>補助点</summary>
            public static readonly string IDS_POS_ITEMNAME10
                = CMIntegrator.Properties.Resources.DM5001_04_00580;

            ///// <summary>移動量</summary>
            public static readonly string IDS_POS_ITEMNAME11
                = CMIntegrator.Properties.Resources.DM5001_04_00590;

            ///// <summary>補助点</summary>
            public static readonly string IDS_POS_ITEMNAME12
                = CMIntegrator.Properties.Resources.DM5001_04_00600;

            ///// <summary>加減速方式</summary>
            public static readonly string IDS_POS_ITEMNAME23
                = CMIntegrator.Properties.Resources.DM5001_04_00760;

            ///// <summary>加速時間</summary>
            public static readonly string IDS_POS_ITEMNAME24
                = CMIntegrator.Properties.Resources.DM5001_04_00770;

            ///// <summary>減速時間</summary>
            public static readonly string IDS_POS_ITEMNAME25
                = CMIntegrator.Properties.Resources.DM5001_04_00780;

            ///// <summary>停留時間</summary>
            public static readonly string IDS_POS_ITEMNAME28
                = CMIntegrator.Properties.Resources.DM5001_04_00700;

            ///// <summary>補助出力</summary>
            public static readonly string IDS_POS_ITEMNAME29
                = CMIntegrator.Properties.Resources.DM5001_04_00830;

            ///// <summary>コメント</summary>
            public static readonly string IDS_POS_ITEMNAME30
                = CMIntegrator.Properties.Resources.CM0000_00_00180;

            ///// <summary>目標速度</summary>
            public static readonly string IDS_POS_ITEMNAME31
                = CMIntegrator.Properties.Resources.DM5001_04_01230;
        }
        #endregion 構造体定義
    }
}
