using ZallaRen.Common.Entities;
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    using ZallaRen.DataSeries;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// This class contains information about a graph group type.
    /// </summary>
    public sealed class GraphGroupInformation
    {
        /// <summary>
        /// Delegate picked per graph type in the table below; it receives horizontal log, vertical
        /// log, include negatives and the input series, in that order, and returns an inclusive
        /// index range.
        /// </summary>
        private readonly Func<bool, bool, bool, Series[], (int Start, int End)> m_determineDataRange;

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphGroupInformation" /> class.
        /// </summary>
        /// <param name="type">The graph group type.</param>
        /// <param name="displayName">The group display name.</param>
        /// <param name="description">A description of the group.</param>
        /// <param name="minimumRequiredSeries">The minimum number of series input to this graph type.</param>
        /// <param name="maximumAllowedSeries">The maximum number of series input to this graph type.</param>
        /// <param name="hasOneLegendPerSubGraph">if set to <c>true</c> this graph type has one legend per sub-graph instead of the normal one legend per graph group.</param>
        /// <param name="alternateScaleIsSetPerGroup">if set to <c>true</c> then the alternate scale visibility if set for the entire group. If set to <c>false</c>, it is set per sub-graph.</param>
        /// <param name="generateValueLabels">if set to <c>true</c> a value label element will be generated for the graph.</param>
        /// <param name="determineDataRange">Method used to determine the data range for the graph group.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="displayName"/> or <paramref name="description"/> is null</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when <paramref name="minimumRequiredSeries"/> is less than zero, or larger than <paramref name="maximumAllowedSeries"/>.</exception>
        public GraphGroupInformation(
            GraphGroupType type,
            string displayName,
            string description,
            int minimumRequiredSeries,
            int maximumAllowedSeries,
            bool hasOneLegendPerSubGraph,
            bool alternateScaleIsSetPerGroup,
            bool generateValueLabels,
            Func<bool, bool, bool, Series[], (int Start, int End)> determineDataRange)
        {
            // Nulls are rejected before the range checks, so a null name is reported even when the
            // series counts are also invalid.
            this.DisplayName = displayName ?? throw new ArgumentNullException(nameof(displayName));
            this.Description = description ?? throw new ArgumentNullException(nameof(description));

            // Zero is allowed and is used by the open-ended types in the table, which pair 0 with
            // int.MaxValue.
            if (minimumRequiredSeries < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(minimumRequiredSeries), minimumRequiredSeries, "Must be equal or greater than 0.");
            }
            // No separate check on maximumAllowedSeries is needed: once the minimum is at least 0,
            // a maximum below the minimum fails here.
            if (minimumRequiredSeries > maximumAllowedSeries)
            {
                throw new ArgumentOutOfRangeException(nameof(minimumRequiredSeries), minimumRequiredSeries, "Must be less than or equal to maximumAllowedSeries.");
            }

            this.GroupType = type;
            this.MinimumRequiredSeries = minimumRequiredSeries;
            this.MaximumAllowedSeries = maximumAllowedSeries;
            this.HasOneLegendPerSubGraph = hasOneLegendPerSubGraph;
            this.AlternateScaleIsSetPerGroup = alternateScaleIsSetPerGroup;
            this.GenerateValueLabels = generateValueLabels;
            // Checked last, so a null delegate is only reported after the other arguments have
            // passed.
            this.m_determineDataRange = determineDataRange ?? throw new ArgumentNullException(nameof(determineDataRange));
        }

        /// <summary>
        /// Gets a value indicating whether this graph group type has one legend per sub-graph instead of the normal one legend per graph group.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this graph group type has one legend per sub-graph; otherwise, <c>false</c>.
        /// </value>
        public bool HasOneLegendPerSubGraph { get; }

        /// <summary>
        /// Gets a value indicating whether the alternate scale visibility if set for the entire group. If set to <c>false</c>, it is set per sub-graph.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [alternate scale is set per group]; otherwise, <c>false</c>.
        /// </value>
        public bool AlternateScaleIsSetPerGroup { get; }

        /// <summary>
        /// Gets the type of graph.
        /// </summary>
        /// <value>
        /// The graph group type.
        /// </value>
        public GraphGroupType GroupType { get; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; }

        /// <summary>
        /// Gets the minimum required series.
        /// </summary>
        /// <value>
        /// The minimum required series.
        /// </value>
        public int MinimumRequiredSeries { get; }

        /// <summary>
        /// Gets the maximum allowed series.
        /// </summary>
        /// <value>
        /// The maximum allowed series.
        /// </value>
        public int MaximumAllowedSeries { get; }

        /// <summary>
        /// Gets a value indicating whether [generate value labels].
        /// </summary>
        /// <value>
        /// <c>true</c> if [generate value labels]; otherwise, <c>false</c>.
        /// </value>
        public bool GenerateValueLabels { get; }

        /// <summary>
        /// Determines the data range for the graph group and the supplied series.
        /// </summary>
        /// <param name="horizontalLogScale">if set to <c>true</c> the horizontal scale is logarithmic.</param>
        /// <param name="verticalLogScale">if set to <c>true</c> the vertical scale is logarithmic.</param>
        /// <param name="includeNegativeValues">if set to <c>true</c> negative values are included in the data range.</param>
        /// <param name="series">The series.</param>
        /// <returns>The data range.</returns>
        public (int Start, int End) DetermineDataRange(bool horizontalLogScale, bool verticalLogScale, bool includeNegativeValues, Series[] series)
        {
            // No count check on series happens here; every range method indexes series[0] at
            // least, so callers must pass at least MinimumRequiredSeries entries and never an
            // empty array.
            return this.m_determineDataRange(horizontalLogScale, verticalLogScale, includeNegativeValues, series);
        }

        /// <summary>
        /// Selects the vertical series.
        /// For some of the graph groups the vertical series is the second in the sequence of input series.
        /// </summary>
        /// <typeparam name="T">Any type.</typeparam>
        /// <param name="graphs">The graphs.</param>
        /// <returns>Only vertical graphs</returns>
        public IEnumerable<T> SelectVertical<T>(IEnumerable<T> graphs)
        {
            // Scatter types take the input series in role order: index 0 is horizontal, index 1 is
            // vertical, and any further series are neither.
            switch (this.GroupType)
            {
                case GraphGroupType.ScatterLine:
                case GraphGroupType.ScatterBubble:
                    // Yields nothing when fewer than two graphs are supplied, rather than
                    // throwing.
                    return graphs.Skip(1).Take(1);
                default:
                    return graphs;
            }
        }

        /// <summary>
        /// Selects only horizontal series.
        /// For some of the graph groups the vertical series is not first in the sequence of input series.
        /// </summary>
        /// <typeparam name="T">Any type.</typeparam>
        /// <param name="graphs">The graphs.</param>
        /// <returns>Only horizontal graphs</returns>
        public IEnumerable<T> SelectHorizontal<T>(IEnumerable<T> graphs)
        {
            switch (this.GroupType)
            {
                case GraphGroupType.ScatterLine:
                case GraphGroupType.ScatterBubble:
                    // For scatter types only the first input is horizontal; every other type
                    // treats all inputs as horizontal.
                    return graphs.Take(1);
                default:
                    return graphs;
            }
        }

        /// <summary>
        /// Determines the data range for the supplied series.
        /// </summary>
        /// <param name="horizontalLogScale">if set to <c>true</c> the horizontal scale is logarithmic.</param>
        /// <param name="verticalLogScale">if set to <c>true</c> the vertical scale is logarithmic.</param>
        /// <param name="includeNegativeValues">if set to <c>true</c> negative values are included in the data range.</param>
        /// <param name="series">The series.</param>
        /// <returns>The data range.</returns>
        private static (int Start, int End) DataRange(bool horizontalLogScale, bool verticalLogScale, bool includeNegativeValues, Series[] series)
        {
            // Starts from the full index range of the first series, for example StartIndex 10 and
            // Count 5 give 10..14, and then narrows it with each series in turn.
            var observations = series[0].Observations;
            var start = observations.StartIndex;
            var end = start + observations.Count - 1;

            // Only the vertical scale matters here because time charts put all series on the
            // vertical axis; horizontalLogScale and includeNegativeValues are not read.
            var exclude = verticalLogScale ? ExcludeValueLog : (Func<ObservationValue, bool>)ExcludeValue;
            foreach (var s in series)
            {
                // Each series can only shrink the range, so the result is the span where no series
                // has an excluded value at either edge; excluded values inside the span are kept.
                RestrictRange(exclude, s.Observations, ref start, ref end);
            }
            return (start, end);
        }

        /// <summary>
        /// Determines the data range for the supplied series.
        /// </summary>
        /// <param name="horizontalLogScale">if set to <c>true</c> the horizontal scale is logarithmic.</param>
        /// <param name="verticalLogScale">if set to <c>true</c> the vertical scale is logarithmic.</param>
        /// <param name="includeNegativeValues">if set to <c>true</c> negative values are included in the data range.</param>
        /// <param name="series">The series.</param>
        /// <returns>The data range.</returns>
        private static (int Start, int End) BubbleDataRange(bool horizontalLogScale, bool verticalLogScale, bool includeNegativeValues, Series[] series)
        {
            var (start, end) = DataRange(horizontalLogScale, verticalLogScale, includeNegativeValues, series);
            // With negatives allowed, bubble sizes need no extra trimming beyond the common range.
            if (includeNegativeValues)
            {
                return (start, end);
            }
            // The last series holds the bubble sizes; zero and negative sizes are trimmed from the
            // range edges even on a linear scale.
            var observations = series[series.Length - 1].Observations;
            RestrictRange(v => v.Value <= 0, observations, ref start, ref end);

            return (start, end);
        }

        /// <summary>
        /// Determines the data range for the supplied series.
        /// </summary>
        /// <param name="horizontalLogScale">if set to <c>true</c> the horizontal scale is logarithmic.</param>
        /// <param name="verticalLogScale">if set to <c>true</c> the vertical scale is logarithmic.</param>
        /// <param name="includeNegativeValues">if set to <c>true</c> negative values are included in the data range.</param>
        /// <param name="series">The series.</param>
        /// <returns>The data range.</returns>
        private static (int Start, int End) ScatterDataRange(bool horizontalLogScale, bool verticalLogScale, bool includeNegativeValues, Series[] series)
        {
            var observations = series[0].Observations;
            var start = observations.StartIndex;
            var end = start + observations.Count - 1;

            // Role of series: 0 = horizontal, 1 = vertical, rest = regular
            var exclude = horizontalLogScale ? ExcludeValueLog : (Func<ObservationValue, bool>)ExcludeValue;
            // The first pass uses the horizontal-scale rule for series 0, then the rule is
            // switched so series 1 is checked with the vertical-scale rule.
            for (var i = 0; i < 2; ++i)
            {
                var s = series[i];
                RestrictRange(exclude, s.Observations, ref start, ref end);

                exclude = verticalLogScale ? ExcludeValueLog : (Func<ObservationValue, bool>)ExcludeValue;
            }

            // Series beyond the first two, such as a bubble size, only drop missing values here;
            // ScatterBubbleDataRange adds the positive-size trim.
            for (var i = 2; i < series.Length; ++i)
            {
                var s = series[i];
                RestrictRange(ExcludeValue, s.Observations, ref start, ref end);
            }

            return (start, end);
        }

        /// <summary>
        /// Determines the data range for the supplied series.
        /// </summary>
        /// <param name="horizontalLogScale">if set to <c>true</c> the horizontal scale is logarithmic.</param>
        /// <param name="verticalLogScale">if set to <c>true</c> the vertical scale is logarithmic.</param>
        /// <param name="includeNegativeValues">if set to <c>true</c> negative values are included in the data range.</param>
        /// <param name="series">The series.</param>
        /// <returns>The data range.</returns>
        private static (int Start, int End) ScatterBubbleDataRange(bool horizontalLogScale, bool verticalLogScale, bool includeNegativeValues, Series[] series)
        {
            // Reuses the scatter trimming for the horizontal and vertical series, then trims on
            // the size series just as BubbleDataRange does.
            var (start, end) = ScatterDataRange(horizontalLogScale, verticalLogScale, includeNegativeValues, series);
            if (includeNegativeValues)
            {
                return (start, end);
            }
            var observations = series[series.Length - 1].Observations;
            RestrictRange(v => v.Value <= 0, observations, ref start, ref end);

            return (start, end);
        }

        /// <summary>
        /// Restricts the range.
        /// </summary>
        /// <param name="exclude">if set to <c>true</c> exclude the value.</param>
        /// <param name="observations">The observations.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        private static void RestrictRange(
            Func<ObservationValue, bool> exclude,
            ObservationValueCollection observations,
            ref int start,
            ref int end)
        {
            // Both ends move inward past excluded values. The indexer is read before the bound
            // test, so observations[start] is read even after start has passed end.
            while (exclude(observations[start]) && start <= end)
            {
                ++start;
            }
            // If every value was excluded, the first loop leaves start at end + 1 and this loop
            // ends with end below start, which marks an empty range.
            while (exclude(observations[end]) && end >= start)
            {
                --end;
            }
        }

        /// <summary>
        /// Determines whether the specified value should be excluded.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if the specified value should be excluded, <c>false</c> otherwise.</returns>
        private static bool ExcludeValue(ObservationValue value)
        {
            return value.IsMissing;
        }

        /// <summary>
        /// Determines whether the specified value should be excluded.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if the specified value should be excluded, <c>false</c> otherwise.</returns>
        private static bool ExcludeValueLog(ObservationValue value)
        {
            // Used for logarithmic scales, where zero and negative values have no position on the
            // axis.
            return value.IsMissing || value.Value <= 0;
        }

        /// <summary>
        /// Gets the group information from the specified <see cref="GraphGroupType"/>.
        /// </summary>
        /// <param name="graphGroupType">Type of the graph group.</param>
        /// <returns>A <see cref="GraphGroupInformation"/> object.</returns>
        public static GraphGroupInformation GroupInformationFromType(GraphGroupType graphGroupType)
        {
            // Throws KeyNotFoundException for any GraphGroupType that has no entry in the table
            // below.
            return GroupInformationInstances[graphGroupType];
        }

        /// <summary>
        /// A dictionary of the available Graph group information, keyed by <see cref="GraphGroupType"/>.
        /// </summary>
        private static readonly IDictionary<GraphGroupType, GraphGroupInformation> GroupInformationInstances = new Dictionary<GraphGroupType, GraphGroupInformation>
        {
            { GraphGroupType.NotUsed, new GraphGroupInformation(GraphGroupType.NotUsed, "NotUsed", "NotUsed", 0, int.MaxValue, true, false, false, DataRange) },
            { GraphGroupType.Line, new GraphGroupInformation(GraphGroupType.Line, "Line", "Add a new line group with the selected input series or graphs.\nA Line graph draws lines between the values of the series.", 0, int.MaxValue, true, false, false, DataRange) },
            { GraphGroupType.Bar, new GraphGroupInformation(GraphGroupType.Bar, "Column", "Add a new column group with the selected input series or graphs.\nMultiple series will be drawn as columns side by side.", 0, int.MaxValue, true, false, false, DataRange) },
            { GraphGroupType.Fill, new GraphGroupInformation(GraphGroupType.Fill, "Fill", "Add a new fill group with the selected input series or graphs.\nA Fill graph will fill the background when the value of the series is larger than 0.5.", 0, int.MaxValue, true, false, false, DataRange) },
            { GraphGroupType.Stripe, new GraphGroupInformation(GraphGroupType.Stripe, "Stripe", "Add a new stripe graph with the selected input series or graphs.\nA Stripe graph takes two series and fills the area between them.", 2, 2, false, true, false, DataRange) },
            { GraphGroupType.Range, new GraphGroupInformation(GraphGroupType.Range, "Range", "Add a new range graph with the selected input series or graphs.\nA range graph takes two series and draws a bar between them.", 2, 2, false, true, false, DataRange) },
            { GraphGroupType.StackedArea, new GraphGroupInformation(GraphGroupType.StackedArea, "Stacked area", "Add a new stacked area group with the selected input series or graphs.\nThe area between positive values of the series and the previous series or the x-axis is filled.", 0, int.MaxValue, true, true, false, DataRange) },
            { GraphGroupType.StackedBar, new GraphGroupInformation(GraphGroupType.StackedBar, "Stacked column", "Add a new stacked column group with the selected input series or graphs.\nMultiple series will be drawn as stacked columns.", 0, int.MaxValue, true, true, false, DataRange) },
            { GraphGroupType.Area, new GraphGroupInformation(GraphGroupType.Area, "Area", "Add a new area group with the selected input series or graphs.\nThe area between the values of the series and the x-axis will be filled.", 0, int.MaxValue, true, false, false, DataRange) },
            { GraphGroupType.OpenHighLowClose, new GraphGroupInformation(GraphGroupType.OpenHighLowClose, "Open-high-low-close", "Add a new open-high-low-close group with the selected input series or graphs.", 3, 4, false, true, false, DataRange) },
            { GraphGroupType.Candlestick, new GraphGroupInformation(GraphGroupType.Candlestick, "Candlestick", "Add a new candlestick group with the selected input series or graphs.", 4, 4, false, true, false, DataRange) },
            { GraphGroupType.Bubble, new GraphGroupInformation(GraphGroupType.Bubble, "Bubble", "Add a new bubble group with the selected input series or graphs.\nA bubble graph takes two series.", 2, 2, false, true, false, BubbleDataRange) },
            { GraphGroupType.ScatterLine, new GraphGroupInformation(GraphGroupType.ScatterLine, "Line", "Add a new line group with the selected input series or graphs.\nA line graph takes two series.", 2, 2, false, true, true, ScatterDataRange) },
            { GraphGroupType.ScatterBubble, new GraphGroupInformation(GraphGroupType.ScatterBubble, "Bubble", "Add a new bubble group with the selected input series or graphs.\nA bubble graph takes three series.", 3, 3, false, true, true, ScatterBubbleDataRange) }
        };

        /// <summary>
        /// The list of <see cref="GraphGroupInformation"/> instances used for time charts.
        /// </summary>
        public static readonly IList<GraphGroupInformation> TimeChartGroupInformationInstances = new List<GraphGroupInformation>
        {
            GroupInformationInstances[GraphGroupType.Line],
            GroupInformationInstances[GraphGroupType.Bar],
            GroupInformationInstances[GraphGroupType.StackedBar],
            GroupInformationInstances[GraphGroupType.Area],
            GroupInformationInstances[GraphGroupType.StackedArea],
            GroupInformationInstances[GraphGroupType.Stripe],
            GroupInformationInstances[GraphGroupType.Range],
            GroupInformationInstances[GraphGroupType.Fill],
            GroupInformationInstances[GraphGroupType.OpenHighLowClose],
            GroupInformationInstances[GraphGroupType.Candlestick],
            GroupInformationInstances[GraphGroupType.Bubble]
        }.AsReadOnly();

        /// <summary>
        /// The list of <see cref="GraphGroupInformation"/> instances used for scatter charts.
        /// </summary>
        public static readonly IList<GraphGroupInformation> ScatterChartGroupInformationInstances = new List<GraphGroupInformation>
        {
            GroupInformationInstances[GraphGroupType.ScatterLine],
            GroupInformationInstances[GraphGroupType.ScatterBubble]
        }.AsReadOnly();
    }
}
