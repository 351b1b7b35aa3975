// Stand-in for System.Windows.Interactivity (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Something that fires on an element and then runs its actions (set in XAML with Interaction.Triggers).
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Freezable, IAttachedObject
    {
        /// <summary>Key of the read-only Actions property.</summary>
        private static readonly DependencyPropertyKey ActionsPropertyKey =
            DependencyProperty.RegisterReadOnly("Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new PropertyMetadata(null));

        /// <summary>The actions run when the trigger fires.</summary>
        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        /// <summary>The element this trigger is attached to.</summary>
        private DependencyObject m_associatedObject;

        /// <summary>The kind of element this trigger can be attached to.</summary>
        private readonly Type m_associatedType;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p_associatedType">the kind of element it can be attached to</param>
        internal TriggerBase(Type p_associatedType)
        {
            m_associatedType = p_associatedType;
            // held in a dependency property so that the actions get the trigger's DataContext
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        /// <summary>
        /// The actions run when the trigger fires.
        /// </summary>
        public TriggerActionCollection Actions
        {
            get { return (TriggerActionCollection)GetValue(ActionsProperty); }
        }

        /// <summary>
        /// The element this trigger is attached to, or null.
        /// </summary>
        protected DependencyObject AssociatedObject
        {
            get { return m_associatedObject; }
        }

        /// <summary>
        /// IAttachedObject: the element this trigger is attached to.
        /// </summary>
        DependencyObject IAttachedObject.AssociatedObject
        {
            get { return m_associatedObject; }
        }

        /// <summary>
        /// Attaches the trigger and its actions to an element and calls OnAttached.
        /// </summary>
        public void Attach(DependencyObject p_obj)
        {
            if (p_obj == m_associatedObject)
            {
                return;
            }
            if (m_associatedObject != null)
            {
                throw new InvalidOperationException("The trigger is already attached to another element.");
            }
            if (p_obj != null && !m_associatedType.IsInstanceOfType(p_obj))
            {
                throw new InvalidOperationException(
                    GetType().Name + " can only be attached to a " + m_associatedType.Name + ".");
            }
            m_associatedObject = p_obj;
            Actions.Attach(p_obj);
            OnAttached();
        }

        /// <summary>
        /// Calls OnDetaching and detaches the trigger and its actions.
        /// </summary>
        public void Detach()
        {
            if (m_associatedObject == null)
            {
                return;
            }
            OnDetaching();
            Actions.Detach();
            m_associatedObject = null;
        }

        /// <summary>
        /// Runs every action with a parameter.
        /// </summary>
        /// <param name="p_parameter">passed to each action's Invoke</param>
        protected void InvokeActions(object p_parameter)
        {
            foreach (TriggerAction action in Actions)
            {
                action.CallInvoke(p_parameter);
            }
        }

        /// <summary>
        /// Called after the trigger is attached: start listening here.
        /// </summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Called before the trigger is detached: stop listening here.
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
    /// A trigger for elements of type T.
    /// </summary>
    /// <typeparam name="T">the kind of element</typeparam>
    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected TriggerBase()
            : base(typeof(T))
        {
        }

        /// <summary>
        /// The element this trigger is attached to, or null.
        /// </summary>
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
