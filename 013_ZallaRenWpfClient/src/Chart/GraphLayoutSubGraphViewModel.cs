namespace ZallaRen.WpfClient.Chart
{
    using ZallaRen.WpfClient.ChartCommon;
    using ZallaRen.WpfClient.ViewModels;

    /// <summary>
    /// Provides a view model for the GraphLayoutSubGraph.
    /// </summary>
    public class GraphLayoutSubGraphViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for GlobalSeriesIndex, the sub-graph's position among all plotted series.
        /// </summary>
        int m_globalSeriesIndex;

        /// <summary>
        /// Initializes a new instance of the GraphLayoutSubGraphViewModel class.
        /// </summary>
        public GraphLayoutSubGraphViewModel(GraphLayoutGroupViewModel parent, GraphLayoutInput input, TimeChartSubGraphViewProperties subGraph)
        {
            // These three properties are get-only, so they stay fixed for the object's lifetime;
            // arguments are stored unchecked, nulls included.
            Parent = parent;
            Input = input;
            SubGraph = subGraph;
        }

        /// <summary>
        /// Gets the parent whihc this child is attached to.
        /// </summary>
        public GraphLayoutGroupViewModel Parent { get; }

        /// <summary>
        /// Gets the input.
        /// </summary>
        public GraphLayoutInput Input { get; }

        /// <summary>
        /// Gets the sub graph.
        /// </summary>
        public TimeChartSubGraphViewProperties SubGraph { get; }

        /// <summary>
        /// Gets or sets the global series index.
        /// </summary>
        public int GlobalSeriesIndex
        {
            get
            {
                return m_globalSeriesIndex;
            }

            set
            {
                // The field is passed by reference so UpdateProperty in ViewModelBase does the
                // storing; assigning it directly would skip any change notification that method
                // raises.
                UpdateProperty(ref m_globalSeriesIndex, value);
            }
        }
    }
}
