// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The grid's activation, selection, edit mode, commands, keyboard and mouse.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.Controls.Events;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter
{
    public partial class DataPresenterBase
    {
        #region Activation
        /// <summary>
        /// Makes p_cell the active cell: ends the edit, raises CellDeactivating and CellActivating
        /// (either can refuse; so can a handler that activates another cell), then CellActivated.
        /// </summary>
        /// <returns>true when p_cell is the active cell</returns>
        internal bool SetActiveCell(Cell p_cell)
        {
            if (p_cell == m_activeCell)
            {
                return true;
            }

            if (p_cell != null && p_cell.DataPresenter != this)
            {
                throw new ArgumentException("The cell belongs to another grid.");
            }

            if (m_editCell != null && !this.EndEditMode(true, false, EditModeEndingReason.ActiveCellChanged))
            {
                return false;
            }

            Cell old = m_activeCell;
            if (old != null)
            {
                CellDeactivatingEventArgs deactivating = new CellDeactivatingEventArgs(old);
                this.OnCellDeactivating(deactivating);
                if (deactivating.Cancel || m_activeCell != old)
                {
                    return m_activeCell == p_cell;
                }
            }

            if (p_cell != null)
            {
                CellActivatingEventArgs activating = new CellActivatingEventArgs(p_cell);
                this.OnCellActivating(activating);
                if (activating.Cancel || activating.Handled || m_activeCell != old)
                {
                    return m_activeCell == p_cell;
                }
            }

            m_activeCell = p_cell;
            if (p_cell != null)
            {
                m_activeRecord = p_cell.Record;
                m_anchorCell = p_cell;
                if (p_cell.Presenter != null)
                {
                    // raises RequestBringIntoView through the panel; the scroll viewer scrolls the cell into view
                    p_cell.Presenter.BringIntoView();
                }
                else
                {
                    m_panel.BringIntoView(p_cell.Record, p_cell.Field);
                }
            }

            this.SetLook(old);
            this.SetLook(p_cell);

            if (p_cell != null)
            {
                this.OnCellActivated(new CellActivatedEventArgs(p_cell));
            }

            return true;
        }
        #endregion

        #region Selection
        /// <summary>
        /// The selection changed (by code or by the user): the presenters show it and SelectedItemsChanged is raised.
        /// </summary>
        internal void OnSelectionChanged()
        {
            foreach (DataRecordPresenter presenter in m_panel.Presenters)
            {
                this.UpdateLook(presenter);
            }

            this.OnSelectedItemsChanged(new SelectedItemsChangedEventArgs());
        }

        /// <summary>
        /// Changes the selection as the user asked, unless a SelectedItemsChanging handler refuses.
        /// </summary>
        private bool ChangeSelection(Action<SelectedItemHolder> p_change, Type p_type)
        {
            SelectedItemHolder selection = m_selectedItems.Clone();
            p_change(selection);
            SelectedItemsChangingEventArgs args = new SelectedItemsChangingEventArgs(selection, p_type);
            this.OnSelectedItemsChanging(args);
            if (args.Cancel)
            {
                return false;
            }

            m_selectedItems.ReplaceWith(selection);
            return true;
        }

        /// <summary>
        /// Selects a cell: alone, added (Ctrl) or as the end of a range from the anchor (Shift).
        /// </summary>
        private void SelectCellByUser(Cell p_cell, Cell p_anchor, bool p_extend, bool p_add)
        {
            List<Cell> cells = p_extend && p_anchor != null ? this.GetCellRange(p_anchor, p_cell) : new List<Cell> { p_cell };
            this.ChangeSelection(selection =>
            {
                if (p_add)
                {
                    if (selection.Cells.Contains(p_cell))
                    {
                        selection.Cells.SetQuietly(selection.Cells.Where(c => c != p_cell).ToList());
                    }
                    else
                    {
                        selection.Cells.SetQuietly(selection.Cells.Concat(cells).ToList());
                    }
                }
                else
                {
                    selection.Records.SetQuietly(new Record[0]);
                    selection.Fields.SetQuietly(new Field[0]);
                    selection.Cells.SetQuietly(cells);
                }
            }, typeof(Cell));
        }

        /// <summary>
        /// Selects a record: alone, added (Ctrl) or as the end of a range (Shift).
        /// </summary>
        private void SelectRecordByUser(DataRecord p_record, bool p_extend, bool p_add)
        {
            List<DataRecord> display = this.GetDisplayDataRecords();
            DataRecord anchor = m_selectedItems.Records.OfType<DataRecord>().LastOrDefault();
            List<Record> records = new List<Record> { p_record };
            if (p_extend && anchor != null)
            {
                int from = display.IndexOf(anchor);
                int to = display.IndexOf(p_record);
                if (from >= 0 && to >= 0)
                {
                    records = display.Skip(Math.Min(from, to)).Take(Math.Abs(to - from) + 1).Cast<Record>().ToList();
                }
            }

            this.ChangeSelection(selection =>
            {
                if (p_add)
                {
                    selection.Records.SetQuietly(selection.Records.Contains(p_record)
                        ? selection.Records.Where(r => r != p_record).ToList()
                        : selection.Records.Concat(records).ToList());
                }
                else
                {
                    selection.Cells.SetQuietly(new Cell[0]);
                    selection.Fields.SetQuietly(new Field[0]);
                    selection.Records.SetQuietly(records);
                }
            }, typeof(DataRecord));
        }

        /// <summary>
        /// Selects a field (a column of a vertical grid): alone, added (Ctrl) or as the end of a range (Shift).
        /// </summary>
        private void SelectFieldByUser(Field p_field, bool p_extend, bool p_add)
        {
            List<Field> fields = new List<Field> { p_field };
            Field anchor = m_selectedItems.Fields.LastOrDefault();
            if (p_extend && anchor != null && anchor.Owner == p_field.Owner)
            {
                List<Field> shown = p_field.Owner.GetShownFields();
                int from = shown.IndexOf(anchor);
                int to = shown.IndexOf(p_field);
                if (from >= 0 && to >= 0)
                {
                    fields = shown.Skip(Math.Min(from, to)).Take(Math.Abs(to - from) + 1).ToList();
                }
            }

            this.ChangeSelection(selection =>
            {
                if (p_add)
                {
                    selection.Fields.SetQuietly(selection.Fields.Contains(p_field)
                        ? selection.Fields.Where(f => f != p_field).ToList()
                        : selection.Fields.Concat(fields).ToList());
                }
                else
                {
                    selection.Cells.SetQuietly(new Cell[0]);
                    selection.Records.SetQuietly(new Record[0]);
                    selection.Fields.SetQuietly(fields);
                }
            }, typeof(Field));
        }

        /// <summary>
        /// The cells of the rectangle between two cells of a layout (records in their shown order, fields in theirs).
        /// </summary>
        private List<Cell> GetCellRange(Cell p_from, Cell p_to)
        {
            List<Cell> cells = new List<Cell>();
            FieldLayout layout = p_from.Record.FieldLayout;
            if (p_to.Record.FieldLayout != layout)
            {
                cells.Add(p_to);
                return cells;
            }

            List<DataRecord> display = this.GetDisplayDataRecords();
            List<Field> shown = layout.GetShownFields();
            int r1 = display.IndexOf(p_from.Record);
            int r2 = display.IndexOf(p_to.Record);
            int f1 = shown.IndexOf(p_from.Field);
            int f2 = shown.IndexOf(p_to.Field);
            if (r1 < 0 || r2 < 0 || f1 < 0 || f2 < 0)
            {
                cells.Add(p_to);
                return cells;
            }

            for (int r = Math.Min(r1, r2); r <= Math.Max(r1, r2); r++)
            {
                if (display[r].FieldLayout != layout)
                {
                    continue;
                }

                for (int f = Math.Min(f1, f2); f <= Math.Max(f1, f2); f++)
                {
                    cells.Add(display[r].Cells[shown[f]]);
                }
            }

            return cells;
        }

        /// <summary>
        /// Every selected cell: the selected cells, the cells of the selected records and of the selected fields.
        /// </summary>
        private List<Cell> GetSelectedCells()
        {
            List<Cell> cells = new List<Cell>(m_selectedItems.Cells);
            foreach (DataRecord record in m_selectedItems.Records.OfType<DataRecord>())
            {
                cells.AddRange(record.FieldLayout.GetShownFields().Select(f => record.Cells[f]));
            }

            if (m_selectedItems.Fields.Count > 0)
            {
                foreach (DataRecord record in this.GetDisplayDataRecords())
                {
                    cells.AddRange(m_selectedItems.Fields.Where(f => f.Owner == record.FieldLayout).Select(f => record.Cells[f]));
                }
            }

            return cells.Where(c => c != null).Distinct().ToList();
        }

        /// <summary>Shows a cell as active and selected, or not.</summary>
        private void SetLook(Cell p_cell)
        {
            CellValuePresenter presenter = p_cell != null ? p_cell.Presenter : null;
            if (presenter != null)
            {
                presenter.IsActive = p_cell == m_activeCell;
            }
        }

        /// <summary>Shows the active cell and the selection on a record presenter.</summary>
        private void UpdateLook(DataRecordPresenter p_presenter)
        {
            DataRecord record = p_presenter.DataRecord;
            if (record is HeaderRecord)
            {
                return;
            }

            bool isRecordSelected = m_selectedItems.Records.Contains(record);
            foreach (Cell cell in record.Cells)
            {
                CellValuePresenter cellPresenter = cell.Presenter;
                if (cellPresenter == null)
                {
                    continue;
                }

                cellPresenter.IsActive = cell == m_activeCell;
                cellPresenter.IsSelected = isRecordSelected || m_selectedItems.Fields.Contains(cell.Field) || m_selectedItems.Cells.Contains(cell);
            }
        }
        #endregion

        #region Edit mode
        /// <summary>
        /// Puts a cell in edit mode: it must be editable and enabled, become active, and EditModeStarting must not be cancelled.
        /// </summary>
        internal bool StartEditMode(Cell p_cell)
        {
            if (p_cell == null)
            {
                return false;
            }

            if (m_editCell == p_cell)
            {
                return true;
            }

            if (m_editCell != null && !this.EndEditMode(true, false, EditModeEndingReason.ActiveCellChanged))
            {
                return false;
            }

            if (!p_cell.Field.AllowEditResolved || !p_cell.IsEnabled)
            {
                return false;
            }

            if (m_activeCell != p_cell && !this.SetActiveCell(p_cell))
            {
                return false;
            }

            if (p_cell.Presenter == null)
            {
                m_panel.BringIntoView(p_cell.Record, p_cell.Field);
                m_panel.UpdateLayout();
            }

            CellValuePresenter presenter = p_cell.Presenter;
            ValueEditor editor = presenter != null ? presenter.Editor : null;
            if (editor == null || editor.IsReadOnly || !editor.IsEnabled || !presenter.IsEnabled)
            {
                return false;
            }

            EditModeStartingEventArgs args = new EditModeStartingEventArgs(p_cell, editor);
            this.OnEditModeStarting(args);
            if (args.Cancel)
            {
                return false;
            }

            m_editCell = p_cell;
            if (!editor.EnterEditMode())
            {
                m_editCell = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes the cell out of edit mode: the edited value is checked (a refused one raises EditModeValidationError
        /// and shows its message), EditModeEnding may cancel, the value is written, EditModeEnded is raised.
        /// </summary>
        /// <param name="p_acceptChanges">Write the edited value</param>
        /// <param name="p_force">Leave edit mode even when the value is refused (it is dropped then)</param>
        /// <param name="p_reason">Why the edit ends</param>
        /// <returns>true when out of edit mode</returns>
        internal bool EndEditMode(bool p_acceptChanges, bool p_force, EditModeEndingReason p_reason)
        {
            Cell cell = m_editCell;
            if (cell == null)
            {
                return true;
            }

            if (m_isEnding || m_isShowingMessage)
            {
                return false;
            }

            m_isEnding = true;
            try
            {
                ValueEditor editor = cell.Presenter != null ? cell.Presenter.Editor : null;
                if (editor == null)
                {
                    m_editCell = null;
                    return true;
                }

                bool accepted = p_acceptChanges;
                if (accepted)
                {
                    object value;
                    string message;
                    if (editor.TryGetEditedValue(out value, out message))
                    {
                        editor.Value = value;
                    }
                    else
                    {
                        EditModeValidationErrorEventArgs error = new EditModeValidationErrorEventArgs(cell, editor, message);
                        this.OnEditModeValidationError(error);
                        if (!error.Handled && !string.IsNullOrEmpty(error.ErrorMessage))
                        {
                            this.ShowMessage(error.ErrorMessage);
                        }

                        if (!p_force)
                        {
                            if (p_reason != EditModeEndingReason.LostFocus)
                            {
                                editor.FocusEditElement();
                            }

                            return false;
                        }

                        accepted = false;
                    }
                }

                EditModeEndingEventArgs ending = new EditModeEndingEventArgs(cell, editor, accepted, p_reason);
                this.OnEditModeEnding(ending);
                if (ending.Cancel && !p_force)
                {
                    if (p_reason != EditModeEndingReason.LostFocus)
                    {
                        editor.FocusEditElement();
                    }

                    return false;
                }

                accepted = ending.AcceptChanges && !ending.Cancel;
                m_editCell = null;
                if (accepted)
                {
                    m_isCommitting = true;
                    try
                    {
                        this.SetCellValue(cell, editor.Value);
                    }
                    catch (Exception ex)
                    {
                        accepted = false;
                        this.ShowMessage(ex.Message);
                    }
                    finally
                    {
                        m_isCommitting = false;
                    }
                }

                editor.LeaveEditMode();
                if (cell.Presenter != null)
                {
                    cell.Presenter.RefreshValue();
                }

                this.OnEditModeEnded(new EditModeEndedEventArgs(cell, editor, accepted, p_reason));
                m_panel.InvalidateMeasure();
                return true;
            }
            finally
            {
                m_isEnding = false;
            }
        }

        /// <summary>
        /// The editor of a cell changed its value: CellChanged while the cell is edited.
        /// </summary>
        internal void OnEditorValueChanged(Cell p_cell, ValueEditor p_editor)
        {
            if (p_cell == m_editCell && !m_isCommitting)
            {
                this.OnCellChanged(new CellChangedEventArgs(p_cell, p_editor));
            }
        }

        /// <summary>
        /// The check of a check box cell was clicked: an edit that turns the value over.
        /// </summary>
        internal void OnCheckClicked(Cell p_cell, XamCheckEditor p_editor)
        {
            if (!this.StartEditMode(p_cell))
            {
                return;
            }

            p_editor.Toggle();
            this.EndEditMode(true, true, EditModeEndingReason.EndEditModeCalled);
        }

        private void ShowMessage(string p_message)
        {
            m_isShowingMessage = true;
            try
            {
                Window owner = Window.GetWindow(this);
                if (owner != null)
                {
                    MessageBox.Show(owner, p_message, owner.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                else
                {
                    MessageBox.Show(p_message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            finally
            {
                m_isShowingMessage = false;
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Runs a command: raises ExecutingCommand (which may cancel), runs it, raises ExecutedCommand.
        /// </summary>
        /// <returns>true when the command did something</returns>
        public bool ExecuteCommand(RoutedCommand command)
        {
            if (command == null)
            {
                return false;
            }

            ExecutingCommandEventArgs executing = new ExecutingCommandEventArgs(command);
            this.OnExecutingCommand(executing);
            if (executing.Cancel)
            {
                return false;
            }

            bool done;
            if (command == DataPresenterCommands.CellAbove || command == DataPresenterCommands.CellBelow ||
                command == DataPresenterCommands.CellLeft || command == DataPresenterCommands.CellRight)
            {
                done = this.MoveActiveCell(command);
            }
            else if (command == DataPresenterCommands.Copy)
            {
                done = this.CopyToClipboard();
            }
            else if (command == DataPresenterCommands.Paste)
            {
                done = this.PasteFromClipboard();
            }
            else
            {
                done = false;
            }

            this.OnExecutedCommand(new ExecutedCommandEventArgs(command));
            return done;
        }

        /// <summary>
        /// Moves the active cell to the cell next to it on screen (selecting it; with Shift, a range from the anchor).
        /// </summary>
        private bool MoveActiveCell(RoutedCommand p_command)
        {
            Cell current = m_activeCell;
            List<DataRecord> display = this.GetDisplayDataRecords();
            if (current == null)
            {
                DataRecord first = display.FirstOrDefault();
                Field field = first != null ? first.FieldLayout.GetShownFields().FirstOrDefault() : null;
                return field != null && this.SetActiveCell(first.Cells[field]);
            }

            bool horizontal = this.LayoutOrientation == Orientation.Horizontal;
            int recordStep = 0;
            int fieldStep = 0;
            if (p_command == DataPresenterCommands.CellAbove)
            {
                if (horizontal) { fieldStep = -1; } else { recordStep = -1; }
            }
            else if (p_command == DataPresenterCommands.CellBelow)
            {
                if (horizontal) { fieldStep = 1; } else { recordStep = 1; }
            }
            else if (p_command == DataPresenterCommands.CellLeft)
            {
                if (horizontal) { recordStep = -1; } else { fieldStep = -1; }
            }
            else
            {
                if (horizontal) { recordStep = 1; } else { fieldStep = 1; }
            }

            Cell target = null;
            if (fieldStep != 0)
            {
                List<Field> shown = current.Record.FieldLayout.GetShownFields();
                int place = shown.IndexOf(current.Field) + fieldStep;
                if (place >= 0 && place < shown.Count)
                {
                    target = current.Record.Cells[shown[place]];
                }
            }
            else
            {
                int place = display.IndexOf(current.Record) + recordStep;
                if (place >= 0 && place < display.Count)
                {
                    DataRecord record = display[place];
                    Field field = record.FieldLayout == current.Record.FieldLayout
                        ? current.Field
                        : record.FieldLayout.Fields[current.Field.Name] ?? record.FieldLayout.GetShownFields().FirstOrDefault();
                    target = field != null ? record.Cells[field] : null;
                }
            }

            if (target == null)
            {
                return false;
            }

            Cell anchor = m_anchorCell;
            if (!this.SetActiveCell(target))
            {
                return false;
            }

            bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            if (shift && anchor != null)
            {
                m_anchorCell = anchor;
            }

            this.SelectCellByUser(target, m_anchorCell, shift, false);
            return true;
        }

        private void AddCommandBinding(RoutedCommand p_bound, RoutedCommand p_run)
        {
            this.CommandBindings.Add(new CommandBinding(
                p_bound,
                (sender, e) =>
                {
                    this.ExecuteCommand(p_run);
                    e.Handled = true;
                },
                (sender, e) =>
                {
                    e.CanExecute = true;
                    e.Handled = true;
                }));
        }
        #endregion

        #region Keyboard and mouse
        /// <summary>
        /// Keys: arrows and Tab move the active cell, F2 starts editing; in edit mode Enter takes the value,
        /// Escape drops it and Tab takes it and moves on.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
            {
                return;
            }

            bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (m_editCell != null)
            {
                switch (key)
                {
                    case Key.Enter:
                        this.EndEditMode(true, false, EditModeEndingReason.EnterKeyPressed);
                        e.Handled = true;
                        break;
                    case Key.Escape:
                        this.EndEditMode(false, true, EditModeEndingReason.EscapeKeyPressed);
                        e.Handled = true;
                        break;
                    case Key.Tab:
                        if (this.EndEditMode(true, false, EditModeEndingReason.ActiveCellChanged))
                        {
                            this.ExecuteCommand(shift ? DataPresenterCommands.CellLeft : DataPresenterCommands.CellRight);
                        }

                        e.Handled = true;
                        break;
                }

                return;
            }

            switch (key)
            {
                case Key.Up:
                    this.ExecuteCommand(DataPresenterCommands.CellAbove);
                    e.Handled = true;
                    break;
                case Key.Down:
                    this.ExecuteCommand(DataPresenterCommands.CellBelow);
                    e.Handled = true;
                    break;
                case Key.Left:
                    this.ExecuteCommand(DataPresenterCommands.CellLeft);
                    e.Handled = true;
                    break;
                case Key.Right:
                    this.ExecuteCommand(DataPresenterCommands.CellRight);
                    e.Handled = true;
                    break;
                case Key.Tab:
                    this.ExecuteCommand(shift ? DataPresenterCommands.CellLeft : DataPresenterCommands.CellRight);
                    e.Handled = true;
                    break;
                case Key.F2:
                    if (m_activeCell != null)
                    {
                        this.StartEditMode(m_activeCell);
                        e.Handled = true;
                    }

                    break;
            }
        }

        /// <summary>A click in the grid takes the keyboard focus.</summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (!this.IsKeyboardFocusWithin)
            {
                this.Focus();
            }
        }

        /// <summary>Dragging over cells selects the range from the cell where the drag began.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.LeftButton != MouseButtonState.Pressed || m_dragAnchor == null || m_editCell != null)
            {
                return;
            }

            DependencyObject hit = this.InputHitTest(e.GetPosition(this)) as DependencyObject;
            CellValuePresenter presenter = hit != null ? Utilities.GetAncestorFromType(hit, typeof(CellValuePresenter), false) as CellValuePresenter : null;
            if (presenter == null || presenter.Cell == m_lastDragCell || presenter.Cell.Record.FieldLayout != m_dragAnchor.Record.FieldLayout)
            {
                return;
            }

            m_lastDragCell = presenter.Cell;
            this.SelectCellByUser(presenter.Cell, m_dragAnchor, true, false);
        }

        /// <summary>The drag ends.</summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            m_dragAnchor = null;
            m_lastDragCell = null;
        }

        /// <summary>
        /// A cell was clicked: as its field's CellClickAction says, the record is selected, or the cell is activated
        /// and selected (Shift: range, Ctrl: added) and, for EnterEditModeIfAllowed or a double click, edited.
        /// </summary>
        internal void OnCellMouseDown(Cell p_cell, MouseButtonEventArgs e)
        {
            if (p_cell == m_editCell)
            {
                return;
            }

            bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            bool ctrl = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            CellClickAction action = p_cell.Field.CellClickActionResolved;
            if (action == CellClickAction.SelectRecord)
            {
                if (!this.SetActiveCell(null))
                {
                    return;
                }

                this.ActiveRecord = p_cell.Record;
                this.SelectRecordByUser(p_cell.Record, shift, ctrl);
            }
            else
            {
                Cell anchor = m_anchorCell;
                if (!this.SetActiveCell(p_cell))
                {
                    return;
                }

                if (shift)
                {
                    m_anchorCell = anchor ?? p_cell;
                }

                this.SelectCellByUser(p_cell, m_anchorCell, shift, ctrl);
                m_dragAnchor = m_anchorCell;
                m_lastDragCell = p_cell;
                if (!shift && !ctrl && (e.ClickCount == 2 || action == CellClickAction.EnterEditModeIfAllowed))
                {
                    this.StartEditMode(p_cell);
                }
            }

            if (!this.IsKeyboardFocusWithin)
            {
                this.Focus();
            }
        }

        /// <summary>
        /// A label was clicked: its field is selected (Shift: range, Ctrl: added).
        /// </summary>
        internal void OnLabelMouseDown(Field p_field, MouseButtonEventArgs e)
        {
            if (m_editCell != null && !this.EndEditMode(true, false, EditModeEndingReason.ActiveCellChanged))
            {
                return;
            }

            bool shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            bool ctrl = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
            this.SelectFieldByUser(p_field, shift, ctrl);
            if (!this.IsKeyboardFocusWithin)
            {
                this.Focus();
            }
        }
        #endregion
    }
}
