// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 005
// (ElementKeyTipProvider). A date editor: its text, spin buttons stepping a day, and a drop-down calendar.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Infragistics.Windows.Editors
{
    /// <summary>
    /// Editor of a date; in edit mode a drop-down button (where allowed) opens a calendar.
    /// </summary>
    public class XamDateTimeEditor : XamMaskedEditor
    {
        #region Const
        private const string PART_DROP_DOWN_BUTTON = "PART_DropDownButton";
        #endregion

        #region Dependency properties
        /// <summary>Whether the calendar can be dropped down.</summary>
        public static readonly DependencyProperty AllowDropDownProperty = DependencyProperty.Register(
            "AllowDropDown", typeof(bool), typeof(XamDateTimeEditor), new FrameworkPropertyMetadata(KnownBoxes.TrueBox));
        #endregion

        #region Member
        private Popup m_dropDown;
        #endregion

        /// <summary>
        /// Creates the editor of a DateTime value, with its drop-down command.
        /// </summary>
        public XamDateTimeEditor()
        {
            this.ValueType = typeof(DateTime);
            this.CommandBindings.Add(new CommandBinding(MaskedEditorCommands.ToggleDropDown,
                (sender, e) => this.ToggleDropDown(),
                (sender, e) => e.CanExecute = this.AllowDropDown && this.IsEnabled && !this.IsReadOnly));
        }

        #region Property
        /// <summary>Whether the calendar can be dropped down.</summary>
        public bool AllowDropDown
        {
            get { return (bool)this.GetValue(AllowDropDownProperty); }
            set { this.SetValue(AllowDropDownProperty, value); }
        }
        #endregion

        #region Method
        /// <summary>
        /// The drop-down button (where allowed) with its calendar, then the spin buttons.
        /// </summary>
        internal override void AddEditButtons(DockPanel p_panel)
        {
            m_dropDown = null;
            if (this.AllowDropDown && !this.IsReadOnly)
            {
                ButtonBase button = this.CreateButton(new Button(), MaskedEditorCommands.ToggleDropDown, "\u25BE");
                button.Name = PART_DROP_DOWN_BUTTON;
                DockPanel.SetDock(button, Dock.Right);
                p_panel.Children.Add(button);

                Calendar calendar = new Calendar();
                calendar.SelectedDatesChanged += this.Calendar_SelectedDatesChanged;
                m_dropDown = new Popup
                {
                    Child = calendar,
                    PlacementTarget = p_panel,
                    Placement = PlacementMode.Bottom,
                    StaysOpen = false,
                };
                p_panel.Children.Add(m_dropDown);
            }

            base.AddEditButtons(p_panel);
        }

        /// <summary>
        /// Opens the calendar on the current date (entering edit mode), or closes it.
        /// </summary>
        private void ToggleDropDown()
        {
            if (!this.IsInEditMode)
            {
                this.StartEditMode();
            }

            if (m_dropDown == null)
            {
                return;
            }

            if (!m_dropDown.IsOpen)
            {
                Calendar calendar = (Calendar)m_dropDown.Child;
                object value;
                string error;
                DateTime? date = this.TryGetEditedValue(out value, out error) && value is DateTime ? (DateTime?)value : null;
                calendar.SelectedDate = date;
                calendar.DisplayDate = date ?? DateTime.Today;
            }

            m_dropDown.IsOpen = !m_dropDown.IsOpen;
        }

        /// <summary>
        /// Leaving edit mode closes the calendar (its button and popup go with the edit element).
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsInEditModeProperty && !(bool)e.NewValue && m_dropDown != null)
            {
                m_dropDown.IsOpen = false;
                m_dropDown = null;
            }
        }

        /// <summary>
        /// A day was picked: it becomes the value (keeping the time of day) and the calendar closes.
        /// </summary>
        private void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_dropDown == null || !m_dropDown.IsOpen)
            {
                return;
            }

            Calendar calendar = (Calendar)sender;
            if (calendar.SelectedDate.HasValue)
            {
                DateTime time = this.Value is DateTime ? (DateTime)this.Value : DateTime.MinValue;
                this.Value = calendar.SelectedDate.Value.Date + time.TimeOfDay;
            }

            m_dropDown.IsOpen = false;
        }
        #endregion
    }
}
