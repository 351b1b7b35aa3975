/*
 * Defines a ribbon brush resource set exposed as a lazily created instance per thread. A nested
 * Locator tells the resource system which assembly, theme, grouping and XAML path the set uses.
 * The outer class passes its own Locator to the RibbonOffice2k7Brushes base as the generic
 * argument, tying the brushes to that location.
 */
namespace Infragistics.Windows.Themes
{
    using System;

	public class RibbonWashBaseLightBrushes : Infragistics.Windows.Themes.RibbonOffice2k7Brushes<RibbonWashBaseLightBrushes.Locator>
    {
        /// <summary>
        /// ThreadStatic gives each thread its own field, so the null check in Instance needs no
        /// lock, but each thread builds a separate instance.
        /// </summary>
        [ThreadStatic]
        private static RibbonWashBaseLightBrushes g_Instance;
        public static RibbonWashBaseLightBrushes Instance
        {
            get
            {
                if ( g_Instance == null )
                {
                    g_Instance = new RibbonWashBaseLightBrushes();
                }
                return g_Instance;
            }
        }

        public RibbonWashBaseLightBrushes()
        {
        }

        #region Locator Nested Class

        [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
        public new class Locator : ResourceSetLocator
        {
            public override System.Reflection.Assembly Assembly
            {
                get
                {
                    // GetType returns the runtime type, so a derived locator reports its own
                    // assembly.
                    return this.GetType().Assembly;
                }
            }

            public override string Theme
            {
                get
                {
                    return "HighContrastBrushes";
                }
            }

            public override string Grouping
            {
                get
                {
                    return "Ribbon";
                }
            }

            public override string ResourcePath
            {
                get
                {
                    // Relative path within the assembly, written with backslash separators.
                    return "ResourceSets\\RibbonBrushes\\RibbonWashBaseLightBrushes.xaml";
                }
            }
        }
        #endregion //Locator Nested Class
    }
}
