// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The XAML namespaces that the views use map onto the stand-in's namespaces.
using System.Reflection;
using System.Windows.Markup;

[assembly: AssemblyTitle("InfragisticsWPF")]
[assembly: AssemblyDescription("Stand-in for the Infragistics WPF controls used by CMIntegrator and CMTimeChart")]
[assembly: AssemblyVersion("1.0.0.0")]

[assembly: XmlnsDefinition("http://infragistics.com/DockManager", "Infragistics.Windows.DockManager")]
[assembly: XmlnsDefinition("http://infragistics.com/DockManager", "Infragistics.Windows.DockManager.Events")]
[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter")]
[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter.Events")]
[assembly: XmlnsDefinition("http://infragistics.com/Editors", "Infragistics.Windows.Editors")]
