// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 001 (XamPieChart).
// The licence provider of the Infragistics controls. No Infragistics licence key exists here and none is made:
// it grants no licence, so .NET's LicenseManager refuses every control that asks for one (LicenseException).
using System;
using System.ComponentModel;
using Infragistics.Shared;

namespace Infragistics.Windows.Licensing
{
    /// <summary>
    /// Licence provider of the Infragistics controls (named by their LicenseProviderAttribute).
    /// </summary>
    public class UltraLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// Looks for the licence of p_type: there is none, so none is granted.
        /// </summary>
        /// <param name="context">Run time or design time</param>
        /// <param name="type">The licensed type</param>
        /// <param name="instance">The object asking (may be null)</param>
        /// <param name="allowExceptions">Throw a LicenseException rather than answer null</param>
        /// <returns>null: no licence</returns>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (allowExceptions)
            {
                throw new LicenseException(type, instance,
                    string.Format("No Infragistics licence was found for {0}; the control can't be created.", ProductName(type)));
            }

            return null;
        }

        /// <summary>
        /// The product named by the type's UltraLicenseAttribute, or the type's name.
        /// </summary>
        private static string ProductName(Type p_type)
        {
            if (p_type == null)
            {
                return string.Empty;
            }

            UltraLicenseAttribute attribute = (UltraLicenseAttribute)Attribute.GetCustomAttribute(p_type, typeof(UltraLicenseAttribute), false);
            return attribute != null ? string.Format("{0} ({1})", attribute.ProductName, attribute.ProductType) : p_type.FullName;
        }
    }
}
