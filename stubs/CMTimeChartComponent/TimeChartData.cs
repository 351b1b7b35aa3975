// Stand-in for CMTimeChartComponent (not served here): written from its callers in CMTimeChart.
// The data of a time chart: view colours, cursors, axes, series and menu texts; each change is told to the chart's view.
using System;
using System.Linq;

namespace TimeChartComponent
{
    /// <summary>
    /// The data a TimeChartView draws. Every change of its parts is passed on as the view's events.
    /// </summary>
    public class TimeChartData
    {
        #region Enum
        /// <summary>How a series' values are drawn.</summary>
        public enum DataTypes
        {
            /// <summary>On/off: drawn low and high in the series' band whatever its scale.</summary>
            Bit,

            /// <summary>Signed value, drawn on the series' scale.</summary>
            Int,

            /// <summary>Unsigned value, drawn on the series' scale.</summary>
            UInt,
        }

        /// <summary>
        /// The unit of the time axis. The first six are the program's display units (CMTimeChart's
        /// DisplaySetting.UnitTypes, in its order, passed over by value); the others are the units
        /// of its time-scale expand/reduce, each the display unit it stands for where there is one.
        /// </summary>
        public enum XAxisUnitTypes
        {
            /// <summary>Sampling number.</summary>
            SamplingNumber,

            /// <summary>Elapsed time in microseconds.</summary>
            ElapsedTime_US,

            /// <summary>Elapsed time in milliseconds.</summary>
            ElapsedTime_MS,

            /// <summary>Elapsed time in seconds.</summary>
            ElapsedTime_S,

            /// <summary>Elapsed time in minutes.</summary>
            ElapsedTime_M,

            /// <summary>Elapsed time in hours.</summary>
            ElapsedTime_H,

            /// <summary>Milliseconds per grid.</summary>
            Millisec = ElapsedTime_MS,

            /// <summary>Seconds per grid, kept.</summary>
            SecKeep = ElapsedTime_S,

            /// <summary>Seconds per grid, as saved with the data (no display unit of its own).</summary>
            SecSaveData = ElapsedTime_H + 1,

            /// <summary>Minutes.</summary>
            Min = ElapsedTime_M,

            /// <summary>Hours.</summary>
            Hour = ElapsedTime_H,

            /// <summary>Days (no display unit of its own).</summary>
            Day = ElapsedTime_H + 2,
        }

        /// <summary>The cursors SetCursorPosition moves.</summary>
        public enum TargetCursors
        {
            /// <summary>Cursor A.</summary>
            Cursor_A,

            /// <summary>Cursor B.</summary>
            Cursor_B,
        }

        /// <summary>What SetViewPosition brings into view.</summary>
        public enum ViewTargets
        {
            /// <summary>Cursor A.</summary>
            CursorA,

            /// <summary>Cursor B.</summary>
            CursorB,

            /// <summary>Cursor T (the trigger line).</summary>
            CursorT,
        }

        /// <summary>Where SetViewPosition puts its target.</summary>
        public enum ViewPositions
        {
            /// <summary>Only when the target lies outside (over the edges of) the view: it becomes the view's left edge.</summary>
            Over,
        }

        /// <summary>The properties of ChartView, told by ChartPropertyChanged.</summary>
        public enum ChartViewPropertyIndex
        {
            /// <summary>BackgroundColor.</summary>
            BackgroundColor,

            /// <summary>ChartPanelColor.</summary>
            ChartPanelColor,

            /// <summary>GridLineColor.</summary>
            GridLineColor,

            /// <summary>ScaleLineColor.</summary>
            ScaleLineColor,

            /// <summary>MessageColor.</summary>
            MessageColor,
        }

        /// <summary>The properties of Cursors, told by CursorPropertyChanged.</summary>
        public enum CursorPropertyIndex
        {
            /// <summary>CursorDataA.</summary>
            CursorA,

            /// <summary>CursorDataB.</summary>
            CursorB,

            /// <summary>CursorDataT.</summary>
            CursorT,

            /// <summary>CursorColorA.</summary>
            CursorColorA,

            /// <summary>CursorColorB.</summary>
            CursorColorB,

            /// <summary>CursorColorT.</summary>
            CursorColorT,

            /// <summary>CursorVisibledA.</summary>
            CursorVisibledA,

            /// <summary>CursorVisibledB.</summary>
            CursorVisibledB,

            /// <summary>CursorVisibledT.</summary>
            CursorVisibledT,

            /// <summary>CursorSelectedA.</summary>
            CursorSelectedA,

            /// <summary>CursorSelectedB.</summary>
            CursorSelectedB,

            /// <summary>SimultaneousSelection.</summary>
            SimultaneousSelection,
        }

        /// <summary>The properties of XAxis, told by XAxisPropertyChanged.</summary>
        public enum XAxisPropertyIndex
        {
            /// <summary>XAxisGridDataCount.</summary>
            XAxisGridDataCount,

            /// <summary>XAxisViewGridCount.</summary>
            XAxisViewGridCount,

            /// <summary>XAxisUnitType.</summary>
            XAxisUnitType,

            /// <summary>XAxisUnitValue.</summary>
            XAxisUnitValue,
        }

        /// <summary>The properties of YAxis, told by YAxisPropertyChanged.</summary>
        public enum YAxisPropertyIndex
        {
            /// <summary>YAxisViewGridCount.</summary>
            YAxisViewGridCount,

            /// <summary>YAxisTotalGridCount.</summary>
            YAxisTotalGridCount,
        }

        /// <summary>The properties of a series, told by SeriesPropertyChanged.</summary>
        public enum SeriesPropertyIndex
        {
            /// <summary>Selected (told when the series becomes the selected one).</summary>
            Selected,

            /// <summary>SeriesName.</summary>
            SeriesName,

            /// <summary>SeriesColor.</summary>
            Color,

            /// <summary>ScaleMaxValue.</summary>
            Max,

            /// <summary>ScaleMinValue.</summary>
            Min,

            /// <summary>ScaleMinGrid.</summary>
            ScaleMinIndex,

            /// <summary>ScaleMaxGrid.</summary>
            ScaleMaxIndex,

            /// <summary>ScaleInterval.</summary>
            ScaleInterval,

            /// <summary>Visibled.</summary>
            Visibled,
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates the data of an empty chart.
        /// </summary>
        public TimeChartData()
        {
            this.ChartView = new ChartDataProperty(this);
            this.Cursors = new CursorDataProperty(this);
            this.XAxis = new XAxisDataProperty(this);
            this.YAxis = new YAxisDataProperty(this);
            this.Series = new SeriesDataCollection(this);
            this.StringTable = new StringTableProperty();
        }
        #endregion

        #region Property
        /// <summary>The colours of the view.</summary>
        public ChartDataProperty ChartView { get; private set; }

        /// <summary>The cursors A, B and T.</summary>
        public CursorDataProperty Cursors { get; private set; }

        /// <summary>The time axis.</summary>
        public XAxisDataProperty XAxis { get; private set; }

        /// <summary>The value axis: its grid rows.</summary>
        public YAxisDataProperty YAxis { get; private set; }

        /// <summary>The series drawn, each in its band of grid rows.</summary>
        public SeriesDataCollection Series { get; private set; }

        /// <summary>The texts of the view's context menu.</summary>
        public StringTableProperty StringTable { get; private set; }

        /// <summary>The scale point shown at the view's left edge.</summary>
        internal int ViewPosition { get; private set; }

        /// <summary>The grid row shown at the view's top edge.</summary>
        internal int ViewRow { get; private set; }

        /// <summary>
        /// The number of scale points in one grid: XAxisGridDataCount steps of the time XAxisUnitValue gives
        /// (kept within the scale points there are), so that a time-scale zoom widens or narrows the grids.
        /// </summary>
        internal int GridPointCount
        {
            get
            {
                return (int)Math.Min(Math.Max(1, this.XAxis.XAxisScaleTimes.Count),
                    Math.Max(1, this.XAxis.XAxisGridDataCount) * this.XAxis.GetUnitValueScalePoints());
            }
        }

        /// <summary>The number of scale points the view shows: grids shown times scale points per grid.</summary>
        internal int ViewCount
        {
            get { return Math.Max(1, this.XAxis.XAxisViewGridCount) * this.GridPointCount; }
        }
        #endregion

        #region Event
        /// <summary>Raised after a property of ChartView changed.</summary>
        internal event ChartPropertyChangedEventHandler ChartPropertyChanged;

        /// <summary>Raised after a property of Cursors changed.</summary>
        internal event CursorPropertyChangedEventHandler CursorPropertyChanged;

        /// <summary>Raised after a property of XAxis changed.</summary>
        internal event XAxisPropertyChangedEventHandler XAxisPropertyChanged;

        /// <summary>Raised after a property of YAxis changed.</summary>
        internal event YAxisPropertyChangedEventHandler YAxisPropertyChanged;

        /// <summary>Raised after a property of a series changed.</summary>
        internal event SeriesPropertyChangedEventHandler SeriesPropertyChanged;

        /// <summary>Raised after anything drawn changed.</summary>
        internal event EventHandler Changed;
        #endregion

        #region Method
        /// <summary>
        /// The selected series.
        /// </summary>
        /// <returns>the series whose Selected is set; null when none is</returns>
        public SeriesData GetSelectedSeries()
        {
            return this.Series.FirstOrDefault(x => x.Series.Selected);
        }

        /// <summary>
        /// Moves a cursor to a scale point (kept within the scale points there are).
        /// </summary>
        /// <param name="p_Target">the cursor</param>
        /// <param name="p_Position">index of the scale point</param>
        public void SetCursorPosition(TargetCursors p_Target, int p_Position)
        {
            int l_Position = this.ClampScalePoint(p_Position);
            if (p_Target == TargetCursors.Cursor_A)
            {
                this.Cursors.CursorDataA = l_Position;
            }
            else
            {
                this.Cursors.CursorDataB = l_Position;
            }
        }

        /// <summary>
        /// Scrolls the view so that a scale point is its left edge (as far as the data goes).
        /// </summary>
        /// <param name="p_Position">index of the scale point</param>
        public void SetViewPosition(int p_Position)
        {
            int l_Last = Math.Max(0, this.XAxis.XAxisScaleTimes.Count - this.ViewCount);
            int l_Position = Math.Max(0, Math.Min(p_Position, l_Last));
            if (this.ViewPosition == l_Position)
            {
                return;
            }
            this.ViewPosition = l_Position;
            this.OnChanged();
        }

        /// <summary>
        /// Scrolls the view to a cursor.
        /// </summary>
        /// <param name="p_Target">the cursor</param>
        /// <param name="p_Position">where it is brought (Over: only when it lies outside the view)</param>
        public void SetViewPosition(ViewTargets p_Target, ViewPositions p_Position)
        {
            int l_Cursor;
            switch (p_Target)
            {
                case ViewTargets.CursorA:
                    l_Cursor = this.Cursors.CursorDataA;
                    break;
                case ViewTargets.CursorB:
                    l_Cursor = this.Cursors.CursorDataB;
                    break;
                default:
                    l_Cursor = this.Cursors.CursorDataT;
                    break;
            }
            if (l_Cursor < this.ViewPosition || l_Cursor >= this.ViewPosition + this.ViewCount)
            {
                this.SetViewPosition(l_Cursor);
            }
        }

        /// <summary>
        /// Scrolls the view by grid rows (as far as the total rows go).
        /// </summary>
        /// <param name="p_Rows">rows down (negative: up)</param>
        internal void ScrollRows(int p_Rows)
        {
            int l_Last = Math.Max(0, this.YAxis.YAxisTotalGridCount - this.YAxis.YAxisViewGridCount);
            int l_Row = Math.Max(0, Math.Min(this.ViewRow + p_Rows, l_Last));
            if (this.ViewRow == l_Row)
            {
                return;
            }
            this.ViewRow = l_Row;
            this.OnChanged();
        }

        /// <summary>
        /// A scale point index kept within the scale points there are.
        /// </summary>
        internal int ClampScalePoint(int p_Position)
        {
            return Math.Max(0, Math.Min(p_Position, this.XAxis.XAxisScaleTimes.Count - 1));
        }

        internal void OnChartPropertyChanged(ChartDataProperty p_Sender, ChartViewPropertyIndex p_Index)
        {
            ChartPropertyChangedEventHandler l_Handler = this.ChartPropertyChanged;
            if (l_Handler != null)
            {
                l_Handler(p_Sender, new ChartPropertyChangedEventArgs(p_Index));
            }
            this.OnChanged();
        }

        internal void OnCursorPropertyChanged(CursorDataProperty p_Sender, CursorPropertyIndex p_Index)
        {
            CursorPropertyChangedEventHandler l_Handler = this.CursorPropertyChanged;
            if (l_Handler != null)
            {
                l_Handler(p_Sender, new CursorPropertyChangedEventArgs(p_Index));
            }
            this.OnChanged();
        }

        internal void OnXAxisPropertyChanged(XAxisDataProperty p_Sender, XAxisPropertyIndex p_Index)
        {
            // the view's extent changed: keep its left edge within the data
            this.SetViewPosition(this.ViewPosition);
            XAxisPropertyChangedEventHandler l_Handler = this.XAxisPropertyChanged;
            if (l_Handler != null)
            {
                l_Handler(p_Sender, new XAxisPropertyChangedEventArgs(p_Index));
            }
            this.OnChanged();
        }

        internal void OnYAxisPropertyChanged(YAxisDataProperty p_Sender, YAxisPropertyIndex p_Index)
        {
            this.ScrollRows(0);
            YAxisPropertyChangedEventHandler l_Handler = this.YAxisPropertyChanged;
            if (l_Handler != null)
            {
                l_Handler(p_Sender, new YAxisPropertyChangedEventArgs(p_Index));
            }
            this.OnChanged();
        }

        internal void OnSeriesPropertyChanged(SeriesDataProperty p_Sender, SeriesPropertyIndex p_Index)
        {
            if (p_Index == SeriesPropertyIndex.Selected)
            {
                // one series is selected at a time: the others are let go without telling
                foreach (SeriesData l_Other in this.Series.Where(x => x.Series != p_Sender))
                {
                    l_Other.Series.Deselect();
                }
            }
            SeriesPropertyChangedEventHandler l_Handler = this.SeriesPropertyChanged;
            if (l_Handler != null)
            {
                l_Handler(p_Sender, new SeriesPropertyChangedEventArgs(p_Index));
            }
            this.OnChanged();
        }

        internal void OnChanged()
        {
            EventHandler l_Handler = this.Changed;
            if (l_Handler != null)
            {
                l_Handler(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
