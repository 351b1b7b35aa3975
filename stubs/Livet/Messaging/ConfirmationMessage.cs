// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System.Windows;

namespace Livet.Messaging
{
    /// <summary>
    /// Asks the view to show a message box with OK/Cancel or Yes/No (...) buttons;
    /// the answer comes back in Response.
    /// </summary>
    public class ConfirmationMessage : InteractionMessage
    {
        /// <summary>
        /// Constructor: an empty message (for XAML); OK/Cancel with the question icon.
        /// </summary>
        public ConfirmationMessage()
        {
            Image = MessageBoxImage.Question;
            Button = MessageBoxButton.OKCancel;
        }

        /// <summary>
        /// Constructor: OK/Cancel with the question icon.
        /// </summary>
        public ConfirmationMessage(string text, string caption, string messageKey)
            : this(text, caption, MessageBoxImage.Question, MessageBoxButton.OKCancel, messageKey)
        {
        }

        /// <summary>
        /// Constructor: the given icon and buttons.
        /// </summary>
        public ConfirmationMessage(string text, string caption, MessageBoxImage image, MessageBoxButton button, string messageKey)
            : base(messageKey)
        {
            Text = text;
            Caption = caption;
            Image = image;
            Button = button;
        }

        /// <summary>The text shown.</summary>
        public string Text { get; set; }

        /// <summary>The title of the message box.</summary>
        public string Caption { get; set; }

        /// <summary>The icon.</summary>
        public MessageBoxImage Image { get; set; }

        /// <summary>The buttons.</summary>
        public MessageBoxButton Button { get; set; }

        /// <summary>
        /// The answer: true for OK/Yes, false for Cancel/No, null while not answered
        /// (and for Cancel of Yes/No/Cancel).
        /// </summary>
        public bool? Response { get; set; }
    }
}
