/*
 * Pairs a graph style source value and its description with the bar chart view passed in at
 * construction and a graph template. Replacing the template raises change notification through
 * UpdateProperty, while the view reference cannot change after construction.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.WpfClient.BarChart
{
	public sealed class GraphStyleSourceViewModel : ValueDescription<GraphStyleSource>
	{
		public GraphStyleSourceViewModel(GraphStyleSource value, string description, BarChartViewProperties barChartView) : base(value, description)
		{
			BarChartView = barChartView;
		}

		private GraphTemplateProperties m_template;
		public GraphTemplateProperties Template
		{
			get { return m_template; }
			set { UpdateProperty(ref m_template, value); }
		}

		public BarChartViewProperties BarChartView { get; }
	}
}
