/*
 * Validates the synchronisation settings of every axis in App.Doc.AxisList and reports the first
 * setting that fails, together with a localised message that names it. CheckConsistencyAll walks
 * the axes and CheckAxisSyncParameter walks the SyncParamItemID values in order. For each item,
 * CheckAxisSyncParameterItem asks GetItemType whether the item applies to that axis, GetItemValue
 * for its boxed value, and IsItemRange for the verdict. IsItemRange uses GetItemRange for numeric
 * limits and IsIncludeValueInSelectableElements for choice lists. On the first failure
 * SetErrMessage builds the text from the TSyncParamItemName resource strings and stores it in the
 * instance field exposed by ErrMessage. Most steps catch their own exceptions, report them through
 * CommonFunc.ProcException and turn them into a failure or a skip.
 */
using System;
using System.Text;
using System.Windows;
using CMIntegrator.Models;

namespace CMIntegrator.Common
{
    /// <summary>
    /// 同期軸パラメータ設定データチェッククラス
    /// </summary>
    public class SyncParamDatCheck
    {
        #region [Struct]

        /// <summary>
        /// 同期パラメータ項目名
        /// </summary>
        public struct TSyncParamItemName
        {
            /// <summary>
            /// エラーメッセージ末尾文言
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME00_00 = Properties.Resources.DM0000_04_00060;

            /// <summary>
            /// 項目名：[同期マスタ選択][減速停止設定]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME01_00 = Properties.Resources.DM5001_04_01170;

            /// <summary>
            /// 項目名：[減速停止設定][停止方式選択]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME01_01 = Properties.Resources.DM5001_04_01150;

            /// <summary>
            /// 項目名：[減速停止設定][停止時間]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME01_02 = Properties.Resources.DM5001_04_01140;

            /// <summary>
            /// 項目名：[電子ギア制御設定][同期制御出力選択]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME02_00 = Properties.Resources.DM5001_04_01210;

            /// <summary>
            /// 項目名：[電子ギア制御設定][ギア比分子]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME02_01 = Properties.Resources.DM5001_04_01180;

            /// <summary>
            /// 項目名：[電子ギア制御設定][ギア比分母]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME02_02 = Properties.Resources.DM5001_04_01190;

            /// <summary>
            /// 項目名：[電子ギア制御設定][ギア比変更時間]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME02_03 = Properties.Resources.DM5001_04_01200;

            /// <summary>
            /// 項目名：[クラッチ制御設定][同期制御出力選択]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_00 = Properties.Resources.DM5001_04_01130;

            /// <summary>
            /// 項目名：[クラッチ制御設定][締結設定][締結トリガ選択]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_01 = Properties.Resources.DM5001_04_01110;

            /// <summary>
            /// 項目名：[クラッチ制御設定][締結設定][開始エッジ]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_02 = Properties.Resources.DM5001_04_01070;

            /// <summary>
            /// 項目名：[クラッチ制御設定][締結設定][締結方式]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_04 = Properties.Resources.DM5001_04_01120;

            /// <summary>
            /// 項目名：[クラッチ制御設定][締結設定][クラッチ開スリップ動作]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_05 = Properties.Resources.DM5001_04_01100;

            /// <summary>
            /// 項目名：[クラッチ制御設定][締結設定][スリップ時間]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_06 = Properties.Resources.DM5001_04_01090;

            /// <summary>
            /// 項目名：[クラッチ制御設定][締結設定][スリップカーブ]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_08 = Properties.Resources.DM5001_04_01080;

            /// <summary>
            /// 項目名：[クラッチ制御設定][解除設定][解除トリガ選択]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_20 = Properties.Resources.DM5001_04_01040;

            /// <summary>
            /// 項目名：[クラッチ制御設定][解除設定][終了位相比率]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_21 = Properties.Resources.DM5001_04_01050;

            /// <summary>
            /// 項目名：[クラッチ制御設定][解除設定][終了エッジ]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_22 = Properties.Resources.DM5001_04_01000;

            /// <summary>
            /// 項目名：[クラッチ制御設定][解除設定][解除方式]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_24 = Properties.Resources.DM5001_04_01060;

            /// <summary>
            /// 項目名：[クラッチ制御設定][解除設定][クラッチ締スリップ動作]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_25 = Properties.Resources.DM5001_04_01030;

            /// <summary>
            /// 項目名：[クラッチ制御設定][解除設定][スリップ時間]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_26 = Properties.Resources.DM5001_04_01020;

            /// <summary>
            /// 項目名：[クラッチ制御設定][解除設定][スリップカーブ]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME03_28 = Properties.Resources.DM5001_04_01010;

            /// <summary>
            /// 項目名：[電子カム制御設定][同期制御出力選択]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME04_00 = Properties.Resources.DM5001_04_00990;

            /// <summary>
            /// 項目名：[電子カム制御設定][カム制御同期マスタ周期]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME04_01 = Properties.Resources.DM5001_04_00950;

            /// <summary>
            /// 項目名：[電子カム制御設定][カム選択番号]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME04_02 = Properties.Resources.DM5001_04_00960;

            /// <summary>
            /// 項目名：[電子カム制御設定][カムストローク]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME04_03 = Properties.Resources.DM5001_04_00940;

            /// <summary>
            /// 項目名：[電子カム制御設定][進角補正]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME04_04 = Properties.Resources.DM5001_04_01710;

            /// <summary>
            /// 項目名：[進遅角補正基準量]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME04_05 = Properties.Resources.DM5001_04_01720;

            /// <summary>
            /// 項目名：[進遅角補正基準速度]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME04_06 = Properties.Resources.DM5001_04_00970;

            /// <summary>
            /// 項目名：[進遅角補正変更時間]
            /// </summary>
            public static readonly String
                IDS_SYNC_PARAM_ITEMNAME04_07 = Properties.Resources.DM5001_04_01730;
        }
        #endregion

        #region [Enum]
        /// <summary>
        /// 同期パラメータ項目ID
        /// </summary>
        public enum SyncParamItemID
        {
            #region [同期設定]

            /// <summary>
            /// 同期マスタ選択
            /// </summary>
            SyncMasterSelect = 0,
            #endregion

            #region [減速停止設定]

            /// <summary>
            /// 停止方式選択
            /// </summary>
            DecStopSystem,

            /// <summary>
            /// 停止時間
            /// </summary>
            DecStopTime,
            #endregion

            #region [電子ギア制御設定]

            /// <summary>
            /// 同期制御出力選択
            /// </summary>
            SyncOutputSelectGear,

            /// <summary>
            /// ギア比分子
            /// </summary>
            GearElement,

            /// <summary>
            /// ギア比分母
            /// </summary>
            GearDenominator,

            /// <summary>
            /// ギア比変更時間
            /// </summary>
            GearChgTime,
            #endregion

            #region [クラッチ制御設定]

            /// <summary>
            /// 同期制御出力選択
            /// </summary>
            SyncOutputSelectClutch,

            /// <summary>
            /// 締結トリガ選択
            /// </summary>
            ClutchOnTrig,

            /// <summary>
            /// 開始エッジ
            /// </summary>
            ClutchOnEdg,

            /// <summary>
            /// 締結方式
            /// </summary>
            ClutchOnMethod,

            /// <summary>
            /// クラッチ開スリップ動作
            /// </summary>
            ClutchOnSlipSystem,

            /// <summary>
            /// スリップ時間
            /// </summary>
            ClutchOnSlipTime,

            /// <summary>
            /// スリップカーブ
            /// </summary>
            ClutchOnSlipCurve,

            /// <summary>
            /// 解除トリガ選択
            /// </summary>
            ClutchOffTrig,

            /// <summary>
            /// 終了位相比率
            /// </summary>
            ClutchOffPhaseRatio,

            /// <summary>
            /// 終了エッジ
            /// </summary>
            ClutchOffEdg,

            /// <summary>
            /// 解除方式
            /// </summary>
            ClutchOffMethod,

            /// <summary>
            /// クラッチ締スリップ動作
            /// </summary>
            ClutchOffSlipSystem,

            /// <summary>
            /// スリップ時間
            /// </summary>
            ClutchOffSlipTime,

            /// <summary>
            /// スリップカーブ
            /// </summary>
            ClutchOffSlipCurve,
            #endregion

            #region [電子カム制御設定]

            /// <summary>
            /// 同期制御出力選択
            /// </summary>
            SyncOutputSelectCam,

            /// <summary>
            /// カム制御同期マスタ周期
            /// </summary>
            CamCtrlSyncMstCycle,

            /// <summary>
            /// カム選択番号
            /// </summary>
            CamPatternUsedNum,

            /// <summary>
            /// カムストローク
            /// </summary>
            CamStroke,

            /// <summary>
            /// 進角補正
            /// </summary>
            IsAdvanceAngleCorrectionUse,

            /// <summary>
            /// 進遅角補正基準量
            /// </summary>
            AdvanceAngleCorrectionReferenceAmount,

            /// <summary>
            /// 進遅角補正基準速度
            /// </summary>
            AdvanceAngleCorrectionReferenceSpeed,

            /// <summary>
            /// 進遅角補正変更時間
            /// </summary>
            AdvanceAngleCorrectionChangeTime,
            #endregion
        }
        #endregion

        #region [Field]
        /// <summary>
        /// エラーメッセージ格納用
        /// </summary>
        private string m_ErrMessage = string.Empty;
        #endregion

        #region [Property]
        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrMessage
        {
            // Stays the empty string until a check fails. SetErrMessage writes it only while it is
            // still empty, so on an instance reused for several runs the first stored message is
            // kept, even if a later run fails on another item. After a -1 caused by an exception
            // rather than by a failing item, it can still be empty.
            get { return m_ErrMessage; }
        }
        #endregion

        #region [Action]

        /// <summary>
        /// 同期軸パラメータのチェック
        /// </summary>
        /// <param name="p_errorAxisIndex">エラー軸インデックス</param>
        /// <param name="p_errorParamID">エラー同期軸パラメータID</param>
        /// <param name="p_isEnableFirmDiffCheck">ファーム差数チェック可否設定値</param>
        /// <returns>結果状態(0:正常終了、-1:異常終了)</returns>
        public int CheckConsistencyAll(out int p_errorAxisIndex, out int p_errorParamID, bool p_isEnableFirmDiffCheck)
        {
            // 戻り値
            int ret = 0;
            // エラー軸インデックス
            p_errorAxisIndex = -1;
            // エラー同期軸パラメータID
            p_errorParamID = -1;

            // Axes are checked in list order from index 0, and the loop ends at the first axis
            // with a failing item, so each call reports at most one axis and one item. With three
            // axes where axis 1 fails, axis 2 is never examined and the outputs become 1 and that
            // item's ID. An empty AxisList skips the loop and returns 0 with both outputs still
            // -1.
            try
            {
                // 全軸で同期パラメータのチェック処理を繰り返す
                for (int axisIndex = 0; axisIndex < App.Doc.AxisList.Count; axisIndex++)
                {
                    // エラー同期パラメータID
                    int paramID = 0;

                    // 同期パラメータのチェック
                    if (CheckAxisSyncParameter(axisIndex, out paramID, p_isEnableFirmDiffCheck) != 0)
                    {
                        // エラーがあったため、チェック終了
                        // 戻り値
                        ret = -1;
                        // エラー軸インデックス
                        p_errorAxisIndex = axisIndex;
                        // エラー同期軸パラメータID
                        p_errorParamID = paramID;
                        // Leaving here keeps the first failure. Without the break, a later failing
                        // axis would overwrite the reported index and ID. The stored message would
                        // still name the earlier item, because SetErrMessage writes only into an
                        // empty message.
                        break;
                    }
                }

                // 正常終了
                return ret;
            }
            catch (Exception ex)
            {
                // 異常終了
                CommonFunc.ProcException(ex, true);
                // Reached only if the loop itself throws, for example while reading
                // App.Doc.AxisList. Every assignment to the outputs is followed directly by break
                // and return, so in this path both outputs are still -1 and no specific item is
                // identified.
                return -1;
            }
        }

        /// <summary>
        /// 同期パラメータのチェック
        /// </summary>
        /// <param name="p_axisIndex">軸インデックス</param>
        /// <param name="p_paramItemID">同期軸パラメータID</param>
        /// <param name="p_isEnableFirmDiffCheck">ファーム差数チェック可否設定値</param>
        /// <returns>結果状態(0:正常終了、-1:異常終了)</returns>
        private int CheckAxisSyncParameter(int p_axisIndex, out int p_paramItemID, bool p_isEnableFirmDiffCheck)
        {
            // Starts at 0, so an axis where every item is skipped or passes counts as valid, and
            // p_paramItemID stays -1 in that case.
            int ret = 0;
            // 同期パラメータID
            p_paramItemID = -1;

            // Enum.GetValues returns the members sorted by value, which here is declaration order
            // from SyncMasterSelect = 0 to AdvanceAngleCorrectionChangeTime. When several items
            // fail on one axis, the earliest wins: a bad DecStopTime is reported before a bad
            // GearElement. SyncMasterSelect is filtered out first, so this class never
            // range-checks the master axis number.
            try
            {
                // 列挙型のループ処理
                foreach (var enumData in Enum.GetValues(typeof(SyncParamItemID)))
                {
                    // 同期パラメータのチェック処理
                    var enumItem = (SyncParamItemID)enumData;
                    // 同期マスタ選択はチェック対象外とする
                    if (enumItem != SyncParamItemID.SyncMasterSelect)
                    {
                        // 対象軸の機能設定値で、設定が可能なパラメータか
                        if (IsEnableParam(enumItem) == true)
                        {
                            // A nonzero result covers both a value that failed its check and an
                            // exception inside CheckAxisSyncParameterItem. Either way, this item
                            // is the one reported.
                            if (CheckAxisSyncParameterItem(p_axisIndex, enumItem, p_isEnableFirmDiffCheck) != 0)
                            {
                                // エラー同期パラメータID
                                p_paramItemID = (int)enumItem;
                                // エラーメッセージの取得
                                SetErrMessage(enumItem, p_isEnableFirmDiffCheck);
                                // The failing ID is passed out as the enum's int position.
                                // Counting from SyncMasterSelect = 0, DecStopSystem is 1,
                                // DecStopTime 2, SyncOutputSelectGear 3 and GearElement 4, so a
                                // bad gear numerator is reported as 4.
                                ret = -1;
                                // Stopping here keeps the reported ID in step with the message
                                // that SetErrMessage has just built for the same item.
                                break;
                            }
                        }
                    }
                }

                // 正常終了
                return ret;
            }
            catch (Exception ex)
            {
                // 異常終了
                CommonFunc.ProcException(ex, true);
                // Reached if the enum walk or the message construction throws. The result is a
                // failure, but p_paramItemID may still be -1.
                return -1;
            }
        }

        /// <summary>
        /// 同期軸パラメータアイテムのチェック
        /// </summary>
        /// <param name="p_axisIndex">軸インデックス</param>
        /// <param name="p_paramID">同期軸パラメータID</param>
        /// <param name="p_isEnableFirmDiffCheck">ファーム差数チェック可否設定値</param>
        /// <returns>結果状態(0:正常終了、-1:異常終了)</returns>
        private int CheckAxisSyncParameterItem(int p_axisIndex, SyncParamItemID p_paramID, bool p_isEnableFirmDiffCheck)
        {
            // Starts at -1, so only a true from IsItemRange turns the result into success. An item
            // whose value or limits cannot be evaluated is therefore a failure rather than a pass.
            int ret = -1;
            try
            {
                // 対象アイテム種別
                CommonConst.ItemType itemType = CommonConst.ItemType.ItemTypeNon;
                // 範囲チェックを行わない項目はチェック対象外とする
                itemType = GetItemType(p_axisIndex, p_paramID);
                // Non and SelNon both mean the item does not apply to this axis under its current
                // flags, so no value is read and the item counts as passing. GetItemType also
                // answers Non when it throws, so a failed type lookup skips the item instead of
                // failing it.
                if (itemType == CommonConst.ItemType.ItemTypeNon ||
                    itemType == CommonConst.ItemType.ItemTypeSelNon)
                {
                    return 0;
                }

                // アイテム値
                object val = GetItemValue(p_paramID, App.Doc.AxisList[p_axisIndex].SynchronismParameter);

                // 範囲チェック
                if (IsItemRange(p_axisIndex, p_paramID, itemType, val, p_isEnableFirmDiffCheck))
                {
                    // IsItemRange returns false both for a value outside its limits or choice list
                    // and when its own lookups or casts throw, so ret stays -1 in both cases.
                    ret = 0;
                }

                // 処理結果を返す
                return ret;
            }
            catch (Exception ex)
            {
                // 異常終了
                CommonFunc.ProcException(ex, true);
                // Covers exceptions such as reading the axis at p_axisIndex from App.Doc.AxisList.
                // Such an error is reported as a failure of the item being checked.
                return -1;
            }
        }

        /// <summary>
        /// 対象軸の機能設定値で、設定が可能なパラメータかを判定
        /// </summary>
        /// <param name="p_paramID">項目ID</param>
        /// <returns>設定可能(true)、設定不可(false)</returns>
        private bool IsEnableParam(SyncParamItemID p_paramID)
        {
            // Starts false, so an exception would leave the item disabled. The try block sets true
            // for every ID, so no item is filtered out here, and per-axis applicability is left to
            // GetItemType.
            bool result = false;

            try
            {
                // いずれのパラメータも設定可能とする
                result = true;
            }
            catch (Exception ex)
            {
                // エラー発生
                CommonFunc.ProcException(ex, true);
            }

            return result;
        }

        /// <summary>
        /// 項目IDからの項目種別取得
        /// </summary>
        /// <param name="p_axisIndex">軸インデックス</param>
        /// <param name="p_paramID">項目ID</param>
        /// <returns>対象アイテム種別</returns>
        private CommonConst.ItemType GetItemType(int p_axisIndex, SyncParamItemID p_paramID)
        {
            // 対象アイテム種別
            CommonConst.ItemType itemType = CommonConst.ItemType.ItemTypeNon;

            // The result depends on the item and on flags of the axis's SynchronismParameter. In
            // the cases below it is always one of ItemTypeSelect, ItemTypeDecInt, ItemTypeBool,
            // ItemTypeNon or ItemTypeSelNon. Any exception, such as an axis index outside
            // AxisList, is reported and the method falls back to the initial ItemTypeNon, which
            // CheckAxisSyncParameterItem treats as a skip.
            try
            {
                // Most cases follow one pattern: if the item's controlling flag is true, the item
                // gets its checkable type, otherwise Non or SelNon. Example: with
                // IsEnableGearRatioMolecule false, GearElement becomes Non and even a numerator of
                // 0 passes. Set the flag true and the same 0 is rejected by the lower limit of 1
                // in GetItemRange.
                switch (p_paramID)
                {
                    #region [同期設定]
                    // Typed as a choice without consulting any flag, unlike every other item in
                    // this switch.
                    case SyncParamItemID.SyncMasterSelect:
                        itemType = CommonConst.ItemType.ItemTypeSelect;
                        break;
                    #endregion

                    #region [減速停止設定]
                    // The two deceleration stop items and the three SyncOutputSelect items depend
                    // on IsSynchronism alone. An axis not registered as synchronised skips all
                    // five, whatever their values.
                    case SyncParamItemID.DecStopSystem:
                        // 同期軸として登録されているか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsSynchronism == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    // Typed as an integer so IsItemRange unboxes it as int and compares it with
                    // the 0 to 10000 limits from GetItemRange.
                    case SyncParamItemID.DecStopTime:
                        // 同期軸として登録されているか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsSynchronism == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    #endregion

                    #region [ギア制御設定]
                    // As Bool, only the runtime type of the gear IsUse value is tested later, not
                    // whether it is true or false.
                    case SyncParamItemID.SyncOutputSelectGear:
                        // 設定有無
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsSynchronism == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeBool;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    // The numerator and the denominator each have their own enable flag, so one
                    // can be checked while the other is skipped.
                    case SyncParamItemID.GearElement:
                        // ギア比の分子を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableGearRatioMolecule == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    // When enabled, the denominator must be at least 1 according to GetItemRange,
                    // which keeps a zero denominator from passing.
                    case SyncParamItemID.GearDenominator:
                        // ギア比の分母を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableGearRatioDenominator == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    // Enabled change times are checked against 1 to 10000, so a change time of 0
                    // is rejected.
                    case SyncParamItemID.GearChgTime:
                        // ギア比の変更時間を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableGearRatioChangeTime == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    #endregion

                    #region [クラッチ制御設定]
                    // Gated by IsSynchronism like the gear and cam output selections, not by a
                    // clutch-specific flag.
                    case SyncParamItemID.SyncOutputSelectClutch:
                        // 設定有無
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsSynchronism == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeBool;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    // When disabled, this trigger choice yields ItemTypeNon, whereas the other
                    // disabled choice items in this group yield ItemTypeSelNon.
                    // CheckAxisSyncParameterItem skips both in the same way, so the verdict is the
                    // same.
                    case SyncParamItemID.ClutchOnTrig:
                        // 締結トリガ選択を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOnTrigger == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    // A disabled choice item in the clutch group becomes SelNon, while the numeric
                    // items here (the slip times and the phase ratio) become Non when disabled.
                    case SyncParamItemID.ClutchOnEdg:
                        // 締結開始エッジ選択を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOnEdgeSelect == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelNon;
                        }
                        break;
                    case SyncParamItemID.ClutchOnMethod:
                        // 締結方式を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOnMethod == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelNon;
                        }
                        break;
                    case SyncParamItemID.ClutchOnSlipSystem:
                        // 締結スリップ動作を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOnSlipMethod == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelNon;
                        }
                        break;
                    // Enabled on-side slip times are unboxed as int and must lie between 1 and
                    // 10000 inclusive.
                    case SyncParamItemID.ClutchOnSlipTime:
                        // 締結スリップ時間を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOnSlipTime == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    // Curves are choices and are validated against the ClutchSetting.SlipCurve
                    // enum, which is shared with the off-side curve.
                    case SyncParamItemID.ClutchOnSlipCurve:
                        // 締結スリップカーブを使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOnSlipCurve == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelNon;
                        }
                        break;
                    case SyncParamItemID.ClutchOffTrig:
                        // 解除トリガ選択を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOffTrigger == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelNon;
                        }
                        break;
                    // The phase ratio is the only clutch integer whose range starts at 0;
                    // GetItemRange allows 0 to 99, so 100 fails.
                    case SyncParamItemID.ClutchOffPhaseRatio:
                        // 解除終了位相比率を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOffPhaseRatio == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    case SyncParamItemID.ClutchOffEdg:
                        // 解除終了エッジ選択を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOffEdgeSelect == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelNon;
                        }
                        break;
                    case SyncParamItemID.ClutchOffMethod:
                        // 解除方式を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOffMethod == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelNon;
                        }
                        break;
                    case SyncParamItemID.ClutchOffSlipSystem:
                        // 締スリップ動作を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOffSlipMethod == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelNon;
                        }
                        break;
                    case SyncParamItemID.ClutchOffSlipTime:
                        // 解除スリップ時間を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOffSlipTime == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    case SyncParamItemID.ClutchOffSlipCurve:
                        // 解除スリップカーブを使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableClutchOffSlipCurve == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeSelNon;
                        }
                        break;
                    #endregion

                    #region [カム制御設定]
                    // The cam group repeats the same gating: IsSynchronism for the output
                    // selection and one IsEnable flag for each remaining cam item.
                    case SyncParamItemID.SyncOutputSelectCam:
                        // 同期設定の同期制御出力選択
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsSynchronism == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeBool;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    // When enabled, the master cycle must be at least 1, so 0 or a negative cycle
                    // fails.
                    case SyncParamItemID.CamCtrlSyncMstCycle:
                        // カム制御同期マスタ周期を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableCamSynchronizationMasterCycle == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    // When enabled, the cam number must lie between 1 and 256.
                    case SyncParamItemID.CamPatternUsedNum:
                        // カム選択番号を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableCamPatternNo == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    case SyncParamItemID.CamStroke:
                        // カムストロークを使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableCamStroke == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    // As with the output selections, only the boxed type is checked for this
                    // correction switch, not its value.
                    case SyncParamItemID.IsAdvanceAngleCorrectionUse:
                        // 進角補正を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableAdvanceAngleCorrectionUse == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeBool;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    // When enabled, this is checked against a symmetric range, which makes it the
                    // only item here that accepts negative values.
                    case SyncParamItemID.AdvanceAngleCorrectionReferenceAmount:
                        // 進遅角補正基準量を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableAdvanceAngleCorrectionReferenceAmount == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    case SyncParamItemID.AdvanceAngleCorrectionReferenceSpeed:
                        // 進遅角補正基準速度を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableAdvanceAngleCorrectionReferenceSpeed == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    case SyncParamItemID.AdvanceAngleCorrectionChangeTime:
                        // 進遅角補正変更時間を使用しない設定かどうか
                        if (App.Doc.AxisList[p_axisIndex].SynchronismParameter.IsEnableAdvanceAngleCorrectionChangeTime == true)
                        {
                            itemType = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            itemType = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;
                    #endregion

                    // Any value outside the declared members, such as an integer cast to
                    // SyncParamItemID, is treated as not applicable.
                    default:
                        // 何もしない
                        itemType = CommonConst.ItemType.ItemTypeNon;
                        break;
                }
            }
            catch (Exception ex)
            {
                // エラー発生
                CommonFunc.ProcException(ex, true);
            }

            // Returns ItemTypeNon if no case set a type or an exception occurred.
            return itemType;
        }

        /// <summary>
        /// 軸インデックスから単位設定データを取得
        /// </summary>
        /// <param name="p_axisIndex">軸インデックス</param>
        /// <returns>単位設定データ</returns>
        private AxisParameter.AxisUnitSetting GetUnitSetType(int p_axisIndex)
        {
            // Reads the unit settings from the axis's general Parameter rather than from its
            // SynchronismParameter.
            Document doc = App.Doc;

            // Unlike most helpers here, this has no catch, so an index outside AxisList throws to
            // the caller.
            return doc.AxisList[p_axisIndex].Parameter.UnitSetting;
        }

        /// <summary>
        /// 項目IDからの値取得
        /// </summary>
        /// <param name="p_paramID">項目ID</param>
        /// <param name="p_synchronismParameter">同期軸パラメータ</param>
        /// <returns>アイテム値</returns>
        private object GetItemValue(SyncParamItemID p_paramID, SynchronismParameter p_synchronismParameter)
        {
            // アイテム値
            object val = null;

            // Returns the property boxed as object, so its runtime type is whatever the property
            // declares, and IsItemRange relies on that when it unboxes. A null result, from the
            // default case or a caught exception, makes the later cast or GetType call throw,
            // which IsItemRange turns into a failure.
            try
            {
                switch (p_paramID)
                {
                    #region [同期設定]
                    // Read for completeness, but CheckAxisSyncParameter filters out
                    // SyncMasterSelect before any value is fetched.
                    case SyncParamItemID.SyncMasterSelect:
                        // 同期マスタ選択
                        val = p_synchronismParameter.MasterAxisNo;
                        break;
                    #endregion

                    #region [減速停止設定]
                    // Later validated by Enum.IsDefined against SynchronismParameter.StopMethod
                    // rather than by the 0 to 1 limits in GetItemRange.
                    case SyncParamItemID.DecStopSystem:
                        // 停止方式選択
                        val = p_synchronismParameter.DecelerationStopMethod;
                        break;
                    case SyncParamItemID.DecStopTime:
                        // 停止時間
                        val = p_synchronismParameter.DecelerationStopTime;
                        break;
                    #endregion

                    #region [電子ギア制御設定]
                    // The gear, clutch and cam output selections each read the IsUse value of
                    // their own setting object.
                    case SyncParamItemID.SyncOutputSelectGear:
                        // ギア設定_使用設定
                        val = p_synchronismParameter.ElectronicGearSetting.IsUse;
                        break;
                    // The numerator and the denominator are read and range-checked separately, and
                    // no ratio is computed here, so a numerator of Int32.MaxValue with a
                    // denominator of 1 passes.
                    case SyncParamItemID.GearElement:
                        // ギア比_分子
                        val = p_synchronismParameter.ElectronicGearSetting.GearRatioMolecule;
                        break;
                    case SyncParamItemID.GearDenominator:
                        // ギア比_分母
                        val = p_synchronismParameter.ElectronicGearSetting.GearRatioDenominator;
                        break;
                    case SyncParamItemID.GearChgTime:
                        // ギア比変更時間
                        val = p_synchronismParameter.ElectronicGearSetting.GearRatioChangeTime;
                        break;
                    #endregion

                    #region [クラッチ制御設定]
                    case SyncParamItemID.SyncOutputSelectClutch:
                        // クラッチ制御設定の使用設定
                        val = p_synchronismParameter.ClutchSetting.IsUse;
                        break;
                    // The clutch choice values are passed on as their own enum-typed properties,
                    // which Enum.IsDefined in IsIncludeValueInSelectableElements expects.
                    case SyncParamItemID.ClutchOnTrig:
                        // 締結トリガ選択
                        val = p_synchronismParameter.ClutchSetting.OnTrigger;
                        break;
                    case SyncParamItemID.ClutchOnEdg:
                        // 締結開始エッジ
                        val = p_synchronismParameter.ClutchSetting.OnEdgeSelect;
                        break;
                    case SyncParamItemID.ClutchOnMethod:
                        // 締結方式
                        val = p_synchronismParameter.ClutchSetting.OnMethod;
                        break;
                    case SyncParamItemID.ClutchOnSlipSystem:
                        // 締結スリップ動作
                        val = p_synchronismParameter.ClutchSetting.OnSlipMethod;
                        break;
                    // The on-side and off-side slip times are separate properties with the same 1
                    // to 10000 limits.
                    case SyncParamItemID.ClutchOnSlipTime:
                        // 締結スリップ時間
                        val = p_synchronismParameter.ClutchSetting.OnSlipTime;
                        break;
                    case SyncParamItemID.ClutchOnSlipCurve:
                        // 締結スリップカーブ
                        val = p_synchronismParameter.ClutchSetting.OnSlipCurve;
                        break;

                    case SyncParamItemID.ClutchOffTrig:
                        // 解除トリガ選択
                        val = p_synchronismParameter.ClutchSetting.OffTrigger;
                        break;
                    // Read as an int-typed value that IsItemRange compares with 0 to 99.
                    case SyncParamItemID.ClutchOffPhaseRatio:
                        // 解除終了位相比率
                        val = p_synchronismParameter.ClutchSetting.OffPhaseRatio;
                        break;
                    case SyncParamItemID.ClutchOffEdg:
                        // 解除終了エッジ
                        val = p_synchronismParameter.ClutchSetting.OffEdgeSelect;
                        break;
                    case SyncParamItemID.ClutchOffMethod:
                        // 解除方式
                        val = p_synchronismParameter.ClutchSetting.OffMethod;
                        break;
                    case SyncParamItemID.ClutchOffSlipSystem:
                        // 解除スリップ動作
                        val = p_synchronismParameter.ClutchSetting.OffSlipMethod;
                        break;
                    case SyncParamItemID.ClutchOffSlipTime:
                        // 解除スリップ時間
                        val = p_synchronismParameter.ClutchSetting.OffSlipTime;
                        break;
                    case SyncParamItemID.ClutchOffSlipCurve:
                        // 解除スリップカーブ
                        val = p_synchronismParameter.ClutchSetting.OffSlipCurve;
                        break;
                    #endregion

                    #region [カム制御設定]
                    // The cam values come from ElectronicCamSetting of the same
                    // SynchronismParameter passed in by CheckAxisSyncParameterItem.
                    case SyncParamItemID.SyncOutputSelectCam:
                        // カム制御設定の同期制御出力選択
                        val = p_synchronismParameter.ElectronicCamSetting.IsUse;
                        break;
                    case SyncParamItemID.CamCtrlSyncMstCycle:
                        // カム制御同期マスタ周期
                        val = p_synchronismParameter.ElectronicCamSetting.SynchronizationMasterCycle;
                        break;
                    case SyncParamItemID.CamPatternUsedNum:
                        // カム選択番号
                        val = p_synchronismParameter.ElectronicCamSetting.CamPatternNo;
                        break;
                    case SyncParamItemID.CamStroke:
                        // カムストローク
                        val = p_synchronismParameter.ElectronicCamSetting.CamStroke;
                        break;
                    // The correction switch is boxed so that IsItemRange can confirm its runtime
                    // type is Boolean.
                    case SyncParamItemID.IsAdvanceAngleCorrectionUse:
                        // 進遅角補正設定
                        val = p_synchronismParameter.ElectronicCamSetting.IsAdvanceAngleCorrectionUse;
                        break;
                    case SyncParamItemID.AdvanceAngleCorrectionReferenceAmount:
                        // 進遅角補正基準量
                        val = p_synchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionReferenceAmount;
                        break;
                    case SyncParamItemID.AdvanceAngleCorrectionReferenceSpeed:
                        // 進遅角補正基準速度
                        val = p_synchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionReferenceSpeed;
                        break;
                    case SyncParamItemID.AdvanceAngleCorrectionChangeTime:
                        // 進遅角補正変更時間
                        val = p_synchronismParameter.ElectronicCamSetting.AdvanceAngleCorrectionChangeTime;
                        break;
                    #endregion

                    default:
                        // 何もしない
                        val = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                // エラー発生
                CommonFunc.ProcException(ex, true);
            }

            // Null unless a case matched without throwing.
            return val;
        }

        /// <summary>
        /// 項目範囲チェック
        /// </summary>
        /// <param name="p_axisIndex">軸インデックス</param>
        /// <param name="p_paramID">項目ID</param>
        /// <param name="p_itemType">対象アイテム種別</param>
        /// <param name="p_value">値</param>
        /// <param name="p_isEnableFirmDiffCheck">ファーム差数チェック可否設定値</param>
        /// <returns>範囲チェック(true:正常終了,false:異常終了)</returns>
        private bool IsItemRange(int p_axisIndex, SyncParamItemID p_paramID, CommonConst.ItemType p_itemType, object p_value, bool p_isEnableFirmDiffCheck)
        {
            // 戻り値
            bool ret = true;

            // Limits are fetched before the value is looked at, so an ID that GetItemRange rejects
            // fails without any comparison. For Select and Bool items the limits come back null,
            // and those branches never read them.
            try
            {
                // 範囲取得
                object min = 0;
                // The initial 0s are replaced by GetItemRange, which sets both outputs to null
                // before filling in any limits.
                object max = 0;
                // GetItemRange returns false only for an ID outside its cases or when it throws,
                // so every declared item reaches the comparison below.
                if (GetItemRange(p_axisIndex, p_paramID, out min, out max, p_isEnableFirmDiffCheck) == false)
                {
                    // 異常終了
                    ret = false;
                    // A missing range counts as an out-of-range value.
                    return ret;
                }

                // 比較する
                switch (p_itemType)
                {
                    // DecStopSystem also gets 0 to 1 limits from GetItemRange, but this branch
                    // ignores them and relies only on membership in its enum.
                    case CommonConst.ItemType.ItemTypeSelect:
                        // 設定可能要素の選択肢に、値が含まれているか
                        ret = IsIncludeValueInSelectableElements(p_axisIndex, p_paramID, p_value);
                        break;

                    // The bounds are inclusive. For DecStopTime with limits 0 and 10000, the value
                    // 10000 passes, while 10001 and -1 fail. The unbox casts need a boxed int
                    // exactly; any other boxed type, or null, throws, and the catch below turns
                    // that into false.
                    case CommonConst.ItemType.ItemTypeDecInt:
                        if ((int)p_value < (int)min || (int)p_value > (int)max)
                        {
                            ret = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeDecFloat:
                        if ((double)p_value < (double)min || (double)p_value > (double)max)
                        {
                            ret = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeDecUInt:
                        if ((uint)p_value < (uint)min || (uint)p_value > (uint)max)
                        {
                            ret = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeDecUFloat:
                        if ((double)p_value < (double)min || (double)p_value > (double)max)
                        {
                            ret = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeHex:
                        if (Convert.ToInt32(p_value.ToString(), 16) < (int)min || Convert.ToInt32(p_value.ToString(), 16) > (int)max)
                        {
                            ret = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeString:
                        // Unicode文字列のバイト数を取得
                        int byteCount = Encoding.Unicode.GetByteCount((String)p_value);
                        // Unicode文字列がmin～max間にあるか
                        if (byteCount < (int)min || (int)max < byteCount)
                        {
                            ret = false;
                        }
                        break;

                    // A null value makes GetType throw, which also ends in false through the
                    // catch.
                    case CommonConst.ItemType.ItemTypeBool:
                        // 値の型がBool型か
                        if (p_value.GetType() != typeof(Boolean))
                        {
                            ret = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeNon:
                        // 処理なし
                        break;

                    // Any item type without a case leaves ret at true, so the item passes
                    // unchecked.
                    default:
                        // 処理なし
                        break;
                }

                return ret;
            }
            catch (Exception ex)
            {
                // エラー発生
                CommonFunc.ProcException(ex, true);
                // Collects failed unboxing, null values and type mismatches raised by
                // Enum.IsDefined in IsIncludeValueInSelectableElements; each becomes a failing
                // item.
                return false;
            }
        }

        /// <summary>
        /// 項目IDからの範囲取得
        /// </summary>
        /// <param name="p_axisIndex">軸インデックス</param>
        /// <param name="p_paramID">項目ID</param>
        /// <param name="p_min">最小値</param>
        /// <param name="p_max">最大値</param>
        /// <param name="p_isEnableFirmDiffCheck">ファーム差数チェック可否設定値</param>
        /// <returns>結果状態(true:正常終了、false:異常終了)</returns>
        private bool GetItemRange(int p_axisIndex, SyncParamItemID p_paramID, out object p_min, out object p_max, bool p_isEnableFirmDiffCheck)
        {
            // Both outputs start as null, so items whose cases set no limits come back with null
            // bounds and a true result.
            p_min = null;
            p_max = null;

            // 戻り値
            bool ret = true;

            try
            {
                // All limits are inclusive and boxed as int, to match the int unboxing in
                // IsItemRange's integer branch. A bound boxed as another numeric type, such as
                // 10000L, would make that unbox throw, and every value of the item would fail.
                switch (p_paramID)
                {
                    #region [同期設定]
                    case SyncParamItemID.SyncMasterSelect:
                        // 処理なし
                        break;
                    #endregion

                    #region [減速停止設定]
                    // These limits are not consulted, because DecStopSystem is typed as Select and
                    // checked against the StopMethod enum instead.
                    case SyncParamItemID.DecStopSystem:
                        p_min = (int)0;
                        p_max = (int)1;
                        break;
                    // Unlike the other time items here, the stop time may be 0.
                    case SyncParamItemID.DecStopTime:
                        p_min = (int)0;
                        p_max = (int)10000;
                        break;
                    #endregion

                    #region [ギア制御設定]
                    case SyncParamItemID.SyncOutputSelectGear:
                        // 処理なし
                        break;
                    // Because the value is an int, the upper bound can never be exceeded, so in
                    // effect this rejects only 0 and negative numerators.
                    case SyncParamItemID.GearElement:
                        p_min = (int)1;
                        p_max = Int32.MaxValue;
                        break;
                    case SyncParamItemID.GearDenominator:
                        p_min = (int)1;
                        p_max = Int32.MaxValue;
                        break;
                    // For example, a change time of 0 fails, 1 passes and 10001 fails.
                    case SyncParamItemID.GearChgTime:
                        p_min = (int)1;
                        p_max = (int)10000;
                        break;
                    #endregion

                    #region [クラッチ制御設定]
                    case SyncParamItemID.SyncOutputSelectClutch:
                        // 処理なし
                        break;

                    // Choice items get no limits here; their valid values are the members of the
                    // matching ClutchSetting enum.
                    case SyncParamItemID.ClutchOnTrig:
                        // 処理なし
                        break;
                    case SyncParamItemID.ClutchOnEdg:
                        // 処理なし
                        break;
                    case SyncParamItemID.ClutchOnMethod:
                        // 処理なし
                        break;
                    case SyncParamItemID.ClutchOnSlipSystem:
                        // 処理なし
                        break;
                    // The same 1 to 10000 window is used for the off-side slip time.
                    case SyncParamItemID.ClutchOnSlipTime:
                        p_min = (int)1;
                        p_max = (int)10000;
                        break;
                    case SyncParamItemID.ClutchOnSlipCurve:
                        // 処理なし
                        break;

                    case SyncParamItemID.ClutchOffTrig:
                        // 処理なし
                        break;
                    // For example, 99 passes and 100 fails; 0 is allowed, unlike most integer
                    // items here.
                    case SyncParamItemID.ClutchOffPhaseRatio:
                        p_min = (int)0;
                        p_max = (int)99;
                        break;
                    case SyncParamItemID.ClutchOffEdg:
                        // 処理なし
                        break;
                    case SyncParamItemID.ClutchOffMethod:
                        // 処理なし
                        break;
                    case SyncParamItemID.ClutchOffSlipSystem:
                        // 処理なし
                        break;
                    case SyncParamItemID.ClutchOffSlipTime:
                        p_min = (int)1;
                        p_max = (int)10000;
                        break;
                    case SyncParamItemID.ClutchOffSlipCurve:
                        // 処理なし
                        break;
                    #endregion

                    #region [カム制御設定]
                    case SyncParamItemID.SyncOutputSelectCam:
                        // 処理なし
                        break;
                    // In effect this rejects only 0 and negative cycles, since no int exceeds the
                    // upper bound.
                    case SyncParamItemID.CamCtrlSyncMstCycle:
                        p_min = (int)1;
                        p_max = Int32.MaxValue;
                        break;
                    // For example, 0 and 257 fail, while 1 and 256 pass.
                    case SyncParamItemID.CamPatternUsedNum:
                        p_min = (int)1;
                        p_max = (int)256;
                        break;
                    case SyncParamItemID.CamStroke:
                        p_min = (int)1;
                        p_max = (int)Int32.MaxValue;
                        break;
                    case SyncParamItemID.IsAdvanceAngleCorrectionUse:
                        // 処理なし
                        break;
                    // Symmetric about 0. A value one beyond either end, such as -1073741824,
                    // fails.
                    case SyncParamItemID.AdvanceAngleCorrectionReferenceAmount:
                        p_min = (int)-1073741823;
                        p_max = (int)1073741823;
                        break;
                    case SyncParamItemID.AdvanceAngleCorrectionReferenceSpeed:
                        p_min = (int)1;
                        p_max = Int32.MaxValue;
                        break;
                    case SyncParamItemID.AdvanceAngleCorrectionChangeTime:
                        p_min = (int)1;
                        p_max = (int)10000;
                        break;
                    #endregion

                    // Reached only for values outside the declared members. IsItemRange then fails
                    // the item without inspecting its value.
                    default:
                        ret = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                // エラー発生
                CommonFunc.ProcException(ex, true);
                // A thrown exception also yields false, which IsItemRange reports as a failing
                // item.
                ret = false;
            }

            // True for every declared member, including those whose limits stay null.
            return ret;
        }

        /// <summary>
        /// エラーメッセージ設定
        /// </summary>
        /// <param name="p_paramID">項目ID</param>
        /// <param name="p_isEnableFirmDiffCheck">ファーム差数チェック可否設定値</param>
        private void SetErrMessage(SyncParamItemID p_paramID, bool p_isEnableFirmDiffCheck)
        {
            // The switch below has no default case, so an unlisted ID leaves the item name empty
            // and the message consists only of the trailing text.
            String l_errMess = String.Empty;
            bool err = false;
            // The message is built only while none is stored, so the first failure's text survives
            // later calls on the same instance. It is finally composed as the item name followed
            // by IDS_SYNC_PARAM_ITEMNAME00_00.
            if (string.IsNullOrEmpty(m_ErrMessage) == true)
            {
                // パラメータIDから項目名称を取得する
                switch (p_paramID)
                {
                    #region [同期設定]
                    // Each case copies a name from TSyncParamItemName. Those are static readonly
                    // fields filled from Properties.Resources when the struct is first used, so
                    // later changes to the resource culture do not alter them.
                    case SyncParamItemID.SyncMasterSelect:
                        // 同期マスタ選択
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME01_00;
                        break;
                    #endregion

                    #region [減速停止設定]
                    case SyncParamItemID.DecStopSystem:
                        // 停止方式選択
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME01_01;
                        break;
                    case SyncParamItemID.DecStopTime:
                        // 停止時間
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME01_02;
                        break;
                    #endregion

                    #region [ギア制御設定]
                    case SyncParamItemID.SyncOutputSelectGear:
                        // ギア制御設定_同期制御出力選択
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME02_00;
                        break;
                    case SyncParamItemID.GearElement:
                        // ギア比分子
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME02_01;
                        break;
                    case SyncParamItemID.GearDenominator:
                        // ギア比分母
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME02_02;
                        break;
                    case SyncParamItemID.GearChgTime:
                        // ギア比変更時間
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME02_03;
                        break;
                    #endregion

                    #region [クラッチ制御設定]
                    case SyncParamItemID.SyncOutputSelectClutch:
                        // クラッチ制御設定_同期制御出力選択
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_00;
                        break;
                    // Clutch names are the only ones for which the TSyncParamItemName suffix
                    // numbers skip values (03_03, 03_07 and so on). Each case still maps to
                    // exactly one field.
                    case SyncParamItemID.ClutchOnTrig:
                        // 締結トリガ選択
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_01;
                        break;
                    case SyncParamItemID.ClutchOnEdg:
                        // 締結開始エッジ
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_02;
                        break;
                    case SyncParamItemID.ClutchOnMethod:
                        // 締結方式
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_04;
                        break;
                    case SyncParamItemID.ClutchOnSlipSystem:
                        // 締結スリップ動作
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_05;
                        break;
                    case SyncParamItemID.ClutchOnSlipTime:
                        // 締結スリップ時間
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_06;
                        break;
                    case SyncParamItemID.ClutchOnSlipCurve:
                        // 締結スリップカーブ
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_08;
                        break;

                    case SyncParamItemID.ClutchOffTrig:
                        // 解除トリガ選択
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_20;
                        break;
                    case SyncParamItemID.ClutchOffPhaseRatio:
                        // 解除終了位相比率
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_21;
                        break;
                    case SyncParamItemID.ClutchOffEdg:
                        // 解除終了エッジ
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_22;
                        break;
                    case SyncParamItemID.ClutchOffMethod:
                        // 解除方式
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_24;
                        break;
                    case SyncParamItemID.ClutchOffSlipSystem:
                        // 解除スリップ動作
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_25;
                        break;
                    case SyncParamItemID.ClutchOffSlipTime:
                        // 解除スリップ時間
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_26;
                        break;
                    case SyncParamItemID.ClutchOffSlipCurve:
                        // 解除スリップカーブ
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME03_28;
                        break;
                    #endregion

                    #region [カム制御設定]
                    // The gear, clutch and cam output selections each use their own group's name
                    // field, so the message tells which group failed even though the item names
                    // match.
                    case SyncParamItemID.SyncOutputSelectCam:
                        // カム制御設定_同期制御出力選択
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME04_00;
                        break;
                    case SyncParamItemID.CamCtrlSyncMstCycle:
                        // カム制御同期マスタ周期
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME04_01;
                        break;
                    case SyncParamItemID.CamPatternUsedNum:
                        // カム選択番号
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME04_02;
                        break;
                    case SyncParamItemID.CamStroke:
                        // カムストローク
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME04_03;
                        break;
                    case SyncParamItemID.IsAdvanceAngleCorrectionUse:
                        // 進角補正
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME04_04;
                        break;
                    case SyncParamItemID.AdvanceAngleCorrectionReferenceAmount:
                        // 進遅角補正基準量
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME04_05;
                        break;
                    case SyncParamItemID.AdvanceAngleCorrectionReferenceSpeed:
                        // 進遅角補正基準速度
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME04_06;
                        break;
                    case SyncParamItemID.AdvanceAngleCorrectionChangeTime:
                        // 進遅角補正変更時間
                        l_errMess = TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME04_07;
                        break;
                    #endregion
                }

                String l_firmVer = String.Empty;
                if (p_isEnableFirmDiffCheck & err)
                {
                    // 推奨ファームバージョン
                    l_firmVer = "Ver." + CommonFunc.ConvHexStr(App.FIRM_VERSION, 4).ToUpper();
                    l_errMess = String.Format(Properties.Resources.DM5001_04_01770, l_firmVer) + "\n" + l_errMess;
                }

                // エラーメッセージ作成
                m_ErrMessage = l_errMess + TSyncParamItemName.IDS_SYNC_PARAM_ITEMNAME00_00;
            }
        }

        /// <summary>
        /// 設定可能要素の選択肢に、値が含まれているか
        /// </summary>
        /// <param name="p_axisIndex">軸インデックス</param>
        /// <param name="p_paramID">パラメータID</param>
        /// <param name="p_value">アイテム値</param>
        /// <returns>設定可能要素の選択肢に値が含まれている(true)、含まれていない(false)</returns>
        private bool IsIncludeValueInSelectableElements(int p_axisIndex, SyncParamItemID p_paramID, object p_value)
        {
            // 戻り値
            bool ret = false;

            // パラメータIDから設定可能要素選択肢の列挙型を取得する
            switch (p_paramID)
            {
                #region [減速停止設定]
                // Enum.IsDefined accepts a boxed value of the named enum type or of its underlying
                // integral type. A value of a different enum type throws, and that exception is
                // caught in IsItemRange as a failure. For example, a boxed integer 5 passes only
                // if one of the enum's members has the value 5.
                case SyncParamItemID.DecStopSystem:
                    // 停止方式選択
                    ret = Enum.IsDefined(typeof(SynchronismParameter.StopMethod), p_value);
                    break;
                #endregion

                #region [クラッチ制御設定]
                // The clutch choices each map to their own nested ClutchSetting enum, except the
                // slip items below, which share one enum per kind.
                case SyncParamItemID.ClutchOnTrig:
                    // 締結トリガ選択
                    ret = Enum.IsDefined(typeof(ClutchSetting.ClutchOnTrigger), p_value);
                    break;
                case SyncParamItemID.ClutchOnEdg:
                    // 締結開始エッジ
                    ret = Enum.IsDefined(typeof(ClutchSetting.ClutchOnEdgeSelect), p_value);
                    break;
                case SyncParamItemID.ClutchOnMethod:
                    // 締結方式
                    ret = Enum.IsDefined(typeof(ClutchSetting.ClutchOnMethod), p_value);
                    break;
                // The on-side and off-side slip operations share the ClutchSetting.SlipMethod
                // enum, so both accept the same set of values.
                case SyncParamItemID.ClutchOnSlipSystem:
                case SyncParamItemID.ClutchOffSlipSystem:
                    // スリップ動作
                    ret = Enum.IsDefined(typeof(ClutchSetting.SlipMethod), p_value);
                    break;
                // Both slip curves are validated against the single ClutchSetting.SlipCurve enum.
                case SyncParamItemID.ClutchOnSlipCurve:
                case SyncParamItemID.ClutchOffSlipCurve:
                    // スリップカーブ
                    ret = Enum.IsDefined(typeof(ClutchSetting.SlipCurve), p_value);
                    break;
                case SyncParamItemID.ClutchOffTrig:
                    // 解除トリガ選択
                    ret = Enum.IsDefined(typeof(ClutchSetting.ClutchOffTrigger), p_value);
                    break;
                case SyncParamItemID.ClutchOffEdg:
                    // 解除終了エッジ
                    ret = Enum.IsDefined(typeof(ClutchSetting.ClutchOffEdgeSelect), p_value);
                    break;
                case SyncParamItemID.ClutchOffMethod:
                    // 解除方式
                    ret = Enum.IsDefined(typeof(ClutchSetting.ClutchOffMethod), p_value);
                    break;
                #endregion

                // A Select item without a case here returns the initial false, so it would always
                // be reported as out of range.
                default:
                    break;
            }

            // True only when the value is a defined member of the enum matched to the item.
            return ret;
        }
        #endregion
    }
}
