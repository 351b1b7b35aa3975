// Stand-in for the EtherCAT configurator library (EcViewModel; not served here): written from its callers in CMIntegrator.
// The plain XML of the devices that the stand-in's files hold:
//   <Device Name="..." Description="...">
//     <Slave PhysAddr="1001" Name="..." AxisNo="1" ConnectedAxesCount="2" Description="..." Vendor="..." VendorId="0x..."
//            ProductCode="0x..." RevisionNo="0x..." NodeAddressDiscrimination="BYDC">
//       <Mapping ... />   (only in the configuration file, see MainDialogViewModel.Save)
//       <Slave ... />     (the further axes of a multi-axis slave)
//     </Slave>
//   </Device>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using EcResources;
using EcViewModel.TreeVM;

namespace EcViewModel
{
    /// <summary>
    /// Writes and reads the devices as plain XML.
    /// </summary>
    internal static class EcConfigurationXml
    {
        /// <summary>Root element of an ENI file.</summary>
        public const string ENI_ROOT = "EtherCATNetworkInformation";

        /// <summary>Root element of a configuration file (MainDialogViewModel.Save).</summary>
        public const string CONFIGURATION_ROOT = "EtherCATConfiguration";

        /// <summary>Root element of a name file (NAM).</summary>
        public const string NAME_ROOT = "EtherCATNames";

        /// <summary>Element of a device.</summary>
        public const string DEVICE = "Device";

        /// <summary>Element of a slave.</summary>
        public const string SLAVE = "Slave";

        /// <summary>Element of a mapped object.</summary>
        private const string MAPPING = "Mapping";

        /// <summary>
        /// The element of a device with its slaves.
        /// </summary>
        /// <param name="p_device">the device</param>
        /// <param name="p_withMappings">true: the slaves' parameter index mappings too</param>
        public static XElement WriteDevice(DeviceViewModel p_device, bool p_withMappings)
        {
            XElement element = new XElement(DEVICE,
                new XAttribute("Name", p_device.DeviceName),
                new XAttribute("Description", p_device.Description));
            foreach (SlaveViewModel slave in p_device.Slaves)
            {
                element.Add(WriteSlave(slave, p_withMappings));
            }
            return element;
        }

        /// <summary>
        /// The slaves of a device element.
        /// </summary>
        /// <param name="p_device">the device element</param>
        /// <param name="p_withMappings">true: read the parameter index mappings too</param>
        public static List<SlaveViewModel> ReadSlaves(XElement p_device, bool p_withMappings)
        {
            List<SlaveViewModel> slaves = new List<SlaveViewModel>();
            foreach (XElement element in p_device.Elements(SLAVE))
            {
                slaves.Add(ReadSlave(element, p_withMappings));
            }
            return slaves;
        }

        /// <summary>
        /// The element of a slave with its further axes.
        /// </summary>
        private static XElement WriteSlave(SlaveViewModel p_slave, bool p_withMappings)
        {
            XElement element = new XElement(SLAVE,
                new XAttribute("PhysAddr", p_slave.PhysAddr),
                new XAttribute("Name", p_slave.SlaveName),
                new XAttribute("AxisNo", p_slave.AxisNo),
                new XAttribute("ConnectedAxesCount", p_slave.ConnectedAxesCount),
                new XAttribute("Description", p_slave.SlaveDescription),
                new XAttribute("Vendor", p_slave.SlaveVendor),
                new XAttribute("VendorId", Hex(p_slave.VendorId)),
                new XAttribute("ProductCode", Hex(p_slave.ProductCode)),
                new XAttribute("RevisionNo", Hex(p_slave.RevisionNo)),
                new XAttribute("NodeAddressDiscrimination", p_slave.NodeAddressDiscrimination));
            if (p_withMappings && p_slave.ParameterIndexMappingList != null)
            {
                foreach (EcFuncs.TPIM_MAPPING_DATA data in p_slave.ParameterIndexMappingList)
                {
                    element.Add(new XElement(MAPPING,
                        new XAttribute("Name", data.name ?? string.Empty),
                        new XAttribute("SourceIndex", data.sourceIndex),
                        new XAttribute("SourceSubIndex", data.sourceSubIndex),
                        new XAttribute("SourceBit", data.sourceUseBitPosition),
                        new XAttribute("Flag", data.mappingFlag),
                        new XAttribute("DestinationIndex", data.destinationIndex),
                        new XAttribute("DestinationSubIndex", data.destinationSubIndex),
                        new XAttribute("DestinationBit", data.destinationUseBitPosition),
                        new XAttribute("ByteLength", data.byteLength),
                        new XAttribute("DataType", data.dataType),
                        new XAttribute("FixedValue", data.fixedValue.ToString(CultureInfo.InvariantCulture)),
                        new XAttribute("ReadWrite", data.readWriteFlag),
                        new XAttribute("PdoSdo", data.pdoSdoFlag),
                        new XAttribute("EnableWhenEncorder", data.isEnableWhenEncorder)));
                }
            }
            foreach (SlaveViewModel axis in p_slave.Children.OfType<SlaveViewModel>())
            {
                element.Add(WriteSlave(axis, p_withMappings));
            }
            return element;
        }

        /// <summary>
        /// A slave from its element, with its further axes.
        /// </summary>
        private static SlaveViewModel ReadSlave(XElement p_element, bool p_withMappings)
        {
            SlaveViewModel slave = new SlaveViewModel();
            slave.PhysAddr = (ushort)ReadNumber(p_element, "PhysAddr");
            slave.SlaveName = (string)p_element.Attribute("Name") ?? string.Empty;
            slave.AxisNo = (int)ReadNumber(p_element, "AxisNo");
            slave.ConnectedAxesCount = (int)ReadNumber(p_element, "ConnectedAxesCount");
            slave.SlaveDescription = (string)p_element.Attribute("Description") ?? string.Empty;
            slave.SlaveVendor = (string)p_element.Attribute("Vendor") ?? string.Empty;
            slave.VendorId = ReadNumber(p_element, "VendorId");
            slave.ProductCode = ReadNumber(p_element, "ProductCode");
            slave.RevisionNo = ReadNumber(p_element, "RevisionNo");
            SlaveViewModel.EnumNodeAddressDiscrimination discrimination;
            if (Enum.TryParse((string)p_element.Attribute("NodeAddressDiscrimination"), out discrimination))
            {
                slave.NodeAddressDiscrimination = discrimination;
            }
            if (p_withMappings && p_element.Element(MAPPING) != null)
            {
                List<EcFuncs.TPIM_MAPPING_DATA> mappings = new List<EcFuncs.TPIM_MAPPING_DATA>();
                foreach (XElement mapping in p_element.Elements(MAPPING))
                {
                    EcFuncs.TPIM_MAPPING_DATA data = new EcFuncs.TPIM_MAPPING_DATA();
                    data.name = (string)mapping.Attribute("Name") ?? string.Empty;
                    data.sourceIndex = (ushort)ReadNumber(mapping, "SourceIndex");
                    data.sourceSubIndex = (ushort)ReadNumber(mapping, "SourceSubIndex");
                    data.sourceUseBitPosition = (ushort)ReadNumber(mapping, "SourceBit");
                    Enum.TryParse((string)mapping.Attribute("Flag"), out data.mappingFlag);
                    data.destinationIndex = (ushort)ReadNumber(mapping, "DestinationIndex");
                    data.destinationSubIndex = (ushort)ReadNumber(mapping, "DestinationSubIndex");
                    data.destinationUseBitPosition = (ushort)ReadNumber(mapping, "DestinationBit");
                    data.byteLength = (ushort)ReadNumber(mapping, "ByteLength");
                    Enum.TryParse((string)mapping.Attribute("DataType"), out data.dataType);
                    decimal.TryParse((string)mapping.Attribute("FixedValue"), NumberStyles.Number, CultureInfo.InvariantCulture, out data.fixedValue);
                    Enum.TryParse((string)mapping.Attribute("ReadWrite"), out data.readWriteFlag);
                    Enum.TryParse((string)mapping.Attribute("PdoSdo"), out data.pdoSdoFlag);
                    data.isEnableWhenEncorder = string.Equals((string)mapping.Attribute("EnableWhenEncorder"), "true", StringComparison.OrdinalIgnoreCase);
                    mappings.Add(data);
                }
                slave.ParameterIndexMappingList = mappings;
            }
            foreach (XElement axis in p_element.Elements(SLAVE))
            {
                slave.Children.Add(ReadSlave(axis, p_withMappings));
            }
            return slave;
        }

        /// <summary>
        /// "0x" and eight hex digits.
        /// </summary>
        private static string Hex(uint p_value)
        {
            return "0x" + p_value.ToString("X8");
        }

        /// <summary>
        /// A whole number from an attribute, decimal or hex ("0x..." or "#x..."); 0 when missing or not a number.
        /// </summary>
        private static uint ReadNumber(XElement p_element, string p_name)
        {
            string text = ((string)p_element.Attribute(p_name) ?? string.Empty).Trim();
            uint value;
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) || text.StartsWith("#x", StringComparison.OrdinalIgnoreCase))
            {
                return uint.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
            return uint.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
