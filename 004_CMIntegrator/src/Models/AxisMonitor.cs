/*
 * Holds the live state of one motion-control axis for data binding, and builds the list of axes
 * that a connected unit reports. Raw values come in through setters, which raise change
 * notifications for the display strings derived from them. Most of those string getters return
 * "********" when StatusType is InVisible and "--------" when it is NotConnected, so StatusType
 * must be kept current before any display shows data. The static CreateAxisMonitor reads the
 * unit's model code, its axis-group bitmaps and each axis's type word through the Mewtocol
 * wrappers, then appends one AxisMonitor per enabled axis. The FromUM, ToUM and InputRange helpers
 * use UnitCode to scale stored integers into display decimals and back, and give the input limits
 * for each unit code.
 */
using System;
using Livet;

namespace CMIntegrator.Models
{
    /// <summary>
    /// Each instance is independent and keeps its own fields. A new instance starts with statusType
    /// NotConnected, so every masked string shows dashes until StatusType is set.
    /// </summary>
    public class AxisMonitor : AxisBase
    {
        //速度倍率単位
        private const string SPEED_MAGNIFICATION_UNIT = " %";

        //実軸の最大数
        private const int REAL_AXIS_MAX_CNT = 64;
        //仮想軸の軸番号オフセット
        private const int VIRTUAL_AXIS_NO_OFFSET = 100;
        //軸ビットの総数
        private const int AXIS_BIT_CNT = 96;

        /// <summary>
        /// Leaves every field at its initializer: StatusType NotConnected, TeachingTableNo and
        /// StartTableNo 1, speed magnification 100, inching distance 1 and no interpolation group.
        /// </summary>
        public AxisMonitor()
        {
        }

        /// <summary>
        /// Leaves the interpolation fields at 0 and false, so IsEnablePositioningOperation is true
        /// for an axis built this way.
        /// </summary>
        public AxisMonitor(int no, string name) : base(no, name)
        {
        }

        /// <summary>
        /// CreateAxisMonitor calls this for both of its passes. Grouped entries pass group 1 to 32,
        /// the first-axis flag and the first axis number; ungrouped entries pass 0, false and 0.
        /// The values go through the property setters, so each one raises its own notification.
        /// </summary>
        public AxisMonitor(int p_no, string p_name, int p_interpolationGroupNo, bool p_isMasterofInterpolationGroup, int p_masterAxisNoOfInterpolationGroup)
            : base(p_no, p_name)
        {
            // A nonzero group number makes IsEnablePositioningOperation depend on
            // IsMasterOfInterpolationGroup.
            InterpolationGroupNo = p_interpolationGroupNo;
            IsMasterOfInterpolationGroup = p_isMasterofInterpolationGroup;
            InterpolationMasterAxisNo = p_masterAxisNoOfInterpolationGroup;
        }

        /// <summary>
        /// Plain auto-property with no change notification, so a binding does not see a later
        /// assignment unless it re-reads the value for another reason.
        /// </summary>
        public bool IsDecelerationStopRequesting { get; set; }
        #region ###プロパティ
        /// <summary>
        /// Back-reference to an owning view model. It is stored without a notification and is read
        /// only in the IsServoSwitchRequest setter.
        /// </summary>
        private ViewModel m_VM;
        public ViewModel VM
        {
            get { return m_VM; }
            set
            {
                // Assigning the same reference is a no-op. Null is accepted and turns off the
                // servo callback.
                if (m_VM == value) return;
                m_VM = value;
            }
        }
        /// <summary>
        /// Starts as dashes, so after StatusType leaves NotConnected the display still shows dashes
        /// until the first real value is written.
        /// </summary>
        private string m_strControlMode_Current = "--------";
        /// <summary>
        /// The getter checks InVisible before NotConnected, so InVisible wins. Only Running, Stop,
        /// Warning, Error or None show the stored text. The setter raises only this name; the
        /// StatusType setter raises it again when the mask changes.
        /// </summary>
        public string ControlMode_Current
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : m_strControlMode_Current;
            }
            set
            {
                if (m_strControlMode_Current == value) return;
                m_strControlMode_Current = value;
                RaisePropertyChanged("ControlMode_Current");
            }
        }
        /// <summary>
        /// Unlike most display strings here, this getter applies no status mask. It returns the
        /// stored text even while NotConnected or InVisible, and it is not in StatusType's refresh
        /// list.
        /// </summary>
        private string m_strSynchronizationGroup = "--------";
        public string SynchronizationGroup
        {
            get { return m_strSynchronizationGroup; }
            set
            {
                if (m_strSynchronizationGroup == value) return;
                m_strSynchronizationGroup = value;
                RaisePropertyChanged("SynchronizationGroup");
            }
        }
        /// <summary>
        /// Unmasked, the same as SynchronizationGroup, and also absent from StatusType's refresh
        /// list.
        /// </summary>
        private string m_strSynchronizationMode = "--------";
        public string SynchronizationMode
        {
            get { return m_strSynchronizationMode; }
            set
            {
                if (m_strSynchronizationMode == value) return;
                m_strSynchronizationMode = value;
                RaisePropertyChanged("SynchronizationMode");
            }
        }
        /// <summary>
        /// Masked display text for the synchronization master. The numeric
        /// SynchronizationMasterAxisNo is a separate field, and setting one does not change the
        /// other.
        /// </summary>
        private string m_SynchronizationMasterAxis = "--------";
        public string SynchronizationMasterAxis
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" :  m_SynchronizationMasterAxis;
            }
            set
            {
                if (m_SynchronizationMasterAxis == value) return;
                m_SynchronizationMasterAxis = value;
                RaisePropertyChanged("SynchronizationMasterAxis");
            }
        }

        /// <summary>
        /// Raw master axis number with no status mask. It starts at 0.
        /// </summary>
        private int m_SynchronizationMasterAxisNo = 0;
        public int SynchronizationMasterAxisNo
        {
            get { return m_SynchronizationMasterAxisNo; }
            set
            {
                if (m_SynchronizationMasterAxisNo == value) return;
                m_SynchronizationMasterAxisNo = value;
                RaisePropertyChanged("SynchronizationMasterAxisNo");
            }
        }

        /// <summary>
        /// Masked in the same InVisible-then-NotConnected order, and included in StatusType's
        /// refresh list.
        /// </summary>
        private string m_SynchronousOutput = "--------";
        public string SynchronousOutput
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : m_SynchronousOutput;
            }
            set
            {
                if (m_SynchronousOutput == value) return;
                m_SynchronousOutput = value;
                RaisePropertyChanged("SynchronousOutput");
            }
        }

        /// <summary>
        /// The setter also raises IsSynchronization, so any control bound to either member
        /// refreshes when this text changes.
        /// </summary>
        private string m_strSynchronizationStatus = "--------";
        public string SynchronizationStatus
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : m_strSynchronizationStatus;
            }
            set
            {
                if (m_strSynchronizationStatus == value) return;
                m_strSynchronizationStatus = value;
                RaisePropertyChanged("SynchronizationStatus");
                RaisePropertyChanged("IsSynchronization");
            }
        }


        /// <summary>
        /// Kept in its own field. Neither getter of the pair reads the other's field, so the text
        /// and the flag agree only when the caller sets both. Each setter raises both names.
        /// </summary>
        private bool m_IsSynchronization = false;
        public bool IsSynchronization
        {
            get { return m_IsSynchronization; }
            set
            {
                if (m_IsSynchronization == value) return;
                m_IsSynchronization = value;
                RaisePropertyChanged("SynchronizationStatus");
                RaisePropertyChanged("IsSynchronization");
            }
        }

        /// <summary>
        /// Raw flag with notification only on a real change.
        /// </summary>
        private bool m_IsSynchronizationSlave = false;
        public bool IsSynchronizationSlave
        {
            get { return m_IsSynchronizationSlave; }
            set
            {
                if (m_IsSynchronizationSlave == value) return;
                m_IsSynchronizationSlave = value;
                RaisePropertyChanged("IsSynchronizationSlave");
            }
        }

        /// <summary>
        /// Raw running table number. The setter raises only the derived TableNoStr and DispTableNo,
        /// not "TableNo" itself.
        /// </summary>
        private ushort m_numTableNo = 0;
        public ushort TableNo
        {
            get { return m_numTableNo; }
            set
            {
                if (m_numTableNo == value) return;
                m_numTableNo = value;
                RaisePropertyChanged("TableNoStr");
                RaisePropertyChanged("DispTableNo");
            }
        }
        /// <summary>
        /// When connected with table number 0 this shows "0", whereas DispTableNo shows dashes for
        /// the same value.
        /// </summary>
        public string TableNoStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

            return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : TableNo.ToString();
            }
        }

        /// <summary>
        /// Raw code. Only AuxiliaryOutputCodeStr is notified on change.
        /// </summary>
        private ushort m_numAuxiliaryOutputCode = 0;
        public ushort AuxiliaryOutputCode
        {
            get { return m_numAuxiliaryOutputCode; }
            set
            {
                if (m_numAuxiliaryOutputCode == value) return;
                m_numAuxiliaryOutputCode = value;
                RaisePropertyChanged("AuxiliaryOutputCodeStr");
            }
        }
        /// <summary>
        /// Masked decimal text of AuxiliaryOutputCode. For example, 5 while Running gives "5".
        /// </summary>
        public string AuxiliaryOutputCodeStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : AuxiliaryOutputCode.ToString();
            }
        }

        /// <summary>
        /// Raw current repeat count for the positioning table. Its masked text form is the next
        /// property.
        /// </summary>
        private ushort m_numPositioningTableRepeatCount_Current = 0;
        public ushort PositioningTableRepeatCount_Current
        {
            get { return m_numPositioningTableRepeatCount_Current; }
            set
            {
                if (m_numPositioningTableRepeatCount_Current == value) return;
                m_numPositioningTableRepeatCount_Current = value;
                RaisePropertyChanged("PositioningTableRepeatCount_CurrentStr");
            }
        }
        /// <summary>
        /// Masked decimal text. StatusType's refresh list includes it, so it switches to and from
        /// dashes on status changes.
        /// </summary>
        public string PositioningTableRepeatCount_CurrentStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ?
                    "--------" : PositioningTableRepeatCount_Current.ToString();
            }
        }

        /// <summary>
        /// Raw repeat count. Only its string form is notified.
        /// </summary>
        private ushort m_numPositioningRepeatCount = 0;
        public ushort PositioningRepeatCount
        {
            get { return m_numPositioningRepeatCount; }
            set
            {
                if (m_numPositioningRepeatCount == value) return;
                m_numPositioningRepeatCount = value;
                RaisePropertyChanged("PositioningRepeatCountStr");
            }
        }
        /// <summary>
        /// Reads the field directly instead of the property; the result is the same.
        /// </summary>
        public string PositioningRepeatCountStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : m_numPositioningRepeatCount.ToString();
            }
        }
        /// <summary>
        /// Raw present value. It is shown without unit scaling, unlike ConversionValue.
        /// </summary>
        private int m_numValue = 0;
        public int Value
        {
            get { return m_numValue; }
            set
            {
                if (m_numValue == value) return;
                m_numValue = value;
                RaisePropertyChanged("ValueStr");
            }
        }
        /// <summary>
        /// Masked plain integer text of Value, with no unit conversion.
        /// </summary>
        public string ValueStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : Value.ToString();
            }
        }
        /// <summary>
        /// Unlike the other setters, this one raises both derived strings even when the value is
        /// unchanged. Assigning the same value again therefore re-formats them, for example after
        /// UnitCode changes, because the UnitCode setter raises only Unit and UnitCode.
        /// </summary>
        private int m_numUnitConversionValue = 0;
        public int ConversionValue
        {
            get { return m_numUnitConversionValue; }
            set
            {
                if (m_numUnitConversionValue == value)
                {
                    RaisePropertyChanged("ConversionValueStr");
                    RaisePropertyChanged("ConversionValueStrWithUnit");
                    return;
                }
                m_numUnitConversionValue = value;
                RaisePropertyChanged("ConversionValueStr");
                RaisePropertyChanged("ConversionValueStrWithUnit");
            }
        }
        /// <summary>
        /// Formats at read time with the current UnitCode. For example, UnitCode 256 and
        /// ConversionValue -12345 give "-1234.5", and UnitCode 512 and 123456 give "1.23456".
        /// </summary>
        public string ConversionValueStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------"
                    : ConvertConversionValueFromUM(ConversionValue, UnitCode);
            }
        }
        /// <summary>
        /// Appends a space and the position unit name that CommonFunc returns for UnitCode. This
        /// name is not in StatusType's refresh list, so a status change alone does not re-read it.
        /// </summary>
        public string ConversionValueStrWithUnit
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------"
                    : ConvertConversionValueFromUM(ConversionValue, UnitCode)
                    + " " + CMIntegrator.Common.CommonFunc.getUnitNamePositionByOuterCD(UnitCode);
            }
        }
        /// <summary>
        /// Raw deviation. DeviationStr hides it for virtual axes.
        /// </summary>
        private int m_numDeviation = 0;
        public int Deviation
        {
            get { return m_numDeviation; }
            set
            {
                if (m_numDeviation == value) return;
                m_numDeviation = value;
                RaisePropertyChanged("DeviationStr");
            }
        }
        /// <summary>
        /// Raw torque command, stored as a double.
        /// </summary>
        private double m_dblTorqueDirective = 0;
        public double TorqueDirective
        {
            get { return m_dblTorqueDirective; }
            set
            {
                if (m_dblTorqueDirective == value) return;
                m_dblTorqueDirective = value;
                RaisePropertyChanged("TorqueDirectiveStr");
            }
        }
        /// <summary>
        /// Chooses between the half-word and two-word branches of ActualSpeedStrWithUnit, so both
        /// speed strings are raised when it changes.
        /// </summary>
        private McCommonSetting.ValueWordSize m_monitorValueSize = 0;
        public McCommonSetting.ValueWordSize MonitorValueSize
        {
            get { return m_monitorValueSize; }
            set
            {
                if (m_monitorValueSize == value) return;
                m_monitorValueSize = value;
                RaisePropertyChanged("ActualSpeedStr");
                RaisePropertyChanged("ActualSpeedStrWithUnit");
            }
        }
        /// <summary>
        /// Chooses whether the two-word speed is shown as rpm divided by 10 or scaled by UnitCode.
        /// </summary>
        private AxisParameter.JudgementValueUnit m_actualSpeedJudgementValueUnit = 0;
        public AxisParameter.JudgementValueUnit ActualSpeedJudgementValueUnit
        {
            get { return m_actualSpeedJudgementValueUnit; }
            set
            {
                if (m_actualSpeedJudgementValueUnit == value) return;
                m_actualSpeedJudgementValueUnit = value;
                RaisePropertyChanged("ActualSpeedStr");
                RaisePropertyChanged("ActualSpeedStrWithUnit");
            }
        }
        /// <summary>
        /// Half-word speed. It feeds ActualSpeedStr and the HalfWord branch of
        /// ActualSpeedStrWithUnit.
        /// </summary>
        private double m_dblActualSpeed = 0;
        public double ActualSpeed
        {
            get { return m_dblActualSpeed; }
            set
            {
                if (m_dblActualSpeed == value) return;
                m_dblActualSpeed = value;
                RaisePropertyChanged("ActualSpeedStr");
                RaisePropertyChanged("ActualSpeedStrWithUnit");
            }
        }
        /// <summary>
        /// Two-word speed. It is used only when MonitorValueSize is not HalfWord.
        /// </summary>
        private int m_numActualSpeed2Word = 0;
        public int ActualSpeed2Word
        {
            get { return m_numActualSpeed2Word; }
            set
            {
                if (m_numActualSpeed2Word == value) return;
                m_numActualSpeed2Word = value;
                RaisePropertyChanged("ActualSpeedStr");
                RaisePropertyChanged("ActualSpeedStrWithUnit");
            }
        }
        /// <summary>
        /// Checks in order: InVisible gives stars, NotConnected gives dashes, a virtual axis gives
        /// dashes, otherwise the integer text.
        /// </summary>
        public string DeviationStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }
                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : ((IsVirtualAxis == true) ? "--------" : m_numDeviation.ToString());
            }
        }
        /// <summary>
        /// Uses double.ToString() with no format, so the digits shown and the decimal separator
        /// follow the current culture. Virtual axes show dashes.
        /// </summary>
        public string TorqueDirectiveStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }
                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : ((IsVirtualAxis == true) ? "--------" : m_dblTorqueDirective.ToString());
            }
        }
        /// <summary>
        /// One decimal place with rounding. For example, 1499.96 becomes "1500.0". Virtual axes
        /// show dashes even while connected.
        /// </summary>
        public string ActualSpeedStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected
                    || IsVirtualAxis == true)
                    ? "--------" : m_dblActualSpeed.ToString("0.0");
            }
        }
        /// <summary>
        /// Has no InVisible check, so this string never shows stars. The first condition reduces to
        /// NotConnected or virtual: a connected virtual axis gives dashes, and a NotConnected real
        /// axis gives dashes too.
        /// </summary>
        public string ActualSpeedStrWithUnit
        {
            get
            {
                if ((StatusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected && IsVirtualAxis == false)
                    || IsVirtualAxis == true)
                {
                    return "--------";
                }

                // The half-word value is shown unscaled as rpm. For example, ActualSpeed 1500
                // gives "1500 rpm".
                if (MonitorValueSize == McCommonSetting.ValueWordSize.HalfWord)
                {
                    return ((decimal)ActualSpeed).ToString() + " rpm";
                }

                // With RpmDividedBy10, 1234 gives "123.4 rpm". Otherwise the value is scaled by
                // UnitCode: UnitCode 512 and 1500 give "1.500" followed by the per-second speed
                // unit name.
                return (ActualSpeedJudgementValueUnit == AxisParameter.JudgementValueUnit.RpmDividedBy10)
                    ? ((decimal)ActualSpeed2Word / 10).ToString("0.0") + " rpm"
                    : ConvertActualSpeed2WordFromUM(ActualSpeed2Word, UnitCode)
                        + " " + CMIntegrator.Common.CommonFunc.getUnitNameSpeedByOuterCDWithPerSecond(UnitCode);
            }
        }
        /// <summary>
        /// Raw connection flag. Nothing in this class reads it; the display masks follow StatusType
        /// instead.
        /// </summary>
        private bool m_isConnect = false;
        public bool IsConnect
        {
            get { return m_isConnect; }
            set
            {
                if (m_isConnect == value) return;
                m_isConnect = value;
                RaisePropertyChanged("IsConnect");
            }
        }
        /// <summary>
        /// Raw busy flag with notification only on change.
        /// </summary>
        private bool m_isBusy = false;
        public bool IsBusy
        {
            get { return m_isBusy; }
            set
            {
                if (m_isBusy == value) return;
                m_isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }
        /// <summary>
        /// Depends only on StatusType and IsEncorderAxis. The ErrorCode and WarningCode setters
        /// also raise "Status", but this getter does not read their fields. A StatusType value not
        /// listed in the switch keeps the initial dashes.
        /// </summary>
        public string Status
        {
            get
            {
                string retStr = "--------";
                switch (StatusType)
                {
                    case CMIntegrator.Common.CommonConst.AxisStatusTypes.None:
                        retStr = "--------";
                        break;
                    case CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected:
                        // Encoder axes show dashes for NotConnected, Stop and Warning, but keep
                        // the Running and Error texts.
                        if (IsEncorderAxis)
                        {
                            return "--------";
                        }
                        retStr = Properties.Resources.CM0000_00_00130;
                        break;
                    case CMIntegrator.Common.CommonConst.AxisStatusTypes.Running:
                        retStr = Properties.Resources.CM0000_00_00120;
                        break;
                    case CMIntegrator.Common.CommonConst.AxisStatusTypes.Stop:
                        if (IsEncorderAxis)
                        {
                            return "--------";
                        }
                        retStr = Properties.Resources.CM0000_00_00110;
                        break;
                    case CMIntegrator.Common.CommonConst.AxisStatusTypes.Warning:
                        if (IsEncorderAxis)
                        {
                            return "--------";
                        }
                        retStr = Properties.Resources.CM0000_00_00240;
                        break;
                    case CMIntegrator.Common.CommonConst.AxisStatusTypes.Error:
                        retStr = Properties.Resources.DM0000_04_00050;
                        break;
                    case CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible:    //ツールオペ画面NCNo切換時の現在サーボON状態用
                        retStr = "********";
                        break;
                }
                return retStr;
            }
        }

        /// <summary>
        /// The masking getters read this field directly. Its initial value NotConnected is why
        /// every masked string starts as dashes.
        /// </summary>
        private CMIntegrator.Common.CommonConst.AxisStatusTypes statusType = CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected;
        public CMIntegrator.Common.CommonConst.AxisStatusTypes StatusType
        {
            get { return statusType; }
            set
            {
                // Same value: nothing is raised.
                if (statusType == value) return;
                // Set to true when the previous state was anything other than NotConnected.
                bool old = false;
                if (statusType != CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected)
                {
                    old = true;
                }

                // StatusType and Status are always raised on a real change, before the broader
                // refresh below.
                statusType = value;
                RaisePropertyChanged("StatusType");
                RaisePropertyChanged("Status");
                // now stays false, and the second check also writes old. old therefore ends true
                // if either the previous or the new state is not NotConnected. A real change
                // always involves at least one such state, so the list below is raised on every
                // change of StatusType.
                bool now = false;
                if (statusType != CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected)
                {
                    old = true;
                }

                // Re-notifies every status-masked string so that bindings switch between stars,
                // dashes and live values. A new masked property needs its name added here, or it
                // will not refresh on a status change.
                if (old != now)
                {
                    RaisePropertyChanged("ControlMode_Current");
                    RaisePropertyChanged("SynchronizationMasterAxis");
                    RaisePropertyChanged("SynchronousOutput");
                    RaisePropertyChanged("SynchronizationStatus");
                    RaisePropertyChanged("TableNoStr");
                    RaisePropertyChanged("AuxiliaryOutputCodeStr");
                    RaisePropertyChanged("PositioningTableRepeatCount_CurrentStr");
                    RaisePropertyChanged("ValueStr");
                    RaisePropertyChanged("ConversionValueStr");
                    RaisePropertyChanged("DeviationStr");
                    RaisePropertyChanged("TorqueDirectiveStr");
                    RaisePropertyChanged("ActualSpeedStr");
                    RaisePropertyChanged("ActualSpeedStrWithUnit");
                    RaisePropertyChanged("Status");
                    RaisePropertyChanged("ErrorCode");
                    RaisePropertyChanged("WarningCode");
                    RaisePropertyChanged("Unit");
                    RaisePropertyChanged("JOGTargetSpeedStr");
                    RaisePropertyChanged("SpeedMagnificationStr");
                    RaisePropertyChanged("OriginReturnMode");
                    RaisePropertyChanged("DispTableNo");
                    RaisePropertyChanged("PositioningRepeatCountStr");
                    RaisePropertyChanged("StartTableNoStr");
                    RaisePropertyChanged("DispTeachingTableNo");
                    RaisePropertyChanged("InchingMoveDistanceStr");
                }
            }
        }
        /// <summary>
        /// Masked like the other display strings. The stored code starts as dashes.
        /// </summary>
        private string m_strErrorCode = "--------";
        public string ErrorCode
        {
            get {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : m_strErrorCode; }
            set
            {
                if (m_strErrorCode == value) return;
                m_strErrorCode = value;
                // Also raises Status, although Status is computed from StatusType alone.
                RaisePropertyChanged("ErrorCode");
                RaisePropertyChanged("Status");
            }
        }
        /// <summary>
        /// Masked the same way as ErrorCode. Its setter also raises Status.
        /// </summary>
        private string m_strWarningCode = "--------";
        public string WarningCode
        {
            get {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : m_strWarningCode; }
            set
            {
                if (m_strWarningCode == value) return;
                m_strWarningCode = value;
                RaisePropertyChanged("WarningCode");
                RaisePropertyChanged("Status");
            }
        }
        /// <summary>
        /// Read by DeviationStr, TorqueDirectiveStr and both speed strings, but the setter raises
        /// only its own name. Those strings show the new flag only when they are next notified, for
        /// example through a StatusType change.
        /// </summary>
        private bool m_bolIsVirtualAxis = false;
        public bool IsVirtualAxis
        {
            get { return m_bolIsVirtualAxis; }
            set
            {
                if (m_bolIsVirtualAxis == value) return;
                m_bolIsVirtualAxis = value;
                RaisePropertyChanged("IsVirtualAxis");
            }
        }
        /// <summary>
        /// Read by Status to hide the Stop, Warning and NotConnected texts. CreateAxisMonitor uses
        /// the separate type-word flags and does not set this property.
        /// </summary>
        private bool m_bolEncorderAxis = false;
        public bool IsEncorderAxis
        {
            get { return m_bolEncorderAxis; }
            set
            {
                if (m_bolEncorderAxis == value) return;
                m_bolEncorderAxis = value;
                RaisePropertyChanged("IsEncorderAxis");
            }
        }
        /// <summary>
        /// Raw enable flag with notification only on change.
        /// </summary>
        private bool m_isEnabledChangeSynchronization = false;
        public bool IsEnabledChangeSynchronization
        {
            get { return m_isEnabledChangeSynchronization; }
            set
            {
                if (m_isEnabledChangeSynchronization == value) return;
                m_isEnabledChangeSynchronization = value;
                RaisePropertyChanged("IsEnabledChangeSynchronization");
            }
        }
        /// <summary>
        /// Selects the scale for every FromUM/ToUM conversion. The setter raises only Unit and
        /// UnitCode; converted strings such as ConversionValueStr and JOGTargetSpeedStr update when
        /// their own values are notified.
        /// </summary>
        private ushort m_UnitCode = 0;
        public ushort UnitCode 
        {
            get { return m_UnitCode; }
            set
            {
                if (m_UnitCode == value) return;
                m_UnitCode = value;
                RaisePropertyChanged("Unit");
                RaisePropertyChanged("UnitCode");
            }

        }

        /// <summary>
        /// Free text set by the caller, separate from UnitCode, and not status-masked. Its setter
        /// also raises UnitCode so that paired bindings refresh together.
        /// </summary>
        private string m_strUnit = "--------";
        public string Unit
        {
            get {
                return m_strUnit;
            }
            set
            {
                if (m_strUnit == value) return;
                m_strUnit = value;
                RaisePropertyChanged("Unit");
                RaisePropertyChanged("UnitCode");
            }
        }
        /// <summary>
        /// Raw origin coordinate with no display property. ConvertOriginCoordinateFromUM formats it
        /// on request.
        /// </summary>
        private int m_OriginCoordinate;
        public int OriginCoordinate
        {
            get { return m_OriginCoordinate; }
            set
            {
                if (m_OriginCoordinate == value) { return; }
                m_OriginCoordinate = value;
                RaisePropertyChanged("OriginCoordinate");
            }
        }

        /// <summary>
        /// Masked and included in StatusType's refresh list.
        /// </summary>
        private string m_strOriginReturnMode = "--------";
        public string OriginReturnMode
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : m_strOriginReturnMode;
            }
            set
            {
                if (m_strOriginReturnMode == value) return;
                m_strOriginReturnMode = value;
                RaisePropertyChanged("OriginReturnMode");
            }
        }
        /// <summary>
        /// Also raises IsEnableInchingStop, because that property simply returns IsStart.
        /// </summary>
        private bool m_isStart = false;
        public bool IsStart
        {
            get { return m_isStart; }
            set
            {
                if (m_isStart == value) return;
                m_isStart = value;
                RaisePropertyChanged("IsStart");
                RaisePropertyChanged("IsEnableInchingStop");
            }
        }
       
        /// <summary>
        /// Starts true, so start is enabled until a caller clears it.
        /// </summary>
        private bool m_isEnableStart = true;
        public bool IsEnableStart
        {
            get { return m_isEnableStart; }
            set
            {
                if (m_isEnableStart == value) return;
                m_isEnableStart = value;
                RaisePropertyChanged("IsEnableStart");
            }
        }

        //ツールオペ用
        public string DispTableNo
        {
            // Like TableNoStr, but table 0 shows dashes while connected. TableNo's setter raises
            // this name.
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected)
                {
                    return "--------";
                }

                return (TableNo == 0) ? "--------" : TableNo.ToString();
            }
        }

        //実行タブ用
        private int m_numTeachingTableNo = 1;
        /// <summary>
        /// Starts at 1. Its setter raises both the raw name and the display text.
        /// </summary>
        public int TeachingTableNo
        {
            get { return m_numTeachingTableNo; }
            set
            {
                if (m_numTeachingTableNo == value) return;
                m_numTeachingTableNo = value;
                RaisePropertyChanged("TeachingTableNo");
                RaisePropertyChanged("DispTeachingTableNo");
            }
        }
        /// <summary>
        /// Masked decimal text of TeachingTableNo. It is in StatusType's refresh list.
        /// </summary>
        public string DispTeachingTableNo
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected)
                    ? "--------" : TeachingTableNo.ToString();
            }
        }
        /// <summary>
        /// Starts at 1. Only the string form is notified on change.
        /// </summary>
        private ushort m_intStartTableNo = 1;
        public ushort StartTableNo
        {
            get { return m_intStartTableNo; }
            set
            {
                if (m_intStartTableNo == value) return;
                m_intStartTableNo = value;
                RaisePropertyChanged("StartTableNoStr");
            }
        }
        /// <summary>
        /// Masked decimal text of StartTableNo.
        /// </summary>
        public string StartTableNoStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" : StartTableNo.ToString(); 
            }
        }
        /// <summary>
        /// Raw JOG target speed as an unsigned stored integer. Its display uses the speed scale
        /// table, not the position table.
        /// </summary>
        private uint m_intJOGTargetSpeed;
        public uint JOGTargetSpeed
        {
            get { return m_intJOGTargetSpeed; }
            set
            {
                if (m_intJOGTargetSpeed == value) return;
                m_intJOGTargetSpeed = value;
                RaisePropertyChanged("JOGTargetSpeedStr");
            }
        }
        /// <summary>
        /// For example, UnitCode 512 and 2500 give "2.500", and UnitCode 256 and 2500 give "2500",
        /// because 256 is unscaled for speeds.
        /// </summary>
        public string JOGTargetSpeedStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }
                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------" 
                    : ConvertJOGTargetSpeedFromUM(JOGTargetSpeed, UnitCode);
            }
        }
        /// <summary>
        /// The setter also raises ToolServoStatus, the text derived from it.
        /// </summary>
        private bool m_bolOnToolServo = false;
        public bool OnToolServo
        {
            get { return m_bolOnToolServo; }
            set
            {
                if (m_bolOnToolServo == value) return;
                m_bolOnToolServo = value;
                RaisePropertyChanged("OnToolServo");
                RaisePropertyChanged("ToolServoStatus");
            }
        }
        /// <summary>
        /// Raw ready flag with notification only on change.
        /// </summary>
        private bool m_isServoReady;
        public bool IsServoReady
        {
            get { return m_isServoReady; }
            set
            {
                if (m_isServoReady == value) return;
                m_isServoReady = value;
                RaisePropertyChanged("IsServoReady");
            }
        }
        /// <summary>
        /// Not status-masked. It shows "ON" or "OFF" even while NotConnected.
        /// </summary>
        public string ToolServoStatus
        {
            get
            {
                return m_bolOnToolServo ? "ON" : "OFF";
            }
        }


        //通常タブ用
        private ushort m_speedMagnification = (ushort)100;
        /// <summary>
        /// The backing field starts at 100, so a connected axis shows "100 %" until it is changed.
        /// </summary>
        public string SpeedMagnificationStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected) ? "--------"
                    : m_speedMagnification.ToString() + SPEED_MAGNIFICATION_UNIT;
            }
            // Accepts the text form of the display. An unparsable value or one outside 0 to 65535
            // is ignored without any notification.
            set
            {
                // Removes only the exact " %" suffix with its leading space. "150 %" becomes
                // "150", while "150%" keeps the percent sign, fails to parse and is ignored.
                string val = value.Replace(SPEED_MAGNIFICATION_UNIT, string.Empty);
                ushort retUshort = 0;
                if (!UInt16.TryParse(val, out retUshort)) return;
                if (m_speedMagnification == retUshort) return;
                m_speedMagnification = retUshort;
                // Raises the numeric name as well, since SpeedMagnification has no setter of its
                // own.
                RaisePropertyChanged("SpeedMagnification");
                RaisePropertyChanged("SpeedMagnificationStr");
            }
        }
        /// <summary>
        /// Read-only view of the same field. It changes only through the SpeedMagnificationStr
        /// setter.
        /// </summary>
        public ushort SpeedMagnification
        {
            get
            {
                return m_speedMagnification;
            }
        }
        private string m_comment = string.Empty;//号機名コメント(ModbusTCPIPで読み出し)
        public string Comment 
        {
            get { return m_comment; }
            set
            {
                if (m_comment == value) return;
                m_comment = value;
                RaisePropertyChanged("Comment");
            }
        }
        
        //ToolOpeで使用する可能性があるが念のため
        private int inchingMoveDistance = 1;
        /// <summary>
        /// Raw distance starting at 1. Its display string shows it unscaled;
        /// ConvertInchingMoveDistanceFromUM is separate.
        /// </summary>
        public int InchingMoveDistance
        {
            get
            {
                return inchingMoveDistance;
            }
            set
            {
                if (this.inchingMoveDistance == value) return;
                this.inchingMoveDistance = value;
                RaisePropertyChanged("InchingMoveDistanceStr");
            }
        }
        /// <summary>
        /// Masked plain integer text. It is not converted by UnitCode.
        /// </summary>
        public string InchingMoveDistanceStr
        {
            get
            {
                if (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.InVisible)
                {
                    return "********";
                }

                return (this.statusType == CMIntegrator.Common.CommonConst.AxisStatusTypes.NotConnected)
                    ? "--------" : inchingMoveDistance.ToString();
            }
        }

        /// <summary>
        /// Raw flag with notification only on change.
        /// </summary>
        private bool m_isInching = false;
        public bool IsInching
        {
            get { return m_isInching; }
            set
            {
                if (m_isInching == value) return;
                m_isInching = value;
                RaisePropertyChanged("IsInching");
            }
        }

        private int m_interpolationGroupNo = 0;     //補間グループ指定値(補間グループ設定されている場合１以上の値となる。補間グループ設定されていない場合０)
        /// <summary>
        /// The constructor's group argument ends up here. CreateAxisMonitor passes 1 to 32 for
        /// grouped axes and 0 otherwise.
        /// </summary>
        public int InterpolationGroupNo
        {
            get { return m_interpolationGroupNo; }
            set
            {
                if (m_interpolationGroupNo == value) return;
                m_interpolationGroupNo = value;
                RaisePropertyChanged("InterpolationGroupNo");
            }
        }
        private int m_interpolationMasterAxisNo = 0;    //所属する補間グループのマスター軸
        /// <summary>
        /// For grouped axes, CreateAxisMonitor sets this to the first qualifying axis number found
        /// in the group.
        /// </summary>
        public int InterpolationMasterAxisNo
        {
            get { return m_interpolationMasterAxisNo; }
            set
            {
                if (m_interpolationMasterAxisNo == value) return;
                m_interpolationMasterAxisNo = value;
                RaisePropertyChanged("InterpolationMasterAxisNo");
            }
        }
        private bool m_isMasterOfInterpolationGroup = false;    //所属する補間グループのマスター軸か
        /// <summary>
        /// True only for the first qualifying axis of a group in CreateAxisMonitor.
        /// </summary>
        public bool IsMasterOfInterpolationGroup
        {
            get { return m_isMasterOfInterpolationGroup; }
            set
            {
                if (m_isMasterOfInterpolationGroup == value) return;
                m_isMasterOfInterpolationGroup = value;
                RaisePropertyChanged("IsMasterOfInterpolationGroup");
            }
        }

        /// <summary>
        /// Computed on each read with a non-short-circuit OR. It is true for an ungrouped axis or a
        /// group master; for example, group 3 and not master gives false.
        /// </summary>
        public bool IsEnablePositioningOperation => (this.m_interpolationGroupNo == 0) | (this.m_isMasterOfInterpolationGroup);
        /// <summary>
        /// Mirrors IsStart, whose setter raises this name.
        /// </summary>
        public bool IsEnableInchingStop => IsStart;

        private bool m_IsServoSwitchRequest = false;
        public bool IsServoSwitchRequest
        {
            get { return m_IsServoSwitchRequest; }
            set
            {
                // Nothing happens on an unchanged value, so the view model callback below runs
                // only on a real change.
                if (m_IsServoSwitchRequest == value)
                {
                    return;
                }
                m_IsServoSwitchRequest = value;
                RaisePropertyChanged("IsServoSwitchRequest");
                //サーボを点灯させたとき、弾かれた軸を再度表示させるために呼び出し。
                if (VM != null && VM.GetType() == typeof(ViewModels.ToolOperationServoViewModel))
                {
                    (VM as ViewModels.ToolOperationServoViewModel).CheckAllSelectAxies();
                }
            }
        }
        /// <summary>
        /// 出力用軸一覧作成
        /// </summary>
        /// <param name="p_axislist">[OUT]軸一覧</param>
        /// <param name="p_noTargetVirtualAxis">[IN]TRUE:実体のみの軸のみ取得、FALSE：実体軸、仮想軸を軸を取得</param>
        /// <param name="p_noTargetEncorderAxis">[IN]TRUE:エンコーダ軸を除外、FALSE：エンコーダ軸も取得</param>
        /// <returns></returns>
        public static bool CreateAxisMonitor(ref AxisMonitorList p_axislist
            , bool p_noTargetVirtualAxis = false, bool p_noTargetEncorderAxis = false)
        {
            // A null list is replaced with a new one, which the ref parameter hands back. An
            // existing list keeps its entries and is appended to.
            if (p_axislist == null)
            {
                p_axislist = new AxisMonitorList();
            }
            // Reused for two reads. The second read replaces what the first returned.
            short[] rdData;

            int ret = 0;
            short unitKisyuCd = 0;

            //通信番号/形名コード取得
            ret = Common.MewtocolManager.MewCommMemReadOnly(TDATAMONITOR_ADRESS.TSYSINFO_UNIT_KISYU_CD_ADDRESS,
                                            TDATAMONITOR_ADRESS.TSYSINFO_UNIT_KISYU_CD_ADDRESS, out rdData);
            // On a failed first read, the method returns false before anything is appended.
            if (ret != 0) { return false; }
            // Taken before the next call overwrites rdData. Only the first word is used.
            unitKisyuCd = rdData[0];

            // Reads 6 × (32 + 1) = 198 words: 32 group blocks of six words, followed by one extra
            // block that the second pass uses.
            ret = Common.MewtocolManager.MewCommMemReadOnly(TDATAMONITOR_ADRESS.AXISGROUP_INITIAL_ADDRESS,
                                            TDATAMONITOR_ADRESS.AXISGROUP_UNIT_TOTAL_WORD_CNT
                                            * (TDATAMONITOR_ADRESS.AXISGROUP_MAX_GROUP_CNT + 1), out rdData);

            // One flag per axis bit. The value 1 marks an encoder axis, which gets the "(E)"
            // suffix and can be excluded in the second pass.
            short[] int_encorderFlags = new short[AXIS_BIT_CNT];

            int moniDeviceCount = 0;
            int readStartIndex = 0;
            int moni_num = 0;


            Common.WrapMewtocolDLL.TMEWCOM7_MONI Monitor_Size = new Common.WrapMewtocolDLL.TMEWCOM7_MONI();
            // 128 device slots are allocated; the loop below fills the first 96.
            Monitor_Size.dev2 = new Common.WrapMewtocolDLL.TDEV27[128];

            moni_num = 0;

            // Registers one two-word monitor device per axis bit, at the axis's 32-word record
            // plus AXISTYPE. For example, bit 2 reads from 9792 + 64 + 19 = 9875.
            for (int i = 0; i < AXIS_BIT_CNT; i++)
            {
                readStartIndex = TDATAMONITOR_ADRESS.AXISMONITOR_INITIAL_ADDRESS
                                + TDATAMONITOR_ADRESS.AXISMONITOR_AXIS_UNIT_WORD_CNT * i
                                + TDATAMONITOR_ADRESS.AXISTYPE;
                // The running slot number ties slot k to axis bit k. moniDeviceCount, passed by
                // reference, becomes the batch size below.
                Common.MewtocolManager.setMoniDevice(App.SLOT_NO, moni_num++, readStartIndex, 2, ref Monitor_Size, ref moniDeviceCount);
            }

            // The size must be set before RecGoMonitorData, which reads the registered devices in
            // one batch.
            Monitor_Size.i_size = moniDeviceCount;
            Common.MewtocolManager.RecGoMonitorData(ref Monitor_Size);
            if (ret != 0) { return false; }
            // Reset so the read-back uses the same slot numbers in the same order as registration.
            moni_num = 0;

            for (int i = 0; i < AXIS_BIT_CNT; i++)
            {
                // Slot k becomes the encoder flag of bit k.
                int_encorderFlags[i] = (short)Common.MewtocolManager.getMoniData(moni_num++, ref Monitor_Size);
            }


            short tmpMaxRealAxisNo = 0;
            // An unknown model code returns false. Nothing has been appended yet, so the list is
            // left as it was.
            if (!Common.CommonConst.UNIT_MAXAXISNO_REAL_DICTIONARY.TryGetValue(unitKisyuCd, out tmpMaxRealAxisNo))
            {
                return false;
            }
            short tmpMaxVirtualAxisNo = 0;
            if (!Common.CommonConst.UNIT_MAXAXISNO_VIRTUAL_DICTIONARY.TryGetValue(unitKisyuCd, out tmpMaxVirtualAxisNo))
            {
                return false;
            }


            // Six words give 96 bits, one per axis bit, the same as AXIS_BIT_CNT.
            short[] axisAmpStatus = new short[TDATAMONITOR_ADRESS.AXISGROUP_UNIT_TOTAL_WORD_CNT];

            // First pass: one bitmap per axis group, with groups numbered 1 to 32 in names and
            // entries.
            for (int unit = 0; unit < TDATAMONITOR_ADRESS.AXISGROUP_MAX_GROUP_CNT; unit++)
            /* 32ユニットループ */
            {
                // Group n occupies words 6n to 6n + 5. For example, group index 3 copies words 18
                // to 23.
                Array.Copy(rdData, (unit) * TDATAMONITOR_ADRESS.AXISGROUP_UNIT_TOTAL_WORD_CNT,
                            axisAmpStatus, 0, TDATAMONITOR_ADRESS.AXISGROUP_UNIT_TOTAL_WORD_CNT);

                // Stays true until the first axis of this group that passes the model check has
                // been taken. That axis becomes the master, and its number is stored in
                // firstAxisNo.
                bool isFirstAxis = true;        //True..軸グループ内の先頭軸の軸番号取得済
                int firstAxisNo = 0;            //軸グループ内の先頭軸の軸番号

                //バッファ番号0～95の番号分ループ
                for (int i = 0; i < AXIS_BIT_CNT; i++)
                {
                    int axisNo = 0;
                    string noStr = string.Empty;
                    string strGroupNo = string.Format(Properties.Resources.CM6001_00_00010, unit + 1);

                    bool isVirtualAxis = false;
                    bool isOkNcAxisNo = false;

                    // Bit i set means axis bit i belongs to this group.
                    if (Common.CommonFunc.checkBitFlag(axisAmpStatus, (UInt16)i))
                    {
                        // Bits 0 to 63 are real axes numbered 1 to 64.
                        if (i < REAL_AXIS_MAX_CNT)
                        {
                            axisNo = i + 1;
                            noStr = string.Format(Properties.Resources.CM0000_00_00230, axisNo);
                            isVirtualAxis = false;

                            // For example, with a model maximum of 16, bits 16 to 63 (axes 17 to
                            // 64) are skipped.
                            if (axisNo <= tmpMaxRealAxisNo)
                            {
                                isOkNcAxisNo = true;
                            }
                        }
                        else
                        {
                            // Bits 64 to 95 become axis numbers 101 to 132. For example, bit 64
                            // gives 101, and the label shows 101 − 100 = 1.
                            axisNo = i + 1 - REAL_AXIS_MAX_CNT + VIRTUAL_AXIS_NO_OFFSET;
                            noStr = string.Format(Properties.Resources.CM6003_00_00090, axisNo - VIRTUAL_AXIS_NO_OFFSET);
                            isVirtualAxis = true;

                            // The model's virtual maximum is compared after adding the same
                            // offset.
                            if (axisNo <= (tmpMaxVirtualAxisNo + VIRTUAL_AXIS_NO_OFFSET))
                            {
                                isOkNcAxisNo = true;
                            }
                        }

                        //取得した軸Noの方がNC搭載ユニットの最大軸Noよりも大きい場合は、登録対象としない
                        if (isOkNcAxisNo == true)
                        {
                            // The master is chosen before the virtual filter below. If
                            // p_noTargetVirtualAxis drops a virtual first axis, later members
                            // still name it as master and none of the added entries carries the
                            // master flag.
                            if (isFirstAxis == true)
                            {
                                firstAxisNo = axisNo;
                            }

                            // Reduces to: virtual axes are not being excluded, or this axis is
                            // real.
                            if (p_noTargetVirtualAxis == false
                                || (p_noTargetVirtualAxis == true && (isVirtualAxis == false)))
                            {
                                // The name gets the formatted group label in brackets. Encoder
                                // flags are not consulted in this pass.
                                p_axislist.Add(new AxisMonitor(axisNo, noStr + "[" + strGroupNo + "]", unit + 1, isFirstAxis, firstAxisNo));
                            }

                            // From here on, later axes in this group are added as non-masters with
                            // firstAxisNo as their master.
                            if (isFirstAxis == true)
                            {
                                isFirstAxis = false;
                            }
                        }//NC搭載ユニットに搭載された軸のみを対象とする
                    }//*****離散値レジスタ　チェックビットON
                }
            }


            // Second pass: the extra block at word 32 × 6 = 192, the last six words read.
            Array.Copy(rdData, TDATAMONITOR_ADRESS.AXISGROUP_MAX_GROUP_CNT
                                                * TDATAMONITOR_ADRESS.AXISGROUP_UNIT_TOTAL_WORD_CNT, axisAmpStatus, 0,
                                        TDATAMONITOR_ADRESS.AXISGROUP_UNIT_TOTAL_WORD_CNT);
            // Same bit-to-axis numbering as the first pass, but the entries carry no group.
            for (int bitno = 0; bitno < AXIS_BIT_CNT; bitno++)
            {
                int axisNo = 0;     //軸NO
                string strAxisName = string.Empty;    //軸名

                bool isVirtualAxis = false;     //true..仮想軸   false..実体軸
                bool isOkNcAxisNo = false;  // true..ﾕﾆｯﾄが対象としている軸 false..無い軸



                if (Common.CommonFunc.checkBitFlag(axisAmpStatus, (UInt16)bitno))  //離散値レジスタ　チェックビットON
                {
                    if (bitno < REAL_AXIS_MAX_CNT)
                    {
                        axisNo = bitno + 1;
                        // Encoder axes get the "(E)" suffix on the same formatted name.
                        if (int_encorderFlags[bitno] == 1)//エンコーダ軸の場合
                        {
                            strAxisName = string.Format(Properties.Resources.CM0000_00_00230,
                                                                axisNo) + "(E)";
                        }
                        else
                        {
                            strAxisName = string.Format(Properties.Resources.CM0000_00_00230,
                                                                axisNo);
                        }

                        isVirtualAxis = false;
                        if (axisNo <= tmpMaxRealAxisNo)
                        {
                            isOkNcAxisNo = true;
                        }
                    }
                    else
                    {
                        axisNo = bitno + 1 - REAL_AXIS_MAX_CNT + VIRTUAL_AXIS_NO_OFFSET;
                        if (int_encorderFlags[bitno] == 1)//エンコーダ軸の場合
                        {
                            strAxisName = string.Format(Properties.Resources.CM6003_00_00090,
                                                                                (axisNo - VIRTUAL_AXIS_NO_OFFSET)) + "(E)";
                        }
                        else
                        {
                            strAxisName = string.Format(Properties.Resources.CM6003_00_00090,
                                                                                (axisNo - VIRTUAL_AXIS_NO_OFFSET));
                        }

                        isVirtualAxis = true;
                        if (axisNo <= (tmpMaxVirtualAxisNo + VIRTUAL_AXIS_NO_OFFSET))
                        {
                            isOkNcAxisNo = true;
                        }
                    }

                    //NC搭載ユニットに搭載された軸のみを対象とする
                    if (isOkNcAxisNo == true)
                    {
                        // With p_noTargetEncorderAxis set, axes whose type flag is 1 are skipped;
                        // any other flag value is kept.
                        if (p_noTargetEncorderAxis == false || int_encorderFlags[bitno] != 1)
                        {
                            if (p_noTargetVirtualAxis == false
                            || (p_noTargetVirtualAxis == true && (isVirtualAxis == false)))
                            {
                                // Group 0 and no master make IsEnablePositioningOperation true for
                                // these entries.
                                p_axislist.Add(new AxisMonitor(axisNo, strAxisName, 0, false, 0));
                            }
                        }
                    }
                }//********離散値レジスタ　チェックビットON
            }


            // Returns true even when no bit was set and nothing was appended.
            return true;

        }

        /// <summary>
        /// Uses the position scale table: 0, 257 and 769 are unscaled; 256 and 768 are divided by
        /// 10; 513 by 10000; 512 by 100000. Any other code is treated as unscaled.
        /// </summary>
        public string ConvertConversionValueFromUM(int p_ConversionValue, ushort p_UnitCode)
        {
            decimal diviser = 0;
            string targetFormatString = string.Empty;

            switch (p_UnitCode)
            {
                case 0:
                case 257:
                case 769:
                    diviser = 1;
                    targetFormatString = "0";
                    break;
                case 256:
                case 768:
                    diviser = 10;
                    targetFormatString = "0.0";
                    break;
                case 513:
                    diviser = 10000;
                    targetFormatString = "0.0000";
                    break;
                case 512:
                    diviser = 100000;
                    targetFormatString = "0.00000";
                    break;
                default:
                    diviser = 1;
                    targetFormatString = "0";
                    break;
            }


            // An int divided by a decimal gives decimal division, so no integer truncation
            // happens. The divisor matches the format's decimal places, so the result is exact.
            // For example, 12345 with code 513 gives "1.2345".
            decimal result = p_ConversionValue / diviser;

            return result.ToString(targetFormatString);

        }

        /// <summary>
        /// The inverse of ConvertConversionValueFromUM with the same table. For example, 1234.5
        /// with code 256 gives 12345. The result is not rounded, so 1.23456 with code 513 gives
        /// 12345.6, which the caller must handle.
        /// </summary>
        public decimal ConvertConversionValueToUM(decimal p_ConversionValue, ushort p_UnitCode)
        {
            decimal multiple = 0;

            switch (p_UnitCode)
            {
                case 0:
                case 257:
                case 769:
                    multiple = 1;
                    break;
                case 256:
                case 768:
                    multiple = 10;
                    break;
                case 513:
                    multiple = 10000;
                    break;
                case 512:
                    multiple = 100000;
                    break;
                default:
                    multiple = 1;
                    break;
            }


            decimal result = p_ConversionValue * multiple;

            return result;

        }

        /// <summary>
        /// Limits follow the 32-bit signed range divided by the scale. For example, 2147483647 / 10
        /// = 214748364.7 for codes 256 and 768. p_MinInput is one step of the last decimal place.
        /// An unknown code returns false with zero limits and integer-only input.
        /// </summary>
        public bool GetConversionValueInputRange(ushort p_UnitCode, ref double p_MaxValue, ref double p_MinValue, ref double p_MinInput, ref bool p_IsAllowDecimal, ref string p_RangeFormatString)
        {
            bool is_success = true;

            switch (p_UnitCode)
            {
                case 256:
                case 768:
                    p_MaxValue = 214748364.7;
                    p_MinValue = -214748364.8;
                    p_MinInput = 0.1;
                    p_RangeFormatString = "0.0";
                    p_IsAllowDecimal = true;
                    break;
                case 0:
                case 257:
                case 769:
                    p_MaxValue = 2147483647;
                    p_MinValue = -2147483648;
                    p_MinInput = 1;
                    p_RangeFormatString = "0";
                    p_IsAllowDecimal = false;
                    break;
                case 513:
                    p_MaxValue = 214748.3647;
                    p_MinValue = -214748.3648;
                    p_MinInput = 0.0001;
                    p_RangeFormatString = "0.0000";
                    p_IsAllowDecimal = true;
                    break;
                case 512:
                    p_MaxValue = 21474.83647;
                    p_MinValue = -21474.83648;
                    p_MinInput = 0.00001;
                    p_RangeFormatString = "0.00000";
                    p_IsAllowDecimal = true;
                    break;
                default:
                    p_MaxValue = 0;
                    p_MinValue = 0;
                    p_MinInput = 0;
                    p_RangeFormatString = "0";
                    p_IsAllowDecimal = false;
                    is_success = false;
                    break;
            }

                 return is_success;
        }



        /// <summary>
        /// Uses the speed scale table, which differs from the position table. Codes 0, 256 and 257
        /// are unscaled, while 512, 513, 768 and 769 are divided by 1000. For example, 1500 with
        /// code 768 gives "1.500".
        /// </summary>
        public string ConvertActualSpeed2WordFromUM(int p_ActualSpeed2Word, ushort p_UnitCode)
        {
            decimal diviser = 0;
            string targetFormatString = string.Empty;

            switch (p_UnitCode)
            {
                case 0:
                case 256:
                case 257:
                    diviser = 1;
                    targetFormatString = "0";
                    break;
                case 512:
                case 513:
                case 768:
                case 769:
                    diviser = 1000;
                    targetFormatString = "0.000";
                    break;
                default:
                    diviser = 1;
                    targetFormatString = "0";
                    break;
            }

            decimal result = p_ActualSpeed2Word / diviser;

            return result.ToString(targetFormatString);
        }

        /// <summary>
        /// Same table as ConvertConversionValueFromUM. For example, -5 with code 256 gives "-0.5".
        /// </summary>
        public string ConvertOriginCoordinateFromUM(int p_OriginCoordinate, ushort p_UnitCode)
        {
            decimal diviser = 0;
            string targetFormatString = string.Empty;

            switch (p_UnitCode)
            {
                case 0:
                case 257:
                case 769:
                    diviser = 1;
                    targetFormatString = "0";
                    break;
                case 256:
                case 768:
                    diviser = 10;
                    targetFormatString = "0.0";
                    break;
                case 513:
                    diviser = 10000;
                    targetFormatString = "0.0000";
                    break;
                case 512:
                    diviser = 100000;
                    targetFormatString = "0.00000";
                    break;
                default:
                    diviser = 1;
                    targetFormatString = "0";
                    break;
            }


            decimal result = p_OriginCoordinate / diviser;

            return result.ToString(targetFormatString);

        }


        /// <summary>
        /// The inverse of ConvertOriginCoordinateFromUM. For example, 0.00002 with code 512 gives
        /// 2. The result is not rounded.
        /// </summary>
        public decimal ConvertOriginCoordinateToUM(decimal p_OriginCoordinate, ushort p_unitCode)
        {
            decimal multiple = 0;

            switch (p_unitCode)
            {
                case 0:
                case 257:
                case 769:
                    multiple = 1;
                    break;
                case 256:
                case 768:
                    multiple = 10;
                    break;
                case 513:
                    multiple = 10000;
                    break;
                case 512:
                    multiple = 100000;
                    break;
                default:
                    multiple = 1;
                    break;
            }

            decimal result = p_OriginCoordinate * multiple;

            return result;

        }


        /// <summary>
        /// Identical limits to GetConversionValueInputRange for every code, including false on an
        /// unknown code.
        /// </summary>
        public bool GetOriginCoordinateInputRange(ushort p_UnitCode
                    , ref double p_MaxValue, ref double p_MinValue, ref double p_MinInput, ref bool p_IsAllowDecimal, ref string p_RangeFormatString)
        {
            bool is_success = true;

            switch (p_UnitCode)
            {
                case 256:
                case 768:
                    p_MaxValue = 214748364.7;
                    p_MinValue = -214748364.8;
                    p_MinInput = 0.1;
                    p_RangeFormatString = "0.0";
                    p_IsAllowDecimal = true;
                    break;
                case 0:
                case 257:
                case 769:
                    p_MaxValue = 2147483647;
                    p_MinValue = -2147483648;
                    p_MinInput = 1;
                    p_RangeFormatString = "0";
                    p_IsAllowDecimal = false;
                    break;
                case 513:
                    p_MaxValue = 214748.3647;
                    p_MinValue = -214748.3648;
                    p_MinInput = 0.0001;
                    p_RangeFormatString = "0.0000";
                    p_IsAllowDecimal = true;
                    break;
                case 512:
                    p_MaxValue = 21474.83647;
                    p_MinValue = -21474.83648;
                    p_MinInput = 0.00001;
                    p_RangeFormatString = "0.00000";
                    p_IsAllowDecimal = true;
                    break;
                default:
                    p_MaxValue = 0;
                    p_MinValue = 0;
                    p_MinInput = 0;
                    p_RangeFormatString = "0";
                    p_IsAllowDecimal = false;
                    is_success = false;
                    break;
            }

            return is_success;
        }

        /// <summary>
        /// Speed table, as in ConvertActualSpeed2WordFromUM. The uint is divided as a decimal, so 1
        /// with code 513 gives "0.001".
        /// </summary>
        public string ConvertJOGTargetSpeedFromUM(uint p_JOGTargetSpeed, ushort p_UnitCode)
        {
            decimal diviser = 0;
            string targetFormatString = string.Empty;

            switch (p_UnitCode)
            {
                case 0:
                case 256:
                case 257:
                    diviser = 1;
                    targetFormatString = "0";
                    break;
                case 512:
                case 513:
                case 768:
                case 769:
                    diviser = 1000;
                    targetFormatString = "0.000";
                    break;
                default:
                    diviser = 1;
                    targetFormatString = "0";
                    break;
            }
            decimal result = p_JOGTargetSpeed / diviser;

            return result.ToString(targetFormatString);
        }

        /// <summary>
        /// The inverse of ConvertJOGTargetSpeedFromUM. For example, 2.5 with code 512 gives 2500.
        /// </summary>
        public decimal ConvertJOGTargetSpeedToUM(decimal p_JOGTargetSpeed, ushort p_unitCode)
        {
            decimal multiple = 0;

            switch (p_unitCode)
            {
                case 0:
                case 256:
                case 257:
                    multiple = 1;
                    break;
                case 512:
                case 513:
                case 768:
                case 769:
                    multiple = 1000;
                    break;
                default:
                    multiple = 1;
                    break;
            }

            decimal result = p_JOGTargetSpeed * multiple;

            return result;

        }

        /// <summary>
        /// The minimum value is 1 in both scaled and unscaled modes, even though the decimal mode
        /// allows a 0.001 input step. The maximum 2147483.647 is the 32-bit signed maximum divided
        /// by 1000.
        /// </summary>
        public bool GetJOGTargetSpeedInputRange(ushort p_UnitCode, ref double p_MaxValue, ref double p_MinValue, ref double p_MinInput, ref bool p_IsAllowDecimal, ref string p_RangeFormatString)
        {
            bool is_success = true;

            switch (p_UnitCode)
            {
                case 0:
                case 256:
                case 257:
                    p_MaxValue = 2147483647;
                    p_MinValue = 1;
                    p_MinInput = 1;
                    p_RangeFormatString = "0";
                    p_IsAllowDecimal = false;
                    break;
                case 512:
                case 513:
                case 768:
                case 769:
                    p_MaxValue = 2147483.647;
                    p_MinValue = 1;
                    p_MinInput = 0.001;
                    p_RangeFormatString = "0.000";
                    p_IsAllowDecimal = true;
                    break;
                default:
                    p_MaxValue = 0;
                    p_MinValue = 0;
                    p_MinInput = 0;
                    p_RangeFormatString = "0";
                    p_IsAllowDecimal = false;
                    is_success = false;
                    break;
            }

            return is_success;
        }


        /// <summary>
        /// Position table, as in ConvertConversionValueFromUM. For example, 25 with code 256 gives
        /// "2.5".
        /// </summary>
        public string ConvertInchingMoveDistanceFromUM(int p_InchingMoveDistance, ushort p_UnitCode)
        {
            decimal diviser = 0;
            string targetFormatString = string.Empty;

            switch (p_UnitCode)
            {
                case 0:
                case 257:
                case 769:
                    diviser = 1;
                    targetFormatString = "0";
                    break;
                case 256:
                case 768:
                    diviser = 10;
                    targetFormatString = "0.0";
                    break;
                case 513:
                    diviser = 10000;
                    targetFormatString = "0.0000";
                    break;
                case 512:
                    diviser = 100000;
                    targetFormatString = "0.00000";
                    break;
                default:
                    diviser = 1;
                    targetFormatString = "0";
                    break;
            }

            decimal result = p_InchingMoveDistance / diviser;

            return result.ToString(targetFormatString);

        }

        /// <summary>
        /// The inverse of ConvertInchingMoveDistanceFromUM. For example, 2.5 with code 256 gives
        /// 25.
        /// </summary>
        public decimal ConvertInchingMoveDistanceToUM(decimal p_InchingMoveDistance, ushort p_unitCode)
        {
            decimal multiple = 0;

            switch (p_unitCode)
            {
                case 0:
                case 257:
                case 769:
                    multiple = 1;
                    break;
                case 256:
                case 768:
                    multiple = 10;
                    break;
                case 513:
                    multiple = 10000;
                    break;
                case 512:
                    multiple = 100000;
                    break;
                default:
                    multiple = 1;
                    break;
            }

            decimal result = p_InchingMoveDistance * multiple;

            return result;

        }

        /// <summary>
        /// Like the position ranges, but the minimum is one positive step instead of a negative
        /// bound. For example, codes 256 and 768 give 0.1 to 214748364.7.
        /// </summary>
        public bool GetInchingMoveDistanceInputRange(ushort p_UnitCode, ref double p_MaxValue, ref double p_MinValue, ref double p_MinInput, ref bool p_IsAllowDecimal, ref string p_RangeFormatString)
        {
            bool is_success = true;

            switch (p_UnitCode)
            {
                case 256:
                case 768:
                    p_MaxValue = 214748364.7;
                    p_MinValue = 0.1;
                    p_MinInput = 0.1;
                    p_RangeFormatString = "0.0";
                    p_IsAllowDecimal = true;
                    break;
                case 0:
                case 257:
                case 769:
                    p_MaxValue = 2147483647;
                    p_MinValue = 1;
                    p_MinInput = 1;
                    p_RangeFormatString = "0";
                    p_IsAllowDecimal = false;
                    break;
                case 513:
                    p_MaxValue = 214748.3647;
                    p_MinValue = 0.0001;
                    p_MinInput = 0.0001;
                    p_RangeFormatString = "0.0000";
                    p_IsAllowDecimal = true;
                    break;
                case 512:
                    p_MaxValue = 21474.83647;
                    p_MinValue = 0.00001;
                    p_MinInput = 0.00001;
                    p_RangeFormatString = "0.00000";
                    p_IsAllowDecimal = true;
                    break;
                default:
                    p_MaxValue = 0;
                    p_MinValue = 0;
                    p_MinInput = 0;
                    p_RangeFormatString = "0";
                    p_IsAllowDecimal = false;
                    is_success = false;
                    break;
            }

            return is_success;
        }
        #endregion


        #region ###構造体
        /// <summary>
        /// データモニタ表用のアドレス定義(通信でだけ使用する数値)
        /// </summary>
        public struct TDATAMONITOR_ADRESS
        {
            //全体
            public const int MEMMAP_READSIZE = 25151;                      //メモリマップの読込サイズ(ﾕﾆｯﾄ用のﾃﾞｭｱﾙﾎﾟｰﾄﾒﾓﾘも含めて・・・)
            /// <summary>
            /// Zero-based word addressing. The other addresses in this struct are word positions in
            /// the same map.
            /// </summary>
            public const int MEMMAP_START_ADDRESS = 0;                      //メモリマップの読込開始アドレス
            /// <summary>
            /// CreateAxisMonitor reads this location and uses the first returned word as the model
            /// code for the two dictionary lookups.
            /// </summary>
            public const int TSYSINFO_UNIT_KISYU_CD_ADDRESS = 1;                      //ユニット共通領域の形名コード番号

            //軸稼働情報
            public const int AXISGROUP_INITIAL_ADDRESS = 1168;                  //軸グループ稼働情報アドレスの開始位置
            /// <summary>
            /// Six 16-bit words hold 96 bits, one per axis bit, which is why AXIS_BIT_CNT is 96.
            /// </summary>
            public const int AXISGROUP_UNIT_TOTAL_WORD_CNT = 6;                     //軸グループ稼働情報エリアの1ユニットの総サイズ
            /// <summary>
            /// CreateAxisMonitor reads one block more than this count, and the extra block feeds
            /// its ungrouped pass.
            /// </summary>
            public const int AXISGROUP_MAX_GROUP_CNT = 32;                      //軸グループの最大値

            //データ表示形式単位設定
            public const int SYSTEM_OPERATION_SETTING_INITIAL_ADDRESS = 9744;                  //システム稼動設定アドレスの開始位置
            public const int SYSTEM_OPERATION_SETTING_OFFSET_MC_SYSTEM_OPERATION_SETTING = 8;                   //システム稼動設定のうちのモータ制御システム動作指定オフセット
            /// <summary>
            /// A bit number, not a byte count.
            /// </summary>
            public const int MONITORE_VALUE_SIZE_BIT = 14;                     //actulaspeed2wordチェック用の、ビット数(バイト数ではない)

            //2wordモニタ値
            public const int AXISMONITOR_ACTUALSPEED2WORD_INITIAL_ADDRESS = 1904;          //2wordモニタ値アドレスの開始位置
            public const int AXISMONITOR_ACTUALSPEED2WORD_OFFSET_ACTUALSPEED2WORD = 0;       //2wordモニタ値アドレス内のActualSpeed2Wordのオフセット
            /// <summary>
            /// A two-word value spans 32 bits, matching the int ActualSpeed2Word.
            /// </summary>
            public const int AXISMONITOR_ACTUALSPEED2WORD_WORD_CNT = 2;              //2wordモニタ値アドレス内のActualSpeed2Wordのワード数

            //軸モニタ情報
            public const int AXISMONITOR_INITIAL_ADDRESS = 9792;                //軸モニタ情報アドレスの開始位置
            /// <summary>
            /// This stride is the multiplier in CreateAxisMonitor's per-bit address.
            /// </summary>
            public const int AXISMONITOR_AXIS_UNIT_WORD_CNT = 32;               //軸モニタ情報エリアの1ユニットの総ワード数
            public const int AXISMONITOR_OFFSET_CONTROLMODE_CURRENT = 24;     //現在制御モード格納位置
            public const int AXISMONITOR_OFFSET_RUNTABLENO = 16;     //運転テーブル番号格納位置
            public const int AXISMONITOR_OFFSET_AUXILIARYOUTPUTCODE = 17;     //補助出力コード格納位置
            public const int AXISMONITOR_OFFSET_POSITIONINGTABLEREPEATCOUNT_CURRENT = 18;      //位置決めテーブル繰り返し回数(現在値)格納位置
            public const int AMP_STATUS_DISPLAY = 10;       //アンプ状態表示(アンプ状態表示.サーボ準備完了)
            /// <summary>
            /// The offset inside each 32-word record that CreateAxisMonitor reads as a two-word
            /// device. A value of 1 there marks an encoder axis.
            /// </summary>
            public const int AXISTYPE = 19;                 //軸タイプ
            public const int AXISMONITOR_OFFSET_PRESENTVALUE = 20;      //現在値格納位置
            public const int AXISMONITOR_OFFSET_UNITCONVERSIONCURRENTVALUE = 22;     //換算現在値格納位置
            public const int AXISMONITOR_OFFSET_DEVIATION = 14;     //偏差量格納位置
            public const int AXISMONITOR_OFFSET_TORQUEDIRECTIVE = 12;     //トルク指令格納位置
            public const int AXISMONITOR_OFFSET_ACTUALSPEED = 13;     //速度格納位置
            /// <summary>
            /// Has the same value as AMP_STATUS_DISPLAY, so both name the same word of the record.
            /// </summary>
            public const int AXISMONITOR_OFFSET_AMPSTATUS = 10;     //アンプ状態格納位置
            public const int AXISMONITOR_AMPSTATUS_BITNO_SERVOREADY = 6;     //アンプ状態格納位置のサーボ準備完了ビットNO
            /// <summary>
            /// The bit after the ready bit in the same status word.
            /// </summary>
            public const int AXISMONITOR_AMPSTATUS_BITNO_SERVOACTIVE = 7;   //アンプ状態格納位置のサーボ稼働中信号ビットNO

            //軸エラー情報
            public const int ERROR_INITIAL_ADDRESS = 2754;          //軸エラー情報アドレスの開始位置
            /// <summary>
            /// Same 32-word stride as the axis monitor records, so entry k starts at 2754 + 32 × k.
            /// </summary>
            public const int ERROR_UNIT_TOTAL_WORD_CNT = 32;        //軸エラー情報アドレスの1ユニットの総ワード数
            public const int ERROR_NOTICE_ADDRESS = 186;        //軸エラー発生通知
            public const int ERROR_NOTICE_WORD_CNT = 6;     //軸エラー発生通知WORD数

            //軸ウォーニング情報 
            public const int WARNING_INITIAL_ADDRESS = 5954;                //軸ウォーニング情報アドレスの開始位置
            /// <summary>
            /// Warning records use the same 32-word stride as error records.
            /// </summary>
            public const int WARNING_UNIT_TOTAL_WORD_CNT = 32;              //軸エラー情報アドレスの1ユニットの総ワード数
            public const int WARNING_NOTICE_ADDRESS = 192;              //軸ウォーニング発生通知
            public const int WARNING_NOTICE_WORD_CNT = 6;               //軸ウォーニング発生通知WORD数

            //軸同期情報
            public const int SYNCMONITOR_INITIAL_ADDRESS = 9104;                    //同期制御機能情報アドレスの開始位置
            /// <summary>
            /// Six words per entry, the same block size as the axis-group bitmaps.
            /// </summary>
            public const int SYNCMONITOR_UNIT_TOTAL_WORD_CNT = 6;                   //同期制御機能情報アドレスの1ユニットの総ワード数
            public const int SYNCMONITOR_OFFSET_MASTERAXIS = 0;                     //マスター軸指定格納位置
            public const int SYNCMONITOR_OFFSET_SYNCHRONOUSOUTPUT = 1;                 //同期出力格納位置

            //接続チェック
            public const int CONNECTIONCHECK_ADDRESS = 134;                   //接続チェックアドレスの開始位置
            /// <summary>
            /// Four words starting at 134, so the area covers 134 to 137.
            /// </summary>
            public const int CONNECTIONCHECK_WORD_CNT = 4;                    //接続チェックアドレスの総ワード数

            //ビジー信号チェック
            public const int BUSYCHECK_ADDRESS = 144;       //ビジー信号チェックアドレス
            /// <summary>
            /// Six words starting at 144, so the area covers 144 to 149.
            /// </summary>
            public const int BUSYCHECK_WORD_CNT = 6;        //ビジー信号チェックアドレスの総ワード数

            //ｻｰﾎﾞﾛｯｸ状態検出チェック
            public const int SERVO_LOCK_ADDRESS = 138;      //ｻｰﾎﾞﾛｯｸ状態検出チェックアドレス
            /// <summary>
            /// Six words starting at 138, so the area covers 138 to 143, right after the connection
            /// check area.
            /// </summary>
            public const int SERVO_LOCK_WORD_CNT = 6;       //ｻｰﾎﾞﾛｯｸ状態検出チェックアドレスの総ワード数


            //軸パラメータ情報
            public const int AXISPARAMETER_INITIAL_ADDRESS = 12864;                     //軸パラメータアドレスの開始位置
            /// <summary>
            /// Entry k starts at 12864 + 128 × k. For example, offset 44 of entry 2 is at 12864 +
            /// 256 + 44 = 13164.
            /// </summary>
            public const int AXISPARAMETER_UNIT_TOTAL_WORD_CNT = 128;                   //軸パラメータアドレスの1ユニットの総ワード数
            public const int AXISPARAMETER_OFFSET_PULSEINPUTVALUE = 2;                  //軸パラメータアドレスのパルス入力値(myu)格納オフセット
            public const int AXISPARAMETER_OFFSET_UNIT_SETTING = 0;                       //軸パラメータ.単位設定オフセット
            public const int AXISPARAMETER_OFFSET_MONITOR_NUMERICAL_ERROR_SETTING = 28;   //軸パラメータ.換算現在値の数値化エラー設定
            public const int ACTUALSPEED_UNIT_BIT = 4;      //実速度2ワードモニタの表示単位ビット
            public const int AXISPARAMETER_OFFSET_HOMING_CODE = 32;     //軸パラメータ原点復帰方式格納オフセット
            public const int AXISPARAMETER_OFFSET_JOG_OPERATION_TARGET_SPEED = 44;       //軸パラメータ.ＪＯＧ運転目標速度格納オフセット
            public const int AXISPARAMETER_OFFSET_INCHING_MOVE_DISTANCE = 46;       //軸パラメータ.インチング移動量格納オフセット
            /// <summary>
            /// Lies inside the 128-word entry, after the JOG speed at 44 and the inching distance
            /// at 46.
            /// </summary>
            public const int AXISPARAMETER_OFFSET_ORIGIN_COORDINATE_VALUE = 78;       //軸パラメータ.原点復帰完了時の原点位置座標値格納オフセット

            //開始テーブル判断
            public const int STARTTABLE_ADDRESS = 2448;         //開始テーブル判断アドレス

            //繰り返し回数
            public const int REPEATCOUNT_ADDRESS = 2544;        //繰り返し回数アドレス

            //JOG速度倍率
            public const int SPEEDMAGNIFICATION_ADDRESS = 896;        //JOG速度倍率
        }
        #endregion
    }
}
