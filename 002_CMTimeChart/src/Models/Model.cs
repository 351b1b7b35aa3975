using Livet;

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
