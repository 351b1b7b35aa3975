// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The grid's commands: moving the active cell and the clipboard.
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Commands a grid runs with ExecuteCommand.
    /// </summary>
    public static class DataPresenterCommands
    {
        /// <summary>Activates the cell above.</summary>
        public static readonly RoutedCommand CellAbove = new RoutedCommand("CellAbove", typeof(DataPresenterCommands));

        /// <summary>Activates the cell below.</summary>
        public static readonly RoutedCommand CellBelow = new RoutedCommand("CellBelow", typeof(DataPresenterCommands));

        /// <summary>Activates the cell on the left.</summary>
        public static readonly RoutedCommand CellLeft = new RoutedCommand("CellLeft", typeof(DataPresenterCommands));

        /// <summary>Activates the cell on the right.</summary>
        public static readonly RoutedCommand CellRight = new RoutedCommand("CellRight", typeof(DataPresenterCommands));

        /// <summary>Copies the selected cells to the clipboard (Ctrl+C).</summary>
        public static readonly RoutedCommand Copy = new RoutedCommand("Copy", typeof(DataPresenterCommands));

        /// <summary>Pastes the clipboard from the active cell on (Ctrl+V).</summary>
        public static readonly RoutedCommand Paste = new RoutedCommand("Paste", typeof(DataPresenterCommands));
    }

    /// <summary>
    /// How a grid lays out its records.
    /// </summary>
    public class GridViewSettings
    {
        private Orientation m_orientation = Orientation.Vertical;

        /// <summary>Raised when a setting changed.</summary>
        internal event System.EventHandler Changed;

        /// <summary>Vertical: a row per record, a column per field; Horizontal: a column per record, a row per field.</summary>
        public Orientation Orientation
        {
            get { return m_orientation; }
            set
            {
                if (m_orientation == value)
                {
                    return;
                }

                m_orientation = value;
                System.EventHandler handler = this.Changed;
                if (handler != null)
                {
                    handler(this, System.EventArgs.Empty);
                }
            }
        }
    }
}
