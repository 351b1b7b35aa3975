// Stand-in for Infragistics WPF (not served here): the ribbon's pieces, compiled into InfragisticsWindows (005).
// The default styles of the ribbon's controls lie in this assembly's Themes/Generic.xaml.
using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
