// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005 (ribbon).
// Boxed values kept once, so that setting a bool dependency property does not box each time.
namespace Infragistics.Windows
{
    /// <summary>
    /// The boxed bool values.
    /// </summary>
    public static class KnownBoxes
    {
        /// <summary>true, boxed.</summary>
        public static readonly object TrueBox = true;

        /// <summary>false, boxed.</summary>
        public static readonly object FalseBox = false;
    }
}
