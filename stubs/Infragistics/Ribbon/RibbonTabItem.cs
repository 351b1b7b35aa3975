// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ApplicationMenu2010 restores the ribbon's selected tab when it closes). Compiled into InfragisticsWindows (005).
using System.Windows.Controls;

namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// A tab of the ribbon (XamRibbon.Tabs): its Header in the tab row, its Content (the tab's tools) below while selected.
    /// </summary>
    public class RibbonTabItem : TabItem
    {
    }
}
