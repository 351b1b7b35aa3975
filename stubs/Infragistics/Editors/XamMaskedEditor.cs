// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ElementKeyTipProvider). An editor whose number or date value steps up and down with its spin buttons.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Infragistics.Windows.Editors
{
    /// <summary>
    /// Editor of a value typed as text; a number or a date shows spin buttons in edit mode that step it.
    /// </summary>
    public class XamMaskedEditor : ValueEditor
    {
        /// <summary>
        /// Creates the editor with its spin commands.
        /// </summary>
        public XamMaskedEditor()
        {
            this.CommandBindings.Add(new CommandBinding(MaskedEditorCommands.SpinUp,
                (sender, e) => this.Spin(1), (sender, e) => e.CanExecute = this.CanSpin));
            this.CommandBindings.Add(new CommandBinding(MaskedEditorCommands.SpinDown,
                (sender, e) => this.Spin(-1), (sender, e) => e.CanExecute = this.CanSpin));
        }

        #region Property
        /// <summary>
        /// Whether the spin buttons are shown: Visible for a number or a date that can be edited, Collapsed otherwise.
        /// </summary>
        public Visibility SpinButtonVisibilityResolved
        {
            get { return IsSteppable(this.ResolvedValueType) && !this.IsReadOnly ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>The type of the value: ValueType, or the type of the value itself.</summary>
        private Type ResolvedValueType
        {
            get { return this.ValueType ?? (this.Value != null ? this.Value.GetType() : null); }
        }

        private bool CanSpin
        {
            get { return this.IsEnabled && this.SpinButtonVisibilityResolved == Visibility.Visible; }
        }
        #endregion

        #region Method
        /// <summary>
        /// Runs p_command on the editor (a MaskedEditorCommands command).
        /// </summary>
        /// <returns>true when it could run</returns>
        public bool ExecuteCommand(ICommand p_command)
        {
            RoutedCommand routed = p_command as RoutedCommand;
            if (routed != null)
            {
                if (!routed.CanExecute(null, this))
                {
                    return false;
                }

                routed.Execute(null, this);
                return true;
            }

            if (p_command == null || !p_command.CanExecute(null))
            {
                return false;
            }

            p_command.Execute(null);
            return true;
        }

        /// <summary>
        /// The text box, with the buttons of the editor on its right.
        /// </summary>
        internal override FrameworkElement CreateEditElement()
        {
            DockPanel panel = new DockPanel { LastChildFill = true };
            this.AddEditButtons(panel);
            panel.Children.Add(base.CreateEditElement());
            return panel;
        }

        /// <summary>
        /// Adds the buttons shown beside the text (docked right): the spin buttons where the value steps.
        /// </summary>
        internal virtual void AddEditButtons(DockPanel p_panel)
        {
            if (this.SpinButtonVisibilityResolved != Visibility.Visible)
            {
                return;
            }

            StackPanel spin = new StackPanel { Orientation = Orientation.Vertical };
            spin.Children.Add(this.CreateButton(new RepeatButton(), MaskedEditorCommands.SpinUp, "\u25B2"));
            spin.Children.Add(this.CreateButton(new RepeatButton(), MaskedEditorCommands.SpinDown, "\u25BC"));
            DockPanel.SetDock(spin, Dock.Right);
            p_panel.Children.Add(spin);
        }

        /// <summary>
        /// A small button running p_command on the editor, leaving the keyboard focus in the text.
        /// </summary>
        internal ButtonBase CreateButton(ButtonBase p_button, ICommand p_command, string p_glyph)
        {
            p_button.Command = p_command;
            p_button.CommandTarget = this;
            p_button.Content = p_glyph;
            p_button.Focusable = false;
            p_button.FontSize = 7;
            p_button.Padding = new Thickness(2, 0, 2, 0);
            return p_button;
        }

        /// <summary>
        /// Steps the value (the edited text in edit mode) by p_direction: a number by 1, a date by a day,
        /// where the result is within the limits.
        /// </summary>
        private void Spin(int p_direction)
        {
            object current;
            string error;
            if (this.IsInEditMode)
            {
                if (!this.TryGetEditedValue(out current, out error))
                {
                    return;
                }
            }
            else
            {
                current = this.Value;
            }

            object next = Step(current, p_direction);
            if (next != null && this.CheckConstraint(next, out error))
            {
                this.Value = next;
            }
        }

        /// <summary>
        /// p_value stepped by p_direction (null where it can't be).
        /// </summary>
        private static object Step(object p_value, int p_direction)
        {
            if (p_value is DateTime)
            {
                DateTime date = (DateTime)p_value;
                return (p_direction > 0 && date.Date == DateTime.MaxValue.Date) || (p_direction < 0 && date.Date == DateTime.MinValue.Date)
                    ? (object)null
                    : date.AddDays(p_direction);
            }

            if (p_value == null || !ValueConversion.IsNumeric(p_value.GetType()))
            {
                return null;
            }

            try
            {
                if (p_value is double || p_value is float)
                {
                    return Convert.ChangeType(Convert.ToDouble(p_value) + p_direction, p_value.GetType());
                }

                return Convert.ChangeType(Convert.ToDecimal(p_value) + p_direction, p_value.GetType());
            }
            catch (OverflowException)
            {
                // at the end of the type's range
                return null;
            }
        }

        /// <summary>
        /// Whether a value of p_type can be stepped: a number or a date.
        /// </summary>
        private static bool IsSteppable(Type p_type)
        {
            if (p_type == null)
            {
                return false;
            }

            Type type = Nullable.GetUnderlyingType(p_type) ?? p_type;
            return type == typeof(DateTime) || ValueConversion.IsNumeric(type);
        }
        #endregion
    }
}
