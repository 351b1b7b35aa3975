// Stand-in for System.Windows.Interactivity (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System.Reflection;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Fires its actions when the element raises the event named by EventName (e.g. a button's Click),
    /// passing the event arguments. Used where the view starts an interaction itself,
    /// such as a confirmation whose answer goes to a ListenerCommand&lt;ConfirmationMessage&gt;.
    /// </summary>
    public class EventTrigger : TriggerBase<DependencyObject>
    {
        /// <summary>Name of the event listened to.</summary>
        private string m_eventName = "Loaded";

        /// <summary>The event listened to while attached.</summary>
        private EventInfo m_event;

        /// <summary>The handler added to that event.</summary>
        private Delegate m_handler;

        /// <summary>
        /// Name of the element's event that fires the trigger (Loaded when not set).
        /// </summary>
        public string EventName
        {
            get { return m_eventName; }
            set
            {
                if (m_eventName == value)
                {
                    return;
                }
                Unhook();
                m_eventName = value;
                Hook();
            }
        }

        /// <summary>
        /// Starts listening to the event.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            Hook();
        }

        /// <summary>
        /// Stops listening to the event.
        /// </summary>
        protected override void OnDetaching()
        {
            Unhook();
            base.OnDetaching();
        }

        /// <summary>
        /// Adds the handler to the named event of the element.
        /// </summary>
        private void Hook()
        {
            if (AssociatedObject == null || string.IsNullOrEmpty(m_eventName))
            {
                return;
            }
            m_event = AssociatedObject.GetType().GetEvent(m_eventName);
            if (m_event == null)
            {
                throw new ArgumentException("The element has no event named " + m_eventName + ".");
            }
            MethodInfo method = typeof(EventTrigger).GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            m_handler = Delegate.CreateDelegate(m_event.EventHandlerType, this, method);
            m_event.AddEventHandler(AssociatedObject, m_handler);
        }

        /// <summary>
        /// Removes the handler again.
        /// </summary>
        private void Unhook()
        {
            if (m_event != null && AssociatedObject != null)
            {
                m_event.RemoveEventHandler(AssociatedObject, m_handler);
            }
            m_event = null;
            m_handler = null;
        }

        /// <summary>
        /// The event was raised: run the actions.
        /// </summary>
        private void OnEvent(object sender, EventArgs e)
        {
            InvokeActions(e);
        }
    }
}
