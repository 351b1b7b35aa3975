// Stand-in for System.Windows.Interactivity (not served here): written from its callers in CMIntegrator and CMTimeChart.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// The attached collections Interaction.Triggers and Interaction.Behaviors of an element.
    /// XAML adds to the collection that GetTriggers/GetBehaviors return.
    /// </summary>
    public static class Interaction
    {
        /// <summary>
        /// Holds an element's triggers (registered under another name so that XAML goes through GetTriggers).
        /// </summary>
        private static readonly DependencyProperty InteractionTriggersProperty =
            DependencyProperty.RegisterAttached("InteractionTriggers", typeof(TriggerCollection), typeof(Interaction),
                new PropertyMetadata(null, OnCollectionChanged));

        /// <summary>
        /// Holds an element's behaviours (registered under another name so that XAML goes through GetBehaviors).
        /// </summary>
        private static readonly DependencyProperty InteractionBehaviorsProperty =
            DependencyProperty.RegisterAttached("InteractionBehaviors", typeof(BehaviorCollection), typeof(Interaction),
                new PropertyMetadata(null, OnCollectionChanged));

        /// <summary>
        /// The triggers of an element, created and attached on first use.
        /// </summary>
        public static TriggerCollection GetTriggers(DependencyObject p_obj)
        {
            var triggers = (TriggerCollection)p_obj.GetValue(InteractionTriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                p_obj.SetValue(InteractionTriggersProperty, triggers);
            }
            return triggers;
        }

        /// <summary>
        /// The behaviours of an element, created and attached on first use.
        /// </summary>
        public static BehaviorCollection GetBehaviors(DependencyObject p_obj)
        {
            var behaviors = (BehaviorCollection)p_obj.GetValue(InteractionBehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                p_obj.SetValue(InteractionBehaviorsProperty, behaviors);
            }
            return behaviors;
        }

        /// <summary>
        /// A collection set on an element: detach the old one, attach the new one.
        /// </summary>
        private static void OnCollectionChanged(DependencyObject p_obj, DependencyPropertyChangedEventArgs e)
        {
            var oldCollection = e.OldValue as IAttachedObject;
            if (oldCollection != null)
            {
                oldCollection.Detach();
            }
            var newCollection = e.NewValue as IAttachedObject;
            if (newCollection != null)
            {
                newCollection.Attach(p_obj);
            }
        }
    }
}
