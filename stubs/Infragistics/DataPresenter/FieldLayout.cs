// Stand-in for Infragistics WPF (not served here): written from its callers in CMIntegrator and CMTimeChart.
// The fields of one kind of data item, and where each stands.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// The fields of a layout.
    /// </summary>
    public class FieldCollection : ObservableCollection<Field>
    {
        private readonly FieldLayout m_owner;

        internal FieldCollection(FieldLayout p_owner)
        {
            m_owner = p_owner;
        }

        /// <summary>The field of the given name (null: none).</summary>
        public Field this[string p_name]
        {
            get { return this.FirstOrDefault(x => x.Name == p_name); }
        }

        protected override void InsertItem(int index, Field item)
        {
            item.Owner = m_owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, Field item)
        {
            this[index].Owner = null;
            item.Owner = m_owner;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (Field field in this)
            {
                field.Owner = null;
            }

            base.ClearItems();
        }

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (m_owner.DataPresenter != null)
            {
                m_owner.DataPresenter.OnFieldChanged(null);
            }
        }
    }

    /// <summary>
    /// The fields shown for one kind of data item.
    /// </summary>
    [ContentProperty("Fields")]
    public class FieldLayout
    {
        private readonly FieldCollection m_fields;

        /// <summary>A layout with no fields (they are generated from the data items' properties).</summary>
        public FieldLayout()
        {
            m_fields = new FieldCollection(this);
        }

        /// <summary>The fields.</summary>
        public FieldCollection Fields
        {
            get { return m_fields; }
        }

        /// <summary>Which data items the layout is for: their type, its name, or the name of the list property holding them.</summary>
        public object Key { get; set; }

        /// <summary>A text the view gives the layout (to tell layouts apart).</summary>
        public string Description { get; set; }

        /// <summary>Number of columns the fields take.</summary>
        public int TotalColumnsGenerated { get; private set; }

        /// <summary>Number of rows the fields take.</summary>
        public int TotalRowsGenerated { get; private set; }

        /// <summary>The grid the layout belongs to.</summary>
        public DataPresenterBase DataPresenter { get; internal set; }

        /// <summary>Type of the data items shown with the layout (null until one is).</summary>
        internal Type ItemType { get; private set; }

        /// <summary>Whether FieldLayoutInitialized was raised.</summary>
        internal bool IsInitialized { get; set; }

        /// <summary>
        /// Whether the layout is for items of p_itemType held by the list property p_parentField (null: root items).
        /// </summary>
        internal bool Matches(Type p_itemType, Field p_parentField)
        {
            if (this.ItemType != null)
            {
                return this.ItemType == p_itemType &&
                       (this.Key == null || this.MatchesKey(p_itemType, p_parentField));
            }

            if (this.Key == null)
            {
                return p_parentField == null;
            }

            return this.MatchesKey(p_itemType, p_parentField);
        }

        private bool MatchesKey(Type p_itemType, Field p_parentField)
        {
            Type keyType = this.Key as Type;
            if (keyType != null)
            {
                return keyType.IsAssignableFrom(p_itemType);
            }

            string key = this.Key as string;
            return key != null &&
                   (key == p_itemType.Name || key == p_itemType.FullName || (p_parentField != null && key == p_parentField.Name));
        }

        /// <summary>
        /// Binds the layout to items of p_itemType; a layout with no fields gets one per public property.
        /// </summary>
        internal void Bind(Type p_itemType)
        {
            if (this.ItemType != null)
            {
                return;
            }

            this.ItemType = p_itemType;
            if (m_fields.Count == 0)
            {
                foreach (PropertyInfo property in p_itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.GetIndexParameters().Length != 0 || !property.CanRead)
                    {
                        continue;
                    }

                    BrowsableAttribute browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(property, typeof(BrowsableAttribute));
                    if (browsable != null && !browsable.Browsable)
                    {
                        continue;
                    }

                    m_fields.Add(CreateField(property));
                }
            }
        }

        /// <summary>
        /// A field of the kind that suits the property.
        /// </summary>
        private static Field CreateField(PropertyInfo p_property)
        {
            Type type = Nullable.GetUnderlyingType(p_property.PropertyType) ?? p_property.PropertyType;
            Field field;
            if (type == typeof(bool))
            {
                field = new CheckBoxField();
            }
            else if (ValueConversion.IsNumeric(type))
            {
                field = new NumericField();
            }
            else if (type == typeof(string) || type.IsEnum || type.IsPrimitive)
            {
                field = new TextField();
            }
            else
            {
                field = new Field();
            }

            field.Name = p_property.Name;
            if (!p_property.CanWrite)
            {
                field.AllowEdit = false;
            }

            return field;
        }

        /// <summary>
        /// The fields shown as cells, in their order.
        /// </summary>
        internal List<Field> GetShownFields()
        {
            bool isHorizontal = this.DataPresenter != null && this.DataPresenter.LayoutOrientation == Orientation.Horizontal;
            List<Field> shown = m_fields.Where(x => x.IsShown).ToList();
            return (isHorizontal
                        ? shown.OrderBy(x => x.ActualPosition.Row).ThenBy(x => x.ActualPosition.Column)
                        : shown.OrderBy(x => x.ActualPosition.Column).ThenBy(x => x.ActualPosition.Row))
                   .ThenBy(x => x.Index)
                   .ToList();
        }

        /// <summary>
        /// Places the shown fields: one after the other (columns of a vertical grid, rows of a horizontal one),
        /// or where their Row and Column say.
        /// </summary>
        internal void UpdatePositions(Orientation p_orientation)
        {
            bool isExplicit = m_fields.Any(x => x.HasExplicitPosition);
            int place = 0;
            int columns = 0;
            int rows = 0;
            foreach (Field field in m_fields)
            {
                if (!field.IsShown)
                {
                    field.ActualPosition = new FieldPosition(-1, -1, field.ColumnSpan, field.RowSpan);
                    continue;
                }

                FieldPosition position;
                if (isExplicit)
                {
                    position = new FieldPosition(field.HasExplicitPosition ? ColumnOf(field) : place, field.HasExplicitPosition ? RowOf(field) : 0, field.ColumnSpan, field.RowSpan);
                }
                else if (p_orientation == Orientation.Horizontal)
                {
                    position = new FieldPosition(0, place, field.ColumnSpan, field.RowSpan);
                }
                else
                {
                    position = new FieldPosition(place, 0, field.ColumnSpan, field.RowSpan);
                }

                field.ActualPosition = position;
                columns = Math.Max(columns, position.Column + (isExplicit ? position.ColumnSpan : 1));
                rows = Math.Max(rows, position.Row + (isExplicit ? position.RowSpan : 1));
                place++;
            }

            this.TotalColumnsGenerated = columns;
            this.TotalRowsGenerated = rows;
        }

        private static int ColumnOf(Field p_field)
        {
            return p_field.ExplicitColumn ?? 0;
        }

        private static int RowOf(Field p_field)
        {
            return p_field.ExplicitRow ?? 0;
        }
    }

    /// <summary>
    /// The layouts of a grid.
    /// </summary>
    public class FieldLayoutCollection : ObservableCollection<FieldLayout>
    {
        private readonly DataPresenterBase m_owner;

        internal FieldLayoutCollection(DataPresenterBase p_owner)
        {
            m_owner = p_owner;
        }

        protected override void InsertItem(int index, FieldLayout item)
        {
            item.DataPresenter = m_owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, FieldLayout item)
        {
            item.DataPresenter = m_owner;
            base.SetItem(index, item);
        }
    }
}
