// Stand-in for System.Windows.Interactivity (not served here): written from its callers in CMIntegrator and CMTimeChart.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// Something done when a trigger fires.
    /// </summary>
    public abstract class TriggerAction : Freezable, IAttachedObject
    {
        /// <summary>The element this action is attached to.</summary>
        private DependencyObject m_associatedObject;

        /// <summary>The kind of element this action can be attached to.</summary>
        private readonly Type m_associatedType;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p_associatedType">the kind of element it can be attached to</param>
        internal TriggerAction(Type p_associatedType)
        {
            m_associatedType = p_associatedType;
        }

        /// <summary>
        /// The element this action is attached to, or null.
        /// </summary>
        protected DependencyObject AssociatedObject
        {
            get { return m_associatedObject; }
        }

        /// <summary>
        /// IAttachedObject: the element this action is attached to.
        /// </summary>
        DependencyObject IAttachedObject.AssociatedObject
        {
            get { return m_associatedObject; }
        }

        /// <summary>
        /// Attaches the action to an element and calls OnAttached.
        /// </summary>
        public void Attach(DependencyObject p_obj)
        {
            if (p_obj == m_associatedObject)
            {
                return;
            }
            if (m_associatedObject != null)
            {
                throw new InvalidOperationException("The action is already attached to another element.");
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
        /// Calls OnDetaching and detaches the action.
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
        /// Called by the trigger: runs Invoke when attached.
        /// </summary>
        internal void CallInvoke(object p_parameter)
        {
            if (m_associatedObject != null)
            {
                Invoke(p_parameter);
            }
        }

        /// <summary>
        /// Does the action.
        /// </summary>
        /// <param name="p_parameter">what the trigger passes (a message, event arguments ...)</param>
        protected abstract void Invoke(object p_parameter);

        /// <summary>
        /// Called after the action is attached.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called before the action is detached.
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
    /// An action for elements of type T.
    /// </summary>
    /// <typeparam name="T">the kind of element</typeparam>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected TriggerAction()
            : base(typeof(T))
        {
        }

        /// <summary>
        /// The element this action is attached to, or null.
        /// </summary>
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
