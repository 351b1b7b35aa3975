// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The elements a grid shows: a presenter per record, a label per field in the header, a cell presenter holding an editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Shows a value in an editor.
    /// </summary>
    public class ValuePresenter : Control
    {
        private readonly Border m_border;
        private ValueEditor m_editor;

        /// <summary>A presenter with no editor yet.</summary>
        public ValuePresenter()
        {
            m_border = new Border
            {
                Background = Brushes.Transparent,
                BorderBrush = CellBorderBrush,
                BorderThickness = new Thickness(0, 0, 1, 1),
            };
            this.AddLogicalChild(m_border);
            this.AddVisualChild(m_border);
            this.Focusable = false;
        }

        /// <summary>Line between cells.</summary>
        internal static readonly Brush CellBorderBrush = CreateFrozenBrush(Color.FromRgb(0xD0, 0xD0, 0xD0));

        /// <summary>Background of selected cells.</summary>
        internal static readonly Brush SelectedBrush = CreateFrozenBrush(Color.FromRgb(0xCC, 0xE4, 0xF7));

        /// <summary>The editor of the value.</summary>
        public ValueEditor Editor
        {
            get { return m_editor; }
            internal set
            {
                m_editor = value;
                m_border.Child = value;
            }
        }

        /// <summary>The field of the value.</summary>
        public Field Field { get; internal set; }

        /// <summary>The border around the editor.</summary>
        internal Border Border
        {
            get { return m_border; }
        }

        /// <summary>One visual child: the border.</summary>
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        /// <summary>The border.</summary>
        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return m_border;
        }

        /// <summary>The border as logical child.</summary>
        protected override IEnumerator LogicalChildren
        {
            get { return new object[] { m_border }.GetEnumerator(); }
        }

        /// <summary>Measures the border.</summary>
        protected override Size MeasureOverride(Size constraint)
        {
            m_border.Measure(constraint);
            return m_border.DesiredSize;
        }

        /// <summary>Arranges the border over the whole presenter.</summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            m_border.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        internal static Brush CreateFrozenBrush(Color p_color)
        {
            SolidColorBrush brush = new SolidColorBrush(p_color);
            brush.Freeze();
            return brush;
        }
    }

    /// <summary>
    /// Shows a cell of a record in an editor of the field's kind.
    /// </summary>
    public class CellValuePresenter : ValuePresenter, IValueEditorHost
    {
        /// <summary>Whether the cell is the active cell (shown with a dark frame).</summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            "IsActive", typeof(bool), typeof(CellValuePresenter), new FrameworkPropertyMetadata(false, OnLookChanged));

        /// <summary>Whether the cell is selected (shown with a colored background).</summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected", typeof(bool), typeof(CellValuePresenter), new FrameworkPropertyMetadata(false, OnLookChanged));

        private bool m_constraintSet;

        internal CellValuePresenter(Cell p_cell)
        {
            this.Cell = p_cell;
            this.Field = p_cell.Field;
            this.Apply();
        }

        /// <summary>The cell.</summary>
        public Cell Cell { get; private set; }

        /// <summary>The cell's record.</summary>
        public DataRecord Record
        {
            get { return this.Cell.Record; }
        }

        /// <summary>Whether the cell is shown as the active cell.</summary>
        public bool IsActive
        {
            get { return (bool)this.GetValue(IsActiveProperty); }
            set { this.SetValue(IsActiveProperty, value); }
        }

        /// <summary>Whether the cell is shown as selected.</summary>
        public bool IsSelected
        {
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { this.SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// The presenter showing a cell (null: the cell is not in view).
        /// </summary>
        public static CellValuePresenter FromCell(Cell p_cell)
        {
            return p_cell != null ? p_cell.Presenter : null;
        }

        /// <summary>
        /// Gives the editor the field's settings and the cell's value.
        /// </summary>
        internal void Apply()
        {
            Field field = this.Cell.Field;
            Type editorType = EditorTypeOf(field, this.Cell.ValueType);
            if (this.Editor == null || (this.Editor.GetType() != editorType && !this.Editor.IsInEditMode))
            {
                ValueEditor editor = (ValueEditor)Activator.CreateInstance(editorType);
                editor.Host = this;
                editor.Focusable = false;
                XamCheckEditor checkEditor = editor as XamCheckEditor;
                if (checkEditor != null)
                {
                    checkEditor.UpdateHitTest();
                }

                m_constraintSet = false;
                this.Editor = editor;
            }

            ValueEditor current = this.Editor;
            if (field.EditorStyle != null && current.Style != field.EditorStyle &&
                (field.EditorStyle.TargetType == null || field.EditorStyle.TargetType.IsInstanceOfType(current)))
            {
                current.Style = field.EditorStyle;
            }

            current.ValueType = this.Cell.ValueType;
            if (field.ValueConstraint != null)
            {
                current.ValueConstraint = field.ValueConstraint;
                m_constraintSet = true;
            }
            else if (m_constraintSet)
            {
                current.ClearValue(ValueEditor.ValueConstraintProperty);
                m_constraintSet = false;
            }

            MaskedTextField maskedField = field as MaskedTextField;
            XamNumericEditor numericEditor = current as XamNumericEditor;
            if (maskedField != null && numericEditor != null && maskedField.Mask != null)
            {
                numericEditor.Mask = maskedField.Mask;
            }

            ComboBoxField comboField = field as ComboBoxField;
            XamComboEditor comboEditor = current as XamComboEditor;
            if (comboField != null && comboEditor != null)
            {
                if (comboField.ItemsSource != null)
                {
                    comboEditor.ItemsSource = comboField.ItemsSource;
                }

                if (comboField.DisplayMemberPath != null)
                {
                    comboEditor.DisplayMemberPath = comboField.DisplayMemberPath;
                }

                if (comboField.ValuePath != null)
                {
                    comboEditor.ValuePath = comboField.ValuePath;
                }
            }

            if (field.IsEnabled)
            {
                this.ClearValue(IsEnabledProperty);
            }
            else
            {
                this.IsEnabled = false;
            }

            this.RefreshValue();
        }

        /// <summary>
        /// Shows the cell's current value (unless the cell is being edited).
        /// </summary>
        internal void RefreshValue()
        {
            if (this.Editor == null || this.Editor.IsInEditMode)
            {
                return;
            }

            object value;
            try
            {
                value = this.Cell.Value;
            }
            catch (Exception)
            {
                value = null;
            }

            this.Editor.Value = value;
        }

        /// <summary>
        /// The editor for a field: the one of Settings.EditorType, else the one of the field's kind or value type.
        /// </summary>
        private static Type EditorTypeOf(Field p_field, Type p_valueType)
        {
            Type configured = p_field.HasSettings ? p_field.Settings.EditorType : null;
            if (configured != null && typeof(ValueEditor).IsAssignableFrom(configured) && !configured.IsAbstract)
            {
                return configured;
            }

            if (p_field is CheckBoxField)
            {
                return typeof(XamCheckEditor);
            }

            if (p_field is ComboBoxField)
            {
                return typeof(XamComboEditor);
            }

            if (p_field is NumericField)
            {
                return typeof(XamNumericEditor);
            }

            if (p_field is TextField)
            {
                return typeof(ValueEditor);
            }

            Type type = p_valueType != null ? (Nullable.GetUnderlyingType(p_valueType) ?? p_valueType) : null;
            if (type == typeof(bool))
            {
                return typeof(XamCheckEditor);
            }

            return ValueConversion.IsNumeric(type) ? typeof(XamNumericEditor) : typeof(ValueEditor);
        }

        private static void OnLookChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CellValuePresenter presenter = (CellValuePresenter)d;
            presenter.Border.Background = presenter.IsSelected ? SelectedBrush : Brushes.Transparent;
            presenter.Border.BorderBrush = presenter.IsActive ? Brushes.Black : CellBorderBrush;
            presenter.Border.BorderThickness = presenter.IsActive ? new Thickness(1) : new Thickness(0, 0, 1, 1);
        }

        #region Mouse
        /// <summary>A click activates and selects the cell (the grid decides).</summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.Cell.DataPresenter.OnCellMouseDown(this.Cell, e);
        }

        /// <summary>A click on the check of a check box cell turns its value over.</summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            XamCheckEditor checkEditor = this.Editor as XamCheckEditor;
            if (checkEditor != null && checkEditor.IsMouseOverCheck(e))
            {
                ((IValueEditorHost)this).OnCheckClicked(checkEditor);
            }
        }
        #endregion

        #region IValueEditorHost
        bool IValueEditorHost.StartEditMode(ValueEditor p_editor)
        {
            return this.Cell.DataPresenter.StartEditMode(this.Cell);
        }

        bool IValueEditorHost.EndEditMode(ValueEditor p_editor, bool p_acceptChanges, bool p_force)
        {
            if (this.Cell.DataPresenter.EditCell != this.Cell)
            {
                return true;
            }

            Events.EditModeEndingReason reason = p_editor.IsKeyboardFocusWithin
                ? Events.EditModeEndingReason.EndEditModeCalled
                : Events.EditModeEndingReason.LostFocus;
            return this.Cell.DataPresenter.EndEditMode(p_acceptChanges, p_force, reason);
        }

        void IValueEditorHost.OnEditorValueChanged(ValueEditor p_editor)
        {
            this.Cell.DataPresenter.OnEditorValueChanged(this.Cell, p_editor);
        }

        void IValueEditorHost.OnCheckClicked(ValueEditor p_editor)
        {
            this.Cell.DataPresenter.OnCheckClicked(this.Cell, (XamCheckEditor)p_editor);
        }
        #endregion
    }

    /// <summary>
    /// The label of a field in the header.
    /// </summary>
    public class LabelPresenter : ContentControl
    {
        private static readonly ControlTemplate s_template = CreateTemplate();

        internal LabelPresenter(Field p_field)
        {
            this.Field = p_field;
            this.Template = s_template;
            this.Background = ValuePresenter.CreateFrozenBrush(Color.FromRgb(0xF0, 0xF0, 0xF0));
            this.BorderBrush = ValuePresenter.CellBorderBrush;
            this.BorderThickness = new Thickness(0, 0, 1, 1);
            this.Padding = new Thickness(3, 0, 3, 0);
            this.Focusable = false;
            this.Refresh();
        }

        /// <summary>The field.</summary>
        public Field Field { get; private set; }

        /// <summary>Shows the field's label.</summary>
        internal void Refresh()
        {
            object label = this.Field.Label;
            this.Content = label != null ? label.ToString() : string.Empty;
        }

        /// <summary>A click on a label selects the field.</summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (this.Field.Owner != null && this.Field.Owner.DataPresenter != null)
            {
                this.Field.Owner.DataPresenter.OnLabelMouseDown(this.Field, e);
            }
        }

        /// <summary>
        /// A border holding the label's text.
        /// </summary>
        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));

            FrameworkElementFactory content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.VerticalAlignmentProperty, VerticalAlignment.Center);
            content.SetValue(ContentPresenter.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            border.AppendChild(content);

            ControlTemplate template = new ControlTemplate(typeof(LabelPresenter)) { VisualTree = border };
            template.Seal();
            return template;
        }
    }

    /// <summary>
    /// Shows a record: its cells, or the labels for a header record.
    /// </summary>
    public class DataRecordPresenter : Control
    {
        /// <summary>Width of the expander in front of records with children.</summary>
        internal const double EXPANDER_WIDTH = 16;

        private readonly List<UIElement> m_children = new List<UIElement>();
        private readonly Dictionary<Field, UIElement> m_fieldElements = new Dictionary<Field, UIElement>();
        private Border m_expander;
        private TextBlock m_expanderText;

        internal DataRecordPresenter(DataRecord p_record)
        {
            this.DataRecord = p_record;
            this.DataContext = p_record is HeaderRecord ? null : p_record;
            this.Focusable = false;
            this.Rebuild();
        }

        /// <summary>The record shown.</summary>
        public DataRecord DataRecord { get; private set; }

        /// <summary>The record shown.</summary>
        public Record Record
        {
            get { return this.DataRecord; }
        }

        /// <summary>Space in front of the cells (the record's depth and expander).</summary>
        internal double Indent { get; set; }

        /// <summary>Whether the space for an expander is kept.</summary>
        internal bool ShowsExpanderColumn { get; set; }

        /// <summary>How far the grid scrolled sideways (fixed fields move back by it).</summary>
        internal double FixedOffset { get; set; }

        /// <summary>Width of a record of a horizontal grid.</summary>
        internal double RecordWidth { get; set; }

        /// <summary>Width of the labels of a horizontal grid.</summary>
        internal double LabelColumnWidth { get; set; }

        /// <summary>
        /// Creates an element per field of the layout (a label, or a cell presenter).
        /// </summary>
        internal void Rebuild()
        {
            this.Clear();
            bool isHeader = this.DataRecord is HeaderRecord;
            FieldLayout layout = this.DataRecord.FieldLayout;
            if (layout == null)
            {
                return;
            }

            foreach (Field field in layout.Fields)
            {
                if (field.IsExpandable)
                {
                    continue;
                }

                UIElement element;
                if (isHeader)
                {
                    element = new LabelPresenter(field);
                }
                else
                {
                    Cell cell = this.DataRecord.Cells[field];
                    CellValuePresenter presenter = new CellValuePresenter(cell);
                    cell.Presenter = presenter;
                    element = presenter;
                }

                m_fieldElements.Add(field, element);
            }

            // fixed fields last: drawn over the ones scrolled under them
            foreach (KeyValuePair<Field, UIElement> pair in m_fieldElements.OrderBy(x => x.Key.IsFixed ? 1 : 0))
            {
                this.AddChild(pair.Value);
            }

            if (!isHeader)
            {
                m_expanderText = new TextBlock
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                };
                m_expander = new Border { Background = Brushes.Transparent, Child = m_expanderText, Cursor = Cursors.Hand };
                m_expander.MouseLeftButtonDown += this.Expander_MouseLeftButtonDown;
                this.AddChild(m_expander);
            }

            this.Refresh();
        }

        /// <summary>
        /// Shows the current labels, values, field settings and selection.
        /// </summary>
        internal void Refresh()
        {
            FieldLayout layout = this.DataRecord.FieldLayout;
            if (layout != null && !new HashSet<Field>(layout.Fields.Where(f => !f.IsExpandable)).SetEquals(m_fieldElements.Keys))
            {
                // fields were added or removed: the elements are created again
                this.Rebuild();
                return;
            }

            foreach (KeyValuePair<Field, UIElement> pair in m_fieldElements)
            {
                pair.Value.Visibility = pair.Key.IsShown ? Visibility.Visible : Visibility.Collapsed;
                LabelPresenter label = pair.Value as LabelPresenter;
                if (label != null)
                {
                    label.Refresh();
                }
                else
                {
                    ((CellValuePresenter)pair.Value).Apply();
                }
            }

            if (m_expanderText != null)
            {
                m_expanderText.Text = this.DataRecord.HasChildren ? (this.DataRecord.IsExpanded ? "-" : "+") : string.Empty;
            }

            this.InvalidateMeasure();
            this.InvalidateArrange();
        }

        /// <summary>
        /// Releases the cell presenters (the record left the view).
        /// </summary>
        internal void Clear()
        {
            foreach (UIElement element in m_fieldElements.Values)
            {
                CellValuePresenter presenter = element as CellValuePresenter;
                if (presenter != null && presenter.Cell.Presenter == presenter)
                {
                    presenter.Cell.Presenter = null;
                }
            }

            foreach (UIElement child in m_children)
            {
                this.RemoveVisualChild(child);
                this.RemoveLogicalChild(child);
            }

            m_children.Clear();
            m_fieldElements.Clear();
            m_expander = null;
            m_expanderText = null;
        }

        /// <summary>The element of a field (null: none).</summary>
        internal UIElement GetFieldElement(Field p_field)
        {
            UIElement element;
            return m_fieldElements.TryGetValue(p_field, out element) ? element : null;
        }

        private void AddChild(UIElement p_child)
        {
            m_children.Add(p_child);
            this.AddLogicalChild(p_child);
            this.AddVisualChild(p_child);
        }

        private void Expander_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.DataRecord.HasChildren)
            {
                this.DataRecord.IsExpanded = !this.DataRecord.IsExpanded;
                e.Handled = true;
            }
        }

        #region Layout
        /// <summary>Number of visual children.</summary>
        protected override int VisualChildrenCount
        {
            get { return m_children.Count; }
        }

        /// <summary>A visual child.</summary>
        protected override Visual GetVisualChild(int index)
        {
            return m_children[index];
        }

        /// <summary>The children as logical children.</summary>
        protected override IEnumerator LogicalChildren
        {
            get { return m_children.ToList().GetEnumerator(); }
        }

        /// <summary>Measures each element at its field's size.</summary>
        protected override Size MeasureOverride(Size constraint)
        {
            foreach (Slot slot in this.GetSlots())
            {
                slot.Element.Measure(slot.Rect.Size);
            }

            return this.GetExtent();
        }

        /// <summary>Places each element at its field's place.</summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            foreach (Slot slot in this.GetSlots())
            {
                slot.Element.Arrange(slot.Rect);
            }

            return arrangeBounds;
        }

        /// <summary>
        /// Size of the record: the fields one after the other.
        /// </summary>
        internal Size GetExtent()
        {
            double width = 0;
            double height = 0;
            foreach (Slot slot in this.GetSlots())
            {
                width = Math.Max(width, slot.Rect.Right);
                height = Math.Max(height, slot.Rect.Bottom);
            }

            return new Size(width, height);
        }

        /// <summary>
        /// Where each element goes: in a vertical grid the fields side by side after the indent
        /// (fixed ones first, kept at the left edge), in a horizontal grid one under the other.
        /// </summary>
        private List<Slot> GetSlots()
        {
            List<Slot> slots = new List<Slot>();
            FieldLayout layout = this.DataRecord.FieldLayout;
            DataPresenterBase grid = this.DataRecord.DataPresenter;
            if (layout == null || grid == null)
            {
                return slots;
            }

            bool isHeader = this.DataRecord is HeaderRecord;
            double rowHeight = Field.DEFAULT_ROW_HEIGHT;
            List<Field> fields = layout.GetShownFields();

            if (grid.LayoutOrientation == Orientation.Horizontal)
            {
                double y = 0;
                foreach (Field field in fields)
                {
                    UIElement element = this.GetFieldElement(field);
                    if (element != null)
                    {
                        double width = isHeader ? this.LabelColumnWidth : this.RecordWidth;
                        slots.Add(new Slot(element, new Rect(0, y, Math.Max(0, width), rowHeight)));
                    }

                    y += rowHeight;
                }

                if (m_expander != null)
                {
                    slots.Add(new Slot(m_expander, new Rect(0, y, this.RecordWidth, this.DataRecord.HasChildren ? rowHeight : 0)));
                }

                return slots;
            }

            double x = this.Indent;
            double headerHeight = isHeader ? fields.Select(f => f.LabelHeightResolved).DefaultIfEmpty(rowHeight).Max() : rowHeight;
            if (m_expander != null)
            {
                slots.Add(new Slot(m_expander, new Rect(Math.Max(0, this.Indent - EXPANDER_WIDTH), 0, this.ShowsExpanderColumn ? EXPANDER_WIDTH : 0, rowHeight)));
            }

            double fixedX = x;
            foreach (Field field in fields.Where(f => f.IsFixed).Concat(fields.Where(f => !f.IsFixed)))
            {
                UIElement element = this.GetFieldElement(field);
                double width = field.CellWidthResolved;
                if (element != null)
                {
                    double left = field.IsFixed ? fixedX + this.FixedOffset : x;
                    slots.Add(new Slot(element, new Rect(left, 0, width, headerHeight)));
                }

                if (field.IsFixed)
                {
                    fixedX += width;
                }

                x += width;
            }

            return slots;
        }

        private struct Slot
        {
            public Slot(UIElement p_element, Rect p_rect)
            {
                this.Element = p_element;
                this.Rect = p_rect;
            }

            public UIElement Element;
            public Rect Rect;
        }
        #endregion
    }
}
