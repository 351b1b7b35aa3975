// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 001 (XamPieChart).
// Names the licensed product of a control; UltraLicenseProvider names it when it refuses the licence.
using System;

namespace Infragistics.Shared
{
    /// <summary>
    /// The licensed product a control belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class UltraLicenseAttribute : Attribute
    {
        /// <summary>
        /// The WPF product lines a licence is sold for.
        /// </summary>
        public enum WpfProductType
        {
            /// <summary>The data chart (XamDataChart, XamPieChart).</summary>
            DataChart = 0,
        }

        #region Member
        private readonly string m_productName;
        private readonly WpfProductType m_productType;
        #endregion

        /// <summary>
        /// Names the licensed product.
        /// </summary>
        /// <param name="p_productName">The control's product name</param>
        /// <param name="p_productType">The product line whose licence it needs</param>
        public UltraLicenseAttribute(string p_productName, WpfProductType p_productType)
        {
            m_productName = p_productName;
            m_productType = p_productType;
        }

        #region Property
        /// <summary>The control's product name.</summary>
        public string ProductName
        {
            get { return m_productName; }
        }

        /// <summary>The product line whose licence it needs.</summary>
        public WpfProductType ProductType
        {
            get { return m_productType; }
        }
        #endregion
    }
}
