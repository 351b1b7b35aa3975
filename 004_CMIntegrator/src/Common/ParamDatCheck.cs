/*
 * Checks the parameter values stored for each axis in App.Doc.AxisList and reports the first
 * inconsistent item. CheckConsistencyAll walks the axes in list order. For each axis,
 * CheckAxisParameter walks ParamItemID in ascending value order, and each item is classified by
 * GetItemType, read by GetItemValue and tested by IsItemRange. IsItemRange takes numeric limits
 * from GetItemRange or option lists from IsIncludeValueInSelectableElements. Classification and
 * limits depend on per-axis state and, when the firmware-difference flag is passed, on
 * App.FIRM_VERSION_CMI. On the first failure the axis index and item ID go back through out
 * parameters, and SetErrMessage fills the text exposed by ErrMessage.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using CMIntegrator.Models;
using CMIntegrator.Common;
using CMIntegrator.ViewModels;
namespace CMIntegrator.Common
{
    /// <summary>
    /// パラメータチェッククラス
    /// </summary>
    public class ParamDatCheck
    {
        #region "パブリックメンバ"

        #region "メソッド"

        
        /// <summary>
        /// パラメータファイルの整合性をチェックする
        /// </summary>
        /// <returns>0：整合性あり、-1：整合性なし</returns>
        public int CheckConsistencyAll(out int p_errorAxisIndex, out int p_errorParamID , bool p_isEnableFirmDiffCheck)
        {
            // Assumes success; only a failing axis or an exception turns it to -1. With an empty
            // AxisList the loop never runs, so the result is 0 and both out values stay -1.
            int retVal = 0;
            // Both out values are set before anything can throw, as C# requires for out
            // parameters. When the failure comes from the catch block rather than a check, they
            // remain -1 and name no axis or item.
            p_errorAxisIndex = -1;
            p_errorParamID = -1;

            try
            {
                // Axes are visited in list order and the loop stops at the first failing axis, so
                // one call reports one problem. Example: with three axes where indexes 1 and 2
                // both fail, the outs become axis 1 and that axis's lowest failing item ID, and
                // axis 2 is never examined.
                for (int iaxisIndex = 0; iaxisIndex < App.Doc.AxisList.Count; iaxisIndex++)
                {
                    // Receives the failing item's numeric ParamItemID value from
                    // CheckAxisParameter; it is copied out only when that call reports failure.
                    int iparaID = 0;
                    // The firmware-difference flag is passed down unchanged. It only changes the
                    // limits GetItemRange picks for MovChkVal, CompletionWidth and
                    // ActualSpeedJudgementValue, and whether SetErrMessage adds a firmware version
                    // line.
                    if (CheckAxisParameter(iaxisIndex, out iparaID, p_isEnableFirmDiffCheck) != 0)
                    {
                        p_errorAxisIndex = iaxisIndex;
                        p_errorParamID = iparaID;
                        retVal = -1;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Whatever the shared handler does with the exception, this method still reports
                // -1, so callers treat an unexpected exception like an inconsistency.
                CommonFunc.ProcException(ex, true);
                retVal = -1;
            }

            return retVal;
        }

        #endregion "メソッド"

        /// <summary>
        /// エラーメッセージを取得
        /// </summary>
        public string ErrMessage
        {
            // Returns the text built by SetErrMessage on the first failure this instance recorded,
            // and stays empty after a fully passing check. SetErrMessage writes only while the
            // field is empty, and nothing here clears it. A later call on the same instance
            // therefore keeps returning the first message, even if a different item fails.
            get
            {
                return m_ErrMessage;
            }
        }

        #endregion "パブリックメンバ"

        #region "プライベートメンバ"

        #region "メンバフィールド"

        /// <summary>
        /// Starts empty. SetErrMessage uses emptiness as its gate, so the first recorded failure is
        /// the one kept for the life of the instance.
        /// </summary>
        private string m_ErrMessage = string.Empty; // エラーメッセージ
        #endregion "メンバフィールド"

        #region "メンバ定義"

        /// <summary>
        /// 設定項目IDの行位置情報を返す ※ParamItemIDと行位置の対応が必要なので注意すること
        /// </summary>
        /// <param name="p_paramID">項目ID</param>
        /// <returns>行位置情報</returns>
        private int GetRowIndex(ParamItemID p_paramID)
        {
            // The row position is simply the enum's numeric value, so rows must follow ParamItemID
            // declaration order exactly. For example, UnitSet gives 2 because AxisComment is 0 and
            // PositioningRepeatCount is 1. Inserting an enum member shifts every later row by one.
            return (int)p_paramID;
        }

        /// <summary>
        /// 1軸分のパラメータファイルの整合性をチェックする
        /// </summary>
        /// <param name="p_axisIndex">チェック対象軸Index</param>
        /// <param name="p_errorParamID">エラー項目ID</param>
        /// <returns>0：正常、-1：異常</returns>
        private int CheckAxisParameter(int p_axisIndex, out int p_errorParamID , bool p_isEnableFirmDiffCheck)
        {
            // The axis counts as consistent until an enabled item fails.
            int retVal = 0;
            p_errorParamID = -1;
            try
            {
                // Enum.GetValues returns members sorted by value, so items are checked from
                // AxisComment (0) upward and the reported item is the lowest-numbered failing one.
                // In this order ActualSpeedJudgementValueUnit is validated before
                // ActualSpeedJudgementValue, whose upper limit is read from that unit.
                foreach (ParamItemID id in Enum.GetValues(typeof(ParamItemID)))
                {
                    // Every ID currently passes this filter because IsEnableParam has only a
                    // default branch. Adding a case there that returns false would exclude an item
                    // from checking.
                    if (IsEnableParam(id))
                    {
                        // A nonzero result covers both an out-of-range value and an exception
                        // inside the item check, because CheckAxisParameterItem maps its own
                        // exceptions to -1.
                        if (CheckAxisParameterItem(p_axisIndex, id , p_isEnableFirmDiffCheck) != 0)
                        {
                            // The numeric enum value is handed out, matching the int out parameter
                            // of CheckConsistencyAll.
                            p_errorParamID = (int)id;
                            // The message is built before the break, while the axis index and item
                            // are still at hand. It changes nothing if an earlier failure already
                            // filled m_ErrMessage. An exception thrown inside it, such as from a
                            // bad axis index, lands in the catch below.
                            SetErrMessage(p_axisIndex, id , p_isEnableFirmDiffCheck);
                            retVal = -1;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here, including one from SetErrMessage, also makes the axis count
                // as failing. p_errorParamID keeps whatever it held, which is -1 if no item had
                // failed yet.
                CommonFunc.ProcException(ex, true);
                retVal = -1;
            }

            return retVal;
        }

        /// <summary>
        /// 指定軸の指定の設定項目をチェックする
        /// </summary>
        /// <param name="p_axisIndex">対象</param>
        /// <param name="p_paramID">項目ID</param>
        /// <returns>0：正常、-1：異常</returns>
        private int CheckAxisParameterItem(int p_axisIndex, ParamItemID p_paramID , bool p_isEnableFirmDiffCheck)
        {
            // Starts at failure, so both an exception before the range test and a false range
            // result leave -1. Only a skipped item or a passing range test reaches 0.
            int retVal = -1;
            try
            {
                // The item type decides whether the item applies to this axis in its current
                // configuration, and how its value is compared later.
                CommonConst.ItemType itemType = GetItemType(p_axisIndex, p_paramID);
                // Items classed as not applicable pass without their value being read. Examples
                // are PlsPerLotation on an axis whose unit setting is Pulse, and AuxOutDelayRate
                // when the auxiliary output mode is not DelayMode.
                if (itemType == CommonConst.ItemType.ItemTypeNon || itemType == CommonConst.ItemType.ItemTypeSelNon)
                {
                    return 0;
                }

                // The value comes back boxed as object with the property's own runtime type.
                // IsItemRange later unboxes it with casts that need exactly that type.
                object item = GetItemValue(p_paramID, App.Doc.AxisList[p_axisIndex].Parameter);
                // The item type is passed in rather than recomputed, so IsItemRange compares the
                // value using the same classification that decided the item applies.
                if (IsItemRange(p_axisIndex, p_paramID, itemType, item , p_isEnableFirmDiffCheck))
                {
                    retVal = 0;
                }
            }
            catch (Exception ex)
            {
                // Any exception during classification, reading or range testing counts as a
                // failure of this item.
                CommonFunc.ProcException(ex, true);
                retVal = -1;
            }

            return retVal;
        }

        /// <summary>
        /// 指定IDの設定項目が有効かどうか判断する
        /// （全項目が共通かするものは不要）
        /// </summary>
        /// <param name="p_paramID">項目ID</param>
        /// <returns>True：有効、Flase：無効</returns>
        private bool IsEnableParam(ParamItemID p_paramID)
        {
            // Defaults to false, so if the switch threw, the item would be treated as disabled and
            // skipped rather than failing.
            bool retVal = false;
            try
            {
                switch (p_paramID)
                {
                    // With only a default branch every ID is enabled. A specific ID can get its
                    // own case returning false to exempt it from checking.
                    default:
                        retVal = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
            return retVal;
        }

        /// <summary>
        /// 指定軸の指定項目のデータ範囲情報を取得する
        /// </summary>
        /// <param name="p_axisIndex">対象軸Index</param>
        /// <param name="p_paramID">対象項目ID</param>
        /// <returns>ItemTypeの種別</returns>
        private CommonConst.ItemType GetItemType(int p_axisIndex, ParamItemID p_paramID)
        {
            // Defaults to not applicable, so an exception inside the switch makes the item skipped
            // rather than failing.
            CommonConst.ItemType retVal = CommonConst.ItemType.ItemTypeNon;
            // Read outside the try block, so an invalid axis index throws to the caller, whose
            // catch marks the item as failing. The unit setting governs only the two per-rotation
            // items below.
            AxisParameter.AxisUnitSetting unitSetType = GetUnitSetType(p_axisIndex);
            try
            {
                switch (p_paramID)
                {
                    // The comment is checked as a string, and GetItemRange gives it a length range
                    // of 0 to 256 bytes.
                    case ParamItemID.AxisComment:
                        retVal = CommonConst.ItemType.ItemTypeString;
                        break;

                    case ParamItemID.PositioningRepeatCount:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.UnitSet:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    // In Pulse unit mode the per-rotation pulse count is skipped. In any other
                    // unit it is an unsigned value that GetItemRange limits to 1 to 32767000.
                    case ParamItemID.PlsPerLotation:
                        if (unitSetType == AxisParameter.AxisUnitSetting.Pulse)
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeDecUInt;
                        }
                        break;

                    // Same rule as PlsPerLotation but typed as signed int, so GetItemRange must
                    // box this item's limits as plain int.
                    case ParamItemID.MovePerLotation:
                        if (unitSetType == AxisParameter.AxisUnitSetting.Pulse)
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        break;

                    // Direction, the limit switch items, the movement check items and the
                    // home-return motion items apply only when IsNormalAxis is true. For other
                    // axes they become not applicable, and their stored values are ignored.
                    case ParamItemID.CwCcwDirection:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    case ParamItemID.InputLimit:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    case ParamItemID.LimitSwitchConnection:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    case ParamItemID.LmtIncSw:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    case ParamItemID.LmtDecSw:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    // Home-position-near logic and the three soft-limit enable flags are checked
                    // on every axis, normal or not, against their option lists.
                    case ParamItemID.HomePosNear:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    case ParamItemID.SoftLmtPos:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    case ParamItemID.SoftLmtHome:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    case ParamItemID.SoftLmtJog:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    // GetItemRange gives the soft limit bounds the whole int range, so this check
                    // only requires the value to be a boxed int.
                    case ParamItemID.SoftLmtMax:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.SoftLmtMin:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.AuxOutMode:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    // AuxOutOnTime is checked on every axis within 0 to 255, while AuxOutDelayRate
                    // below applies only in DelayMode.
                    case ParamItemID.AuxOutOnTime:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.AuxOutDelayRate:
                        // The delay ratio matters only when the auxiliary output is in DelayMode.
                        // In other modes a stored 150 passes unchecked, while in DelayMode it must
                        // lie within 0 to 100.
                        if (App.Doc.AxisList[p_axisIndex].Parameter.AuxiliaryOutput == AxisParameter.AuxiliaryOutputMode.DelayMode)
                        {
                            retVal = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    // The movement check behavior is a selection and its threshold MovChkVal is an
                    // unsigned value. Both are checked only on normal axes.
                    case ParamItemID.MovChkBehavior:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    case ParamItemID.MovChkVal:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeDecUInt;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    // Both completion-width items are unsigned on every axis type, so GetItemRange
                    // supplies uint limits for them.
                    case ParamItemID.CompletionWidthCheckTime:
                        retVal = CommonConst.ItemType.ItemTypeDecUInt;
                        break;

                    case ParamItemID.CompletionWidth:
                        retVal = CommonConst.ItemType.ItemTypeDecUInt;
                        break;

                    case ParamItemID.TorqueJudgementFlag:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    // Float items are compared as double, so their limits must be boxed doubles
                    // (0d to 500d).
                    case ParamItemID.TorqueJudgementValue:
                        retVal = CommonConst.ItemType.ItemTypeDecFloat;
                        break;

                    case ParamItemID.ActualSpeedJudgementFlag:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    case ParamItemID.ActualSpeedJudgementValueUnit:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    // Its upper limit depends on the monitor word size and on the unit chosen in
                    // ActualSpeedJudgementValueUnit.
                    case ParamItemID.ActualSpeedJudgementValue:
                        retVal = CommonConst.ItemType.ItemTypeDecUInt;
                        break;

                    // The home code is a selection on every axis, but
                    // IsIncludeValueInSelectableElements accepts only DataSet on non-normal axes.
                    case ParamItemID.HomeCodeSet:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    // The contact-stopper torque value and judgment time apply only to a normal
                    // axis whose origin return code is ContactStopper1 or ContactStopper2. With
                    // any other code, or on a non-normal axis, both are skipped.
                    case ParamItemID.ContactStopperTorqueJudgmentValue:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            if (App.Doc.AxisList[p_axisIndex].Parameter.OriginReturnCode == AxisParameter.ReturnCode.ContactStopper1 ||
                                App.Doc.AxisList[p_axisIndex].Parameter.OriginReturnCode == AxisParameter.ReturnCode.ContactStopper2)
                            {
                                retVal = CommonConst.ItemType.ItemTypeDecInt;
                            }
                            else
                            {
                                retVal = CommonConst.ItemType.ItemTypeNon;
                            }
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    case ParamItemID.ContactStopperJudgmentTime:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            if (App.Doc.AxisList[p_axisIndex].Parameter.OriginReturnCode == AxisParameter.ReturnCode.ContactStopper1 ||
                                App.Doc.AxisList[p_axisIndex].Parameter.OriginReturnCode == AxisParameter.ReturnCode.ContactStopper2)
                            {
                                retVal = CommonConst.ItemType.ItemTypeDecInt;
                            }
                            else
                            {
                                retVal = CommonConst.ItemType.ItemTypeNon;
                            }
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    // Home direction, acceleration time, deceleration time, target speed and creep
                    // speed are checked only on normal axes. HomeCoordinate below is checked on
                    // all axes.
                    case ParamItemID.HomeDirection:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeSelect;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    case ParamItemID.HomeAccTime:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    case ParamItemID.HomeDecTime:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    case ParamItemID.HomeTargetSpeed:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    case ParamItemID.HomeCreepSpeed:
                        if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                        {
                            retVal = CommonConst.ItemType.ItemTypeDecInt;
                        }
                        else
                        {
                            retVal = CommonConst.ItemType.ItemTypeNon;
                        }
                        break;

                    case ParamItemID.HomeCoordinate:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    // The jog, inching, stop-deceleration and JPoint items are checked on every
                    // axis regardless of IsNormalAxis.
                    case ParamItemID.JogAccDecPat:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    case ParamItemID.JogAccTime:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.JogDecTime:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.JogTargetSpeed:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.InchingMoveDistance:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.EmerStopDecTime:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.LmtStopDecTime:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.ErrStopDecTime:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.JPointCode:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    case ParamItemID.JPointAccTime:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.JPointDecTime:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;

                    case ParamItemID.JPointTargetSpeed:
                        retVal = CommonConst.ItemType.ItemTypeDecInt;
                        break;
                        
                    // GetItemRange allows 0 to uint.MaxValue here, so any uint passes and only the
                    // boxed type is really tested.
                    case ParamItemID.TPointTorqueRamp:
                        retVal = CommonConst.ItemType.ItemTypeDecUInt;
                        break;

                    case ParamItemID.TPointMovementDirection:
                        retVal = CommonConst.ItemType.ItemTypeSelect;
                        break;

                    case ParamItemID.TPointTargetTorqueValue:
                        retVal = CommonConst.ItemType.ItemTypeDecFloat;
                        break;

                    // Any ParamItemID member without its own case falls here and is skipped rather
                    // than failing. A new item therefore needs a case here to be checked at all.
                    default:
                        retVal = CommonConst.ItemType.ItemTypeNon;
                        break;
                }

            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
            return retVal;
        }

        /// <summary>
        /// 指定軸の軸座標設定種別を返す
        /// </summary>
        /// <param name="p_axisIndex">対象軸Index</param>
        /// <returns>軸座標設定種別</returns>
        private AxisParameter.AxisUnitSetting GetUnitSetType(int p_axisIndex)
        {
            // Reads the axis's current unit setting. An index outside AxisList throws, and the
            // callers catch it.
            return App.Doc.AxisList[p_axisIndex].Parameter.UnitSetting;
        }

        /// <summary>
        /// 指定軸の指定項目の値を返す
        /// </summary>
        /// <param name="p_paramID">対象項目ID</param>
        /// <param name="p_axisParameter">対象軸情報</param>
        /// <returns>対象項目値</returns>
        private object GetItemValue(ParamItemID p_paramID, AxisParameter p_axisParameter)
        {
            // Stays null for an ID with no case. The later unboxing casts in IsItemRange then
            // throw on the null, and that method's catch reports the item as out of range.
            object itemValue = null;
            try
            {
                // Each case boxes one AxisParameter property. For the check to pass, the boxed
                // runtime type must be the one IsItemRange casts to for the item's type. For
                // example, PulseCount must be a uint because PlsPerLotation is classed DecUInt.
                switch (p_paramID)
                {
                    case ParamItemID.AxisComment:
                        itemValue = p_axisParameter.Comment;
                        break;

                    case ParamItemID.PositioningRepeatCount:
                        itemValue = p_axisParameter.PositioningRepeatCount;
                        break;

                    // Selection items return enum values, which IsIncludeValueInSelectableElements
                    // unboxes to the matching enum type.
                    case ParamItemID.UnitSet:
                        itemValue = p_axisParameter.UnitSetting;
                        break;

                    case ParamItemID.PlsPerLotation:
                        itemValue = p_axisParameter.PulseCount;
                        break;

                    case ParamItemID.MovePerLotation:
                        itemValue = p_axisParameter.MoveDistance;
                        break;

                    case ParamItemID.CwCcwDirection:
                        itemValue = p_axisParameter.CwCcwDirectionSetting;
                        break;

                    case ParamItemID.InputLimit:
                        itemValue = p_axisParameter.LimitSwitch;
                        break;

                    case ParamItemID.LimitSwitchConnection:
                        itemValue = p_axisParameter.LimitSwitchConnection;
                        break;

                    case ParamItemID.LmtIncSw:
                        itemValue = p_axisParameter.LimitPlusLogic;
                        break;

                    case ParamItemID.LmtDecSw:
                        itemValue = p_axisParameter.LimitMinusLogic;
                        break;

                    case ParamItemID.HomePosNear:
                        itemValue = p_axisParameter.NearOriginLogic;
                        break;

                    case ParamItemID.SoftLmtPos:
                        itemValue = p_axisParameter.SoftLimitPositioningEnabled;
                        break;

                    case ParamItemID.SoftLmtHome:
                        itemValue = p_axisParameter.SoftLimitOriginReturnEnabled;
                        break;

                    case ParamItemID.SoftLmtJog:
                        itemValue = p_axisParameter.SoftLimitJogEnabled;
                        break;

                    case ParamItemID.SoftLmtMax:
                        itemValue = p_axisParameter.SoftLimitMax;
                        break;

                    case ParamItemID.SoftLmtMin:
                        itemValue = p_axisParameter.SoftLimitMin;
                        break;

                    case ParamItemID.AuxOutMode:
                        itemValue = p_axisParameter.AuxiliaryOutput;
                        break;

                    case ParamItemID.AuxOutOnTime:
                        itemValue = p_axisParameter.AuxiliaryOutputTime;
                        break;

                    case ParamItemID.AuxOutDelayRate:
                        itemValue = p_axisParameter.AuxiliaryOutputDelayRatio;
                        break;

                    case ParamItemID.MovChkBehavior:
                        itemValue = p_axisParameter.MoveDistanceCheckOperation;
                        break;

                    case ParamItemID.MovChkVal:
                        itemValue = p_axisParameter.MoveDistanceCheckPulse;
                        break;

                    case ParamItemID.CompletionWidthCheckTime:
                        itemValue = p_axisParameter.CompletionWidthCheckTime;                        
                        break;

                    case ParamItemID.CompletionWidth:
                        itemValue = p_axisParameter.CompletionWidth;
                        break;

                    case ParamItemID.TorqueJudgementFlag:
                        itemValue = p_axisParameter.TorqueJudgementFlag;
                        break;

                    case ParamItemID.TorqueJudgementValue:
                        itemValue = p_axisParameter.TorqueJudgementValue;
                        break;

                    case ParamItemID.ActualSpeedJudgementFlag:
                        itemValue = p_axisParameter.ActualSpeedJudgementFlag;
                        break;

                    case ParamItemID.ActualSpeedJudgementValueUnit:
                        itemValue = p_axisParameter.ActualSpeedJudgementValueUnit;
                        break;

                    case ParamItemID.ActualSpeedJudgementValue:
                        itemValue = p_axisParameter.ActualSpeedJudgementValue;
                        break;

                    case ParamItemID.HomeCodeSet:
                        itemValue = p_axisParameter.OriginReturnCode;
                        break;

                    case ParamItemID.ContactStopperTorqueJudgmentValue:
                        itemValue = p_axisParameter.ContactStopperTorqueJudgmentValue;
                        break;

                    case ParamItemID.ContactStopperJudgmentTime:
                        itemValue = p_axisParameter.ContactStopperJudgmentTime;
                        break;

                    case ParamItemID.HomeDirection:
                        itemValue = p_axisParameter.OriginReturnDirection;
                        break;

                    case ParamItemID.HomeAccTime:
                        itemValue = p_axisParameter.OriginReturnSpeedUpTime;
                        break;

                    case ParamItemID.HomeDecTime:
                        itemValue = p_axisParameter.OriginReturnSpeedDownTime;
                        break;

                    case ParamItemID.HomeTargetSpeed:
                        itemValue = p_axisParameter.OriginReturnTargetSpeed;
                        break;

                    case ParamItemID.HomeCreepSpeed:
                        itemValue = p_axisParameter.OriginReturnCreepSpeed;
                        break;

                    case ParamItemID.HomeCoordinate:
                        itemValue = p_axisParameter.OriginReturnPosition;
                        break;

                    case ParamItemID.JogAccDecPat:
                        itemValue = p_axisParameter.JogSpeedUpDownPattern;
                        break;

                    case ParamItemID.JogAccTime:
                        itemValue = p_axisParameter.JogSpeedUpTime;
                        break;

                    case ParamItemID.JogDecTime:
                        itemValue = p_axisParameter.JogSpeedDownTime;
                        break;

                    case ParamItemID.JogTargetSpeed:
                        itemValue = p_axisParameter.JogTargetSpeed;
                        break;

                    case ParamItemID.InchingMoveDistance:
                        itemValue = p_axisParameter.InchingMoveDistance;
                        break;

                    case ParamItemID.EmerStopDecTime:
                        itemValue = p_axisParameter.EmergencyStopSpeedDownTime;
                        break;

                    case ParamItemID.LmtStopDecTime:
                        itemValue = p_axisParameter.LimitStopSpeedDownTime;
                        break;

                    case ParamItemID.ErrStopDecTime:
                        itemValue = p_axisParameter.ErrorStopSpeedDownTime;
                        break;

                    case ParamItemID.JPointCode:
                        itemValue = p_axisParameter.JPointOperationSetting;
                        break;

                    case ParamItemID.JPointAccTime:
                        itemValue = p_axisParameter.JPointSpeedUpTime;
                        break;

                    case ParamItemID.JPointDecTime:
                        itemValue = p_axisParameter.JPointSpeedDownTime;
                        break;

                    case ParamItemID.JPointTargetSpeed:
                        itemValue = p_axisParameter.JPointTargetSpeed;
                        break;

                    case ParamItemID.TPointTorqueRamp:
                        itemValue = p_axisParameter.TPointTorqueRamp;
                        break;

                    case ParamItemID.TPointMovementDirection:
                        itemValue = p_axisParameter.TPointMovementDirection;
                        break;

                    case ParamItemID.TPointTargetTorqueValue:
                        itemValue = p_axisParameter.TPointTargetTorque;
                        break;

                    default:
                        itemValue = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
            }
            return itemValue;
        }

        /// <summary>
        /// 指定軸の指定項目の入力可能範囲を返す
        /// </summary>
        /// <param name="p_axisIndex">対象軸Index</param>
        /// <param name="p_paramID">対象項目ID</param>
        /// <param name="p_itemType">対象項目値種別</param>
        /// <param name="p_value">値</param>
        /// <returns>True：入力可能、False：入力不可</returns>
        private bool IsItemRange(int p_axisIndex, ParamItemID p_paramID, CommonConst.ItemType p_itemType, object p_value , bool p_isEnableFirmDiffCheck)
        {
            // Defaults to pass, so type kinds with no comparison, such as ItemTypeNon, accept any
            // value once the range lookup succeeds.
            bool retVal = true;
            try
            {
                // The initial zeros are replaced by GetItemRange, which resets both outputs to
                // null first. Selection items leave them null because their check never reads
                // them.
                object min = 0;
                object max = 0;
                // False means the ID has no range entry at all, or the lookup threw. Either way
                // the item fails rather than being skipped.
                if (GetItemRange(p_axisIndex, p_paramID, out min, out max , p_isEnableFirmDiffCheck) == false)
                {
                    retVal = false;
                    return retVal;
                }

                switch (p_itemType)
                {
                    case CommonConst.ItemType.ItemTypeSelect:
                        // Selection values are not compared numerically; they are looked up in the
                        // option lists of the axis settings view.
                        retVal = IsIncludeValueInSelectableElements(p_axisIndex, p_paramID, p_value);
                        break;

                    case CommonConst.ItemType.ItemTypeDecInt:
                        // These casts unbox, so the value, min and max must all be boxed int; a
                        // boxed uint or long throws InvalidCastException and the catch turns it
                        // into a failure. Bounds are inclusive: for HomeAccTime with 0 to 10000,
                        // 10000 passes and 10001 fails.
                        if (((int)p_value < (int)min)
                         || ((int)p_value > (int)max))
                        {
                            retVal = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeDecFloat:
                        // Compared as doubles with inclusive bounds. For TorqueJudgementValue,
                        // 500.0 passes and 500.01 fails.
                        if (((double)p_value < (double)min)
                         || ((double)p_value > (double)max))
                        {
                            retVal = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeDecUInt:
                        // The value and both limits must be boxed uint. Example: MovChkVal 70000
                        // fails against 0 to 65535 but passes against 0 to 2147483647.
                        if (((uint)p_value < (uint)min)
                         || ((uint)p_value > (uint)max))
                        {
                            retVal = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeDecUFloat:
                        if (((double)p_value < (double)min)
                         || ((double)p_value > (double)max))
                        {
                            retVal = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeHex:
                        if ((Convert.ToInt32(p_value.ToString(), 16) < (int)min)
                         || (Convert.ToInt32(p_value.ToString(), 16) > (int)max))
                        {
                            retVal = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeString:
                        // A null or non-string value fails outright, while an empty string skips
                        // the length test and passes.
                        if (p_value == null || p_value.GetType() != typeof(string))
                        {
                            retVal = false;
                        }
                        else if (!String.IsNullOrEmpty((string)p_value))
                        {
                            // Length is counted in UTF-16 bytes, two per character outside
                            // surrogate pairs. The 256-byte limit for AxisComment thus allows 128
                            // such characters: "ABC" counts as 6 bytes, and 129 characters count
                            // as 258 and fail.
                            int len = System.Text.Encoding.Unicode.GetByteCount((string)p_value);
                            if ((len < (int)min)
                             || ((int)max < len))
                            {
                                retVal = false;
                            }
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeBool:
                        if (p_value.GetType() != typeof(bool))
                        {
                            retVal = false;
                        }
                        break;

                    case CommonConst.ItemType.ItemTypeNon:
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any cast or conversion failure during the comparison lands here and rejects the
                // value.
                CommonFunc.ProcException(ex, true);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// 指定項目の入力可能な範囲を返す
        /// </summary>
        /// <param name="p_axisIndex">対象軸Index</param>
        /// <param name="p_paramID">対象項目ID</param>
        /// <param name="p_min">入力可能最小値</param>
        /// <param name="p_max">入力可能最大値</param>
        /// <returns>True：成功、False：失敗</returns>
        private bool GetItemRange(int p_axisIndex, ParamItemID p_paramID, out object p_min, out object p_max , bool p_isEnableFirmDiffCheck)
        {
            // Both limits start null. Branches that need no limits, such as selection items or
            // per-rotation items in Pulse mode, leave them null and still report success.
            p_min = null;
            p_max = null;
            bool retVal = true;
            try
            {
                switch (p_paramID)
                {
                    // The boxed type of each limit must match the unboxing cast IsItemRange
                    // applies for the item's type. That means plain int for DecInt and string
                    // lengths, uint (u suffix) for DecUInt, and double (d suffix) for DecFloat. A
                    // mismatch throws during the comparison and the item then always fails.
                    case ParamItemID.AxisComment:
                        p_min = 0;
                        p_max = 256;
                        break;

                    case ParamItemID.PositioningRepeatCount:
                        p_min = 0;
                        p_max = 255;
                        break;

                    // Only the non-Pulse branch sets limits, and they are uint to match the
                    // DecUInt type. In Pulse mode GetItemType already marks the item not
                    // applicable, so the null limits are never compared.
                    case ParamItemID.PlsPerLotation:
                        if (GetUnitSetType(p_axisIndex) == AxisParameter.AxisUnitSetting.Pulse)
                        {
                            // パルス設定
                            // nothing to do
                        }
                        else
                        {
                            p_min = 1u;
                            p_max = 32767000u;
                        }
                        break;

                    // Same bounds as PlsPerLotation, but boxed as int because MovePerLotation is
                    // classed DecInt.
                    case ParamItemID.MovePerLotation:
                        if (GetUnitSetType(p_axisIndex) == AxisParameter.AxisUnitSetting.Pulse)
                        {
                            // パルス設定
                            // nothing to do
                        }
                        else
                        {
                            p_min = 1;
                            p_max = 32767000;
                        }
                        break;

                    // The full int range means any int passes, so only the value's type is tested.
                    case ParamItemID.SoftLmtMax:
                    case ParamItemID.SoftLmtMin:
                        p_min = int.MinValue;
                        p_max = int.MaxValue;
                        break;

                    case ParamItemID.AuxOutOnTime:
                        p_min = 0;
                        p_max = 255;
                        break;

                    case ParamItemID.AuxOutDelayRate:
                        p_min = 0;
                        p_max = 100;
                        break;

                    // Without the firmware-difference check, the bound follows the monitor value
                    // size: 65535 for one word, 2147483647 otherwise. With the check,
                    // App.FIRM_VERSION_CMI equal to 0x0100 forces 65535 whatever the word size,
                    // and any other value uses the word-size rule. Example: 100000 with a two-word
                    // size passes, unless the check is on and the version value is 0x0100.
                    case ParamItemID.MovChkVal:
                        if (!p_isEnableFirmDiffCheck)
                        {
                            if (App.Doc.McCommon.MonitorValueSize == McCommonSetting.ValueWordSize.SizeIs1word)
                            {
                                p_min = 0u;
                                p_max = 65535u;
                            }
                            else
                            {
                                p_min = 0u;
                                p_max = 2147483647u;
                            }
                        }
                        else
                        {
                            switch (App.FIRM_VERSION_CMI)
                            {
                                case 0x0100:
                                    p_min = 0u;
                                    p_max = 65535u;
                                    break;

                                default:
                                    if (App.Doc.McCommon.MonitorValueSize == McCommonSetting.ValueWordSize.SizeIs1word)
                                    {
                                        p_min = 0u;
                                        p_max = 65535u;
                                    }
                                    else
                                    {
                                        p_min = 0u;
                                        p_max = 2147483647u;
                                    }
                                    break;
                            }
                        }
                        break;

                    case ParamItemID.CompletionWidthCheckTime:
                        // The check time is unsigned with an inclusive 0 to 10000 range, boxed as
                        // uint to match its DecUInt type.
                        p_min = 0u;
                        p_max = 10000u;
                        break;

                    // Without the firmware-difference check the width may reach 2147483647. With
                    // the check and App.FIRM_VERSION_CMI equal to 0x0100 the maximum drops to
                    // 32767, so 40000 passes in the first case and fails in the second.
                    case ParamItemID.CompletionWidth:
                        if (!p_isEnableFirmDiffCheck)
                        {
                            p_min = 0u;
                            p_max = 2147483647u;
                        }
                        else
                        {
                            switch (App.FIRM_VERSION_CMI)
                            {
                                case 0x0100:
                                    p_min = 0u;
                                    p_max = 32767u;
                                    break;

                                default:
                                    p_min = 0u;
                                    p_max = 2147483647u;
                                    break;
                            }
                        }
                        break;

                    case ParamItemID.TorqueJudgementValue:
                        // Both torque values are DecFloat, so these limits are doubles, and 0 and
                        // 500 themselves are accepted.
                        p_min = 0d;
                        p_max = 500d;
                        break;

                    // A one-word monitor size caps the value at 5000. Otherwise the axis's
                    // ActualSpeedJudgementValueUnit decides: 65000 for CommandUnitPerSecond and
                    // 2147483647 for any other unit. With the firmware-difference check on,
                    // App.FIRM_VERSION_CMI equal to 0x0100 caps it at 5000 regardless, and other
                    // values use the same tiers. Example: 6000 on a two-word axis in
                    // CommandUnitPerSecond passes normally but fails under the check with version
                    // value 0x0100.
                    case ParamItemID.ActualSpeedJudgementValue:
                        if (!p_isEnableFirmDiffCheck)
                        {
                            if (App.Doc.McCommon.MonitorValueSize == McCommonSetting.ValueWordSize.SizeIs1word)
                            {
                                p_min = 0u;
                                p_max = 5000u;
                            }
                            else
                            {
                                if (App.Doc.AxisList[p_axisIndex].Parameter.ActualSpeedJudgementValueUnit == AxisParameter.JudgementValueUnit.CommandUnitPerSecond)
                                {
                                    p_min = 0u;
                                    p_max = 65000u;
                                }
                                else
                                {
                                    p_min = 0u;
                                    p_max = 2147483647u;
                                }
                            }
                        }
                        else
                        {
                            switch (App.FIRM_VERSION_CMI)
                            {
                                case 0x0100:
                                    p_min = 0u;
                                    p_max = 5000u;
                                    break;

                                default:
                                    if (App.Doc.McCommon.MonitorValueSize == McCommonSetting.ValueWordSize.SizeIs1word)
                                    {
                                        p_min = 0u;
                                        p_max = 5000u;
                                    }
                                    else
                                    {
                                        if (App.Doc.AxisList[p_axisIndex].Parameter.ActualSpeedJudgementValueUnit == AxisParameter.JudgementValueUnit.CommandUnitPerSecond)
                                        {
                                            p_min = 0u;
                                            p_max = 65000u;
                                        }
                                        else
                                        {
                                            p_min = 0u;
                                            p_max = 2147483647u;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;

                    // Both contact-stopper items are DecInt in GetItemType, so these limits must
                    // stay boxed as int.
                    case ParamItemID.ContactStopperTorqueJudgmentValue:
                        p_min = 0;
                        p_max = 5000;
                        break;

                    case ParamItemID.ContactStopperJudgmentTime:
                        p_min = 0;
                        p_max = 10000;
                        break;

                    // The time items share an inclusive 0 to 10000 int range; a negative time
                    // fails the lower bound.
                    case ParamItemID.HomeAccTime:
                        p_min = 0;
                        p_max = 10000;
                        break;

                    case ParamItemID.HomeDecTime:
                        p_min = 0;
                        p_max = 10000;
                        break;

                    // Target and creep speeds have a lower bound of 1, so a stored 0 is rejected.
                    case ParamItemID.HomeTargetSpeed:
                    case ParamItemID.JogTargetSpeed:
                    case ParamItemID.JPointTargetSpeed:
                        p_min = 1;
                        p_max = int.MaxValue;
                        break;

                    case ParamItemID.HomeCreepSpeed:
                        p_min = 1;
                        p_max = int.MaxValue;
                        break;

                    case ParamItemID.HomeCoordinate:
                        p_min = int.MinValue;
                        p_max = int.MaxValue;
                        break;

                    case ParamItemID.JogAccTime:
                        p_min = 0;
                        p_max = 10000;
                        break;

                    case ParamItemID.JogDecTime:
                        p_min = 0;
                        p_max = 10000;
                        break;

                    // Inching distance must also be at least 1, while its upper end is
                    // int.MaxValue.
                    case ParamItemID.InchingMoveDistance:
                        p_min = 1;
                        p_max = int.MaxValue;
                        break;

                    case ParamItemID.EmerStopDecTime:
                        p_min = 0;
                        p_max = 10000;
                        break;

                    case ParamItemID.LmtStopDecTime:
                        p_min = 0;
                        p_max = 10000;
                        break;

                    case ParamItemID.ErrStopDecTime:
                        p_min = 0;
                        p_max = 10000;
                        break;

                    case ParamItemID.JPointAccTime:
                        p_min = 0;
                        p_max = 10000;
                        break;

                    case ParamItemID.JPointDecTime:
                        p_min = 0;
                        p_max = 10000;
                        break;

                    case ParamItemID.TPointTorqueRamp:
                        p_min = 0u;
                        p_max = uint.MaxValue;
                        break;

                    // Uses the same 0 to 500 double range as TorqueJudgementValue.
                    case ParamItemID.TPointTargetTorqueValue:
                        p_min = 0d;
                        p_max = 500d;
                        break;

                    // Selection items need no numeric bounds; returning true with null limits lets
                    // IsItemRange go on to the option-list lookup.
                    case ParamItemID.UnitSet:
                    case ParamItemID.CwCcwDirection:
                    case ParamItemID.InputLimit:
                    case ParamItemID.LimitSwitchConnection:
                    case ParamItemID.LmtIncSw:
                    case ParamItemID.LmtDecSw:
                    case ParamItemID.HomePosNear:
                    case ParamItemID.SoftLmtPos:
                    case ParamItemID.SoftLmtHome:
                    case ParamItemID.SoftLmtJog:
                    case ParamItemID.AuxOutMode:
                    case ParamItemID.MovChkBehavior:
                    case ParamItemID.TorqueJudgementFlag:
                    case ParamItemID.ActualSpeedJudgementFlag:
                    case ParamItemID.ActualSpeedJudgementValueUnit:
                    case ParamItemID.HomeCodeSet:
                    case ParamItemID.HomeDirection:
                    case ParamItemID.JogAccDecPat:
                    case ParamItemID.JPointCode:
                    case ParamItemID.TPointMovementDirection:
                        // 選択項目、最大/最小サイズのみが有効
                        break;


                    // Returning false makes IsItemRange fail the item. A new checked item
                    // therefore needs an entry here as well as in GetItemType and GetItemValue.
                    default:
                        retVal = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonFunc.ProcException(ex, true);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// メッセージテーブルからエラーメッセージを設定する
        /// </summary>
        /// <param name="p_axisIndex">軸Index</param>
        /// <param name="p_paramID">項目ID</param>
        private void SetErrMessage(int p_axisIndex, ParamItemID p_paramID , bool p_isEnableFirmDiffCheck)
        {
            // Stays empty for an ID with no case below, leaving only the axis text and the suffix
            // in the message.
            string itemName = string.Empty;
            // Set only for MovChkVal, CompletionWidth and ActualSpeedJudgementValue, the items
            // whose limits GetItemRange varies by App.FIRM_VERSION_CMI.
            bool bFirmDiffEnable = false;

            // Only the first failure is recorded: once m_ErrMessage holds text, later calls return
            // without changing it. There is no try block here, so exceptions go to
            // CheckAxisParameter's handler.
            if (String.IsNullOrEmpty(m_ErrMessage))
            {
                switch (p_paramID)
                {
                    case ParamItemID.AxisComment:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME01;
                        break;

                    case ParamItemID.PositioningRepeatCount:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME46;
                        break;

                    case ParamItemID.UnitSet:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME02;
                        break;

                    case ParamItemID.PlsPerLotation:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME03;
                        break;

                    case ParamItemID.MovePerLotation:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME04;
                        break;

                    case ParamItemID.CwCcwDirection:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME47;
                        break;

                    case ParamItemID.InputLimit:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME05;
                        break;

                    case ParamItemID.LimitSwitchConnection:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME48;
                        break;

                    case ParamItemID.LmtIncSw:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME06;
                        break;

                    case ParamItemID.LmtDecSw:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME07;
                        break;

                    case ParamItemID.HomePosNear:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME09;
                        break;

                    case ParamItemID.SoftLmtPos:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME10;
                        break;

                    case ParamItemID.SoftLmtHome:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME11;
                        break;

                    case ParamItemID.SoftLmtJog:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME12;
                        break;

                    case ParamItemID.SoftLmtMax:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME13;
                        break;

                    case ParamItemID.SoftLmtMin:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME14;
                        break;

                    case ParamItemID.AuxOutMode:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME15;
                        break;

                    case ParamItemID.AuxOutOnTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME16;
                        break;

                    case ParamItemID.AuxOutDelayRate:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME17;
                        break;

                    case ParamItemID.MovChkBehavior:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME18;
                        break;

                    case ParamItemID.MovChkVal:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME19;
                        bFirmDiffEnable = true;
                        break;

                    case ParamItemID.CompletionWidthCheckTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME61;
                        break;

                    case ParamItemID.CompletionWidth:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME49;
                        bFirmDiffEnable = true;
                        break;

                    case ParamItemID.TorqueJudgementFlag:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME50;
                        break;

                    case ParamItemID.TorqueJudgementValue:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME51;
                        break;

                    case ParamItemID.ActualSpeedJudgementFlag:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME52;
                        break;

                    case ParamItemID.ActualSpeedJudgementValue:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME53;
                        bFirmDiffEnable = true;
                        break;

                    case ParamItemID.ActualSpeedJudgementValueUnit:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME62;
                        break;

                    case ParamItemID.HomeCodeSet:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME24;
                        break;

                    case ParamItemID.ContactStopperTorqueJudgmentValue:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME54;
                        break;

                    case ParamItemID.ContactStopperJudgmentTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME55;
                        break;

                    case ParamItemID.HomeDirection:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME25;
                        break;

                    case ParamItemID.HomeAccTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME26;
                        break;

                    case ParamItemID.HomeDecTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME27;
                        break;

                    case ParamItemID.HomeTargetSpeed:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME28;
                        break;

                    case ParamItemID.HomeCreepSpeed:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME29;
                        break;

                    case ParamItemID.HomeCoordinate:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME30;
                        break;

                    case ParamItemID.JogAccDecPat:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME32;
                        break;

                    case ParamItemID.JogAccTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME33;
                        break;

                    case ParamItemID.JogDecTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME34;
                        break;

                    case ParamItemID.JogTargetSpeed:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME35;
                        break;

                    case ParamItemID.InchingMoveDistance:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME56;
                        break;

                    case ParamItemID.EmerStopDecTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME36;
                        break;

                    case ParamItemID.LmtStopDecTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME37;
                        break;

                    case ParamItemID.ErrStopDecTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME38;
                        break;

                    case ParamItemID.JPointCode:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME39;
                        break;

                    case ParamItemID.JPointAccTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME40;
                        break;

                    case ParamItemID.JPointDecTime:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME41;
                        break;

                    case ParamItemID.JPointTargetSpeed:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME42;
                        break;

                    case ParamItemID.TPointTorqueRamp:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME57;
                        break;

                    case ParamItemID.TPointMovementDirection:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME58;
                        break;

                    case ParamItemID.TPointTargetTorqueValue:
                        itemName = TParamItemName.IDS_PARAM_ITEMNAME44;
                        break;
                }

                // The message shows the axis number, not its list index. Numbers up to 64 go into
                // the IDS_PARAM_ITEMNAME59 format unchanged; larger numbers are reduced by 100 and
                // use the IDS_PARAM_ITEMNAME60 format. For example, No 3 is formatted with 3 and
                // No 105 with 5.
                int axisNo = App.Doc.AxisList[p_axisIndex].No;
                string axisMessage = string.Empty;
                if (axisNo <= 64)
                {
                    axisMessage = string.Format(TParamItemName.IDS_PARAM_ITEMNAME59, axisNo);
                }
                else
                {
                    axisMessage = string.Format(TParamItemName.IDS_PARAM_ITEMNAME60, (axisNo - 100));
                }
                string firmVerString = string.Empty;
                // The version line is added only when the caller asked for the firmware-difference
                // check and the failing item is one whose limits depend on it.
                if ((p_isEnableFirmDiffCheck) && (bFirmDiffEnable))
                {
                    // The shown version is App.FIRM_VERSION, turned into hex text by
                    // CommonFunc.ConvHexStr with width argument 4, upper-cased and prefixed with
                    // "Ver.". The resource format places it, and a newline separates it from the
                    // axis text.
                    string firmInfo = "Ver." + CommonFunc.ConvHexStr(App.FIRM_VERSION, 4).ToUpper();
                    firmVerString = string.Format(CMIntegrator.Properties.Resources.DM5001_04_01770, firmInfo) + "\n";
                }
                // The final layout is the optional version line, the axis text, " - ", the item
                // name, then the shared IDS_PARAM_ITEMNAME00 suffix.
                m_ErrMessage = firmVerString + axisMessage + " - " + itemName + TParamItemName.IDS_PARAM_ITEMNAME00;
            }
           
        }

        /// <summary>
        /// 選択項目の値が選択肢に含まれているかどうかを判断する
        /// </summary>
        /// <param name="p_axisIndex">対象軸Index</param>
        /// <param name="p_paramID">対象項目ID</param>
        /// <param name="p_value">値</param>
        /// <returns>True：含まれる、False：含まれない</returns>
        private bool IsIncludeValueInSelectableElements(int p_axisIndex ,ParamItemID p_paramID, object p_value  )
        {
            // Defaults to false, so a selection ID without a case here fails even when its value
            // is valid.
            bool retVal = false;
            switch (p_paramID)
            {
                case ParamItemID.UnitSet:
                        // Each list item's Value is compared with ==, after p_value is unboxed to
                        // the list's enum type. A value boxed as a different type throws, and
                        // IsItemRange's catch reports the item as failing. The lists are read from
                        // App.Doc.AxisParamSettingView at check time, so what counts as valid
                        // follows their current contents.
                        retVal = App.Doc.AxisParamSettingView.AxisCoordinateUnitItems.Any(p => p.Value == (AxisParameter.AxisUnitSetting)p_value);
                    break;

                case ParamItemID.CwCcwDirection:
                        retVal = App.Doc.AxisParamSettingView.CwCcwDirectionPatternItems.Any(p => p.Value == (AxisParameter.CwCcwDirection)p_value);
                    break;

                // The input limit and the three soft-limit enable flags share one enabled/disabled
                // option list.
                case ParamItemID.InputLimit:
                case ParamItemID.SoftLmtPos:
                case ParamItemID.SoftLmtHome:
                case ParamItemID.SoftLmtJog:
                        retVal = App.Doc.AxisParamSettingView.EnabledDisabledItems.Any(p => p.Value == (AxisParameter.EnabledDisabled)p_value);
                    break;

                case ParamItemID.LimitSwitchConnection:
                        retVal = App.Doc.AxisParamSettingView.LimitSwitchConnectionPatternItems.Any(p => p.Value == (AxisParameter.LimitSwitchConnetWay)p_value);
                    break;

                // Both limit switch logics and the near-origin logic share the switch logic option
                // list.
                case ParamItemID.LmtIncSw:
                case ParamItemID.LmtDecSw:
                case ParamItemID.HomePosNear:
                        retVal = App.Doc.AxisParamSettingView.SwitchLogicItems.Any(p => p.Value == (AxisParameter.SwitchLogic)p_value);
                    break;

                case ParamItemID.AuxOutMode:
                        retVal = App.Doc.AxisParamSettingView.AuxiliaryOutputModeItems.Any(p => p.Value == (AxisParameter.AuxiliaryOutputMode)p_value);
                    break;

                case ParamItemID.MovChkBehavior:
                        retVal = App.Doc.AxisParamSettingView.CheckOperationItems.Any(p => p.Value == (AxisParameter.CheckOperation)p_value);
                    break;

                // The torque and actual-speed judgement flags share one option list.
                case ParamItemID.TorqueJudgementFlag:
                case ParamItemID.ActualSpeedJudgementFlag:
                        retVal = App.Doc.AxisParamSettingView.JudgementPatternItems.Any(p => p.Value == (AxisParameter.JudgementFlag)p_value);
                    break;

                case ParamItemID.ActualSpeedJudgementValueUnit:
                        retVal = App.Doc.AxisParamSettingView.JudgementValueUnitItems.Any(p => p.Value == (AxisParameter.JudgementValueUnit)p_value);
                    break;

                case ParamItemID.HomeCodeSet:
                    // Normal axes accept any code offered in ReturnCodeItems, while other axes
                    // accept only DataSet, whatever the list contains.
                    if (App.Doc.AxisList[p_axisIndex].Parameter.IsNormalAxis)
                    {
                            retVal = App.Doc.AxisParamSettingView.ReturnCodeItems.Any(p => p.Value == (AxisParameter.ReturnCode)p_value);
                    }
                    else
                    {
                        AxisParameter.ReturnCode code = (AxisParameter.ReturnCode)p_value;
                        if (code == AxisParameter.ReturnCode.DataSet)
                        {
                            retVal = true;
                        }
                    }
                    break;

                case ParamItemID.HomeDirection:
                        retVal = App.Doc.AxisParamSettingView.ReturnDirectionItems.Any(p => p.Value == (AxisParameter.ReturnDirection)p_value);
                    break;

                // JogAccDecPat and JPointCode share the speed up/down pattern list, so both accept
                // the same values.
                case ParamItemID.JogAccDecPat:
                case ParamItemID.JPointCode:
                        retVal = App.Doc.AxisParamSettingView.SpeedUpDownPatternItems.Any(p => p.Value == (AxisParameter.SpeedUpDownPattern)p_value);
                    break;

                case ParamItemID.TPointMovementDirection:
                        retVal = App.Doc.AxisParamSettingView.MotionDirectionPatternItems.Any(p => p.Value == (AxisParameter.MovementDirection)p_value);
                    break;

                default:
                    break;
            }

            return retVal;
        }

        #endregion "メンバ定義"

        #region "ユーザ定義型"

        /// <summary>
        /// 設定項目ID
        /// </summary>
        public enum ParamItemID : int
        {
            /// <summary>
            /// Members are numbered consecutively from 0 in declaration order. That number sets the
            /// check order in CheckAxisParameter, the ID returned to CheckConsistencyAll's caller
            /// and the row index from GetRowIndex, so reordering or inserting members changes all
            /// three. Each member needs matching cases in GetItemType, GetItemValue, GetItemRange
            /// and SetErrMessage, and selection items also need one in
            /// IsIncludeValueInSelectableElements.
            /// </summary>
            AxisComment = 0,															/* 軸ｺﾒﾝﾄ */
            PositioningRepeatCount,														/* ﾁｪｯｸ位置決め反復 */
            UnitSet,																	/* 軸座標単位 */
            PlsPerLotation,																/* 1回転あたりﾊﾟﾙｽ数 */
            MovePerLotation,															/* 1回転あたりの移動量 */
            CwCcwDirection,																/* CW/CCW方向 */
            InputLimit,																	/* 入力ﾘﾐｯﾄ使用 */
            LimitSwitchConnection,														/* ﾘﾐｯﾄ SW結線方法 */
            LmtIncSw,																	/* ﾘﾐｯﾄ＋ */
            LmtDecSw,																	/* ﾘﾐｯﾄ－ */
            HomePosNear,																/* 原点位置近傍 */
            SoftLmtPos,																	/* ｿﾌﾄ限ﾁｪｯｸ 位置決め動作 */
            SoftLmtHome,																/* ｿﾌﾄ限ﾁｪｯｸ 原点復帰動作 */
            SoftLmtJog,																	/* ｿﾌﾄ限ﾁｪｯｸ JOG動作 */
            SoftLmtMax,																	/* ｿﾌﾄ限＋ */
            SoftLmtMin,																	/* ｿﾌﾄ限－ */
            AuxOutMode,																	/* 補助出力モード */
            AuxOutOnTime,																/* 補助出力動作時間 */
            AuxOutDelayRate,															/* 減速開始殿外し率 */
            MovChkBehavior,																/* 移動ﾁｪｯｸ動作 */
            MovChkVal,																	/* 移動ﾁｪｯｸﾊﾟﾙｽ値 */
            CompletionWidthCheckTime,                                                   /* 完了幅ﾁｪｯｸ時間 */
            CompletionWidth,															/* 完了幅 */
            TorqueJudgementFlag,														/* ﾄﾙｸ判定ﾌﾗｸﾞ */
            TorqueJudgementValue,														/* ﾄﾙｸ判定値 */
            ActualSpeedJudgementFlag,													/* 実速度判定ﾌﾗｸﾞ */
            /// <summary>
            /// Because it is declared before ActualSpeedJudgementValue, it is validated first, and
            /// the value's upper bound in GetItemRange reads this unit.
            /// </summary>
            ActualSpeedJudgementValueUnit,                                              /* 実速度判定値単位*/
            ActualSpeedJudgementValue,													/* 実速度判定値 */
            HomeCodeSet,																/* 原点復帰ｺｰﾄﾞ設定 */
            ContactStopperTorqueJudgmentValue,											/* ﾄﾙｸ符合判定値 */
            ContactStopperJudgmentTime,													/* 当て止め判定時間 */
            HomeDirection,																/* 原点復帰方向 */
            HomeAccTime,																/* 原点復帰加速時間 */
            HomeDecTime,																/* 原点復帰減速時間 */
            HomeTargetSpeed,															/* 原点復帰定速速度 */
            HomeCreepSpeed,																/* 原点復帰ｸﾘｰﾌﾟ速度 */
            HomeCoordinate,																/* 原点ｺﾝﾊﾟﾚｰﾀ */
            JogAccDecPat,																/* ｼﾞｮｸﾞ加減速パターン */
            JogAccTime,																	/* ｼﾞｮｸﾞ加速時間 */
            JogDecTime,																	/* ｼﾞｮｸﾞ減速時間 */
            JogTargetSpeed,																/* ｼﾞｮｸﾞ定速速度 */
            InchingMoveDistance,														/* ｲﾝﾁﾝｸﾞ移動距離 */
            EmerStopDecTime,															/* 非常停止減速時間 */
            LmtStopDecTime,																/* ﾘﾐｯﾄ停止減速時間 */
            ErrStopDecTime,																/* ｴﾗｰ停止減速時間 */
            JPointCode,																	/* 再始動ﾎﾟｲﾝﾄ動作ｺｰﾄﾞ */
            JPointAccTime,																/* 再始動ﾎﾟｲﾝﾄ動作時加速時間 */
            JPointDecTime,																/* 再始動ﾎﾟｲﾝﾄ動作時減速時間 */
            JPointTargetSpeed,															/* 再始動ﾎﾟｲﾝﾄ動作時定速速度 */
            TPointTorqueRamp,															/* ﾄﾙｸ制御動作指令ﾄﾙｸ変化時間 */
            TPointMovementDirection,													/* ﾄﾙｸ制御動作指令方向 */
            TPointTargetTorqueValue 													/* ﾄﾙｸ制御動作指令目標ﾄﾙｸ値 */
        }

        /// <summary>
        /// 設定項目名称情報
        /// </summary>
        public struct TParamItemName
        {
            // MEMO: プロパティにすると逐次リソースが参照される事になるのでこのままにしておくべき
            public static readonly string IDS_PARAM_ITEMNAME00 = Properties.Resources.DM0000_04_00060;//"は整合性がとれていません。";
            /// <summary>
            /// SetErrMessage picks these fields per ParamItemID. The numbers in the field names do
            /// not follow the enum order; for example, PositioningRepeatCount uses
            /// IDS_PARAM_ITEMNAME46.
            /// </summary>
            public static readonly string IDS_PARAM_ITEMNAME01 = Properties.Resources.CM0000_00_00180;//"軸ｺﾒﾝﾄ";
            public static readonly string IDS_PARAM_ITEMNAME02 = Properties.Resources.DM5001_04_00480;//"軸座標単位";
            public static readonly string IDS_PARAM_ITEMNAME03 = Properties.Resources.DM5001_04_00080;//"1回転あたりﾊﾟﾙｽ数";
            public static readonly string IDS_PARAM_ITEMNAME04 = Properties.Resources.DM5001_04_00090;//"1回転あたりの移動量";
            public static readonly string IDS_PARAM_ITEMNAME05 = Properties.Resources.DM5001_04_00270;//"入力ﾘﾐｯﾄ使用";
            public static readonly string IDS_PARAM_ITEMNAME06 = Properties.Resources.DM5001_04_00260;//"ﾘﾐｯﾄ＋";
            public static readonly string IDS_PARAM_ITEMNAME07 = Properties.Resources.DM5001_04_00280;//"ﾘﾐｯﾄ－";
            public static readonly string IDS_PARAM_ITEMNAME09 = Properties.Resources.DM5001_04_00380;//"原点位置近傍";
            public static readonly string IDS_PARAM_ITEMNAME10 = Properties.Resources.DM5001_04_00240;//"ｿﾌﾄ限ﾁｪｯｸ 位置決め動作";
            public static readonly string IDS_PARAM_ITEMNAME11 = Properties.Resources.DM5001_04_00250;//"ｿﾌﾄ限ﾁｪｯｸ 原点復帰動作";
            public static readonly string IDS_PARAM_ITEMNAME12 = Properties.Resources.DM5001_04_00230;//"ｿﾌﾄ限ﾁｪｯｸ JOG動作";
            public static readonly string IDS_PARAM_ITEMNAME13 = Properties.Resources.DM5001_04_00220;//"ｿﾌﾄ限＋";
            public static readonly string IDS_PARAM_ITEMNAME14 = Properties.Resources.DM5001_04_00210;//"ｿﾌﾄ限－";
            public static readonly string IDS_PARAM_ITEMNAME15 = Properties.Resources.DM5001_04_00520;//"補助出力モード";
            public static readonly string IDS_PARAM_ITEMNAME16 = Properties.Resources.DM5001_04_00510;//"補助出力動作時間";
            public static readonly string IDS_PARAM_ITEMNAME17 = Properties.Resources.DM5001_04_00500;//"減速開始殿外し率";
            public static readonly string IDS_PARAM_ITEMNAME18 = Properties.Resources.DM5001_04_00340;//"移動ﾁｪｯｸ動作";
            public static readonly string IDS_PARAM_ITEMNAME19 = Properties.Resources.DM5001_04_00330;//"移動ﾁｪｯｸﾊﾟﾙｽ値";
            public static readonly string IDS_PARAM_ITEMNAME24 = Properties.Resources.DM5001_04_00410;//"原点復帰ｺｰﾄﾞ設定";
            public static readonly string IDS_PARAM_ITEMNAME25 = Properties.Resources.DM5001_04_00440;//"原点復帰方向";
            public static readonly string IDS_PARAM_ITEMNAME26 = Properties.Resources.DM5001_04_00420;//"原点復帰加速時間";
            public static readonly string IDS_PARAM_ITEMNAME27 = Properties.Resources.DM5001_04_00430;//"原点復帰減速時間";
            public static readonly string IDS_PARAM_ITEMNAME28 = Properties.Resources.DM5001_04_00460;//"原点復帰定速速度";
            public static readonly string IDS_PARAM_ITEMNAME29 = Properties.Resources.DM5001_04_00400;//"原点復帰ｸﾘｰﾌﾟ速度";
            public static readonly string IDS_PARAM_ITEMNAME30 = Properties.Resources.DM5001_04_00390;//"原点ｺﾝﾊﾟﾚｰﾀ";
            public static readonly string IDS_PARAM_ITEMNAME31 = Properties.Resources.DM5001_04_00450;//"原点復帰種別";
            public static readonly string IDS_PARAM_ITEMNAME32 = Properties.Resources.DM5001_04_00130;//"ｼﾞｮｸﾞ加減速ﾊﾟﾀｰﾝ";
            public static readonly string IDS_PARAM_ITEMNAME33 = Properties.Resources.DM5001_04_00100;//"ｼﾞｮｸﾞ加速時間";
            public static readonly string IDS_PARAM_ITEMNAME34 = Properties.Resources.DM5001_04_00110;//"ｼﾞｮｸﾞ減速時間";
            public static readonly string IDS_PARAM_ITEMNAME35 = Properties.Resources.DM5001_04_00120;//"ｼﾞｮｸﾞ定速速度";
            public static readonly string IDS_PARAM_ITEMNAME36 = Properties.Resources.DM5001_04_00490;//"非常停止減速時間";
            public static readonly string IDS_PARAM_ITEMNAME37 = Properties.Resources.DM5001_04_00290;//"ﾘﾐｯﾄ停止減速時間";
            public static readonly string IDS_PARAM_ITEMNAME38 = Properties.Resources.DM5001_04_00200;//"ｴﾗｰ停止減速時間";
            public static readonly string IDS_PARAM_ITEMNAME39 = Properties.Resources.DM5001_04_00140;//"再始動ﾎﾟｲﾝﾄ動作ｺｰﾄﾞ";
            public static readonly string IDS_PARAM_ITEMNAME40 = Properties.Resources.DM5001_04_00150;//"再始動ﾎﾟｲﾝﾄ動作時加速時間";
            public static readonly string IDS_PARAM_ITEMNAME41 = Properties.Resources.DM5001_04_00160;//"再始動ﾎﾟｲﾝﾄ動作時減速時間";
            public static readonly string IDS_PARAM_ITEMNAME42 = Properties.Resources.DM5001_04_00170;//"再始動ﾎﾟｲﾝﾄ動作時定速速度";
            public static readonly string IDS_PARAM_ITEMNAME44 = Properties.Resources.DM5001_04_00190;//"ﾄﾙｸ制御動作指令ﾄﾙｸ値";
            public static readonly string IDS_PARAM_ITEMNAME46 = Properties.Resources.DM5001_04_00300;//"ﾁｪｯｸ位置決め反復";
            public static readonly string IDS_PARAM_ITEMNAME47 = Properties.Resources.DM5001_04_01250;//"CW/CCW方向";
            public static readonly string IDS_PARAM_ITEMNAME48 = Properties.Resources.DM5001_04_01260;//"ﾘﾐｯﾄ SW結線方法";
            public static readonly string IDS_PARAM_ITEMNAME49 = Properties.Resources.DM5001_04_01270;//"完了幅";
            public static readonly string IDS_PARAM_ITEMNAME50 = Properties.Resources.DM5001_04_01280;//"ﾄﾙｸ判定ﾌﾗｸﾞ";
            public static readonly string IDS_PARAM_ITEMNAME51 = Properties.Resources.DM5001_04_01290;//"ﾄﾙｸ判定値";
            public static readonly string IDS_PARAM_ITEMNAME52 = Properties.Resources.DM5001_04_01300;//"実速度判定ﾌﾗｸﾞ";
            public static readonly string IDS_PARAM_ITEMNAME53 = Properties.Resources.DM5001_04_01310;//"実速度判定値";
            public static readonly string IDS_PARAM_ITEMNAME54 = Properties.Resources.DM5001_04_01320;//"ﾄﾙｸ符号判定値";
            public static readonly string IDS_PARAM_ITEMNAME55 = Properties.Resources.DM5001_04_01330;//"当て止め判定時間";
            public static readonly string IDS_PARAM_ITEMNAME56 = Properties.Resources.DM5001_04_01340;//"インチング移動距離";
            public static readonly string IDS_PARAM_ITEMNAME57 = Properties.Resources.DM5001_04_01350;//"ﾄﾙｸ制御動作指令ﾄﾙｸ変化時間";
            public static readonly string IDS_PARAM_ITEMNAME58 = Properties.Resources.DM5001_04_01360;//"ﾄﾙｸ制御動作指令方向";
            /// <summary>
            /// Used as a string.Format pattern with the axis number, for axes numbered up to 64.
            /// </summary>
            public static readonly string IDS_PARAM_ITEMNAME59 = Properties.Resources.CM0000_00_00230;//"軸No.%d";
            /// <summary>
            /// Used as a string.Format pattern with the axis number minus 100, for axes numbered
            /// above 64.
            /// </summary>
            public static readonly string IDS_PARAM_ITEMNAME60 = Properties.Resources.CM6003_00_00090;//"軸No.p%d";
            /// <summary>
            /// Shown for CompletionWidthCheckTime failures.
            /// </summary>
            public static readonly string IDS_PARAM_ITEMNAME61 = Properties.Resources.XM6002_00_00610;//"完了幅ﾁｪｯｸ時間";
            /// <summary>
            /// Shown for ActualSpeedJudgementValueUnit failures.
            /// </summary>
            public static readonly string IDS_PARAM_ITEMNAME62 = Properties.Resources.DM5001_04_01760;//"実速度判定値単位";
        }
        #endregion "ユーザ定義型"

        #endregion "プライベートメンバ"

    }
}
