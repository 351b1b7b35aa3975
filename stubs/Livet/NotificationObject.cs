// Stand-in for Livet (not served here): written from its callers in CMIntegrator and CMTimeChart.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Livet
{
    /// <summary>
    /// Base of the models and view models: tells bindings when a property changed.
    /// </summary>
    public class NotificationObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised after a property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for a property.
        /// </summary>
        /// <param name="propertyName">name of the property; left out, the calling property's name</param>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
