// Stand-in for CMTimeChartComponent (not served here): written from its callers in CMTimeChart.
// The cursors A, B and T of the chart: positions, colours, visibility and selection.
using System.Windows.Media;

namespace TimeChartComponent
{
    /// <summary>
    /// The cursors A and B (moved by a click on the chart) and T (the trigger line); each change raises the view's CursorPropertyChanged.
    /// A position is the index of a scale point of the time axis.
    /// </summary>
    public class CursorDataProperty
    {
        #region Field
        private readonly TimeChartData m_Owner;
        private int m_CursorDataA;
        private int m_CursorDataB;
        private int m_CursorDataT;
        private Color m_CursorColorA = Colors.Magenta;
        private Color m_CursorColorB = Colors.LightSkyBlue;
        private Color m_CursorColorT = Colors.White;
        private bool m_CursorVisibledA = true;
        private bool m_CursorVisibledB = true;
        private bool m_CursorVisibledT = true;
        private bool m_CursorSelectedA = true;
        private bool m_CursorSelectedB;
        private bool m_SimultaneousSelection;
        #endregion

        internal CursorDataProperty(TimeChartData p_Owner)
        {
            m_Owner = p_Owner;
        }

        #region Property
        /// <summary>The position of cursor A.</summary>
        public int CursorDataA
        {
            get { return m_CursorDataA; }
            set { if (m_CursorDataA != value) { m_CursorDataA = value; this.Raise(TimeChartData.CursorPropertyIndex.CursorA); } }
        }

        /// <summary>The position of cursor B.</summary>
        public int CursorDataB
        {
            get { return m_CursorDataB; }
            set { if (m_CursorDataB != value) { m_CursorDataB = value; this.Raise(TimeChartData.CursorPropertyIndex.CursorB); } }
        }

        /// <summary>The position of cursor T.</summary>
        public int CursorDataT
        {
            get { return m_CursorDataT; }
            set { if (m_CursorDataT != value) { m_CursorDataT = value; this.Raise(TimeChartData.CursorPropertyIndex.CursorT); } }
        }

        /// <summary>The colour of cursor A.</summary>
        public Color CursorColorA
        {
            get { return m_CursorColorA; }
            set { if (m_CursorColorA != value) { m_CursorColorA = value; this.Raise(TimeChartData.CursorPropertyIndex.CursorColorA); } }
        }

        /// <summary>The colour of cursor B.</summary>
        public Color CursorColorB
        {
            get { return m_CursorColorB; }
            set { if (m_CursorColorB != value) { m_CursorColorB = value; this.Raise(TimeChartData.CursorPropertyIndex.CursorColorB); } }
        }

        /// <summary>The colour of cursor T.</summary>
        public Color CursorColorT
        {
            get { return m_CursorColorT; }
            set { if (m_CursorColorT != value) { m_CursorColorT = value; this.Raise(TimeChartData.CursorPropertyIndex.CursorColorT); } }
        }

        /// <summary>Whether cursor A is shown (a hidden cursor is not moved by a click).</summary>
        public bool CursorVisibledA
        {
            get { return m_CursorVisibledA; }
            set { if (m_CursorVisibledA != value) { m_CursorVisibledA = value; this.Raise(TimeChartData.CursorPropertyIndex.CursorVisibledA); } }
        }

        /// <summary>Whether cursor B is shown.</summary>
        public bool CursorVisibledB
        {
            get { return m_CursorVisibledB; }
            set { if (m_CursorVisibledB != value) { m_CursorVisibledB = value; this.Raise(TimeChartData.CursorPropertyIndex.CursorVisibledB); } }
        }

        /// <summary>Whether cursor T is shown.</summary>
        public bool CursorVisibledT
        {
            get { return m_CursorVisibledT; }
            set { if (m_CursorVisibledT != value) { m_CursorVisibledT = value; this.Raise(TimeChartData.CursorPropertyIndex.CursorVisibledT); } }
        }

        /// <summary>Whether cursor A is the one a click moves (drawn thicker).</summary>
        public bool CursorSelectedA
        {
            get { return m_CursorSelectedA; }
            set { if (m_CursorSelectedA != value) { m_CursorSelectedA = value; this.Raise(TimeChartData.CursorPropertyIndex.CursorSelectedA); } }
        }

        /// <summary>Whether cursor B is the one a click moves (drawn thicker).</summary>
        public bool CursorSelectedB
        {
            get { return m_CursorSelectedB; }
            set { if (m_CursorSelectedB != value) { m_CursorSelectedB = value; this.Raise(TimeChartData.CursorPropertyIndex.CursorSelectedB); } }
        }

        /// <summary>Whether A and B are selected together: a click moves A there and B by as much.</summary>
        public bool SimultaneousSelection
        {
            get { return m_SimultaneousSelection; }
            set { if (m_SimultaneousSelection != value) { m_SimultaneousSelection = value; this.Raise(TimeChartData.CursorPropertyIndex.SimultaneousSelection); } }
        }
        #endregion

        private void Raise(TimeChartData.CursorPropertyIndex p_Index)
        {
            m_Owner.OnCursorPropertyChanged(this, p_Index);
        }
    }
}
