// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// Editor of a bool shown as a check box (the grids' check box columns).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Windows.Editors
{
    /// <summary>
    /// Editor of a bool: a check box.
    /// </summary>
    public class XamCheckEditor : ValueEditor
    {
        private readonly CheckBox m_check;

        /// <summary>
        /// Creates the editor with its check box.
        /// </summary>
        public XamCheckEditor()
        {
            m_check = new CheckBox
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Focusable = false,
            };
            m_check.Click += this.Check_Click;
            this.SetChild(m_check);
            this.UpdateDisplay();
        }

        /// <summary>
        /// In a grid the cell takes the clicks (so the edit goes through the grid); on its own the check box does.
        /// </summary>
        internal void UpdateHitTest()
        {
            m_check.IsHitTestVisible = this.Host == null;
        }

        /// <summary>
        /// Whether the mouse is over the check box.
        /// </summary>
        internal bool IsMouseOverCheck(MouseEventArgs p_args)
        {
            Point point = p_args.GetPosition(m_check);
            return point.X >= 0 && point.Y >= 0 && point.X <= m_check.ActualWidth && point.Y <= m_check.ActualHeight;
        }

        /// <summary>
        /// Turns the value over.
        /// </summary>
        internal void Toggle()
        {
            this.Value = !(this.Value as bool? == true);
        }

        /// <summary>The check box stays shown in edit mode.</summary>
        internal override UIElement CreateDisplayElement()
        {
            return m_check;
        }

        /// <summary>No separate edit element.</summary>
        internal override FrameworkElement CreateEditElement()
        {
            return null;
        }

        /// <summary>The value as it is (no text).</summary>
        internal override bool TryGetEditedValue(out object p_value, out string p_errorMessage)
        {
            p_value = this.Value;
            return this.CheckConstraint(p_value, out p_errorMessage);
        }

        /// <summary>Shows the value in the check box.</summary>
        internal override void UpdateDisplay()
        {
            if (m_check != null)
            {
                m_check.IsChecked = this.Value as bool?;
            }
        }

        private void Check_Click(object sender, RoutedEventArgs e)
        {
            // on its own: the check box turned itself over
            this.Value = m_check.IsChecked;
        }
    }
}
