/*
 * Holds the display state of one motion axis as bindable strings and flags, raising change
 * notifications through RaisePropertyChanged from the base class. Several text properties return
 * the placeholder "--------" while the axis is not connected and not virtual, so StatusType acts
 * as the switch that hides or reveals their stored values. For that reason the StatusType setter
 * re-raises notifications for those properties and for Connectionstatus, which turns the status
 * value into a label taken from the resources. Every setter returns early on an unchanged value,
 * so notifications fire only on real changes.
 */
using CMIntegrator.Common;
using CMIntegrator.Properties;
using System;
using System.Windows;

namespace CMIntegrator.Models
{
    /// <summary>
    /// Derives from AxisBase, which supplies RaisePropertyChanged; AxisStatusList hands out
    /// instances of this type through its indexer.
    /// </summary>
    public class AxisStatus : AxisBase
    {
        /// <summary>
        /// Moons_Libraryのパラメータに読替え退避する
        /// </summary>

        private AxisParameter.SwitchLogic m_logicOriginproximity;
        /// <summary>
        /// Backing fields for the four Logic properties; each holds the enum's default value until
        /// it is set.
        /// </summary>
        private AxisParameter.SwitchLogic m_logicOrigin;
        private AxisParameter.SwitchLogic m_logicLimitPlus;
        private AxisParameter.SwitchLogic m_logicLimitMinus;
        /// <summary>
        /// Backing flags for IsVirtualAxis and IsEncorderAxis; both start false, so a new axis
        /// counts as real and non-encoder in the masking getters and in Connectionstatus.
        /// </summary>
        private bool m_bolIsVirtualAxis;
        private bool m_bolEncorderAxis;

        /// <summary>
        /// Every string property starts as the placeholder through its field initializer, and
        /// StatusType starts at the enum's default value.
        /// </summary>
        public AxisStatus()
            : base()
        { }

        /// <summary>
        /// 切断中は空欄にかえる
        /// </summary>
        private String m_revision = "--------";
        public string Revision
        {
            get
            {
                // A virtual axis keeps showing its stored value while disconnected. Example: with
                // StatusType NotConnected and IsVirtualAxis false, setting Revision to "1.02"
                // stores it but this getter still returns "--------"; once StatusType changes to
                // Running, the getter returns "1.02".
                if (StatusType == CommonConst.AxisStatusTypes.NotConnected && !IsVirtualAxis)
                {
                    return "--------";
                }

                return m_revision;
            }
            set
            {
                // The value is stored even while the getter masks it, so it can appear as soon as
                // the axis connects.
                if (m_revision == value) return;
                m_revision = value;
                RaisePropertyChanged("Revision");
            }
        }

        /// <summary>
        /// 切断中は空欄にかえる
        /// </summary>
        private String stationAddress = "--------";
        public string StationAddress
        {
            get
            {
                // Uses the same masking rule as Revision: placeholder only when disconnected and
                // not virtual.
                if (StatusType == CommonConst.AxisStatusTypes.NotConnected && !IsVirtualAxis)
                {
                    return "--------";
                }

                return stationAddress;
            }
            set
            {
                if (stationAddress == value) return;
                stationAddress = value;
                RaisePropertyChanged("StationAddress");
            }
        }

        /// <summary>
        /// Read-only and computed from StatusType and IsEncorderAxis; bindings learn of changes
        /// through the notifications raised in the StatusType setter.
        /// </summary>
        public string Connectionstatus
        {
            get
            {
                // Starts as the placeholder, so None and any value not matched below show dashes.
                string conn = "--------";

                switch (StatusType)
                {
                    case CommonConst.AxisStatusTypes.None:
                        conn = "--------";
                        break;
                    case CommonConst.AxisStatusTypes.NotConnected:
                        // An encoder axis shows dashes in place of the disconnected, stopped and
                        // warning labels, but still gets the running and error labels.
                        if (IsEncorderAxis)
                        {
                            return "--------";
                        }
                        conn = Resources.CM0000_00_00130;
                        break;
                    case CommonConst.AxisStatusTypes.Running:
                        conn = Resources.CM0000_00_00120;
                        break;
                    case CommonConst.AxisStatusTypes.Stop:
                        if (IsEncorderAxis)
                        {
                            return "--------";
                        }
                        conn = Resources.CM0000_00_00110;
                        break;
                    case CommonConst.AxisStatusTypes.Warning:
                        if (IsEncorderAxis)
                        {
                            return "--------";
                        }
                        conn = Resources.CM0000_00_00240;
                        break;
                    case CommonConst.AxisStatusTypes.Error:
                        conn = Resources.DM0000_04_00050;
                        break;
                    case CommonConst.AxisStatusTypes.InVisible:
                        // InVisible shows asterisks rather than the dashes used for missing data.
                        conn = "********";
                        break;
                    default:
                        break;
                }
                return conn;
            }
        }

        private CommonConst.AxisStatusTypes statusType;
        public CommonConst.AxisStatusTypes StatusType
        {
            get
            {
                return statusType;
            }
            set
            {
                if (statusType == value) return;

                // Records whether the previous status was anything other than NotConnected, before
                // the field is overwritten.
                bool blnStatus = (statusType != CommonConst.AxisStatusTypes.NotConnected) ? true : false;
                statusType = value;
                // Connectionstatus depends on StatusType, so its notification is raised only after
                // the field holds the new value.
                RaisePropertyChanged("StatusType");
                RaisePropertyChanged("Connectionstatus");
                bool blnStatusType = false;
                // blnStatus ends up true when either the old or the new status differs from
                // NotConnected; since equal values returned early, at least one of them does, so
                // the block below runs on each actual change.
                if (statusType != CommonConst.AxisStatusTypes.NotConnected)
                {
                    blnStatus = true;
                }
                if (blnStatus != blnStatusType)
                {
                    // Re-raises the properties whose getters depend on StatusType, so bindings
                    // read them again and switch between placeholder and stored values.
                    RaisePropertyChanged("Revision");
                    RaisePropertyChanged("StationAddress");
                    RaisePropertyChanged("Connectionstatus");
                    RaisePropertyChanged("Servoready");
                    RaisePropertyChanged("Originproximity");
                    RaisePropertyChanged("Limitplus");
                    RaisePropertyChanged("Limitminus");
                }
            }
        }

        /// <summary>
        /// 0 or 正転 or 逆転
        /// </summary>
        private String m_strServofree = "--------";
        /// <summary>
        /// Not masked by connection state; the getter always returns the stored text.
        /// </summary>
        public String Servofree
        {
            get
            {
                return m_strServofree;
            }
            set
            {
                if (m_strServofree == value) return;
                m_strServofree = value;
                RaisePropertyChanged("Servofree");
            }
        }

        /// <summary>
        /// 切断中は空欄にかえる
        /// </summary>
        private String m_strServoready = "--------";
        /// <summary>
        /// Masked while disconnected, like Revision; the StatusType setter raises its notification
        /// when the connection state changes.
        /// </summary>
        public String Servoready
        {
            get
            {
                if (StatusType == CommonConst.AxisStatusTypes.NotConnected && !IsVirtualAxis)
                {
                    return "--------";
                }

                return m_strServoready;
            }

            set
            {
                if (m_strServoready == value) return;
                m_strServoready = value;
                RaisePropertyChanged("Servoready");
            }
        }

        /// <summary>
        /// On or Off
        /// </summary>
        private String m_strServostatus = "--------";
        /// <summary>
        /// Like Servofree, returned unmasked whatever the connection state is.
        /// </summary>
        public String ServoStatus
        {
            get
            {
                return m_strServostatus;
            }

            set
            {
                if (m_strServostatus == value) return;
                m_strServostatus = value;
                RaisePropertyChanged("ServoStatus");
            }
        }

        /// <summary>
        /// メーカー名表示
        /// </summary>
        private String m_strMakername = "--------";
        /// <summary>
        /// The maker, model name and model code properties are not masked either, so they keep
        /// showing their last set value after the axis disconnects.
        /// </summary>
        public String Makername
        {
            get
            {
                return m_strMakername;
            }
            set
            {
                if (m_strMakername == value) return;
                m_strMakername = value;
                RaisePropertyChanged("Makername");
            }
        }
        /// <summary>
        /// 機種名表示
        /// </summary>
        private String m_strAmpModelsName = "--------";
        public String AmpModelsName
        {
            get
            {
                return m_strAmpModelsName;
            }
            set
            {
                if (m_strAmpModelsName == value) return;
                m_strAmpModelsName = value;
                RaisePropertyChanged("AmpModelsName");
            }
        }
        /// <summary>
        /// 機種コード表示
        /// </summary>
        private String m_strMotormodelscode = "--------";
        public String Motormodelscode
        {
            get
            {
                return m_strMotormodelscode;
            }
            set
            {
                if (m_strMotormodelscode == value) return;
                m_strMotormodelscode = value;
                RaisePropertyChanged("Motormodelscode");
            }
        }

        /// <summary>
        /// on off で表示
        /// </summary>
        private String m_strOriginproximity = "--------";
        /// <summary>
        /// Masked while disconnected and refreshed by the StatusType setter, the same as the two
        /// limit switch properties.
        /// </summary>
        public String Originproximity
        {
            get
            {
                if (StatusType == CommonConst.AxisStatusTypes.NotConnected && !IsVirtualAxis)
                {
                    return "--------";
                }

                return m_strOriginproximity;
            }
            set
            {
                if (m_strOriginproximity == value) return;
                m_strOriginproximity = value;
                RaisePropertyChanged("Originproximity");
            }
        }

        /// <summary>
        /// on off で表示
        /// </summary>
        private String m_strOrigin = "--------";
        /// <summary>
        /// Unlike Originproximity and the limit switches, Origin is neither masked while
        /// disconnected nor refreshed by the StatusType setter.
        /// </summary>
        public String Origin
        {
            get
            {
                return m_strOrigin;
            }
            set
            {
                if (m_strOrigin == value) return;
                m_strOrigin = value;
                RaisePropertyChanged("Origin");
            }
        }

        /// <summary>
        /// on off で表示
        /// </summary>
        private String m_strLimitplus = "--------";
        /// <summary>
        /// Masked like Revision; Limitminus below follows the same rule.
        /// </summary>
        public String Limitplus
        {
            get
            {
                if (StatusType == CommonConst.AxisStatusTypes.NotConnected && !IsVirtualAxis)
                {
                    return "--------";
                }

                return m_strLimitplus;
            }
            set
            {
                if (m_strLimitplus == value) return;
                m_strLimitplus = value;
                RaisePropertyChanged("Limitplus");
            }
        }

        /// <summary>
        /// on off で表示
        /// </summary>
        private String m_strLimitminus = "--------";
        public String Limitminus
        {
            get
            {
                if (StatusType == CommonConst.AxisStatusTypes.NotConnected && !IsVirtualAxis)
                {
                    return "--------";
                }

                return m_strLimitminus;
            }
            set
            {
                if (m_strLimitminus == value) return;
                m_strLimitminus = value;
                RaisePropertyChanged("Limitminus");
            }
        }

        /// <summary>
        /// The four switch logic values are stored and notified, but no getter in this class reads
        /// them.
        /// </summary>
        public AxisParameter.SwitchLogic LogicOriginproximity
        {
            get
            {
                return m_logicOriginproximity;
            }
            set
            {
                if (m_logicOriginproximity == value) return;
                m_logicOriginproximity = value;
                RaisePropertyChanged("LogicOriginproximity");
            }
        }

        public AxisParameter.SwitchLogic LogicOrigin
        {
            get
            {
                return m_logicOrigin;
            }
            set
            {
                if (m_logicOrigin == value) return;
                m_logicOrigin = value;
                RaisePropertyChanged("LogicOrigin");
            }
        }

        public AxisParameter.SwitchLogic LogicLimitPlus
        {
            get
            {
                return m_logicLimitPlus;
            }
            set
            {
                if (m_logicLimitPlus == value) return;
                m_logicLimitPlus = value;
                RaisePropertyChanged("LogicLimitplus");
            }
        }

        public AxisParameter.SwitchLogic LogicLimitMinus
        {
            get
            {
                return m_logicLimitMinus;
            }
            set
            {
                if (m_logicLimitMinus == value) return;
                m_logicLimitMinus = value;
                RaisePropertyChanged("LogicLimitMinus");
            }
        }

        /// <summary>
        /// 仮想軸データかどうか true or false
        /// </summary>
        public bool IsVirtualAxis
        {
            // Read by the masking getters; when true, stored values stay visible while the axis is
            // disconnected.
            get { return m_bolIsVirtualAxis; }
            set
            {
                if (m_bolIsVirtualAxis == value) return;
                m_bolIsVirtualAxis = value;
                RaisePropertyChanged("IsVirtualAxis");
            }
        }

        /// <summary>
        /// エンコーダ軸データかどうか true or false
        /// </summary>
        public bool IsEncorderAxis
        {
            // Read by Connectionstatus to replace the NotConnected, Stop and Warning labels with
            // dashes.
            get { return m_bolEncorderAxis; }
            set
            {
                if (m_bolEncorderAxis == value) return;
                m_bolEncorderAxis = value;
                RaisePropertyChanged("IsEncorderAxis");
            }
        }
    }
}
