/*
 * Empty model class; its Livet NotificationObject base provides property-change notification.
 */
using Livet;

namespace CMIntegrator.Models
{
    public class Model : NotificationObject
    {
        public Model()
        {
        }
    }
}
