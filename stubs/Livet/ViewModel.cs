// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System;
using Livet.Messaging;

namespace Livet
{
    /// <summary>
    /// Base of the view models: a NotificationObject with a messenger to its view, disposable.
    /// </summary>
    public class ViewModel : NotificationObject, IDisposable
    {
        /// <summary>The messenger to the view.</summary>
        private InteractionMessenger m_messenger;

        /// <summary>Set once Dispose ran.</summary>
        private bool m_disposed;

        /// <summary>
        /// The messenger through which the view model asks its view for windows and dialogs.
        /// </summary>
        public InteractionMessenger Messenger
        {
            get
            {
                if (m_messenger == null)
                {
                    m_messenger = new InteractionMessenger();
                }
                return m_messenger;
            }
            set
            {
                m_messenger = value;
            }
        }

        /// <summary>
        /// Releases what the view model holds (once).
        /// </summary>
        public void Dispose()
        {
            if (m_disposed)
            {
                return;
            }
            m_disposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases what the view model holds: derived classes override it and call the base.
        /// </summary>
        /// <param name="disposing">true when called from Dispose()</param>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
