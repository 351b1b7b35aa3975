// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005 (ribbon).
// Resource keys named by a type and a name (e.g. the style of the backstage's back button).
using System;
using System.Reflection;
using System.Windows;

namespace Infragistics.Windows
{
    /// <summary>
    /// A resource key made of a type and a name; two keys of the same type and name are equal.
    /// </summary>
    public class StaticPropertyResourceKey : ResourceKey
    {
        #region Member
        private readonly Type m_type;
        private readonly string m_name;
        #endregion

        /// <summary>
        /// Creates the key p_name of p_type.
        /// </summary>
        public StaticPropertyResourceKey(Type p_type, string p_name)
        {
            CoreUtilities.ValidateNotNull(p_type, "p_type");
            CoreUtilities.ValidateNotNull(p_name, "p_name");
            m_type = p_type;
            m_name = p_name;
        }

        #region Property
        /// <summary>The assembly whose themes hold the resource: that of the type.</summary>
        public override Assembly Assembly
        {
            get { return m_type.Assembly; }
        }
        #endregion

        #region Method
        /// <summary>Equal to a key of the same type and name.</summary>
        public override bool Equals(object obj)
        {
            StaticPropertyResourceKey other = obj as StaticPropertyResourceKey;
            return other != null && other.m_type == m_type && other.m_name == m_name;
        }

        /// <summary>Hash of the type and name.</summary>
        public override int GetHashCode()
        {
            return m_type.GetHashCode() ^ m_name.GetHashCode();
        }

        /// <summary>"Type.Name".</summary>
        public override string ToString()
        {
            return m_type.Name + "." + m_name;
        }
        #endregion
    }
}
