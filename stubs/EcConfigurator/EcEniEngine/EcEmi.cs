// Stand-in for the EtherCAT configurator library (EcEniEngine; not served here): written from its callers in CMIntegrator.
// An EMI file (master information) is read here as plain XML:
//   <Emi Description="..."><MasterGrp><Property Name="UnitName" Value="..." /></MasterGrp></Emi>
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace EcEniEngine
{
    /// <summary>
    /// The master information (EMI) from which the configurator makes its master device.
    /// </summary>
    public class EcEmi
    {
        /// <summary>Description of the master.</summary>
        private string m_description = string.Empty;

        /// <summary>The master's property group.</summary>
        private readonly EcEmiGroup m_masterGrp = new EcEmiGroup("MasterGrp");

        /// <summary>
        /// Description of the master (the unit's model description).
        /// </summary>
        public string Description
        {
            get { return m_description; }
            set { m_description = value ?? string.Empty; }
        }

        /// <summary>
        /// The master's properties (UnitName ...).
        /// </summary>
        public EcEmiGroup MasterGrp
        {
            get { return m_masterGrp; }
        }

        /// <summary>
        /// Reads an EMI file: the description and the master's properties. A missing or unreadable file leaves the
        /// values as they are.
        /// </summary>
        /// <param name="p_fileName">path of the EMI file</param>
        /// <returns>true: the file was read</returns>
        public bool Load(string p_fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(p_fileName) || !File.Exists(p_fileName))
                {
                    return false;
                }
                XElement root = XDocument.Load(p_fileName).Root;
                if (root == null)
                {
                    return false;
                }
                Description = (string)root.Attribute("Description") ?? string.Empty;
                XElement group = root.Element("MasterGrp");
                if (group != null)
                {
                    foreach (XElement property in group.Elements("Property"))
                    {
                        string name = (string)property.Attribute("Name");
                        if (!string.IsNullOrEmpty(name))
                        {
                            m_masterGrp.Properties[name].Value = (string)property.Attribute("Value") ?? string.Empty;
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// A named group of EMI properties.
    /// </summary>
    public class EcEmiGroup
    {
        /// <summary>Name of the group.</summary>
        private readonly string m_name;

        /// <summary>The properties of the group.</summary>
        private readonly EcEmiPropertyCollection m_properties = new EcEmiPropertyCollection();

        /// <summary>
        /// Makes an empty group.
        /// </summary>
        /// <param name="p_name">name of the group</param>
        public EcEmiGroup(string p_name)
        {
            m_name = p_name;
        }

        /// <summary>
        /// Name of the group.
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// The properties of the group, by name.
        /// </summary>
        public EcEmiPropertyCollection Properties
        {
            get { return m_properties; }
        }
    }

    /// <summary>
    /// Properties by name; asking for a name not yet present adds it with an empty value.
    /// </summary>
    public class EcEmiPropertyCollection : IEnumerable<EcEmiProperty>
    {
        /// <summary>The properties in the order they were added.</summary>
        private readonly List<EcEmiProperty> m_items = new List<EcEmiProperty>();

        /// <summary>
        /// The property of a name (added empty when missing).
        /// </summary>
        /// <param name="p_name">name of the property</param>
        public EcEmiProperty this[string p_name]
        {
            get
            {
                EcEmiProperty property = m_items.Find(x => x.Name == p_name);
                if (property == null)
                {
                    property = new EcEmiProperty(p_name);
                    m_items.Add(property);
                }
                return property;
            }
        }

        /// <summary>
        /// Number of properties.
        /// </summary>
        public int Count
        {
            get { return m_items.Count; }
        }

        /// <summary>
        /// Whether a property of the name is present.
        /// </summary>
        /// <param name="p_name">name of the property</param>
        /// <returns>true: present</returns>
        public bool Contains(string p_name)
        {
            return m_items.Exists(x => x.Name == p_name);
        }

        /// <summary>
        /// Walks the properties.
        /// </summary>
        public IEnumerator<EcEmiProperty> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        /// <summary>
        /// Walks the properties.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// One EMI property: a name and its value.
    /// </summary>
    public class EcEmiProperty
    {
        /// <summary>Value of the property.</summary>
        private string m_value = string.Empty;

        /// <summary>
        /// Makes an empty property.
        /// </summary>
        /// <param name="p_name">name of the property</param>
        public EcEmiProperty(string p_name)
        {
            Name = p_name;
        }

        /// <summary>
        /// Name of the property.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Value of the property.
        /// </summary>
        public string Value
        {
            get { return m_value; }
            set { m_value = value ?? string.Empty; }
        }
    }
}
