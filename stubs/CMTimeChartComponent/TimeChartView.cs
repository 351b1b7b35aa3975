// Stand-in for CMTimeChartComponent (not served here): written from its callers in CMTimeChart.
// The time-chart control: draws the series of its ChartData as lines in their bands of grid rows with the cursors A, B and T,
// and passes on the data's changes as its events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TimeChartComponent
{
    /// <summary>
    /// The time chart. A click moves the selected cursor (A and B together when SimultaneousSelection) to the scale point clicked
    /// and selects the series whose band was clicked; the wheel scrolls the time axis (with Shift the grid rows);
    /// the context menu asks the host for the axis and scale functions (FunctionRequest).
    /// </summary>
    public class TimeChartView : Control
    {
        #region Constant
        /// <summary>The space around the chart panel.</summary>
        private const double PANEL_MARGIN = 4.0;

        /// <summary>Ticks (100 ns) in the unit of the scale points' time (10 µs).</summary>
        private const long TICKS_PER_SCALE_UNIT = 100;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a chart with empty data.
        /// </summary>
        public TimeChartView()
        {
            this.ChartData = new TimeChartData();
            this.Focusable = true;
            this.ClipToBounds = true;
            this.ContextMenu = new ContextMenu();

            this.ChartData.ChartPropertyChanged += (sender, e) =>
            {
                ChartPropertyChangedEventHandler l_Handler = this.ChartPropertyChanged;
                if (l_Handler != null) l_Handler(sender, e);
            };
            this.ChartData.CursorPropertyChanged += (sender, e) =>
            {
                CursorPropertyChangedEventHandler l_Handler = this.CursorPropertyChanged;
                if (l_Handler != null) l_Handler(sender, e);
            };
            this.ChartData.XAxisPropertyChanged += (sender, e) =>
            {
                XAxisPropertyChangedEventHandler l_Handler = this.XAxisPropertyChanged;
                if (l_Handler != null) l_Handler(sender, e);
            };
            this.ChartData.YAxisPropertyChanged += (sender, e) =>
            {
                YAxisPropertyChangedEventHandler l_Handler = this.YAxisPropertyChanged;
                if (l_Handler != null) l_Handler(sender, e);
            };
            this.ChartData.SeriesPropertyChanged += (sender, e) =>
            {
                SeriesPropertyChangedEventHandler l_Handler = this.SeriesPropertyChanged;
                if (l_Handler != null) l_Handler(sender, e);
            };
            this.ChartData.Changed += (sender, e) => this.InvalidateVisual();
        }
        #endregion

        #region Property
        /// <summary>The data drawn.</summary>
        public TimeChartData ChartData { get; private set; }
        #endregion

        #region Event
        /// <summary>Raised after a colour of ChartData.ChartView changed.</summary>
        public event ChartPropertyChangedEventHandler ChartPropertyChanged;

        /// <summary>Raised after a property of ChartData.Cursors changed (by the program or by a click).</summary>
        public event CursorPropertyChangedEventHandler CursorPropertyChanged;

        /// <summary>Raised after a property of ChartData.XAxis changed.</summary>
        public event XAxisPropertyChangedEventHandler XAxisPropertyChanged;

        /// <summary>Raised after a property of ChartData.YAxis changed.</summary>
        public event YAxisPropertyChangedEventHandler YAxisPropertyChanged;

        /// <summary>Raised after a property of a series changed (Selected: when it became the selected one).</summary>
        public event SeriesPropertyChangedEventHandler SeriesPropertyChanged;

        /// <summary>Raised before a click changes a property of a series (its selection).</summary>
        public event SeriesPropertyChangeRequestEventHandler SeriesPropertyChangeRequest;

        /// <summary>Raised when a system key is pressed on the chart.</summary>
        public event SystemKeyPressedEventHandler SystemKeyPressed;

        /// <summary>Raised when the context menu asks for a function; the sender is the menu item.</summary>
        public event FunctionRequestEventHandler FunctionRequest;
        #endregion

        #region Drawing
        /// <summary>
        /// Draws the background, the panel with its grid and time scale line, the visible series and the visible cursors.
        /// </summary>
        protected override void OnRender(DrawingContext p_Context)
        {
            TimeChartData l_Data = this.ChartData;
            p_Context.DrawRectangle(new SolidColorBrush(l_Data.ChartView.BackgroundColor), null,
                new Rect(0, 0, this.ActualWidth, this.ActualHeight));

            Rect l_Panel = this.GetPanel();
            if (l_Panel.IsEmpty)
            {
                return;
            }
            p_Context.DrawRectangle(new SolidColorBrush(l_Data.ChartView.ChartPanelColor), null, l_Panel);
            p_Context.PushClip(new RectangleGeometry(l_Panel));

            // grid: a column line every grid's scale points, a line between grid rows
            Pen l_GridPen = new Pen(new SolidColorBrush(l_Data.ChartView.GridLineColor), 1.0);
            int l_GridData = l_Data.GridPointCount;
            // (left out where they would lie closer than 2 pixels)
            for (int l_Point = l_Data.ViewPosition - l_Data.ViewPosition % l_GridData;
                 l_GridData * this.ColumnWidth(l_Panel) >= 2.0 && l_Point <= l_Data.ViewPosition + l_Data.ViewCount; l_Point += l_GridData)
            {
                double l_X = this.PointToX(l_Point, l_Panel);
                p_Context.DrawLine(l_GridPen, new Point(l_X, l_Panel.Top), new Point(l_X, l_Panel.Bottom));
            }
            for (int l_Row = l_Data.ViewRow; this.RowHeight(l_Panel) >= 2.0 && l_Row <= l_Data.ViewRow + this.ViewRows; l_Row++)
            {
                double l_Y = this.RowToY(l_Row, l_Panel);
                p_Context.DrawLine(l_GridPen, new Point(l_Panel.Left, l_Y), new Point(l_Panel.Right, l_Y));
            }
            p_Context.DrawLine(new Pen(new SolidColorBrush(l_Data.ChartView.ScaleLineColor), 1.0),
                new Point(l_Panel.Left, l_Panel.Bottom - 0.5), new Point(l_Panel.Right, l_Panel.Bottom - 0.5));

            foreach (SeriesData l_Series in l_Data.Series.Where(x => x.Series.Visibled))
            {
                this.DrawSeries(p_Context, l_Series, l_Panel);
            }

            CursorDataProperty l_Cursors = l_Data.Cursors;
            if (l_Cursors.CursorVisibledT)
            {
                this.DrawCursor(p_Context, l_Cursors.CursorDataT, l_Cursors.CursorColorT, false, l_Panel);
            }
            if (l_Cursors.CursorVisibledA)
            {
                this.DrawCursor(p_Context, l_Cursors.CursorDataA, l_Cursors.CursorColorA, l_Cursors.CursorSelectedA || l_Cursors.SimultaneousSelection, l_Panel);
            }
            if (l_Cursors.CursorVisibledB)
            {
                this.DrawCursor(p_Context, l_Cursors.CursorDataB, l_Cursors.CursorColorB, l_Cursors.CursorSelectedB || l_Cursors.SimultaneousSelection, l_Panel);
            }
            p_Context.Pop();
        }

        /// <summary>
        /// Draws a series as a stepped line through its values in the view, in its band of grid rows.
        /// </summary>
        private void DrawSeries(DrawingContext p_Context, SeriesData p_Series, Rect p_Panel)
        {
            TimeChartData l_Data = this.ChartData;
            double l_Top = this.RowToY(p_Series.Series.ScaleMinGrid, p_Panel);
            double l_Bottom = this.RowToY(p_Series.Series.ScaleMaxGrid + 1, p_Panel);
            int l_First = l_Data.ViewPosition;
            int l_Last = l_Data.ViewPosition + l_Data.ViewCount;

            // the values in the view, with the one before it and the one after it
            List<Point> l_Points = new List<Point>();
            Point? l_Before = null;
            foreach (SeriesDataValue l_Value in p_Series.Values.Items)
            {
                int l_ScalePoint = l_Data.XAxis.ScalePointAt(l_Value.Time.Ticks / TICKS_PER_SCALE_UNIT);
                Point l_Point = new Point(this.PointToX(l_ScalePoint, p_Panel), ValueToY(p_Series.Series, l_Value.Value, l_Top, l_Bottom));
                if (l_ScalePoint < l_First)
                {
                    l_Before = l_Point;
                    continue;
                }
                if (l_Points.Count == 0 && l_Before.HasValue)
                {
                    l_Points.Add(l_Before.Value);
                }
                l_Points.Add(l_Point);
                if (l_ScalePoint > l_Last)
                {
                    break;
                }
            }
            if (l_Points.Count < 2)
            {
                return;
            }

            StreamGeometry l_Geometry = new StreamGeometry();
            using (StreamGeometryContext l_Figure = l_Geometry.Open())
            {
                l_Figure.BeginFigure(l_Points[0], false, false);
                for (int l_Index = 1; l_Index < l_Points.Count; l_Index++)
                {
                    // a value holds until the next one
                    l_Figure.LineTo(new Point(l_Points[l_Index].X, l_Points[l_Index - 1].Y), true, false);
                    l_Figure.LineTo(l_Points[l_Index], true, false);
                }
            }
            Pen l_Pen = new Pen(new SolidColorBrush(p_Series.Series.SeriesColor), p_Series.Series.Selected ? 2.0 : 1.0);
            p_Context.DrawGeometry(null, l_Pen, l_Geometry);
        }

        /// <summary>
        /// Draws a cursor as a line across the panel at its scale point; the selected one thicker.
        /// </summary>
        private void DrawCursor(DrawingContext p_Context, int p_Position, Color p_Color, bool p_Selected, Rect p_Panel)
        {
            double l_X = this.PointToX(p_Position, p_Panel);
            p_Context.DrawLine(new Pen(new SolidColorBrush(p_Color), p_Selected ? 2.0 : 1.0),
                new Point(l_X, p_Panel.Top), new Point(l_X, p_Panel.Bottom));
        }

        /// <summary>
        /// The height of a value in its band: a bit low or high, another value on the series' scale (kept within the band).
        /// </summary>
        private static double ValueToY(SeriesDataProperty p_Series, long p_Value, double p_Top, double p_Bottom)
        {
            double l_Height = p_Bottom - p_Top;
            if (p_Series.DataType == TimeChartData.DataTypes.Bit)
            {
                return (p_Value != 0) ? p_Top + l_Height * 0.1 : p_Bottom - l_Height * 0.1;
            }
            double l_Range = (double)p_Series.ScaleMaxValue - p_Series.ScaleMinValue;
            double l_Rate = (l_Range == 0) ? 0.5 : (p_Value - (double)p_Series.ScaleMinValue) / l_Range;
            l_Rate = Math.Max(0.0, Math.Min(1.0, l_Rate));
            return p_Bottom - l_Height * l_Rate;
        }
        #endregion

        #region Input
        /// <summary>
        /// Selects the series whose band was clicked and moves the selected cursor to the scale point clicked.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.Focus();
            Rect l_Panel = this.GetPanel();
            Point l_Position = e.GetPosition(this);
            if (l_Panel.IsEmpty || !l_Panel.Contains(l_Position))
            {
                return;
            }
            e.Handled = true;
            TimeChartData l_Data = this.ChartData;

            int l_Row = l_Data.ViewRow + (int)((l_Position.Y - l_Panel.Top) / this.RowHeight(l_Panel));
            SeriesData l_Series = l_Data.Series.FirstOrDefault(
                x => x.Series.Visibled && x.Series.ScaleMinGrid <= l_Row && l_Row <= x.Series.ScaleMaxGrid);
            if (l_Series != null && !l_Series.Series.Selected)
            {
                SeriesPropertyChangeRequestEventHandler l_Handler = this.SeriesPropertyChangeRequest;
                if (l_Handler != null)
                {
                    l_Handler(l_Series.Series, new SeriesPropertyChangeRequestEventArgs(TimeChartData.SeriesPropertyIndex.Selected));
                }
                l_Series.Series.Selected = true;
            }

            if (l_Data.XAxis.XAxisScaleTimes.Count == 0)
            {
                return;
            }
            int l_Point = l_Data.ClampScalePoint(l_Data.ViewPosition + (int)((l_Position.X - l_Panel.Left) / this.ColumnWidth(l_Panel)));
            CursorDataProperty l_Cursors = l_Data.Cursors;
            if (l_Cursors.SimultaneousSelection)
            {
                int l_Shift = l_Point - l_Cursors.CursorDataA;
                l_Data.SetCursorPosition(TimeChartData.TargetCursors.Cursor_A, l_Point);
                l_Data.SetCursorPosition(TimeChartData.TargetCursors.Cursor_B, l_Cursors.CursorDataB + l_Shift);
            }
            else if (l_Cursors.CursorSelectedA && l_Cursors.CursorVisibledA)
            {
                l_Data.SetCursorPosition(TimeChartData.TargetCursors.Cursor_A, l_Point);
            }
            else if (l_Cursors.CursorSelectedB && l_Cursors.CursorVisibledB)
            {
                l_Data.SetCursorPosition(TimeChartData.TargetCursors.Cursor_B, l_Point);
            }
        }

        /// <summary>
        /// Scrolls the time axis by a grid (with Shift the grid rows by one).
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            int l_Direction = (e.Delta > 0) ? -1 : 1;
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                this.ChartData.ScrollRows(l_Direction);
            }
            else
            {
                this.ChartData.SetViewPosition(this.ChartData.ViewPosition + l_Direction * this.ChartData.GridPointCount);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Tells SystemKeyPressed of a system key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.System)
            {
                SystemKeyPressedEventHandler l_Handler = this.SystemKeyPressed;
                if (l_Handler != null)
                {
                    l_Handler(this, new SystemKeyPressedEventArgs(e.SystemKey));
                }
            }
        }

        /// <summary>
        /// Fills the context menu with the axis and scale functions under the texts of the StringTable.
        /// </summary>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            StringTableProperty l_Texts = this.ChartData.StringTable;
            ItemCollection l_Items = this.ContextMenu.Items;
            l_Items.Clear();
            l_Items.Add(this.CreateMenuItem(l_Texts.ContextMenuXAxisExpand, RequestCommands.X_Expand));
            l_Items.Add(this.CreateMenuItem(l_Texts.ContextMenuXAxisReduce, RequestCommands.X_Reduce));
            l_Items.Add(this.CreateMenuItem(l_Texts.ContextMenuYAxisExpand, RequestCommands.Y_Expand));
            l_Items.Add(this.CreateMenuItem(l_Texts.ContextMenuYAxisReduce, RequestCommands.Y_Reduce));
            l_Items.Add(this.CreateMenuItem(l_Texts.ContextMenuWholeExpand, RequestCommands.Whole_Expand));
            l_Items.Add(this.CreateMenuItem(l_Texts.ContextMenuWholeReduce, RequestCommands.Whole_Reduce));
            MenuItem l_Scale = new MenuItem { Header = l_Texts.ContextMenuScale };
            l_Scale.Items.Add(this.CreateMenuItem(l_Texts.ContextMenuScaleExpand, RequestCommands.Scale_Expand));
            l_Scale.Items.Add(this.CreateMenuItem(l_Texts.ContextMenuScaleReduce, RequestCommands.Scale_Reduce));
            l_Scale.Items.Add(this.CreateMenuItem(l_Texts.ContextMenuScaleRaise, RequestCommands.Scale_Raise));
            l_Scale.Items.Add(this.CreateMenuItem(l_Texts.ContextMenuScaleLower, RequestCommands.Scale_Lower));
            l_Items.Add(l_Scale);
            base.OnContextMenuOpening(e);
        }

        /// <summary>
        /// A context menu item that raises FunctionRequest, with itself as the sender.
        /// </summary>
        private MenuItem CreateMenuItem(string p_Text, RequestCommands p_Command)
        {
            MenuItem l_Item = new MenuItem { Header = p_Text };
            l_Item.Click += (sender, e) =>
            {
                FunctionRequestEventHandler l_Handler = this.FunctionRequest;
                if (l_Handler != null)
                {
                    l_Handler(l_Item, new FunctionRequestEventArgs(p_Command));
                }
            };
            return l_Item;
        }
        #endregion

        #region Geometry
        /// <summary>The grid rows the view shows.</summary>
        private int ViewRows
        {
            get { return Math.Max(1, this.ChartData.YAxis.YAxisViewGridCount); }
        }

        /// <summary>The chart panel: the control less its margin; empty when there is no room.</summary>
        private Rect GetPanel()
        {
            double l_Width = this.ActualWidth - 2 * PANEL_MARGIN;
            double l_Height = this.ActualHeight - 2 * PANEL_MARGIN;
            return (l_Width > 0 && l_Height > 0) ? new Rect(PANEL_MARGIN, PANEL_MARGIN, l_Width, l_Height) : Rect.Empty;
        }

        private double ColumnWidth(Rect p_Panel)
        {
            return p_Panel.Width / this.ChartData.ViewCount;
        }

        private double RowHeight(Rect p_Panel)
        {
            return p_Panel.Height / this.ViewRows;
        }

        private double PointToX(int p_ScalePoint, Rect p_Panel)
        {
            return p_Panel.Left + (p_ScalePoint - this.ChartData.ViewPosition) * this.ColumnWidth(p_Panel);
        }

        private double RowToY(int p_Row, Rect p_Panel)
        {
            return p_Panel.Top + (p_Row - this.ChartData.ViewRow) * this.RowHeight(p_Panel);
        }
        #endregion
    }
}
