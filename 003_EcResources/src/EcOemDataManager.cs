using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace EcResources
{
    /// <summary>
    /// MANAGER CLASS FOR OEM DATA.
    /// ============================================================================
    /// File        : EcOemDataManager.cs
    /// Released at : 2016-07-04
    /// ============================================================================
    /// </summary>
    public class EcOemDataManager
    {
        #region Declaredations

        private static EcOemDataManager n_instance;
        private Dictionary<string, string> n_items;

        #endregion

        #region Constructor

        private EcOemDataManager()
        {
            // Items are read once, when the instance is first created.
            LoadItems();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// SINGLETON INSTANCE PROPERTY OF EcOemDataManager.
        /// </summary>
        public static EcOemDataManager Instance
        {
            get { return n_instance ?? (n_instance = new EcOemDataManager()); }
        }

        #endregion

        #region Private Functions

        private void LoadItems()
        {
            n_items = new Dictionary<string, string>();

            // Get stream to embedded oem information
            Stream stream = EcResourcesHelper.GetEmbeddedResourceStream("Others", "OemData.xml");
            // Without the resource the item list stays empty, so text is returned unchanged.
            if (stream == null) return;

            XmlTextReader reader = null;
            // Errors end reading silently; items read before the error are kept.
            try
            {
                // Open an xml text reader on this stream
                reader = new XmlTextReader(stream);
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.MoveToContent();

                // Read next line till finished
                while (reader.Read())
                {
                    // Check for element
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // Check for nodes
                        string id = reader.GetAttribute("id");
                        string text = reader.GetAttribute("text");
                        // Any element with both attributes counts, whatever its name. The first
                        // entry for an id wins over later duplicates.
                        if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(text) && !n_items.ContainsKey(id)) n_items[id] = text;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Close
                if (reader != null) reader.Close();
                stream.Close();
            }
        }

        #endregion

        #region Public Indexer

        ///<summary>
        /// OEM DATA INDEXER BY ID.
        ///</summary>
        public string this[string id]
        {
            get
            {
                // Check
                if (string.IsNullOrEmpty(id)) return id;

                // Return value
                return ReplaceVariables("@" + id);
            }
        }

        #endregion

        #region Public Functions
        /// <summary>
        /// REPLACES VARIABLES.
        /// </summary>
        /// <returns>TEXT WITH REPLACED VARIABLES</returns>
        public string ReplaceVariables(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            // Each key is replaced wherever "@key" occurs, one key after another, so a value
            // already inserted can be changed again by a later key.
            if (text.IndexOf('@') == -1) return text;

            // Replace with actual data
            return n_items.Aggregate(text, (current, item) => current.Replace("@" + item.Key, item.Value));
        }

        #endregion
    }
}
