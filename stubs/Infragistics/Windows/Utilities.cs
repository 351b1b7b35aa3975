// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart,
// and in the source fragments 001 (licence check of the charts) and 005 (ribbon: key tips, backstage, resize windows).
// Tree helpers the grids use to find the record presenter under the mouse, and the ribbon to find elements.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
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
        /// Whether p_descendant is p_ancestor or lies below it (visual tree, or logical tree where there is no visual parent).
        /// </summary>
        public static bool IsDescendantOf(DependencyObject p_ancestor, DependencyObject p_descendant)
        {
            if (p_ancestor == null || p_descendant == null)
            {
                return false;
            }

            DependencyObject current = p_descendant;
            while (current != null)
            {
                if (current == p_ancestor)
                {
                    return true;
                }

                current = GetParent(current, false) ?? LogicalTreeHelper.GetParent(current);
            }

            return false;
        }

        /// <summary>
        /// Whether p_element is a UIElement or a UIElement3D (an element that takes input and has visual children).
        /// </summary>
        public static bool IsUIElementOrUIElement3D(DependencyObject p_element)
        {
            return p_element is UIElement || p_element is UIElement3D;
        }

        /// <summary>
        /// The access key of a caption: the character after the first single '_' ("_File" gives 'F'; "__" is a plain '_'),
        /// or '\0' where there is none.
        /// </summary>
        public static char GetFirstMnemonicChar(string p_caption)
        {
            if (string.IsNullOrEmpty(p_caption))
            {
                return '\0';
            }

            for (int i = 0; i < p_caption.Length - 1; i++)
            {
                if (p_caption[i] != '_')
                {
                    continue;
                }

                if (p_caption[i + 1] == '_')
                {
                    i++;
                    continue;
                }

                return p_caption[i + 1];
            }

            return '\0';
        }

        /// <summary>
        /// The first element of type T below p_element in its visual tree (depth first) for which p_match answers true,
        /// or null. p_match sees every element of type T in turn, so that it can also collect them (answering false).
        /// </summary>
        public static T GetTemplateChild<T>(DependencyObject p_element, Func<T, bool> p_match) where T : DependencyObject
        {
            if (p_element == null || !(p_element is Visual || p_element is Visual3D))
            {
                return null;
            }

            for (int i = 0, count = VisualTreeHelper.GetChildrenCount(p_element); i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(p_element, i);
                T typed = child as T;
                if (typed != null && (p_match == null || p_match(typed)))
                {
                    return typed;
                }

                T found = GetTemplateChild<T>(child, p_match);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// The adorner layer nearest to the root above p_element (the window's), and the element it adorns
        /// (the AdornerDecorator or ScrollContentPresenter holding it); null when there is none.
        /// </summary>
        public static AdornerLayer GetRootAdornerLayer(Visual p_element, out UIElement p_adornerLayerHost)
        {
            p_adornerLayerHost = null;
            AdornerLayer rootLayer = null;
            Visual current = p_element;
            while (current != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(current);
                if (layer == null)
                {
                    break;
                }

                rootLayer = layer;
                p_adornerLayerHost = VisualTreeHelper.GetParent(layer) as UIElement;
                current = p_adornerLayerHost != null ? VisualTreeHelper.GetParent(p_adornerLayerHost) as Visual : null;
            }

            return rootLayer;
        }

        /// <summary>
        /// A binding to the property p_property of p_source.
        /// </summary>
        public static Binding CreateBindingObject(DependencyProperty p_property, BindingMode p_mode, object p_source)
        {
            return new Binding { Path = new PropertyPath(p_property), Mode = p_mode, Source = p_source };
        }

        /// <summary>
        /// Validates the licence of p_type for p_instance through the type's licence provider (LicenseManager).
        /// Throws a LicenseException when no valid licence is found.
        /// </summary>
        public static void ValidateLicense(Type p_type, object p_instance)
        {
            License license = LicenseManager.Validate(p_type, p_instance);
            if (license != null)
            {
                license.Dispose();
            }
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
