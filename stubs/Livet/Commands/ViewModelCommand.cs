// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System;
using System.Threading;
using System.Windows.Input;

namespace Livet.Commands
{
    /// <summary>
    /// A command without parameter for a view model: runs an Action, enabled while the optional Func&lt;bool&gt; says so.
    /// </summary>
    public sealed class ViewModelCommand : ICommand
    {
        /// <summary>What the command does.</summary>
        private readonly Action m_execute;

        /// <summary>Whether it may run now (null: always).</summary>
        private readonly Func<bool> m_canExecute;

        /// <summary>The thread context the command was made on (the UI thread's, or null).</summary>
        private readonly SynchronizationContext m_context;

        /// <summary>
        /// Constructor: a command that may always run.
        /// </summary>
        public ViewModelCommand(Action execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Constructor: a command that may run while canExecute returns true.
        /// </summary>
        public ViewModelCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            m_execute = execute;
            m_canExecute = canExecute;
            m_context = SynchronizationContext.Current;
        }

        /// <summary>
        /// Raised by RaiseCanExecuteChanged: bound controls ask CanExecute again.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Whether the command may run now.
        /// </summary>
        public bool CanExecute
        {
            get { return m_canExecute == null || m_canExecute(); }
        }

        /// <summary>
        /// Runs the command (called from code it runs whatever CanExecute says).
        /// </summary>
        public void Execute()
        {
            m_execute();
        }

        /// <summary>
        /// Tells bound controls that CanExecute may have changed (on the thread the command was made on).
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (m_context != null && m_context != SynchronizationContext.Current)
            {
                m_context.Send(state => OnCanExecuteChanged(), null);
            }
            else
            {
                OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// ICommand: whether the command may run now (the parameter is ignored).
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute;
        }

        /// <summary>
        /// ICommand: runs the command (the parameter is ignored).
        /// </summary>
        void ICommand.Execute(object parameter)
        {
            Execute();
        }

        /// <summary>
        /// Raises CanExecuteChanged.
        /// </summary>
        private void OnCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
