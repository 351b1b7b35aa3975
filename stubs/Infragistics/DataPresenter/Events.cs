// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// Arguments of the grid's events, with what the handlers of the two programs read and set.
using System;
using System.Windows;
using System.Windows.Input;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter.Events
{
    /// <summary>A record was created (or its data item replaced).</summary>
    public class InitializeRecordEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_record.</summary>
        public InitializeRecordEventArgs(Record p_record, bool p_reInitialize)
        {
            this.Record = p_record;
            this.ReInitialize = p_reInitialize;
        }

        /// <summary>The record.</summary>
        public Record Record { get; private set; }

        /// <summary>Whether the record existed before (the grid rebuilt its records).</summary>
        public bool ReInitialize { get; private set; }
    }

    /// <summary>A layout got its fields.</summary>
    public class FieldLayoutInitializedEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_fieldLayout.</summary>
        public FieldLayoutInitializedEventArgs(FieldLayout p_fieldLayout)
        {
            this.FieldLayout = p_fieldLayout;
        }

        /// <summary>The layout.</summary>
        public FieldLayout FieldLayout { get; private set; }
    }

    /// <summary>The editor of a cell in edit mode changed its value.</summary>
    public class CellChangedEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_cell.</summary>
        public CellChangedEventArgs(Cell p_cell, ValueEditor p_editor)
        {
            this.Cell = p_cell;
            this.Editor = p_editor;
        }

        /// <summary>The cell.</summary>
        public Cell Cell { get; private set; }

        /// <summary>The cell's editor.</summary>
        public ValueEditor Editor { get; private set; }
    }

    /// <summary>A value was written to a cell's data item.</summary>
    public class CellUpdatedEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_cell.</summary>
        public CellUpdatedEventArgs(Cell p_cell)
        {
            this.Cell = p_cell;
        }

        /// <summary>The cell.</summary>
        public Cell Cell { get; private set; }

        /// <summary>The cell's record.</summary>
        public DataRecord Record
        {
            get { return this.Cell.Record; }
        }

        /// <summary>The cell's field.</summary>
        public Field Field
        {
            get { return this.Cell.Field; }
        }
    }

    /// <summary>A cell is about to become the active cell.</summary>
    public class CellActivatingEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_cell.</summary>
        public CellActivatingEventArgs(Cell p_cell)
        {
            this.Cell = p_cell;
        }

        /// <summary>The cell.</summary>
        public Cell Cell { get; private set; }

        /// <summary>Set to keep the cell from becoming active (so does Handled).</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>A cell became the active cell.</summary>
    public class CellActivatedEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_cell.</summary>
        public CellActivatedEventArgs(Cell p_cell)
        {
            this.Cell = p_cell;
        }

        /// <summary>The cell.</summary>
        public Cell Cell { get; private set; }
    }

    /// <summary>The active cell is about to stop being active.</summary>
    public class CellDeactivatingEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_cell.</summary>
        public CellDeactivatingEventArgs(Cell p_cell)
        {
            this.Cell = p_cell;
        }

        /// <summary>The cell.</summary>
        public Cell Cell { get; private set; }

        /// <summary>Set to keep the cell active.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>A cell is about to enter edit mode.</summary>
    public class EditModeStartingEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_cell.</summary>
        public EditModeStartingEventArgs(Cell p_cell, ValueEditor p_editor)
        {
            this.Cell = p_cell;
            this.Editor = p_editor;
        }

        /// <summary>The cell.</summary>
        public Cell Cell { get; private set; }

        /// <summary>The cell's editor.</summary>
        public ValueEditor Editor { get; private set; }

        /// <summary>Set to keep the cell out of edit mode.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>Why a cell leaves edit mode.</summary>
    public enum EditModeEndingReason
    {
        /// <summary>Enter was pressed.</summary>
        EnterKeyPressed = 0,

        /// <summary>Escape was pressed.</summary>
        EscapeKeyPressed,

        /// <summary>Another cell is being activated.</summary>
        ActiveCellChanged,

        /// <summary>The keyboard focus left the cell.</summary>
        LostFocus,

        /// <summary>The data item changed the cell's property meanwhile.</summary>
        PropertyChanged,

        /// <summary>The application ended the edit.</summary>
        EndEditModeCalled,
    }

    /// <summary>A cell is about to leave edit mode.</summary>
    public class EditModeEndingEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_cell.</summary>
        public EditModeEndingEventArgs(Cell p_cell, ValueEditor p_editor, bool p_acceptChanges, EditModeEndingReason p_reason)
        {
            this.Cell = p_cell;
            this.Editor = p_editor;
            this.AcceptChanges = p_acceptChanges;
            this.Reason = p_reason;
        }

        /// <summary>The cell.</summary>
        public Cell Cell { get; private set; }

        /// <summary>The cell's editor (its Value is what will be written).</summary>
        public ValueEditor Editor { get; private set; }

        /// <summary>Whether the edited value will be written.</summary>
        public bool AcceptChanges { get; set; }

        /// <summary>Set to keep the cell in edit mode.</summary>
        public bool Cancel { get; set; }

        /// <summary>Why the edit ends.</summary>
        public EditModeEndingReason Reason { get; private set; }
    }

    /// <summary>A cell left edit mode.</summary>
    public class EditModeEndedEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_cell.</summary>
        public EditModeEndedEventArgs(Cell p_cell, ValueEditor p_editor, bool p_changesAccepted, EditModeEndingReason p_reason)
        {
            this.Cell = p_cell;
            this.Editor = p_editor;
            this.ChangesAccepted = p_changesAccepted;
            this.Reason = p_reason;
        }

        /// <summary>Why the edit ended.</summary>
        public EditModeEndingReason Reason { get; private set; }

        /// <summary>The cell.</summary>
        public Cell Cell { get; private set; }

        /// <summary>The cell's editor.</summary>
        public ValueEditor Editor { get; private set; }

        /// <summary>Whether the edited value was written.</summary>
        public bool ChangesAccepted { get; private set; }
    }

    /// <summary>The edited value of a cell was refused.</summary>
    public class EditModeValidationErrorEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_cell.</summary>
        public EditModeValidationErrorEventArgs(Cell p_cell, ValueEditor p_editor, string p_errorMessage)
        {
            this.Cell = p_cell;
            this.Editor = p_editor;
            this.ErrorMessage = p_errorMessage;
        }

        /// <summary>The cell.</summary>
        public Cell Cell { get; private set; }

        /// <summary>The cell's editor.</summary>
        public ValueEditor Editor { get; private set; }

        /// <summary>The message shown (unless Handled is set or it is empty).</summary>
        public string ErrorMessage { get; set; }
    }

    /// <summary>Values are about to be pasted.</summary>
    public class ClipboardPastingEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for the values read from p_dataObject.</summary>
        public ClipboardPastingEventArgs(CellValueHolderCollection p_values, IDataObject p_dataObject)
        {
            this.Values = p_values;
            this.DataObject = p_dataObject;
        }

        /// <summary>The values, a row per record.</summary>
        public CellValueHolderCollection Values { get; private set; }

        /// <summary>Number of records pasted.</summary>
        public int RecordCount
        {
            get { return this.Values.RecordCount; }
        }

        /// <summary>Number of fields pasted.</summary>
        public int FieldCount
        {
            get { return this.Values.FieldCount; }
        }

        /// <summary>The clipboard's data.</summary>
        public IDataObject DataObject { get; private set; }

        /// <summary>Set to paste nothing.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>Values are about to be copied.</summary>
    public class ClipboardCopyingEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for the values of the copied cells.</summary>
        public ClipboardCopyingEventArgs(CellValueHolderCollection p_values)
        {
            this.Values = p_values;
        }

        /// <summary>The values, a row per record (null where a cell of the block is not copied).</summary>
        public CellValueHolderCollection Values { get; private set; }

        /// <summary>Number of records copied.</summary>
        public int RecordCount
        {
            get { return this.Values.RecordCount; }
        }

        /// <summary>Number of fields copied.</summary>
        public int FieldCount
        {
            get { return this.Values.FieldCount; }
        }

        /// <summary>Set to copy nothing.</summary>
        public bool Cancel { get; set; }

        /// <summary>The cell a value comes from.</summary>
        public Cell GetSourceCell(int p_recordIndex, int p_fieldIndex)
        {
            return this.Values.GetCell(p_recordIndex, p_fieldIndex);
        }

        /// <summary>The column of the copied block that holds p_field (-1: not copied).</summary>
        public int GetSourceFieldIndex(Field p_field)
        {
            return this.Values.GetFieldIndex(p_field);
        }
    }

    /// <summary>A clipboard operation hit an error.</summary>
    public class ClipboardOperationErrorEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for an error.</summary>
        public ClipboardOperationErrorEventArgs(ClipboardOperation p_operation, ClipboardError p_error, Cell p_cell, string p_message, Exception p_exception)
        {
            this.Operation = p_operation;
            this.Error = p_error;
            this.Cell = p_cell;
            this.Message = p_message;
            this.Exception = p_exception;
            this.DisplayErrorMessage = true;
            this.Action = ClipboardErrorAction.Continue;
        }

        /// <summary>The operation.</summary>
        public ClipboardOperation Operation { get; private set; }

        /// <summary>The error.</summary>
        public ClipboardError Error { get; private set; }

        /// <summary>The cell the error is about (null: none).</summary>
        public Cell Cell { get; private set; }

        /// <summary>The record the error is about (null: none).</summary>
        public DataRecord Record
        {
            get { return this.Cell != null ? this.Cell.Record : null; }
        }

        /// <summary>The message shown when DisplayErrorMessage is set.</summary>
        public string Message { get; set; }

        /// <summary>The exception behind the error (null: none).</summary>
        public Exception Exception { get; private set; }

        /// <summary>Whether the grid shows Message (not when Handled is set).</summary>
        public bool DisplayErrorMessage { get; set; }

        /// <summary>Whether the operation goes on past the error.</summary>
        public ClipboardErrorAction Action { get; set; }
    }

    /// <summary>The records in view changed.</summary>
    public class RecordsInViewChangedEventArgs : RoutedEventArgs
    {
    }

    /// <summary>The cells in view changed.</summary>
    public class CellsInViewChangedEventArgs : RoutedEventArgs
    {
    }

    /// <summary>The selection is about to change.</summary>
    public class SelectedItemsChangingEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for a new selection of items of p_type.</summary>
        public SelectedItemsChangingEventArgs(SelectedItemHolder p_newSelection, Type p_type)
        {
            this.NewSelection = p_newSelection;
            this.Type = p_type;
        }

        /// <summary>The selection it becomes.</summary>
        public SelectedItemHolder NewSelection { get; private set; }

        /// <summary>Type of the items selected (DataRecord, Field, Cell).</summary>
        public Type Type { get; private set; }

        /// <summary>Set to keep the selection.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>The selection changed.</summary>
    public class SelectedItemsChangedEventArgs : RoutedEventArgs
    {
    }
}

namespace Infragistics.Windows.Controls.Events
{
    /// <summary>A command is about to run.</summary>
    public class ExecutingCommandEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_command.</summary>
        public ExecutingCommandEventArgs(RoutedCommand p_command)
        {
            this.Command = p_command;
        }

        /// <summary>The command.</summary>
        public RoutedCommand Command { get; private set; }

        /// <summary>Set to keep the command from running.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>A command ran.</summary>
    public class ExecutedCommandEventArgs : RoutedEventArgs
    {
        /// <summary>Arguments for p_command.</summary>
        public ExecutedCommandEventArgs(RoutedCommand p_command)
        {
            this.Command = p_command;
        }

        /// <summary>The command.</summary>
        public RoutedCommand Command { get; private set; }
    }
}
