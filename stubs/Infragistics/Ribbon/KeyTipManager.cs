// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ApplicationMenu2010's key tip provider). Compiled into InfragisticsWindows (005).
namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// The key tips a ribbon shows over its elements. The stand-in's ribbon draws no key tips of its own: the key tip
    /// providers (ElementKeyTipProvider, the backstage's and its items') answer whoever shows them, and the ribbon's
    /// manager is never showing or hiding any.
    /// </summary>
    internal sealed class KeyTipManager
    {
        /// <summary>Whether key tips are shown (none are: the stand-in's ribbon shows no key tips).</summary>
        internal bool IsActive
        {
            get { return false; }
        }

        /// <summary>Whether the key tips shown are being hidden (none are shown, so none are hidden).</summary>
        internal bool IsHiding
        {
            get { return false; }
        }
    }
}
