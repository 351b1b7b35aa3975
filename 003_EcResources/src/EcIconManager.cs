/*
 * Returns icon images from the assembly's embedded resources through a single instance created on
 * first access. Each image is cached by name, so repeated lookups reuse the same BitmapImage, and
 * loading goes through EcResourcesHelper.GetBitmapImage.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace EcResources
{
    /// <summary>
    /// MANAGER CLASS FOR ICON RESOURCES.
    /// ============================================================================
    /// File        : EcIconManager.cs
    /// Released at : 2016-07-04
    /// ============================================================================
    /// </summary>
    public class EcIconManager
    {
        #region Declaredations

        private static EcIconManager n_instance;

        #endregion

        #region Constructor

        private EcIconManager()
        {
            IconCache = new Dictionary<string, BitmapImage>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// SINGLETON INSTANCE PROPERTY OF EcIconManager.
        /// </summary>
        public static EcIconManager Instance
        {
            get { return n_instance ?? (n_instance = new EcIconManager()); }
        }

        /// <summary>
        /// Keys are names after '@' is turned into '.'; a value is null when no embedded icon of
        /// that name exists.
        /// </summary>
        private Dictionary<string, BitmapImage> IconCache { get; set; }

        #endregion

        #region Public Indexer

        /// <summary>
        /// GETS THE PROPER ICON ACCORDING TO ICON FILENAME.
        /// </summary>
        /// <param name="name">ICON FILENAME</param>
        /// <returns>ICON</returns>
        public BitmapImage this[string name]
        {
            get
            {
                if (IconCache != null)
                {
                    // Lets callers write a file name with '@' in place of the dot, so "save@png"
                    // is looked up as "save.png".
                    name = name.Replace('@', '.');
                    if (!IconCache.ContainsKey(name)) IconCache.Add(name, EcResourcesHelper.GetBitmapImage(name));
                    // A cached null is retried on every access and replaced if the load then
                    // succeeds, so a miss is never stored for good.
                    return IconCache[name] ?? (IconCache[name] = EcResourcesHelper.GetBitmapImage(name));
                }
                return EcResourcesHelper.GetBitmapImage(name);
            }
        }

        #endregion
    }
}
