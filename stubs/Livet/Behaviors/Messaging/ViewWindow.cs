// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System.Windows;

namespace Livet.Behaviors.Messaging
{
    /// <summary>
    /// Finds the window of a view element, to own the dialogs the actions open.
    /// </summary>
    internal static class ViewWindow
    {
        /// <summary>
        /// The window holding the element (or the element itself) when it is shown, else null.
        /// </summary>
        internal static Window Of(DependencyObject p_element)
        {
            Window window = p_element as Window ?? Window.GetWindow(p_element);
            if (window != null && window.IsVisible)
            {
                return window;
            }
            return null;
        }
    }
}
