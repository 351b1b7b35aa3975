// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using Livet.Messaging;

namespace Livet.Behaviors.Messaging
{
    /// <summary>
    /// For a ConfirmationMessage: shows a message box with its text, caption, icon and buttons and puts the answer
    /// into its Response (OK/Yes: true, No and Cancel of OK/Cancel: false, else null).
    /// Started by the view itself (e.g. under an EventTrigger on a button's Click), it asks with Message
    /// and then runs CallbackCommand with the answered message (a ListenerCommand&lt;ConfirmationMessage&gt;).
    /// </summary>
    public class ConfirmationDialogInteractionMessageAction : TriggerAction<FrameworkElement>
    {
        /// <summary>The command run with the answered message.</summary>
        public static readonly DependencyProperty CallbackCommandProperty =
            DependencyProperty.Register("CallbackCommand", typeof(ICommand), typeof(ConfirmationDialogInteractionMessageAction),
                new PropertyMetadata(null));

        /// <summary>
        /// The command run with the answered message (optional).
        /// </summary>
        public ICommand CallbackCommand
        {
            get { return (ICommand)GetValue(CallbackCommandProperty); }
            set { SetValue(CallbackCommandProperty, value); }
        }

        /// <summary>
        /// The question asked when the trigger passes no ConfirmationMessage (view-started confirmation).
        /// </summary>
        public ConfirmationMessage Message { get; set; }

        /// <summary>
        /// Asks the question and stores the answer; other messages are ignored.
        /// </summary>
        protected override void Invoke(object p_parameter)
        {
            ConfirmationMessage message = p_parameter as ConfirmationMessage ?? Message;
            if (message == null)
            {
                return;
            }
            Window owner = ViewWindow.Of(AssociatedObject);
            MessageBoxResult result = owner != null
                ? MessageBox.Show(owner, message.Text, message.Caption, message.Button, message.Image)
                : MessageBox.Show(message.Text, message.Caption, message.Button, message.Image);
            message.Response = ToResponse(result, message.Button);

            ICommand command = CallbackCommand;
            if (command != null && command.CanExecute(message))
            {
                command.Execute(message);
            }
        }

        /// <summary>
        /// The answer of a message box as Response.
        /// </summary>
        private static bool? ToResponse(MessageBoxResult p_result, MessageBoxButton p_button)
        {
            switch (p_result)
            {
                case MessageBoxResult.OK:
                case MessageBoxResult.Yes:
                    return true;
                case MessageBoxResult.No:
                    return false;
                case MessageBoxResult.Cancel:
                    if (p_button == MessageBoxButton.OKCancel)
                    {
                        return false;
                    }
                    return null;
                default:
                    return null;
            }
        }
    }
}
