// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System.Windows;

namespace Livet.Messaging
{
    /// <summary>
    /// Asks the view to show a message box with an OK button.
    /// </summary>
    public class InformationMessage : InteractionMessage
    {
        /// <summary>
        /// Constructor: an empty message (for XAML).
        /// </summary>
        public InformationMessage()
        {
            Image = MessageBoxImage.Information;
        }

        /// <summary>
        /// Constructor: a message box with the information icon.
        /// </summary>
        public InformationMessage(string text, string caption, string messageKey)
            : this(text, caption, MessageBoxImage.Information, messageKey)
        {
        }

        /// <summary>
        /// Constructor: a message box with the given icon.
        /// </summary>
        public InformationMessage(string text, string caption, MessageBoxImage image, string messageKey)
            : base(messageKey)
        {
            Text = text;
            Caption = caption;
            Image = image;
        }

        /// <summary>The text shown.</summary>
        public string Text { get; set; }

        /// <summary>The title of the message box.</summary>
        public string Caption { get; set; }

        /// <summary>The icon.</summary>
        public MessageBoxImage Image { get; set; }
    }
}
