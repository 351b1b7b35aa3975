// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
namespace Livet.Messaging.Windows
{
    /// <summary>
    /// What a WindowActionMessage asks of the view's window.
    /// </summary>
    public enum WindowAction
    {
        /// <summary>Close the window.</summary>
        Close,
        /// <summary>Maximize the window.</summary>
        Maximize,
        /// <summary>Minimize the window.</summary>
        Minimize,
        /// <summary>Restore the window to its normal size.</summary>
        Normal,
        /// <summary>Activate the window.</summary>
        Active,
    }

    /// <summary>
    /// Asks the view to close (minimize, ...) its window.
    /// </summary>
    public class WindowActionMessage : InteractionMessage
    {
        /// <summary>
        /// Constructor: a message without key.
        /// </summary>
        public WindowActionMessage(WindowAction action)
            : this(action, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public WindowActionMessage(WindowAction action, string messageKey)
            : base(messageKey)
        {
            Action = action;
        }

        /// <summary>What to do with the window.</summary>
        public WindowAction Action { get; set; }
    }
}
