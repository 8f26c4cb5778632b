/*
 * Holds the settings for a group of bar chart graphs: the group's graph type, a graph margin and a
 * group margin, and the child graphs it holds as channels.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.BarChart;
using ZallaRen.Utilities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
	public class GraphGroupProperties : GraphProperties
	{
		private BarChartGraphGroupType m_graphType;
		private double m_graphMargin;
		private double m_groupMargin;

		/// <summary>
		/// Channels starts as an empty collection, so it is never null after construction. Its
		/// setter is protected, so only subclasses can replace it.
		/// </summary>
		public GraphGroupProperties()
			: base()
		{
			this.Channels = new ObservableCollection<GraphProperties>();
		}

		/// <summary>
		/// This value is recomputed from GraphType on every read and never cached.
		/// </summary>
		public GraphGroupInformation GroupInformation
		{
			get { return GraphGroupInformation.GroupInformationFromType(this.GraphType); }
		}

		[ManuscriptProperty("Graph type", Default = BarChartGraphGroupType.Stacked)]
		public BarChartGraphGroupType GraphType
		{
			get { return this.m_graphType; }
			set { this.UpdateProperty(ref this.m_graphType, value); }
		}

		[ManuscriptProperty("Graph margin", Default=double.NaN)]
		public double GraphMargin
		{
			get { return this.m_graphMargin; }
			// The default is NaN, which never equals itself under ==, so the comparison is handed
			// to DoubleExtension.IsEqualValue.
			set { this.UpdateProperty(ref this.m_graphMargin, value, DoubleExtension.IsEqualValue); }
		}

		[ManuscriptProperty("Group margin", Default=double.NaN)]
		public double GroupMargin
		{
			get { return this.m_groupMargin; }
			set { this.UpdateProperty(ref this.m_groupMargin, value, DoubleExtension.IsEqualValue); }
		}

		/// <summary>
		/// The channels hold GraphProperties, and this class derives from GraphProperties, so a
		/// group can contain other groups.
		/// </summary>
		[ManuscriptChannelsProperty]
		public ObservableCollection<GraphProperties> Channels { get; protected set; }
	}
}
