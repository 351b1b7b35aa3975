// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The editors shown in the grid cells: a value shown as text, edited in a text box while in edit mode.
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Windows.Editors
{
    /// <summary>
    /// What a cell does for the editor it holds (implemented by the grid's cell presenter).
    /// </summary>
    internal interface IValueEditorHost
    {
        /// <summary>Asks the grid to put the cell in edit mode.</summary>
        bool StartEditMode(ValueEditor p_editor);

        /// <summary>Asks the grid to take or drop the edit.</summary>
        bool EndEditMode(ValueEditor p_editor, bool p_acceptChanges, bool p_force);

        /// <summary>The editor's value changed.</summary>
        void OnEditorValueChanged(ValueEditor p_editor);

        /// <summary>The check of a check editor was clicked.</summary>
        void OnCheckClicked(ValueEditor p_editor);
    }

    /// <summary>
    /// Editor of one value: shows it as text and edits it in a text box.
    /// </summary>
    public class ValueEditor : Control
    {
        #region Dependency properties
        /// <summary>The value edited.</summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(ValueEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValuePropertyChanged));

        /// <summary>The value as text (what the text box holds in edit mode).</summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(ValueEditor),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextPropertyChanged));

        /// <summary>The type the text is converted to (null: the value's own type).</summary>
        public static readonly DependencyProperty ValueTypeProperty = DependencyProperty.Register(
            "ValueType", typeof(Type), typeof(ValueEditor), new FrameworkPropertyMetadata(null));

        /// <summary>The limits checked before a value is taken.</summary>
        public static readonly DependencyProperty ValueConstraintProperty = DependencyProperty.Register(
            "ValueConstraint", typeof(ValueConstraint), typeof(ValueEditor), new FrameworkPropertyMetadata(null));

        /// <summary>Whether the value can't be edited.</summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(ValueEditor), new FrameworkPropertyMetadata(false));

        private static readonly DependencyPropertyKey IsInEditModePropertyKey = DependencyProperty.RegisterReadOnly(
            "IsInEditMode", typeof(bool), typeof(ValueEditor), new FrameworkPropertyMetadata(false));

        /// <summary>Whether the editor is in edit mode.</summary>
        public static readonly DependencyProperty IsInEditModeProperty = IsInEditModePropertyKey.DependencyProperty;
        #endregion

        #region Member
        private UIElement m_child;
        private readonly TextBlock m_display;
        private FrameworkElement m_editElement;
        private bool m_isSettingText;
        #endregion

        /// <summary>
        /// Creates the editor, showing its value as text.
        /// </summary>
        public ValueEditor()
        {
            m_display = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(3, 0, 3, 0),
                TextTrimming = TextTrimming.CharacterEllipsis,
            };
            this.Focusable = true;
            this.SetChild(this.CreateDisplayElement());
        }

        #region Property
        /// <summary>The value edited.</summary>
        public object Value
        {
            get { return this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        /// <summary>The value as text.</summary>
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        /// <summary>The type the text is converted to.</summary>
        public Type ValueType
        {
            get { return (Type)this.GetValue(ValueTypeProperty); }
            set { this.SetValue(ValueTypeProperty, value); }
        }

        /// <summary>The limits checked before a value is taken.</summary>
        public ValueConstraint ValueConstraint
        {
            get { return (ValueConstraint)this.GetValue(ValueConstraintProperty); }
            set { this.SetValue(ValueConstraintProperty, value); }
        }

        /// <summary>Whether the value can't be edited.</summary>
        public bool IsReadOnly
        {
            get { return (bool)this.GetValue(IsReadOnlyProperty); }
            set { this.SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>Whether the editor is in edit mode.</summary>
        public bool IsInEditMode
        {
            get { return (bool)this.GetValue(IsInEditModeProperty); }
        }

        /// <summary>The cell that holds the editor (null for an editor on its own).</summary>
        internal IValueEditorHost Host { get; set; }

        /// <summary>The text shown out of edit mode.</summary>
        protected TextBlock DisplayTextBlock
        {
            get { return m_display; }
        }
        #endregion

        #region Edit mode
        /// <summary>
        /// Puts the editor in edit mode.
        /// </summary>
        /// <returns>true when in edit mode</returns>
        public bool StartEditMode()
        {
            if (this.IsInEditMode)
            {
                return true;
            }

            if (this.Host != null)
            {
                return this.Host.StartEditMode(this);
            }

            return this.EnterEditMode();
        }

        /// <summary>
        /// Leaves edit mode.
        /// </summary>
        /// <param name="p_acceptChanges">Take the edited value</param>
        /// <param name="p_force">Leave even when the edited value is refused</param>
        /// <returns>true when out of edit mode</returns>
        public bool EndEditMode(bool p_acceptChanges, bool p_force)
        {
            if (!this.IsInEditMode)
            {
                return true;
            }

            if (this.Host != null)
            {
                return this.Host.EndEditMode(this, p_acceptChanges, p_force);
            }

            if (p_acceptChanges)
            {
                object value;
                string error;
                if (this.TryGetEditedValue(out value, out error))
                {
                    this.Value = value;
                }
                else if (!p_force)
                {
                    return false;
                }
            }

            this.LeaveEditMode();
            return true;
        }

        /// <summary>
        /// Shows the edit element (the grid calls this once EditModeStarting was not cancelled).
        /// </summary>
        internal bool EnterEditMode()
        {
            if (this.IsReadOnly || !this.IsEnabled)
            {
                return false;
            }

            this.Text = this.FormatValue(this.Value);
            m_editElement = this.CreateEditElement();
            this.SetValue(IsInEditModePropertyKey, true);
            if (m_editElement != null)
            {
                this.SetChild(m_editElement);
                this.UpdateLayout();
                TextBox textBox = this.EditTextBox;
                if (textBox != null)
                {
                    textBox.Focus();
                    textBox.SelectAll();
                }
                else
                {
                    m_editElement.Focus();
                }
            }

            return true;
        }

        /// <summary>
        /// Gives the keyboard focus back to the edit element (after a refused value).
        /// </summary>
        internal void FocusEditElement()
        {
            if (m_editElement != null)
            {
                ((UIElement)this.EditTextBox ?? m_editElement).Focus();
            }
        }

        /// <summary>
        /// The text box of the edit element: the edit element itself, or the one within a panel (a text box with buttons).
        /// </summary>
        private TextBox EditTextBox
        {
            get
            {
                return m_editElement is Panel ? Utilities.GetTemplateChild<TextBox>(m_editElement, null) : m_editElement as TextBox;
            }
        }

        /// <summary>
        /// Shows the value again as text.
        /// </summary>
        internal void LeaveEditMode()
        {
            bool hadFocus = this.IsKeyboardFocusWithin;
            this.SetValue(IsInEditModePropertyKey, false);
            if (m_editElement != null)
            {
                TextBox textBox = this.EditTextBox;
                if (textBox != null && textBox != m_editElement)
                {
                    BindingOperations.ClearAllBindings(textBox);
                }

                BindingOperations.ClearAllBindings(m_editElement);
                m_editElement = null;
                this.SetChild(this.CreateDisplayElement());
            }

            this.Text = this.FormatValue(this.Value);
            this.UpdateDisplay();
            if (hadFocus)
            {
                // give the focus back to the grid (or the element around the editor)
                DependencyObject parent = VisualTreeHelper.GetParent(this);
                while (parent != null && !(parent is UIElement && ((UIElement)parent).Focusable))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }

                if (parent != null)
                {
                    ((UIElement)parent).Focus();
                }
            }
        }

        /// <summary>
        /// The edited text converted to the value type and checked against the mask and the limits.
        /// </summary>
        /// <param name="p_value">The value to take</param>
        /// <param name="p_errorMessage">Why the text is refused</param>
        /// <returns>true when the value can be taken</returns>
        internal virtual bool TryGetEditedValue(out object p_value, out string p_errorMessage)
        {
            p_errorMessage = string.Empty;
            Type type = this.ValueType ?? (this.Value != null ? this.Value.GetType() : typeof(string));
            string text = this.Text ?? string.Empty;

            if (!this.CheckText(text, out p_errorMessage))
            {
                p_value = this.Value;
                return false;
            }

            if (!ValueConversion.TryConvert(text, type, CultureInfo.CurrentCulture, out p_value))
            {
                p_errorMessage = Infragistics.Windows.Editors.Resources.Customizer.GetCustomizedString("LMSG_ValueConstraint_CannotConvert", "The value cannot be converted.");
                p_value = this.Value;
                return false;
            }

            return this.CheckConstraint(p_value, out p_errorMessage);
        }

        /// <summary>
        /// Checks the typed text before it is converted (the numeric editor checks its mask).
        /// </summary>
        internal virtual bool CheckText(string p_text, out string p_errorMessage)
        {
            p_errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Checks a value against ValueConstraint.
        /// </summary>
        internal bool CheckConstraint(object p_value, out string p_errorMessage)
        {
            p_errorMessage = string.Empty;
            ValueConstraint constraint = this.ValueConstraint;
            return constraint == null || constraint.Validate(p_value, CultureInfo.CurrentCulture, out p_errorMessage);
        }
        #endregion

        #region Display
        /// <summary>
        /// The element shown out of edit mode.
        /// </summary>
        internal virtual UIElement CreateDisplayElement()
        {
            return m_display;
        }

        /// <summary>
        /// The element shown in edit mode (null: the display element stays).
        /// </summary>
        internal virtual FrameworkElement CreateEditElement()
        {
            TextBox textBox = new TextBox
            {
                VerticalContentAlignment = VerticalAlignment.Center,
                BorderThickness = new Thickness(0),
                Padding = new Thickness(0),
            };
            textBox.SetBinding(TextBox.TextProperty, new Binding("Text")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            });
            return textBox;
        }

        /// <summary>
        /// The text of a value.
        /// </summary>
        internal virtual string FormatValue(object p_value)
        {
            return ValueConversion.ToText(p_value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Shows the value.
        /// </summary>
        internal virtual void UpdateDisplay()
        {
            m_display.Text = this.IsInEditMode ? this.Text : this.FormatValue(this.Value);
        }

        /// <summary>
        /// Replaces the element the editor shows.
        /// </summary>
        internal void SetChild(UIElement p_child)
        {
            if (m_child == p_child)
            {
                return;
            }

            if (m_child != null)
            {
                this.RemoveVisualChild(m_child);
                this.RemoveLogicalChild(m_child);
            }

            m_child = p_child;
            if (m_child != null)
            {
                this.AddLogicalChild(m_child);
                this.AddVisualChild(m_child);
            }

            this.InvalidateMeasure();
        }

        /// <summary>Number of visual children: the shown element.</summary>
        protected override int VisualChildrenCount
        {
            get { return m_child == null ? 0 : 1; }
        }

        /// <summary>The shown element.</summary>
        protected override Visual GetVisualChild(int index)
        {
            if (m_child == null || index != 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return m_child;
        }

        /// <summary>The shown element as logical child.</summary>
        protected override IEnumerator LogicalChildren
        {
            get { return (m_child == null ? new object[0] : new object[] { m_child }).GetEnumerator(); }
        }

        /// <summary>Measures the shown element.</summary>
        protected override Size MeasureOverride(Size constraint)
        {
            if (m_child == null)
            {
                return new Size();
            }

            m_child.Measure(constraint);
            return m_child.DesiredSize;
        }

        /// <summary>Arranges the shown element over the whole editor.</summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            if (m_child != null)
            {
                m_child.Arrange(new Rect(arrangeBounds));
            }

            return arrangeBounds;
        }
        #endregion

        #region Events
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ValueEditor editor = (ValueEditor)d;
            editor.OnValueChanged(e.OldValue, e.NewValue);
        }

        /// <summary>
        /// The value changed: shows it and tells the cell.
        /// </summary>
        internal virtual void OnValueChanged(object p_oldValue, object p_newValue)
        {
            if (!m_isSettingText)
            {
                m_isSettingText = true;
                try
                {
                    this.Text = this.FormatValue(p_newValue);
                }
                finally
                {
                    m_isSettingText = false;
                }
            }

            this.UpdateDisplay();

            if (this.Host != null)
            {
                this.Host.OnEditorValueChanged(this);
            }
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ValueEditor)d).UpdateDisplay();
        }

        /// <summary>
        /// An editor on its own enters edit mode with the focus and leaves it, taking the text, when the focus goes.
        /// </summary>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if ((bool)e.NewValue)
            {
                if (this.Host == null && !this.IsInEditMode)
                {
                    this.StartEditMode();
                }
            }
            else if (this.IsInEditMode)
            {
                if (!this.EndEditMode(true, false))
                {
                    this.EndEditMode(false, true);
                }
            }
        }

        /// <summary>
        /// An editor on its own takes the text on Enter and drops it on Escape.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || this.Host != null || !this.IsInEditMode)
            {
                return;
            }

            if (e.Key == Key.Enter)
            {
                if (this.EndEditMode(true, false))
                {
                    this.StartEditMode();
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                this.EndEditMode(false, true);
                this.StartEditMode();
                e.Handled = true;
            }
        }
        #endregion
    }
}
