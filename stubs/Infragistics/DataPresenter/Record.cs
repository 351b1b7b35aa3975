// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The rows of a grid: one DataRecord per data item, child records for the lists its items hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// A record of a grid.
    /// </summary>
    public abstract class Record
    {
        private bool m_isExpanded;

        internal Record(DataPresenterBase p_dataPresenter, FieldLayout p_fieldLayout, Record p_parentRecord)
        {
            this.DataPresenter = p_dataPresenter;
            this.FieldLayout = p_fieldLayout;
            this.ParentRecord = p_parentRecord;
        }

        /// <summary>The grid.</summary>
        public DataPresenterBase DataPresenter { get; private set; }

        /// <summary>The layout of the record's fields.</summary>
        public FieldLayout FieldLayout { get; private set; }

        /// <summary>The record above this one in the tree (null: a root record).</summary>
        public Record ParentRecord { get; private set; }

        /// <summary>Place of the record among its siblings.</summary>
        public int Index { get; internal set; }

        /// <summary>Whether the record has child records.</summary>
        public abstract bool HasChildren { get; }

        /// <summary>Whether the child records are shown.</summary>
        public virtual bool IsExpanded
        {
            get { return m_isExpanded; }
            set
            {
                if (m_isExpanded == value)
                {
                    return;
                }

                m_isExpanded = value;
                this.DataPresenter.OnRecordExpandedChanged(this);
            }
        }

        /// <summary>Whether the record is selected.</summary>
        public bool IsSelected
        {
            get { return this.DataPresenter.SelectedItems.Records.Contains(this); }
            set
            {
                if (value == this.IsSelected)
                {
                    return;
                }

                if (value)
                {
                    this.DataPresenter.SelectedItems.Records.Add(this);
                }
                else
                {
                    this.DataPresenter.SelectedItems.Records.Remove(this);
                }
            }
        }

        /// <summary>Whether the record is the grid's active record.</summary>
        public bool IsActive
        {
            get { return this.DataPresenter.ActiveRecord == this; }
            set
            {
                if (value)
                {
                    this.DataPresenter.ActiveRecord = this;
                }
                else if (this.IsActive)
                {
                    this.DataPresenter.ActiveRecord = null;
                }
            }
        }

        /// <summary>Any object the application keeps with the record.</summary>
        public object Tag { get; set; }

        /// <summary>The records below this one.</summary>
        internal abstract IEnumerable<Record> Children { get; }

        /// <summary>Sets the expanded flag without telling the grid (while records are built).</summary>
        internal void SetExpandedQuietly(bool p_isExpanded)
        {
            m_isExpanded = p_isExpanded;
        }
    }

    /// <summary>
    /// The record of one data item.
    /// </summary>
    public class DataRecord : Record
    {
        private readonly CellCollection m_cells;
        private readonly ExpandableFieldRecordCollection m_childRecords = new ExpandableFieldRecordCollection();

        internal DataRecord(DataPresenterBase p_dataPresenter, FieldLayout p_fieldLayout, Record p_parentRecord, object p_dataItem, int p_dataItemIndex)
            : base(p_dataPresenter, p_fieldLayout, p_parentRecord)
        {
            this.DataItem = p_dataItem;
            this.DataItemIndex = p_dataItemIndex;
            m_cells = new CellCollection(this);
        }

        /// <summary>The data item shown.</summary>
        public object DataItem { get; private set; }

        /// <summary>Place of the data item in its list.</summary>
        public int DataItemIndex { get; private set; }

        /// <summary>The cells, one per field of the layout.</summary>
        public CellCollection Cells
        {
            get { return m_cells; }
        }

        /// <summary>One record per list the data item holds.</summary>
        public ExpandableFieldRecordCollection ChildRecords
        {
            get { return m_childRecords; }
        }

        /// <summary>The data record above this one (null: a root record).</summary>
        public DataRecord ParentDataRecord
        {
            get
            {
                ExpandableFieldRecord parent = this.ParentRecord as ExpandableFieldRecord;
                return parent != null ? parent.ParentDataRecord : this.ParentRecord as DataRecord;
            }
        }

        /// <summary>Whether a list of the data item has items.</summary>
        public override bool HasChildren
        {
            get { return m_childRecords.Any(x => x.HasChildren); }
        }

        internal override IEnumerable<Record> Children
        {
            get { return m_childRecords; }
        }

        /// <summary>
        /// Sets the value of a field, converted to the property's type.
        /// </summary>
        /// <param name="p_field">The field</param>
        /// <param name="p_value">The value</param>
        /// <param name="p_suppressErrorMessage">true: a value that can't be taken is dropped quietly</param>
        public void SetCellValue(Field p_field, object p_value, bool p_suppressErrorMessage)
        {
            try
            {
                m_cells[p_field].Value = p_value;
            }
            catch (Exception)
            {
                if (!p_suppressErrorMessage)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Shows the current value of a field again (after the data item changed it without notice).
        /// </summary>
        public void RefreshCellValue(Field p_field)
        {
            Cell cell = m_cells[p_field];
            if (cell != null)
            {
                this.DataPresenter.RefreshCellPresenter(cell);
            }
        }
    }

    /// <summary>
    /// The labels of a layout (the header of a grid).
    /// </summary>
    public class HeaderRecord : DataRecord
    {
        internal HeaderRecord(DataPresenterBase p_dataPresenter, FieldLayout p_fieldLayout)
            : base(p_dataPresenter, p_fieldLayout, null, null, -1)
        {
            this.Index = -1;
        }

        /// <summary>A header has no children.</summary>
        public override bool HasChildren
        {
            get { return false; }
        }
    }

    /// <summary>
    /// The record of a list a data item holds: its children are the records of the list's items.
    /// </summary>
    public class ExpandableFieldRecord : Record
    {
        private readonly RecordCollection m_childRecords = new RecordCollection();

        internal ExpandableFieldRecord(DataPresenterBase p_dataPresenter, DataRecord p_parentRecord, Field p_field)
            : base(p_dataPresenter, p_parentRecord.FieldLayout, p_parentRecord)
        {
            this.Field = p_field;
            this.SetExpandedQuietly(true);
        }

        /// <summary>The field of the list.</summary>
        public Field Field { get; private set; }

        /// <summary>The records of the list's items.</summary>
        public RecordCollection ChildRecords
        {
            get { return m_childRecords; }
        }

        /// <summary>The data record holding the list.</summary>
        public DataRecord ParentDataRecord
        {
            get { return (DataRecord)this.ParentRecord; }
        }

        /// <summary>Whether the list has items.</summary>
        public override bool HasChildren
        {
            get { return m_childRecords.Count > 0; }
        }

        /// <summary>Expanding the list opens the data record holding it too.</summary>
        public override bool IsExpanded
        {
            get { return base.IsExpanded; }
            set
            {
                base.IsExpanded = value;
                if (value)
                {
                    this.ParentDataRecord.IsExpanded = true;
                }
            }
        }

        internal override IEnumerable<Record> Children
        {
            get { return m_childRecords; }
        }
    }

    /// <summary>
    /// Records of one level.
    /// </summary>
    public class RecordCollectionBase<T> : IEnumerable<T> where T : Record
    {
        private readonly List<T> m_items = new List<T>();

        /// <summary>Number of records.</summary>
        public int Count
        {
            get { return m_items.Count; }
        }

        /// <summary>The record at p_index.</summary>
        public T this[int p_index]
        {
            get { return m_items[p_index]; }
        }

        /// <summary>
        /// Expands every record, and their descendants where p_recursive is set.
        /// </summary>
        public void ExpandAll(bool p_recursive)
        {
            foreach (T record in m_items)
            {
                record.IsExpanded = true;
                if (p_recursive)
                {
                    ExpandDescendants(record);
                }
            }
        }

        private static void ExpandDescendants(Record p_record)
        {
            foreach (Record child in p_record.Children)
            {
                child.IsExpanded = true;
                ExpandDescendants(child);
            }
        }

        internal void Add(T p_record)
        {
            p_record.Index = m_items.Count;
            m_items.Add(p_record);
        }

        internal void Clear()
        {
            m_items.Clear();
        }

        /// <summary>Enumerates the records.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_items.GetEnumerator();
        }
    }

    /// <summary>Records of data items.</summary>
    public class RecordCollection : RecordCollectionBase<Record>
    {
    }

    /// <summary>Records of the lists a data item holds.</summary>
    public class ExpandableFieldRecordCollection : RecordCollectionBase<ExpandableFieldRecord>
    {
    }
}
