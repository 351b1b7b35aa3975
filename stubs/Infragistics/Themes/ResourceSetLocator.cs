// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (the ribbon's theme resource sets: RibbonWashBaseLightBrushes.Locator, the locators RibbonAssemblyResourceSetLoader registers).
using System.Reflection;

namespace Infragistics.Windows.Themes
{
    /// <summary>
    /// Where a theme's resource set lies: its assembly, theme name, grouping (the controls it styles) and path.
    /// </summary>
    public abstract class ResourceSetLocator
    {
        /// <summary>The assembly holding the resource set.</summary>
        public abstract Assembly Assembly { get; }

        /// <summary>The theme's name (e.g. "Office2013").</summary>
        public abstract string Theme { get; }

        /// <summary>The grouping: the controls the set styles (e.g. "Ribbon").</summary>
        public abstract string Grouping { get; }

        /// <summary>The path of the set's XAML within the assembly (e.g. "ResourceSets\Ribbon\Ribbon.xaml").</summary>
        public abstract string ResourcePath { get; }
    }
}
