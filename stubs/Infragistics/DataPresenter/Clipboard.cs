// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The values a grid copies to and pastes from the clipboard, as tab-separated text.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>A clipboard operation.</summary>
    public enum ClipboardOperation
    {
        /// <summary>Copy.</summary>
        Copy = 0,

        /// <summary>Paste.</summary>
        Paste,
    }

    /// <summary>What went wrong in a clipboard operation.</summary>
    public enum ClipboardError
    {
        /// <summary>The clipboard holds no text.</summary>
        NoCopiedData = 0,

        /// <summary>The clipboard's text has more records or fields than there are from the target on.</summary>
        IncompatibleFormat,

        /// <summary>A value can't be converted to the type of its cell.</summary>
        ConversionError,

        /// <summary>A value is refused by the limits of its cell.</summary>
        ValidationError,

        /// <summary>The clipboard can't be read or written.</summary>
        ClipboardAccess,
    }

    /// <summary>Whether a clipboard operation goes on past an error.</summary>
    public enum ClipboardErrorAction
    {
        /// <summary>Skip the value and go on.</summary>
        Continue = 0,

        /// <summary>Stop the operation.</summary>
        Stop,

        /// <summary>Stop the operation and put back the values it already pasted.</summary>
        Revert,
    }

    /// <summary>
    /// A value copied or pasted.
    /// </summary>
    public class CellValueHolder
    {
        /// <summary>A value; p_isDisplayText: it is the text a person reads (a combo's display text ...).</summary>
        public CellValueHolder(object p_value, bool p_isDisplayText)
        {
            this.Value = p_value;
            this.IsDisplayText = p_isDisplayText;
        }

        /// <summary>The value.</summary>
        public object Value { get; set; }

        /// <summary>Whether Value is the text a person reads rather than the cell's value.</summary>
        public bool IsDisplayText { get; set; }
    }

    /// <summary>
    /// The values of a copy or a paste: a row per record, a column per field.
    /// </summary>
    public class CellValueHolderCollection : IEnumerable<CellValueHolder>
    {
        private readonly CellValueHolder[,] m_values;
        private readonly Cell[,] m_cells;
        private readonly List<Field> m_fields;

        internal CellValueHolderCollection(CellValueHolder[,] p_values, Cell[,] p_cells, List<Field> p_fields)
        {
            m_values = p_values;
            m_cells = p_cells;
            m_fields = p_fields ?? new List<Field>();
        }

        /// <summary>Number of records.</summary>
        public int RecordCount
        {
            get { return m_values.GetLength(0); }
        }

        /// <summary>Number of fields.</summary>
        public int FieldCount
        {
            get { return m_values.GetLength(1); }
        }

        /// <summary>The value of a record and a field of the block (null: none).</summary>
        public CellValueHolder this[int p_recordIndex, int p_fieldIndex]
        {
            get { return m_values[p_recordIndex, p_fieldIndex]; }
        }

        /// <summary>The value that comes from or goes to p_cell (null: none).</summary>
        public CellValueHolder this[Cell p_cell]
        {
            get
            {
                for (int i = 0; i < this.RecordCount; i++)
                {
                    for (int j = 0; j < this.FieldCount; j++)
                    {
                        if (m_cells[i, j] == p_cell)
                        {
                            return m_values[i, j];
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>The cell of a record and a field of the block (null: none).</summary>
        internal Cell GetCell(int p_recordIndex, int p_fieldIndex)
        {
            return m_cells[p_recordIndex, p_fieldIndex];
        }

        /// <summary>The column of p_field in the block (-1: none).</summary>
        internal int GetFieldIndex(Field p_field)
        {
            return m_fields.IndexOf(p_field);
        }

        /// <summary>Enumerates the values record by record.</summary>
        public IEnumerator<CellValueHolder> GetEnumerator()
        {
            for (int i = 0; i < this.RecordCount; i++)
            {
                for (int j = 0; j < this.FieldCount; j++)
                {
                    yield return m_values[i, j];
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
