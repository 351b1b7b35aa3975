// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System.Windows;
using System.Windows.Interactivity;
using Livet.Messaging.Windows;

namespace Livet.Behaviors.Messaging.Windows
{
    /// <summary>
    /// For a WindowActionMessage: closes, maximizes, minimizes, restores or activates the view's window.
    /// </summary>
    public class WindowInteractionMessageAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Does the message's action on the window; other messages are ignored.
        /// </summary>
        protected override void Invoke(object p_parameter)
        {
            var message = p_parameter as WindowActionMessage;
            if (message == null)
            {
                return;
            }
            Window window = AssociatedObject as Window ?? Window.GetWindow(AssociatedObject);
            if (window == null)
            {
                return;
            }
            switch (message.Action)
            {
                case WindowAction.Close:
                    window.Close();
                    break;
                case WindowAction.Maximize:
                    window.WindowState = WindowState.Maximized;
                    break;
                case WindowAction.Minimize:
                    window.WindowState = WindowState.Minimized;
                    break;
                case WindowAction.Normal:
                    window.WindowState = WindowState.Normal;
                    break;
                case WindowAction.Active:
                    window.Activate();
                    break;
            }
        }
    }
}
