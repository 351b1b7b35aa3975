using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;

namespace EcResources
{
    /// <summary>
    /// HELPER FUNCTION CLASS.
    /// ============================================================================
    /// File        : EcResourcesHelper.cs
    /// Released at : 2016-07-04
    /// ============================================================================
    /// </summary>
    public class EcResourcesHelper
    {
        #region Public Function

        /// <summary>
        /// GET <see cref="Stream"/> FOR A EMBEDDED RESOURCES.
        /// </summary>
        /// <param name="sectionName">NAME OF THE SECTION</param>
        /// <param name="resourceName">NAME OF THE EMBEDDED RESOURCE</param>
        public static Stream GetEmbeddedResourceStream(string sectionName, string resourceName)
        {
            // Example: ("Icons", "save.png") gives "EcResources.Icons.save.png". Returns null when
            // no resource has that name.
            string fullResourceName = "EcResources." + sectionName + "." + resourceName;
            return Assembly.GetExecutingAssembly().GetManifestResourceStream(fullResourceName);
        }

        /// <summary>
        /// GET <see cref="BitmapImage"/> FOR A EMBEDDED RESOURCES.
        /// </summary>
        /// <param name="imageName">NAME OF THE IMAGE RESOURCE</param>
        public static BitmapImage GetBitmapImage(string imageName)
        {
            // A null or empty name and a name with no matching resource both give null.
            if (string.IsNullOrEmpty(imageName)) return null;

            // Get embedded resource image
            if (GetEmbeddedResourceStream("Icons", imageName) == null) return null;

            // Create bitmap header
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // The first stream only tests that the resource exists; the image gets a fresh stream.
            // StreamSource must be set between BeginInit and EndInit.
            image.StreamSource = GetEmbeddedResourceStream("Icons", imageName);
            image.EndInit();
            return image;
        }

        /// <summary>
        /// GET EMBEDDED RESOURCE NAMES.
        /// </summary>
        public static string[] GetEmbeddedResourceNames()
        {
            return Assembly.GetExecutingAssembly().GetManifestResourceNames();
        }

        #endregion
    }
}
