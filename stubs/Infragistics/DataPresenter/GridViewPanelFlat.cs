// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The scrolling panel of a grid (its ScrollInfo): lays out the header and the records in view, and scrolls by pixels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Lays out a grid's records: rows (vertical grid) or columns (horizontal grid) behind a fixed header,
    /// creating presenters only for the records in view.
    /// </summary>
    public class GridViewPanelFlat : Panel, IScrollInfo
    {
        #region Member
        private readonly DataPresenterBase m_grid;
        private readonly Dictionary<Record, DataRecordPresenter> m_presenters = new Dictionary<Record, DataRecordPresenter>();
        private DataRecordPresenter m_header;
        private List<Row> m_rows = new List<Row>();
        private double m_headerSize;
        private double m_expanderColumn;
        private Size m_extent;
        private Size m_viewport;
        private Vector m_offset;
        private List<DataRecord> m_recordsInView = new List<DataRecord>();
        private string m_cellsInViewKey = string.Empty;
        private bool m_isViewEventPending;
        #endregion

        internal GridViewPanelFlat(DataPresenterBase p_grid)
        {
            m_grid = p_grid;
            this.ClipToBounds = true;
            this.Background = Brushes.White;
        }

        #region Records
        /// <summary>A record shown, and where.</summary>
        private sealed class Row
        {
            public DataRecord Record;
            public int Depth;
            public double Offset;
            public double Size;
        }

        /// <summary>
        /// Drops every presenter (the records were rebuilt).
        /// </summary>
        internal void Reset()
        {
            foreach (DataRecordPresenter presenter in m_presenters.Values)
            {
                presenter.Clear();
                this.InternalChildren.Remove(presenter);
            }

            m_presenters.Clear();
            if (m_header != null)
            {
                m_header.Clear();
                this.InternalChildren.Remove(m_header);
                m_header = null;
            }

            this.InvalidateMeasure();
        }

        /// <summary>
        /// Shows the fields' settings, labels and values again.
        /// </summary>
        internal void RefreshPresenters()
        {
            if (m_header != null)
            {
                m_header.Refresh();
            }

            foreach (DataRecordPresenter presenter in m_presenters.Values)
            {
                presenter.Refresh();
            }

            this.InvalidateMeasure();
        }

        /// <summary>The presenter of a record (null: not in view).</summary>
        internal DataRecordPresenter GetPresenter(Record p_record)
        {
            DataRecordPresenter presenter;
            return p_record != null && m_presenters.TryGetValue(p_record, out presenter) ? presenter : null;
        }

        /// <summary>The presenters in view.</summary>
        internal IEnumerable<DataRecordPresenter> Presenters
        {
            get { return m_presenters.Values; }
        }

        private bool IsHorizontal
        {
            get { return m_grid.LayoutOrientation == Orientation.Horizontal; }
        }

        /// <summary>
        /// Places the records one after the other and finds the header's size.
        /// </summary>
        private void ComputeRows()
        {
            List<KeyValuePair<DataRecord, int>> display = m_grid.GetDisplayRecords();
            FieldLayout root = m_grid.DefaultFieldLayout;
            m_expanderColumn = display.Any(x => x.Key.HasChildren || x.Value > 0) ? DataRecordPresenter.EXPANDER_WIDTH : 0;
            m_rows = new List<Row>(display.Count);

            if (this.IsHorizontal)
            {
                m_headerSize = root != null && root.Fields.Count > 0 ? root.Fields[0].LabelWidthResolved : Field.DEFAULT_LABEL_COLUMN_WIDTH;
                double x = 0;
                double height = 0;
                foreach (KeyValuePair<DataRecord, int> pair in display)
                {
                    List<Field> fields = pair.Key.FieldLayout.GetShownFields();
                    double width = fields.Select(f => f.CellWidthResolved).DefaultIfEmpty(Field.DEFAULT_CELL_WIDTH).Max();
                    m_rows.Add(new Row { Record = pair.Key, Depth = pair.Value, Offset = x, Size = width });
                    x += width;
                    height = Math.Max(height, (fields.Count + (pair.Key.HasChildren ? 1 : 0)) * Field.DEFAULT_ROW_HEIGHT);
                }

                int rootRows = root != null ? root.GetShownFields().Count : 0;
                m_extent = new Size(m_headerSize + x, Math.Max(height, rootRows * Field.DEFAULT_ROW_HEIGHT));
            }
            else
            {
                m_headerSize = root != null && root.Fields.Count > 0
                    ? root.Fields.Select(f => f.LabelHeightResolved).Max()
                    : Field.DEFAULT_ROW_HEIGHT;
                double y = 0;
                double width = root != null ? m_expanderColumn + root.GetShownFields().Sum(f => f.CellWidthResolved) : 0;
                foreach (KeyValuePair<DataRecord, int> pair in display)
                {
                    m_rows.Add(new Row { Record = pair.Key, Depth = pair.Value, Offset = y, Size = Field.DEFAULT_ROW_HEIGHT });
                    y += Field.DEFAULT_ROW_HEIGHT;
                    width = Math.Max(width, this.IndentOf(pair.Value) + pair.Key.FieldLayout.GetShownFields().Sum(f => f.CellWidthResolved));
                }

                m_extent = new Size(width, m_headerSize + y);
            }
        }

        private double IndentOf(int p_depth)
        {
            return m_expanderColumn * (p_depth + 1);
        }

        /// <summary>
        /// Rows that lie in the viewport.
        /// </summary>
        private IEnumerable<Row> RowsInView()
        {
            double start = this.IsHorizontal ? m_offset.X : m_offset.Y;
            double length = (this.IsHorizontal ? m_viewport.Width : m_viewport.Height) - m_headerSize;
            double end = start + Math.Max(0, length);
            return m_rows.Where(r => r.Offset + r.Size > start && r.Offset < end);
        }
        #endregion

        #region Layout
        /// <summary>
        /// Creates the presenters of the records in view and measures them.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            this.ComputeRows();

            Size viewport = new Size(
                double.IsInfinity(availableSize.Width) ? m_extent.Width : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? m_extent.Height : availableSize.Height);
            m_viewport = viewport;
            m_offset = this.ClampOffset(m_offset);

            // header
            FieldLayout root = m_grid.DefaultFieldLayout;
            if (m_header != null && (root == null || m_header.DataRecord.FieldLayout != root))
            {
                m_header.Clear();
                this.InternalChildren.Remove(m_header);
                m_header = null;
            }

            if (m_header == null && root != null)
            {
                m_header = new DataRecordPresenter(new HeaderRecord(m_grid, root));
                Panel.SetZIndex(m_header, 1);
                this.InternalChildren.Add(m_header);
            }

            // records in view, and the one being edited
            HashSet<Record> keep = new HashSet<Record>(this.RowsInView().Select(r => (Record)r.Record));
            if (m_grid.EditCell != null)
            {
                keep.Add(m_grid.EditCell.Record);
            }

            foreach (Record record in m_presenters.Keys.Where(r => !keep.Contains(r)).ToList())
            {
                DataRecordPresenter presenter = m_presenters[record];
                presenter.Clear();
                this.InternalChildren.Remove(presenter);
                m_presenters.Remove(record);
            }

            foreach (Row row in m_rows.Where(r => keep.Contains(r.Record)))
            {
                if (!m_presenters.ContainsKey(row.Record))
                {
                    DataRecordPresenter presenter = new DataRecordPresenter(row.Record);
                    m_presenters.Add(row.Record, presenter);
                    this.InternalChildren.Add(presenter);
                    m_grid.OnRecordPresenterCreated(presenter);
                }
            }

            foreach (UIElement child in this.InternalChildren)
            {
                DataRecordPresenter presenter = child as DataRecordPresenter;
                if (presenter != null)
                {
                    this.PreparePresenter(presenter);
                }

                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            }

            ScrollViewer scrollOwner = this.ScrollOwner;
            if (scrollOwner != null)
            {
                scrollOwner.InvalidateScrollInfo();
            }

            return new Size(Math.Min(viewport.Width, m_extent.Width), Math.Min(viewport.Height, m_extent.Height));
        }

        /// <summary>
        /// Gives a presenter its indent, widths and the sideways scroll.
        /// </summary>
        private void PreparePresenter(DataRecordPresenter p_presenter)
        {
            Row row = m_rows.FirstOrDefault(r => r.Record == p_presenter.DataRecord);
            int depth = row != null ? row.Depth : 0;
            p_presenter.ShowsExpanderColumn = m_expanderColumn > 0;
            p_presenter.Indent = this.IsHorizontal ? 0 : this.IndentOf(depth);
            if (p_presenter.DataRecord is HeaderRecord)
            {
                p_presenter.Indent = this.IsHorizontal ? 0 : m_expanderColumn;
            }

            p_presenter.FixedOffset = this.IsHorizontal ? 0 : m_offset.X;
            p_presenter.LabelColumnWidth = m_headerSize;
            p_presenter.RecordWidth = row != null ? row.Size : Field.DEFAULT_CELL_WIDTH;
            p_presenter.InvalidateMeasure();
            p_presenter.InvalidateArrange();
        }

        /// <summary>
        /// Places the header (kept in view) and the records, moved by the scroll offset.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in this.InternalChildren)
            {
                DataRecordPresenter presenter = child as DataRecordPresenter;
                if (presenter == null)
                {
                    continue;
                }

                Size size = presenter.GetExtent();
                if (presenter == m_header)
                {
                    Point at = this.IsHorizontal ? new Point(0, -m_offset.Y) : new Point(-m_offset.X, 0);
                    presenter.Arrange(new Rect(at, size));
                    continue;
                }

                Row row = m_rows.FirstOrDefault(r => r.Record == presenter.DataRecord);
                if (row == null)
                {
                    presenter.Arrange(new Rect(0, 0, 0, 0));
                    continue;
                }

                Point point = this.IsHorizontal
                    ? new Point(m_headerSize + row.Offset - m_offset.X, -m_offset.Y)
                    : new Point(-m_offset.X, m_headerSize + row.Offset - m_offset.Y);
                presenter.Arrange(new Rect(point, size));
            }

            this.CheckViewChanged();
            return finalSize;
        }

        /// <summary>
        /// Raises RecordsInViewChanged / CellsInViewChanged (after the layout) when what is in view changed.
        /// </summary>
        private void CheckViewChanged()
        {
            List<DataRecord> records = this.RowsInView().Select(r => r.Record).ToList();
            bool recordsChanged = !records.SequenceEqual(m_recordsInView);
            m_recordsInView = records;

            string cellsKey = string.Join(";", this.GetCellsInView().Select(b =>
                string.Join(",", b.Records.Select(r => r.GetHashCode().ToString())) + "|" +
                string.Join(",", b.Fields.Select(f => f.GetHashCode().ToString()))));
            bool cellsChanged = cellsKey != m_cellsInViewKey;
            m_cellsInViewKey = cellsKey;

            if ((recordsChanged || cellsChanged) && !m_isViewEventPending)
            {
                m_isViewEventPending = true;
                bool raiseRecords = recordsChanged;
                this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    m_isViewEventPending = false;
                    if (raiseRecords)
                    {
                        m_grid.RaiseRecordsInViewChanged();
                    }

                    m_grid.RaiseCellsInViewChanged();
                }));
            }
        }

        /// <summary>
        /// The records and fields in view, a block per layout.
        /// </summary>
        internal List<VisibleDataBlock> GetCellsInView()
        {
            List<VisibleDataBlock> blocks = new List<VisibleDataBlock>();
            foreach (IGrouping<FieldLayout, Row> group in this.RowsInView().GroupBy(r => r.Record.FieldLayout))
            {
                List<Field> fields = new List<Field>();
                if (this.IsHorizontal)
                {
                    double y = 0;
                    foreach (Field field in group.Key.GetShownFields())
                    {
                        if (y + Field.DEFAULT_ROW_HEIGHT > m_offset.Y && y < m_offset.Y + m_viewport.Height)
                        {
                            fields.Add(field);
                        }

                        y += Field.DEFAULT_ROW_HEIGHT;
                    }
                }
                else
                {
                    List<Field> shown = group.Key.GetShownFields();
                    double fixedWidth = shown.Where(f => f.IsFixed).Sum(f => f.CellWidthResolved);
                    double x = this.IndentOf(group.Min(r => r.Depth));
                    foreach (Field field in shown.Where(f => f.IsFixed).Concat(shown.Where(f => !f.IsFixed)))
                    {
                        double width = field.CellWidthResolved;
                        if (field.IsFixed ||
                            (x + width > m_offset.X + fixedWidth && x < m_offset.X + m_viewport.Width))
                        {
                            fields.Add(field);
                        }

                        x += width;
                    }
                }

                blocks.Add(new VisibleDataBlock(group.Key, group.Select(r => r.Record).ToList(), fields));
            }

            return blocks;
        }

        /// <summary>
        /// Scrolls so that a record (and a field of it) is in view.
        /// </summary>
        internal void BringIntoView(DataRecord p_record, Field p_field)
        {
            Row row = m_rows.FirstOrDefault(r => r.Record == p_record);
            if (row == null)
            {
                this.ComputeRows();
                row = m_rows.FirstOrDefault(r => r.Record == p_record);
            }

            if (row == null)
            {
                return;
            }

            Vector offset = m_offset;
            double along = this.IsHorizontal ? m_viewport.Width - m_headerSize : m_viewport.Height - m_headerSize;
            double current = this.IsHorizontal ? offset.X : offset.Y;
            if (row.Offset < current)
            {
                current = row.Offset;
            }
            else if (row.Offset + row.Size > current + along)
            {
                current = row.Offset + row.Size - along;
            }

            if (p_field != null && p_field.Owner == p_record.FieldLayout)
            {
                List<Field> shown = p_record.FieldLayout.GetShownFields();
                if (this.IsHorizontal)
                {
                    int place = shown.IndexOf(p_field);
                    if (place >= 0)
                    {
                        double y = place * Field.DEFAULT_ROW_HEIGHT;
                        if (y < offset.Y)
                        {
                            offset.Y = y;
                        }
                        else if (y + Field.DEFAULT_ROW_HEIGHT > offset.Y + m_viewport.Height)
                        {
                            offset.Y = y + Field.DEFAULT_ROW_HEIGHT - m_viewport.Height;
                        }
                    }
                }
                else if (!p_field.IsFixed)
                {
                    double fixedWidth = shown.Where(f => f.IsFixed).Sum(f => f.CellWidthResolved);
                    double x = this.IndentOf(row.Depth) + fixedWidth;
                    foreach (Field field in shown.Where(f => !f.IsFixed))
                    {
                        if (field == p_field)
                        {
                            break;
                        }

                        x += field.CellWidthResolved;
                    }

                    double width = p_field.CellWidthResolved;
                    if (x - fixedWidth < offset.X)
                    {
                        offset.X = Math.Max(0, x - fixedWidth);
                    }
                    else if (x + width > offset.X + m_viewport.Width)
                    {
                        offset.X = x + width - m_viewport.Width;
                    }
                }
            }

            if (this.IsHorizontal)
            {
                offset.X = current;
            }
            else
            {
                offset.Y = current;
            }

            this.SetOffset(offset);
        }
        #endregion

        #region IScrollInfo
        /// <summary>Whether the panel scrolls sideways.</summary>
        public bool CanHorizontallyScroll { get; set; }

        /// <summary>Whether the panel scrolls up and down.</summary>
        public bool CanVerticallyScroll { get; set; }

        /// <summary>Width of everything.</summary>
        public double ExtentWidth
        {
            get { return m_extent.Width; }
        }

        /// <summary>Height of everything.</summary>
        public double ExtentHeight
        {
            get { return m_extent.Height; }
        }

        /// <summary>Width in view.</summary>
        public double ViewportWidth
        {
            get { return m_viewport.Width; }
        }

        /// <summary>Height in view.</summary>
        public double ViewportHeight
        {
            get { return m_viewport.Height; }
        }

        /// <summary>Sideways scroll.</summary>
        public double HorizontalOffset
        {
            get { return m_offset.X; }
        }

        /// <summary>Up-and-down scroll.</summary>
        public double VerticalOffset
        {
            get { return m_offset.Y; }
        }

        /// <summary>The scroll viewer around the panel.</summary>
        public ScrollViewer ScrollOwner { get; set; }

        /// <summary>Scrolls a row up.</summary>
        public void LineUp()
        {
            this.SetVerticalOffset(m_offset.Y - Field.DEFAULT_ROW_HEIGHT);
        }

        /// <summary>Scrolls a row down.</summary>
        public void LineDown()
        {
            this.SetVerticalOffset(m_offset.Y + Field.DEFAULT_ROW_HEIGHT);
        }

        /// <summary>Scrolls left.</summary>
        public void LineLeft()
        {
            this.SetHorizontalOffset(m_offset.X - Field.DEFAULT_ROW_HEIGHT);
        }

        /// <summary>Scrolls right.</summary>
        public void LineRight()
        {
            this.SetHorizontalOffset(m_offset.X + Field.DEFAULT_ROW_HEIGHT);
        }

        /// <summary>Scrolls a page up.</summary>
        public void PageUp()
        {
            this.SetVerticalOffset(m_offset.Y - Math.Max(Field.DEFAULT_ROW_HEIGHT, m_viewport.Height - m_headerSize));
        }

        /// <summary>Scrolls a page down.</summary>
        public void PageDown()
        {
            this.SetVerticalOffset(m_offset.Y + Math.Max(Field.DEFAULT_ROW_HEIGHT, m_viewport.Height - m_headerSize));
        }

        /// <summary>Scrolls a page left.</summary>
        public void PageLeft()
        {
            this.SetHorizontalOffset(m_offset.X - Math.Max(Field.DEFAULT_ROW_HEIGHT, m_viewport.Width - m_headerSize));
        }

        /// <summary>Scrolls a page right.</summary>
        public void PageRight()
        {
            this.SetHorizontalOffset(m_offset.X + Math.Max(Field.DEFAULT_ROW_HEIGHT, m_viewport.Width - m_headerSize));
        }

        /// <summary>Scrolls up by the wheel.</summary>
        public void MouseWheelUp()
        {
            this.SetVerticalOffset(m_offset.Y - 3 * Field.DEFAULT_ROW_HEIGHT);
        }

        /// <summary>Scrolls down by the wheel.</summary>
        public void MouseWheelDown()
        {
            this.SetVerticalOffset(m_offset.Y + 3 * Field.DEFAULT_ROW_HEIGHT);
        }

        /// <summary>Scrolls left by the wheel.</summary>
        public void MouseWheelLeft()
        {
            this.SetHorizontalOffset(m_offset.X - 3 * Field.DEFAULT_ROW_HEIGHT);
        }

        /// <summary>Scrolls right by the wheel.</summary>
        public void MouseWheelRight()
        {
            this.SetHorizontalOffset(m_offset.X + 3 * Field.DEFAULT_ROW_HEIGHT);
        }

        /// <summary>Sets the sideways scroll.</summary>
        public void SetHorizontalOffset(double offset)
        {
            this.SetOffset(new Vector(offset, m_offset.Y));
        }

        /// <summary>Sets the up-and-down scroll.</summary>
        public void SetVerticalOffset(double offset)
        {
            this.SetOffset(new Vector(m_offset.X, offset));
        }

        /// <summary>
        /// Scrolls so that a part of a cell or record is in view (the header stays where it is).
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            if (visual == null || visual == this || !this.IsAncestorOf(visual))
            {
                return rectangle;
            }

            DataRecordPresenter presenter = Utilities.GetAncestorFromType(visual, typeof(DataRecordPresenter), false) as DataRecordPresenter;
            if (presenter == null || presenter == m_header)
            {
                return rectangle;
            }

            CellValuePresenter cellPresenter = Utilities.GetAncestorFromType(visual, typeof(CellValuePresenter), false) as CellValuePresenter;
            this.BringIntoView(presenter.DataRecord, cellPresenter != null ? cellPresenter.Field : null);
            this.UpdateLayout();
            return visual.TransformToAncestor(this).TransformBounds(rectangle);
        }

        private void SetOffset(Vector p_offset)
        {
            Vector offset = this.ClampOffset(p_offset);
            if (offset == m_offset)
            {
                return;
            }

            m_offset = offset;
            this.InvalidateMeasure();
            ScrollViewer owner = this.ScrollOwner;
            if (owner != null)
            {
                owner.InvalidateScrollInfo();
            }
        }

        private Vector ClampOffset(Vector p_offset)
        {
            double x = Math.Max(0, Math.Min(p_offset.X, m_extent.Width - m_viewport.Width));
            double y = Math.Max(0, Math.Min(p_offset.Y, m_extent.Height - m_viewport.Height));
            return new Vector(double.IsNaN(x) ? 0 : x, double.IsNaN(y) ? 0 : y);
        }
        #endregion
    }
}
