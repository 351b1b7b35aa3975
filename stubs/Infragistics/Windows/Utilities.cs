// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// Tree helpers the grids use to find the record presenter under the mouse.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Infragistics.Windows
{
    /// <summary>
    /// Helpers on the element tree.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Returns the nearest ancestor of p_descendant (itself included) that is of p_type,
        /// walking the visual tree, or the logical tree where p_walkLogicalTree is set or the element is not a visual.
        /// </summary>
        public static DependencyObject GetAncestorFromType(DependencyObject p_descendant, Type p_type, bool p_walkLogicalTree)
        {
            DependencyObject current = p_descendant;
            while (current != null)
            {
                if (p_type.IsInstanceOfType(current))
                {
                    return current;
                }

                current = GetParent(current, p_walkLogicalTree);
            }

            return null;
        }

        /// <summary>
        /// The parent of an element: visual parent first, logical parent where asked or where there is no visual one.
        /// </summary>
        private static DependencyObject GetParent(DependencyObject p_element, bool p_walkLogicalTree)
        {
            DependencyObject parent = null;
            if (p_walkLogicalTree)
            {
                parent = LogicalTreeHelper.GetParent(p_element);
            }

            if (parent == null && (p_element is Visual || p_element is Visual3D))
            {
                parent = VisualTreeHelper.GetParent(p_element);
            }

            if (parent == null)
            {
                FrameworkContentElement contentElement = p_element as FrameworkContentElement;
                if (contentElement != null)
                {
                    parent = contentElement.Parent;
                }
            }

            return parent;
        }
    }
}
