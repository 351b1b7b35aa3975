// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The grid: records of the DataSource's items, the active cell, the selection, and the events the grids of the two programs override.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// A grid of records: one per item of DataSource, a cell per field.
    /// </summary>
    public partial class DataPresenterBase : Control
    {
        #region Dependency properties
        /// <summary>The items shown.</summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(IEnumerable), typeof(DataPresenterBase),
            new FrameworkPropertyMetadata(null, OnDataSourceChanged));
        #endregion

        #region Member
        private readonly FieldLayoutCollection m_fieldLayouts;
        private readonly RecordCollection m_records = new RecordCollection();
        private readonly SelectedItemHolder m_selectedItems;
        private readonly ScrollViewer m_scrollViewer;
        private readonly GridViewPanelFlat m_panel;
        private readonly Dictionary<object, List<DataRecord>> m_recordsOfItem = new Dictionary<object, List<DataRecord>>(ReferenceComparer.Instance);
        private readonly List<INotifyCollectionChanged> m_observedLists = new List<INotifyCollectionChanged>();
        private Cell m_activeCell;
        private Record m_activeRecord;
        private Cell m_editCell;
        private Cell m_anchorCell;
        private Cell m_dragAnchor;
        private Cell m_lastDragCell;
        private bool m_isCommitting;
        private bool m_isEnding;
        private bool m_isShowingMessage;
        private bool m_isRefreshPending;
        private bool m_isRebuildPending;
        #endregion

        /// <summary>
        /// Creates an empty grid.
        /// </summary>
        public DataPresenterBase()
        {
            m_fieldLayouts = new FieldLayoutCollection(this);
            m_selectedItems = new SelectedItemHolder(this);
            this.SelectedDataItemsScope = SelectedDataItemsScope.RecordsOnly;

            m_panel = new GridViewPanelFlat(this);
            m_scrollViewer = new ScrollViewer
            {
                CanContentScroll = true,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Focusable = false,
                Content = m_panel,
            };
            this.AddLogicalChild(m_scrollViewer);
            this.AddVisualChild(m_scrollViewer);

            this.Focusable = true;
            this.FocusVisualStyle = null;

            this.AddCommandBinding(ApplicationCommands.Copy, DataPresenterCommands.Copy);
            this.AddCommandBinding(ApplicationCommands.Paste, DataPresenterCommands.Paste);
            foreach (RoutedCommand command in new[] { DataPresenterCommands.Copy, DataPresenterCommands.Paste,
                                                      DataPresenterCommands.CellAbove, DataPresenterCommands.CellBelow,
                                                      DataPresenterCommands.CellLeft, DataPresenterCommands.CellRight })
            {
                this.AddCommandBinding(command, command);
            }
        }

        #region Property
        /// <summary>The items shown.</summary>
        public IEnumerable DataSource
        {
            get { return (IEnumerable)this.GetValue(DataSourceProperty); }
            set { this.SetValue(DataSourceProperty, value); }
        }

        /// <summary>The layouts of the fields (declared ones, and the ones generated for the items' types).</summary>
        public FieldLayoutCollection FieldLayouts
        {
            get { return m_fieldLayouts; }
        }

        /// <summary>The layout of the root records.</summary>
        public FieldLayout DefaultFieldLayout
        {
            get { return m_records.Count > 0 ? m_records[0].FieldLayout : m_fieldLayouts.FirstOrDefault(); }
        }

        /// <summary>The root records, one per item of DataSource.</summary>
        public RecordCollection Records
        {
            get { return m_records; }
        }

        /// <summary>The selected records, fields and cells.</summary>
        public SelectedItemHolder SelectedItems
        {
            get { return m_selectedItems; }
        }

        /// <summary>What SelectedDataItems covers.</summary>
        public SelectedDataItemsScope SelectedDataItemsScope { get; set; }

        /// <summary>
        /// The data items of the selected records (and, with RecordsOrCells, of the records of the selected cells) as object[];
        /// null when there are none. Setting it selects the records of the given items (null: none).
        /// </summary>
        public object SelectedDataItems
        {
            get
            {
                IEnumerable<DataRecord> records = m_selectedItems.Records.OfType<DataRecord>();
                if (this.SelectedDataItemsScope == SelectedDataItemsScope.RecordsOrCells)
                {
                    records = records.Concat(m_selectedItems.Cells.Select(c => c.Record));
                }

                object[] items = records.Select(r => r.DataItem).Where(x => x != null).Distinct().ToArray();
                return items.Length == 0 ? null : items;
            }

            set
            {
                IEnumerable items = value as IEnumerable;
                List<object> wanted = items != null ? items.Cast<object>().ToList() : new List<object>();
                if (value != null && items == null)
                {
                    wanted.Add(value);
                }

                using (m_selectedItems.Suspend())
                {
                    m_selectedItems.Records.Clear();
                    foreach (DataRecord record in this.GetAllDataRecords().Where(r => wanted.Contains(r.DataItem)))
                    {
                        m_selectedItems.Records.Add(record);
                    }
                }
            }
        }

        /// <summary>The active cell (null: none). Setting it raises CellDeactivating, CellActivating and CellActivated.</summary>
        public Cell ActiveCell
        {
            get { return m_activeCell; }
            set { this.SetActiveCell(value); }
        }

        /// <summary>The active record (the one of the active cell, or one set alone).</summary>
        public Record ActiveRecord
        {
            get { return m_activeRecord; }
            set
            {
                if (m_activeRecord == value)
                {
                    return;
                }

                if (m_activeCell != null && (value == null || m_activeCell.Record != value) && !this.SetActiveCell(null))
                {
                    return;
                }

                m_activeRecord = value;
                DataRecord dataRecord = value as DataRecord;
                if (dataRecord != null)
                {
                    m_panel.BringIntoView(dataRecord, null);
                }
            }
        }

        /// <summary>The data item of the active record (null: none); setting it activates the item's record.</summary>
        public object ActiveDataItem
        {
            get
            {
                DataRecord record = m_activeRecord as DataRecord;
                return record != null ? record.DataItem : null;
            }

            set
            {
                this.ActiveRecord = value != null
                    ? this.GetAllDataRecords().FirstOrDefault(r => object.ReferenceEquals(r.DataItem, value) || object.Equals(r.DataItem, value))
                    : null;
            }
        }

        /// <summary>The scrolling panel (null until the grid was laid out).</summary>
        public IScrollInfo ScrollInfo
        {
            get { return m_panel.ScrollOwner != null ? m_panel : null; }
        }

        /// <summary>The cell in edit mode (null: none).</summary>
        internal Cell EditCell
        {
            get { return m_editCell; }
        }

        /// <summary>How the records are laid out (a XamDataGrid takes it from its ViewSettings).</summary>
        internal virtual Orientation LayoutOrientation
        {
            get { return Orientation.Vertical; }
        }
        #endregion

        #region Events
        /// <summary>A record was created.</summary>
        public event EventHandler<InitializeRecordEventArgs> InitializeRecord;

        /// <summary>A layout got its fields.</summary>
        public event EventHandler<FieldLayoutInitializedEventArgs> FieldLayoutInitialized;

        /// <summary>The editor of the cell in edit mode changed its value.</summary>
        public event EventHandler<CellChangedEventArgs> CellChanged;

        /// <summary>A value was written to a cell.</summary>
        public event EventHandler<CellUpdatedEventArgs> CellUpdated;

        /// <summary>A cell is about to become active.</summary>
        public event EventHandler<CellActivatingEventArgs> CellActivating;

        /// <summary>A cell became active.</summary>
        public event EventHandler<CellActivatedEventArgs> CellActivated;

        /// <summary>The active cell is about to stop being active.</summary>
        public event EventHandler<CellDeactivatingEventArgs> CellDeactivating;

        /// <summary>A cell is about to enter edit mode.</summary>
        public event EventHandler<EditModeStartingEventArgs> EditModeStarting;

        /// <summary>A cell is about to leave edit mode.</summary>
        public event EventHandler<EditModeEndingEventArgs> EditModeEnding;

        /// <summary>A cell left edit mode.</summary>
        public event EventHandler<EditModeEndedEventArgs> EditModeEnded;

        /// <summary>An edited value was refused.</summary>
        public event EventHandler<EditModeValidationErrorEventArgs> EditModeValidationError;

        /// <summary>Values are about to be pasted.</summary>
        public event EventHandler<ClipboardPastingEventArgs> ClipboardPasting;

        /// <summary>Values are about to be copied.</summary>
        public event EventHandler<ClipboardCopyingEventArgs> ClipboardCopying;

        /// <summary>A copy or a paste hit an error.</summary>
        public event EventHandler<ClipboardOperationErrorEventArgs> ClipboardOperationError;

        /// <summary>The records in view changed.</summary>
        public event EventHandler<RecordsInViewChangedEventArgs> RecordsInViewChanged;

        /// <summary>The cells in view changed.</summary>
        public event EventHandler<CellsInViewChangedEventArgs> CellsInViewChanged;

        /// <summary>The selection is about to change by mouse or keyboard.</summary>
        public event EventHandler<SelectedItemsChangingEventArgs> SelectedItemsChanging;

        /// <summary>The selection changed.</summary>
        public event EventHandler<SelectedItemsChangedEventArgs> SelectedItemsChanged;

        /// <summary>A command is about to run.</summary>
        public event EventHandler<ExecutingCommandEventArgs> ExecutingCommand;

        /// <summary>A command ran.</summary>
        public event EventHandler<ExecutedCommandEventArgs> ExecutedCommand;

        /// <summary>Raises InitializeRecord.</summary>
        protected virtual void OnInitializeRecord(InitializeRecordEventArgs args)
        {
            Raise(this.InitializeRecord, args);
        }

        /// <summary>Raises FieldLayoutInitialized.</summary>
        protected virtual void OnFieldLayoutInitialized(FieldLayoutInitializedEventArgs args)
        {
            Raise(this.FieldLayoutInitialized, args);
        }

        /// <summary>Raises CellChanged.</summary>
        protected virtual void OnCellChanged(CellChangedEventArgs args)
        {
            Raise(this.CellChanged, args);
        }

        /// <summary>Raises CellUpdated.</summary>
        protected virtual void OnCellUpdated(CellUpdatedEventArgs args)
        {
            Raise(this.CellUpdated, args);
        }

        /// <summary>Raises CellActivating.</summary>
        protected virtual void OnCellActivating(CellActivatingEventArgs args)
        {
            Raise(this.CellActivating, args);
        }

        /// <summary>Raises CellActivated.</summary>
        protected virtual void OnCellActivated(CellActivatedEventArgs args)
        {
            Raise(this.CellActivated, args);
        }

        /// <summary>Raises CellDeactivating.</summary>
        protected virtual void OnCellDeactivating(CellDeactivatingEventArgs args)
        {
            Raise(this.CellDeactivating, args);
        }

        /// <summary>Raises EditModeStarting.</summary>
        protected virtual void OnEditModeStarting(EditModeStartingEventArgs args)
        {
            Raise(this.EditModeStarting, args);
        }

        /// <summary>Raises EditModeEnding.</summary>
        protected virtual void OnEditModeEnding(EditModeEndingEventArgs args)
        {
            Raise(this.EditModeEnding, args);
        }

        /// <summary>Raises EditModeEnded.</summary>
        protected virtual void OnEditModeEnded(EditModeEndedEventArgs args)
        {
            Raise(this.EditModeEnded, args);
        }

        /// <summary>Raises EditModeValidationError.</summary>
        protected virtual void OnEditModeValidationError(EditModeValidationErrorEventArgs args)
        {
            Raise(this.EditModeValidationError, args);
        }

        /// <summary>Raises ClipboardPasting.</summary>
        protected virtual void OnClipboardPasting(ClipboardPastingEventArgs args)
        {
            Raise(this.ClipboardPasting, args);
        }

        /// <summary>Raises ClipboardCopying.</summary>
        protected virtual void OnClipboardCopying(ClipboardCopyingEventArgs args)
        {
            Raise(this.ClipboardCopying, args);
        }

        /// <summary>Raises ClipboardOperationError.</summary>
        protected virtual void OnClipboardOperationError(ClipboardOperationErrorEventArgs args)
        {
            Raise(this.ClipboardOperationError, args);
        }

        /// <summary>Raises RecordsInViewChanged.</summary>
        protected virtual void OnRecordsInViewChanged(RecordsInViewChangedEventArgs args)
        {
            Raise(this.RecordsInViewChanged, args);
        }

        /// <summary>Raises CellsInViewChanged.</summary>
        protected virtual void OnCellsInViewChanged(CellsInViewChangedEventArgs args)
        {
            Raise(this.CellsInViewChanged, args);
        }

        /// <summary>Raises SelectedItemsChanging.</summary>
        protected virtual void OnSelectedItemsChanging(SelectedItemsChangingEventArgs args)
        {
            Raise(this.SelectedItemsChanging, args);
        }

        /// <summary>Raises SelectedItemsChanged.</summary>
        protected virtual void OnSelectedItemsChanged(SelectedItemsChangedEventArgs args)
        {
            Raise(this.SelectedItemsChanged, args);
        }

        /// <summary>Raises ExecutingCommand.</summary>
        protected virtual void OnExecutingCommand(ExecutingCommandEventArgs args)
        {
            Raise(this.ExecutingCommand, args);
        }

        /// <summary>Raises ExecutedCommand.</summary>
        protected virtual void OnExecutedCommand(ExecutedCommandEventArgs args)
        {
            Raise(this.ExecutedCommand, args);
        }

        private void Raise<T>(EventHandler<T> p_handler, T p_args) where T : EventArgs
        {
            if (p_handler != null)
            {
                p_handler(this, p_args);
            }
        }

        internal void RaiseRecordsInViewChanged()
        {
            this.OnRecordsInViewChanged(new RecordsInViewChangedEventArgs());
        }

        internal void RaiseCellsInViewChanged()
        {
            this.OnCellsInViewChanged(new CellsInViewChangedEventArgs());
        }
        #endregion

        #region Records
        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataPresenterBase)d).RebuildRecords(false);
        }

        /// <summary>
        /// Builds a record per item of DataSource (and child records per list the items hold),
        /// raising FieldLayoutInitialized for new layouts and InitializeRecord per record.
        /// </summary>
        private void RebuildRecords(bool p_isReinitialize)
        {
            m_isRebuildPending = false;
            if (m_editCell != null)
            {
                this.EndEditMode(false, true, EditModeEndingReason.EndEditModeCalled);
            }

            DataRecord activeRecord = (m_activeCell != null ? m_activeCell.Record : m_activeRecord) as DataRecord;
            object activeItem = activeRecord != null ? activeRecord.DataItem : null;
            string activeFieldName = m_activeCell != null ? m_activeCell.Field.Name : null;
            HashSet<object> expandedItems = new HashSet<object>(this.GetAllDataRecords().Where(r => r.IsExpanded).Select(r => r.DataItem), ReferenceComparer.Instance);

            this.StopObserving();
            m_panel.Reset();
            m_records.Clear();
            m_activeCell = null;
            m_activeRecord = null;
            m_anchorCell = null;
            m_dragAnchor = null;

            List<FieldLayout> newLayouts = new List<FieldLayout>();
            IEnumerable source = this.DataSource;
            if (source != null)
            {
                this.Observe(source as INotifyCollectionChanged);
                int index = 0;
                foreach (object item in source)
                {
                    if (item != null)
                    {
                        m_records.Add(this.CreateDataRecord(item, index, null, null, newLayouts, expandedItems, 0));
                    }

                    index++;
                }
            }

            this.UpdateFieldPositions();
            using (m_selectedItems.Suspend())
            {
                m_selectedItems.Records.Clear();
                m_selectedItems.Cells.Clear();
                m_selectedItems.Fields.Clear();
            }

            foreach (FieldLayout layout in newLayouts)
            {
                layout.IsInitialized = true;
                this.OnFieldLayoutInitialized(new FieldLayoutInitializedEventArgs(layout));
            }

            foreach (DataRecord record in this.GetAllDataRecords().ToList())
            {
                this.OnInitializeRecord(new InitializeRecordEventArgs(record, p_isReinitialize));
                foreach (ExpandableFieldRecord child in record.ChildRecords)
                {
                    this.OnInitializeRecord(new InitializeRecordEventArgs(child, p_isReinitialize));
                }
            }

            if (m_activeCell == null && activeItem != null)
            {
                DataRecord record = this.GetAllDataRecords().FirstOrDefault(r => r.DataItem == activeItem);
                if (record != null)
                {
                    Cell cell = activeFieldName != null ? record.Cells[activeFieldName] : null;
                    if (cell != null)
                    {
                        this.SetActiveCell(cell);
                    }
                    else
                    {
                        this.ActiveRecord = record;
                    }
                }
            }

            m_panel.InvalidateMeasure();
        }

        private DataRecord CreateDataRecord(object p_item, int p_index, Record p_parent, Field p_parentField,
                                            List<FieldLayout> p_newLayouts, HashSet<object> p_expandedItems, int p_depth)
        {
            FieldLayout layout = this.GetFieldLayout(p_item.GetType(), p_parentField, p_newLayouts);
            DataRecord record = new DataRecord(this, layout, p_parent, p_item, p_index);
            if (p_expandedItems.Contains(p_item))
            {
                record.SetExpandedQuietly(true);
            }

            List<DataRecord> records;
            if (!m_recordsOfItem.TryGetValue(p_item, out records))
            {
                records = new List<DataRecord>();
                m_recordsOfItem.Add(p_item, records);
                INotifyPropertyChanged notifier = p_item as INotifyPropertyChanged;
                if (notifier != null)
                {
                    notifier.PropertyChanged += this.DataItem_PropertyChanged;
                }
            }

            records.Add(record);

            // lists the item holds become child records (a few levels at most: items may refer back)
            if (p_depth < 4)
            {
                foreach (Field field in layout.Fields.Where(f => f.IsExpandable).ToList())
                {
                    IEnumerable list = null;
                    try
                    {
                        list = field.GetProperty(p_item.GetType()).GetValue(p_item, null) as IEnumerable;
                    }
                    catch (Exception)
                    {
                        list = null;
                    }

                    if (list == null)
                    {
                        continue;
                    }

                    this.Observe(list as INotifyCollectionChanged);
                    ExpandableFieldRecord listRecord = new ExpandableFieldRecord(this, record, field);
                    int index = 0;
                    foreach (object child in list)
                    {
                        if (child != null)
                        {
                            listRecord.ChildRecords.Add(this.CreateDataRecord(child, index, listRecord, field, p_newLayouts, p_expandedItems, p_depth + 1));
                        }

                        index++;
                    }

                    record.ChildRecords.Add(listRecord);
                }
            }

            return record;
        }

        /// <summary>
        /// The layout for items of p_itemType (a declared one that matches, or a new generated one).
        /// </summary>
        private FieldLayout GetFieldLayout(Type p_itemType, Field p_parentField, List<FieldLayout> p_newLayouts)
        {
            FieldLayout layout = m_fieldLayouts.FirstOrDefault(l => l.Matches(p_itemType, p_parentField));
            if (layout == null)
            {
                layout = new FieldLayout { Key = p_parentField == null && !m_fieldLayouts.Any(l => l.Key == null) ? null : (object)p_itemType };
                m_fieldLayouts.Add(layout);
            }

            if (layout.ItemType == null)
            {
                layout.Bind(p_itemType);
            }

            if (!layout.IsInitialized && !p_newLayouts.Contains(layout))
            {
                p_newLayouts.Add(layout);
            }

            return layout;
        }

        /// <summary>
        /// Every data record, depth first.
        /// </summary>
        internal IEnumerable<DataRecord> GetAllDataRecords()
        {
            Stack<Record> stack = new Stack<Record>(m_records.Reverse());
            while (stack.Count > 0)
            {
                Record record = stack.Pop();
                DataRecord dataRecord = record as DataRecord;
                if (dataRecord != null)
                {
                    yield return dataRecord;
                }

                foreach (Record child in record.Children.Reverse())
                {
                    stack.Push(child);
                }
            }
        }

        /// <summary>
        /// The data records shown, in their order, with their depth: children of expanded records follow them.
        /// </summary>
        internal List<KeyValuePair<DataRecord, int>> GetDisplayRecords()
        {
            List<KeyValuePair<DataRecord, int>> display = new List<KeyValuePair<DataRecord, int>>();
            foreach (DataRecord record in m_records.OfType<DataRecord>())
            {
                AddDisplayRecord(display, record, 0);
            }

            return display;
        }

        private static void AddDisplayRecord(List<KeyValuePair<DataRecord, int>> p_display, DataRecord p_record, int p_depth)
        {
            p_display.Add(new KeyValuePair<DataRecord, int>(p_record, p_depth));
            if (!p_record.IsExpanded)
            {
                return;
            }

            foreach (ExpandableFieldRecord list in p_record.ChildRecords.Where(x => x.IsExpanded))
            {
                foreach (DataRecord child in list.ChildRecords.OfType<DataRecord>())
                {
                    AddDisplayRecord(p_display, child, p_depth + 1);
                }
            }
        }

        private List<DataRecord> GetDisplayDataRecords()
        {
            return this.GetDisplayRecords().Select(x => x.Key).ToList();
        }

        private void Observe(INotifyCollectionChanged p_list)
        {
            if (p_list != null && !m_observedLists.Contains(p_list))
            {
                p_list.CollectionChanged += this.List_CollectionChanged;
                m_observedLists.Add(p_list);
            }
        }

        private void StopObserving()
        {
            foreach (INotifyCollectionChanged list in m_observedLists)
            {
                list.CollectionChanged -= this.List_CollectionChanged;
            }

            m_observedLists.Clear();
            foreach (object item in m_recordsOfItem.Keys)
            {
                INotifyPropertyChanged notifier = item as INotifyPropertyChanged;
                if (notifier != null)
                {
                    notifier.PropertyChanged -= this.DataItem_PropertyChanged;
                }
            }

            m_recordsOfItem.Clear();
        }

        /// <summary>
        /// A list shown changed: the records are built again.
        /// </summary>
        private void List_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.Dispatcher.CheckAccess())
            {
                this.RebuildRecords(true);
            }
            else if (!m_isRebuildPending)
            {
                m_isRebuildPending = true;
                this.Dispatcher.BeginInvoke(new Action(() => this.RebuildRecords(true)));
            }
        }

        /// <summary>
        /// A data item changed a property: its cells show the new value.
        /// </summary>
        private void DataItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() => this.DataItem_PropertyChanged(sender, e)));
                return;
            }

            List<DataRecord> records;
            if (sender == null || !m_recordsOfItem.TryGetValue(sender, out records))
            {
                return;
            }

            foreach (DataRecord record in records.ToList())
            {
                IEnumerable<Cell> cells = string.IsNullOrEmpty(e.PropertyName)
                    ? (IEnumerable<Cell>)record.Cells
                    : new[] { record.Cells[e.PropertyName] };
                foreach (Cell cell in cells.Where(c => c != null))
                {
                    if (cell.Field.IsExpandable)
                    {
                        this.List_CollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                        return;
                    }

                    if (cell == m_editCell && !m_isCommitting && cell.Presenter != null &&
                        !object.Equals(cell.Presenter.Editor.Value, SafeValue(cell)))
                    {
                        this.EndEditMode(false, true, EditModeEndingReason.PropertyChanged);
                    }

                    if (cell.Presenter != null)
                    {
                        cell.Presenter.RefreshValue();
                    }
                }
            }
        }

        private static object SafeValue(Cell p_cell)
        {
            try
            {
                return p_cell.Value;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes a value to a cell's data item and raises CellUpdated when it changed.
        /// </summary>
        internal void SetCellValue(Cell p_cell, object p_value)
        {
            bool changed = p_cell.WriteValue(p_value);
            if (p_cell.Presenter != null)
            {
                p_cell.Presenter.RefreshValue();
            }

            if (changed)
            {
                this.OnCellUpdated(new CellUpdatedEventArgs(p_cell));
            }
        }

        /// <summary>Shows the current value of a cell.</summary>
        internal void RefreshCellPresenter(Cell p_cell)
        {
            if (p_cell.Presenter != null)
            {
                p_cell.Presenter.RefreshValue();
            }
        }

        /// <summary>
        /// A field's setting changed: the layout is placed again and the presenters show it.
        /// </summary>
        internal void OnFieldChanged(Field p_field)
        {
            this.UpdateFieldPositions();
            m_panel.InvalidateMeasure();
            if (m_isRefreshPending)
            {
                return;
            }

            m_isRefreshPending = true;
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                m_isRefreshPending = false;
                m_panel.RefreshPresenters();
            }));
        }

        /// <summary>A record was expanded or collapsed.</summary>
        internal void OnRecordExpandedChanged(Record p_record)
        {
            DataRecordPresenter presenter = m_panel.GetPresenter(p_record);
            if (presenter != null)
            {
                presenter.Refresh();
            }

            m_panel.InvalidateMeasure();
        }

        /// <summary>
        /// Places the fields of every layout.
        /// </summary>
        internal void UpdateFieldPositions()
        {
            foreach (FieldLayout layout in m_fieldLayouts)
            {
                layout.UpdatePositions(this.LayoutOrientation);
            }
        }

        /// <summary>The records' layout direction changed.</summary>
        internal void OnOrientationChanged()
        {
            this.UpdateFieldPositions();
            m_panel.Reset();
        }

        /// <summary>
        /// A record presenter came into view: it shows the active cell and the selection.
        /// </summary>
        internal void OnRecordPresenterCreated(DataRecordPresenter p_presenter)
        {
            this.UpdateLook(p_presenter);
        }
        #endregion

        #region Cells in view
        /// <summary>
        /// The records and fields in view, a block per layout.
        /// </summary>
        public List<VisibleDataBlock> GetCellsInView()
        {
            return m_panel.GetCellsInView();
        }
        #endregion

        /// <summary>
        /// Compares data items by reference (items with equal values stay apart).
        /// </summary>
        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y)
            {
                return object.ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }

        #region Layout
        /// <summary>One visual child: the scroll viewer.</summary>
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        /// <summary>The scroll viewer.</summary>
        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return m_scrollViewer;
        }

        /// <summary>The scroll viewer as logical child.</summary>
        protected override IEnumerator LogicalChildren
        {
            get { return new object[] { m_scrollViewer }.GetEnumerator(); }
        }

        /// <summary>Measures the scroll viewer.</summary>
        protected override Size MeasureOverride(Size constraint)
        {
            m_scrollViewer.Measure(constraint);
            return m_scrollViewer.DesiredSize;
        }

        /// <summary>Arranges the scroll viewer over the whole grid.</summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            m_scrollViewer.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
        #endregion
    }
}
