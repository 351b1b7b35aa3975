// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The value of one field of one record: read from and written to the data item's property.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// The value of a field for a record.
    /// </summary>
    public class Cell
    {
        private object m_unboundValue;

        internal Cell(DataRecord p_record, Field p_field)
        {
            this.Record = p_record;
            this.Field = p_field;
        }

        /// <summary>The record.</summary>
        public DataRecord Record { get; private set; }

        /// <summary>The field.</summary>
        public Field Field { get; private set; }

        /// <summary>The grid.</summary>
        public DataPresenterBase DataPresenter
        {
            get { return this.Record.DataPresenter; }
        }

        /// <summary>
        /// The value: the data item's property of the field's name (a value of the cell's own where there is none).
        /// Setting it converts it to the property's type, writes it and raises the grid's CellUpdated.
        /// </summary>
        public object Value
        {
            get
            {
                PropertyInfo property = this.Property;
                if (property == null)
                {
                    return m_unboundValue;
                }

                return property.GetValue(this.Record.DataItem, null);
            }

            set
            {
                this.DataPresenter.SetCellValue(this, value);
            }
        }

        /// <summary>Whether the cell is the grid's active cell; setting it activates the cell.</summary>
        public bool IsActive
        {
            get { return this.DataPresenter.ActiveCell == this; }
            set
            {
                if (value)
                {
                    this.DataPresenter.ActiveCell = this;
                }
                else if (this.IsActive)
                {
                    this.DataPresenter.ActiveCell = null;
                }
            }
        }

        /// <summary>Whether the cell is selected.</summary>
        public bool IsSelected
        {
            get { return this.DataPresenter.SelectedItems.Cells.Contains(this); }
            set
            {
                if (value == this.IsSelected)
                {
                    return;
                }

                if (value)
                {
                    this.DataPresenter.SelectedItems.Cells.Add(this);
                }
                else
                {
                    this.DataPresenter.SelectedItems.Cells.Remove(this);
                }
            }
        }

        /// <summary>Whether the cell is in edit mode.</summary>
        public bool IsInEditMode
        {
            get { return this.DataPresenter.EditCell == this; }
        }

        /// <summary>Whether the cell is enabled: its field and its presenter are.</summary>
        public bool IsEnabled
        {
            get
            {
                CellValuePresenter presenter = this.Presenter;
                return this.Field.IsEnabled && (presenter == null || presenter.IsEnabled);
            }
        }

        /// <summary>Whether no property of the data item stands behind the cell.</summary>
        public bool IsUnbound
        {
            get { return this.Property == null; }
        }

        /// <summary>The presenter showing the cell (null: not in view).</summary>
        internal CellValuePresenter Presenter { get; set; }

        /// <summary>The property behind the cell (null: unbound).</summary>
        internal PropertyInfo Property
        {
            get
            {
                return this.Record.DataItem == null || this.Field.BindingType == BindingType.UseAlternateBinding
                    ? null
                    : this.Field.GetProperty(this.Record.DataItem.GetType());
            }
        }

        /// <summary>Type of the values of the cell.</summary>
        internal Type ValueType
        {
            get
            {
                Type type = this.Record.DataItem != null ? this.Field.GetValueType(this.Record.DataItem.GetType()) : null;
                return type ?? (m_unboundValue != null ? m_unboundValue.GetType() : null);
            }
        }

        /// <summary>
        /// Writes a value, converted to the property's type.
        /// </summary>
        /// <returns>true when the value changed</returns>
        internal bool WriteValue(object p_value)
        {
            PropertyInfo property = this.Property;
            if (property == null)
            {
                bool changed = !object.Equals(m_unboundValue, p_value);
                m_unboundValue = p_value;
                return changed;
            }

            object converted;
            if (!ValueConversion.TryConvert(p_value, property.PropertyType, CultureInfo.CurrentCulture, out converted))
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    "The value '{0}' cannot be converted to {1} for the field {2}.", p_value, property.PropertyType.Name, this.Field.Name));
            }

            if (!property.CanWrite)
            {
                throw new InvalidOperationException("The property " + property.Name + " cannot be written.");
            }

            object old = property.GetValue(this.Record.DataItem, null);
            if (object.Equals(old, converted))
            {
                return false;
            }

            property.SetValue(this.Record.DataItem, converted, null);
            return true;
        }
    }

    /// <summary>
    /// The cells of a record, one per field of its layout.
    /// </summary>
    public class CellCollection : IEnumerable<Cell>
    {
        private readonly DataRecord m_record;
        private readonly Dictionary<Field, Cell> m_cells = new Dictionary<Field, Cell>();

        internal CellCollection(DataRecord p_record)
        {
            m_record = p_record;
        }

        /// <summary>Number of cells.</summary>
        public int Count
        {
            get { return m_record.FieldLayout == null || m_record.DataItem == null ? 0 : m_record.FieldLayout.Fields.Count; }
        }

        /// <summary>The cell of the field at p_index.</summary>
        public Cell this[int p_index]
        {
            get
            {
                if (p_index < 0 || p_index >= this.Count)
                {
                    throw new ArgumentOutOfRangeException("p_index");
                }

                return this[m_record.FieldLayout.Fields[p_index]];
            }
        }

        /// <summary>The cell of the field of the given name (null: none).</summary>
        public Cell this[string p_name]
        {
            get
            {
                Field field = m_record.FieldLayout != null ? m_record.FieldLayout.Fields[p_name] : null;
                return field != null ? this[field] : null;
            }
        }

        /// <summary>The cell of a field (null: the field is not in the record's layout).</summary>
        public Cell this[Field p_field]
        {
            get
            {
                if (p_field == null || p_field.Owner != m_record.FieldLayout || m_record.DataItem == null)
                {
                    return null;
                }

                Cell cell;
                if (!m_cells.TryGetValue(p_field, out cell))
                {
                    cell = new Cell(m_record, p_field);
                    m_cells.Add(p_field, cell);
                }

                return cell;
            }
        }

        /// <summary>Enumerates the cells in the order of the fields.</summary>
        public IEnumerator<Cell> GetEnumerator()
        {
            for (int i = 0; i < this.Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
