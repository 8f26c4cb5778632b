/*
 * Keeps a graph group's child elements in step with a sequence of graph properties. When the group
 * source changes, the sequence is passed to a list adapter whose factory is the subclass's
 * CreateGraph and whose target is Children. The group also exposes a graph count that descendant
 * elements inherit, and a row count derived from the chart's display range.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.WpfClient.Collections;
using System.Windows;
using ZallaRen.WpfClient.Controls.BarChart;

namespace ZallaRen.WpfClient.BarChart
{
	public abstract class GraphGroupWithChildGraphs : GraphGroup
	{
		public int RowCount
		{
			// The range is inclusive: a start of 3 and an end of 7 give 5 rows, and an end below
			// the start gives 0 instead of a negative count.
			get { return Math.Max(0, (int) GetValue(BarChartBase.DisplayRangeEndProperty) - (int) GetValue(BarChartBase.DisplayRangeStartProperty) + 1); }
		}

		/// <summary>
		/// The Inherits option lets child graphs in the element tree read this count without having
		/// it set on each of them.
		/// </summary>
		public static readonly DependencyProperty GraphCountProperty =
			DependencyProperty.RegisterAttached("GraphCount", typeof (int), typeof (GraphGroupWithChildGraphs),
			                                    new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.Inherits));

		public int GraphCount
		{
			get { return (int) GetValue(GraphCountProperty); }
			set { SetValue(GraphCountProperty, value); }
		}

		private readonly ObservableCollectionListAdapter<GraphProperties> m_graphAdapter;
		protected abstract Graph CreateGraph(GraphProperties graphProperties);

		protected GraphGroupWithChildGraphs()
		{
			m_graphAdapter = new ObservableCollectionListAdapter<GraphProperties>(CreateGraph)
			{
				Target = Children
			};
		}

		protected override void HandleGroupSourcePropertyChanged(IEnumerable<GraphProperties> newValue)
		{
			m_graphAdapter.Source = newValue;
		}
	}
}
