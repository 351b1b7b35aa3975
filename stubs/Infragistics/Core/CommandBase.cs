// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 001 (XamPieChart).
// Base of the controls' commands.
using System;
using System.Windows.Input;

namespace Infragistics
{
    /// <summary>
    /// A command: can always run and does nothing until a derived command says what it does.
    /// </summary>
    public class CommandBase : ICommand
    {
        /// <summary>Raised when whether the command can run may have changed.</summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Whether the command can run with p_parameter.
        /// </summary>
        public virtual bool CanExecute(object p_parameter)
        {
            return true;
        }

        /// <summary>
        /// Runs the command: what a derived command does.
        /// </summary>
        public virtual void Execute(object p_parameter)
        {
        }

        /// <summary>
        /// Tells the command's sources to ask CanExecute again.
        /// </summary>
        protected void OnCanExecuteChanged()
        {
            EventHandler handler = this.CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
