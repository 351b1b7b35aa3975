/*
 * Static helpers on the partial CsvFileData class turn stored integer settings into display text
 * and prepare strings and numbers for CSV output. Each getSelectString method reads a combo-box
 * item id (when it has one), reinterprets the selected int as that item's enum, and returns a
 * resource string or unit constant, or an empty string when nothing matches. The text helpers test
 * file-name characters, count Shift_JIS bytes, build space padding and wrap or escape double
 * quotes; enclosedDoubleQuote hands its escaping to escapeDoubleQuote. The Convert…FromPulse
 * methods divide a pulse count by a power-of-ten ratio from the matching ConversionRatio table and
 * format the quotient with as many decimals as the ratio has zeros. No state is held, so the
 * methods may be called in any order.
 */
namespace CMIntegrator.Common
{
    using System;
    using System.IO;
    using System.Text;

    
    public partial class CsvFileData
    {
        #region ComboBox用静的メソッド
        /// <summary>
        /// 軸パラメータの選択文字列取得メソッド
        /// </summary>
        /// <param name="p_ItemId">(in) 項目ID</param>
        /// <param name="p_SelectValue">(in) コンボボックスのSelectValue</param>
        /// <returns>コンボボックスで選択した文字列</returns>
        /// <remarks></remarks>
        public static string getSelectStringAxisParameter(EnumComboBoxItemIdAxisParameter p_ItemId, int p_SelectValue)
        {
            // The result starts empty and stays empty whenever the item id or the selected value
            // matches no case below. Callers therefore get "" rather than an exception for an
            // unknown item or an out-of-range value.
            string localSelectString = string.Empty;

            // The outer switch picks the setting whose combo box is being read. Each branch then
            // reinterprets the same int as that setting's own enum type, so what p_SelectValue
            // means depends wholly on p_ItemId.
            switch (p_ItemId)
            {
                case EnumComboBoxItemIdAxisParameter.UnitSetting:
                    #region 単位系設定
                    // Casting an int to an enum never fails in C#; a number that is not a member
                    // simply matches no case and leaves the result empty. Unit names come from the
                    // TAXISPARAM_SELECTUNIT_STR constants rather than Properties.Resources, unlike
                    // every other branch in this method.
                    switch ((Models.AxisParameter.AxisUnitSetting)p_SelectValue)
                    {
                        case Models.AxisParameter.AxisUnitSetting.Pulse:
                            localSelectString = TAXISPARAM_SELECTUNIT_STR.PULSE;
                            break;
                        case Models.AxisParameter.AxisUnitSetting.Um:
                            localSelectString = TAXISPARAM_SELECTUNIT_STR.UM;
                            break;
                        case Models.AxisParameter.AxisUnitSetting.Um2:
                            localSelectString = TAXISPARAM_SELECTUNIT_STR.UM2;
                            break;
                        case Models.AxisParameter.AxisUnitSetting.Inch:
                            localSelectString = TAXISPARAM_SELECTUNIT_STR.INCH;
                            break;
                        case Models.AxisParameter.AxisUnitSetting.Inch2:
                            localSelectString = TAXISPARAM_SELECTUNIT_STR.INCH2;
                            break;
                        case Models.AxisParameter.AxisUnitSetting.Degree:
                            localSelectString = TAXISPARAM_SELECTUNIT_STR.DEGREE;
                            break;
                        case Models.AxisParameter.AxisUnitSetting.Degree2:
                            localSelectString = TAXISPARAM_SELECTUNIT_STR.DEGREE2;
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.CwCcwDirectionSetting:
                    #region CW/CCW方向の設定
                    // Only the two direction members have text. Any other number reaches the
                    // default branch and the result stays "".
                    switch ((Models.AxisParameter.CwCcwDirection)p_SelectValue)
                    {
                        case Models.AxisParameter.CwCcwDirection.CwDirectionPlus:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00180;
                            break;
                        case Models.AxisParameter.CwCcwDirection.CcwDirectionPlus:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00190;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.LimitSwitch:
                    #region リミット信号使用Y/N
                    // The enabled and disabled strings used here (CM6002_00_00010 and
                    // CM6002_00_00070) are reused by the three soft-limit items below. Editing
                    // either resource changes the text in all four combo boxes at once.
                    switch ((Models.AxisParameter.EnabledDisabled)p_SelectValue)
                    {
                        case Models.AxisParameter.EnabledDisabled.Enabled:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00010;
                            break;
                        case Models.AxisParameter.EnabledDisabled.Disabled:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00070;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.LimitSwitchConnection:
                    #region リミット信号接続方法
                    // Standard and Reverse wiring each have their own resource; any other number
                    // leaves the result empty.
                    switch ((Models.AxisParameter.LimitSwitchConnetWay)p_SelectValue)
                    {
                        case Models.AxisParameter.LimitSwitchConnetWay.Standard:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00200;
                            break;
                        case Models.AxisParameter.LimitSwitchConnetWay.Reverse:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00210;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.LimitPlusLogic:
                    #region リミット＋信号有効論理
                    // This NormalOpen/NormalClose mapping is repeated word for word for
                    // LimitMinusLogic and NearOriginLogic. A change to one of the three mappings
                    // has to be copied to the other two to keep them consistent.
                    switch ((Models.AxisParameter.SwitchLogic)p_SelectValue)
                    {
                        case Models.AxisParameter.SwitchLogic.NormalOpen:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00090;
                            break;
                        case Models.AxisParameter.SwitchLogic.NormalClose:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00080;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.LimitMinusLogic:
                    #region リミット－信号有効論理
                    // This mapping is identical to the limit-plus mapping above. Both cast to the
                    // same SwitchLogic enum, so equal numbers give equal text.
                    switch ((Models.AxisParameter.SwitchLogic)p_SelectValue)
                    {
                        case Models.AxisParameter.SwitchLogic.NormalOpen:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00090;
                            break;
                        case Models.AxisParameter.SwitchLogic.NormalClose:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00080;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.SoftLimitPositioningEnabled:
                    #region ソフトリミット位置決め有効設定
                    // The soft-limit positioning, origin-return and JOG items all use the
                    // EnabledDisabled enum and the same two resources as the limit-switch item.
                    switch ((Models.AxisParameter.EnabledDisabled)p_SelectValue)
                    {
                        case Models.AxisParameter.EnabledDisabled.Enabled:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00010;
                            break;
                        case Models.AxisParameter.EnabledDisabled.Disabled:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00070;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.SoftLimitOriginReturnEnabled:
                    #region ソフトリミット原点復帰有効設定
                    switch ((Models.AxisParameter.EnabledDisabled)p_SelectValue)
                    {
                        case Models.AxisParameter.EnabledDisabled.Enabled:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00010;
                            break;
                        case Models.AxisParameter.EnabledDisabled.Disabled:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00070;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.AxisParam_SoftLimitJogEnabled:
                    #region ソフトリミットJOG運転の範囲チェック有効設定
                    switch ((Models.AxisParameter.EnabledDisabled)p_SelectValue)
                    {
                        case Models.AxisParameter.EnabledDisabled.Enabled:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00010;
                            break;
                        case Models.AxisParameter.EnabledDisabled.Disabled:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00070;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.AuxiliaryOutput:
                    #region 補助出力
                    // The three auxiliary-output modes each map to their own resource. Unused
                    // takes CM6002_00_00060, which no other branch in this method uses.
                    switch ((Models.AxisParameter.AuxiliaryOutputMode)p_SelectValue)
                    {
                        case Models.AxisParameter.AuxiliaryOutputMode.Unused:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00060;
                            break;
                        case Models.AxisParameter.AuxiliaryOutputMode.WithMode:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00110;
                            break;
                        case Models.AxisParameter.AuxiliaryOutputMode.DelayMode:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00020;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.MoveDistanceCheckOperation:
                    #region 移動量チェック動作
                    // Error, Warning and Nothing each map to a resource in the 00260–00280 range
                    // of the CM6002 group.
                    switch ((Models.AxisParameter.CheckOperation)p_SelectValue)
                    {
                        case Models.AxisParameter.CheckOperation.Error:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00260;
                            break;
                        case Models.AxisParameter.CheckOperation.Warning:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00270;
                            break;
                        case Models.AxisParameter.CheckOperation.Nothing:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00280;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.TorqueJudgementFlag:
                    #region トルク判定動作フラグ
                    // JudgementFlag.Disabled reuses the same disabled resource as
                    // EnabledDisabled.Disabled. Error and Warning take 00220 and 00230, which are
                    // different keys from the CheckOperation strings above. The
                    // ActualSpeedJudgementFlag branch repeats this mapping exactly.
                    switch ((Models.AxisParameter.JudgementFlag)p_SelectValue)
                    {
                        case Models.AxisParameter.JudgementFlag.Disabled:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00070;
                            break;
                        case Models.AxisParameter.JudgementFlag.Error:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00220;
                            break;
                        case Models.AxisParameter.JudgementFlag.Warning:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00230;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.ActualSpeedJudgementFlag:
                    #region 移動速度判定動作フラグ
                    switch ((Models.AxisParameter.JudgementFlag)p_SelectValue)
                    {
                        case Models.AxisParameter.JudgementFlag.Disabled:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00070;
                            break;
                        case Models.AxisParameter.JudgementFlag.Error:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00220;
                            break;
                        case Models.AxisParameter.JudgementFlag.Warning:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00230;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.ActualSpeedJudgementValueUnit:
                    #region 移動速度判定単位
                    // Two speed-judgement units are mapped, each to its own resource. Any other
                    // number gives "".
                    switch ((Models.AxisParameter.JudgementValueUnit)p_SelectValue)
                    {
                        case Models.AxisParameter.JudgementValueUnit.RpmDividedBy10:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00290;
                            break;
                        case Models.AxisParameter.JudgementValueUnit.CommandUnitPerSecond:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00300;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.OriginReturnCode:
                    #region 原点復帰時のリターンコード
                    // Ten return codes are mapped. The resource keys do not follow enum order:
                    // DataSet uses 00161, while the two contact-stopper codes use 00162 and 00163.
                    // Look each key up rather than inferring it from its neighbours.
                    switch ((Models.AxisParameter.ReturnCode)p_SelectValue)
                    {
                        case Models.AxisParameter.ReturnCode.Dog1:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00030;
                            break;
                        case Models.AxisParameter.ReturnCode.Dog2:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00040;
                            break;
                        case Models.AxisParameter.ReturnCode.Dog3:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00050;
                            break;
                        case Models.AxisParameter.ReturnCode.Dog4:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00055;
                            break;
                        case Models.AxisParameter.ReturnCode.Limit1:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00140;
                            break;
                        case Models.AxisParameter.ReturnCode.Limit2:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00150;
                            break;
                        case Models.AxisParameter.ReturnCode.Origin:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00160;
                            break;
                        case Models.AxisParameter.ReturnCode.ContactStopper1:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00162;
                            break;
                        case Models.AxisParameter.ReturnCode.ContactStopper2:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00163;
                            break;
                        case Models.AxisParameter.ReturnCode.DataSet:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00161;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.NearOriginLogic:
                    #region 近点信号有効論理
                    // This is the same SwitchLogic mapping as the two limit-logic items, with the
                    // same resource pair.
                    switch ((Models.AxisParameter.SwitchLogic)p_SelectValue)
                    {
                        case Models.AxisParameter.SwitchLogic.NormalOpen:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00090;
                            break;
                        case Models.AxisParameter.SwitchLogic.NormalClose:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00080;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.OriginReturnDirection:
                    #region 原点復帰方向
                    // Only LimitMinus and LimitPlus are mapped; any other number returns "".
                    switch ((Models.AxisParameter.ReturnDirection)p_SelectValue)
                    {
                        case Models.AxisParameter.ReturnDirection.LimitMinus:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00120;
                            break;
                        case Models.AxisParameter.ReturnDirection.LimitPlus:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00130;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.JogSpeedUpDownPattern:
                    #region JOG運転の加速時使用速度パターン
                    // StraightLine and S_Shaped map to CM6002 resources 00170 and 00100. The
                    // J-point branch below uses this same enum cast and these same two strings.
                    switch ((Models.AxisParameter.SpeedUpDownPattern)p_SelectValue)
                    {
                        case Models.AxisParameter.SpeedUpDownPattern.StraightLine:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00170;
                            break;
                        case Models.AxisParameter.SpeedUpDownPattern.S_Shaped:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00100;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdAxisParameter.JPointOperationSetting:
                    #region Jポイント動作設定
                    // The value is read as SpeedUpDownPattern here as well, so a J-point setting
                    // gives the same text as the JOG pattern with the same number.
                    switch ((Models.AxisParameter.SpeedUpDownPattern)p_SelectValue)
                    {
                        case Models.AxisParameter.SpeedUpDownPattern.StraightLine:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00170;
                            break;
                        case Models.AxisParameter.SpeedUpDownPattern.S_Shaped:
                            localSelectString = CMIntegrator.Properties.Resources.CM6002_00_00100;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                // An item id with no branch above falls through here and the method returns "".
                default:
                    break;
            }
            
            return localSelectString;
        }

        /// <summary>
        /// 連動パラメータの選択文字列取得メソッド
        /// </summary>
        /// <param name="p_ItemId">(in) 項目ID</param>
        /// <param name="p_SelectValue">(in) コンボボックスのSelectValue</param>
        /// <returns>コンボボックスで選択した文字列</returns>
        /// <remarks></remarks>
        public static string getSelectStringSynchronismParameter(EnumComboBoxItemIdSynchronismParameter p_ItemId, int p_SelectValue)
        {
            // As in the axis-parameter method, the result stays "" for an unknown item id or an
            // unmatched value.
            string localSelectString = string.Empty;

            switch (p_ItemId)
            {
                case EnumComboBoxItemIdSynchronismParameter.DecelerationStopMethod:
                    #region  減速停止方法
                    // The two stop methods map to CM6003 resources 00140 and 00040; other numbers
                    // give "".
                    switch ((Models.SynchronismParameter.StopMethod)p_SelectValue)
                    {
                        case Models.SynchronismParameter.StopMethod.StraightSpeedDown:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00140;
                            break;
                        case Models.SynchronismParameter.StopMethod.S_ShapedSpeedDown:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00040;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OnTrigger:
                    #region クラッチON動作トリガ
                    // ClutchOnTrigger has text for only one member. Every other value of that enum
                    // comes back as an empty string.
                    switch ((Models.ClutchSetting.ClutchOnTrigger)p_SelectValue)
                    {
                        case Models.ClutchSetting.ClutchOnTrigger.RequestIOClutchOn:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00030;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OnEdgeSelect:
                    #region クラッチON立ち上がり/レベル選択
                    // Level, rising edge and falling edge are mapped. The rising and falling
                    // resources (00170 and 00160) are shared with the clutch-off edge selection
                    // below.
                    switch ((Models.ClutchSetting.ClutchOnEdgeSelect)p_SelectValue)
                    {
                        case Models.ClutchSetting.ClutchOnEdgeSelect.Level:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00080;
                            break;
                        case Models.ClutchSetting.ClutchOnEdgeSelect.RisingEdge:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00170;
                            break;
                        case Models.ClutchSetting.ClutchOnEdgeSelect.FallingEdge:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00160;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OnMethod:
                    #region クラッチON動作方法
                    // Direct and Slip share their resources with ClutchSetting_OffMethod. This
                    // branch casts to ClutchOnMethod and that one to ClutchOffMethod, so each
                    // enum's numbers are translated on their own.
                    switch ((Models.ClutchSetting.ClutchOnMethod)p_SelectValue)
                    {
                        case Models.ClutchSetting.ClutchOnMethod.Direct:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00070;
                            break;
                        case Models.ClutchSetting.ClutchOnMethod.Slip:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00050;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OnSlipMethod:
                    #region クラッチON速度同期方法
                    // Only SlipTime has text. The clutch-off slip method below uses the same enum
                    // and the same single resource.
                    switch ((Models.ClutchSetting.SlipMethod)p_SelectValue)
                    {
                        case Models.ClutchSetting.SlipMethod.SlipTime:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00060;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OnSlipCurve:
                    #region クラッチON速度同期カーブ
                    // Only the Straight curve has text; every other SlipCurve number gives "". The
                    // off-side curve branch below is identical.
                    switch ((Models.ClutchSetting.SlipCurve)p_SelectValue)
                    {
                        case Models.ClutchSetting.SlipCurve.Straight:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00130;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OffTrigger:
                    #region クラッチOff動作トリガ
                    // Two off triggers are mapped: the plain request and the combined IO-and-phase
                    // trigger.
                    switch ((Models.ClutchSetting.ClutchOffTrigger)p_SelectValue)
                    {
                        case Models.ClutchSetting.ClutchOffTrigger.RequestIOClutchOff:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00020;
                            break;
                        case Models.ClutchSetting.ClutchOffTrigger.IOandClutchAfterPhase:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00180;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OffEdgeSelect:
                    #region クラッチOff立ち上がり/レベル選択
                    // Disable takes its text from the CM0000 resource group rather than CM6003,
                    // unlike the other synchronism strings. The rising and falling edges reuse the
                    // clutch-on edge resources.
                    switch ((Models.ClutchSetting.ClutchOffEdgeSelect)p_SelectValue)
                    {
                        case Models.ClutchSetting.ClutchOffEdgeSelect.Disable:
                            localSelectString = CMIntegrator.Properties.Resources.CM0000_00_00290;
                            break;
                        case Models.ClutchSetting.ClutchOffEdgeSelect.RisingEdge:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00170;
                            break;
                        case Models.ClutchSetting.ClutchOffEdgeSelect.FallingEdge:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00160;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OffMethod:
                    #region クラッチOFF動作方法
                    // The clutch-off method reuses the clutch-on Direct and Slip resources, 00070
                    // and 00050.
                    switch ((Models.ClutchSetting.ClutchOffMethod)p_SelectValue)
                    {
                        case Models.ClutchSetting.ClutchOffMethod.Direct:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00070;
                            break;
                        case Models.ClutchSetting.ClutchOffMethod.Slip:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00050;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OffSlipMethod:
                    #region クラッチOff速度同期方法
                    switch ((Models.ClutchSetting.SlipMethod)p_SelectValue)
                    {
                        case Models.ClutchSetting.SlipMethod.SlipTime:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00060;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdSynchronismParameter.ClutchSetting_OffSlipCurve:
                    #region クラッチOff速度同期カーブ
                    switch ((Models.ClutchSetting.SlipCurve)p_SelectValue)
                    {
                        case Models.ClutchSetting.SlipCurve.Straight:
                            localSelectString = CMIntegrator.Properties.Resources.CM6003_00_00130;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                // Synchronism item ids not listed above return "".
                default:
                    break;
            }
            
            return localSelectString;
        }

        /// <summary>
        /// 位置決めデータの選択文字列取得メソッド
        /// </summary>
        /// <param name="p_ItemId">(in) 項目ID</param>
        /// <param name="p_SelectValue">(in) コンボボックスのSelectValue</param>
        /// <returns>コンボボックスで選択した文字列</returns>
        /// <remarks></remarks>
        public static string getSelectStringPositioning(EnumComboBoxItemIdPositioning p_ItemId, int p_SelectValue)
        {
            // The result starts empty; an unknown item id or an unmatched value is returned as "".
            string localSelectString = string.Empty;

            switch (p_ItemId)
            {
                case EnumComboBoxItemIdPositioning.OperationPattern:
                    #region 動作パターン
                    // There is no default branch here, but an unmatched number still leaves the
                    // empty initial string.
                    switch ((Models.Positioning.Operation)p_SelectValue)
                    {
                        case Models.Positioning.Operation.EndPoint:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00280;
                            break;
                        case Models.Positioning.Operation.PassPoint:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00360;
                            break;
                        case Models.Positioning.Operation.ContinuationPoint:

                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00240;
                            break;
                        case Models.Positioning.Operation.SpeedPoint:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00320;
                            break;
                        case Models.Positioning.Operation.TorquePoint:
                            // TorquePoint is a known member, yet it is given empty text on
                            // purpose, so it shows as a blank selection.
                            localSelectString = String.Empty;
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdPositioning.SupplementAction:
                    #region 補間動作
                    // Each of the fourteen interpolation modes maps to its own CM6005 resource.
                    // There is no default branch, so any other number keeps the empty result.
                    switch ((Models.Positioning.SupplementMode)p_SelectValue)
                    {
                        case Models.Positioning.SupplementMode.None:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00180;
                            break;
                        case Models.Positioning.SupplementMode.LongAxisSpeed:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00200;
                            break;
                        case Models.Positioning.SupplementMode.ArcCW:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00370;
                            break;
                        case Models.Positioning.SupplementMode.ArcCCW:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00390;
                            break;
                        case Models.Positioning.SupplementMode.ArcPassPoint:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00400;
                            break;
                        case Models.Positioning.SupplementMode.HelixCW_X:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00220;
                            break;
                        case Models.Positioning.SupplementMode.HelixCCW_X:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00230;
                            break;
                        case Models.Positioning.SupplementMode.HelixCW_Y:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00250;
                            break;
                        case Models.Positioning.SupplementMode.HelixCCW_Y:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00260;
                            break;
                        case Models.Positioning.SupplementMode.HelixCW_Z:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00290;
                            break;
                        case Models.Positioning.SupplementMode.HelixCCW_Z:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00300;
                            break;
                        case Models.Positioning.SupplementMode.HelixPassPoint_X:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00330;
                            break;
                        case Models.Positioning.SupplementMode.HelixPassPoint_Y:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00340;
                            break;
                        case Models.Positioning.SupplementMode.HelixPassPoint_Z:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00350;
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdPositioning.ControlMethod:
                    #region 制御方式
                    // Increment and Absolute map to resources 00310 and 00210.
                    switch ((Models.Positioning.ControlSystem)p_SelectValue)
                    {
                        case Models.Positioning.ControlSystem.Increment:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00310;
                            break;
                        case Models.Positioning.ControlSystem.Absolute:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00210;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                case EnumComboBoxItemIdPositioning.SpeedUpDownPattern:
                    #region 加減速使用速度パターン
                    // This branch casts to the AxisParameter.SpeedUpDownPattern enum but takes its
                    // strings from CM6005 resources, not the CM6002 ones used by the
                    // axis-parameter method. The wording for the two screens is therefore
                    // maintained separately.
                    switch ((Models.AxisParameter.SpeedUpDownPattern)p_SelectValue)
                    {
                        case Models.AxisParameter.SpeedUpDownPattern.StraightLine:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00170;
                            break;
                        case Models.AxisParameter.SpeedUpDownPattern.S_Shaped:
                            localSelectString = CMIntegrator.Properties.Resources.CM6005_00_00190;
                            break;
                        default:
                            break;
                    }
                    #endregion
                    break;
                default:
                    break;
            }
            
            return localSelectString;
        }

        /// <summary>
        /// トルク区間制限の選択文字列取得メソッド
        /// </summary>
        /// <param name="p_SelectValue">(in) コンボボックスのSelectValue</param>
        /// <returns>コンボボックスで選択した文字列</returns>
        /// <remarks></remarks>
        public static string getSelectStringTorqueLimit(int p_SelectValue)
        {
            // This method has no item id because it serves a single setting. It returns "" for any
            // number other than the Disabled and Enabled members.
            string localSelectString = string.Empty;

            #region トルク有効無効設定
            // Both strings come from the shared CM0000 group, not the CM6002 enabled/disabled pair
            // used for axis parameters.
            switch ((Models.AxisParameter.LimitEnabledFlag)p_SelectValue)
            {
                case Models.AxisParameter.LimitEnabledFlag.Disabled:
                    localSelectString = CMIntegrator.Properties.Resources.CM0000_00_00300;
                    break;
                case Models.AxisParameter.LimitEnabledFlag.Enabled:
                    localSelectString = CMIntegrator.Properties.Resources.CM0000_00_00310;
                    break;
                default:
                    break;
            }
            #endregion
            
            return localSelectString;
        }
        #endregion

        /// <summary>
        /// ファイル名として利用する文字列かどうか判定する
        /// </summary>
        /// <param name="tgtStr">判定対象文字列</param>
        /// <returns>利用可能ならtrue</returns>
        public static bool isSafeStringsForFileName(string tgtStr)
        {
            // Path.GetInvalidFileNameChars returns the characters the current platform rejects in
            // a file name. That set includes '/' and '\0' everywhere, so the accepted set can
            // differ between operating systems.
            char[] invalid_chars = Path.GetInvalidFileNameChars();
            // IndexOfAny returns -1 when none of the characters occur, so a negative result means
            // the string is accepted. An empty string passes, and a null string throws
            // NullReferenceException. Only characters are tested, not length or reserved names.
            if(tgtStr.IndexOfAny(invalid_chars) < 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定した文字列の長さを得る
        /// </summary>
        /// <param name="tgtStr">判定対象文字列</param>
        /// <returns>Shift_JIS換算した場合の文字列長さ</returns>
        public static int getByteLength(string tgtStr)
        {
            // This counts encoded bytes, not chars. In Shift_JIS, ASCII characters take one byte
            // and common full-width Japanese characters take two, so "AB" followed by one hiragana
            // counts 4. A null argument makes GetByteCount throw ArgumentNullException.
            return System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(tgtStr);
        }

        /// <summary>
        /// csvファイル出力用の前後ダブルクォートで囲む文字列を作成する
        /// </summary>
        /// <param name="p_srcString">ダブルクォートで囲む文字列</param>
        /// <param name="p_doDoubleQuoteEscape">エスケープ処理を行うかどうか</param>
        /// <returns>ダブルクォートで囲った文字列</returns>
        /// <remarks>Excel互換のエスケープを行う</remarks>
        public static string enclosedDoubleQuote(string p_srcString, bool p_doDoubleQuoteEscape = true)
        {
            // ダブルクォートのエスケープを行いつつダブルクォートで囲った文字列を作成する
            if(p_doDoubleQuoteEscape)                                                
            {
                // The escaping here is always Excel-style, since true is passed; the backslash
                // form of escapeDoubleQuote cannot be reached through this path. Example: ab"c
                // becomes "ab""c". A null input throws from Replace inside escapeDoubleQuote.
                return  "\"" + escapeDoubleQuote(p_srcString, true) + "\"";            
            }
            else                                                                    
            {
                // The text is wrapped as is, so it must not contain a double quote of its own, or
                // a CSV reader would take that quote as the end of the field. A null input gives
                // just two quote characters, because string concatenation treats null as empty.
                return  "\"" + p_srcString + "\"";
            }
        }

        /// <summary>
        /// へのダブルクォートのエスケープ文字列を作成する
        /// </summary>
        /// <param name="p_srcString">ダブルクォートで囲む文字列</param>
        /// <param name="p_IsExcelLikeEscape">Excel互換のエスケープを行うかどうか</param>
        /// <returns>エスケープ済み文字列</returns>
        public static string escapeDoubleQuote(string p_srcString, bool p_IsExcelLikeEscape = true)
        {        
            // Doubling each quote is the CSV convention Excel reads. Example: 5" becomes 5"".
            // Either branch returns the input unchanged when it has no quote, and a null input
            // throws NullReferenceException.
            if(p_IsExcelLikeEscape)
            {
                // Excel互換
                return p_srcString.Replace("\"", "\"\"");
            }
            else
            {
                // The backslash style escapes each quote with a preceding backslash, for example
                // 5" becomes 5\". Existing backslashes are left untouched.
                return p_srcString.Replace("\"", "\\\"");
            }
        }

        /// <summary>
        /// 指定した文字数のスペース文字列を作る
        /// </summary>
        /// <param name="p_size">スペース文字列の長さ</param>
        /// <returns>生成したスペース文字列</returns>
        public static string GetSpace(int p_size)
        {
            // PadLeft pads the empty string out to p_size spaces, so 3 gives three spaces and 0
            // gives "". A negative size makes PadLeft throw ArgumentOutOfRangeException.
            return string.Empty.PadLeft(p_size, ' ');
        }


        /// <summary>
        /// Pulse値を速度単位に変更する
        /// </summary>
        /// <param name="tgtValue">対象値（Pulseのみ受付）</param>
        /// <param name="p_DstUnit">単位</param>
        /// <returns>単位変換の結果</returns>
        public static string  ConvertSpeedStringFromPulse(decimal tgtValue, CMIntegrator.Models.AxisParameter.AxisUnitSetting p_DstUnit)
        {
            // The speed table returns 1 or 1000, so the output has either no decimals or three.
            int ratio = ConversionRatioSpeed(p_DstUnit);
            // The decimal division keeps exact base-ten digits, so 12345 pulses at a ratio of 1000
            // gives exactly 12.345.
            decimal chg = tgtValue / ((decimal)ratio);
            // For a power-of-ten ratio, Log10 yields its number of zeros: 1 gives 0 and 1000 gives
            // 3. That is the most decimals the quotient of an integer pulse count can need, so it
            // becomes the fraction width of the format.
            int stringsize = (int)Math.Log10(ratio);

            string formatString = string.Empty;

            if (stringsize > 0)
            {
                // A width of 3 builds "0.000". Fixed zeros keep trailing digits, so 12000 pulses
                // in Inch gives 12 and prints "12.000".
                formatString = "0." + string.Empty.PadLeft(stringsize, '0');
            }
            else
            {
                // A ratio of 1 leaves the quotient equal to the input. The "0" format prints no
                // decimals, so a fractional tgtValue is rounded to a whole number.
                formatString = "0";
            }
            // ToString with a format string uses the current culture, so the decimal separator
            // follows the machine's regional settings.
            return chg.ToString(formatString);
        }

        /// <summary>
        /// Pluse値を移動量単位に変更する
        /// </summary>
        /// <param name="tgtValue">対象値（Pulseのみ受付）</param>
        /// <param name="p_DstUnit">単位</param>
        /// <returns>単位変換の結果</returns>
        public static string ConvertMoveStringFromPulse(decimal tgtValue, CMIntegrator.Models.AxisParameter.AxisUnitSetting p_DstUnit)
        {
            // The move table returns 1, 10, 10000 or 100000, giving 0, 1, 4 or 5 decimals. For
            // example, Um with 125 gives 12.5 and prints "12.5", and Inch with 123456 gives
            // 1.23456.
            int ratio = ConversionRatioMove(p_DstUnit);
            decimal chg = tgtValue / ((decimal)ratio);
            // The same Log10 rule applies here: 100000 gives 5, so Inch values print with five
            // decimals and Inch2 values with four.
            int stringsize = (int)Math.Log10(ratio);
            string formatString = string.Empty;

            if (stringsize > 0)
            {
                formatString = "0." + string.Empty.PadLeft(stringsize, '0');
            }
            else
            {
                formatString = "0";
            }
            return chg.ToString(formatString);
        }

        /// <summary>
        /// Pulse値を移動量単位に変更する
        /// </summary>
        /// <param name="tgtValue">対象値（Pulseのみ受付）</param>
        /// <param name="p_DstUnit">単位</param>
        /// <returns>単位変換の結果</returns>
        public static string ConvertMoveDistanceStringFromPulse(decimal tgtValue, CMIntegrator.Models.AxisParameter.AxisUnitSetting p_DstUnit)
        {
            // The distance table returns only 1 or 10000. For example, Inch with 25400 gives 2.54
            // and prints "2.5400", while every other unit prints whole numbers.
            int ratio = ConversionRatioMoveDistance(p_DstUnit);
            decimal chg = tgtValue / ((decimal)ratio);
            // A ratio of 10000 gives 4 decimals; a ratio of 1 gives 0 and takes the "0" format.
            int stringsize = (int)Math.Log10(ratio);

            string formatString = string.Empty;

            if (stringsize > 0)
            {
                formatString = "0." + string.Empty.PadLeft(stringsize, '0');
            }
            else
            {
                formatString = "0";
            }
            return chg.ToString(formatString);
        }

        /// <summary>
        /// 変換比の取得
        /// </summary>
        /// <param name="p_UnitSetting">単位</param>
        /// <returns>速度単位変更</returns>
        public static int ConversionRatioSpeed(CMIntegrator.Models.AxisParameter.AxisUnitSetting p_UnitSetting)
        {
            // Every branch returns at least 1, so the callers' division and Log10 stay defined.
            // Pulse and the two Um units leave speeds unscaled. Inch, Inch2, Degree and Degree2
            // divide by 1000 and give three decimals.
            switch (p_UnitSetting)
            {
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Pulse:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Um:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Um2:
                    return  1;

                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Inch:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Inch2:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Degree:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Degree2:
                    return  1000;

                // Any unit number outside the listed members is treated like Pulse and left
                // unscaled.
                default:
                    return 1;
            }
        }

        /// <summary>
        /// 変換比の取得
        /// </summary>
        /// <param name="p_UnitSetting">単位</param>
        /// <returns>移動量単位変更</returns>
        public static int ConversionRatioMove(CMIntegrator.Models.AxisParameter.AxisUnitSetting p_UnitSetting)
        {
            // The move table scales Um and Degree by 10, Inch by 100000 and Inch2 by 10000.
            // Degree2 is not listed, so it takes the default of 1 and prints whole numbers.
            switch (p_UnitSetting)
            {
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Pulse:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Um2:
                    return 1;
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Um:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Degree:
                    return 10;
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Inch:
                    return 100000;
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Inch2:
                    return 10000;
                // Units not matched above, including Degree2, divide by 1 and print with no
                // decimals.
                default:
                    return 1;
            }
        }


        /// <summary>
        /// 変換比の取得
        /// </summary>
        /// <param name="p_UnitSetting">単位</param>
        /// <returns>移動量単位変更</returns>
        public static int ConversionRatioMoveDistance(CMIntegrator.Models.AxisParameter.AxisUnitSetting p_UnitSetting)
        {
            // The distance table scales only the two Inch units, both by 10000. All the other
            // listed units, and any unmatched number, stay at 1.
            switch (p_UnitSetting)
            {
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Pulse:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Um:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Um2:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Degree:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Degree2:
                    return 1;
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Inch:
                case CMIntegrator.Models.AxisParameter.AxisUnitSetting.Inch2:
                    return 10000;
                default:
                    return 1;
            }
        }   
    }
}
