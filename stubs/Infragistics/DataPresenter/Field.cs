// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The columns of a grid: one Field per property of the data items shown (declared in XAML or generated).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter
{
    #region Enums
    /// <summary>
    /// How a field gets its values.
    /// </summary>
    public enum BindingType
    {
        /// <summary>No property of the data item has the field's name: the cells hold their own values.</summary>
        Unbound = 0,

        /// <summary>Bound to a property of the data item that is not a number.</summary>
        Bound,

        /// <summary>Bound to a number property of the data item.</summary>
        Number,

        /// <summary>Set by the view: the field is not filled from its property (paste and navigation pass it by).</summary>
        UseAlternateBinding,
    }

    /// <summary>
    /// Whether a field keeps its place when the grid scrolls sideways.
    /// </summary>
    public enum FixedFieldLocation
    {
        /// <summary>Scrolls with the others.</summary>
        Scrollable = 0,

        /// <summary>Stays at the left edge.</summary>
        FixedToNearEdge,
    }

    /// <summary>
    /// What a click on a cell does.
    /// </summary>
    public enum CellClickAction
    {
        /// <summary>Activates the cell and puts it in edit mode where it can be edited.</summary>
        EnterEditModeIfAllowed = 0,

        /// <summary>Activates and selects the cell (edit by double click, F2 or typing).</summary>
        SelectCell,

        /// <summary>Selects the record.</summary>
        SelectRecord,
    }
    #endregion

    /// <summary>
    /// Width of a field ("120" in XAML).
    /// </summary>
    [TypeConverter(typeof(FieldLengthConverter))]
    public struct FieldLength
    {
        private readonly double m_value;

        /// <summary>A width of p_value pixels.</summary>
        public FieldLength(double p_value)
        {
            m_value = p_value;
        }

        /// <summary>The width in pixels.</summary>
        public double Value
        {
            get { return m_value; }
        }
    }

    /// <summary>
    /// Reads a FieldLength from its number of pixels.
    /// </summary>
    public class FieldLengthConverter : TypeConverter
    {
        /// <summary>From strings and numbers.</summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || ValueConversion.IsNumeric(sourceType) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>The width of the given number of pixels.</summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                return new FieldLength(double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture));
            }

            if (value != null && ValueConversion.IsNumeric(value.GetType()))
            {
                return new FieldLength(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }

            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Where a field stands in the layout of a record.
    /// </summary>
    public class FieldPosition
    {
        /// <summary>A position.</summary>
        public FieldPosition(int p_column, int p_row, int p_columnSpan, int p_rowSpan)
        {
            this.Column = p_column;
            this.Row = p_row;
            this.ColumnSpan = p_columnSpan;
            this.RowSpan = p_rowSpan;
        }

        /// <summary>Column (the field's place in a vertical grid).</summary>
        public int Column { get; private set; }

        /// <summary>Row (the field's place in a horizontal grid).</summary>
        public int Row { get; private set; }

        /// <summary>Columns covered.</summary>
        public int ColumnSpan { get; private set; }

        /// <summary>Rows covered.</summary>
        public int RowSpan { get; private set; }
    }

    /// <summary>
    /// Settings of a field's label and cells.
    /// </summary>
    public class FieldSettings
    {
        private double m_labelWidth = double.NaN;
        private double m_cellWidth = double.NaN;
        private double m_cellMinWidth = double.NaN;
        private double m_cellMaxWidth = double.NaN;
        private bool? m_allowEdit;
        private Type m_editAsType;
        private Type m_editorType;
        private CellClickAction? m_cellClickAction;

        /// <summary>Raised when a setting changed.</summary>
        internal event EventHandler Changed;

        /// <summary>Width of the label (NaN: as wide as the cells).</summary>
        public double LabelWidth
        {
            get { return m_labelWidth; }
            set { m_labelWidth = value; this.OnChanged(); }
        }

        /// <summary>Width of the cells (NaN: the grid's default).</summary>
        public double CellWidth
        {
            get { return m_cellWidth; }
            set { m_cellWidth = value; this.OnChanged(); }
        }

        /// <summary>Smallest width of the cells (NaN: none).</summary>
        public double CellMinWidth
        {
            get { return m_cellMinWidth; }
            set { m_cellMinWidth = value; this.OnChanged(); }
        }

        /// <summary>Largest width of the cells (NaN: none).</summary>
        public double CellMaxWidth
        {
            get { return m_cellMaxWidth; }
            set { m_cellMaxWidth = value; this.OnChanged(); }
        }

        /// <summary>Whether the cells can be edited (null: yes).</summary>
        public bool? AllowEdit
        {
            get { return m_allowEdit; }
            set { m_allowEdit = value; this.OnChanged(); }
        }

        /// <summary>Type the edited text is converted to (null: the property's type).</summary>
        public Type EditAsType
        {
            get { return m_editAsType; }
            set { m_editAsType = value; this.OnChanged(); }
        }

        /// <summary>Editor of the cells (null: the one of the field's kind).</summary>
        public Type EditorType
        {
            get { return m_editorType; }
            set { m_editorType = value; this.OnChanged(); }
        }

        /// <summary>What a click on a cell does (null: EnterEditModeIfAllowed).</summary>
        public CellClickAction? CellClickAction
        {
            get { return m_cellClickAction; }
            set { m_cellClickAction = value; this.OnChanged(); }
        }

        private void OnChanged()
        {
            EventHandler handler = this.Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A column of the grid: the values of one property of the data items.
    /// </summary>
    public class Field
    {
        #region Const
        /// <summary>Width of cells with no width set.</summary>
        internal const double DEFAULT_CELL_WIDTH = 100;

        /// <summary>Width of the label column of a horizontal grid with no width set.</summary>
        internal const double DEFAULT_LABEL_COLUMN_WIDTH = 150;

        /// <summary>Height of a cell and of a label.</summary>
        internal const double DEFAULT_ROW_HEIGHT = 24;
        #endregion

        #region Member
        private string m_name = string.Empty;
        private object m_label;
        private Visibility m_visibility = Visibility.Visible;
        private FieldLength? m_width;
        private FieldSettings m_settings;
        private bool? m_allowEdit;
        private bool m_isEnabled = true;
        private FixedFieldLocation m_fixedLocation;
        private int? m_row;
        private int? m_column;
        private int m_rowSpan = 1;
        private int m_columnSpan = 1;
        private ValueConstraint m_valueConstraint;
        private Style m_editorStyle;
        private BindingType? m_bindingType;
        private readonly Dictionary<Type, PropertyInfo> m_properties = new Dictionary<Type, PropertyInfo>();
        #endregion

        /// <summary>A field.</summary>
        public Field()
        {
        }

        /// <summary>A field bound to the property p_name.</summary>
        public Field(string p_name)
        {
            m_name = p_name ?? string.Empty;
        }

        #region Property
        /// <summary>Name of the property shown.</summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value ?? string.Empty; m_properties.Clear(); this.OnChanged(); }
        }

        /// <summary>Text of the label (the name where none is set).</summary>
        public object Label
        {
            get { return m_label ?? m_name; }
            set { m_label = value; this.OnChanged(); }
        }

        /// <summary>Whether the field is shown.</summary>
        public Visibility Visibility
        {
            get { return m_visibility; }
            set { m_visibility = value; this.OnChanged(); }
        }

        /// <summary>Width of the field (null: from Settings).</summary>
        public FieldLength? Width
        {
            get { return m_width; }
            set { m_width = value; this.OnChanged(); }
        }

        /// <summary>Settings of the label and cells.</summary>
        public FieldSettings Settings
        {
            get
            {
                if (m_settings == null)
                {
                    this.Settings = new FieldSettings();
                }

                return m_settings;
            }

            set
            {
                if (m_settings != null)
                {
                    m_settings.Changed -= this.Settings_Changed;
                }

                m_settings = value;
                if (m_settings != null)
                {
                    m_settings.Changed += this.Settings_Changed;
                }

                this.OnChanged();
            }
        }

        /// <summary>Whether Settings were given.</summary>
        internal bool HasSettings
        {
            get { return m_settings != null; }
        }

        /// <summary>Whether the cells can be edited (null: as Settings say).</summary>
        public bool? AllowEdit
        {
            get { return m_allowEdit ?? (m_settings != null ? m_settings.AllowEdit : null); }
            set { m_allowEdit = value; this.OnChanged(); }
        }

        /// <summary>Whether the cells are enabled.</summary>
        public bool IsEnabled
        {
            get { return m_isEnabled; }
            set { m_isEnabled = value; this.OnChanged(); }
        }

        /// <summary>Whether the field stays at the left edge when the grid scrolls sideways.</summary>
        public FixedFieldLocation FixedLocation
        {
            get { return m_fixedLocation; }
            set { m_fixedLocation = value; this.OnChanged(); }
        }

        /// <summary>Whether the field is fixed.</summary>
        public bool IsFixed
        {
            get { return m_fixedLocation != FixedFieldLocation.Scrollable; }
        }

        /// <summary>Row of the field in the layout (the generated one where none is set).</summary>
        public int Row
        {
            get { return m_row ?? this.ActualPosition.Row; }
            set { m_row = value; this.OnChanged(); }
        }

        /// <summary>Column of the field in the layout (the generated one where none is set).</summary>
        public int Column
        {
            get { return m_column ?? this.ActualPosition.Column; }
            set { m_column = value; this.OnChanged(); }
        }

        /// <summary>Rows covered.</summary>
        public int RowSpan
        {
            get { return m_rowSpan; }
            set { m_rowSpan = Math.Max(1, value); this.OnChanged(); }
        }

        /// <summary>Columns covered.</summary>
        public int ColumnSpan
        {
            get { return m_columnSpan; }
            set { m_columnSpan = Math.Max(1, value); this.OnChanged(); }
        }

        /// <summary>Whether Row or Column was set.</summary>
        internal bool HasExplicitPosition
        {
            get { return m_row.HasValue || m_column.HasValue; }
        }

        /// <summary>Row set by the view (null: none).</summary>
        internal int? ExplicitRow
        {
            get { return m_row; }
        }

        /// <summary>Column set by the view (null: none).</summary>
        internal int? ExplicitColumn
        {
            get { return m_column; }
        }

        /// <summary>Where the field stands, as the layout placed it.</summary>
        public FieldPosition ActualPosition { get; internal set; } = new FieldPosition(-1, -1, 1, 1);

        /// <summary>Limits of the values the cells take.</summary>
        public ValueConstraint ValueConstraint
        {
            get { return m_valueConstraint; }
            set { m_valueConstraint = value; this.OnChanged(); }
        }

        /// <summary>Style given to the cells' editors.</summary>
        public Style EditorStyle
        {
            get { return m_editorStyle; }
            set { m_editorStyle = value; this.OnChanged(); }
        }

        /// <summary>How the field gets its values (found from the data items where not set).</summary>
        public BindingType BindingType
        {
            get
            {
                if (m_bindingType.HasValue)
                {
                    return m_bindingType.Value;
                }

                Type itemType = this.Owner != null ? this.Owner.ItemType : null;
                PropertyInfo property = itemType != null ? this.GetProperty(itemType) : null;
                if (property == null)
                {
                    return BindingType.Unbound;
                }

                return ValueConversion.IsNumeric(property.PropertyType) ? BindingType.Number : BindingType.Bound;
            }

            set
            {
                m_bindingType = value;
                this.OnChanged();
            }
        }

        /// <summary>Place of the field in its layout.</summary>
        public int Index
        {
            get { return this.Owner != null ? this.Owner.Fields.IndexOf(this) : -1; }
        }

        /// <summary>The layout the field belongs to.</summary>
        public FieldLayout Owner { get; internal set; }

        /// <summary>Width of the cells.</summary>
        public double CellWidthResolved
        {
            get
            {
                double width = DEFAULT_CELL_WIDTH;
                if (m_width.HasValue && m_width.Value.Value > 0)
                {
                    width = m_width.Value.Value;
                }
                else if (m_settings != null && !double.IsNaN(m_settings.CellWidth))
                {
                    width = m_settings.CellWidth;
                }

                if (m_settings != null)
                {
                    if (!double.IsNaN(m_settings.CellMinWidth))
                    {
                        width = Math.Max(width, m_settings.CellMinWidth);
                    }

                    if (!double.IsNaN(m_settings.CellMaxWidth))
                    {
                        width = Math.Min(width, m_settings.CellMaxWidth);
                    }
                }

                return width;
            }
        }

        /// <summary>Width of the label.</summary>
        public double LabelWidthResolved
        {
            get
            {
                if (m_settings != null && !double.IsNaN(m_settings.LabelWidth))
                {
                    return m_settings.LabelWidth;
                }

                return this.IsHorizontal ? DEFAULT_LABEL_COLUMN_WIDTH : this.CellWidthResolved;
            }
        }

        /// <summary>Height of the label.</summary>
        public double LabelHeightResolved
        {
            get { return DEFAULT_ROW_HEIGHT; }
        }

        /// <summary>What a click on a cell does.</summary>
        public CellClickAction CellClickActionResolved
        {
            get
            {
                return m_settings != null && m_settings.CellClickAction.HasValue
                    ? m_settings.CellClickAction.Value
                    : CellClickAction.EnterEditModeIfAllowed;
            }
        }

        /// <summary>Whether the cells can be edited.</summary>
        internal bool AllowEditResolved
        {
            get { return this.AllowEdit != false; }
        }

        /// <summary>Whether the property holds a list of child items shown as child records.</summary>
        internal bool IsExpandable
        {
            get
            {
                Type itemType = this.Owner != null ? this.Owner.ItemType : null;
                PropertyInfo property = itemType != null ? this.GetProperty(itemType) : null;
                return property != null && IsListType(property.PropertyType);
            }
        }

        /// <summary>Whether the field is shown as cells.</summary>
        internal bool IsShown
        {
            get { return m_visibility == Visibility.Visible && !this.IsExpandable; }
        }

        private bool IsHorizontal
        {
            get
            {
                return this.Owner != null && this.Owner.DataPresenter != null &&
                       this.Owner.DataPresenter.LayoutOrientation == Orientation.Horizontal;
            }
        }
        #endregion

        #region Values
        /// <summary>
        /// The property of items of p_itemType that the field shows (null: none).
        /// </summary>
        internal PropertyInfo GetProperty(Type p_itemType)
        {
            if (p_itemType == null || string.IsNullOrEmpty(m_name))
            {
                return null;
            }

            PropertyInfo property;
            if (!m_properties.TryGetValue(p_itemType, out property))
            {
                try
                {
                    property = p_itemType.GetProperty(m_name, BindingFlags.Public | BindingFlags.Instance);
                }
                catch (AmbiguousMatchException)
                {
                    property = p_itemType.GetProperty(m_name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }

                if (property != null && property.GetIndexParameters().Length != 0)
                {
                    property = null;
                }

                m_properties[p_itemType] = property;
            }

            return property;
        }

        /// <summary>
        /// Type of the values of the field for items of p_itemType.
        /// </summary>
        internal Type GetValueType(Type p_itemType)
        {
            if (m_settings != null && m_settings.EditAsType != null)
            {
                return m_settings.EditAsType;
            }

            PropertyInfo property = this.GetProperty(p_itemType);
            return property != null ? property.PropertyType : null;
        }

        /// <summary>
        /// The text a person reads for a value of this field.
        /// </summary>
        internal virtual string GetDisplayText(object p_value)
        {
            return ValueConversion.ToText(p_value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The value meant by a text a person copied from this field.
        /// </summary>
        internal virtual object GetValueFromDisplayText(string p_text)
        {
            return p_text;
        }

        /// <summary>
        /// Whether values of p_type are lists shown as child records.
        /// </summary>
        internal static bool IsListType(Type p_type)
        {
            return p_type != typeof(string) && !p_type.IsArray && typeof(IEnumerable).IsAssignableFrom(p_type);
        }
        #endregion

        #region Change
        /// <summary>
        /// A setting changed: the grid shows it.
        /// </summary>
        internal void OnChanged()
        {
            if (this.Owner != null && this.Owner.DataPresenter != null)
            {
                this.Owner.DataPresenter.OnFieldChanged(this);
            }
        }

        private void Settings_Changed(object sender, EventArgs e)
        {
            this.OnChanged();
        }
        #endregion
    }

    /// <summary>A field of text.</summary>
    public class TextField : Field
    {
    }

    /// <summary>A field of text with a mask.</summary>
    public class MaskedTextField : TextField
    {
        private string m_mask;

        /// <summary>The mask of the values ("-nnn.nn": sign, digits, decimal point).</summary>
        public string Mask
        {
            get { return m_mask; }
            set { m_mask = value; this.OnChanged(); }
        }
    }

    /// <summary>A field of numbers.</summary>
    public class NumericField : MaskedTextField
    {
    }

    /// <summary>A field of bools shown as check boxes.</summary>
    public class CheckBoxField : Field
    {
    }

    /// <summary>A field whose values are chosen from a list.</summary>
    public class ComboBoxField : Field
    {
        private IEnumerable m_itemsSource;
        private string m_displayMemberPath;
        private string m_valuePath;

        /// <summary>The items to choose from.</summary>
        public IEnumerable ItemsSource
        {
            get { return m_itemsSource; }
            set { m_itemsSource = value; this.OnChanged(); }
        }

        /// <summary>Property of an item shown.</summary>
        public string DisplayMemberPath
        {
            get { return m_displayMemberPath; }
            set { m_displayMemberPath = value; this.OnChanged(); }
        }

        /// <summary>Property of an item taken as value.</summary>
        public string ValuePath
        {
            get { return m_valuePath; }
            set { m_valuePath = value; this.OnChanged(); }
        }

        /// <summary>The display text of the item that has the value.</summary>
        internal override string GetDisplayText(object p_value)
        {
            return XamComboEditor.DisplayTextOf(m_itemsSource, m_displayMemberPath, m_valuePath, p_value);
        }

        /// <summary>The value of the item whose display text is p_text (the text itself when none).</summary>
        internal override object GetValueFromDisplayText(string p_text)
        {
            object value;
            return XamComboEditor.TryFindValueByDisplayText(m_itemsSource, m_displayMemberPath, m_valuePath, p_text, out value) ? value : p_text;
        }
    }
}
