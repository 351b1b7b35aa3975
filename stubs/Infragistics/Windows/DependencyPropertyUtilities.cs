// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005 (ribbon).
// Registration of dependency properties.
using System;
using System.Windows;

namespace Infragistics.Windows
{
    /// <summary>
    /// Registers dependency properties and makes their metadata.
    /// </summary>
    public static class DependencyPropertyUtilities
    {
        /// <summary>
        /// Registers an attached property.
        /// </summary>
        public static DependencyProperty RegisterAttached(string p_name, Type p_propertyType, Type p_ownerType, PropertyMetadata p_metadata)
        {
            return DependencyProperty.RegisterAttached(p_name, p_propertyType, p_ownerType, p_metadata);
        }

        /// <summary>
        /// Metadata with a default value (framework metadata, so that it can be overridden per type).
        /// </summary>
        public static PropertyMetadata CreateMetadata(object p_defaultValue)
        {
            return new FrameworkPropertyMetadata(p_defaultValue);
        }
    }
}
