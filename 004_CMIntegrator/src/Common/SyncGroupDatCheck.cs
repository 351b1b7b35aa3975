/*
 * Validates the synchronism (gear group) settings of every axis in App.Doc.AxisList and turns the
 * first violation found into an error code plus a display message. SyncGroupDataCheck is the entry
 * point: it returns OK at once when no axis names a master, and otherwise runs a fixed chain of
 * checks, stopping at the first that fails. The chain covers the master count per model code,
 * master number membership, master existence and chaining, supplement group against master, clutch
 * combinations, and axis type. Each check passes the failing list index back through a ref
 * parameter, and SetErrMessage builds the text from that index into m_ErrMessage, read through
 * ErrMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CMIntegrator.Models;

namespace CMIntegrator.Common
{
    /// <summary>
    /// 生成歯車グループの整合性チェッククラス
    /// </summary>
    public class SyncGroupDatCheck
    {
        /// <summary>
        /// 歯車グループのメッセージ(旧アズアル用)
        /// </summary>
        public struct TSYNCGROUP_MESSAGE
        {
            /// <summary>
            /// M1：ｸﾞﾙｰﾌﾟ割付け時の現在位置更新許可のワーニングを無視して、次の処理を実行しますか？
            /// </summary>
            public static readonly string IDS_OPE_GROUP_DIFFCHK_WARN = Properties.Resources.CM0000_00_00100;

            /// <summary>
            /// M2：除外する
            /// </summary>
            public static readonly string IDS_OPE_GROUP_DIFFCHK_NO = Properties.Resources.CM0000_00_00200;

            // ■ 以下、定義済み ■

            /// <summary>
            /// メッセージ：補正差分に対応するまで、ペアリングで使用することはできません。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG01 = Properties.Resources.DM5001_04_00920 + Properties.Resources.DM5001_04_00930;

            /// <summary>
            /// メッセージ：サーボ軸ではない軸が存在します。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG02 = Properties.Resources.DM5001_04_00890;

            /// <summary>
            /// メッセージ：同期元のネットワークNoが設定されていません。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG03 = Properties.Resources.DM5001_04_00870;

            /// <summary>
            /// メッセージ：複数の軸を同期元に設定出来ません。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG04 = Properties.Resources.DM5001_04_00880;

            /// <summary>
            /// メッセージ：同期元の軸が同期先として設定されていないネットワークNo.に存在しません。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG05 = Properties.Resources.DM5001_04_00860;

            /// <summary>
            /// メッセージ：駆動軸でも従動軸でもない軸が同期元として設定されています。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG06 = Properties.Resources.DM5001_04_00850;

            /// <summary>
            /// メッセージ：同期パスが最後に設定した軸と設定された軸が一致しません。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG07 = Properties.Resources.DM5001_02_00010 + "\n" + Properties.Resources.DM0000_02_00010;

            /// <summary>
            /// メッセージ：従動軸の補正量がパルス数＝０に設定されています。
            /// 設定を確認して、「閉じる」ボタンでメッセージを閉じてから、パラメータを登録してください。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG08 = Properties.Resources.DM5001_04_00900 + "\n" + Properties.Resources.DM5001_04_00910 + "\n";

            /// <summary>
            /// メッセージ：駆動軸と従動軸の位相ズレに矛盾があります。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG09 = "\n" + Properties.Resources.DM5001_04_00840;

            // ■ ここまで ■

            /// <summary>
            /// エラーメッセージ：{0}の生成歯車グループ情報で\nエラーがあります？
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG10 = Properties.Resources.DM5001_04_01240;

            /// <summary>
            /// エラーメッセージ：同期元の駆動軸が存在しません。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG11 = Properties.Resources.DM5001_04_01590;

            /// <summary>
            /// エラーメッセージ：駆動軸が自分自身となっています。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG12 = Properties.Resources.DM5001_04_01600;

            /// <summary>
            /// エラーメッセージ：設定出来ないグループ番号を指定しています。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG13 = Properties.Resources.DM5001_04_01610;

            /// <summary>
            /// エラーメッセージ：従動軸にはグループが設定出来ないよう変更してください。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG14 = Properties.Resources.DM5001_04_01620;

            /// <summary>
            /// エラーメッセージ：同期元の駆動軸がパラメータで定義されているネットワーク番号の範囲内にありません。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG15 = Properties.Resources.DM5001_04_01630;

            /// <summary>
            /// エラーメッセージ：[CLR-SEL=OFF、CLR-POS=OFF]を選択した時のみ[CLR-PH]=DISABLEは選択できません。
            ///                   [CLR-SEL=ON、CLR-POS=OFF]を選択した時のみ[CLR-PH]=RISING EDGEは選択できません。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG16 = Properties.Resources.DM5001_04_01740;

            /// <summary>
            /// エラーメッセージ：生成歯車軸数が5本になると、32本生成歯車グループ割り付けを\n使用できなくなります。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG17 = Properties.Resources.DM5001_04_01700;

            /// <summary>
            /// エラーメッセージ：従動軸にはサーボ軸以外の軸タイプは選択できないよう変更してください。
            /// </summary>
            public static readonly string IDS_OPE_GROUP_MSG18 = Properties.Resources.DM5001_04_01780;
        }

        /// <summary>
        /// Holds the text built by SetErrMessage for the last failing check. It starts empty and is
        /// written only when a check fails, so after an OK result it still carries any earlier
        /// message.
        /// </summary>
        private string m_ErrMessage = string.Empty;

        /// <summary>
        /// Meaningful only after SyncGroupDataCheck has returned a value other than OK. There is no
        /// setter, so only SetErrMessage changes the message.
        /// </summary>
        public string ErrMessage
        {
            get { return m_ErrMessage; }
        }

        #region Method

        /// <summary>
        /// 生成歯車グループの整合性チェック
        /// </summary>
        /// <param name="p_axisIndex">エラーのあった軸番号</param>
        /// <returns></returns>
        public CommonConst.DataCheckErrorType SyncGroupDataCheck(out int p_axisIndex, bool p_isEnableFirmDiffCheck)
        {
            // -1 means no axis has been named yet. It stays -1 on OK and when an exception occurs
            // before any check sets an index; the ANY_EXCEPTION case in SetErrMessage handles that
            // by leaving the axis name blank.
            p_axisIndex = -1;

            var retval = CommonConst.DataCheckErrorType.OK;

            // CheckSyncGroupNumLimit and CheckClutchOffByPhase have no catch of their own.
            // Exceptions they raise, such as a null SynchronismParameter in the count query, reach
            // the catch below and become ANY_EXCEPTION.
            try
            {

                // 生成歯車グループ未使用の場合
                if (!this.IsExistSyncGroup())
                {
                    // Returning here skips SetErrMessage, so a document with no master assignments
                    // is accepted without touching ErrMessage.
                    return CommonConst.DataCheckErrorType.OK;
                }
                
                // The count limit runs first, and each later check runs only while retval is still
                // OK. This order decides which error is reported when several apply to the same
                // document.
                retval = this.CheckSyncGroupNumLimit(ref p_axisIndex);

                // 生成歯車軸の存在チェック
                if (retval == CommonConst.DataCheckErrorType.OK)
                {
                    // Rejects master numbers not listed in CommonConst.AXIS_NO before
                    // CheckUnusedAxis tries to resolve them to axes.
                    retval = CheckInRangeAxisNo(ref p_axisIndex);
                }

                // 未使用軸の同期先設定
                if (retval == CommonConst.DataCheckErrorType.OK)
                {
                    // Requires each positive master to resolve to an axis, to be a different axis,
                    // and not to follow a master of its own.
                    retval = CheckUnusedAxis(ref p_axisIndex);
                }

                // 補助グループの同期先設定
                if (retval == CommonConst.DataCheckErrorType.OK)
                {
                    // Rejects an axis that belongs to a supplement group and also has a master,
                    // and re-checks master numbers through AxisNoUseCheck.
                    retval = CheckSupplementGroupSlaveAxis(ref p_axisIndex);
                }

                if (retval == CommonConst.DataCheckErrorType.OK)
                {
                    // Looks up each clutch-enabled axis's trigger and edge combination in
                    // CLUTCHOFF_BY_PHASE_DICTIONARY.
                    retval = CheckClutchOffByPhase(ref p_axisIndex);
                }

                if (retval == CommonConst.DataCheckErrorType.OK)
                {
                    // Last in the chain: an axis that has a master must have AxisType 0.
                    retval = CheckAxisType(ref p_axisIndex);
                }
            }
            catch (Exception e)
            {
                // The exception goes to CommonFunc.ProcException and is not rethrown. The caller
                // only sees ANY_EXCEPTION, which still gets a message below, using p_axisIndex if
                // a check had already set one.
                CommonFunc.ProcException(e, true);
                retval = CommonConst.DataCheckErrorType.ANY_EXCEPTION;
            }

            if (retval != CommonConst.DataCheckErrorType.OK)
            {
                // Every failure, ANY_EXCEPTION included, gets a message. For the error types whose
                // text names an axis, p_axisIndex must be a valid list index at this point.
                SetErrMessage(retval, p_axisIndex);
            }

            return retval;
        }

        /// <summary>
        /// 未使用軸の同期先設定
        /// </summary>
        /// <param name="p_axisIndex">エラーのあった軸番号</param>
        /// <returns></returns>
        public CommonConst.DataCheckErrorType CheckUnusedAxis(ref int p_axisIndex)
        {
            // Walks the axes in list order and stops at the first axis whose positive master
            // number fails one of three tests. The master must resolve through GetMainAxis, must
            // be a different axis, and must not itself have a positive master. Example: an axis
            // with master 1, where axis 1 follows master 2, gets MASTER_HAS_OTHER_MASTER, because
            // masters cannot be chained.
            try
            {
                // 未使用軸に同期先が設定されていた場合
                for (int i = 0; i < App.Doc.AxisList.Count; i++)
                {
                    if (App.Doc.AxisList[i].SynchronismParameter.MasterAxisNo != 0)
                    {
                        int masterAxisNo = App.Doc.AxisList[i].SynchronismParameter.MasterAxisNo;
                        // The outer test already excludes 0, so this one only filters out negative
                        // master numbers, which skip all three tests.
                        if (masterAxisNo > 0)
                        {
                            Axis masterAxis = null;

                            // A null result from GetMainAxis is reported as MASTER_NOT_EXISTS for
                            // the following axis, not for the master.
                            App.Doc.AxisList.GetMainAxis(masterAxisNo, out masterAxis);

                            if (masterAxis == null)
                            {
                                p_axisIndex = i;
                                return CommonConst.DataCheckErrorType.MASTER_NOT_EXISTS;
                            }

                            // Compares axis numbers, not list positions: an axis whose master
                            // number equals its own No is rejected.
                            if (App.Doc.AxisList[i].No == masterAxis.No)
                            {
                                p_axisIndex = i;
                                return CommonConst.DataCheckErrorType.MASTER_SAME_MYSELF;
                            }

                            // Only one level is allowed. The master's own MasterAxisNo must be 0
                            // or negative.
                            if (masterAxis.SynchronismParameter.MasterAxisNo > 0)
                            {
                                p_axisIndex = i;
                                return CommonConst.DataCheckErrorType.MASTER_HAS_OTHER_MASTER;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The caller treats this like any other failure and skips the remaining checks.
                CommonFunc.ProcException(e, true);
                return CommonConst.DataCheckErrorType.ANY_EXCEPTION;
            }

            // Reached only when every axis with a positive master passed all three tests, or when
            // the list is empty.
            return CommonConst.DataCheckErrorType.OK;
        }

        /// <summary>
        /// 補助グループの同期先設定
        /// </summary>
        /// <param name="p_axisIndex">エラーのあった軸番号</param>
        /// <returns></returns>
        public CommonConst.DataCheckErrorType CheckSupplementGroupSlaveAxis(ref int p_axisIndex)
        {
            // Checks every axis, not only those with a master. It first reads the supplement group
            // number. If the axis has a positive master, AxisNoUseCheck must return 0 for that
            // number, and the axis must not be in a group. Example: an axis in group 2 with master
            // 5 fails with GROUP_MEMBER_HAS_MASTER, while the same axis with no group (number 0)
            // passes.
            try
            {
                // 補助グループが設定されている場合は同期先設定不可
                for (int i = 0; i < App.Doc.AxisList.Count; i++)
                {
                    // GetUsedAxisGroupNumber returns 0 or a positive number on success and -1 only
                    // when reading the group threw. A negative value here is therefore reported as
                    // GROUP_NUMBER_OUT_OF_RANGE.
                    int groupNumber = this.GetUsedAxisGroupNumber(i);

                    if (groupNumber < 0)
                    {
                        p_axisIndex = i;
                        return CommonConst.DataCheckErrorType.GROUP_NUMBER_OUT_OF_RANGE;
                    }

                    int masterAxisNo = App.Doc.AxisList[i].SynchronismParameter.MasterAxisNo;

                    if (masterAxisNo > 0)
                    {
                        // Any non-zero result from AxisNoUseCheck maps to MASTER_NOT_EXISTS, the
                        // same code CheckUnusedAxis uses for an unresolved master.
                        if (App.Doc.AxisList.AxisNoUseCheck(masterAxisNo) != 0)
                        {
                            p_axisIndex = i;
                            return CommonConst.DataCheckErrorType.MASTER_NOT_EXISTS;
                        }

                        // CheckUsedMasterAxisNum returns false both when the axis has a group and
                        // a master and when it throws, so both cases surface as
                        // GROUP_MEMBER_HAS_MASTER.
                        if (!this.CheckUsedMasterAxisNum(i, groupNumber))
                        {
                            p_axisIndex = i;
                            return CommonConst.DataCheckErrorType.GROUP_MEMBER_HAS_MASTER;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CommonFunc.ProcException(e, true);
                return CommonConst.DataCheckErrorType.ANY_EXCEPTION;
            }

            // Every axis passed: no group number was negative, and no grouped axis has a positive
            // master.
            return CommonConst.DataCheckErrorType.OK;
        }

        /// <summary>
        /// 軸の割付グループの取得
        /// </summary>
        /// <param name="p_axisIndex">エラーのあった軸番号</param>
        /// <returns></returns>
        public int GetUsedAxisGroupNumber(int p_axisIndex)
        {
            // -1 is returned only if reading the axis throws, including for an index outside the
            // list. Callers rely on this to tell an error apart from "no group" (0).
            int ret = -1;

            try
            {
                // A missing group object and a group numbered 0 or below both count as "no group"
                // and map to 0. A successful result is therefore never negative.
                if ((App.Doc.AxisList[p_axisIndex].SupplementGroup == null) || (App.Doc.AxisList[p_axisIndex].SupplementGroup.No <= 0))
                {
                    ret = 0;
                }
                else
                {
                    ret = App.Doc.AxisList[p_axisIndex].SupplementGroup.No;
                }
            }
            catch (Exception e)
            {
                // The exception is not rethrown, and ret keeps -1.
                CommonFunc.ProcException(e, true);
            }

            return ret;
        }

        /// <summary>
        /// 使用されている軸の同期先が設定されているかを判定
        /// </summary>
        /// <param name="p_axisIndex">エラーのあった軸番号</param>
        /// <returns></returns>
        public bool CheckUsedMasterAxisNum(int p_axisIndex, int p_groupNumber)
        {
            try
            {
                // Returns true (allowed) unless the axis is in a group (p_groupNumber above 0) and
                // has a non-zero master number, negative included. Examples: group 0 with master 4
                // gives true; group 1 with master 0 gives true; group 1 with master 4 gives false.
                int masterAxisNo = App.Doc.AxisList[p_axisIndex].SynchronismParameter.MasterAxisNo;

                if ((p_groupNumber > 0) && (masterAxisNo != 0))
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                // Returning false here makes CheckSupplementGroupSlaveAxis report
                // GROUP_MEMBER_HAS_MASTER rather than ANY_EXCEPTION.
                CommonFunc.ProcException(e, true);
                return false;
            }
        }

        /// <summary>
        /// エラーメッセージ設定
        /// </summary>
        /// <param name="errorType"></param>
        /// <param name="axisIndex"></param>
        private void SetErrMessage(CommonConst.DataCheckErrorType errorType, int axisIndex)
        {
            // Most cases build the same two-line text: the group error header formatted with the
            // failing axis's Name, a newline, then the specific message. These cases index
            // AxisList with axisIndex directly. Error types without a case, such as OK, leave
            // m_ErrMessage unchanged.
            switch (errorType)
            {
                case CommonConst.DataCheckErrorType.MASTER_NOT_EXISTS:
                    {
                        //エラーメッセージ：{0}の生成歯車グループ情報で\nエラーがあります？
                        //エラーメッセージ：同期元の駆動軸が存在しません。
                        m_ErrMessage =
                            string.Format(TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG10, App.Doc.AxisList[axisIndex].Name) + "\n" +
                            TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG11;
                    }
                    break;
                // Raised by CheckInRangeAxisNo when a master number is not listed in
                // CommonConst.AXIS_NO.
                case CommonConst.DataCheckErrorType.MASTER_NOT_EXISTS_OUT_OF_RANGE:
                    {
                        //エラーメッセージ：{0}の生成歯車グループ情報で\nエラーがあります？
                        //エラーメッセージ：同期元の駆動軸がパラメータで定義されているネットワーク番号の範囲内にありません。
                        m_ErrMessage =
                            string.Format(TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG10, App.Doc.AxisList[axisIndex].Name) + "\n" +
                            TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG15;
                    }
                    break;
                case CommonConst.DataCheckErrorType.MASTER_SAME_MYSELF:
                    {
                        //エラーメッセージ：{0}の生成歯車グループ情報で\nエラーがあります？
                        //エラーメッセージ：駆動軸が自分自身となっています。
                        m_ErrMessage =
                            string.Format(TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG10, App.Doc.AxisList[axisIndex].Name) + "\n" +
                            TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG12;
                    }
                    break;
                // Raised by CheckUnusedAxis when the master itself has a master.
                case CommonConst.DataCheckErrorType.MASTER_HAS_OTHER_MASTER:
                    {
                        //エラーメッセージ：{0}の生成歯車グループ情報で\nエラーがあります？
                        //エラーメッセージ：複数の軸を同期元に設定出来ません。
                        m_ErrMessage =
                            string.Format(TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG10, App.Doc.AxisList[axisIndex].Name) + "\n" +
                            TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG04;
                    }
                    break;
                case CommonConst.DataCheckErrorType.GROUP_NUMBER_OUT_OF_RANGE:
                    {
                        //エラーメッセージ：{0}の生成歯車グループ情報で\nエラーがあります？
                        //エラーメッセージ：設定出来ないグループ番号を指定しています。
                        m_ErrMessage =
                            string.Format(TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG10, App.Doc.AxisList[axisIndex].Name) + "\n" +
                            TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG13;
                    }
                    break;
                // Raised when an axis in a supplement group also has a master, or when that test
                // threw.
                case CommonConst.DataCheckErrorType.GROUP_MEMBER_HAS_MASTER:
                    {
                        //エラーメッセージ：{0}の生成歯車グループ情報で\nエラーがあります？
                        //エラーメッセージ：従動軸にはグループが設定出来ないよう変更してください。
                        m_ErrMessage =
                            string.Format(TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG10, App.Doc.AxisList[axisIndex].Name) + "\n" +
                            TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG14;
                    }
                    break;
                // MSG01 is two resource strings joined with no separator between them.
                case CommonConst.DataCheckErrorType.DIFFERENCE_VALUE_OUT_OF_RANGE:
                    {
                        // エラーメッセージ：{0}の生成歯車グループ情報で\nエラーがあります？
                        // エラーメッセージ:補正差分に対応するまで、ペアリングで使用することはできません。
                        m_ErrMessage = 
                            string.Format(TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG10, App.Doc.AxisList[axisIndex].Name) + "\n" +
                            TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG01;
                    }
                    break;

                // This text has no axis header, so the failing axis is known only through the
                // returned index.
                case CommonConst.DataCheckErrorType.IRREGULAR_CLUTCH_CONDINATION:
                    {
                        // エラーメッセージ: [CLR-SEL=OFF、CLR-POS=OFF]を選択した時のみ[CLR-PH]=DISABLEは選択できません。
                        //                   [CLR-SEL=ON、CLR-POS=OFF]を選択した時のみ[CLR-PH]=RISING EDGEは選択できません。

                        m_ErrMessage = TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG16;
                    }
                    break;
                // This is the only case that allows axisIndex -1; the header is then formatted
                // with an empty name.
                case CommonConst.DataCheckErrorType.ANY_EXCEPTION:
                    {
                        //エラーメッセージ：{0}の生成歯車グループ情報で\nエラーがあります？
                        m_ErrMessage =
                            string.Format(TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG10, (axisIndex >= 0) ? App.Doc.AxisList[axisIndex].Name : string.Empty);
                    }
                    break;
                // Shown without an axis name, although CheckSyncGroupNumLimit sets the index to
                // the first axis that has a master.
                case CommonConst.DataCheckErrorType.SYNC_GROUP_NUM_LIMIT_OVER:
                    {
                        // ■エラーメッセージ:生成歯車軸数が5本になると、32本生成歯車グループ割り付けを使用できなくなります。
                        m_ErrMessage = TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG17;
                    }
                    break;
                // Raised by CheckAxisType for an axis with a master whose AxisType is not 0.
                case CommonConst.DataCheckErrorType.AXISTYPE_NOT_SERVO:
                    {
                        // エラーメッセージ：{0}の生成歯車グループ情報でエラーがあります。
                        //                   従動軸にはサーボ軸以外の軸タイプは選択できないよう変更してください。
                        m_ErrMessage = string.Format(TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG10, App.Doc.AxisList[axisIndex].Name) + "\n" +
                                        TSYNCGROUP_MESSAGE.IDS_OPE_GROUP_MSG18;
                    }
                    break;
            }

        }

        /// <summary>
        /// 生成歯車軸が存在するか
        /// </summary>
        /// <returns></returns>
        private bool IsExistSyncGroup()
        {
            // Returns true at the first axis with a non-null SynchronismParameter and a non-zero
            // master number, negative numbers included. An empty list returns false, and
            // SyncGroupDataCheck then accepts the document without further checks.
            SynchronismParameter syncParam;
            for (int i = 0; i < App.Doc.AxisList.Count; i++)
            {
                syncParam = App.Doc.AxisList[i].SynchronismParameter;
                if (syncParam != null && syncParam.MasterAxisNo != 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// クラッチOFF条件が自動生成クラッチOFFダイアログの定義と一致するかを判定する
        /// </summary>
        /// <param name="p_axisIndex"></param>
        /// <returns></returns>
        private CommonConst.DataCheckErrorType CheckClutchOffByPhase(ref int p_axisIndex)
        {
            // Checks only axes whose SynchronismParameter exists and whose clutch is in use. The
            // four clutch trigger and edge settings plus the electronic cam flag form a key into
            // CLUTCHOFF_BY_PHASE_DICTIONARY. An axis fails only when its key is present with a
            // non-zero value; combinations missing from the table pass. There is no catch here, so
            // a null ClutchSetting or ElectronicCamSetting throws to SyncGroupDataCheck.
            for (int i = 0; i < App.Doc.AxisList.Count; i++)
            {
                var syncParameter = App.Doc.AxisList[i].SynchronismParameter;

                if (syncParameter == null || syncParameter.ClutchSetting.IsUse == false)
                {
                    continue;
                }

                // Overwritten by TryGetValue, which yields 0 when the key is missing, so a missing
                // key never counts as an error.
                int errCode = 0;

                // Tuple compares its items by value, so this newly built key matches the table
                // entry holding the same five values.
                var setting = new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(
                    syncParameter.ClutchSetting.OnTrigger, 
                    syncParameter.ClutchSetting.OnEdgeSelect, 
                    syncParameter.ClutchSetting.OffTrigger, 
                    syncParameter.ClutchSetting.OffEdgeSelect,
                    syncParameter.ElectronicCamSetting.IsUse);

                // ペアリング送り関連パラメータの一致を判定
                if (CLUTCHOFF_BY_PHASE_DICTIONARY.TryGetValue(setting, out errCode) && errCode != 0)
                {
                    // Only the first failing axis in list order is reported.
                    p_axisIndex = i;
                    return CommonConst.DataCheckErrorType.IRREGULAR_CLUTCH_CONDINATION;
                }
            }

            return CommonConst.DataCheckErrorType.OK;
        }

        /// <summary>
        /// Maps each combination of on trigger, on edge, off trigger, off edge and electronic cam
        /// use to 0 (accepted) or -1 (rejected). All 36 entries use RequestIOClutchOn as the on
        /// trigger. The nine -1 entries are exactly those with IOandClutchAfterPhase as off trigger
        /// and the cam flag false, for every on edge and off edge. Example: Level,
        /// IOandClutchAfterPhase, RisingEdge with cam false gives -1 and
        /// IRREGULAR_CLUTCH_CONDINATION, while the same settings with cam true give 0.
        /// </summary>
        private readonly Dictionary<Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>, int> CLUTCHOFF_BY_PHASE_DICTIONARY =
               new Dictionary<Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>, int>
        {
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.Disable, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.Disable, false), 0},   // 自動生成クラッチOFF

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, false), 0},   // 自動生成クラッチOFF

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, false), 0},   // 自動生成クラッチOFF

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.Disable, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.Disable, false), -1}, // 自動生成クラッチOFF対象外

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, false), -1}, // 自動生成クラッチOFF対象外

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.Level, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, false), -1}, // 自動生成クラッチOFF対象外


            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.Disable, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.Disable, false), 0},   // 自動生成クラッチOFF

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, true), 0},  // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, false), 0}, // 自動生成クラッチOFF

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, false), 0}, // 自動生成クラッチOFF

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.Disable, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.Disable, false), -1}, // 自動生成クラッチOFF対象外

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, true), 0},  // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, false), -1}, // 自動生成クラッチOFF対象外

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.RisingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, false), -1}, // 自動生成クラッチOFF対象外

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.Disable, true), 0}, //  自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.Disable, false), 0},  // 自動生成クラッチOFF

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, true), 0}, //  自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, false), 0}, //  自動生成クラッチOFF

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.RequestIOClutchOff, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, false), 0}, // 自動生成クラッチOFF

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.Disable, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.Disable, false), -1}, // 自動生成クラッチOFF対象外

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.RisingEdge, false), -1}, // 自動生成クラッチOFF対象外

            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, true), 0}, // 自動生成クラッチOFF
            {new Tuple<ClutchSetting.ClutchOnTrigger, ClutchSetting.ClutchOnEdgeSelect, ClutchSetting.ClutchOffTrigger, ClutchSetting.ClutchOffEdgeSelect, bool>(ClutchSetting.ClutchOnTrigger.RequestIOClutchOn, ClutchSetting.ClutchOnEdgeSelect.FallingEdge, ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase, ClutchSetting.ClutchOffEdgeSelect.FallingEdge, false), -1}, // 自動生成クラッチOFF対象外
        };

        /// <summary>
        /// Accepts a DifferenceValue from 0 to 65535 inclusive on every axis that has a
        /// SynchronismParameter, and skips axes without one. The first axis outside that range,
        /// such as -1 or 65536, is reported as DIFFERENCE_VALUE_OUT_OF_RANGE.
        /// </summary>
        private CommonConst.DataCheckErrorType CheckDifference(ref int p_axisIndex)
        {
            for (int i = 0; i < App.Doc.AxisList.Count; i++)
            {
                var axis = App.Doc.AxisList[i];
                if (axis.SynchronismParameter != null)
                {
                    if (axis.SynchronismParameter.DifferenceValue < 0 || 65535 < axis.SynchronismParameter.DifferenceValue)
                    {
                        p_axisIndex = i;
                        return CommonConst.DataCheckErrorType.DIFFERENCE_VALUE_OUT_OF_RANGE;
                    }
                }
            }

            // Every axis with a SynchronismParameter has a value within 0 to 65535.
            return CommonConst.DataCheckErrorType.OK;
        }

        /// <summary>
        /// 生成歯車に設定されている軸が存在することを判定
        /// </summary>
        /// <param name="p_axisIndex"></param>
        /// <returns></returns>
        private CommonConst.DataCheckErrorType CheckInRangeAxisNo(ref int p_axisIndex)
        {
            // Each non-zero master number must appear in CommonConst.AXIS_NO. The test is a
            // membership search, not a range comparison, so a number lying between two listed
            // values but not itself listed is rejected. Negative master numbers are checked here
            // too, unlike in CheckUnusedAxis.
            for (int i = 0; i < App.Doc.AxisList.Count; i++)
            {
                var axis = App.Doc.AxisList[i];
                // Axes without a SynchronismParameter or without a master are skipped rather than
                // treated as errors.
                if (axis.SynchronismParameter != null &&
                    axis.SynchronismParameter.MasterAxisNo != 0)
                {
                    if (!CommonConst.AXIS_NO.Any(p => (p == axis.SynchronismParameter.MasterAxisNo)))
                    {
                        p_axisIndex = i;
                        return CommonConst.DataCheckErrorType.MASTER_NOT_EXISTS_OUT_OF_RANGE;
                    }
                }
            }
            // All master numbers in use are members of CommonConst.AXIS_NO.
            return CommonConst.DataCheckErrorType.OK;
        }

        /// <summary>
        /// 生成歯車グループ軸　同時設定上限数チェック
        /// </summary>
        private CommonConst.DataCheckErrorType CheckSyncGroupNumLimit(ref int p_axisIndex)
        {
            //基本機種は8軸
            switch(App.KISYU_CD)
            {
            // The limit applies to the number of distinct positive master numbers, not to the
            // number of following axes. Twenty axes all following axis 1 count as 1, while nine
            // axes each following a different master count as 9 and exceed this case's limit of 8.
            case CommonConst.TKISYU_CD.AFP7MC16EC:
                // Where drops 0 and negative numbers, and Distinct removes repeated masters before
                // counting. There is no null check or catch here, so a null SynchronismParameter
                // throws to SyncGroupDataCheck.
                if (App.Doc.AxisList
                .Where(x => (x as Axis).SynchronismParameter.MasterAxisNo > 0)
                .Select(x => (x as Axis).SynchronismParameter.MasterAxisNo).Distinct().Count() > 8)
                {
                    // The reported index is the first axis in list order with a positive master,
                    // not the master that pushed the count over the limit. FindIndex cannot return
                    // -1 here, because the count was above zero.
                    p_axisIndex = App.Doc.AxisList
                        .ToList()
                        .FindIndex(x => (x as Axis).SynchronismParameter.MasterAxisNo > 0);
                    return CommonConst.DataCheckErrorType.SYNC_GROUP_NUM_LIMIT_OVER;
                }
                break;

            // Same distinct-master count, with a limit of 16.
            case CommonConst.TKISYU_CD.AFP7MC32EC:

            //ガイド付き機種は16軸
            if(App.Doc.AxisList
                .Where(x => (x as Axis).SynchronismParameter.MasterAxisNo > 0)
                .Select(x => (x as Axis).SynchronismParameter.MasterAxisNo).Distinct().Count() > 16)
            {
                p_axisIndex = App.Doc.AxisList
                    .ToList()
                    .FindIndex(x => (x as Axis).SynchronismParameter.MasterAxisNo > 0);
                return CommonConst.DataCheckErrorType.SYNC_GROUP_NUM_LIMIT_OVER;
            }
            break;

            // Same distinct-master count, with a limit of 32.
            case CommonConst.TKISYU_CD.AFP7MC64EC:
                                        
            //サーボフル機種は32軸
            if(App.Doc.AxisList
                .Where(x => (x as Axis).SynchronismParameter.MasterAxisNo > 0).Select(x => (x as Axis).SynchronismParameter.MasterAxisNo).Distinct().Count() > 32)
            {
                p_axisIndex = App.Doc.AxisList
                    .ToList()
                    .FindIndex(x => (x as Axis).SynchronismParameter.MasterAxisNo > 0);
                return CommonConst.DataCheckErrorType.SYNC_GROUP_NUM_LIMIT_OVER;
            }
            break;
            }
            // Model codes without a case in the switch have no limit and always pass.
            return CommonConst.DataCheckErrorType.OK;
        }

        /// <summary>
        /// 従動軸にはサーボ軸以外の軸タイプは選択できないこと
        /// </summary>
        /// <param name="p_axisIndex"></param>
        /// <returns></returns>
        private CommonConst.DataCheckErrorType CheckAxisType(ref int p_axisIndex)
        {
            // Any axis with a non-zero master number, negative included, must have AxisType 0; the
            // first that does not yields AXISTYPE_NOT_SERVO. Unlike IsExistSyncGroup, this loop
            // does not null-check SynchronismParameter. A null value throws, is caught below, and
            // is returned as ANY_EXCEPTION.
            try
            {

                for (int i = 0; i < App.Doc.AxisList.Count; i++)
                {
                    // Axes without a master pass whatever their AxisType.
                    if (App.Doc.AxisList[i].SynchronismParameter.MasterAxisNo != 0 &&
                        App.Doc.AxisList[i].AxisType != 0)
                    {
                        p_axisIndex = i;
                        return CommonConst.DataCheckErrorType.AXISTYPE_NOT_SERVO;
                    }
                }
            }
            catch (Exception e)
            {
                // Converted to ANY_EXCEPTION, so the caller still produces a message for it.
                CommonFunc.ProcException(e, true);
                return CommonConst.DataCheckErrorType.ANY_EXCEPTION;
            }


            // Every axis that has a master has AxisType 0.
            return CommonConst.DataCheckErrorType.OK;
        }

        #endregion
    }
}
