// Stand-in for CMTimeChartComponent (not served here): written from its callers in CMTimeChart.
// The texts of the chart view's context menu and labels, set by the host in its language.
namespace TimeChartComponent
{
    /// <summary>
    /// The texts of the view: its context menu shows the axis and scale items under their texts here.
    /// </summary>
    public class StringTableProperty
    {
        #region Context menu: grids, axes, scale
        /// <summary>"Show grids".</summary>
        public string ContextMenuGrids { get; set; }

        /// <summary>Time axis: expand.</summary>
        public string ContextMenuXAxisExpand { get; set; }

        /// <summary>Time axis: reduce.</summary>
        public string ContextMenuXAxisReduce { get; set; }

        /// <summary>Value axis: expand.</summary>
        public string ContextMenuYAxisExpand { get; set; }

        /// <summary>Value axis: reduce.</summary>
        public string ContextMenuYAxisReduce { get; set; }

        /// <summary>Both axes: expand.</summary>
        public string ContextMenuWholeExpand { get; set; }

        /// <summary>Both axes: reduce.</summary>
        public string ContextMenuWholeReduce { get; set; }

        /// <summary>The scale submenu.</summary>
        public string ContextMenuScale { get; set; }

        /// <summary>Scale: expand.</summary>
        public string ContextMenuScaleExpand { get; set; }

        /// <summary>Scale: reduce.</summary>
        public string ContextMenuScaleReduce { get; set; }

        /// <summary>Scale: raise.</summary>
        public string ContextMenuScaleRaise { get; set; }

        /// <summary>Scale: lower.</summary>
        public string ContextMenuScaleLower { get; set; }
        #endregion

        #region Context menu: cursors
        /// <summary>"Show cursor".</summary>
        public string ContextMenuVisible { get; set; }

        /// <summary>"Show cursor A".</summary>
        public string ContextMenuVisibleCursorA { get; set; }

        /// <summary>"Show cursor B".</summary>
        public string ContextMenuVisibleCursorB { get; set; }

        /// <summary>"Show cursor T".</summary>
        public string ContextMenuVisibleCursorT { get; set; }

        /// <summary>"Select cursor".</summary>
        public string ContextMenuSelect { get; set; }

        /// <summary>"Select cursor A".</summary>
        public string ContextMenuSelectCursorA { get; set; }

        /// <summary>"Select cursor B".</summary>
        public string ContextMenuSelectCursorB { get; set; }

        /// <summary>"Select cursors A and B together".</summary>
        public string ContextMenuSimultaneousSelection { get; set; }

        /// <summary>"Move to cursor".</summary>
        public string ContextMenuMoveTo { get; set; }

        /// <summary>"Move to cursor A".</summary>
        public string ContextMenuMoveToCursorA { get; set; }

        /// <summary>"Move to cursor B".</summary>
        public string ContextMenuMoveToCursorB { get; set; }

        /// <summary>"Move to cursor T".</summary>
        public string ContextMenuMoveToCursorT { get; set; }

        /// <summary>"Move to the start".</summary>
        public string ContextMenuMoveToTop { get; set; }

        /// <summary>"Move to the end".</summary>
        public string ContextMenuMoveToEnd { get; set; }

        /// <summary>"Move here".</summary>
        public string ContextMenuMoveHere { get; set; }

        /// <summary>"Move cursor A here".</summary>
        public string ContextMenuMoveCursorA { get; set; }

        /// <summary>"Move cursor B here".</summary>
        public string ContextMenuMoveCursorB { get; set; }
        #endregion

        #region Labels
        /// <summary>"Sampling interval".</summary>
        public string LabelSamplingInterval { get; set; }

        /// <summary>"Sample number".</summary>
        public string ComboSampleNumber { get; set; }

        /// <summary>"Every 1 ms".</summary>
        public string ComboElapsedTimesMillisecond { get; set; }

        /// <summary>"Every 1 s".</summary>
        public string ComboElapsedTimesSecond { get; set; }

        /// <summary>"Every 1 minute".</summary>
        public string ComboElapsedTimesMinutes { get; set; }

        /// <summary>"Every 1 hour".</summary>
        public string ComboElapsedTimesHour { get; set; }
        #endregion
    }
}
