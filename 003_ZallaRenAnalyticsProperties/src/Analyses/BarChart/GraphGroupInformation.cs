/*
 * Defines the rules for each graph group type: how many series it takes, how it appears in the
 * legend, and how its values are placed and scaled. One instance per type lives in a static table
 * built at type initialization. The constructor validates every row, so a bad entry fails on first
 * use of the class. GroupInformationForColumn maps a column type to the group types it may hold,
 * fetching each one from that table.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    public sealed class GraphGroupInformation
    {
        /// <summary>
        /// After the description, the arguments are: minimum series, maximum series, legend per
        /// sub-graph, include in legend, requires observation for all series, stacked, anchored to
        /// origin, and first series for value scale. For example, Bubble takes exactly 2 series,
        /// needs observations in both, and scales by the first series only.
        /// </summary>
        private static readonly System.Collections.Generic.IDictionary<BarChartGraphGroupType, GraphGroupInformation> GroupInformationInstances = new
            System.Collections.Generic.Dictionary<BarChartGraphGroupType, GraphGroupInformation>
                {
                    {
                        BarChartGraphGroupType.Text,
                        new GraphGroupInformation(BarChartGraphGroupType.Text, "Text",
                            "Add the selected input series to the current text column.", 0,
                            int.MaxValue, true, false, false, false, false, false)
                    },
                    {
                        BarChartGraphGroupType.Bar,
                        new GraphGroupInformation(BarChartGraphGroupType.Bar, "Bar",
                            "Add a new bar group with the selected input series to the current graph column.\nMultiple series will be drawn as bars.",
                            0, int.MaxValue, true, true, false, false, true, false)
                    },
                    {
                        BarChartGraphGroupType.StackedBar,
                        new GraphGroupInformation(BarChartGraphGroupType.StackedBar, "Stacked bar",
                            "Add a new stacked bar group with the selected input series to the current graph column." +
                            "\nMultiple series will be drawn as stacked bars.",
                            0, int.MaxValue, true, true, false, true, true, false)
                    },
                    {
                        BarChartGraphGroupType.Line,
                        new GraphGroupInformation(BarChartGraphGroupType.Line, "Line",
                            "Add a new line group with the selected input series to the current graph column." +
                            "\nA line graph draws lines between the values of the series.",
                            0, int.MaxValue, true, true, false, false, false, false)
                    },
                    {
                        BarChartGraphGroupType.Marker,
                        new GraphGroupInformation(BarChartGraphGroupType.Marker, "Marker",
                            "Add a new marker group with the selected input series to the current graph column." +
                            "\nA marker graph draws markers at the values of the series.",
                            0, int.MaxValue, true, true, false, false, false, false)
                    },
                    {
                        BarChartGraphGroupType.Bubble,
                        new GraphGroupInformation(BarChartGraphGroupType.Bubble, "Bubble",
                            "Add a new bubble group with the selected input series to the current graph column." +
                            "\nA bubble graph draws bubbles at the values of the series.",
                            2, 2, false, true, true, false, false, true)
                    },
                    {
                        BarChartGraphGroupType.Range,
                        new GraphGroupInformation(BarChartGraphGroupType.Range, "Range",
                            "Add a new range group with the selected input series to the current graph column." +
                            "\nA range graph draws a bar between the values of the series.",
                            2, 2, false, true, true, false, false, false)
                    },
                    {
                        BarChartGraphGroupType.Pie,
                        new GraphGroupInformation(BarChartGraphGroupType.Pie, "Pie",
                            "Add a new pie symbol with the selected input series to the current symbol column.",
                            1, 2, false, true, false, false, false, false)
                    }
                };

        /// <summary>
        /// Rejects null text, a negative minimum, a minimum above the maximum, and the stacked plus
        /// first-series combination. A throw here while the static table is built surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        public GraphGroupInformation(BarChartGraphGroupType type, string displayName,
            string description, int minimumRequiredSeries, int maximumAllowedSeries,
            bool hasOneLegendPerSubGraph, bool includeInLegend, bool requiresObservationForAllSeries,
            bool observationsAreStacked, bool anchoredToOrigin, bool useFirstSeriesForValueScale)
        {
            DisplayName = displayName ?? throw new System.ArgumentNullException(nameof(displayName));
            Description = description ?? throw new System.ArgumentNullException(nameof(description));
            // Zero is allowed and is used by Text, Bar, StackedBar, Line and Marker, which pair it
            // with int.MaxValue.
            if (minimumRequiredSeries < 0)
                throw new System.ArgumentOutOfRangeException(nameof(minimumRequiredSeries),
                    minimumRequiredSeries, "Must be equal or greater than 0.");
            // Equal bounds are allowed and fix the count, as with Bubble and Range at 2. Pie's
            // range of 1 to 2 passes, while a minimum of 3 with a maximum of 2 would throw here.
            if (minimumRequiredSeries > maximumAllowedSeries)
                throw new System.ArgumentOutOfRangeException(nameof(minimumRequiredSeries),
                    minimumRequiredSeries, "Must be less than or equal to maximumAllowedSeries.");
            // The non-short-circuit & gives the same result as && on two bools. Only the
            // combination is refused: StackedBar sets stacking without first-series scaling, and
            // Bubble sets the reverse.
            if (observationsAreStacked & useFirstSeriesForValueScale)
                throw new System.ArgumentException("A graph can't both have stacked values and " +
                    "only use the first series for values.", nameof(observationsAreStacked));
            GroupType = type;
            MinimumRequiredSeries = minimumRequiredSeries;
            MaximumAllowedSeries = maximumAllowedSeries;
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

        /// <summary>
        /// Inclusive lower bound on the series count, never below 0 after the constructor checks.
        /// </summary>
        public int MinimumRequiredSeries { get; }

        /// <summary>
        /// Inclusive upper bound, never below the minimum; int.MaxValue leaves the count
        /// effectively unbounded.
        /// </summary>
        public int MaximumAllowedSeries { get; }

        /// <summary>
        /// Taken from the hasOneLegendPerSubGraph argument. In the table it is true for Text, Bar,
        /// StackedBar, Line and Marker, and false for Bubble, Range and Pie.
        /// </summary>
        public bool IsLegendPerGraph { get; }

        /// <summary>
        /// False only for Text among the table entries.
        /// </summary>
        public bool IncludeInLegend { get; }

        /// <summary>
        /// True only for Bubble and Range, the two types fixed at exactly 2 series.
        /// </summary>
        public bool RequiresObservationForAllSeries { get; }

        /// <summary>
        /// True only for StackedBar in the table.
        /// </summary>
        public bool ObservationsAreStacked { get; }

        /// <summary>
        /// True for Bar and StackedBar, false for all other table entries.
        /// </summary>
        public bool AnchoredToOrigin { get; }

        /// <summary>
        /// True only for Bubble; the constructor forbids combining it with stacking.
        /// </summary>
        public bool UseFirstSeriesForValueScale { get; }

        /// <summary>
        /// Returns the shared instance from the table. A type with no entry makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public static GraphGroupInformation GroupInformationFromType(BarChartGraphGroupType graphGroupType) => GroupInformationInstances[graphGroupType];

        /// <summary>
        /// Each call builds a new array, but its elements are the same shared instances that
        /// GroupInformationFromType returns.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<GraphGroupInformation> GroupInformationForColumn(ColumnType columnType)
        {
            switch (columnType)
            {
                case ColumnType.Text:
                    // Text columns hold only the Text group type, matching the default that
                    // ColumnInformation sets for text columns.
                    return new[] { GroupInformationFromType(BarChartGraphGroupType.Text) };

                case ColumnType.Graph:
                    // Graph columns accept six group types, returned in this order; Pie is
                    // reserved for symbol columns.
                    return new[]
                    {
                        GroupInformationFromType(BarChartGraphGroupType.Bar), GroupInformationFromType(BarChartGraphGroupType.StackedBar),
                        GroupInformationFromType(BarChartGraphGroupType.Line), GroupInformationFromType(BarChartGraphGroupType.Marker),
                        GroupInformationFromType(BarChartGraphGroupType.Bubble), GroupInformationFromType(BarChartGraphGroupType.Range)
                    };

                case ColumnType.Symbol:
                    return new[]
                    {
                        GroupInformationFromType(BarChartGraphGroupType.Pie)
                    };

                // Any other value, such as an undefined integer cast to ColumnType, throws rather
                // than yielding an empty sequence.
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(columnType), columnType, "Unknown column type.");
            }
        }
    }
}
