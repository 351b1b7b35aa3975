// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart,
// and in the Infragistics source fragments 001 (InfragisticsControlsCharts) and 005 (InfragisticsWindows).
// The XAML namespaces that the views use map onto the stand-in's namespaces.
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

[assembly: AssemblyTitle("InfragisticsWPF")]
[assembly: AssemblyDescription("Stand-in for the Infragistics WPF controls used by CMIntegrator, CMTimeChart and the fragments 001 and 005")]
[assembly: AssemblyVersion("1.0.0.0")]

// the fragments reach the stand-in's internal members (PieChartBase's view, the tab control's selection, Win32 calls)
[assembly: InternalsVisibleTo("InfragisticsControlsCharts")]
[assembly: InternalsVisibleTo("InfragisticsWindows")]

[assembly: XmlnsDefinition("http://infragistics.com/DockManager", "Infragistics.Windows.DockManager")]
[assembly: XmlnsDefinition("http://infragistics.com/DockManager", "Infragistics.Windows.DockManager.Events")]
[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter")]
[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter.Events")]
[assembly: XmlnsDefinition("http://infragistics.com/Editors", "Infragistics.Windows.Editors")]
