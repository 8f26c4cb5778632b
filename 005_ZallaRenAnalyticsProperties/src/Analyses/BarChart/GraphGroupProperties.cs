/*
 * Declares the bar-chart group record: a graph type, two margins that default to NaN, and an
 * observable list of child channel records. Every stored setter goes through UpdateProperty.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    public partial class GraphGroupProperties : GraphProperties
    {
        // MARK: Public

        // MARK: Stored Properties
        [ManuscriptProperty("Graph type", Default = BarChartGraphGroupType.Bar)]
        public BarChartGraphGroupType GraphType
        {
            get => m_graphType;
            set => UpdateProperty(ref m_graphType, value);
        }

        [ManuscriptProperty("Graph margin", Default = double.NaN)]
        public double GraphMargin
        {
            get => m_graphMargin;
            // Change detection uses DoubleExtension.IsEqualValue instead of default equality;
            // GroupMargin uses the same comparer.
            set => UpdateProperty(ref m_graphMargin, value, DoubleExtension.IsEqualValue);
        }

        [ManuscriptProperty("Group margin", Default = double.NaN)]
        public double GroupMargin
        {
            get => m_groupMargin;
            set => UpdateProperty(ref m_groupMargin, value, DoubleExtension.IsEqualValue);
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<GraphProperties> Channels { get; protected init; } = new ObservableCollection<GraphProperties>();

        // MARK: Computed Properties
        public GraphGroupInformation GroupInformation => GraphGroupInformation.GroupInformationFromType(GraphType);

        // MARK: Private

        // MARK: Stored Properties
        private BarChartGraphGroupType m_graphType;
        private double m_graphMargin;
        private double m_groupMargin;
    }
}
