// Stand-in for System.Windows.Interactivity (not served here): written from its callers in CMIntegrator and CMTimeChart.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// An object that is attached to one element (behaviour, trigger, action).
    /// </summary>
    public interface IAttachedObject
    {
        /// <summary>
        /// The element this object is attached to, or null.
        /// </summary>
        DependencyObject AssociatedObject { get; }

        /// <summary>
        /// Attaches to the element.
        /// </summary>
        void Attach(DependencyObject p_obj);

        /// <summary>
        /// Detaches from the element.
        /// </summary>
        void Detach();
    }
}
