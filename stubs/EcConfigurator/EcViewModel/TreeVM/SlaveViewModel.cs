// Stand-in for the EtherCAT configurator library (EcViewModel.TreeVM; not served here): written from its callers in CMIntegrator.
using System.Collections.Generic;
using System.Linq;
using EcResources;

namespace EcViewModel.TreeVM
{
    /// <summary>
    /// A slave of the EtherCAT network: its station address, its product, and the axis number the program assigns to it.
    /// A multi-axis slave holds its further axes as child slaves.
    /// </summary>
    public class SlaveViewModel : TreeViewSubItemViewModel
    {
        #region 定義
        /// <summary>
        /// How the unit tells the slave by its node address.
        /// </summary>
        public enum EnumNodeAddressDiscrimination
        {
            /// <summary>By the station alias of the slave's controller (ESC register).</summary>
            BYDC = 0,

            /// <summary>By the connection port.</summary>
            BYPORT = 1,
        }
        #endregion

        #region メンバ
        /// <summary>Station address.</summary>
        private ushort m_physAddr;

        /// <summary>Axis number assigned (0: none).</summary>
        private int m_axisNo;

        /// <summary>Name of the slave.</summary>
        private string m_slaveName = string.Empty;

        /// <summary>Description of the product.</summary>
        private string m_slaveDescription = string.Empty;

        /// <summary>Vendor name.</summary>
        private string m_slaveVendor = string.Empty;

        /// <summary>Number of axes of the product (0 or 1: one axis).</summary>
        private int m_connectedAxesCount;

        /// <summary>How the unit tells the slave.</summary>
        private EnumNodeAddressDiscrimination m_nodeAddressDiscrimination = EnumNodeAddressDiscrimination.BYDC;

        /// <summary>The objects of the slave that the unit maps (parameter index mapping, PIM).</summary>
        private List<EcFuncs.TPIM_MAPPING_DATA> m_parameterIndexMappingList;
        #endregion

        #region プロパティ
        /// <summary>
        /// Station address of the slave.
        /// </summary>
        public ushort PhysAddr
        {
            get { return m_physAddr; }
            set
            {
                if (m_physAddr != value)
                {
                    m_physAddr = value;
                    RaisePropertyChanged("PhysAddr");
                    MarkConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Axis number the program assigns to the slave (0: not assigned).
        /// </summary>
        public int AxisNo
        {
            get { return m_axisNo; }
            set
            {
                int axisNo = value < 0 ? 0 : value;
                if (m_axisNo != axisNo)
                {
                    m_axisNo = axisNo;
                    RaisePropertyChanged("AxisNo");
                    RaisePropertyChanged("AxisData");
                    RaisePropertyChanged("IsEncorder");
                    MarkConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// The assigned axis as shown (number and text).
        /// </summary>
        public SlaveAxisData AxisData
        {
            get { return new SlaveAxisData(m_axisNo); }
        }

        /// <summary>
        /// Name of the slave.
        /// </summary>
        public string SlaveName
        {
            get { return m_slaveName; }
            set
            {
                m_slaveName = value ?? string.Empty;
                RaisePropertyChanged("SlaveName");
                RaisePropertyChanged("DispSlaveName");
            }
        }

        /// <summary>
        /// Name of the slave as shown: its name, or "Slave" and the station address when it has none.
        /// </summary>
        public string DispSlaveName
        {
            get { return m_slaveName.Length > 0 ? m_slaveName : "Slave " + m_physAddr; }
        }

        /// <summary>
        /// Text of the slave in the tree.
        /// </summary>
        public override string DisplayName
        {
            get { return DispSlaveName; }
        }

        /// <summary>
        /// Description of the product.
        /// </summary>
        public string SlaveDescription
        {
            get { return m_slaveDescription; }
            set { m_slaveDescription = value ?? string.Empty; RaisePropertyChanged("SlaveDescription"); }
        }

        /// <summary>
        /// Vendor name.
        /// </summary>
        public string SlaveVendor
        {
            get { return m_slaveVendor; }
            set { m_slaveVendor = value ?? string.Empty; RaisePropertyChanged("SlaveVendor"); }
        }

        /// <summary>
        /// Vendor ID of the product.
        /// </summary>
        public uint VendorId { get; set; }

        /// <summary>
        /// Product code.
        /// </summary>
        public uint ProductCode { get; set; }

        /// <summary>
        /// Revision number of the product.
        /// </summary>
        public uint RevisionNo { get; set; }

        /// <summary>
        /// Product code as shown ("0x" and eight hex digits).
        /// </summary>
        public string SlaveProductCode
        {
            get { return "0x" + ProductCode.ToString("X8"); }
        }

        /// <summary>
        /// Revision number as shown ("0x" and eight hex digits).
        /// </summary>
        public string SlaveRevisionNo
        {
            get { return "0x" + RevisionNo.ToString("X8"); }
        }

        /// <summary>
        /// Number of axes of the product (0 or 1: one axis).
        /// </summary>
        public int ConnectedAxesCount
        {
            get { return m_connectedAxesCount; }
            set { m_connectedAxesCount = value < 0 ? 0 : value; RaisePropertyChanged("ConnectedAxesCount"); }
        }

        /// <summary>
        /// Whether the slave is a multi-axis slave: it holds its further axes as child slaves.
        /// </summary>
        public bool IsMultiAxesSlave
        {
            get { return Children.OfType<SlaveViewModel>().Any(); }
        }

        /// <summary>
        /// The axes of the slave: itself, then its child slaves.
        /// </summary>
        public IEnumerable<SlaveViewModel> AxisItems
        {
            get { return new[] { this }.Concat(Children.OfType<SlaveViewModel>()); }
        }

        /// <summary>
        /// Whether the assigned axis is an encoder axis, by the configurator's AxisIsEncorderList.
        /// </summary>
        public bool IsEncorder
        {
            get
            {
                MainDialogViewModel owner = Owner;
                return owner != null && owner.IsEncorderAxis(m_axisNo);
            }
        }

        /// <summary>
        /// How the unit tells the slave by its node address.
        /// </summary>
        public EnumNodeAddressDiscrimination NodeAddressDiscrimination
        {
            get { return m_nodeAddressDiscrimination; }
            set
            {
                m_nodeAddressDiscrimination = value;
                RaisePropertyChanged("NodeAddressDiscrimination");
                MarkConfigurationChanged();
            }
        }

        /// <summary>
        /// The objects of the slave that the unit maps for its axis (parameter index mapping, saved in the PIM file);
        /// null until UpdateParameterIndexMappingList or a PIM file sets it.
        /// </summary>
        public List<EcFuncs.TPIM_MAPPING_DATA> ParameterIndexMappingList
        {
            get { return m_parameterIndexMappingList; }
            set { m_parameterIndexMappingList = value; }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Brings the parameter index mapping in line with the assigned axis: makes it from EcResources' PimBase
        /// (every object unmapped) when the slave has none, and unmaps the objects not allowed on an encoder axis
        /// when the axis is an encoder axis. Without an axis number the mapping is left as it is.
        /// </summary>
        public void UpdateParameterIndexMappingList()
        {
            if (m_axisNo <= 0)
            {
                return;
            }
            if (m_parameterIndexMappingList == null)
            {
                m_parameterIndexMappingList = new List<EcFuncs.TPIM_MAPPING_DATA>();
                foreach (var baseItem in EcFuncs.GetPimBaseMap())
                {
                    EcFuncs.TPIM_MAPPING_DATA data = new EcFuncs.TPIM_MAPPING_DATA();
                    data.name = baseItem.Value.Item1;
                    data.sourceIndex = baseItem.Key.Item1;
                    data.sourceSubIndex = baseItem.Key.Item2;
                    data.sourceUseBitPosition = baseItem.Key.Item3;
                    data.byteLength = baseItem.Value.Item2;
                    if (!System.Enum.TryParse(baseItem.Value.Item3, out data.dataType))
                    {
                        data.dataType = EcFuncs.PIM_DataType.NULL;
                    }
                    data.readWriteFlag = EcFuncs.convEnumReadWriteFlag(baseItem.Value.Item4);
                    if (!System.Enum.TryParse(baseItem.Value.Item5, out data.pdoSdoFlag))
                    {
                        data.pdoSdoFlag = EcFuncs.PIM_PdoSdoFlag.None;
                    }
                    data.isEnableWhenEncorder = baseItem.Value.Item6;
                    data.mappingFlag = EcFuncs.PIM_MappingFlag.NotExistMappingItem;
                    m_parameterIndexMappingList.Add(data);
                }
            }
            if (IsEncorder)
            {
                for (int i = 0; i < m_parameterIndexMappingList.Count; i++)
                {
                    EcFuncs.TPIM_MAPPING_DATA data = m_parameterIndexMappingList[i];
                    if (!data.isEnableWhenEncorder && data.mappingFlag != EcFuncs.PIM_MappingFlag.NotExistMappingItem)
                    {
                        data.mappingFlag = EcFuncs.PIM_MappingFlag.NotExistMappingItem;
                        m_parameterIndexMappingList[i] = data;
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// The axis assigned to a slave, as shown.
    /// </summary>
    public class SlaveAxisData
    {
        /// <summary>
        /// Makes the data of an axis number.
        /// </summary>
        /// <param name="p_axisNo">axis number (0: not assigned)</param>
        public SlaveAxisData(int p_axisNo)
        {
            AxisNo = p_axisNo;
        }

        /// <summary>
        /// Axis number (0: not assigned).
        /// </summary>
        public int AxisNo { get; private set; }

        /// <summary>
        /// The axis number as text; empty when no axis is assigned.
        /// </summary>
        public string DisplayName
        {
            get { return AxisNo > 0 ? AxisNo.ToString() : string.Empty; }
        }
    }
}
