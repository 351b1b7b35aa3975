// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System;
using System.Windows;
using System.Windows.Interactivity;
using Livet.Messaging;

namespace Livet.Behaviors.Messaging
{
    /// <summary>
    /// For a TransitionMessage: opens a new window of WindowType, modal and owned by the view's window,
    /// with the message's view model as DataContext; returns when it is closed.
    /// </summary>
    public class TransitionInteractionMessageAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// The type of window to open (a Window with a parameterless constructor).
        /// </summary>
        public Type WindowType { get; set; }

        /// <summary>
        /// Opens the window for a TransitionMessage; other messages are ignored.
        /// </summary>
        protected override void Invoke(object p_parameter)
        {
            var message = p_parameter as TransitionMessage;
            if (message == null || WindowType == null)
            {
                return;
            }
            if (!typeof(Window).IsAssignableFrom(WindowType))
            {
                throw new InvalidOperationException(WindowType.Name + " is not a Window.");
            }
            var window = (Window)Activator.CreateInstance(WindowType);
            window.DataContext = message.TransitionViewModel;
            Window owner = ViewWindow.Of(AssociatedObject);
            if (owner != null && owner != window)
            {
                window.Owner = owner;
            }
            window.ShowDialog();
        }
    }
}
