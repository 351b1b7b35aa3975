using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using EcResources.Logger;

namespace EcResources.Language
{
    /// <summary>
    /// MANAGER CLASS FOR LANGUAGE TEXTS.
    /// ============================================================================
    /// File        : EcLanguageManager.cs
    /// ============================================================================
    /// </summary>
    public class EcLanguageManager
    {
        /// <summary>
        /// ONE TEXT OF THE LANGUAGE FILES.
        /// </summary>
        public class LanguageText
        {
            public int Id { get; set; }
            public string Text { get; set; }
        }

        #region Declaredations

        private const string _LANGUAGE_RELATIVE_PATH = "Language";

        private static EcLanguageManager n_instance;
        private static string n_startDirectory;
        private readonly Dictionary<int, LanguageText> _TEXTS;

        #endregion

        #region Constructor

        private EcLanguageManager()
        {
            _TEXTS = new Dictionary<int, LanguageText>();
            Load();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// SINGLETON INSTANCE PROPERTY OF EcLanguageManager.
        /// </summary>
        public static EcLanguageManager Instance
        {
            get { return n_instance ?? (n_instance = new EcLanguageManager()); }
        }

        /// <summary>
        /// DIRECTORY THE APPLICATION STARTED FROM, WHERE THE DATA FOLDERS ARE.
        /// </summary>
        public static string StartDirectory
        {
            get { return n_startDirectory ?? AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); }
            set { n_startDirectory = value; }
        }

        /// <summary>
        /// RETURNS ABSOLUTE PATH OF LANGUAGE FILES.
        /// </summary>
        public static string LanguagePath
        {
            get { return StartDirectory + "\\" + _LANGUAGE_RELATIVE_PATH + "\\"; }
        }

        #endregion

        #region Public Indexer

        /// <summary>
        /// GETS THE TEXT OF AN ID; AN UNKNOWN ID HAS NO TEXT.
        /// </summary>
        public LanguageText this[int id]
        {
            get
            {
                LanguageText text;
                return _TEXTS.TryGetValue(id, out text) ? text : new LanguageText { Id = id };
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// RELOADS LANGUAGE FILES FROM STORAGE.
        /// </summary>
        /// <returns>OPERATION SUCCESS STATE</returns>
        public bool Load()
        {
            _TEXTS.Clear();
            if (!Directory.Exists(LanguagePath)) return true;

            foreach (string filename in Directory.GetFiles(LanguagePath))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    using (Stream stream = File.OpenRead(filename)) doc.Load(stream);
                    foreach (XmlElement item in doc.GetElementsByTagName("text"))
                    {
                        int id = int.Parse(item.GetAttribute("id"));
                        if (!_TEXTS.ContainsKey(id)) _TEXTS[id] = new LanguageText { Id = id, Text = item.GetAttribute("text") };
                    }
                }
                catch (Exception ex)
                {
                    LogManager.GlobalLogger.LogException(ex, LogMsg.EErrLangManInvalidLanguages);
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
