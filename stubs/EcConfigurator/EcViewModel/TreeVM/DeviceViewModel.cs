// Stand-in for the EtherCAT configurator library (EcViewModel.TreeVM; not served here): written from its callers in CMIntegrator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace EcViewModel.TreeVM
{
    /// <summary>
    /// A master device (the motion-control unit) with its slaves as children.
    /// Its ENI (network information) is written and read here as plain XML (see EcConfigurationXml).
    /// </summary>
    public class DeviceViewModel : TreeViewSubItemViewModel
    {
        /// <summary>Name of the device (the unit's model name).</summary>
        private string m_deviceName = string.Empty;

        /// <summary>Description of the device (the unit's model description).</summary>
        private string m_description = string.Empty;

        /// <summary>
        /// Name of the device (the unit's model name).
        /// </summary>
        public string DeviceName
        {
            get { return m_deviceName; }
            set
            {
                m_deviceName = value ?? string.Empty;
                RaisePropertyChanged("DeviceName");
                RaisePropertyChanged("DispDeviceName");
            }
        }

        /// <summary>
        /// Description of the device (the unit's model description).
        /// </summary>
        public string Description
        {
            get { return m_description; }
            set
            {
                m_description = value ?? string.Empty;
                RaisePropertyChanged("Description");
                RaisePropertyChanged("DispDeviceName");
            }
        }

        /// <summary>
        /// Name of the device as shown: the name, and the description in brackets when there is one.
        /// </summary>
        public string DispDeviceName
        {
            get { return m_description.Length > 0 ? m_deviceName + " (" + m_description + ")" : m_deviceName; }
        }

        /// <summary>
        /// Text of the device in the tree.
        /// </summary>
        public override string DisplayName
        {
            get { return DispDeviceName; }
        }

        /// <summary>
        /// The slaves of the device (the direct children; a multi-axis slave holds its further axes).
        /// </summary>
        public IEnumerable<SlaveViewModel> Slaves
        {
            get { return Children.OfType<SlaveViewModel>(); }
        }

        /// <summary>
        /// Writes the ENI of the device: the master and its slaves with their axis numbers, as plain XML.
        /// </summary>
        /// <param name="p_fileName">path of the file to write</param>
        /// <returns>true: written</returns>
        public bool GenerateOnlyEni(string p_fileName)
        {
            try
            {
                XDocument document = new XDocument(new XElement(EcConfigurationXml.ENI_ROOT, EcConfigurationXml.WriteDevice(this, false)));
                document.Save(p_fileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads an ENI written by GenerateOnlyEni and puts its slaves in place of the device's slaves;
        /// the device's own name and description stay.
        /// </summary>
        /// <param name="p_fileName">path of the ENI file</param>
        /// <param name="p_logMessage">what was done, or why the file could not be read</param>
        /// <returns>true: read and taken</returns>
        public bool ImportOnlyEni(string p_fileName, out string p_logMessage)
        {
            p_logMessage = string.Empty;
            List<SlaveViewModel> slaves;
            try
            {
                XElement root = XDocument.Load(p_fileName).Root;
                XElement device = root == null ? null : root.Element(EcConfigurationXml.DEVICE);
                if (root == null || root.Name != EcConfigurationXml.ENI_ROOT || device == null)
                {
                    p_logMessage = "The file is not an ENI of this configurator: " + p_fileName;
                    return false;
                }
                slaves = EcConfigurationXml.ReadSlaves(device, false);
            }
            catch (Exception ex)
            {
                p_logMessage = "The ENI could not be read: " + ex.Message;
                return false;
            }

            ReplaceSlaves(slaves);
            p_logMessage = string.Format("{0} slave(s) imported from {1}", slaves.Count, p_fileName);
            MainDialogViewModel owner = Owner;
            if (owner != null)
            {
                owner.RaiseTreeViewUpdated();
            }
            return true;
        }

        /// <summary>
        /// Puts the given slaves in place of the device's slaves.
        /// </summary>
        /// <param name="p_slaves">the new slaves</param>
        internal void ReplaceSlaves(IEnumerable<SlaveViewModel> p_slaves)
        {
            Children.Clear();
            foreach (SlaveViewModel slave in p_slaves)
            {
                Children.Add(slave);
            }
        }
    }
}
