using Livet;
using Livet.Messaging;
using Livet.Messaging.IO;
using Livet.EventListeners;
using Livet.Messaging.Windows;

using CMTimeChart.Common;

namespace CMTimeChart.Models
{
    public class Model : NotificationObject
    {
        public Model()
        {
        }
    }
}
