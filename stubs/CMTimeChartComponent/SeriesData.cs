// Stand-in for CMTimeChartComponent (not served here): written from its callers in CMTimeChart.
// The series of the chart: their properties (scale, band of grid rows, colour, visibility, selection) and values.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace TimeChartComponent
{
    /// <summary>
    /// A value of a series at a time.
    /// </summary>
    public class SeriesDataValue
    {
        /// <summary>
        /// Creates a value.
        /// </summary>
        /// <param name="p_Index">its index in the series</param>
        /// <param name="p_Value">the value</param>
        /// <param name="p_Time">its time, from the start of the time axis: it stands at the scale point of that time</param>
        public SeriesDataValue(int p_Index, long p_Value, TimeSpan p_Time)
        {
            this.Index = p_Index;
            this.Value = p_Value;
            this.Time = p_Time;
        }

        /// <summary>
        /// Creates a value whose time is given in ticks (100 ns).
        /// </summary>
        /// <param name="p_Index">its index in the series</param>
        /// <param name="p_Value">the value</param>
        /// <param name="p_TimeTicks">its time, from the start of the time axis, in ticks</param>
        public SeriesDataValue(int p_Index, long p_Value, long p_TimeTicks)
            : this(p_Index, p_Value, new TimeSpan(p_TimeTicks))
        {
        }

        /// <summary>Its index in the series.</summary>
        public int Index { get; private set; }

        /// <summary>The value.</summary>
        public long Value { get; private set; }

        /// <summary>Its time from the start of the time axis.</summary>
        public TimeSpan Time { get; private set; }
    }

    /// <summary>
    /// The values of a series, by rising time.
    /// </summary>
    public class SeriesDataValueCollection
    {
        private readonly SeriesData m_Series;
        private readonly List<SeriesDataValue> m_Items = new List<SeriesDataValue>();

        internal SeriesDataValueCollection(SeriesData p_Series)
        {
            m_Series = p_Series;
        }

        /// <summary>The values.</summary>
        internal IList<SeriesDataValue> Items
        {
            get { return m_Items; }
        }

        /// <summary>
        /// Adds values after those there are.
        /// </summary>
        /// <param name="p_Values">the values, by rising time</param>
        public void AddItems(IEnumerable<SeriesDataValue> p_Values)
        {
            m_Items.AddRange(p_Values);
            if (m_Series.Owner != null)
            {
                m_Series.Owner.OnChanged();
            }
        }
    }

    /// <summary>
    /// The properties of a series; each change of one a SeriesPropertyIndex names raises the view's SeriesPropertyChanged
    /// (Selected only when the series becomes the selected one).
    /// </summary>
    public class SeriesDataProperty
    {
        #region Field
        private readonly SeriesData m_Series;
        private string m_SeriesName = string.Empty;
        private TimeChartData.DataTypes m_DataType = TimeChartData.DataTypes.UInt;
        private long m_ScaleMaxValue = ushort.MaxValue;
        private long m_ScaleMinValue;
        private int m_ScaleMaxGrid = 9;
        private int m_ScaleMinGrid;
        private uint m_ScaleInterval = 10;
        private Color m_SeriesColor = Colors.Lime;
        private bool m_Visibled = true;
        private bool m_Selected;
        #endregion

        internal SeriesDataProperty(SeriesData p_Series, ushort p_PrimaryKey)
        {
            m_Series = p_Series;
            this.PrimaryKey = p_PrimaryKey;
        }

        #region Property
        /// <summary>The key the series was created with.</summary>
        public ushort PrimaryKey { get; private set; }

        /// <summary>The name of the series.</summary>
        public string SeriesName
        {
            get { return m_SeriesName; }
            set { if (m_SeriesName != value) { m_SeriesName = value; this.Raise(TimeChartData.SeriesPropertyIndex.SeriesName); } }
        }

        /// <summary>How the values are drawn: Bit low/high in the band, the others on the scale.</summary>
        public TimeChartData.DataTypes DataType
        {
            get { return m_DataType; }
            set { if (m_DataType != value) { m_DataType = value; this.Redraw(); } }
        }

        /// <summary>The value drawn at the top of the band.</summary>
        public long ScaleMaxValue
        {
            get { return m_ScaleMaxValue; }
            set { if (m_ScaleMaxValue != value) { m_ScaleMaxValue = value; this.Raise(TimeChartData.SeriesPropertyIndex.Max); } }
        }

        /// <summary>The value drawn at the bottom of the band.</summary>
        public long ScaleMinValue
        {
            get { return m_ScaleMinValue; }
            set { if (m_ScaleMinValue != value) { m_ScaleMinValue = value; this.Raise(TimeChartData.SeriesPropertyIndex.Min); } }
        }

        /// <summary>The last grid row of the band (rows count from the top).</summary>
        public int ScaleMaxGrid
        {
            get { return m_ScaleMaxGrid; }
            set { if (m_ScaleMaxGrid != value) { m_ScaleMaxGrid = value; this.Raise(TimeChartData.SeriesPropertyIndex.ScaleMaxIndex); } }
        }

        /// <summary>The first grid row of the band.</summary>
        public int ScaleMinGrid
        {
            get { return m_ScaleMinGrid; }
            set { if (m_ScaleMinGrid != value) { m_ScaleMinGrid = value; this.Raise(TimeChartData.SeriesPropertyIndex.ScaleMinIndex); } }
        }

        /// <summary>The divisions of the scale over the band.</summary>
        public uint ScaleInterval
        {
            get { return m_ScaleInterval; }
            set { if (m_ScaleInterval != value) { m_ScaleInterval = value; this.Raise(TimeChartData.SeriesPropertyIndex.ScaleInterval); } }
        }

        /// <summary>The colour of the line.</summary>
        public Color SeriesColor
        {
            get { return m_SeriesColor; }
            set { if (m_SeriesColor != value) { m_SeriesColor = value; this.Raise(TimeChartData.SeriesPropertyIndex.Color); } }
        }

        /// <summary>Whether the series is drawn.</summary>
        public bool Visibled
        {
            get { return m_Visibled; }
            set { if (m_Visibled != value) { m_Visibled = value; this.Raise(TimeChartData.SeriesPropertyIndex.Visibled); } }
        }

        /// <summary>Whether the series is the selected one (drawn thicker); selecting it lets the others go.</summary>
        public bool Selected
        {
            get { return m_Selected; }
            set
            {
                if (m_Selected == value)
                {
                    return;
                }
                m_Selected = value;
                if (value)
                {
                    this.Raise(TimeChartData.SeriesPropertyIndex.Selected);
                }
                else
                {
                    this.Redraw();
                }
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Sets the band of grid rows and the divisions of the scale over it.
        /// </summary>
        /// <param name="p_MinGrid">the first grid row</param>
        /// <param name="p_MaxGrid">the last grid row</param>
        /// <param name="p_Interval">the divisions of the scale</param>
        public void SetScaleGrid(int p_MinGrid, int p_MaxGrid, uint p_Interval)
        {
            this.ScaleMinGrid = p_MinGrid;
            this.ScaleMaxGrid = p_MaxGrid;
            this.ScaleInterval = p_Interval;
        }

        /// <summary>Lets the selection go without telling (another series was selected).</summary>
        internal void Deselect()
        {
            m_Selected = false;
        }

        private void Raise(TimeChartData.SeriesPropertyIndex p_Index)
        {
            if (m_Series.Owner != null)
            {
                m_Series.Owner.OnSeriesPropertyChanged(this, p_Index);
            }
        }

        private void Redraw()
        {
            if (m_Series.Owner != null)
            {
                m_Series.Owner.OnChanged();
            }
        }
        #endregion
    }

    /// <summary>
    /// A series of the chart: its properties and its values.
    /// </summary>
    public class SeriesData
    {
        /// <summary>
        /// Creates an empty series.
        /// </summary>
        /// <param name="p_PrimaryKey">the key the caller knows the series by</param>
        public SeriesData(ushort p_PrimaryKey)
        {
            this.Series = new SeriesDataProperty(this, p_PrimaryKey);
            this.Values = new SeriesDataValueCollection(this);
        }

        /// <summary>The properties.</summary>
        public SeriesDataProperty Series { get; private set; }

        /// <summary>The values.</summary>
        public SeriesDataValueCollection Values { get; private set; }

        /// <summary>The chart data the series is in; null when in none.</summary>
        internal TimeChartData Owner { get; set; }
    }

    /// <summary>
    /// The series of a chart, top to bottom; adding or removing one redraws the view.
    /// </summary>
    public class SeriesDataCollection : Collection<SeriesData>
    {
        private readonly TimeChartData m_Owner;

        internal SeriesDataCollection(TimeChartData p_Owner)
        {
            m_Owner = p_Owner;
        }

        protected override void InsertItem(int index, SeriesData item)
        {
            base.InsertItem(index, item);
            item.Owner = m_Owner;
            m_Owner.OnChanged();
        }

        protected override void SetItem(int index, SeriesData item)
        {
            this[index].Owner = null;
            base.SetItem(index, item);
            item.Owner = m_Owner;
            m_Owner.OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            m_Owner.OnChanged();
        }

        protected override void ClearItems()
        {
            foreach (SeriesData l_Series in this)
            {
                l_Series.Owner = null;
            }
            base.ClearItems();
            m_Owner.OnChanged();
        }
    }
}
