// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// CommonFunc.SetInfragisticsResourceLanguage replaces the editors' messages; ValueConstraint and the editors read them.
// (A namespace, so that "using Infragistics.Windows.Editors;" brings no second "Resources" beside the programs' own.)
namespace Infragistics.Windows.Editors.Resources
{
    /// <summary>
    /// The editors' replaceable texts.
    /// </summary>
    public static class Customizer
    {
        private static readonly ResourceCustomizer s_strings = new ResourceCustomizer();

        /// <summary>Replaces the text of the given name (null: back to the default).</summary>
        public static void SetCustomizedString(string p_name, string p_value)
        {
            s_strings.SetCustomizedString(p_name, p_value);
        }

        /// <summary>The text of the given name: the replacement where one was set, p_default otherwise.</summary>
        public static string GetCustomizedString(string p_name, string p_default)
        {
            return s_strings.GetCustomizedString(p_name, p_default);
        }
    }
}
