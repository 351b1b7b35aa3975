/*
 * Turns emergency errors reported by devices into readable messages using definitions read from
 * XML files. Load reads every file in the EEC folder under the language manager's start directory
 * and adds one entry per error element to a list held by the single shared instance.
 * GetErrorMessage then scans that list in load order for the first entry whose code matches and
 * whose vendor, product and revision filters, where set, also match. It fills that entry's text
 * with the error's fields. Construction loads nothing, so until Load runs the list is empty and
 * every lookup returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using EcResources.Language;
using EcResources.Logger;
using LogManager = EcResources.Logger.LogManager;

namespace EcResources
{
    /// <summary>
    /// MANAGER CLASS FOR EMERGENCY ERROR CODE.
    /// ============================================================================
    /// File        : EcEecManager.cs
    /// Released at : 2016-07-04
    /// ============================================================================
    /// </summary>
    public class EcEecManager
    {
        /// <summary>
        /// EMERGENCY ERROR RECEIVED FROM A DEVICE.
        /// </summary>
        public class EmergencyError
        {
            /// <summary>
            /// Matched against the hexadecimal code attribute of each loaded entry, and passed to
            /// the message as placeholder {1}.
            /// </summary>
            public ushort n_ErrorCode;
            public byte n_ErrorRegister;
            /// <summary>
            /// May be null or shorter than five bytes, in which case missing bytes read as zero;
            /// bytes past the fifth never reach the message.
            /// </summary>
            public byte[] n_Data;
            public ushort n_StationAddress;
            public uint n_VendorId;
            public uint n_ProductCode;
            public uint n_RevisionNo;
        }

        /// <summary>
        /// THE OBJECT PRESENTING EMERGENCY ERROR CODE FILE.
        /// </summary>
        public class EecFile
        {
            public ushort n_ErrorCode;
            /// <summary>
            /// Null when the attribute is absent or empty, which lets the entry match any vendor;
            /// product code and revision follow the same rule.
            /// </summary>
            public uint? n_VendorId;
            public uint? n_ProductCode;
            public uint? n_RevisionNo;
            public string n_Text;
            /// <summary>
            /// When greater than zero, the text comes from the language manager by this id and
            /// n_Text is ignored.
            /// </summary>
            public int n_LangId;
        }

        #region Declaredations

        private const string _EMERGENCY_ERROR_RELATIVE_PATH = "EEC";

        private static EcEecManager n_instance;
        /// <summary>
        /// Entries are kept in file and element order, and the first match in this order wins, so a
        /// later entry with the same code is reached only when an earlier one fails a filter or has
        /// empty text.
        /// </summary>
        private readonly List<EecFile> _EEC_FILES;

        #endregion

        #region Constructor

        private EcEecManager()
        {
            _EEC_FILES = new List<EecFile>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// SINGLETON INSTANCE PROPERTY OF EcEecManager.
        /// </summary>
        public static EcEecManager Instance
        {
            // Created on first access with an empty list; Load has to be called before any message
            // can be found.
            get { return n_instance ?? (n_instance = new EcEecManager()); }
        }

        /// <summary>
        /// RETURNS ABSOLUTE PATH OF EMERGENCY ERROR CODE FILES.
        /// </summary>
        public static string EmergencyErrorPath
        {
            // The result always ends with a separator, giving the start directory followed by
            // \EEC\.
            get { return EcLanguageManager.StartDirectory + "\\" + _EMERGENCY_ERROR_RELATIVE_PATH + "\\"; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// RETURNS ERROR MESSAGE ACCORDING TO EMERGENCY ERROR CODE.
        /// </summary>
        /// <param name="eec">EMERGENCY ERROR RETURN VALUE</param>
        /// <returns>ERROR MESSAGE</returns>
        public string GetErrorMessage(EmergencyError eec)
        {
            foreach (EecFile item in _EEC_FILES)
            {
                if (item.n_ErrorCode == eec.n_ErrorCode)
                {
                    // A null filter in the entry accepts any value, while a set one must equal the
                    // device's value or the search moves on to the next entry.
                    if (item.n_VendorId != null && eec.n_VendorId != item.n_VendorId) continue;
                    if (item.n_ProductCode != null && eec.n_ProductCode != item.n_ProductCode) continue;
                    if (item.n_RevisionNo != null && eec.n_RevisionNo != item.n_RevisionNo) continue;

                    // Check text
                    string text = item.n_LangId > 0 ? EcLanguageManager.Instance[item.n_LangId].Text : item.n_Text;
                    // The text is a composite format string with {0} station address, {1} error
                    // code, {2} error register and {3} to {7} the data bytes; an index above 7
                    // makes string.Format throw. An empty text does not end the search, so later
                    // entries are still tried.
                    if (!string.IsNullOrEmpty(text))
                    {
                        // Read data
                        byte[] dt = new byte[5];
                        // For example, data {0x10, 0x20} gives 0x10, 0x20, 0, 0, 0 for
                        // placeholders {3} to {7}.
                        if (eec.n_Data != null)
                        {
                            for (int i = 0; i < eec.n_Data.Length && i < dt.Length; i++) dt[i] = eec.n_Data[i];
                        }

                        // Combine
                        return string.Format(text
                            , eec.n_StationAddress
                            , eec.n_ErrorCode
                            , eec.n_ErrorRegister
                            , dt[0]
                            , dt[1]
                            , dt[2]
                            , dt[3]
                            , dt[4]);
                    }
                }
            }

            // Not found
            return null;
        }

        /// <summary>
        /// RELOADS ERROR CODE FILES FROM STORAGE.
        /// </summary>
        /// <returns>OPERATION SUCCESS STATE</returns>
        public bool Load()
        {
            // Clear error code list in case it was loaded before
            _EEC_FILES.Clear();

            // Load error code files if the folder exists
            if (Directory.Exists(EmergencyErrorPath))
            {
                // Every file in the folder is parsed as XML whatever its extension. A failure logs
                // and returns false at once, keeping entries added from earlier files, and from
                // the failing file up to the error, in the list.
                foreach (string filename in Directory.GetFiles(EmergencyErrorPath))
                {
                    Stream stream = null;
                    try
                    {
                        // Open file
                        stream = File.Open(filename, FileMode.Open, FileAccess.Read);
                        XmlTextReader reader = new XmlTextReader(stream);
                        reader.WhitespaceHandling = WhitespaceHandling.None;
                        // With no resolver, external references such as a DTD are not fetched.
                        reader.XmlResolver = null;
                        // Positions on the root element, and the Read below then moves past it, so
                        // the root itself is never checked as an error element.
                        reader.MoveToContent();

                        // Check
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                // Each error element becomes one entry, whatever its depth in the
                                // document.
                                if (reader.Name == "error")
                                {
                                    EecFile ef = new EecFile();

                                    string id_vendorId = reader.GetAttribute("vendorId");
                                    if (!string.IsNullOrEmpty(id_vendorId)) ef.n_VendorId = uint.Parse(id_vendorId);

                                    string id_productCode = reader.GetAttribute("productCode");
                                    if (!string.IsNullOrEmpty(id_productCode)) ef.n_ProductCode = uint.Parse(id_productCode);

                                    string id_revisionNo = reader.GetAttribute("revisionNo");
                                    if (!string.IsNullOrEmpty(id_revisionNo)) ef.n_RevisionNo = uint.Parse(id_revisionNo);

                                    string id_code = reader.GetAttribute("code");
                                    // The code is hexadecimal, so "8130" gives 0x8130 (33072);
                                    // without the attribute the entry keeps code 0. The other
                                    // numeric attributes are decimal, and a value that does not
                                    // parse throws into the catch below.
                                    if (!string.IsNullOrEmpty(id_code)) ef.n_ErrorCode = ushort.Parse(id_code, System.Globalization.NumberStyles.HexNumber);

                                    ef.n_Text = reader.GetAttribute("text");

                                    string id_langid = reader.GetAttribute("langid");
                                    if (!string.IsNullOrEmpty(id_langid)) ef.n_LangId = int.Parse(id_langid);

                                    // Add new error code
                                    _EEC_FILES.Add(ef);
                                }
                            }
                        }

                        // Close
                        reader.Close();
                    }
                    catch (Exception ex)
                    {
                        // Logs
                        LogManager.GlobalLogger.LogException(ex, LogMsg.EErrLangManInvalidLanguages);
                        // Returning here skips the remaining files, while the finally block still
                        // closes the stream.
                        return false;
                    }
                    finally
                    {
                        // Calls close
                        if (stream != null) stream.Close();
                    }
                }
            }

            // Return
            return true;
        }

        #endregion
    }
}
