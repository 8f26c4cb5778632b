/*
 * Describes each bar chart graph group kind with fixed rules: how many series it accepts, its
 * legend behaviour, whether every series needs an observation, stacking, anchoring at the origin,
 * and whether only the first series sets the value scale. The constructor validates the series
 * range and the conflict between stacking and first-series scaling, then stores the values in
 * read-only properties. Instances are built once in a static dictionary keyed by
 * BarChartGraphGroupType and fetched by GroupInformationFromType. GroupInformationForColumn maps a
 * column type to the kinds it may hold, and ColumnInformation.GraphGroupTypes reads that mapping.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public sealed class GraphGroupInformation
	{
		public GraphGroupInformation(BarChartGraphGroupType type, string displayName, string description, int minimumRequiredSeries, int maximumAllowedSeries, bool hasOneLegendPerSubGraph, bool includeInLegend, bool requiresObservationForAllSeries, bool observationsAreStacked, bool anchoredToOrigin, bool useFirstSeriesForValueScale)
		{
			DisplayName = displayName ?? throw new ArgumentNullException(nameof(displayName));
			Description = description ?? throw new ArgumentNullException(nameof(description));
			// The bounds must satisfy 0 <= minimum <= maximum. Equal bounds are allowed: Bubble
			// and Range use 2 and 2 to demand exactly two series, while int.MaxValue leaves the
			// upper bound in effect open.
			if (minimumRequiredSeries < 0)
				throw new ArgumentOutOfRangeException(nameof(minimumRequiredSeries), minimumRequiredSeries, "Must be equal or greater than 0.");
			if (minimumRequiredSeries > maximumAllowedSeries)
				throw new ArgumentOutOfRangeException(nameof(minimumRequiredSeries), minimumRequiredSeries, "Must be less than or equal to maximumAllowedSeries.");
			// Stacked values and a first-series-only value scale exclude each other. StackedBar
			// sets only stacking and Bubble sets only the first-series flag, so both pass this
			// check.
			if (observationsAreStacked && useFirstSeriesForValueScale)
				throw new ArgumentException("A graph can't both have stacked values and only use the first series for values.", nameof(observationsAreStacked));
			GroupType = type;
			MinimumRequiredSeries = minimumRequiredSeries;
			MaximumAllowedSeries = maximumAllowedSeries;
			// The hasOneLegendPerSubGraph argument is exposed under the name IsLegendPerGraph.
			IsLegendPerGraph = hasOneLegendPerSubGraph;
			IncludeInLegend = includeInLegend;
			RequiresObservationForAllSeries = requiresObservationForAllSeries;
			ObservationsAreStacked = observationsAreStacked;
			AnchoredToOrigin = anchoredToOrigin;
			UseFirstSeriesForValueScale = useFirstSeriesForValueScale;
		}

		public BarChartGraphGroupType GroupType { get; }

		public string DisplayName { get; }

		public string Description { get; }

		public int MinimumRequiredSeries { get; }

		public int MaximumAllowedSeries { get; }

		public bool IsLegendPerGraph { get; }

		public bool IncludeInLegend { get; }

		public bool RequiresObservationForAllSeries { get; }

		public bool ObservationsAreStacked { get; }

		public bool AnchoredToOrigin { get; }

		public bool UseFirstSeriesForValueScale { get; }

		#region Static Properties and Methods

		/// <summary>
		/// After the series bounds, the flags are in this order: legend per sub-graph, include in
		/// legend, requires all observations, stacked, anchored to origin, first series for scale.
		/// For example, Pie takes 1 to 2 series and sets only the include-in-legend flag. Text is
		/// the only kind left out of the legend, and Bar and StackedBar are the only kinds anchored
		/// to the origin. A constructor exception here would surface as a
		/// TypeInitializationException on first use of the class.
		/// </summary>
		private static readonly IDictionary<BarChartGraphGroupType, GraphGroupInformation> GroupInformationInstances = new Dictionary<BarChartGraphGroupType, GraphGroupInformation>
		{
			[BarChartGraphGroupType.Text] = new GraphGroupInformation(BarChartGraphGroupType.Text, "Text", "Add the selected input series to the current text column.", 0, int.MaxValue, true, false, false, false, false, false),
			[BarChartGraphGroupType.Bar] = new GraphGroupInformation(BarChartGraphGroupType.Bar, "Bar", "Add a new bar group with the selected input series to the current graph column.\nMultiple series will be drawn as bars.", 0, int.MaxValue, true, true, false, false, true, false),
			[BarChartGraphGroupType.StackedBar] = new GraphGroupInformation(BarChartGraphGroupType.StackedBar, "Stacked bar", "Add a new stacked bar group with the selected input series to the current graph column.\nMultiple series will be drawn as stacked bars.", 0, int.MaxValue, true, true, false, true, true, false),
			[BarChartGraphGroupType.Line] = new GraphGroupInformation(BarChartGraphGroupType.Line, "Line", "Add a new line group with the selected input series to the current graph column.\nA line graph draws lines between the values of the series.", 0, int.MaxValue, true, true, false, false, false, false),
			[BarChartGraphGroupType.Marker] = new GraphGroupInformation(BarChartGraphGroupType.Marker, "Marker", "Add a new marker group with the selected input series to the current graph column.\nA marker graph draws markers at the values of the series.", 0, int.MaxValue, true, true, false, false, false, false),
			[BarChartGraphGroupType.Bubble] = new GraphGroupInformation(BarChartGraphGroupType.Bubble, "Bubble", "Add a new bubble group with the selected input series to the current graph column.\nA bubble graph draws bubbles at the values of the series.", 2, 2, false, true, true, false, false, true),
			[BarChartGraphGroupType.Range] = new GraphGroupInformation(BarChartGraphGroupType.Range, "Range", "Add a new range group with the selected input series to the current graph column.\nA range graph draws a bar between the values of the series.", 2, 2, false, true, true, false, false, false),
			[BarChartGraphGroupType.Pie] = new GraphGroupInformation(BarChartGraphGroupType.Pie, "Pie", "Add a new pie symbol with the selected input series to the current symbol column.", 1, 2, false, true, false, false, false, false)
		};

		/// <summary>
		/// Every BarChartGraphGroupType member has an entry; an unlisted value would make the
		/// dictionary indexer throw KeyNotFoundException.
		/// </summary>
		public static GraphGroupInformation GroupInformationFromType(BarChartGraphGroupType graphGroupType) => GroupInformationInstances[graphGroupType];

		/// <summary>
		/// Builds a new array on each call. Graph columns allow six kinds, Text columns allow only
		/// Text, and Symbol columns allow only Pie, which no other column type offers.
		/// </summary>
		public static IEnumerable<GraphGroupInformation> GroupInformationForColumn(ColumnType columnType)
		{
			switch (columnType)
			{
				case ColumnType.Text:
					return new[]
					{
						GroupInformationFromType(BarChartGraphGroupType.Text)
					};
				case ColumnType.Graph:
					return new[]
					{
						GroupInformationFromType(BarChartGraphGroupType.Bar),
						GroupInformationFromType(BarChartGraphGroupType.StackedBar),
						GroupInformationFromType(BarChartGraphGroupType.Line),
						GroupInformationFromType(BarChartGraphGroupType.Marker),
						GroupInformationFromType(BarChartGraphGroupType.Bubble),
						GroupInformationFromType(BarChartGraphGroupType.Range)
					};
				case ColumnType.Symbol:
					return new[]
					{
						GroupInformationFromType(BarChartGraphGroupType.Pie),
					};
				// Reached only by a ColumnType value other than Text, Graph or Symbol, such as one
				// cast from an integer.
				default:
					throw new ArgumentOutOfRangeException(nameof(columnType), columnType, "Unknown column type.");
			}
		}

		#endregion
	}
}
