// Stand-in for CMTimeChartComponent (not served here): written from its callers in CMTimeChart.
// The events of the chart's view: what changed, and the functions it asks its host for.
using System;
using System.Windows.Input;

namespace TimeChartComponent
{
    /// <summary>The functions the view's context menu asks its host for.</summary>
    public enum RequestCommands
    {
        /// <summary>Value axis: expand (fewer grid rows shown).</summary>
        Y_Expand,

        /// <summary>Value axis: reduce (more grid rows shown).</summary>
        Y_Reduce,

        /// <summary>Time axis: expand (fewer grids shown).</summary>
        X_Expand,

        /// <summary>Time axis: reduce (more grids shown).</summary>
        X_Reduce,

        /// <summary>Both axes: expand.</summary>
        Whole_Expand,

        /// <summary>Both axes: reduce.</summary>
        Whole_Reduce,

        /// <summary>Scale of the selected series: expand.</summary>
        Scale_Expand,

        /// <summary>Scale of the selected series: reduce.</summary>
        Scale_Reduce,

        /// <summary>Scale of the selected series: raise.</summary>
        Scale_Raise,

        /// <summary>Scale of the selected series: lower.</summary>
        Scale_Lower,

        /// <summary>Time scale: expand.</summary>
        Time_Scale_Expand,

        /// <summary>Time scale: reduce.</summary>
        Time_Scale_Reduce,
    }

    /// <summary>Which colour of the view changed.</summary>
    public class ChartPropertyChangedEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public ChartPropertyChangedEventArgs(TimeChartData.ChartViewPropertyIndex p_PropertyIndex)
        {
            this.PropertyIndex = p_PropertyIndex;
        }

        /// <summary>The property that changed.</summary>
        public TimeChartData.ChartViewPropertyIndex PropertyIndex { get; private set; }
    }

    /// <summary>Which property of the cursors changed.</summary>
    public class CursorPropertyChangedEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public CursorPropertyChangedEventArgs(TimeChartData.CursorPropertyIndex p_PropertyIndex)
        {
            this.PropertyIndex = p_PropertyIndex;
        }

        /// <summary>The property that changed.</summary>
        public TimeChartData.CursorPropertyIndex PropertyIndex { get; private set; }
    }

    /// <summary>Which property of the time axis changed.</summary>
    public class XAxisPropertyChangedEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public XAxisPropertyChangedEventArgs(TimeChartData.XAxisPropertyIndex p_PropertyIndex)
        {
            this.PropertyIndex = p_PropertyIndex;
        }

        /// <summary>The property that changed.</summary>
        public TimeChartData.XAxisPropertyIndex PropertyIndex { get; private set; }
    }

    /// <summary>Which property of the value axis changed.</summary>
    public class YAxisPropertyChangedEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public YAxisPropertyChangedEventArgs(TimeChartData.YAxisPropertyIndex p_PropertyIndex)
        {
            this.PropertyIndex = p_PropertyIndex;
        }

        /// <summary>The property that changed.</summary>
        public TimeChartData.YAxisPropertyIndex PropertyIndex { get; private set; }
    }

    /// <summary>Which property of a series changed.</summary>
    public class SeriesPropertyChangedEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public SeriesPropertyChangedEventArgs(TimeChartData.SeriesPropertyIndex p_PropertyIndex)
        {
            this.PropertyIndex = p_PropertyIndex;
        }

        /// <summary>The property that changed.</summary>
        public TimeChartData.SeriesPropertyIndex PropertyIndex { get; private set; }
    }

    /// <summary>Which property of a series the view is about to change on the user's input.</summary>
    public class SeriesPropertyChangeRequestEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public SeriesPropertyChangeRequestEventArgs(TimeChartData.SeriesPropertyIndex p_PropertyIndex)
        {
            this.PropertyIndex = p_PropertyIndex;
        }

        /// <summary>The property to be changed.</summary>
        public TimeChartData.SeriesPropertyIndex PropertyIndex { get; private set; }
    }

    /// <summary>The system key (Alt, F10 and keys held with Alt) pressed on the view.</summary>
    public class SystemKeyPressedEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public SystemKeyPressedEventArgs(Key p_Key)
        {
            this.Key = p_Key;
        }

        /// <summary>The key.</summary>
        public Key Key { get; private set; }
    }

    /// <summary>The function the view asks its host for.</summary>
    public class FunctionRequestEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public FunctionRequestEventArgs(RequestCommands p_Command)
        {
            this.Command = p_Command;
        }

        /// <summary>The function.</summary>
        public RequestCommands Command { get; private set; }
    }

    /// <summary>Handles TimeChartView.ChartPropertyChanged.</summary>
    public delegate void ChartPropertyChangedEventHandler(ChartDataProperty sender, ChartPropertyChangedEventArgs e);

    /// <summary>Handles TimeChartView.CursorPropertyChanged.</summary>
    public delegate void CursorPropertyChangedEventHandler(CursorDataProperty sender, CursorPropertyChangedEventArgs e);

    /// <summary>Handles TimeChartView.XAxisPropertyChanged.</summary>
    public delegate void XAxisPropertyChangedEventHandler(XAxisDataProperty sender, XAxisPropertyChangedEventArgs e);

    /// <summary>Handles TimeChartView.YAxisPropertyChanged.</summary>
    public delegate void YAxisPropertyChangedEventHandler(YAxisDataProperty sender, YAxisPropertyChangedEventArgs e);

    /// <summary>Handles TimeChartView.SeriesPropertyChanged.</summary>
    public delegate void SeriesPropertyChangedEventHandler(SeriesDataProperty sender, SeriesPropertyChangedEventArgs e);

    /// <summary>Handles TimeChartView.SeriesPropertyChangeRequest.</summary>
    public delegate void SeriesPropertyChangeRequestEventHandler(SeriesDataProperty sender, SeriesPropertyChangeRequestEventArgs e);

    /// <summary>Handles TimeChartView.SystemKeyPressed.</summary>
    public delegate void SystemKeyPressedEventHandler(object sender, SystemKeyPressedEventArgs e);

    /// <summary>Handles TimeChartView.FunctionRequest.</summary>
    public delegate void FunctionRequestEventHandler(object sender, FunctionRequestEventArgs e);
}
