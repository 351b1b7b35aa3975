// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (RibbonAssemblyResourceSetLoader registers these themes' ribbon resource sets). Compiled into InfragisticsWindows (005).
namespace Infragistics.Windows.Themes
{
    /// <summary>
    /// The ribbon's Generic theme.
    /// </summary>
    public static class RibbonGeneric
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"Generic".</summary>
            public override string Theme
            {
                get { return "Generic"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's Onyx theme.
    /// </summary>
    public static class RibbonOnyx
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"Onyx".</summary>
            public override string Theme
            {
                get { return "Onyx"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's Aero theme.
    /// </summary>
    public static class RibbonAero
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"Aero".</summary>
            public override string Theme
            {
                get { return "Aero"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's Royale theme.
    /// </summary>
    public static class RibbonRoyale
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"Royale".</summary>
            public override string Theme
            {
                get { return "Royale"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's RoyaleStrong theme.
    /// </summary>
    public static class RibbonRoyaleStrong
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"RoyaleStrong".</summary>
            public override string Theme
            {
                get { return "RoyaleStrong"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's LunaNormal theme.
    /// </summary>
    public static class RibbonLunaNormal
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"LunaNormal".</summary>
            public override string Theme
            {
                get { return "LunaNormal"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's LunaOlive theme.
    /// </summary>
    public static class RibbonLunaOlive
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"LunaOlive".</summary>
            public override string Theme
            {
                get { return "LunaOlive"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's LunaSilver theme.
    /// </summary>
    public static class RibbonLunaSilver
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"LunaSilver".</summary>
            public override string Theme
            {
                get { return "LunaSilver"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's Office2k7Blue theme.
    /// </summary>
    public static class RibbonOffice2k7Blue
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"Office2k7Blue".</summary>
            public override string Theme
            {
                get { return "Office2k7Blue"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's Office2k7Black theme.
    /// </summary>
    public static class RibbonOffice2k7Black
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"Office2k7Black".</summary>
            public override string Theme
            {
                get { return "Office2k7Black"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's Office2k7Silver theme.
    /// </summary>
    public static class RibbonOffice2k7Silver
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"Office2k7Silver".</summary>
            public override string Theme
            {
                get { return "Office2k7Silver"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's Scenic theme.
    /// </summary>
    public static class RibbonScenic
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"Scenic".</summary>
            public override string Theme
            {
                get { return "Scenic"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's Office2010Blue theme.
    /// </summary>
    public static class RibbonOffice2010Blue
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"Office2010Blue".</summary>
            public override string Theme
            {
                get { return "Office2010Blue"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's Office2013 theme.
    /// </summary>
    public static class RibbonOffice2013
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"Office2013".</summary>
            public override string Theme
            {
                get { return "Office2013"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's AldaVan theme.
    /// </summary>
    public static class RibbonAldaVan
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"AldaVan".</summary>
            public override string Theme
            {
                get { return "AldaVan"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's Metro theme.
    /// </summary>
    public static class RibbonMetro
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"Metro".</summary>
            public override string Theme
            {
                get { return "Metro"; }
            }
        }
    }

    /// <summary>
    /// The ribbon's MetroDark theme.
    /// </summary>
    public static class RibbonMetroDark
    {
        /// <summary>Where the theme's ribbon resource set lies.</summary>
        public sealed class Locator : RibbonThemeLocator
        {
            /// <summary>"MetroDark".</summary>
            public override string Theme
            {
                get { return "MetroDark"; }
            }
        }
    }
}
