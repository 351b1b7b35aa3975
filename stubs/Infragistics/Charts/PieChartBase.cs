// Stand-in for Infragistics WPF (not served here): written from its callers in the source fragment 001 (XamPieChart).
// The pie charts' base: the chart (the model) creates its view once, when it is created.
using System.Windows.Controls;

namespace Infragistics.Controls.Charts
{
    /// <summary>
    /// Base of the pie charts: a control with a view that the derived chart creates.
    /// </summary>
    public abstract class PieChartBase : Control
    {
        /// <summary>
        /// Creates the chart and its view.
        /// </summary>
        protected PieChartBase()
        {
            PieChartBaseView view = this.CreateView();
            this.View = view;
            this.OnViewCreated(view);
        }

        #region Property
        /// <summary>The chart's view.</summary>
        internal PieChartBaseView View { get; private set; }
        #endregion

        #region Method
        /// <summary>
        /// Creates the view of the chart (each chart its own kind).
        /// </summary>
        internal abstract PieChartBaseView CreateView();

        /// <summary>
        /// The view was created (a derived chart keeps its own typed reference).
        /// </summary>
        internal virtual void OnViewCreated(PieChartBaseView p_view)
        {
        }
        #endregion
    }

    /// <summary>
    /// The view of a pie chart, bound to its chart (the model).
    /// </summary>
    internal class PieChartBaseView
    {
        /// <summary>
        /// Creates the view of p_model.
        /// </summary>
        public PieChartBaseView(PieChartBase p_model)
        {
            this.Model = p_model;
        }

        /// <summary>The chart shown.</summary>
        internal PieChartBase Model { get; private set; }
    }
}
