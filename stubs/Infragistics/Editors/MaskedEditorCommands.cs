// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ElementKeyTipProvider, the key tips of the editors' spin and drop-down buttons).
using System.Windows.Input;

namespace Infragistics.Windows.Editors
{
    /// <summary>
    /// Commands of the masked editors (XamMaskedEditor, XamDateTimeEditor), run with ExecuteCommand or by their buttons.
    /// </summary>
    public static class MaskedEditorCommands
    {
        /// <summary>Steps the value up (a number by 1, a date by a day).</summary>
        public static readonly RoutedCommand SpinUp = new RoutedCommand("SpinUp", typeof(MaskedEditorCommands));

        /// <summary>Steps the value down (a number by 1, a date by a day).</summary>
        public static readonly RoutedCommand SpinDown = new RoutedCommand("SpinDown", typeof(MaskedEditorCommands));

        /// <summary>Opens or closes the drop-down (the calendar of a date editor).</summary>
        public static readonly RoutedCommand ToggleDropDown = new RoutedCommand("ToggleDropDown", typeof(MaskedEditorCommands));
    }
}
