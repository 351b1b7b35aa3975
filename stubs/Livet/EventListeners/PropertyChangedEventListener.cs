// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Livet.EventListeners
{
    /// <summary>
    /// Listens to the PropertyChanged event of one source and passes every change to the registered handlers
    /// until it is disposed.
    /// </summary>
    public sealed class PropertyChangedEventListener : IDisposable
    {
        /// <summary>The object listened to (null once disposed).</summary>
        private INotifyPropertyChanged m_source;

        /// <summary>The handlers called on every change.</summary>
        private readonly List<PropertyChangedEventHandler> m_handlers = new List<PropertyChangedEventHandler>();

        /// <summary>
        /// Constructor: starts listening to the source.
        /// </summary>
        /// <param name="source">the object whose property changes are listened to</param>
        public PropertyChangedEventListener(INotifyPropertyChanged source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            m_source = source;
            m_source.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Adds a handler called for a change of any property of the source.
        /// </summary>
        public void RegisterHandler(PropertyChangedEventHandler handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            lock (m_handlers)
            {
                m_handlers.Add(handler);
            }
        }

        /// <summary>
        /// Stops listening: the source no longer holds this listener, the handlers are no longer called.
        /// </summary>
        public void Dispose()
        {
            if (m_source != null)
            {
                m_source.PropertyChanged -= OnPropertyChanged;
                m_source = null;
            }
            lock (m_handlers)
            {
                m_handlers.Clear();
            }
        }

        /// <summary>
        /// A property of the source changed: call the handlers with the source as sender.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler[] handlers;
            lock (m_handlers)
            {
                handlers = m_handlers.ToArray();
            }
            foreach (PropertyChangedEventHandler handler in handlers)
            {
                handler(sender, e);
            }
        }
    }
}
