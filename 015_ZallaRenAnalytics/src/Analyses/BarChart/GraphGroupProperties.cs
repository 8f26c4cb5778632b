/*
 * Describes a bar chart graph group. It extends GraphProperties with a graph type, two margins and
 * a collection of child GraphProperties channels, and derives GroupInformation from the type on
 * each read.
 */
using ZallaRen.Common.Extensions;
namespace ZallaRen.Analytics.Analyses.BarChart
{
    using System.Collections.ObjectModel;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class GraphGroupProperties :GraphProperties
    {
        private BarChartGraphGroupType m_graphType;

        private double m_graphMargin;
        private double m_groupMargin;

        public GraphGroupProperties()
        {
            this.Channels = new ObservableCollection<GraphProperties>();
        }

        /// <summary>
        /// There is no backing field: each read calls GroupInformationFromType with the current
        /// GraphType, so the value is recomputed from the type every time.
        /// </summary>
        public GraphGroupInformation GroupInformation
        {
            get
            {
                return GraphGroupInformation.GroupInformationFromType(this.GraphType);
            }
        }

        #region graph group properties

        [ManuscriptProperty("Graph type", Default = BarChartGraphGroupType.Bar)]
        public BarChartGraphGroupType GraphType
        {
            get { return this.m_graphType; }
            set { this.UpdateProperty(ref this.m_graphType, value); }
        }

        [ManuscriptProperty("Graph margin", Default = double.NaN)]
        public double GraphMargin
        {
            get { return this.m_graphMargin; }
            // The change check uses DoubleExtension.IsEqualValue instead of the default
            // comparison. The default value here is NaN, and NaN == NaN is false under the ==
            // operator.
            set { this.UpdateProperty(ref this.m_graphMargin, value, DoubleExtension.IsEqualValue); }
        }

        [ManuscriptProperty("Group margin", Default = double.NaN)]
        public double GroupMargin
        {
            get { return this.m_groupMargin; }
            set { this.UpdateProperty(ref this.m_groupMargin, value, DoubleExtension.IsEqualValue); }
        }

        #endregion graph group properties

        #region channel properties

        [ManuscriptChannelsProperty]
        public ObservableCollection<GraphProperties> Channels { get; protected set; }

        #endregion channel properties
    }
}
