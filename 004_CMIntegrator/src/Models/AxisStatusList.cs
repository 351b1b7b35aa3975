/*
 * Gives typed access to AxisStatus items by hiding the base indexer with one that casts each
 * element it returns.
 */
using CMIntegrator.Common;
using CMIntegrator.Properties;
using System.Xml.Serialization;

namespace CMIntegrator.Models
{
    public class AxisStatusList : AxisBaseList
    {
        new public AxisStatus this[int index]
        {
            get
            {
                return (AxisStatus)base[index];
            }
            set
            {
                base[index] = value;
            }
        }
    }
}
