// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
namespace Livet.Messaging
{
    /// <summary>
    /// Asks the view to open a window for a view model; the window is shown modal, so Raise returns once it is closed.
    /// </summary>
    public class TransitionMessage : InteractionMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transitionViewModel">the DataContext of the new window</param>
        /// <param name="messageKey">the key that picks the view's trigger (and so the window type)</param>
        public TransitionMessage(ViewModel transitionViewModel, string messageKey)
            : base(messageKey)
        {
            TransitionViewModel = transitionViewModel;
        }

        /// <summary>The DataContext of the new window.</summary>
        public ViewModel TransitionViewModel { get; set; }
    }
}
