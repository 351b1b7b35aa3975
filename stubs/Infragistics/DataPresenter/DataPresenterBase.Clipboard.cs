// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// Copy and paste of cells as tab-separated text, with the events the grids of the two programs handle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter
{
    public partial class DataPresenterBase
    {
        /// <summary>
        /// Copies the selected cells (the active cell where none is selected) as lines of tab-separated values.
        /// </summary>
        private bool CopyToClipboard()
        {
            List<Cell> cells = this.GetSelectedCells();
            if (cells.Count == 0 && m_activeCell != null)
            {
                cells.Add(m_activeCell);
            }

            if (cells.Count == 0)
            {
                return false;
            }

            FieldLayout layout = cells[0].Record.FieldLayout;
            cells = cells.Where(c => c.Record.FieldLayout == layout).ToList();
            List<DataRecord> display = this.GetDisplayDataRecords();
            List<Field> shown = layout.GetShownFields();
            List<DataRecord> records = cells.Select(c => c.Record).Distinct().OrderBy(r => display.IndexOf(r)).ToList();
            List<Field> fields = cells.Select(c => c.Field).Distinct().OrderBy(f => shown.IndexOf(f)).ToList();

            CellValueHolder[,] values = new CellValueHolder[records.Count, fields.Count];
            Cell[,] sources = new Cell[records.Count, fields.Count];
            for (int i = 0; i < records.Count; i++)
            {
                for (int j = 0; j < fields.Count; j++)
                {
                    Cell cell = records[i].Cells[fields[j]];
                    sources[i, j] = cell;
                    if (cells.Contains(cell))
                    {
                        values[i, j] = new CellValueHolder(SafeValue(cell), false);
                    }
                }
            }

            CellValueHolderCollection collection = new CellValueHolderCollection(values, sources, fields);
            ClipboardCopyingEventArgs args = new ClipboardCopyingEventArgs(collection);
            this.OnClipboardCopying(args);
            if (args.Cancel)
            {
                return false;
            }

            StringBuilder text = new StringBuilder();
            for (int i = 0; i < records.Count; i++)
            {
                for (int j = 0; j < fields.Count; j++)
                {
                    if (j > 0)
                    {
                        text.Append('\t');
                    }

                    CellValueHolder holder = values[i, j];
                    if (holder == null || holder.Value == null)
                    {
                        continue;
                    }

                    string valueText = holder.Value as string;
                    if (valueText == null)
                    {
                        valueText = holder.IsDisplayText
                            ? fields[j].GetDisplayText(holder.Value)
                            : ValueConversion.ToText(holder.Value, CultureInfo.CurrentCulture);
                    }

                    text.Append(valueText.Replace("\t", " ").Replace("\r", " ").Replace("\n", " "));
                }

                text.Append("\r\n");
            }

            try
            {
                Clipboard.SetText(text.ToString());
            }
            catch (Exception ex)
            {
                this.RaiseClipboardError(ClipboardOperation.Copy, ClipboardError.ClipboardAccess, null, ex.Message, ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pastes the clipboard's lines of tab-separated values from the top left selected cell (the active cell) on;
        /// a single value goes to every selected cell. Cells that can't be edited are passed by; values that can't be
        /// converted or are refused by the cell's limits raise ClipboardOperationError.
        /// </summary>
        private bool PasteFromClipboard()
        {
            string text;
            IDataObject dataObject;
            try
            {
                dataObject = Clipboard.GetDataObject();
                text = Clipboard.ContainsText() ? Clipboard.GetText() : null;
            }
            catch (Exception ex)
            {
                this.RaiseClipboardError(ClipboardOperation.Paste, ClipboardError.ClipboardAccess, m_activeCell, ex.Message, ex);
                return false;
            }

            if (string.IsNullOrEmpty(text))
            {
                this.RaiseClipboardError(ClipboardOperation.Paste, ClipboardError.NoCopiedData, m_activeCell,
                    Infragistics.Windows.Editors.Resources.Customizer.GetCustomizedString("LMSG_ValueConstraint_InvalidValue", "The clipboard holds no values to paste."), null);
                return false;
            }

            List<string[]> lines = text.Replace("\r\n", "\n").Split('\n').Select(l => l.Split('\t')).ToList();
            if (lines.Count > 1 && lines[lines.Count - 1].Length == 1 && lines[lines.Count - 1][0].Length == 0)
            {
                lines.RemoveAt(lines.Count - 1);
            }

            int recordCount = lines.Count;
            int fieldCount = lines.Max(l => l.Length);
            List<Cell> selected = this.GetSelectedCells();
            List<DataRecord> display = this.GetDisplayDataRecords();

            Cell origin = m_activeCell;
            if (selected.Count > 0)
            {
                FieldLayout firstLayout = selected[0].Record.FieldLayout;
                List<Field> shownFirst = firstLayout.GetShownFields();
                origin = selected.Where(c => c.Record.FieldLayout == firstLayout)
                                 .OrderBy(c => display.IndexOf(c.Record))
                                 .ThenBy(c => shownFirst.IndexOf(c.Field))
                                 .First();
                int minField = selected.Where(c => c.Record.FieldLayout == firstLayout).Min(c => shownFirst.IndexOf(c.Field));
                if (minField >= 0)
                {
                    origin = origin.Record.Cells[shownFirst[minField]];
                }
            }

            if (origin == null)
            {
                return false;
            }

            FieldLayout layout = origin.Record.FieldLayout;
            List<Field> targets = layout.GetShownFields().Where(f => f.BindingType != BindingType.UseAlternateBinding).ToList();
            List<DataRecord> targetRecords = display.Where(r => r.FieldLayout == layout).ToList();

            CellValueHolder[,] values;
            Cell[,] cells;
            List<Field> blockFields = new List<Field>();
            bool isOverflow = false;
            if (recordCount == 1 && fieldCount == 1 && selected.Count > 1)
            {
                values = new CellValueHolder[selected.Count, 1];
                cells = new Cell[selected.Count, 1];
                for (int i = 0; i < selected.Count; i++)
                {
                    values[i, 0] = new CellValueHolder(lines[0][0], true);
                    cells[i, 0] = selected[i];
                }
            }
            else
            {
                values = new CellValueHolder[recordCount, fieldCount];
                cells = new Cell[recordCount, fieldCount];
                int firstRecord = targetRecords.IndexOf(origin.Record);
                int firstField = targets.IndexOf(origin.Field);
                for (int j = 0; j < fieldCount; j++)
                {
                    blockFields.Add(firstField >= 0 && firstField + j < targets.Count ? targets[firstField + j] : null);
                }

                for (int i = 0; i < recordCount; i++)
                {
                    for (int j = 0; j < fieldCount; j++)
                    {
                        values[i, j] = j < lines[i].Length ? new CellValueHolder(lines[i][j], true) : null;
                        DataRecord record = firstRecord >= 0 && firstRecord + i < targetRecords.Count ? targetRecords[firstRecord + i] : null;
                        Field field = blockFields[j];
                        cells[i, j] = record != null && field != null ? record.Cells[field] : null;
                        if (cells[i, j] == null && values[i, j] != null)
                        {
                            isOverflow = true;
                        }
                    }
                }
            }

            ClipboardPastingEventArgs pasting = new ClipboardPastingEventArgs(new CellValueHolderCollection(values, cells, blockFields), dataObject);
            this.OnClipboardPasting(pasting);
            if (pasting.Cancel)
            {
                return false;
            }

            if (isOverflow)
            {
                ClipboardOperationErrorEventArgs overflow = this.RaiseClipboardError(ClipboardOperation.Paste, ClipboardError.IncompatibleFormat, origin,
                    "The values to paste reach beyond the last record or field.", null);
                if (overflow.Action != ClipboardErrorAction.Continue)
                {
                    return false;
                }
            }

            List<KeyValuePair<Cell, object>> pasted = new List<KeyValuePair<Cell, object>>();
            for (int i = 0; i < values.GetLength(0); i++)
            {
                for (int j = 0; j < values.GetLength(1); j++)
                {
                    CellValueHolder holder = values[i, j];
                    Cell cell = cells[i, j];
                    if (holder == null || cell == null || !CanPasteInto(cell))
                    {
                        continue;
                    }

                    object oldValue = SafeValue(cell);
                    ClipboardOperationErrorEventArgs error = this.PasteValue(cell, holder);
                    if (error == null)
                    {
                        pasted.Add(new KeyValuePair<Cell, object>(cell, oldValue));
                    }
                    else if (error.Action == ClipboardErrorAction.Stop)
                    {
                        return true;
                    }
                    else if (error.Action == ClipboardErrorAction.Revert)
                    {
                        this.RevertPaste(pasted);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Puts back the values a paste replaced, last first.
        /// </summary>
        private void RevertPaste(List<KeyValuePair<Cell, object>> p_pasted)
        {
            for (int i = p_pasted.Count - 1; i >= 0; i--)
            {
                try
                {
                    this.SetCellValue(p_pasted[i].Key, p_pasted[i].Value);
                }
                catch (Exception)
                {
                    // a value that can't be put back stays as pasted
                }
            }
        }

        /// <summary>
        /// Whether a pasted value can go to a cell: its field is editable, the cell and its editor are enabled.
        /// </summary>
        private static bool CanPasteInto(Cell p_cell)
        {
            if (!p_cell.Field.AllowEditResolved || !p_cell.IsEnabled)
            {
                return false;
            }

            ValueEditor editor = p_cell.Presenter != null ? p_cell.Presenter.Editor : null;
            return editor == null || (editor.IsEnabled && !editor.IsReadOnly);
        }

        /// <summary>
        /// Converts, checks and writes one pasted value.
        /// </summary>
        /// <returns>the error raised (null: the value was written)</returns>
        private ClipboardOperationErrorEventArgs PasteValue(Cell p_cell, CellValueHolder p_holder)
        {
            object raw = p_holder.Value;
            string rawText = raw as string;
            if (p_holder.IsDisplayText && rawText != null)
            {
                raw = p_cell.Field.GetValueFromDisplayText(rawText);
            }

            string message;
            ValueEditor editor = p_cell.Presenter != null ? p_cell.Presenter.Editor : null;
            MaskedTextField maskedField = p_cell.Field as MaskedTextField;
            string mask = editor is XamNumericEditor ? ((XamNumericEditor)editor).Mask : (maskedField != null ? maskedField.Mask : null);
            if (rawText != null && !XamNumericEditor.CheckMask(mask, rawText, out message))
            {
                return this.RaiseClipboardError(ClipboardOperation.Paste, ClipboardError.ValidationError, p_cell, message, null);
            }

            object value;
            if (!ValueConversion.TryConvert(raw, p_cell.ValueType, CultureInfo.CurrentCulture, out value))
            {
                return this.RaiseClipboardError(ClipboardOperation.Paste, ClipboardError.ConversionError, p_cell,
                    Infragistics.Windows.Editors.Resources.Customizer.GetCustomizedString("LMSG_ValueConstraint_CannotConvert", "The value cannot be converted."), null);
            }

            ValueConstraint constraint = (editor != null ? editor.ValueConstraint : null) ?? p_cell.Field.ValueConstraint;
            if (constraint != null && !constraint.Validate(value, CultureInfo.CurrentCulture, out message))
            {
                return this.RaiseClipboardError(ClipboardOperation.Paste, ClipboardError.ValidationError, p_cell, message, null);
            }

            try
            {
                this.SetCellValue(p_cell, value);
            }
            catch (Exception ex)
            {
                return this.RaiseClipboardError(ClipboardOperation.Paste, ClipboardError.ConversionError, p_cell, ex.Message, ex);
            }

            return null;
        }

        /// <summary>
        /// Raises ClipboardOperationError and shows its message unless a handler turned DisplayErrorMessage off.
        /// </summary>
        private ClipboardOperationErrorEventArgs RaiseClipboardError(ClipboardOperation p_operation, ClipboardError p_error, Cell p_cell, string p_message, Exception p_exception)
        {
            ClipboardOperationErrorEventArgs args = new ClipboardOperationErrorEventArgs(p_operation, p_error, p_cell, p_message, p_exception);
            this.OnClipboardOperationError(args);
            if (args.DisplayErrorMessage && !args.Handled && !string.IsNullOrEmpty(args.Message))
            {
                this.ShowMessage(args.Message);
            }

            return args;
        }
    }
}
