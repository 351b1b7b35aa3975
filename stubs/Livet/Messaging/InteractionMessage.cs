// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
namespace Livet.Messaging
{
    /// <summary>
    /// Base of the messages from a view model to its view.
    /// </summary>
    public class InteractionMessage
    {
        /// <summary>
        /// Constructor: a message without key.
        /// </summary>
        public InteractionMessage()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="messageKey">the key that picks the view's trigger</param>
        public InteractionMessage(string messageKey)
        {
            MessageKey = messageKey;
        }

        /// <summary>
        /// The key that picks the view's trigger (a trigger with the same MessageKey, or one without key).
        /// </summary>
        public string MessageKey { get; set; }
    }
}
