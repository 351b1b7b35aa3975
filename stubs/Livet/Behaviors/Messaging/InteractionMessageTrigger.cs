// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System;
using System.Windows;
using System.Windows.Interactivity;
using Livet.Messaging;

namespace Livet.Behaviors.Messaging
{
    /// <summary>
    /// Listens to a view model's messenger (bind Messenger="{Binding Messenger}") and runs its actions
    /// with each message whose key is MessageKey (every message when MessageKey is empty).
    /// Messages raised on another thread are carried over to the view's thread; Raise waits for the actions.
    /// </summary>
    public class InteractionMessageTrigger : TriggerBase<FrameworkElement>
    {
        /// <summary>The messenger listened to.</summary>
        public static readonly DependencyProperty MessengerProperty =
            DependencyProperty.Register("Messenger", typeof(InteractionMessenger), typeof(InteractionMessageTrigger),
                new PropertyMetadata(null, OnMessengerChanged));

        /// <summary>The messenger this trigger is subscribed to.</summary>
        private InteractionMessenger m_subscribed;

        /// <summary>
        /// The messenger listened to.
        /// </summary>
        public InteractionMessenger Messenger
        {
            get { return (InteractionMessenger)GetValue(MessengerProperty); }
            set { SetValue(MessengerProperty, value); }
        }

        /// <summary>
        /// The key of the messages taken (empty: every message).
        /// </summary>
        public string MessageKey { get; set; }

        /// <summary>
        /// Attached: listen to the messenger.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            Subscribe(Messenger);
        }

        /// <summary>
        /// Detaching: stop listening.
        /// </summary>
        protected override void OnDetaching()
        {
            Subscribe(null);
            base.OnDetaching();
        }

        /// <summary>
        /// The bound messenger changed (e.g. a new DataContext).
        /// </summary>
        private static void OnMessengerChanged(DependencyObject p_obj, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (InteractionMessageTrigger)p_obj;
            if (trigger.AssociatedObject != null)
            {
                trigger.Subscribe((InteractionMessenger)e.NewValue);
            }
        }

        /// <summary>
        /// Listens to a messenger instead of the one before.
        /// </summary>
        private void Subscribe(InteractionMessenger p_messenger)
        {
            if (m_subscribed != null)
            {
                m_subscribed.Raised -= OnMessageRaised;
            }
            m_subscribed = p_messenger;
            if (m_subscribed != null)
            {
                m_subscribed.Raised += OnMessageRaised;
            }
        }

        /// <summary>
        /// A message was raised: run the actions with it when its key matches.
        /// </summary>
        private void OnMessageRaised(object sender, InteractionMessageRaisedEventArgs e)
        {
            InteractionMessage message = e.Message;
            if (!string.IsNullOrEmpty(MessageKey) && MessageKey != message.MessageKey)
            {
                return;
            }
            if (CheckAccess())
            {
                InvokeActions(message);
            }
            else
            {
                Dispatcher.Invoke(new Action(() => InvokeActions(message)));
            }
        }
    }
}
