// Stand-in for CMTimeChartComponent (not served here): written from its callers in CMTimeChart.
// The time axis (its scale points, grids and unit) and the value axis (its grid rows) of the chart.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TimeChartComponent
{
    /// <summary>
    /// A scale point of the time axis.
    /// </summary>
    public class ScaleTimeProperty
    {
        /// <summary>
        /// Creates a scale point.
        /// </summary>
        /// <param name="p_Index">its index on the axis</param>
        /// <param name="p_Value">its time, in 10 µs (CMTimeChart steps it by its communication cycle in µs / 10)</param>
        public ScaleTimeProperty(int p_Index, long p_Value)
        {
            this.Index = p_Index;
            this.Value = p_Value;
        }

        /// <summary>Its index on the axis.</summary>
        public int Index { get; private set; }

        /// <summary>Its time, in 10 µs.</summary>
        public long Value { get; private set; }
    }

    /// <summary>
    /// The time axis: the scale points (a cursor position is the index of one), how many of them make a grid,
    /// how many grids the view shows, and the unit of the axis; each change of those raises the view's XAxisPropertyChanged.
    /// </summary>
    public class XAxisDataProperty
    {
        #region Field
        private readonly TimeChartData m_Owner;
        private readonly List<ScaleTimeProperty> m_ScaleTimes = new List<ScaleTimeProperty>();
        private int m_XAxisGridDataCount = 5;
        private int m_XAxisViewGridCount = 10;
        private TimeChartData.XAxisUnitTypes m_XAxisUnitType = TimeChartData.XAxisUnitTypes.ElapsedTime_MS;
        private int m_XAxisUnitValue = 1;
        #endregion

        internal XAxisDataProperty(TimeChartData p_Owner)
        {
            m_Owner = p_Owner;
            this.XAxisScaleTimes = m_ScaleTimes.AsReadOnly();
        }

        #region Property
        /// <summary>The scale points, by index.</summary>
        public ReadOnlyCollection<ScaleTimeProperty> XAxisScaleTimes { get; private set; }

        /// <summary>The scale points in one grid.</summary>
        public int XAxisGridDataCount
        {
            get { return m_XAxisGridDataCount; }
            set { if (m_XAxisGridDataCount != value) { m_XAxisGridDataCount = value; this.Raise(TimeChartData.XAxisPropertyIndex.XAxisGridDataCount); } }
        }

        /// <summary>The grids the view shows across.</summary>
        public int XAxisViewGridCount
        {
            get { return m_XAxisViewGridCount; }
            set { if (m_XAxisViewGridCount != value) { m_XAxisViewGridCount = value; this.Raise(TimeChartData.XAxisPropertyIndex.XAxisViewGridCount); } }
        }

        /// <summary>The unit of the axis.</summary>
        public TimeChartData.XAxisUnitTypes XAxisUnitType
        {
            get { return m_XAxisUnitType; }
            set { if (m_XAxisUnitType != value) { m_XAxisUnitType = value; this.Raise(TimeChartData.XAxisPropertyIndex.XAxisUnitType); } }
        }

        /// <summary>The time of one step of the axis, in XAxisUnitType: a grid is XAxisGridDataCount steps.</summary>
        public int XAxisUnitValue
        {
            get { return m_XAxisUnitValue; }
            set { if (m_XAxisUnitValue != value) { m_XAxisUnitValue = value; this.Raise(TimeChartData.XAxisPropertyIndex.XAxisUnitValue); } }
        }
        #endregion

        #region Method
        /// <summary>
        /// Removes all scale points.
        /// </summary>
        public void ClearScaleTimes()
        {
            m_ScaleTimes.Clear();
            m_Owner.SetViewPosition(0);
            m_Owner.OnChanged();
        }

        /// <summary>
        /// Adds scale points; one whose index is there already takes that one's place.
        /// </summary>
        /// <param name="p_ScaleTimes">the scale points, by rising index</param>
        public void AddScaleTimes(IEnumerable<ScaleTimeProperty> p_ScaleTimes)
        {
            foreach (ScaleTimeProperty l_Point in p_ScaleTimes)
            {
                if (l_Point.Index >= 0 && l_Point.Index < m_ScaleTimes.Count && m_ScaleTimes[l_Point.Index].Index == l_Point.Index)
                {
                    m_ScaleTimes[l_Point.Index] = l_Point;
                }
                else
                {
                    m_ScaleTimes.Add(l_Point);
                }
            }
            m_Owner.OnChanged();
        }

        /// <summary>
        /// The scale points one step of the axis spans: XAxisUnitValue's time in XAxisUnitType over the time between
        /// two scale points (1 by SamplingNumber or while there are not two scale points to give that time).
        /// </summary>
        /// <returns>the scale points, at least 1</returns>
        internal long GetUnitValueScalePoints()
        {
            // one XAxisUnitType in µs
            long l_Unit;
            switch (m_XAxisUnitType)
            {
                case TimeChartData.XAxisUnitTypes.ElapsedTime_US: l_Unit = 1L; break;
                case TimeChartData.XAxisUnitTypes.ElapsedTime_MS: l_Unit = 1000L; break;
                case TimeChartData.XAxisUnitTypes.ElapsedTime_S:
                case TimeChartData.XAxisUnitTypes.SecSaveData: l_Unit = 1000000L; break;
                case TimeChartData.XAxisUnitTypes.ElapsedTime_M: l_Unit = 60000000L; break;
                case TimeChartData.XAxisUnitTypes.ElapsedTime_H: l_Unit = 3600000000L; break;
                case TimeChartData.XAxisUnitTypes.Day: l_Unit = 86400000000L; break;
                default: return 1L;
            }
            if (m_ScaleTimes.Count < 2 || m_ScaleTimes[1].Value <= m_ScaleTimes[0].Value)
            {
                return 1L;
            }
            // the scale points' time is in 10 µs
            return Math.Max(1L, m_XAxisUnitValue * l_Unit / ((m_ScaleTimes[1].Value - m_ScaleTimes[0].Value) * 10));
        }

        /// <summary>
        /// The scale point at a time: the last one whose time is not after it.
        /// </summary>
        /// <param name="p_Value">the time, in 10 µs</param>
        /// <returns>the position of the scale point; 0 before the first one</returns>
        internal int ScalePointAt(long p_Value)
        {
            int l_Low = 0;
            int l_High = m_ScaleTimes.Count - 1;
            int l_Found = 0;
            while (l_Low <= l_High)
            {
                int l_Middle = (l_Low + l_High) / 2;
                if (m_ScaleTimes[l_Middle].Value <= p_Value)
                {
                    l_Found = l_Middle;
                    l_Low = l_Middle + 1;
                }
                else
                {
                    l_High = l_Middle - 1;
                }
            }
            return l_Found;
        }
        #endregion

        private void Raise(TimeChartData.XAxisPropertyIndex p_Index)
        {
            m_Owner.OnXAxisPropertyChanged(this, p_Index);
        }
    }

    /// <summary>
    /// The value axis: the grid rows the series' bands lie on, how many the view shows and how many there are
    /// (the view scrolls through them); each change raises the view's YAxisPropertyChanged.
    /// </summary>
    public class YAxisDataProperty
    {
        #region Field
        private readonly TimeChartData m_Owner;
        private int m_YAxisViewGridCount = 50;
        private int m_YAxisTotalGridCount = 50;
        #endregion

        internal YAxisDataProperty(TimeChartData p_Owner)
        {
            m_Owner = p_Owner;
        }

        #region Property
        /// <summary>The grid rows the view shows.</summary>
        public int YAxisViewGridCount
        {
            get { return m_YAxisViewGridCount; }
            set { if (m_YAxisViewGridCount != value) { m_YAxisViewGridCount = value; this.Raise(TimeChartData.YAxisPropertyIndex.YAxisViewGridCount); } }
        }

        /// <summary>The grid rows there are.</summary>
        public int YAxisTotalGridCount
        {
            get { return m_YAxisTotalGridCount; }
            set { if (m_YAxisTotalGridCount != value) { m_YAxisTotalGridCount = value; this.Raise(TimeChartData.YAxisPropertyIndex.YAxisTotalGridCount); } }
        }
        #endregion

        private void Raise(TimeChartData.YAxisPropertyIndex p_Index)
        {
            m_Owner.OnYAxisPropertyChanged(this, p_Index);
        }
    }
}
