// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System;

namespace Livet.Messaging
{
    /// <summary>
    /// Carries messages from a view model to its view: Raise hands the message to every listener
    /// (the view's InteractionMessageTrigger) and returns when they are done, so that a dialog's answer
    /// is in the message when Raise returns.
    /// </summary>
    public sealed class InteractionMessenger
    {
        /// <summary>
        /// Raised for every message.
        /// </summary>
        public event EventHandler<InteractionMessageRaisedEventArgs> Raised;

        /// <summary>
        /// Sends a message to the view.
        /// </summary>
        /// <param name="message">the message (its MessageKey picks the trigger)</param>
        public void Raise(InteractionMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            EventHandler<InteractionMessageRaisedEventArgs> handler = Raised;
            if (handler != null)
            {
                handler(this, new InteractionMessageRaisedEventArgs(message));
            }
        }
    }

    /// <summary>
    /// The message of an InteractionMessenger.Raised event.
    /// </summary>
    public sealed class InteractionMessageRaisedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public InteractionMessageRaisedEventArgs(InteractionMessage message)
        {
            Message = message;
        }

        /// <summary>
        /// The message raised.
        /// </summary>
        public InteractionMessage Message { get; private set; }
    }
}
