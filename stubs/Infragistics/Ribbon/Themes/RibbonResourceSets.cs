// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (RibbonAssemblyResourceSetLoader, RibbonWashBaseLightBrushes). Compiled into InfragisticsWindows (005), whose
// resource sets they name. The XAML of the sets is not part of the fragments.
using System;
using System.Windows;

namespace Infragistics.Windows.Themes
{
    /// <summary>
    /// The locator of a ribbon resource set, kept once per locator type.
    /// </summary>
    public static class RibbonResourceSet<TLocator> where TLocator : ResourceSetLocator, new()
    {
        private static readonly TLocator s_location = new TLocator();

        /// <summary>Where the resource set lies.</summary>
        public static ResourceSetLocator Location
        {
            get { return s_location; }
        }
    }

    /// <summary>
    /// A set of the ribbon's brushes in the Office 2007 manner: the resource dictionary its locator names,
    /// loaded when the set is created.
    /// </summary>
    public class RibbonOffice2k7Brushes<TLocator> : ResourceDictionary where TLocator : ResourceSetLocator, new()
    {
        private static readonly TLocator s_locator = new TLocator();

        /// <summary>
        /// Creates the set, loading the XAML its locator names from the locator's assembly.
        /// </summary>
        public RibbonOffice2k7Brushes()
        {
            this.Source = new Uri(string.Format("pack://application:,,,/{0};component/{1}",
                s_locator.Assembly.GetName().Name, s_locator.ResourcePath.Replace('\\', '/')), UriKind.Absolute);
        }

        /// <summary>Where the set lies.</summary>
        public static TLocator Locator
        {
            get { return s_locator; }
        }
    }

    /// <summary>
    /// Locator of a ribbon theme's resource set in this assembly: grouping "Ribbon", path ResourceSets\Ribbon\Ribbon{Theme}.xaml.
    /// </summary>
    public abstract class RibbonThemeLocator : ResourceSetLocator
    {
        /// <summary>This assembly.</summary>
        public override System.Reflection.Assembly Assembly
        {
            get { return this.GetType().Assembly; }
        }

        /// <summary>"Ribbon".</summary>
        public override string Grouping
        {
            get { return "Ribbon"; }
        }

        /// <summary>ResourceSets\Ribbon\Ribbon{Theme}.xaml.</summary>
        public override string ResourcePath
        {
            get { return "ResourceSets\\Ribbon\\Ribbon" + this.Theme + ".xaml"; }
        }
    }
}
