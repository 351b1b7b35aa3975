// Stand-in for System.Windows.Interactivity (not served here): written from its callers in CMIntegrator and CMTimeChart.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// A piece of view logic attached to one element (set in XAML with Interaction.Behaviors).
    /// </summary>
    public abstract class Behavior : Freezable, IAttachedObject
    {
        /// <summary>The element this behaviour is attached to.</summary>
        private DependencyObject m_associatedObject;

        /// <summary>The kind of element this behaviour can be attached to.</summary>
        private readonly Type m_associatedType;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p_associatedType">the kind of element it can be attached to</param>
        internal Behavior(Type p_associatedType)
        {
            m_associatedType = p_associatedType;
        }

        /// <summary>
        /// The element this behaviour is attached to, or null.
        /// </summary>
        protected DependencyObject AssociatedObject
        {
            get { return m_associatedObject; }
        }

        /// <summary>
        /// IAttachedObject: the element this behaviour is attached to.
        /// </summary>
        DependencyObject IAttachedObject.AssociatedObject
        {
            get { return m_associatedObject; }
        }

        /// <summary>
        /// Attaches the behaviour to an element and calls OnAttached.
        /// </summary>
        public void Attach(DependencyObject p_obj)
        {
            if (p_obj == m_associatedObject)
            {
                return;
            }
            if (m_associatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another element.");
            }
            if (p_obj != null && !m_associatedType.IsInstanceOfType(p_obj))
            {
                throw new InvalidOperationException(
                    GetType().Name + " can only be attached to a " + m_associatedType.Name + ".");
            }
            m_associatedObject = p_obj;
            OnAttached();
        }

        /// <summary>
        /// Calls OnDetaching and detaches the behaviour.
        /// </summary>
        public void Detach()
        {
            if (m_associatedObject == null)
            {
                return;
            }
            OnDetaching();
            m_associatedObject = null;
        }

        /// <summary>
        /// Called after the behaviour is attached: hook the element's events here.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called before the behaviour is detached: unhook the element's events here.
        /// </summary>
        protected virtual void OnDetaching()
        {
        }

        /// <summary>
        /// Freezable: creates a new instance of the same type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// A behaviour for elements of type T.
    /// </summary>
    /// <typeparam name="T">the kind of element</typeparam>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected Behavior()
            : base(typeof(T))
        {
        }

        /// <summary>
        /// The element this behaviour is attached to, or null.
        /// </summary>
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
