/*
 * Describes each kind of bar-chart graph group with display text, series-count bounds and drawing
 * flags, and serves these descriptions from a fixed table. The constructor checks its arguments
 * before it sets any property, and the static dictionary builds exactly one instance per kind when
 * the type is initialized. Callers either look up one kind by its enum value or ask which kinds a
 * column type may hold. Every lookup returns the same shared instance, so the objects act as
 * read-only constants.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    /// <summary>
    /// Contains information about the kinds of graph groups a bar chart can contain.
    /// </summary>
    /// <remarks>
    /// Provides the name of the bar chart's graph group type, a brief description of what the kind of group will look
    /// like when drawn, any limits on how many series the group can draw, and various properties that codify how graph
    /// groups as a whole are interpreted by their kind.
    /// </remarks>
    public sealed class GraphGroupInformation
    {
        /// <summary>
        /// Builds an immutable description and rejects inconsistent combinations up front, so code
        /// that reads these properties can rely on them without re-checking.
        /// </summary>
        public GraphGroupInformation(
            BarChartGraphGroupType type,
            string displayName,
            string description,
            int minimumRequiredSeries,
            int maximumAllowedSeries,
            bool hasOneLegendPerSubGraph,
            bool includeInLegend,
            bool requiresObservationForAllSeries,
            bool observationsAreStacked,
            bool anchoredToOrigin,
            bool useFirstSeriesForValueScale)
        {
            // The null checks run before the range checks, so a null name is reported even when
            // the series bounds are also wrong.
            this.DisplayName = displayName ?? throw new ArgumentNullException(nameof(displayName));
            this.Description = description ?? throw new ArgumentNullException(nameof(description));

            // Together with the next check this also forces maximumAllowedSeries to be at least
            // zero, because zero ≤ min ≤ max; for example, min 0 with max 0 passes.
            if (minimumRequiredSeries < 0)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(minimumRequiredSeries),
                    minimumRequiredSeries,
                    "Must be equal or greater than 0.");
            }
            // Example: min 2 with max 1 throws here, while min 2 with max 2 (as for Bubble and
            // Range) passes and means exactly two series.
            if (minimumRequiredSeries > maximumAllowedSeries)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(minimumRequiredSeries),
                    minimumRequiredSeries,
                    "Must be less than or equal to maximumAllowedSeries.");
            }

            // These two flags exclude each other: stacking sums the values of all series, while
            // the other flag takes values only from the first series.
            if (observationsAreStacked && useFirstSeriesForValueScale)
            {
                throw new ArgumentException(
                    "A graph can't both have stacked values and only use the first series for values.",
                    nameof(observationsAreStacked));
            }

            // Properties are set only after every check above has passed, so a half-built instance
            // is never visible.
            this.GroupType = type;
            this.MinimumRequiredSeries = minimumRequiredSeries;
            this.MaximumAllowedSeries = maximumAllowedSeries;
            this.IsLegendPerGraph = hasOneLegendPerSubGraph;
            this.IncludeInLegend = includeInLegend;
            this.RequiresObservationForAllSeries = requiresObservationForAllSeries;
            this.ObservationsAreStacked = observationsAreStacked;
            this.AnchoredToOrigin = anchoredToOrigin;
            this.UseFirstSeriesForValueScale = useFirstSeriesForValueScale;
        }

        /// <summary>
        /// Filled once during type initialization; each key matches the type passed to its own
        /// constructor. The arguments follow the constructor order: min, max, legend per sub-graph,
        /// include in legend, observation for all series, stacked, anchored to origin, first series
        /// for value scale. If an entry broke a constructor check, the first use of the class would
        /// throw a TypeInitializationException. Open-ended kinds use int.MaxValue as their maximum.
        /// </summary>
        private static readonly IDictionary<BarChartGraphGroupType, GraphGroupInformation> GroupInformationInstances =
            new Dictionary<BarChartGraphGroupType, GraphGroupInformation>()
            {
                {
                    BarChartGraphGroupType.Text,
                    new GraphGroupInformation(
                        BarChartGraphGroupType.Text,
                        "Text",
                        "Add the selected input series to the current text column.",
                        0,
                        int.MaxValue,
                        true,
                        false,
                        false,
                        false,
                        false,
                        false)
                },
                {
                    BarChartGraphGroupType.Bar,
                    new GraphGroupInformation(
                        BarChartGraphGroupType.Bar,
                        "Bar",
                        "Add a new bar group with the selected input series to the current graph column.\nMultiple series will be drawn as bars.",
                        0,
                        int.MaxValue,
                        true,
                        true,
                        false,
                        false,
                        true,
                        false)
                },
                {
                    BarChartGraphGroupType.StackedBar,
                    new GraphGroupInformation(
                        BarChartGraphGroupType.StackedBar,
                        "Stacked bar",
                         "Add a new stacked bar group with the selected input series to the current graph column.\nMultiple series will be drawn as stacked bars.",
                        0,
                        int.MaxValue,
                        true,
                        true,
                        false,
                        true,
                        true,
                        false)
                },
                {
                    BarChartGraphGroupType.Line,
                    new GraphGroupInformation(
                        BarChartGraphGroupType.Line,
                        "Line",
                        "Add a new line group with the selected input series to the current graph column.\nA line graph draws lines between the values of the series.",
                        0,
                        int.MaxValue,
                        true,
                        true,
                        false,
                        false,
                        false,
                        false)
                },
                {
                    BarChartGraphGroupType.Marker,
                    new GraphGroupInformation(
                        BarChartGraphGroupType.Marker,
                        "Marker",
                        "Add a new marker group with the selected input series to the current graph column.\nA marker graph draws markers at the values of the series.",
                        0,
                        int.MaxValue,
                        true,
                        true,
                        false,
                        false,
                        false,
                        false)
                },
                {
                    BarChartGraphGroupType.Bubble,
                    new GraphGroupInformation(
                        BarChartGraphGroupType.Bubble,
                        "Bubble",
                        "Add a new bubble group with the selected input series to the current graph column.\nA bubble graph draws bubbles at the values of the series.",
                        2,
                        2,
                        false,
                        true,
                        true,
                        false,
                        false,
                        true)
                },
                {
                    BarChartGraphGroupType.Range,
                    new GraphGroupInformation(
                        BarChartGraphGroupType.Range,
                        "Range",
                        "Add a new range group with the selected input series to the current graph column.\nA range graph draws a bar between the values of the series.",
                        2,
                        2,
                        false,
                        true,
                        true,
                        false,
                        false,
                        false)
                },
                {
                    BarChartGraphGroupType.Pie,
                    new GraphGroupInformation(
                        BarChartGraphGroupType.Pie,
                        "Pie",
                        "Add a new pie symbol with the selected input series to the current symbol column.",
                        1,
                        2,
                        false,
                        true,
                        false,
                        false,
                        false,
                        false)
                },
            };

        public BarChartGraphGroupType GroupType { get; }

        public string DisplayName { get; }

        public string Description { get; }

        /// <summary>
        /// Zero for Text, Bar, StackedBar, Line and Marker, two for Bubble and Range, one for Pie.
        /// </summary>
        public int MinimumRequiredSeries { get; }

        /// <summary>
        /// int.MaxValue for the open-ended kinds, two for Bubble, Range and Pie.
        /// </summary>
        public int MaximumAllowedSeries { get; }

        /// <summary>
        /// True for Text, Bar, StackedBar, Line and Marker; false for Bubble, Range and Pie.
        /// </summary>
        public bool IsLegendPerGraph { get; }

        /// <summary>
        /// False only for the Text kind in the table.
        /// </summary>
        public bool IncludeInLegend { get; }

        /// <summary>
        /// True only for Bubble and Range, the two kinds that need exactly two series.
        /// </summary>
        public bool RequiresObservationForAllSeries { get; }

        /// <summary>
        /// True only for StackedBar in the table.
        /// </summary>
        public bool ObservationsAreStacked { get; }

        /// <summary>
        /// True for Bar and StackedBar only.
        /// </summary>
        public bool AnchoredToOrigin { get; }

        /// <summary>
        /// True only for Bubble; the constructor never lets it be combined with stacking.
        /// </summary>
        public bool UseFirstSeriesForValueScale { get; }

        public static GraphGroupInformation GroupInformationFromType(BarChartGraphGroupType graphGroupType)
        {
            // The dictionary indexer throws KeyNotFoundException for an enum value that has no
            // table entry; repeated calls for one type return the same instance.
            return GroupInformationInstances[graphGroupType];
        }

        /// <summary>
        /// Each call returns a new array, but its elements are the shared table instances, so the
        /// order shown is the order callers receive.
        /// </summary>
        public static IEnumerable<GraphGroupInformation> GroupInformationForColumn(ColumnType columnType)
        {
            switch (columnType)
            {
                // A text column offers only the Text kind.
                case ColumnType.Text:
                    return new GraphGroupInformation[]
                    {
                        GraphGroupInformation.GroupInformationFromType(BarChartGraphGroupType.Text),
                    };
                // A graph column offers six kinds; Text and Pie are left out of this list.
                case ColumnType.Graph:
                    return new GraphGroupInformation[]
                    {
                        GraphGroupInformation.GroupInformationFromType(BarChartGraphGroupType.Bar),
                        GraphGroupInformation.GroupInformationFromType(BarChartGraphGroupType.StackedBar),
                        GraphGroupInformation.GroupInformationFromType(BarChartGraphGroupType.Line),
                        GraphGroupInformation.GroupInformationFromType(BarChartGraphGroupType.Marker),
                        GraphGroupInformation.GroupInformationFromType(BarChartGraphGroupType.Bubble),
                        GraphGroupInformation.GroupInformationFromType(BarChartGraphGroupType.Range),
                    };
                // Pie is offered only for symbol columns.
                case ColumnType.Symbol:
                    return new GraphGroupInformation[]
                    {
                        GraphGroupInformation.GroupInformationFromType(BarChartGraphGroupType.Pie),
                    };
                default:
                    // Any column type not named above, including undefined enum values cast from
                    // integers, ends here rather than returning an empty list.
                    throw new ArgumentOutOfRangeException(nameof(columnType), columnType, "Unknown column type.");
            }
        }
    }
}
