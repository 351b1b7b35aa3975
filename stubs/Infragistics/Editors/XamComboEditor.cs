// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// Editor choosing a value from a list (the grids' combo box columns: dictionaries of display text to value).
using System;
using System.Collections;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Infragistics.Windows.Editors
{
    /// <summary>
    /// Editor choosing its value from ItemsSource.
    /// </summary>
    public class XamComboEditor : ValueEditor
    {
        /// <summary>The items to choose from.</summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(XamComboEditor), new FrameworkPropertyMetadata(null, OnListChanged));

        /// <summary>Property of an item shown (null: "Key" of key/value pairs, the item itself otherwise).</summary>
        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register(
            "DisplayMemberPath", typeof(string), typeof(XamComboEditor), new FrameworkPropertyMetadata(null, OnListChanged));

        /// <summary>Property of an item taken as value (null: "Value" of key/value pairs, the item itself otherwise).</summary>
        public static readonly DependencyProperty ValuePathProperty = DependencyProperty.Register(
            "ValuePath", typeof(string), typeof(XamComboEditor), new FrameworkPropertyMetadata(null, OnListChanged));

        /// <summary>Whether a value can also be typed (the list's text box), not only chosen.</summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(
            "IsEditable", typeof(bool), typeof(XamComboEditor), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

        /// <summary>Whether the list is dropped down (set to true, it enters edit mode and drops the list down).</summary>
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            "IsDropDownOpen", typeof(bool), typeof(XamComboEditor),
            new FrameworkPropertyMetadata(KnownBoxes.FalseBox, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsDropDownOpenChanged));

        /// <summary>The items to choose from.</summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>Property of an item shown.</summary>
        public string DisplayMemberPath
        {
            get { return (string)this.GetValue(DisplayMemberPathProperty); }
            set { this.SetValue(DisplayMemberPathProperty, value); }
        }

        /// <summary>Property of an item taken as value.</summary>
        public string ValuePath
        {
            get { return (string)this.GetValue(ValuePathProperty); }
            set { this.SetValue(ValuePathProperty, value); }
        }

        /// <summary>Whether a value can also be typed, not only chosen.</summary>
        public bool IsEditable
        {
            get { return (bool)this.GetValue(IsEditableProperty); }
            set { this.SetValue(IsEditableProperty, value); }
        }

        /// <summary>Whether the list is dropped down.</summary>
        public bool IsDropDownOpen
        {
            get { return (bool)this.GetValue(IsDropDownOpenProperty); }
            set { this.SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// What the list shows for the current value (the value itself when no item has it).
        /// </summary>
        public object DisplayValue
        {
            get
            {
                object item = this.FindItem(this.Value);
                return item != null ? GetMember(item, this.ResolvedDisplayMemberPath(item)) : this.Value;
            }
        }

        /// <summary>
        /// A combo box over the items, its selected value bound to Value.
        /// </summary>
        internal override FrameworkElement CreateEditElement()
        {
            ComboBox comboBox = new ComboBox
            {
                ItemsSource = this.ItemsSource,
                IsEditable = this.IsEditable,
                VerticalContentAlignment = VerticalAlignment.Center,
            };

            object first = FirstItem(this.ItemsSource);
            if (first != null)
            {
                comboBox.DisplayMemberPath = this.ResolvedDisplayMemberPath(first);
                comboBox.SelectedValuePath = this.ResolvedValuePath(first);
            }

            comboBox.SetBinding(Selector.SelectedValueProperty, new Binding("Value") { Source = this, Mode = BindingMode.TwoWay });
            comboBox.SetBinding(ComboBox.IsDropDownOpenProperty, new Binding("IsDropDownOpen") { Source = this, Mode = BindingMode.TwoWay });
            return comboBox;
        }

        /// <summary>
        /// The value chosen (no text to convert), checked against the limits.
        /// </summary>
        internal override bool TryGetEditedValue(out object p_value, out string p_errorMessage)
        {
            p_value = this.Value;
            return this.CheckConstraint(p_value, out p_errorMessage);
        }

        /// <summary>
        /// The text shown for a value: its item's display member.
        /// </summary>
        internal override string FormatValue(object p_value)
        {
            return DisplayTextOf(this.ItemsSource, this.DisplayMemberPath, this.ValuePath, p_value);
        }

        /// <summary>
        /// The item whose value is p_value.
        /// </summary>
        private object FindItem(object p_value)
        {
            return FindItem(this.ItemsSource, this.ValuePath, p_value);
        }

        private string ResolvedDisplayMemberPath(object p_item)
        {
            return ResolveDisplayMemberPath(this.DisplayMemberPath, p_item);
        }

        private string ResolvedValuePath(object p_item)
        {
            return ResolveValuePath(this.ValuePath, p_item);
        }

        /// <summary>
        /// The text shown for p_value by a list of p_items.
        /// </summary>
        internal static string DisplayTextOf(IEnumerable p_items, string p_displayMemberPath, string p_valuePath, object p_value)
        {
            object item = FindItem(p_items, p_valuePath, p_value);
            object display = item != null ? GetMember(item, ResolveDisplayMemberPath(p_displayMemberPath, item)) : p_value;
            return display == null ? string.Empty : display.ToString();
        }

        /// <summary>
        /// The value of the item of p_items shown as p_text.
        /// </summary>
        internal static bool TryFindValueByDisplayText(IEnumerable p_items, string p_displayMemberPath, string p_valuePath, string p_text, out object p_value)
        {
            p_value = null;
            if (p_items == null)
            {
                return false;
            }

            foreach (object item in p_items)
            {
                object display = GetMember(item, ResolveDisplayMemberPath(p_displayMemberPath, item));
                if (display != null && string.Equals(display.ToString(), p_text, StringComparison.CurrentCulture))
                {
                    p_value = GetMember(item, ResolveValuePath(p_valuePath, item));
                    return true;
                }
            }

            return false;
        }

        private static object FindItem(IEnumerable p_items, string p_valuePath, object p_value)
        {
            if (p_items == null)
            {
                return null;
            }

            foreach (object item in p_items)
            {
                if (object.Equals(GetMember(item, ResolveValuePath(p_valuePath, item)), p_value))
                {
                    return item;
                }
            }

            return null;
        }

        private static string ResolveDisplayMemberPath(string p_path, object p_item)
        {
            if (!string.IsNullOrEmpty(p_path))
            {
                return p_path;
            }

            return IsKeyValuePair(p_item) ? "Key" : null;
        }

        private static string ResolveValuePath(string p_path, object p_item)
        {
            if (!string.IsNullOrEmpty(p_path))
            {
                return p_path;
            }

            return IsKeyValuePair(p_item) ? "Value" : null;
        }

        private static bool IsKeyValuePair(object p_item)
        {
            if (p_item == null)
            {
                return false;
            }

            Type type = p_item.GetType();
            return (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.KeyValuePair<,>)) ||
                   p_item is DictionaryEntry;
        }

        private static object GetMember(object p_item, string p_path)
        {
            if (p_item == null || string.IsNullOrEmpty(p_path))
            {
                return p_item;
            }

            object current = p_item;
            foreach (string name in p_path.Split('.'))
            {
                if (current == null)
                {
                    return null;
                }

                PropertyInfo property = current.GetType().GetProperty(name);
                if (property == null)
                {
                    return null;
                }

                current = property.GetValue(current, null);
            }

            return current;
        }

        private static object FirstItem(IEnumerable p_items)
        {
            if (p_items == null)
            {
                return null;
            }

            foreach (object item in p_items)
            {
                return item;
            }

            return null;
        }

        private static void OnListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamComboEditor)d).UpdateDisplay();
        }

        /// <summary>
        /// Dropping the list down puts the editor in edit mode, where its combo box shows the list.
        /// </summary>
        private static void OnIsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XamComboEditor editor = (XamComboEditor)d;
            if ((bool)e.NewValue && !editor.IsInEditMode && !editor.StartEditMode())
            {
                editor.SetCurrentValue(IsDropDownOpenProperty, KnownBoxes.FalseBox);
            }
        }
    }
}
