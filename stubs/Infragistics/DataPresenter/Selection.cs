// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// What is selected in a grid: records, fields and cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Selected items of one kind.
    /// </summary>
    public class SelectedItemCollection<T> : IEnumerable<T> where T : class
    {
        private readonly List<T> m_items = new List<T>();
        private readonly SelectedItemHolder m_holder;

        internal SelectedItemCollection(SelectedItemHolder p_holder)
        {
            m_holder = p_holder;
        }

        /// <summary>Number of items.</summary>
        public int Count
        {
            get { return m_items.Count; }
        }

        /// <summary>The item at p_index.</summary>
        public T this[int p_index]
        {
            get { return m_items[p_index]; }
        }

        /// <summary>Whether p_item is selected.</summary>
        public bool Contains(T p_item)
        {
            return m_items.Contains(p_item);
        }

        /// <summary>Selects p_item.</summary>
        public void Add(T p_item)
        {
            if (p_item != null && !m_items.Contains(p_item))
            {
                m_items.Add(p_item);
                m_holder.OnChanged();
            }
        }

        /// <summary>Selects the items of p_items.</summary>
        public void AddRange(T[] p_items)
        {
            bool changed = false;
            foreach (T item in p_items ?? new T[0])
            {
                if (item != null && !m_items.Contains(item))
                {
                    m_items.Add(item);
                    changed = true;
                }
            }

            if (changed)
            {
                m_holder.OnChanged();
            }
        }

        /// <summary>Unselects p_item.</summary>
        public bool Remove(T p_item)
        {
            bool removed = m_items.Remove(p_item);
            if (removed)
            {
                m_holder.OnChanged();
            }

            return removed;
        }

        /// <summary>Unselects every item.</summary>
        public void Clear()
        {
            if (m_items.Count > 0)
            {
                m_items.Clear();
                m_holder.OnChanged();
            }
        }

        /// <summary>Replaces the items without telling the grid.</summary>
        internal void SetQuietly(IEnumerable<T> p_items)
        {
            m_items.Clear();
            m_items.AddRange(p_items.Where(x => x != null).Distinct());
        }

        /// <summary>Enumerates the items.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            return m_items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// The selection of a grid: records, fields and cells.
    /// </summary>
    public class SelectedItemHolder : IEnumerable<object>
    {
        private readonly DataPresenterBase m_owner;
        private int m_suspendCount;
        private bool m_changedWhileSuspended;

        internal SelectedItemHolder(DataPresenterBase p_owner)
        {
            m_owner = p_owner;
            this.Records = new SelectedItemCollection<Record>(this);
            this.Fields = new SelectedItemCollection<Field>(this);
            this.Cells = new SelectedItemCollection<Cell>(this);
        }

        /// <summary>The selected records.</summary>
        public SelectedItemCollection<Record> Records { get; private set; }

        /// <summary>The selected fields.</summary>
        public SelectedItemCollection<Field> Fields { get; private set; }

        /// <summary>The selected cells.</summary>
        public SelectedItemCollection<Cell> Cells { get; private set; }

        /// <summary>A copy not tied to a grid.</summary>
        internal SelectedItemHolder Clone()
        {
            SelectedItemHolder copy = new SelectedItemHolder(null);
            copy.Records.SetQuietly(this.Records);
            copy.Fields.SetQuietly(this.Fields);
            copy.Cells.SetQuietly(this.Cells);
            return copy;
        }

        /// <summary>Takes the items of p_other, telling the grid once.</summary>
        internal void ReplaceWith(SelectedItemHolder p_other)
        {
            this.Records.SetQuietly(p_other.Records);
            this.Fields.SetQuietly(p_other.Fields);
            this.Cells.SetQuietly(p_other.Cells);
            this.OnChanged();
        }

        /// <summary>Tells the grid once for many changes.</summary>
        internal IDisposable Suspend()
        {
            m_suspendCount++;
            return new Resumer(this);
        }

        /// <summary>Something was selected or unselected.</summary>
        internal void OnChanged()
        {
            if (m_owner == null)
            {
                return;
            }

            if (m_suspendCount > 0)
            {
                m_changedWhileSuspended = true;
                return;
            }

            m_owner.OnSelectionChanged();
        }

        /// <summary>Enumerates records, fields and cells.</summary>
        public IEnumerator<object> GetEnumerator()
        {
            return this.Records.Cast<object>().Concat(this.Fields).Concat(this.Cells).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private sealed class Resumer : IDisposable
        {
            private SelectedItemHolder m_holder;

            public Resumer(SelectedItemHolder p_holder)
            {
                m_holder = p_holder;
            }

            public void Dispose()
            {
                if (m_holder == null)
                {
                    return;
                }

                SelectedItemHolder holder = m_holder;
                m_holder = null;
                holder.m_suspendCount--;
                if (holder.m_suspendCount == 0 && holder.m_changedWhileSuspended)
                {
                    holder.m_changedWhileSuspended = false;
                    holder.OnChanged();
                }
            }
        }
    }

    /// <summary>
    /// What SelectedDataItems covers.
    /// </summary>
    public enum SelectedDataItemsScope
    {
        /// <summary>Only whole records are selected.</summary>
        RecordsOnly = 0,

        /// <summary>Records or cells are selected.</summary>
        RecordsOrCells,
    }

    /// <summary>
    /// Records and fields of a layout that are in view.
    /// </summary>
    public class VisibleDataBlock
    {
        internal VisibleDataBlock(FieldLayout p_fieldLayout, List<DataRecord> p_records, List<Field> p_fields)
        {
            this.FieldLayout = p_fieldLayout;
            this.Records = p_records;
            this.Fields = p_fields;
        }

        /// <summary>The layout.</summary>
        public FieldLayout FieldLayout { get; private set; }

        /// <summary>The records in view, in their order.</summary>
        public List<DataRecord> Records { get; private set; }

        /// <summary>The fields in view, in their order.</summary>
        public List<Field> Fields { get; private set; }
    }
}
