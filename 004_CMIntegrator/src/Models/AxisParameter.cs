/*
 * Holds the per-axis motion settings edited on screen. Each setter raises a change notification so
 * that bound views refresh. Most values are stored as raw integers. Decimal "Disp" properties
 * divide or multiply those integers by a ratio chosen from UnitSetting, which is why changing
 * UnitSetting re-announces every Disp value. InitializeParameter fills the settings from keyed
 * initial values read through CommonFunc and routes each one through its setter, so floors and
 * notifications apply. Comment and PositioningTableCount live on the owning Axis found in
 * App.Doc.AxisList. The actual-speed judgement display also depends on the document-wide monitor
 * word size, which UpdateMonitorValueSize pulls in.
 */
using System;
using System.Linq;
using CMIntegrator.Common;
using CMIntegrator.ViewModels;

namespace CMIntegrator.Models
{
    /// <summary>
    /// Keeps its values in private fields behind notifying properties. No and RaisePropertyChanged
    /// are inherited rather than declared here. ICloneable is satisfied by a memberwise copy.
    /// Nested enums and the mapping struct below supply the types that the properties and
    /// InitializeParameter use.
    /// </summary>
    public class AxisParameter : AxisBase, ICloneable
    {
        #region Member
        // 比較完了値チェック時間　キー
        public const string COMPLETION_WIDTH_CHECKTIME_KEY = "AxisParameterSettingCompletionWidthCheckTime";
        // トルク制限有無　キー
        public const string TORQUE_LIMIT_FLAG_KEY = "TorqueControlTorqueLimitFlag";
        // トルク制限値　キー
        public const string TORQUE_LIMIT_KEY = "TorqueControlTorqueLimit";
        // コメント　キー
        private const string COMMENT_KEY = "AxisParameterSettingComment";
        // 位置決め繰返し回数　キー
        private const string POSITIONING_REPEAT_COUNT_KEY = "AxisParameterSettingPositioningRepeatCount";
        // 単位設定　キー
        private const string UNIT_SETTING_KEY = "AxisParameterSettingUnitSetting";
        // パルス数　キー
        private const string PULSE_COUNT_KEY = "AxisParameterSettingPulseCount";
        // 移動量　キー
        private const string MOVE_DISTANCE_KEY = "AxisParameterSettingMoveDistance";
        // CW/CCW方向設定　キー
        private const string CW_CCW_DIRECTION_SETTING_KEY = "AxisParameterSettingCwCcwDirectionSetting";
		// リミットスイッチ　キー
        private const string LIMIT_SWITCH_KEY = "AxisParameterSettingLimitSwitch";
        // リミットスイッチ配線方向　キー
        private const string LIMIT_SWITCH_CONNECTION_KEY = "AxisParameterSettingLimitSwitchConnection";
        // リミット+入力論理　キー
        private const string LIMIT_PLUS_LOGIC_KEY = "AxisParameterSettingLimitPlusLogic";
        // リミット-入力論理　キー
        private const string LIMIT_MINUS_LOGIC_KEY = "AxisParameterSettingLimitMinusLogic";
        // 原点入力論理　キー
        private const string ORIGIN_LOGIC_KEY = "AxisParameterSettingOriginLogic";
        // 原点近傍入力論理　キー
        private const string NEAR_ORIGIN_LOGIC_KEY = "AxisParameterSettingNearOriginLogic";
        // ソフトリミットによる位置決め動作有効/無効　キー
        private const string SOFT_LIMIT_POSITIONING_ENABLED_KEY = "AxisParameterSettingSoftLimitPositioningEnabled";
        // ソフトリミットによる原点復帰動作有効/無効　キー
        private const string SOFT_LIMIT_ORIGIN_RETURN_ENABLED_KEY = "AxisParameterSettingSoftLimitOriginReturnEnabled";
        // ソフトリミットによるジョグ動作有効/無効　キー
        private const string SOFT_LIMIT_JOG_ENABLED_KEY = "AxisParameterSettingSoftLimitJogEnabled";
        // ソフトリミット+方向のリミット値　キー
        private const string SOFT_LIMIT_MAX_KEY = "AxisParameterSettingSoftLimitMax";
        // ソフトリミット-方向のリミット値　キー
        private const string SOFT_LIMIT_MIN_KEY = "AxisParameterSettingSoftLimitMin";
        // 補助出力モード　キー
        private const string AUXILIARY_OUTPUT_KEY = "AxisParameterSettingAuxiliaryOutput";
        // 補助出力時間　キー
        private const string AUXILIARY_OUTPUT_TIME_KEY = "AxisParameterSettingAuxiliaryOutputTime";
        // 遅延モード　補助出力遅延　キー
        private const string AUXILIARY_OUTPUT_DELAY_RATIO_KEY = "AxisParameterSettingAuxiliaryOutputDelayRatio";
        // 移動量チェック動作　キー
        private const string MOVE_DISTANCE_CHECK_OPERATION_KEY = "AxisParameterSettingMoveDistanceCheckOperation";
        // 移動量チェックパルス　キー
        private const string MOVE_DISTANCE_CHECK_PULSE_KEY = "AxisParameterSettingMoveDistanceCheckPulse";
        // 比較完了値　キー
        private const string COMPLETION_WIDTH_KEY = "AxisParameterSettingCompletionWidth";
        // トルクによる判定　キー
        private const string TORQUE_JUDGEMENT_FLAG_KEY = "AxisParameterSettingTorqueJudgementFlag";
        // トルクによる判定値　キー
        private const string TORQUE_JUDGEMENT_VALUE_KEY = "AxisParameterSettingTorqueJudgementValue";
        // 実速度による判定　キー
        private const string ACTUAL_SPEED_JUDGEMENT_FLAG_KEY = "AxisParameterSettingActualSpeedJudgementFlag";
        // 実速度による判定値単位　キー
        private const string ACTUAL_SPEED_JUDGEMENT_VALUE_UNIT_KEY = "AxisParameterSettingActualSpeedJudgementValueUnit";
        // 実速度による判定値　キー
        private const string ACTUAL_SPEED_JUDGEMENT_VALUE_KEY = "AxisParameterSettingActualSpeedJudgementValue";
        // 原点復帰コード　キー
        private const string ORIGIN_RETURN_CODE_KEY = "AxisParameterSettingOriginReturnCode";
        // 接触停止トルク判定値　キー
        private const string CONTACT_STOPPER_TORQUE_JUDGMENT_VALUE_KEY = "AxisParameterSettingContactStopperTorqueJudgmentValue";
        // 接触停止判定時間　キー
        private const string CONTACT_STOPPER_JUDGMENT_TIME_KEY = "AxisParameterSettingContactStopperJudgmentTime";
        // 原点復帰方向　キー
        private const string ORIGIN_RETURN_DIRECTION_KEY = "AxisParameterSettingOriginReturnDirection";
        // 増速時間　キー
        private const string ORIGIN_RETURN_SPEED_UP_TIME_KEY = "AxisParameterSettingOriginReturnSpeedUpTime";
        // 減速時間　キー
        private const string ORIGIN_RETURN_SPEED_DOWN_TIME_KEY = "AxisParameterSettingOriginReturnSpeedDownTime";
        // 目標速度　キー
        private const string ORIGIN_RETURN_TARGET_SPEED_KEY = "AxisParameterSettingOriginReturnTargetSpeed";
        // クリープ速度　キー
        private const string ORIGIN_RETURN_CREEP_SPEED_KEY = "AxisParameterSettingOriginReturnCreepSpeed";
        // 原点復帰位置　キー
        private const string ORIGIN_RETURN_POSITION_KEY = "AxisParameterSettingOriginReturnPosition";
        // 増減速パターン　キー
        private const string JOG_SPEED_UP_DOWN_PATTERN_KEY = "AxisParameterSettingJogSpeedUpDownPattern";
        // 増速時間　キー
        private const string JOG_SPEED_UP_TIME_KEY = "AxisParameterSettingJogSpeedUpTime";
        // 減速時間　キー
        private const string JOG_SPEED_DOWN_TIME_KEY = "AxisParameterSettingJogSpeedDownTime";
        // 目標速度　キー
        private const string JOG_TARGET_SPEED_KEY = "AxisParameterSettingJogTargetSpeed";
        // 移動量　キー
        private const string INCHING_MOVE_DISTANCE_KEY = "AxisParameterSettingInchingMoveDistance";
        // 非常停止減速時間　キー
        private const string EMERGENCY_STOP_SPEED_DOWN_TIME_KEY = "AxisParameterSettingEmergencyStopSpeedDownTime";
        // リミット停止減速時間　キー
        private const string LIMIT_STOP_SPEED_DOWN_TIME_KEY = "AxisParameterSettingLimitStopSpeedDownTime";
        // 偏差エラー減速時間　キー
        private const string ERROR_STOP_SPEED_DOWN_TIME_KEY = "AxisParameterSettingErrorStopSpeedDownTime";
        // 動作指定設定　キー
        private const string JPOINT_OPERATION_SETTING_KEY = "AxisParameterSettingJPointOperationSetting";
        // 増速時間　キー
        private const string JPOINT_SPEED_UP_TIME_KEY = "AxisParameterSettingJPointSpeedUpTime";
        // 減速時間　キー
        private const string JPOINT_SPEED_DOWN_TIME_KEY = "AxisParameterSettingJPointSpeedDownTime";
        // 目標速度　キー
        private const string JPOINT_TARGET_SPEED_KEY = "AxisParameterSettingJPointTargetSpeed";
        // トルクランプ　キー
        private const string TPOINT_TORQUE_RAMP_KEY = "AxisParameterSettingTPointTorqueRamp";
        // 移動方向　キー
        private const string TPOINT_MOVEMENT_DIRECTION_KEY = "AxisParameterSettingTPointMovementDirection";
        // 目標トルク　キー
        private const string TPOINT_TARGET_TORQUE_KEY = "AxisParameterSettingTPointTargetTorque";
        // 制限有無　キー
        private const string SPEED_LIMIT_FLAG_KEY = "SpeedControlSpeedLimitFlag";
        // 速度制限値　キー
        private const string SPEED_LIMIT_KEY = "SpeedControlSpeedLimit";
        
        #region 軸入力パラメータ設定

        /// <summary>
        /// ステーション番号
        /// </summary>
        private UInt32 m_StationAddress = 0;

        /// <summary>
        /// The default unit is Pulse. For Pulse all three ConversionRatio properties return 1, so a
        /// fresh instance shows each Disp value equal to its stored integer.
        /// </summary>
        private AxisUnitSetting m_axisUnitSetting = AxisUnitSetting.Pulse;

        /// <summary>
        /// Backing field for CwCcwDirectionSetting. It starts at CwDirectionPlus, the zero member
        /// of its enum.
        /// </summary>
        private CwCcwDirection cwCcwDirectionSetting = CwCcwDirection.CwDirectionPlus;

        /// <summary>
        /// Backing field for LimitSwitchConnection. It starts at Standard, declared as 0.
        /// </summary>
        private LimitSwitchConnetWay limitSwitchConnection = LimitSwitchConnetWay.Standard;

        /// <summary>
        /// 原点入力論理
        /// </summary>
        private SwitchLogic m_originLogic = SwitchLogic.NormalOpen;

        /// <summary>
        /// 原点近傍入力論理
        /// </summary>
        private SwitchLogic m_nearOriginLogic = SwitchLogic.NormalOpen;

        /// <summary>
        /// 補助出力モード
        /// </summary>
        private AuxiliaryOutputMode m_AuxiliaryOutputMode = AuxiliaryOutputMode.Unused;

        /// <summary>
        /// 遅延モード　補助出力遅延（割合）
        /// </summary>
        private Int32 m_intAuxiliaryOutputDelayRatio = 0;

        /// <summary>
        /// 移動量チェック動作
        /// </summary>
        private CheckOperation m_MoveDistanceCheckOperation = CheckOperation.Error;

        /// <summary>
        ///  移動量チェックインターバル
        /// </summary>
        private Int32 m_numMoveDistanceCheckInterval = 0;

        /// <summary>
        ///  起動速度
        /// </summary>
        private Int32 m_numStartUpSpeed = 0;

        /// <summary>
        /// Backing field for CompletionWidthCheckTime. InitializeParameter fills it from a UInt16,
        /// so a value loaded there fits in 0 to 65535 even though the property accepts any uint.
        /// </summary>
        private uint m_numCompletionWidthCheckTime = 0;

        /// <summary>
        /// トルク判定フラグ
        /// </summary>
        private JudgementFlag m_TorqueJudgementFlag = JudgementFlag.Disabled;

        /// <summary>
        /// 実速度判定フラグ
        /// </summary>
        private JudgementFlag m_ActualSpeedJudgementFlag = JudgementFlag.Disabled;

        /// <summary>
        /// モニタ値変更
        /// </summary>
        private McCommonSetting.ValueWordSize m_MonitorValueSize = McCommonSetting.ValueWordSize.Expansion;

        /// <summary>
        /// 実速度判定値単位
        /// </summary>
        private JudgementValueUnit m_ActualSpeedJudgementValueUnit = JudgementValueUnit.RpmDividedBy10;

        /// <summary>
        /// 原点復帰コード
        /// </summary>
        private ReturnCode m_originReturnCode = ReturnCode.Dog1;

        /// <summary>
        /// 原点復帰方向
        /// </summary>
        private ReturnDirection m_originReturnDirection = ReturnDirection.LimitMinus;

        /// <summary>
        /// 原点復帰位置
        /// </summary>
        private Int32 m_numOriginReturnPosition = 0;

        /// <summary>
        /// 増減速パターン
        /// </summary>
        private SpeedUpDownPattern m_jogSpeedUpDownPattern = SpeedUpDownPattern.StraightLine;

        /// <summary>
        /// 動作指定設定
        /// </summary>
        private SpeedUpDownPattern m_jPointOperationSetting = SpeedUpDownPattern.StraightLine;
       
        /// <summary>
        /// トルクランプ
        /// </summary>
        private UInt32 m_numTPointTorqueRamp = 0;

        /// <summary>
        /// 移動方向
        /// </summary>
        private MovementDirection m_numTPointMovementDirection = MovementDirection.DirectionPlus;

        /// <summary>
        /// トルク制御コード
        /// </summary>
        private Int32 m_numTPointTorqueControlCode = 0;

        /// <summary>
        /// Backing field for TPointTargetTorque. It is held as a double, and its setter compares it
        /// with exact equality.
        /// </summary>
        private double m_numTPointTargetTorque = 0;

        /// <summary>
        /// 位置決め実行時の繰返し回数
        /// </summary>
        private Int32 m_numPositioningRepeatCount = 0;

        /// <summary>
        /// トルク制限有無
        /// </summary>
        private LimitEnabledFlag torqueLimitFlag = LimitEnabledFlag.Disabled;

        /// <summary>
        /// 制限有無
        /// </summary>
        private LimitEnabledFlag speedLimitFlag = LimitEnabledFlag.Disabled;

        /// <summary>
        /// 速度制限値
        /// </summary>
        private UInt32 speedLimit = (uint)0;

        #endregion
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Leaves No and the name to AxisBase's parameterless constructor. The field initializers
        /// in this class still run. Loading keyed defaults is a separate call to
        /// InitializeParameter.
        /// </summary>
        public AxisParameter()
        {
        }

        /// <summary>
        /// Passes the axis number and name to AxisBase. The number drives IsNormalAxis and the
        /// ParentAxis lookup, so it has to equal the owning Axis's No for Comment and
        /// PositioningTableCount to reach that axis.
        /// </summary>
        public AxisParameter(int no, string name)
            : base(no, name)
        {
        }
        #endregion

        #region プロパティ
        #region [非公開]
        /// <summary>
        /// Searches App.Doc.AxisList again on every read for the Axis whose No equals this one and
        /// whose Parameter is this object. Nothing is cached, so Comment, which reads it twice,
        /// scans the list twice.
        /// </summary>
        public Axis ParentAxis
        {
            get
            {
                // Returns null rather than throwing while no document or axis list exists. In that
                // case Comment reads as empty and PositioningTableCount reads as 0, and writes to
                // either are ignored.
                if (null == App.Doc
                    || null == App.Doc.AxisList)
                {
                    return null;
                }

                // Both conditions have to hold, so an axis with the same number but a different
                // Parameter object is skipped. The number is compared first, so the Parameter
                // check runs only for elements with a matching No.
                return App.Doc.AxisList.FirstOrDefault(
                    x => x.No == this.No && (x as Axis).Parameter == this ) as Axis;
            }
        }
        #endregion

        /// <summary>
        /// 軸が実軸かどうか
        /// </summary>
        public bool IsNormalAxis
        {
            get
            {
                // Axis numbers up to and including 100 count as normal axes: No 100 gives true and
                // No 101 gives false. InitializeParameter uses this to force ReturnCode.DataSet
                // for axes numbered above 100.
                if (No <= 100)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// エンコーダー軸かどうか
        /// </summary>
        public bool IsEncoderAxis
        {
            get
            {
                // Runs the same search as ParentAxis but without its null checks. App.Doc and its
                // AxisList therefore have to exist before this property is read.
                Axis axis = App.Doc.AxisList.FirstOrDefault(
                    x => x.No == this.No && (x as Axis).Parameter == this ) as Axis;
                // Gives false when no owning Axis matches. Otherwise the owning axis's own
                // IsEncorderAxis flag decides the result.
                return null != axis && axis.IsEncorderAxis;
            }
        }

        public string Comment
        {
            get
            {
                // 親軸情報が存在する場合はその値とする
                if (null != ParentAxis)
                {
                    // The comment is not stored in this class. It is read from the owning Axis on
                    // each access, so two parameter objects can never disagree with their axis.
                    return ParentAxis.Comment;
                }

                // With no owning Axis, the comment reads as an empty string rather than null.
                return string.Empty;
            }
            set
            {
                // 親軸情報が存在する場合のみ変更できる
                if (null == ParentAxis)
                {
                    // A write is dropped without notice when there is no owning Axis. This also
                    // happens during InitializeParameter if this instance is not yet the Parameter
                    // of an axis in AxisList.
                    return;
                }

                // An unchanged value returns here. That skips both the notification and the
                // tree-label refresh that follows.
                if (ParentAxis.Comment == value)
                {
                    return;
                }

                ParentAxis.Comment = value;

                // The notification comes before the tree refresh. The next statement expects
                // App.Doc.MainFrame.DataContext to be a MainFrameViewModel: the as-cast yields
                // null for any other type, and the call on it would then throw
                // NullReferenceException.
                RaisePropertyChanged("Comment");

                // ツリーの表示名を変更させる
                (App.Doc.MainFrame.DataContext as MainFrameViewModel).UpdateTreeMenuDisplayAxisName(this.No);
            }
        }

        /// <summary>
        /// ステーション番号
        /// </summary>
        public UInt32 StationAddress
        {
            get
            {
                return m_StationAddress;
            }
            set
            {
                // Like most setters here, an equal value returns before RaisePropertyChanged, so
                // bindings are not refreshed for a no-op assignment. The station number has no
                // range check and defaults to 0.
                if (m_StationAddress == value)
                {
                    return;
                }

                m_StationAddress = value;
                RaisePropertyChanged("StationAddress");
            }
        }

        #region 軸入力パラメータ設定
        /// <summary>
        /// 単位設定
        /// </summary>
        public AxisUnitSetting UnitSetting
        {
            get
            {
                return m_axisUnitSetting;
            }
            set
            {
                // Returns before any notification when the unit is unchanged, so the long list of
                // dependent announcements below fires only on a real change.
                if (m_axisUnitSetting == value)
                {
                    return ;
                }

                m_axisUnitSetting = value;
                RaisePropertyChanged("UnitSetting");

                // Changing the unit changes every ConversionRatio value, so each display property
                // computed from them is announced. The raw fields stay as they are: MoveDistance
                // 12345 shows as 12345 under Pulse and as 1.2345 under Inch.
                RaisePropertyChanged("MoveDistanceDisp");
                RaisePropertyChanged("SoftLimitMaxDisp");
                RaisePropertyChanged("SoftLimitMinDisp");
                RaisePropertyChanged("ActualSpeedJudgementValue");
                RaisePropertyChanged("ActualSpeedJudgementValueDisp");
                RaisePropertyChanged("OriginReturnTargetSpeedDisp");
                RaisePropertyChanged("OriginReturnCreepSpeedDisp");
                RaisePropertyChanged("JogTargetSpeedDisp");
                RaisePropertyChanged("InchingMoveDistanceDisp");
                RaisePropertyChanged("JPointTargetSpeedDisp");
                RaisePropertyChanged("CompletionWidthDisp");
                RaisePropertyChanged("SpeedLimitDisp");
            }
        }

        /// <summary>
        /// パルス数
        /// </summary>
        private UInt32 m_numPulseCount = 1;
        /// <summary>
        /// A pulse count of 0 is never stored, so the count is always at least 1. The default is
        /// also 1.
        /// </summary>
        public UInt32 PulseCount
        {
            get 
            {
                return m_numPulseCount;
            }
            set
            {
                if (m_numPulseCount == value)
                {
                    return;
                }
                // For a uint, zero is the only value this test rejects, and it is stored as 1. The
                // equality test runs first, so assigning 0 while the count is already 1 still
                // stores 1 and raises the notification.
                if (value > 0)
                {
                    m_numPulseCount = value;
                }
                else
                {
                    m_numPulseCount = 1;
                }
                RaisePropertyChanged("PulseCount");
            }
        }

        /// <summary>
        /// Backing field for MoveDistance. It starts at 1, which is also the smallest value the
        /// setter keeps.
        /// </summary>
        private Int32 m_MoveDistance = 1;
        /// <summary>
        /// 移動量
        /// </summary>
        public Int32 MoveDistance
        {
            get
            {
                return m_MoveDistance;
            }
            set
            {
                if (m_MoveDistance == value)
                {
                    return;
                }

                // Zero and negative distances are replaced by 1, so MoveDistance never falls below
                // 1. The notification raised names MoveDistanceDisp.
                if (value > 0)
                {
                    m_MoveDistance = value;
                }
                else
                {
                    m_MoveDistance = 1;
                }

                RaisePropertyChanged("MoveDistanceDisp");
            }
        }
        /// <summary>
        /// [画面表示値]移動量
        /// </summary>
		public decimal MoveDistanceDisp
        {
        	get
            {
                // Divides the raw count by ConversionRatioMoveDistance in decimal arithmetic. For
                // example, 12345 under Inch (ratio 10000) reads as 1.2345, and under Pulse (ratio
                // 1) it reads as 12345.
                return (decimal)m_MoveDistance / (decimal)this.ConversionRatioMoveDistance;
            }
            set
            {
                // Scales the display value back and truncates toward zero: 1.23456 under Inch
                // gives 12345.6, stored as 12345. A product outside the Int32 range makes the cast
                // throw OverflowException. Going through MoveDistance applies its floor, so
                // 0.00001 under Inch (0.1, then 0) is stored as 1 and reads back as 0.0001.
                Int32 tmp = (Int32)(value * (decimal)ConversionRatioMoveDistance);
                this.MoveDistance = (Int32)tmp;
            }
        }

        /// <summary>
        /// CW/CCW方向設定
        /// </summary>
        public CwCcwDirection CwCcwDirectionSetting
	    {
            get
            {
                return this.cwCcwDirectionSetting;
            }
            set
            {
                // Same guard as the other enum setters. CW is the plus direction by default, and
                // InitializeParameter may replace it from CW_CCW_DIRECTION_SETTING_KEY.
                if (this.cwCcwDirectionSetting == value)
                {
                    return;
                }

                this.cwCcwDirectionSetting = value;
                RaisePropertyChanged("CwCcwDirectionSetting");
            }
	    }

        /// <summary>
        /// リミットスイッチ
        /// </summary>
        private EnabledDisabled m_limitSwitch = EnabledDisabled.Disabled;
        /// <summary>
        /// In EnabledDisabled, Enabled is declared first (0) and Disabled second (1). The default
        /// here is therefore the nonzero member, which matters wherever these values are handled as
        /// plain integers.
        /// </summary>
        public EnabledDisabled LimitSwitch
        {
            get
            {
                return m_limitSwitch;
            }
            set
            {
                if (m_limitSwitch == value)
                {
                    return;
                }

                m_limitSwitch = value;
                RaisePropertyChanged("LimitSwitch");
            }
        }

        //　リミットスイッチ配線方向
        public LimitSwitchConnetWay LimitSwitchConnection
        {
            get
            {
                return this.limitSwitchConnection;
            }
            set
            {
                // Standard or Reverse wiring direction for the limit switches. The value is stored
                // as given, and only the equality guard filters assignments.
                if (this.limitSwitchConnection == value)
                {
                    return;
                }

                this.limitSwitchConnection = value;
                RaisePropertyChanged("LimitSwitchConnection");
            }
        }

        /// <summary>
        /// リミット+入力論理
        /// </summary>
        private SwitchLogic m_limitPlusLogic = SwitchLogic.NormalClose;
        /// <summary>
        /// The two limit inputs default to NormalClose. The origin and near-origin inputs default
        /// to NormalOpen.
        /// </summary>
        public SwitchLogic LimitPlusLogic
        {
            get
            {
                return m_limitPlusLogic;
            }
            set
            {
                if (m_limitPlusLogic == value)
                {
                    return;
                }

                m_limitPlusLogic = value;
                RaisePropertyChanged("LimitPlusLogic");
            }
        }


        /// <summary>
        /// リミット-入力論理
        /// </summary>
        private SwitchLogic m_limitMinusLogic = SwitchLogic.NormalClose;
        public SwitchLogic LimitMinusLogic
        {
            get
            {
                return m_limitMinusLogic;
            }
            set
            {
                if (m_limitMinusLogic == value)
                {
                    return;
                }

                m_limitMinusLogic = value;
                RaisePropertyChanged("LimitMinusLogic");
            }
        }

        /// <summary>
        /// 原点入力論理
        /// </summary>
        public SwitchLogic OriginLogic
        {
            get
            {
                return m_originLogic;
            }
            set
            {
                if (m_originLogic == value)
                {
                    return;
                }

                // Origin input logic, defaulting to NormalOpen. InitializeParameter may replace it
                // from ORIGIN_LOGIC_KEY.
                m_originLogic = value;
                RaisePropertyChanged("OriginLogic");
            }
        }

        /// <summary>
        /// 原点近傍入力論理
        /// </summary>
        public SwitchLogic NearOriginLogic
        {
            get
            {
                return m_nearOriginLogic;
            }
            set
            {
                if (m_nearOriginLogic == value)
                {
                    return;
                }

                // Near-origin input logic, also defaulting to NormalOpen. It is loaded from
                // NEAR_ORIGIN_LOGIC_KEY.
                m_nearOriginLogic = value;
                RaisePropertyChanged("NearOriginLogic");
            }
        }

        /// <summary>
        /// ソフトリミットによる位置決め動作有効/無効
        /// </summary>
        private EnabledDisabled m_softLimitPositioningEnabled = EnabledDisabled.Disabled;
        public EnabledDisabled SoftLimitPositioningEnabled
        {
            get
            {
                return m_softLimitPositioningEnabled;
            }
            // Unlike the neighbouring setters, this one has no equality guard. It stores the value
            // and raises the notification on every assignment, even when the value is unchanged.
            set
            {
                m_softLimitPositioningEnabled = value;
                RaisePropertyChanged("SoftLimitPositioningEnabled");
            }
        }

        /// <summary>
        /// ソフトリミットによる原点復帰動作有効/無効
        /// </summary>
        private EnabledDisabled m_softLimitOriginReturnEnabled = EnabledDisabled.Disabled;
        public EnabledDisabled SoftLimitOriginReturnEnabled
        {
            get
            {
                return m_softLimitOriginReturnEnabled;
            }
            set
            {
                // Guarded like the others. The three soft-limit enable flags all default to
                // Disabled.
                if (m_softLimitOriginReturnEnabled == value)
                {
                    return;
                }

                m_softLimitOriginReturnEnabled = value;
                RaisePropertyChanged("SoftLimitOriginReturnEnabled");
            }
        }

        /// <summary>
        /// ソフトリミットによるジョグ動作有効/無効
        /// </summary>
        private EnabledDisabled m_softLimitJogEnabled = EnabledDisabled.Disabled;
        public EnabledDisabled SoftLimitJogEnabled
        {
            get
            {
                return m_softLimitJogEnabled;
            }
            set
            {
                if (m_softLimitJogEnabled == value)
                {
                    return;
                }

                m_softLimitJogEnabled = value;
                RaisePropertyChanged("SoftLimitJogEnabled");
            }
        }

        /// <summary>
        /// ソフトリミット+方向のリミット値
        /// </summary>
        private Int32 m_numSoftLimitMax = Int32.MaxValue;
        /// <summary>
        /// The plus soft limit defaults to Int32.MaxValue and the minus limit to Int32.MinValue, so
        /// a new instance starts with the widest possible range.
        /// </summary>
        public Int32 SoftLimitMax
        {
            get
            {
                return m_numSoftLimitMax;
            }
            set
            {
                if (m_numSoftLimitMax == value)
                {
                    return;
                }

                m_numSoftLimitMax = value;

                // The notification raised here names SoftLimitMaxDisp, the scaled form of the same
                // field.
                RaisePropertyChanged("SoftLimitMaxDisp");
            }
        }
        /// <summary>
        /// [画面表示値]ソフトリミット+方向のリミット値
        /// </summary>
        public decimal SoftLimitMaxDisp
        {
        	get
            {
                // Divides by ConversionRatioMove, not by ConversionRatioMoveDistance. Under Um
                // (ratio 10), 12345 reads as 1234.5, and the default Int32.MaxValue reads as
                // 214748364.7.
                return (decimal)m_numSoftLimitMax / (decimal)this.ConversionRatioMove;
            }
            set
            {
                // Writes the field directly instead of calling SoftLimitMax, and truncates toward
                // zero: 1234.56 under Um gives 12345.6, stored as 12345. A product outside the
                // Int32 range makes the cast throw OverflowException before anything is stored.
                Int32 tmp = (Int32)(value * (decimal)ConversionRatioMove);
                // The comparison happens after conversion, so two display values that truncate to
                // the same count leave the field as it is and raise no notification.
                if (m_numSoftLimitMax == tmp)
                {
                    return;
                }
                m_numSoftLimitMax = tmp;
                RaisePropertyChanged("SoftLimitMaxDisp");
            }
        }

        /// <summary>
        /// ソフトリミット-方向のリミット値
        /// </summary>
        private Int32 m_numSoftLimitMin = Int32.MinValue;
        public Int32 SoftLimitMin
        {
            get
            {
                return m_numSoftLimitMin;
            }
            set
            {
                if (m_numSoftLimitMin == value)
                {
                    return;
                }

                m_numSoftLimitMin = value;
                RaisePropertyChanged("SoftLimitMinDisp");
            }
        }
        /// <summary>
        /// [画面表示値]ソフトリミット-方向のリミット値
        /// </summary>
        public decimal SoftLimitMinDisp
        {
        	get
            {
                // Negative limits divide the same way. Int32.MinValue under Inch (ratio 100000)
                // reads as -21474.83648.
                return (decimal)m_numSoftLimitMin / (decimal)this.ConversionRatioMove;
            }
            set
            {
                // Truncation toward zero moves negative values up: -0.55 under Um gives -5.5,
                // stored as -5.
                Int32 tmp = (Int32)(value * (decimal)ConversionRatioMove);
                if (m_numSoftLimitMin == tmp)
                {
                    return;
                }
                m_numSoftLimitMin = tmp;
                RaisePropertyChanged("SoftLimitMinDisp");
             }
        }

        /// <summary>
        /// 補助出力モード
        /// </summary>
        public AuxiliaryOutputMode AuxiliaryOutput
        {
            get
            {
                return m_AuxiliaryOutputMode;
            }
            set
            {
                // The auxiliary output mode is one of Unused, WithMode or DelayMode, and defaults
                // to Unused.
                if (m_AuxiliaryOutputMode == value)
                { 
                    return;
                }

                m_AuxiliaryOutputMode = value;
                RaisePropertyChanged("AuxiliaryOutput");
            }
        }

        /// <summary>
        /// 補助出力時間
        /// </summary>
        private Int32 m_numAuxiliaryOutputTime = 10;
        /// <summary>
        /// Auxiliary output time defaults to 10. It has no floor or range check.
        /// </summary>
        public Int32 AuxiliaryOutputTime
        {
            get
            {
                return m_numAuxiliaryOutputTime;
            }
            set
            {
                if (m_numAuxiliaryOutputTime == value)
                {
                    return;
                }

                m_numAuxiliaryOutputTime = value;
                RaisePropertyChanged("AuxiliaryOutputTime");
            }
        }

        /// <summary>
        /// 遅延モード　補助出力遅延
        /// </summary>
        public Int32 AuxiliaryOutputDelayRatio
        {
            get
            {
                return m_intAuxiliaryOutputDelayRatio;
            }
            set
            {
                // The delay ratio defaults to 0 and is stored unscaled. It is not affected by
                // UnitSetting.
                if (m_intAuxiliaryOutputDelayRatio == value)
                {
                    return;
                }

                m_intAuxiliaryOutputDelayRatio = value;
                RaisePropertyChanged("AuxiliaryOutputDelayRatio");
            }
        }

        //  移動量チェック動作
        public CheckOperation MoveDistanceCheckOperation
        {
            get
            {
                return m_MoveDistanceCheckOperation;
            }
            set
            {
                // The movement-check action defaults to Error. InitializeParameter reads it from
                // MOVE_DISTANCE_CHECK_OPERATION_KEY.
                if (m_MoveDistanceCheckOperation == value)
                {
                    return;
                }
                m_MoveDistanceCheckOperation = value;
                this.RaisePropertyChanged("MoveDistanceCheckOperation");
            }
        }

        // 移動量チェックパルス
        private UInt32 m_numMoveDistanceCheckPulse = 10000;
        /// <summary>
        /// The check pulse defaults to 10000. The MonitorValueSize setter and
        /// UpdateMonitorValueSize both re-announce it when the word size changes.
        /// </summary>
        public UInt32 MoveDistanceCheckPulse
        {
            get
            {
                return m_numMoveDistanceCheckPulse;
            }
            set
            {
                if (m_numMoveDistanceCheckPulse == value)
                {
                    return;
                }

                m_numMoveDistanceCheckPulse = value;
                this.RaisePropertyChanged("MoveDistanceCheckPulse");
            }
        }

        /// <summary>
        /// 移動量チェック補正分子
        /// </summary>
        private Int32 m_numMoveDistanceCheckCorrectionMolecule = 1;
        /// <summary>
        /// InitializeParameter sets this numerator and the denominator below straight to 1, without
        /// reading any key. No arithmetic in this class uses them.
        /// </summary>
        public Int32 MoveDistanceCheckCorrectionMolecule
        {
            get
            {
                return m_numMoveDistanceCheckCorrectionMolecule;
            }
            set
            {
                if (m_numMoveDistanceCheckCorrectionMolecule == value)
                {
                    return;
                }

                m_numMoveDistanceCheckCorrectionMolecule = value;
                this.RaisePropertyChanged("MoveDistanceCheckCorrectionMolecule");
            }
        }

        /// <summary>
        /// 移動量チェック補正分母
        /// </summary>
        private Int32 m_numMoveDistanceCheckCorrectionDenominator = 1;
        public Int32 MoveDistanceCheckCorrectionDenominator
        {
            get
            {
                return m_numMoveDistanceCheckCorrectionDenominator;
            }
            // The denominator has no clamp. Any Int32 value, including 0, is stored as given.
            set
            {
                if (m_numMoveDistanceCheckCorrectionDenominator == value)
                {
                    return;
                }

                m_numMoveDistanceCheckCorrectionDenominator = value;
                this.RaisePropertyChanged("MoveDistanceCheckCorrectionDenominator");
            }
        }

        /// <summary>
        /// 移動量チェックインターバル
        /// </summary>
        public Int32 MoveDistanceCheckInterval
        {
            get
            {
                return m_numMoveDistanceCheckInterval;
            }
            // InitializeParameter resets the check interval to 0 unconditionally.
            set
            {
                if (m_numMoveDistanceCheckInterval == value)
                {
                    return;
                }

                m_numMoveDistanceCheckInterval = value;
                this.RaisePropertyChanged("MoveDistanceCheckInterval");

            }
        }

        /// <summary>
        /// 起動速度
        /// </summary>
        public Int32 StartUpSpeed
        {
            get
            {
                return m_numStartUpSpeed;
            }
            // InitializeParameter also resets the start-up speed to 0 unconditionally. It is
            // stored raw, with no unit scaling.
            set
            {
                if (m_numStartUpSpeed == value)
                {
                    return;
                }

                m_numStartUpSpeed = value;
                this.RaisePropertyChanged("StartUpSpeed");
            }
        }

        /// <summary>
        /// 比較完了値チェック時間
        /// </summary>
        public uint CompletionWidthCheckTime
        {
            get
            {
                return m_numCompletionWidthCheckTime;
            }
            // The completion check time is kept as a uint. Values loaded by InitializeParameter
            // come from a UInt16 read.
            set
            {
                if (m_numCompletionWidthCheckTime == value)
                {
                    return;
                }

                m_numCompletionWidthCheckTime = value;
                this.RaisePropertyChanged("CompletionWidthCheckTime");
            }
        }

        /// <summary>
        /// 比較完了値
        /// </summary>
        private UInt32 m_numCompletionWidth = 10;
        /// <summary>
        /// 比較完了値
        /// </summary>
        public UInt32 CompletionWidth
        {
            get
            {
                return m_numCompletionWidth;
            }
            // Completion width defaults to 10. The setter announces only the Disp name, because
            // both properties share this field.
            set
            {
                if (m_numCompletionWidth == value)
                {
                    return;
                }

                m_numCompletionWidth = (value);
                this.RaisePropertyChanged("CompletionWidthDisp");
            }
        }
        /// <summary>
        /// [画面表示値]比較完了値
        /// </summary>
        public decimal CompletionWidthDisp
        {
        	get
            {
                // No unit ratio is applied, so the display value is the raw count under every
                // unit: the default 10 shows as 10.
                return (decimal)m_numCompletionWidth;
            }
            set
            {
                if ((decimal)m_numCompletionWidth == value)
                {
                    return;
                }
                // Fractions are truncated, so 12.9 is stored as 12. A whole negative value such as
                // -1, or a value above UInt32.MaxValue, makes the cast throw OverflowException.
                m_numCompletionWidth = (uint)value;
                RaisePropertyChanged("CompletionWidthDisp");
            }
        }

        /// <summary>
        /// トルクによる判定
        /// </summary>
        public JudgementFlag TorqueJudgementFlag
        {
            get
            {
                return m_TorqueJudgementFlag;
            }
            set
            {
                // The guard reads through the property getter, which returns the same backing
                // field.
                if (this.TorqueJudgementFlag == value)
                {
                    return;
                }
                m_TorqueJudgementFlag = value;
                RaisePropertyChanged("TorqueJudgementFlag");
            }
        }

        /// <summary>
        /// 実速度による判定
        /// </summary>
        public JudgementFlag ActualSpeedJudgementFlag
        {
            get 
            {
                return m_ActualSpeedJudgementFlag;
            }
            set
            {
                if (this.ActualSpeedJudgementFlag == value)
                {
                    return;
                }

                m_ActualSpeedJudgementFlag = value;
                RaisePropertyChanged("ActualSpeedJudgementFlag");
            }
        }

        /// <summary>
        /// トルクによる判定値
        /// </summary>
        private Double m_numTorqueJudgementValue = 500.0;
        /// <summary>
        /// The torque judgement value defaults to 500.0. The setter compares doubles with exact
        /// equality.
        /// </summary>
        public Double TorqueJudgementValue
        {
            get
            {
                return m_numTorqueJudgementValue;
            }
            set
            {
                if (this.TorqueJudgementValue == value)
                {
                    return;
                }

                m_numTorqueJudgementValue = value;
                this.RaisePropertyChanged("TorqueJudgementValue");
            }
        }

        /// <summary>
        /// 実速度判定値
        /// </summary>
        private UInt32 m_numActualSpeedJudgementValue = 5000;
        /// <summary>
        /// 実速度判定値
        /// </summary>
        public UInt32 ActualSpeedJudgementValue
        {
            get 
            {
                return m_numActualSpeedJudgementValue;
            }
            set
            {
                // The raw speed judgement value defaults to 5000 and is stored as given.
                if (this.ActualSpeedJudgementValue == value)
                {
                    return;
                }

                m_numActualSpeedJudgementValue = value;
                // A raw change also alters the scaled display, so the unit, the raw value and the
                // Disp value are all announced together.
                this.RaisePropertyChanged("ActualSpeedJudgementValueUnit");
                this.RaisePropertyChanged("ActualSpeedJudgementValue");
                this.RaisePropertyChanged("ActualSpeedJudgementValueDisp");
            }
        }

        /// <summary>
        /// [画面表示値]実速度判定値
        /// </summary>
        public decimal ActualSpeedJudgementValueDisp
        {
        	get
            {
                // A new decimal is zero. Every branch below overwrites it.
                decimal retval = new decimal();

                // Under the Expansion word size, the raw value is shown without scaling whatever
                // the unit is. This matches IsEnableActualSpeedJudgementValueUnit returning false
                // for Expansion.
                if (this.MonitorValueSize == McCommonSetting.ValueWordSize.Expansion)
                {
                    retval = (decimal)m_numActualSpeedJudgementValue;
                }
                else
                {
                    if (this.ActualSpeedJudgementValueUnit == JudgementValueUnit.RpmDividedBy10)
                    {
                        // RpmDividedBy10 divides by a fixed 10 that ignores UnitSetting, so the
                        // default 5000 reads as 500.
                        retval = (decimal)m_numActualSpeedJudgementValue / 10;
                    }
                    else
                    {
                        // Any other unit uses the speed ratio. For example, CommandUnitPerSecond
                        // with Degree (ratio 1000) shows 5000 as 5.
                        retval = (decimal)m_numActualSpeedJudgementValue / (decimal)ConversionRatioSpeed;
                    }
                }
                return retval;
            }
            set
            {
                // Applies the getter's three cases in reverse. For example, with a non-Expansion
                // size and RpmDividedBy10, 500.55 times 10 gives 5005.5, stored as 5005. Results
                // outside the UInt32 range make the casts throw OverflowException.
                UInt32 tmp = 0;
                if (this.MonitorValueSize == McCommonSetting.ValueWordSize.Expansion)
                {
                    tmp = (UInt32)value;
                }
                else
                {
                    if (this.ActualSpeedJudgementValueUnit == JudgementValueUnit.RpmDividedBy10)
                    {
                        tmp = (UInt32)(value * 10);
                    }
                    else
                    {
                        tmp = (UInt32)(value * (decimal)ConversionRatioSpeed);
                    }
                }

                // The comparison happens after conversion, so display values that truncate to the
                // same count raise no notification: 500.51 and 500.59 both become 5005.
                if (m_numActualSpeedJudgementValue == tmp)
                {
                    return;
                }
                m_numActualSpeedJudgementValue = tmp;
                this.RaisePropertyChanged("ActualSpeedJudgementValueUnit");
                this.RaisePropertyChanged("ActualSpeedJudgementValue");
                this.RaisePropertyChanged("ActualSpeedJudgementValueDisp");
            }
        }

        public McCommonSetting.ValueWordSize MonitorValueSize
        {
            get
            {
                // Reads the document-wide McCommon setting on every access, so every axis follows
                // the common word size. App.Doc.McCommon has to exist whenever this property or
                // ActualSpeedJudgementValueDisp is read.
                return App.Doc.McCommon.MonitorValueSize;
            }
            set
            {
                // Stores the assigned size and announces the six properties whose display depends
                // on the word size. There is no equality guard, so every assignment notifies.
                m_MonitorValueSize = value;
                this.RaisePropertyChanged("MonitorValueSize");
                this.RaisePropertyChanged("MoveDistanceCheckPulse");
                this.RaisePropertyChanged("IsEnableActualSpeedJudgementValueUnit");
                this.RaisePropertyChanged("ActualSpeedJudgementValueUnit");
                this.RaisePropertyChanged("ActualSpeedJudgementValue");
                this.RaisePropertyChanged("ActualSpeedJudgementValueDisp");
            }
        }

        /// <summary>
        /// 実速度判定値単位
        /// </summary>
        public JudgementValueUnit ActualSpeedJudgementValueUnit
        {
            get
            {
                 return m_ActualSpeedJudgementValueUnit;
            }
            set
            {
                if (m_ActualSpeedJudgementValueUnit == value)
                {
                    return;
                }

                // Switching the unit changes how the same raw value is scaled. For example, 5000
                // reads as 500 under RpmDividedBy10 but as 5 with CommandUnitPerSecond and a speed
                // ratio of 1000.
                m_ActualSpeedJudgementValueUnit = value;
                this.RaisePropertyChanged("ActualSpeedJudgementValueUnit");
                this.RaisePropertyChanged("ActualSpeedJudgementValue");
                this.RaisePropertyChanged("ActualSpeedJudgementValueDisp");
            }
        }

        public bool IsEnableActualSpeedJudgementValueUnit
        {
        	get
            {
                // The unit choice is enabled only for sizes other than Expansion, because under
                // Expansion the display ignores the unit.
                if ( App.Doc.McCommon.MonitorValueSize == McCommonSetting.ValueWordSize.Expansion)
                {
                    return false;
                }

                return true;
            }
            set
            {
                // The assigned value is discarded. Any assignment only re-announces this flag and
                // the three actual-speed properties.
                this.RaisePropertyChanged("IsEnableActualSpeedJudgementValueUnit");
                this.RaisePropertyChanged("ActualSpeedJudgementValueUnit");
                this.RaisePropertyChanged("ActualSpeedJudgementValue");
                this.RaisePropertyChanged("ActualSpeedJudgementValueDisp");
            }
        }

        /// <summary>
        /// 原点復帰コード
        /// </summary>
        public ReturnCode OriginReturnCode
        {
            get
            {
                return m_originReturnCode;
            }
            set
            {
                // The return code defaults to Dog1. InitializeParameter overrides it with DataSet
                // for axes numbered above 100.
                if (m_originReturnCode == value)
                {
                    return;
                }

                m_originReturnCode = value;
                RaisePropertyChanged("OriginReturnCode");
            }
        }

        /// <summary>
        /// 原点復帰方向
        /// </summary>
        public ReturnDirection OriginReturnDirection
        {
            get
            {
                return m_originReturnDirection;
            }
            set
            {
                // The return direction defaults to LimitMinus. It is loaded from
                // ORIGIN_RETURN_DIRECTION_KEY.
                if (m_originReturnDirection == value)
                {
                    return;
                }

                m_originReturnDirection = value;
                RaisePropertyChanged("OriginReturnDirection");
            }
        }

        /// <summary>
        ///  接触停止トルク判定値
        /// </summary>
        private int m_numContactStopperTorqueJudgmentValue = 100;
        /// <summary>
        ///  接触停止トルク判定値
        /// </summary>
        public int ContactStopperTorqueJudgmentValue
        {
            get
            {
                return m_numContactStopperTorqueJudgmentValue;
            }
            set
            {
                // The contact-stop torque value and the judgement time that follows both default
                // to 100. Both are stored unscaled with no range check.
                if (m_numContactStopperTorqueJudgmentValue == value)
                {
                    return;
                }

                m_numContactStopperTorqueJudgmentValue = value;
                this.RaisePropertyChanged("ContactStopperTorqueJudgmentValue");
            }
        }

        /// <summary>
        /// 接触停止判定時間
        /// </summary>
        private int m_numContactStopperJudgmentTime = 100;
        /// <summary>
        /// 接触停止判定時間
        /// </summary>
        public int ContactStopperJudgmentTime
        {
            get
            {
                return m_numContactStopperJudgmentTime;
            }
            set
            {
                if (m_numContactStopperJudgmentTime == value)
                {
                    return;
                }

                m_numContactStopperJudgmentTime = value;
                this.RaisePropertyChanged("ContactStopperJudgmentTime");
            }
        }

        /// <summary>
        /// 増速時間
        /// </summary>
        private int m_numOriginReturnSpeedUpTime = 100;
        /// <summary>
        /// 増速時間
        /// </summary>
        public int OriginReturnSpeedUpTime
        {
            get
            {
                return m_numOriginReturnSpeedUpTime;
            }
            set
            {
                // The homing speed-up and speed-down times default to 100 and are stored as given.
                // Unlike the speeds, they have no floor.
                if (m_numOriginReturnSpeedUpTime == value)
                {
                    return;
                }

                m_numOriginReturnSpeedUpTime = value;
                this.RaisePropertyChanged("OriginReturnSpeedUpTime");
            }
        }

        /// <summary>
        /// 減速時間
        /// </summary>
        private Int32 m_numOriginReturnSpeedDownTime = 100;
        /// <summary>
        /// 減速時間
        /// </summary>
        public Int32 OriginReturnSpeedDownTime
        {
            get
            {
                return m_numOriginReturnSpeedDownTime;
            }
            set
            {
                if (m_numOriginReturnSpeedDownTime == value)
                {
                    return;
                }

                m_numOriginReturnSpeedDownTime = value;
                this.RaisePropertyChanged("OriginReturnSpeedDownTime");
            }
        }

        /// <summary>
        /// 目標速度
        /// </summary>
        private Int32 m_numOriginReturnTargetSpeed = 1000;
        /// <summary>
        /// 目標速度
        /// </summary>
        public Int32 OriginReturnTargetSpeed
        {
            get
            {
                return m_numOriginReturnTargetSpeed;
            }
            set
            {
                if (m_numOriginReturnTargetSpeed == value)
                {
                    return;
                }

                // The homing target speed is kept at 1 or more, so both 0 and -50 are stored as 1.
                if (value > 0)
                {
                    m_numOriginReturnTargetSpeed = value;
                }
                else
                {
                    m_numOriginReturnTargetSpeed = 1;
                }

                RaisePropertyChanged("OriginReturnTargetSpeedDisp");
            }
        }
        /// <summary>
        /// [画面表示値]目標速度
        /// </summary>
        public decimal OriginReturnTargetSpeedDisp
        {
        	get
            {
                // Divides by the speed ratio. With Inch (ratio 1000) the default 1000 reads as 1,
                // and with Pulse it reads as 1000.
                return (decimal)m_numOriginReturnTargetSpeed / (decimal)this.ConversionRatioSpeed;
            }
            set
            {
                // Scales back and truncates, then the floor in OriginReturnTargetSpeed applies.
                // For example, 0.0004 under Degree gives 0.4, then 0, and is stored as 1, so the
                // display afterwards reads 0.001.
                Int32 tmp = (Int32)(value * (decimal)ConversionRatioSpeed);
                this.OriginReturnTargetSpeed = (Int32)tmp;
            }
        }

        /// <summary>
        /// クリープ速度
        /// </summary>
        private Int32 m_numOriginReturnCreepSpeed = 100;
        /// <summary>
        /// クリープ速度
        /// </summary>
        public Int32 OriginReturnCreepSpeed
        {
            get
            {
                return m_numOriginReturnCreepSpeed;
            }
            set
            {
                if (m_numOriginReturnCreepSpeed == value)
                {
                    return;
                }

                // The creep speed has the same floor of 1 as the target speed. Its default is 100.
                if (value > 0)
                {
                    m_numOriginReturnCreepSpeed = value;
                }
                else
                {
                    m_numOriginReturnCreepSpeed = 1;
                }

                RaisePropertyChanged("OriginReturnCreepSpeedDisp");
            }
        }
        /// <summary>
        /// [画面表示値]クリープ速度
        /// </summary>
        public decimal OriginReturnCreepSpeedDisp
        {
        	get
            {
                // Uses the same speed ratio, so the default creep speed of 100 under Inch2 (ratio
                // 1000) reads as 0.1.
                return (decimal)m_numOriginReturnCreepSpeed / (decimal)this.ConversionRatioSpeed;
            }
            set
            {
                // Truncation then the floor in OriginReturnCreepSpeed: 0.05 under Pulse gives 0,
                // which is stored as 1.
                Int32 tmp = (Int32)(value * (decimal)ConversionRatioSpeed);
                this.OriginReturnCreepSpeed = (Int32)tmp;
            }
        }

        /// <summary>
        /// 原点復帰位置
        /// </summary>
        public Int32 OriginReturnPosition
        {
            get
            {
                return m_numOriginReturnPosition;
            }
            set
            {
                // The homing position is raw and signed with no scaling. InitializeParameter may
                // load it from ORIGIN_RETURN_POSITION_KEY.
                if (m_numOriginReturnPosition == value)
                {
                    return;
                }

                m_numOriginReturnPosition = value;
                this.RaisePropertyChanged("OriginReturnPosition");
            }
        }

        /// <summary>
        /// 偏差カウンタークリア出力時間
        /// </summary>
        private Int32 m_numOriginReturnDeviationCounterClearTime = 1;
        /// <summary>
        /// 偏差カウンタークリア出力時間
        /// </summary>
        public Int32 OriginReturnDeviationCounterClearTime
        {
            get
            {
                return m_numOriginReturnDeviationCounterClearTime;
            }
            set
            {
                // This time defaults to 1. InitializeParameter reads no key for it and does not
                // reset it.
                if (m_numOriginReturnDeviationCounterClearTime == value)
                {
                    return;
                }

                m_numOriginReturnDeviationCounterClearTime = value;
                this.RaisePropertyChanged("OriginReturnDeviationCounterClearTime");
            }
        }

        /// <summary>
        /// 増減速パターン
        /// </summary>
        /// <remarks>
        /// ジョグ移動以外の増減速パターンは、動作指定の増減速モードに従う
        /// ジョグ移動のみ増減速パターンを設定可能にする
        /// 
        /// 工程表上での対象は
        /// 　「ジョグ移動」シートのパラメータ
        /// </remarks>
        public SpeedUpDownPattern JogSpeedUpDownPattern
        {
            get
            {
                return m_jogSpeedUpDownPattern;
            }
            set
            {
                if (m_jogSpeedUpDownPattern == value)
                {
                    return;
                }

                // The jog acceleration pattern is either StraightLine (0) or S_Shaped (2). There
                // is no member with the value 1.
                m_jogSpeedUpDownPattern = value;
                this.RaisePropertyChanged("JogSpeedUpDownPattern");
            }
        }

        /// <summary>
        /// 増速時間
        /// </summary>
        private Int32 m_numJogSpeedUpTime = 100;
        /// <summary>
        /// 増速時間
        /// </summary>
        public Int32 JogSpeedUpTime
        {
            get
            {
                return m_numJogSpeedUpTime;
            }
            set
            {
                // The jog speed-up and speed-down times default to 100. Each is loaded from its
                // own JOG key.
                if (m_numJogSpeedUpTime == value)
                {
                    return;
                }

                m_numJogSpeedUpTime = value;
                this.RaisePropertyChanged("JogSpeedUpTime");
            }
        }

        /// <summary>
        /// 減速時間
        /// </summary>
        private Int32 m_numJogSpeedDownTime = 100;
        /// <summary>
        /// 減速時間
        /// </summary>
        public Int32 JogSpeedDownTime
        {
            get
            {
                return m_numJogSpeedDownTime;
            }
            set
            {
                if (m_numJogSpeedDownTime == value)
                {
                    return;
                }

                m_numJogSpeedDownTime = value;
                this.RaisePropertyChanged("JogSpeedDownTime");
            }
        }

        /// <summary>
        /// 目標速度
        /// </summary>
        private Int32 m_numJogTargetSpeed = 1000;
        /// <summary>
        /// 目標速度
        /// </summary>
        public Int32 JogTargetSpeed
        {
            get
            {
                return m_numJogTargetSpeed;
            }
            set
            {
                if (m_numJogTargetSpeed == value)
                {
                    return;
                }

                // The jog target speed has the same floor of 1 as the homing speeds. Its default
                // is 1000.
                if (value > 0)
                {
                    m_numJogTargetSpeed = value;
                }
                else
                { 
                    m_numJogTargetSpeed = 1;
                }
                this.RaisePropertyChanged("JogTargetSpeedDisp");
            }
        }
        /// <summary>
        /// [画面表示値]目標速度
        /// </summary>
        public decimal JogTargetSpeedDisp
        {
        	get
            {
                // Divides by the speed ratio. For example, the default 1000 under Degree2 (ratio
                // 1000) reads as 1.
                return (decimal)m_numJogTargetSpeed / (decimal)this.ConversionRatioSpeed;
            }
            set
            {
                // Truncation then the floor in JogTargetSpeed: 0.0009 under Inch gives 0.9, then
                // 0, and is stored as 1.
                Int32 tmp = (Int32)(value * (decimal)ConversionRatioSpeed);
                this.JogTargetSpeed = (Int32)tmp;
            }
        }

        /// <summary>
        /// 移動量
        /// </summary>
        private Int32 m_numInchingMoveDistance = 1;
        /// <summary>
        /// 移動量
        /// </summary>
        public Int32 InchingMoveDistance
        {
            get
            {
                return m_numInchingMoveDistance;
            }
            set
            {
                if (m_numInchingMoveDistance == value)
                {
                    return;
                }

                // Unlike MoveDistance, the inching distance has no floor, so 0 and negative values
                // are stored as given.
                m_numInchingMoveDistance = value;
                RaisePropertyChanged("InchingMoveDistanceDisp");
            }
        }
        /// <summary>
        /// [画面表示値]移動量
        /// </summary>
        public decimal InchingMoveDistanceDisp
        {
            get
            {
                // Uses ConversionRatioMove, not the ratio that MoveDistance uses. A raw 12345
                // under Inch reads as 0.12345 here (ratio 100000), but as 1.2345 for MoveDistance
                // (ratio 10000).
                return (decimal)m_numInchingMoveDistance / (decimal)this.ConversionRatioMove;
            }
            set
            {
                // Truncates toward zero, for example 0.123456 under Inch gives 12345.6, stored as
                // 12345. It then goes through InchingMoveDistance, whose guard suppresses the
                // notification for an unchanged value.
                Int32 tmp = (Int32)(value * (decimal)ConversionRatioMove);
                this.InchingMoveDistance = (Int32)tmp;
            }
        }

        /// <summary>
        /// 非常停止減速時間
        /// </summary>
        private Int32 m_numEmergencyStopSpeedDownTime = 100;
        /// <summary>
        /// 非常停止減速時間
        /// </summary>
        public Int32 EmergencyStopSpeedDownTime
        {
            get
            {
                return m_numEmergencyStopSpeedDownTime;
            }
            set
            {
                if (m_numEmergencyStopSpeedDownTime == value)
                {
                    return;
                }

                // The three stop deceleration times (emergency, limit and deviation error) each
                // default to 100 and are loaded from their own keys.
                m_numEmergencyStopSpeedDownTime = value;
                RaisePropertyChanged("EmergencyStopSpeedDownTime");
            }
        }

        /// <summary>
        /// リミット停止減速時間
        /// </summary>
        private Int32 m_numLimitStopSpeedDownTime = 100;
        /// <summary>
        /// リミット停止減速時間
        /// </summary>
        public Int32 LimitStopSpeedDownTime
        {
            get
            {
                return m_numLimitStopSpeedDownTime;
            }
            set
            {
                if (m_numLimitStopSpeedDownTime == value)
                {
                    return;
                }

                m_numLimitStopSpeedDownTime = value;
                RaisePropertyChanged("LimitStopSpeedDownTime");
            }
        }

        /// <summary>
        /// 偏差エラー減速時間
        /// </summary>
        private Int32 m_numErrorStopSpeedDownTime_ = 100;
        /// <summary>
        /// 偏差エラー減速時間
        /// </summary>
        public Int32 ErrorStopSpeedDownTime
        {
            get
            {
                return m_numErrorStopSpeedDownTime_;
            }
            set
            {
                if (m_numErrorStopSpeedDownTime_ == value)
                {
                    return;
                }

                m_numErrorStopSpeedDownTime_ = value;
                RaisePropertyChanged("ErrorStopSpeedDownTime");
            }
        }

        /// <summary>
        /// 動作指定設定
        /// </summary>
        public SpeedUpDownPattern JPointOperationSetting
        {
            get
            {
                return m_jPointOperationSetting;
            }
            set
            {
                if (m_jPointOperationSetting == value)
                {
                    return;
                }

                // The JPoint operation setting reuses the SpeedUpDownPattern enum and defaults to
                // StraightLine.
                m_jPointOperationSetting = value;
                RaisePropertyChanged("JPointOperationSetting");
            }
        }

        /// <summary>
        /// 増速時間
        /// </summary>
        private Int32 m_numJPointSpeedUpTime = 100;
        /// <summary>
        /// 増速時間
        /// </summary>
        public Int32 JPointSpeedUpTime
        {
            get
                {
                return m_numJPointSpeedUpTime;
            }
            set
            {
                if (m_numJPointSpeedUpTime == value)
                {
                    return;
                }

                m_numJPointSpeedUpTime = value;
                RaisePropertyChanged("JPointSpeedUpTime");
            }
        }

        /// <summary>
        /// 減速時間
        /// </summary>
        private Int32 m_numJPointSpeedDownTime = 100;
        /// <summary>
        /// 減速時間
        /// </summary>
        public Int32 JPointSpeedDownTime
        {
            get
            {
                return m_numJPointSpeedDownTime;
            }
            set
            {
                if (m_numJPointSpeedDownTime == value)
                {
                    return;
                }

                m_numJPointSpeedDownTime = value;
                RaisePropertyChanged("JPointSpeedDownTime");
            }
        }

        /// <summary>
        /// 目標速度
        /// </summary>
        private Int32 m_numJPointTargetSpeed = 1000;
        /// <summary>
        /// 目標速度
        /// </summary>
        public Int32 JPointTargetSpeed
        {
            get
            {
                return m_numJPointTargetSpeed;
            }
            set
            {
                if (m_numJPointTargetSpeed == value)
                {
                    return;
                }

                // The JPoint target speed has the same floor of 1 as the other target speeds. Its
                // default is 1000.
                if (value > 0)
                {
                    m_numJPointTargetSpeed = value;
                }
                else
                {
                    m_numJPointTargetSpeed = 1;
                }
                RaisePropertyChanged("JPointTargetSpeedDisp");
            }
        }
        /// <summary>
        /// [画面表示値]目標速度
        /// </summary>
        public decimal JPointTargetSpeedDisp
        {
        	get
            {
                // Divides by the speed ratio. For example, the default 1000 under Um (ratio 1)
                // reads as 1000.
                return (decimal)m_numJPointTargetSpeed / (decimal)ConversionRatioSpeed;
            }
            set
            {
                // Truncation then the floor in JPointTargetSpeed. Any display value that scales to
                // less than 1 is stored as 1.
                Int32 tmp = (Int32)(value * (decimal)ConversionRatioSpeed);
                this.JPointTargetSpeed = (Int32)tmp;
            }
        }

        /// <summary>
        /// トルクランプ
        /// </summary>
        public UInt32 TPointTorqueRamp
        {
            get
            {
                return m_numTPointTorqueRamp;
            }
            set
            {
                if (m_numTPointTorqueRamp == value)
                {
                    return;
                }

                // The TPoint torque ramp is an unsigned raw value that defaults to 0.
                m_numTPointTorqueRamp = value;
                RaisePropertyChanged("TPointTorqueRamp");
            }
        }

        /// <summary>
        /// 移動方向
        /// </summary>
        public MovementDirection TPointMovementDirection
        {
            get
            {
                return m_numTPointMovementDirection;
            }
            set
            {
                if (m_numTPointMovementDirection == value)
                {
                    return;
                }

                // The TPoint direction defaults to DirectionPlus.
                m_numTPointMovementDirection = value;
                RaisePropertyChanged("TPointMovementDirection");
            }
        }

        /// <summary>
        /// トルク制御コード
        /// </summary>
        public Int32 TPointTorqueControlCode
        {
            get
            {
                return m_numTPointTorqueControlCode;
            }
            set
            {
                if (m_numTPointTorqueControlCode == value)
                {
                    return;
                }

                // InitializeParameter resets the TPoint torque control code to 0 without reading a
                // key.
                m_numTPointTorqueControlCode = value;
                RaisePropertyChanged("TPointTorqueControlCode");
            }
        }

        /// <summary>
        /// 目標トルク
        /// </summary>
        public Double TPointTargetTorque
        {
            get
            {
                return m_numTPointTargetTorque;
            }
            set
            {
                if (m_numTPointTargetTorque == value)
                {
                    return;
                }

                m_numTPointTargetTorque = value;
                RaisePropertyChanged("TPointTargetTorque");
            }
        }

        /// <summary>
        /// 位置決めテーブル数
        /// </summary>
        public Int32 PositioningTableCount
        {
            get
            {
                // The table count is not stored here. It is read from the owning Axis, and reads
                // as 0 when no owner is found.
                if (null != ParentAxis)
                {
                    return ParentAxis.PositioningTableCount;
                }

                return 0;
            }
            set
            {
                // 親の情報に値設定する
                if (null == ParentAxis)
                {
                    return;
                }

                // Stores the count on the owning Axis with no equality guard, so every assignment
                // notifies. Without an owner the write is dropped.
                ParentAxis.PositioningTableCount = value;
                this.RaisePropertyChanged("AxisTableCnt");
            }
        }

        /// <summary>
        /// 位置決め実行時の繰返し回数
        /// </summary>
        public Int32 PositioningRepeatCount
        {
            get
            {
                return m_numPositioningRepeatCount;
            }
            set
            {
                if (m_numPositioningRepeatCount == value)
                {
                    return;
                }

                // The repeat count is stored as given, including 0 and negative values. It is
                // loaded from POSITIONING_REPEAT_COUNT_KEY.
                m_numPositioningRepeatCount = value;
                this.RaisePropertyChanged("PositioningRepeatCount");
            }
        }

        /// <summary>
        /// トルク制限有無
        /// </summary>
        public LimitEnabledFlag TorqueLimitFlag
        {
            get
            {
                return torqueLimitFlag;
            }
            set
            {
                // The torque limit flag defaults to Disabled (0). It is loaded from the public
                // TORQUE_LIMIT_FLAG_KEY.
                if (torqueLimitFlag == value)
                {
                    return;
                }
                torqueLimitFlag = value;
                RaisePropertyChanged("TorqueLimitFlag");
            }
        }

        /// <summary>
        /// トルク制限値
        /// </summary>
        private double torqueLimit = 300;
        public double TorqueLimit
        {
            get
            {
                return torqueLimit;
            }
            set
            {
                // The torque limit defaults to 300 and is compared with exact double equality. It
                // is loaded from the public TORQUE_LIMIT_KEY.
                if (torqueLimit == value)
                {
                    return;
                }

                torqueLimit = value;
                RaisePropertyChanged("TorqueLimit");
            }
        }

        /// <summary>
        /// 制限有無
        /// </summary>
        public LimitEnabledFlag SpeedLimitFlag
        {
            get
            {
                return speedLimitFlag;
            }
            set
            {
                // The speed limit flag is also a LimitEnabledFlag and defaults to Disabled.
                if (speedLimitFlag == value)
                {
                    return;
                }
                speedLimitFlag = value;
                RaisePropertyChanged("SpeedLimitFlag");
            }
        }

        /// <summary>
        /// 速度制限値
        /// </summary>
        public uint SpeedLimit
        {
            get
            {
                return speedLimit;
            }
            set
            {
                if (speedLimit == value)
                {
                    return;
                }

                // The raw speed limit defaults to 0. The setter announces SpeedLimitDisp, the form
                // that applies the speed ratio.
                speedLimit = value;
                RaisePropertyChanged("SpeedLimitDisp");
            }
        }
        /// <summary>
        /// 速度制限値
        /// </summary>
        public decimal SpeedLimitDisp
        {
            get
            {
                // Divides by the speed ratio. For example, 3000 under Degree2 (ratio 1000) reads
                // as 3.
                return (decimal)speedLimit / (decimal)ConversionRatioSpeed;
            }
            set
            {
                // The product stays a decimal so that the range test below can run before any
                // integer cast.
                Decimal tmp = value * (decimal)ConversionRatioSpeed;

                // UInt32の最大値以上を設定しようとした場合は無視する
                // 0未満も無視
                if (tmp > UInt32.MaxValue
                    ||tmp < 0)
                {
                    return;
                }

                // Fractions are dropped: 1.2345 under Inch gives 1234.5, stored as 1234.
                UInt32 ui32Tmp = (UInt32)tmp;

                if (speedLimit == ui32Tmp)
                {
                    return;
                }

                speedLimit = ui32Tmp;
                RaisePropertyChanged("SpeedLimitDisp");
            }
        }
        #endregion
		#region [非公開]画面表示で使用する設定値
        /// <summary>
        /// 表示単位　速度関連
        /// </summary>
        public int ConversionRatioSpeed
        {
            get
            {
                // The speed ratio is 1000 for Inch, Inch2, Degree and Degree2, and 1 for Pulse, Um
                // and Um2.
                switch (UnitSetting)
	            {
                    case AxisUnitSetting.Pulse:
                    case AxisUnitSetting.Um:
                    case AxisUnitSetting.Um2:
                        return 1;
                    case AxisUnitSetting.Inch:
                    case AxisUnitSetting.Inch2:
                    case AxisUnitSetting.Degree:
                    case AxisUnitSetting.Degree2:
                        return 1000;
                    default:
                        // Any numeric value that is not a declared member falls back to 1, which
                        // leaves the display unscaled.
                        return 1;
                }
            }
        }

        /// <summary>
        /// 表示単位　総移動量関連
        /// </summary>
        public int ConversionRatioMove
        {
            get
            {
                // Degree2 is not listed here, so it takes the default 1, whereas Degree uses 10.
                switch (UnitSetting)
	            {
                    case AxisUnitSetting.Pulse:
                    case AxisUnitSetting.Um2:
                        return 1;
                    case AxisUnitSetting.Um:
                    case AxisUnitSetting.Degree:
                        return 10;
                    case AxisUnitSetting.Inch:
                        // Inch and Inch2 differ by a factor of ten here (100000 against 10000),
                        // while in ConversionRatioMoveDistance both use 10000.
                        return 100000;
                    case AxisUnitSetting.Inch2:
                        return 10000;
                    default:
                        return 1;
                }
            }
        }

        /// <summary>
        /// 表示単位　移動量関連
        /// </summary>
        public int ConversionRatioMoveDistance
        {
            get
            {
                // Only the inch units scale single moves. Um and the degree units keep ratio 1
                // here even though ConversionRatioMove uses 10 for Um and Degree.
                switch (UnitSetting)
	            {
                    case AxisUnitSetting.Pulse:
                    case AxisUnitSetting.Um:
                    case AxisUnitSetting.Um2:
                    case AxisUnitSetting.Degree:
                    case AxisUnitSetting.Degree2:
                        return 1;
                    case AxisUnitSetting.Inch:
                    case AxisUnitSetting.Inch2:
                        return 10000;
                    default:
                        return 1;
                }
            }
        }
        #endregion
		#endregion

        #region 列挙
        #region [非公開]補助出力モード
        /// <summary>
        /// 補助出力モード
        /// </summary>
        public enum AuxiliaryOutputMode : int
        {
            /// <summary>
            /// 未使用
            /// </summary>
            Unused,
            /// <summary>
            /// ウィズモード
            /// </summary>
            WithMode,
            /// <summary>
            /// 遅延モード
            /// </summary>
            DelayMode,
        }
        #endregion

        #region [非公開]設定軸単位
        /// <summary>
        /// 設定軸単位
        /// </summary>
        public enum AxisUnitSetting : int
        {
            /// <summary>
            /// Each member has an explicit code, so an integer cast to this enum maps onto it
            /// directly. The ConversionRatio switches test the members, not the codes.
            /// </summary>
            Pulse = 0x0000,
            Um = 0x0100,
            Um2 = 0x0101,
            Inch = 0x0200,
            Inch2 = 0x0201,      
            Degree = 0x0300,
            Degree2 = 0x0301,
        }
        #endregion

        #region [非公開]移動量チェック動作
        /// <summary>
        /// 移動量チェック動作
        /// </summary>
        public enum CheckOperation : int
        {
            /// <summary>
            /// エラー
            /// </summary>
            Error,

            /// <summary>
            /// ワーニング
            /// </summary>
            Warning,

            /// <summary>
            /// しない
            /// </summary>
            Nothing,
        }
        #endregion

        #region [非公開]CW/CCW方向設定
        /// <summary>
        /// CW/CCW方向設定
        /// </summary>
        public enum CwCcwDirection : int
        {
            /// <summary>
            /// CW方向を＋方向とする
            /// </summary>
	        CwDirectionPlus = 0,

            /// <summary>
            /// CCW方向を＋方向とする
            /// </summary>
	        CcwDirectionPlus, 
        }
        #endregion

        #region [非公開]ソフトリミットによる、位置決め、原点復帰、ジョグ動作有効/無効
        /// <summary>
        /// ソフトリミットによる、位置決め、原点復帰、ジョグ動作有効/無効
        /// </summary>
        public enum EnabledDisabled : int
        {
            /// <summary>
            /// 有効
            /// </summary>
            Enabled,

            /// <summary>
            /// 無効
            /// </summary>
            Disabled,
        }
        #endregion

        #region [非公開]評価
        /// <summary>
        /// 評価
        /// </summary>
        public enum JudgementFlag : int
        {
            /// <summary>
            /// しない
            /// </summary>
            Disabled = 0,

            /// <summary>
            /// エラー
            /// </summary>
            Error = 1,

            /// <summary>
            ///  ワーニング
            /// </summary>
            Warning = 0x11, 
        }
        #endregion

        #region [非公開]速度評価値単位
        /// <summary>
        /// 速度評価値単位
        /// </summary>
        public enum JudgementValueUnit : int
        {
            /// <summary>
            ///  r/minを10で割った単位
            /// </summary>
            RpmDividedBy10 = 0,

            /// <summary>
            /// パルス/秒
            /// </summary>
            CommandUnitPerSecond, 
        }
        #endregion
        
        #region [非公開]制限有無
        /// <summary>
        /// トルクの制限有無
        /// </summary>
        public enum LimitEnabledFlag : int
        {
            /// <summary>
            /// なし
            /// </summary>
	        Disabled = 0x00,

            /// <summary>
            /// あり
            /// </summary>
	        Enabled, 
        }
        #endregion

        #region [非公開]リミットスイッチ連動方向
        /// <summary>
        /// リミットスイッチ連動方向
        /// </summary>
        public enum LimitSwitchConnetWay : int
        {
            /// <summary>
            /// 標準
            /// </summary>
	        Standard = 0,

            /// <summary>
            /// 逆向き
            /// </summary>
	        Reverse
        }
        #endregion

        #region [非公開] マッピングデータ型
        /// <summary>
        /// マッピングデータ型
        /// </summary>
        public enum MappingDataType : int
        {
            /// <summary>
            /// INTEGER8
            /// </summary>
            INTEGER8 = 2,

            /// <summary>
            /// INTEGER16
            /// </summary>
            INTEGER16,

            /// <summary>
            /// INTEGER32
            /// </summary>
            INTEGER32,

            /// <summary>
            /// UNSIGNED8
            /// </summary>
            UNSIGNED8,

            /// <summary>
            /// UNSIGNED16
            /// </summary>
            UNSIGNED16,

            /// <summary>
            /// UNSIGNED32
            /// </summary>
            UNSIGNED32,
        }
        #endregion

        #region [非公開]マッピングフラグ
        /// <summary>
        /// マッピングフラグ
        /// </summary>
        public enum MappingFlag : int
        {
            /// <summary>
            /// マッピング項目存在
            /// </summary>
            ExistMappingItem,

            /// <summary>
            /// マッピング項目無し
            /// </summary>
            NotExistMappingItem,

            /// <summary>
            /// 固定値
            /// </summary>
            FixedValue,
        }
        #endregion

        #region [非公開]移動方向
        /// <summary>
        /// 移動方向
        /// </summary>
        public enum MovementDirection : int
        {
            /// <summary>
            /// DirectionPlus is 0 and DirectionMinus follows as 1. TPointMovementDirection defaults
            /// to DirectionPlus.
            /// </summary>
            DirectionPlus = 0,
            DirectionMinus,
        }
        #endregion

        #region [非公開]PDO/SDO種別
        /// <summary>
        /// PDO/SDO種別
        /// </summary>
        public enum PdoSdoFlag : int
        {
            /// <summary>
            /// 指定無し
            /// </summary>
            None,
            
            /// <summary>
            /// PDO
            /// </summary>
            PDO,

            /// <summary>
            /// SDO
            /// </summary>
            SDO,
        }
        #endregion

        #region [非公開]R/Wフラグ
        /// <summary>
        /// R/Wフラグ
        /// </summary>
        public enum ReadWriteFlag : int
        {
            /// <summary>
            /// 指定無し
            /// </summary>
            None,
            
            /// <summary>
            /// 読み込み
            /// </summary>
            Read,

            /// <summary>
            /// 書き込み
            /// </summary>
            Write,

            /// <summary>
            /// 読み取り、書き込み
            /// </summary>
            ReadWrite,
        }
        #endregion

        #region [非公開]原点復帰コード
        /// <summary>
        /// 原点復帰コード
        /// </summary>
        public enum ReturnCode : int
        {
            /// <summary>
            /// DOGスイッチ(1)を使用
            /// </summary>
            Dog1 = 0,

            /// <summary>
            /// DOGスイッチ(2)を使用
            /// </summary> 
            Dog2,

            /// <summary>
            /// DOGスイッチ(3)を使用
            /// </summary>
            Dog3,

            /// <summary>
            /// DOGスイッチ(4)を使用
            /// </summary>
            Dog4 = 9,

            /// <summary>
            /// リミットスイッチ(1)を使用(DOGスイッチの立ち上がりで原点復帰を完了)
            /// </summary>
            Limit1 = 3,

            /// <summary>
            /// リミットスイッチ(2)を使用(DOGスイッチの立ち上がりで原点復帰を完了)
            /// </summary>
            Limit2,

            /// <summary>
            /// オリジンの立ち上がりで原点復帰を完了
            /// </summary>
            Origin,

            /// <summary>
            /// 接触停止1を使用
            /// </summary>
            ContactStopper1,

            /// <summary>
            /// 接触停止2を使用
            /// </summary>
            ContactStopper2,

            /// <summary>
            /// 原点なし
            /// </summary>
            DataSet
        }
        #endregion

        #region [非公開]原点復帰方向
        /// <summary>
        /// 原点復帰方向
        /// </summary>
        public enum ReturnDirection : int
        {
            /// <summary>
            /// LIMIT-
            /// </summary>
            LimitMinus = 0,

            /// <summary>
            /// LIMIT+
            /// </summary>
            LimitPlus,
        }
        #endregion

        #region [非公開]加減速方式
        /// <summary>
        /// 加減速方式
        /// </summary>
        public enum SpeedUpDownPattern : int
        {
            /// <summary>
            /// 直線
            /// </summary>
            StraightLine = 0,

            /// <summary>
            /// Ｓ字
            /// </summary>
            S_Shaped = 2,
        }
        #endregion

        #region [非公開]入力論理
        /// <summary>
        /// 入力論理
        /// </summary>
        public enum SwitchLogic : int
        {
            /// <summary>
            ///  Normal Open
            /// </summary>
            NormalOpen = 0,

            /// <summary>
            /// Normal Close
            /// </summary>
            NormalClose,
        }
        #endregion

        #region [非公開] テーブルの情報
        /// <summary>
        /// テーブルの情報
        /// </summary>
        public struct TPamameterIndexMapping
        {
            /// <summary>
            /// 名前
            /// </summary>
            public string name_Reference;

            /// <summary>
            /// 基準Index
            /// </summary>
			public UInt16 index_Reference;

            /// <summary>
            /// 基準SubIndex
            /// </summary>
			public UInt16 subIndex_Reference;

            /// <summary>
            /// 使用ビットの開始位置
            /// </summary>
			public UInt16 usedBitPosition_Reference;

            /// <summary>
            /// マッピングデータ型
            /// </summary>
			public MappingDataType dataType;

            /// <summary>
            /// R/Wフラグ
            /// </summary>
			public AxisParameter.ReadWriteFlag read_write;

            /// <summary>
            /// PDO/SDO種別
            /// </summary>
			public AxisParameter.PdoSdoFlag pdo_sdo;

            /// <summary>
            /// マッピングフラグ
            /// </summary>
			public AxisParameter.MappingFlag mappingFlag;

            /// <summary>
            /// 対応Index
            /// </summary>
			public UInt16 index_Compatible;

            /// <summary>
            /// 対応SubIndex
            /// </summary>
			public UInt16 subIndex_Compatible;

            /// <summary>
            /// 対応使用ビットの開始位置
            /// </summary>
			public UInt16 usedBitPosition_Compatible;

            /// <summary>
            /// 固定値
            /// </summary>
			public Decimal fixedValue;
        }
        #endregion
        #endregion

        #region 複製
        /// <summary>
        /// 複製を作成する
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy. Every field declared in this class is a value
            // type, so the copy's settings are independent, and inherited fields are copied the
            // same way. Comment and PositioningTableCount are not fields here; the copy reads them
            // through its own ParentAxis search.
            return (AxisParameter)this.MemberwiseClone();
        }
        #endregion

		#region デフォルト値初期化
        /// <summary>
        /// デフォルト値を設定する
        /// </summary>
		public void InitializeParameter()
		{
            // Scratch variables are reused for every key. The numeric ones and the enum seeds are
            // reset before most reads so that no value carries over from the previous key.
            String resultStr = string.Empty;
            String resultKey;
            Double resultDouble = 0;
            Int32 resultInt = 0;
            UInt16 resultUShort = 0;
            UInt32 resultUInt = 0;

            // 型が異なるものは個別に設定する
            AxisUnitSetting resultAxisUnitSetting;
            CwCcwDirection resultCwCcwDirection;
            EnabledDisabled resultEnabledDisabled;
            LimitSwitchConnetWay resultLimitSwitchConnetWay;
            SwitchLogic resultSwitchLogic;
            AuxiliaryOutputMode resultAuxiliaryOutputMode;
            CheckOperation resultCheckOperation;
            JudgementFlag resultJudgementFlag;
            JudgementValueUnit resultJudgementValueUnit;
            ReturnCode resultReturnCode;
            ReturnDirection resultReturnDirection;
            SpeedUpDownPattern resultSpeedUpDownPattern;
            LimitEnabledFlag resultLimitEnabledFlag;
            MovementDirection resultMovementDirection;

            // 軸入力パラメータ設定

            // コメント
            resultKey = COMMENT_KEY;
            // Every block follows the same pattern. It picks the key, seeds the scratch value,
            // passes it by ref to CommonFunc.GetInitialValue, and assigns through the property
            // only when the call returns true; a false return keeps the current value. Assigning
            // through setters applies floors such as those on PulseCount and MoveDistance, and
            // raises notifications.
            if (CommonFunc.GetInitialValue(resultKey, ref resultStr))
            {
                // Comment has no field of its own. This write reaches the owning Axis only if
                // ParentAxis already finds one; otherwise the setter drops it.
                this.Comment = resultStr;
            }

            // 位置決め繰返し回数
            resultKey = POSITIONING_REPEAT_COUNT_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.PositioningRepeatCount = resultInt;
            }

            // 単位設定
            resultKey = UNIT_SETTING_KEY;
            // Enum scratch values are seeded with -1, which matches no declared member of any enum
            // used in this method.
            resultAxisUnitSetting = (AxisUnitSetting)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultAxisUnitSetting))
            {
                // This assignment announces every Disp property. The later assignments set raw
                // values, so their order relative to this one does not change what is stored.
                this.UnitSetting = resultAxisUnitSetting;
            }

            // パルス数
            resultKey = PULSE_COUNT_KEY;
            resultUInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultUInt))
            {
                // A 0 read here becomes 1 through PulseCount's setter.
                this.PulseCount = resultUInt;
            }

            // 移動量
            resultKey = MOVE_DISTANCE_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                // A value of 0 or less read here becomes 1 through MoveDistance's setter.
                this.MoveDistance = resultInt;
            }

            // CW/CCW方向設定
            resultKey = CW_CCW_DIRECTION_SETTING_KEY;
            resultCwCcwDirection = (CwCcwDirection)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultCwCcwDirection))
            {
                this.CwCcwDirectionSetting = resultCwCcwDirection;
            }

            // リミットスイッチ
            resultKey = LIMIT_SWITCH_KEY;
            resultEnabledDisabled = (EnabledDisabled)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultEnabledDisabled))
            {
                this.LimitSwitch = resultEnabledDisabled;
            }

            // リミットスイッチ配線方向
            resultKey = LIMIT_SWITCH_CONNECTION_KEY;
            resultLimitSwitchConnetWay = (LimitSwitchConnetWay)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultLimitSwitchConnetWay))
            {
                this.LimitSwitchConnection = resultLimitSwitchConnetWay;
            }

            // リミット+入力論理
            resultKey = LIMIT_PLUS_LOGIC_KEY;
            resultSwitchLogic = (SwitchLogic)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultSwitchLogic))
            {
                this.LimitPlusLogic = resultSwitchLogic;
            }

            // リミット-入力論理
            resultKey = LIMIT_MINUS_LOGIC_KEY;
            resultSwitchLogic = (SwitchLogic)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultSwitchLogic))
            {
                this.LimitMinusLogic = resultSwitchLogic;
            }

            // 原点入力論理
            resultKey = ORIGIN_LOGIC_KEY;
            resultSwitchLogic = (SwitchLogic)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultSwitchLogic))
            {
                this.OriginLogic = resultSwitchLogic;
            }

            // 原点近傍入力論理
            resultKey = NEAR_ORIGIN_LOGIC_KEY;
            resultSwitchLogic = (SwitchLogic)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultSwitchLogic))
            {
                this.NearOriginLogic = resultSwitchLogic;
            }

            // ソフトリミットによる位置決め動作有効/無効
            resultKey = SOFT_LIMIT_POSITIONING_ENABLED_KEY;
            resultEnabledDisabled = (EnabledDisabled)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultEnabledDisabled))
            {
                this.SoftLimitPositioningEnabled = resultEnabledDisabled;
            }

            // ソフトリミットによる原点復帰動作有効/無効
            resultKey = SOFT_LIMIT_ORIGIN_RETURN_ENABLED_KEY;
            resultEnabledDisabled = (EnabledDisabled)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultEnabledDisabled))
            {
                this.SoftLimitOriginReturnEnabled = resultEnabledDisabled;
            }

            // ソフトリミットによるジョグ動作有効/無効
            resultKey = SOFT_LIMIT_JOG_ENABLED_KEY;
            resultEnabledDisabled = (EnabledDisabled)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultEnabledDisabled))
            {
                this.SoftLimitJogEnabled = resultEnabledDisabled;
            }

            // ソフトリミット+方向
            resultKey = SOFT_LIMIT_MAX_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                // Soft limits are loaded through the raw properties, not the Disp ones, so a
                // loaded number is stored unscaled whatever UnitSetting holds.
                this.SoftLimitMax = resultInt;
            }

            // ソフトリミット-方向
            resultKey = SOFT_LIMIT_MIN_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.SoftLimitMin = resultInt;
            }

            // 補助出力モード
            resultKey = AUXILIARY_OUTPUT_KEY;
            resultAuxiliaryOutputMode = (AuxiliaryOutputMode)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultAuxiliaryOutputMode))
            {
                this.AuxiliaryOutput = resultAuxiliaryOutputMode;
            }

            // 補助出力時間
            resultKey = AUXILIARY_OUTPUT_TIME_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.AuxiliaryOutputTime = resultInt;
            }

            // 遅延モード　補助出力遅延
            resultKey = AUXILIARY_OUTPUT_DELAY_RATIO_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.AuxiliaryOutputDelayRatio = resultInt;
            }

            // 移動量チェック動作
            resultKey = MOVE_DISTANCE_CHECK_OPERATION_KEY;
            resultCheckOperation = (CheckOperation)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultCheckOperation))
            {
                this.MoveDistanceCheckOperation = resultCheckOperation;
            }

            // 移動量チェック値
            resultKey = MOVE_DISTANCE_CHECK_PULSE_KEY;
            resultUInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultUInt))
            {
                this.MoveDistanceCheckPulse = resultUInt;
            }

            // 比較完了値チェック時間
            resultKey = COMPLETION_WIDTH_CHECKTIME_KEY;
            // resultUShort is used only here and still holds its initial 0. The UInt16 widens
            // implicitly to the uint property.
            if (CommonFunc.GetInitialValue(resultKey, ref resultUShort))
            {
                this.CompletionWidthCheckTime = resultUShort;
            }

            // 比較完了値
            resultKey = COMPLETION_WIDTH_KEY;
            resultUInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultUInt))
            {
                this.CompletionWidth = resultUInt;
            }

            // トルクによる判定
            resultKey = TORQUE_JUDGEMENT_FLAG_KEY;
            resultJudgementFlag = (JudgementFlag)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultJudgementFlag))
            {
                this.TorqueJudgementFlag = resultJudgementFlag;
            }

            // トルクによる判定値
            resultKey = TORQUE_JUDGEMENT_VALUE_KEY;
            resultDouble = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultDouble))
            {
                this.TorqueJudgementValue = resultDouble;
            }

            // 実速度による判定
            resultKey = ACTUAL_SPEED_JUDGEMENT_FLAG_KEY;
            resultJudgementFlag = (JudgementFlag)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultJudgementFlag))
            {
                this.ActualSpeedJudgementFlag = resultJudgementFlag;
            }

            // 実速度による判定値単位
            resultKey = ACTUAL_SPEED_JUDGEMENT_VALUE_UNIT_KEY;
            resultJudgementValueUnit = (JudgementValueUnit)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultJudgementValueUnit))
            {
                // The unit is loaded before the value. Both are stored raw, and each setter
                // re-announces ActualSpeedJudgementValueDisp.
                this.ActualSpeedJudgementValueUnit = resultJudgementValueUnit;
            }

            //  実速度による判定値
            resultKey = ACTUAL_SPEED_JUDGEMENT_VALUE_KEY;
            resultUInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultUInt))
            {
                this.ActualSpeedJudgementValue = resultUInt;
            }

            // 原点復帰コード
            resultKey = ORIGIN_RETURN_CODE_KEY;
            resultReturnCode = (ReturnCode)(-1);
            // For axes numbered above 100 the key is never consulted and the return code is forced
            // to DataSet. Because of the else-if, GetInitialValue is called only for normal axes.
            if (!IsNormalAxis)
            {
                this.OriginReturnCode = ReturnCode.DataSet;
            }
            else if (CommonFunc.GetInitialValue(resultKey, ref resultReturnCode))
            {
                this.OriginReturnCode = resultReturnCode;
            }

            // 接触停止トルク判定値
            resultKey = CONTACT_STOPPER_TORQUE_JUDGMENT_VALUE_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.ContactStopperTorqueJudgmentValue = resultInt;
            }

            // 接触停止判定時間
            resultKey = CONTACT_STOPPER_JUDGMENT_TIME_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.ContactStopperJudgmentTime = resultInt;
            }

            // 原点復帰方向
            resultKey = ORIGIN_RETURN_DIRECTION_KEY;
            resultReturnDirection = (ReturnDirection)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultReturnDirection))
            {
                this.OriginReturnDirection = resultReturnDirection;
            }

            // 増速時間
            resultKey = ORIGIN_RETURN_SPEED_UP_TIME_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.OriginReturnSpeedUpTime = resultInt;
            }
            // 減速時間
            resultKey = ORIGIN_RETURN_SPEED_DOWN_TIME_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.OriginReturnSpeedDownTime = resultInt;
            }
            // 目標速度
            resultKey = ORIGIN_RETURN_TARGET_SPEED_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                // A loaded target speed of 0 or less is stored as 1.
                this.OriginReturnTargetSpeed = resultInt;
            }
            // クリープ速度
            resultKey = ORIGIN_RETURN_CREEP_SPEED_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.OriginReturnCreepSpeed = resultInt;
            }
            // 原点復帰位置
            resultKey = ORIGIN_RETURN_POSITION_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.OriginReturnPosition = resultInt;
            }

            // 増減速パターン
            resultKey = JOG_SPEED_UP_DOWN_PATTERN_KEY;
            resultSpeedUpDownPattern = (SpeedUpDownPattern)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultSpeedUpDownPattern))
            {
                this.JogSpeedUpDownPattern = resultSpeedUpDownPattern;
            }

            // 増速時間
            resultKey = JOG_SPEED_UP_TIME_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.JogSpeedUpTime = resultInt;
            }

            // 減速時間
            resultKey = JOG_SPEED_DOWN_TIME_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.JogSpeedDownTime = resultInt;
            }

            // 目標速度
            resultKey = JOG_TARGET_SPEED_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                // As with the homing speeds, a loaded jog target speed of 0 or less is stored as
                // 1.
                this.JogTargetSpeed = resultInt;
            }

            // 移動量
            resultKey = INCHING_MOVE_DISTANCE_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                // The inching distance is stored as read, since its setter has no floor.
                this.InchingMoveDistance = resultInt;
            }

            // 非常停止減速時間
            resultKey = EMERGENCY_STOP_SPEED_DOWN_TIME_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.EmergencyStopSpeedDownTime = resultInt;
            }

            // リミット停止減速時間
            resultKey = LIMIT_STOP_SPEED_DOWN_TIME_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.LimitStopSpeedDownTime = resultInt;
            }

            // 偏差エラー減速時間
            resultKey = ERROR_STOP_SPEED_DOWN_TIME_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.ErrorStopSpeedDownTime = resultInt;
            }

            // 動作指定設定
            resultKey = JPOINT_OPERATION_SETTING_KEY;
            resultSpeedUpDownPattern = (SpeedUpDownPattern)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultSpeedUpDownPattern))
            {
                this.JPointOperationSetting = resultSpeedUpDownPattern;
            }

            // 増速時間
            resultKey = JPOINT_SPEED_UP_TIME_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.JPointSpeedUpTime = resultInt;
            }

            // 減速時間
            resultKey = JPOINT_SPEED_DOWN_TIME_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                this.JPointSpeedDownTime = resultInt;
            }

            // 目標速度
            resultKey = JPOINT_TARGET_SPEED_KEY;
            resultInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultInt))
            {
                // A loaded JPoint target speed of 0 or less is stored as 1.
                this.JPointTargetSpeed = resultInt;
            }

            // トルクランプon/off
            resultKey = TPOINT_TORQUE_RAMP_KEY;
            resultUInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultUInt))
            {
                this.TPointTorqueRamp = resultUInt;
            }

            // 移動方向
            resultKey = TPOINT_MOVEMENT_DIRECTION_KEY;
            resultMovementDirection = (MovementDirection)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultMovementDirection))
            {
                this.TPointMovementDirection = resultMovementDirection;
            }

            // 目標トルク
            resultKey = TPOINT_TARGET_TORQUE_KEY;
            resultDouble = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultDouble))
            {
                this.TPointTargetTorque = resultDouble;
            }
            
            // 制限有無
            resultKey = SPEED_LIMIT_FLAG_KEY;
            resultLimitEnabledFlag = (LimitEnabledFlag)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultLimitEnabledFlag))
            {
                this.SpeedLimitFlag = resultLimitEnabledFlag;
            }

            // 速度制限値
            resultKey = SPEED_LIMIT_KEY;
            resultUInt = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultUInt))
            {
                // The speed limit is assigned in raw units through SpeedLimit, so SpeedLimitDisp's
                // range check does not apply. The uint type already bounds the value.
                this.SpeedLimit = resultUInt;
            }

            // The two torque-limit keys are the public constants declared at the top of the class,
            // unlike the private keys used above.
            resultKey = TORQUE_LIMIT_FLAG_KEY;
            resultLimitEnabledFlag = (LimitEnabledFlag)(-1);
            if (CommonFunc.GetInitialValue(resultKey, ref resultLimitEnabledFlag))
            {
                this.TorqueLimitFlag = resultLimitEnabledFlag;
            }
            resultKey = TORQUE_LIMIT_KEY;
            resultDouble = 0;
            if (CommonFunc.GetInitialValue(resultKey, ref resultDouble))
            {
                this.TorqueLimit = resultDouble;
            }


            //	移動量チェック補正分子
            this.MoveDistanceCheckCorrectionMolecule = 1;
	
            //	移動量チェック補正分母
            this.MoveDistanceCheckCorrectionDenominator = 1;
	
            // 移動量チェックインターバル
            this.MoveDistanceCheckInterval = 0;
	
            // 起動速度
            this.StartUpSpeed = 0;

            // トルク制御コード
            this.TPointTorqueControlCode = 0;

            // 位置決めテーブル数
            this.PositioningTableCount = App.MAX_TABLE_COUNT;

			// By this point, after the keyed loads, the unconditional assignments above have reset
			// the correction ratio to 1/1, the check interval, the start-up speed and the torque
			// control code. PositioningTableCount has been given App.MAX_TABLE_COUNT, which takes
			// effect only when an owning Axis exists.
			return ;
		}
        #endregion

		/// <summary>
		/// Brings this axis up to date after the common monitor word size changes. It copies the
		/// size, pins the unit under Expansion, and then re-announces the dependent properties.
		/// </summary>
		public void UpdateMonitorValueSize()
		{
            // Mc共通設定にある情報を更新する
            this.MonitorValueSize = App.Doc.McCommon.MonitorValueSize;

            // Under Expansion the unit selector is disabled, so the unit is pinned to
            // RpmDividedBy10. Other sizes keep whichever unit was already chosen.
            if (App.Doc.McCommon.MonitorValueSize == McCommonSetting.ValueWordSize.Expansion)
            {
                this.ActualSpeedJudgementValueUnit = JudgementValueUnit.RpmDividedBy10;
            }

            // These six notifications repeat those the MonitorValueSize setter already raised.
            // They come after the possible unit change, so bindings read the final state.
            RaisePropertyChanged("MonitorValueSize");
            RaisePropertyChanged("MoveDistanceCheckPulse");
            RaisePropertyChanged("IsEnableActualSpeedJudgementValueUnit");
            RaisePropertyChanged("ActualSpeedJudgementValueUnit");
            RaisePropertyChanged("ActualSpeedJudgementValue");
            RaisePropertyChanged("ActualSpeedJudgementValueDisp");

			return ;
		}
	}
}
