// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005 (ribbon).
// Small checks and helpers of the controls.
using System;

namespace Infragistics.Windows
{
    /// <summary>
    /// Argument checks and weak references.
    /// </summary>
    public static class CoreUtilities
    {
        /// <summary>
        /// Throws ArgumentNullException naming p_name when p_value is null.
        /// </summary>
        public static void ValidateNotNull(object p_value, string p_name)
        {
            if (p_value == null)
            {
                throw new ArgumentNullException(p_name);
            }
        }

        /// <summary>
        /// The target of a weak reference; null when the reference is null or its target was collected.
        /// </summary>
        public static object GetWeakReferenceTargetSafe(WeakReference p_reference)
        {
            if (p_reference == null)
            {
                return null;
            }

            try
            {
                return p_reference.Target;
            }
            catch (InvalidOperationException)
            {
                // the reference was finalized
                return null;
            }
        }
    }
}
