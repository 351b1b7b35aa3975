// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ExternalResizeWindow; RibbonWindowCommands are its commands). Compiled into InfragisticsWindows (005).
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Windows.Ribbon
{
    /// <summary>
    /// The window of a ribbon (its content a RibbonWindowContentHost). It runs the RibbonWindowCommands:
    /// maximize, minimize, restore and close.
    /// </summary>
    public class XamRibbonWindow : Window
    {
        /// <summary>
        /// Creates the window with its commands.
        /// </summary>
        public XamRibbonWindow()
        {
            this.CommandBindings.Add(new CommandBinding(RibbonWindowCommands.MaximizeCommand,
                (sender, e) => this.WindowState = WindowState.Maximized,
                (sender, e) => e.CanExecute = this.CanResize && this.WindowState != WindowState.Maximized));
            this.CommandBindings.Add(new CommandBinding(RibbonWindowCommands.MinimizeCommand,
                (sender, e) => this.WindowState = WindowState.Minimized,
                (sender, e) => e.CanExecute = this.ResizeMode != ResizeMode.NoResize && this.WindowState != WindowState.Minimized));
            this.CommandBindings.Add(new CommandBinding(RibbonWindowCommands.RestoreCommand,
                (sender, e) => this.WindowState = WindowState.Normal,
                (sender, e) => e.CanExecute = this.WindowState != WindowState.Normal));
            this.CommandBindings.Add(new CommandBinding(RibbonWindowCommands.CloseCommand,
                (sender, e) => this.Close(),
                (sender, e) => e.CanExecute = true));
        }

        /// <summary>Whether the window can be resized (and so maximized).</summary>
        private bool CanResize
        {
            get { return this.ResizeMode == ResizeMode.CanResize || this.ResizeMode == ResizeMode.CanResizeWithGrip; }
        }
    }
}
