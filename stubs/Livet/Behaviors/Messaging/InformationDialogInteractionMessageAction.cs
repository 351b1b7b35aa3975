// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System.Windows;
using System.Windows.Interactivity;
using Livet.Messaging;

namespace Livet.Behaviors.Messaging
{
    /// <summary>
    /// For an InformationMessage: shows a message box with its text, caption and icon and an OK button.
    /// </summary>
    public class InformationDialogInteractionMessageAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Shows the message box for an InformationMessage; other messages are ignored.
        /// </summary>
        protected override void Invoke(object p_parameter)
        {
            var message = p_parameter as InformationMessage;
            if (message == null)
            {
                return;
            }
            Window owner = ViewWindow.Of(AssociatedObject);
            if (owner != null)
            {
                MessageBox.Show(owner, message.Text, message.Caption, MessageBoxButton.OK, message.Image);
            }
            else
            {
                MessageBox.Show(message.Text, message.Caption, MessageBoxButton.OK, message.Image);
            }
        }
    }
}
