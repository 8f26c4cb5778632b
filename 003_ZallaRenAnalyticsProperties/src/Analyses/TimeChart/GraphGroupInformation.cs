/*
 * Describes each kind of graph group a chart can hold: its display text, how many input series it
 * accepts, its legend and scale behaviour, and the rule that finds the index range worth plotting.
 * A static dictionary builds one instance per GraphGroupType, and two read-only lists expose the
 * subsets offered by time-style and scatter-style charts. Every range rule starts from the first
 * series' full index span and shrinks it from both ends with RestrictRange. Leading and trailing
 * unusable values are dropped this way, while gaps inside the span stay. SelectHorizontal and
 * SelectVertical pick the axis inputs of bubble groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    /// <summary>
    /// Every member is set once in the constructor, so the shared instances in the static tables do
    /// not change after type initialization.
    /// </summary>
    public sealed class GraphGroupInformation
    {
        /// <summary>
        /// Each group type gets one of the private range functions below. Its arguments are:
        /// horizontal log scale, vertical log scale, include negative values, and the input series.
        /// </summary>
        private readonly Func<bool, bool, bool, Series[], (int IndexStart, int IndexEnd)> m_determineDataRange;

        /// <summary>
        /// Rejects null text, a null range function, and a negative or inverted series-count
        /// window. For example, minimum 3 with maximum 2 throws, while 2 and 2 (Stripe, Range,
        /// Bubble) pins the count exactly. The type argument is stored without any check.
        /// </summary>
        public GraphGroupInformation(GraphGroupType type, string displayName, string description, int minimumRequiredSeries, int maximumAllowedSeries, bool hasOneLegendPerSubGraph, bool alternateScaleIsSetPerGroup, bool generateValueLabels, Func<bool, bool, bool, Series[], (int IndexStart, int IndexEnd)> determineDataRange)
        {
            DisplayName = displayName ?? throw new ArgumentNullException(nameof(displayName));
            Description = description ?? throw new ArgumentNullException(nameof(description));
            // This test runs before the ordering test, so a negative minimum gets this message
            // even when the maximum is smaller still.
            if (minimumRequiredSeries < 0)
                throw new ArgumentOutOfRangeException(nameof(minimumRequiredSeries), minimumRequiredSeries, "Must be equal or greater than 0.");
            if (minimumRequiredSeries > maximumAllowedSeries)
                throw new ArgumentOutOfRangeException(nameof(minimumRequiredSeries), minimumRequiredSeries, "Must be less than or equal to maximumAllowedSeries.");
            GroupType = type;
            MinimumRequiredSeries = minimumRequiredSeries;
            MaximumAllowedSeries = maximumAllowedSeries;
            HasOneLegendPerSubGraph = hasOneLegendPerSubGraph;
            AlternateScaleIsSetPerGroup = alternateScaleIsSetPerGroup;
            GenerateValueLabels = generateValueLabels;
            m_determineDataRange = determineDataRange ?? throw new ArgumentNullException(nameof(determineDataRange));
        }

        /// <summary>
        /// True for the groups with an open series count (NotUsed, Line, Bar, Fill, Area,
        /// StackedArea, StackedBar). False for Stripe, Range, OHLC, Candlestick and the bubble and
        /// scatter kinds.
        /// </summary>
        public bool HasOneLegendPerSubGraph { get; }
        /// <summary>
        /// False only for NotUsed, Line, Bar, Fill and Area in the table below; every stacked,
        /// paired, OHLC, bubble and scatter group sets it.
        /// </summary>
        public bool AlternateScaleIsSetPerGroup { get; }
        public GraphGroupType GroupType { get; }
        public string DisplayName { get; }
        public string Description { get; }
        public int MinimumRequiredSeries { get; }
        public int MaximumAllowedSeries { get; }
        /// <summary>
        /// Only ScatterLine and ScatterBubble set this flag in the table.
        /// </summary>
        public bool GenerateValueLabels { get; }

        /// <summary>
        /// Forwards to the stored rule. The returned start and end are inclusive and use the
        /// collections' own index space, which begins at StartIndex rather than zero.
        /// </summary>
        public (int IndexStart, int IndexEnd) DetermineDataRange(bool horizontalLogScale, bool verticalLogScale, bool includeNegativeValues, Series[] series)
            => m_determineDataRange(horizontalLogScale, verticalLogScale, includeNegativeValues, series);

        /// <summary>
        /// For Bubble and ScatterBubble, only the second element is returned, so [a, b, c] gives
        /// [b]. Other group types pass every graph through unchanged.
        /// </summary>
        public IEnumerable<T> SelectVertical<T>(IEnumerable<T> graphs)
        {
            return GroupType switch
            {
                GraphGroupType.Bubble or GraphGroupType.ScatterBubble => graphs.Skip(1).Take(1),
                _ => graphs,
            };
        }

        /// <summary>
        /// For bubble kinds, only the first element is returned, so [a, b, c] gives [a]. Neither
        /// selector returns an element after the second.
        /// </summary>
        public IEnumerable<T> SelectHorizontal<T>(IEnumerable<T> graphs)
        {
            return GroupType switch
            {
                GraphGroupType.Bubble or GraphGroupType.ScatterBubble => graphs.Take(1),
                _ => graphs,
            };
        }

        /// <summary>
        /// Starts from the full span of series[0], and each series in turn can only narrow it.
        /// Example over indexes 0..4: A = [missing, 1, 2, 3, 4] trims the span to 1..4. B = [5, 6,
        /// missing, 7, missing] then trims the end to 3, giving 1..3. B's interior gap at index 2
        /// stays.
        /// </summary>
        private static (int IndexStart, int IndexEnd) DataRange(bool horizontalLogScale, bool verticalLogScale, bool includeNegativeValues, Series[] series)
        {
            // The indexes taken from series[0] are applied to every series' collection, so all
            // inputs are expected to cover the same index span.
            var observations = series[0].Observations;
            // The end is inclusive: StartIndex 10 with Count 5 gives 10..14.
            int indexStart = observations.StartIndex, indexEnd = indexStart + observations.Count - 1;
            // With a vertical log scale, zero and negative values are trimmed too, because a log
            // axis cannot place them.
            var excludeValue = verticalLogScale ? (Func<ObservationValue, bool>) ExcludeValueLog : ExcludeValue;

            // find the min (start) and max (end) indexes of non-missing values across all series
            foreach (var series_ in series)
                RestrictRange(excludeValue, series_.Observations, ref indexStart, ref indexEnd);

            return (indexStart, indexEnd);
        }

        /// <summary>
        /// Takes the common range and, unless negatives are allowed, trims it further by the last
        /// series, whose end values must then be positive. Example over 0..3: a last series of [0,
        /// 2, 3, -1] narrows the range to 1..2.
        /// </summary>
        private static (int IndexStart, int IndexEnd) BubbleDataRange(bool horizontalLogScale, bool verticalLogScale, bool includeNegativeValues, Series[] series)
        {
            var (indexStart, indexEnd) = DataRange(horizontalLogScale, verticalLogScale, includeNegativeValues, series);
            if (includeNegativeValues)
                return (indexStart, indexEnd);

            // With Bubble's two series, the bubble layer is also series[1].
            var bubbleLayerObservations = series[series.Length - 1].Observations;
            // Only Value is tested here, because DataRange has already trimmed missing values from
            // this series.
            RestrictRange(v => v.Value <= 0, bubbleLayerObservations, ref indexStart, ref indexEnd);
            return (indexStart, indexEnd);
        }

        /// <summary>
        /// series[0] holds the horizontal positions and series[1] the vertical ones, so each is
        /// trimmed under its own axis's log rule. Any further series only lose missing values at
        /// the ends. At least two series are indexed, which matches the scatter groups' minimums of
        /// 2 and 3.
        /// </summary>
        private static (int IndexStart, int IndexEnd) ScatterDataRange(bool horizontalLogScale, bool verticalLogScale, bool includeNegativeValues, Series[] series)
        {
            var observations = series[0].Observations;
            int indexStart = observations.StartIndex, indexEnd = indexStart + observations.Count - 1;
            // Set from the horizontal axis first, because the first pass handles series[0].
            var excludeValue = horizontalLogScale ? (Func<ObservationValue, bool>) ExcludeValueLog : ExcludeValue;

            // find the min (start) and max (end) indexes of non-missing values across all series
            for (int i = 0; i < 2; ++i)
            {
                var series_ = series[i];
                RestrictRange(excludeValue, series_.Observations, ref indexStart, ref indexEnd);
                // Switched after the first pass so that series[1] uses the vertical axis rule.
                // Repeating the assignment on the second pass changes nothing.
                excludeValue = verticalLogScale ? (Func<ObservationValue, bool>) ExcludeValueLog : ExcludeValue;
            }
            // Series beyond the two axis series, such as the bubble size in ScatterBubble, are
            // trimmed only for missing values.
            for (int i = 2; i < series.Length; ++i)
            {
                var series_ = series[i];
                RestrictRange(ExcludeValue, series_.Observations, ref indexStart, ref indexEnd);
            }
            return (indexStart, indexEnd);
        }

        /// <summary>
        /// Follows the same pattern as BubbleDataRange, but starts from the scatter range so that
        /// the axis series keep their own log rules.
        /// </summary>
        private static (int IndexStart, int IndexEnd) ScatterBubbleDataRange(bool horizontalLogScale, bool verticalLogScale, bool includeNegativeValues, Series[] series)
        {
            var (indexStart, indexEnd) = ScatterDataRange(horizontalLogScale, verticalLogScale, includeNegativeValues, series);
            if (includeNegativeValues)
                return (indexStart, indexEnd);

            var bubbleLayerObservations = series[series.Length - 1].Observations;
            // ScatterBubble requires exactly three series, so this is series[2].
            RestrictRange(v => v.Value <= 0, bubbleLayerObservations , ref indexStart, ref indexEnd);
            return (indexStart, indexEnd);
        }

        /// <summary>
        /// Moves start forward past excluded values, then moves end backward, leaving excluded
        /// values between them in place. Example: [missing, 3, 0, 5, missing] over 0..4 gives 1..3
        /// under either exclude rule, because the 0 sits inside the span.
        /// </summary>
        private static void RestrictRange(Func<ObservationValue, bool> exclude, ObservationValueCollection observations, ref int start, ref int end)
        {
            while (exclude(observations[start]) && start <= end)
                ++start;
            while (exclude(observations[end]) && end >= start)
                --end;
        }

        /// <summary>
        /// Missing values are trimmed under every rule.
        /// </summary>
        private static bool ExcludeValue(ObservationValue value)
            => value.IsMissing;

        /// <summary>
        /// Used for log axes, which also drop zero and negative values.
        /// </summary>
        private static bool ExcludeValueLog(ObservationValue value)
            => value.IsMissing || value.Value <= 0;

        /// <summary>
        /// Plain dictionary lookup, so a type absent from the table throws KeyNotFoundException.
        /// </summary>
        public static GraphGroupInformation GroupInformationFromType(GraphGroupType graphGroupType) => GroupInformationInstances[graphGroupType];

        /// <summary>
        /// Each entry's key equals the GroupType of its instance. This field must stay above the
        /// two lists below: static initializers run in textual order, and the lists read this
        /// dictionary. Line and ScatterLine share the display name "Line", and Bubble and
        /// ScatterBubble share "Bubble"; the list each one appears in tells them apart.
        /// </summary>
        private static readonly Dictionary<GraphGroupType, GraphGroupInformation> GroupInformationInstances = new Dictionary<GraphGroupType, GraphGroupInformation>
        {
            {
                GraphGroupType.NotUsed, new GraphGroupInformation(
                    GraphGroupType.NotUsed,
                    "NotUsed",
                    "NotUsed",
                    0, int.MaxValue, true, false, false,
                    DataRange
                )
            },
            {
                GraphGroupType.Line, new GraphGroupInformation(
                    GraphGroupType.Line,
                    "Line",
                    "Add a new line group with the selected input series or graphs.\n" +
                        "A Line graph draws lines between the values of the series.",
                    0, int.MaxValue, true, false, false,
                    DataRange
                )
            },
            {
                GraphGroupType.Bar, new GraphGroupInformation(
                    GraphGroupType.Bar,
                    "Column",
                    "Add a new column group with the selected input series or graphs.\n" +
                        "Multiple series will be drawn as columns side by side.",
                    0, int.MaxValue, true, false, false,
                    DataRange
                )
            },
            {
                GraphGroupType.Fill, new GraphGroupInformation(
                    GraphGroupType.Fill,
                    "Fill",
                    "Add a new fill group with the selected input series or graphs.\n" +
                        "A Fill graph will fill the background when the value of the series is larger than 0.5.",
                    0, int.MaxValue, true, false, false,
                    DataRange
                )
            },
            {
                GraphGroupType.Stripe, new GraphGroupInformation(
                    GraphGroupType.Stripe,
                    "Stripe",
                    "Add a new stripe graph with the selected input series or graphs.\n" +
                        "A Stripe graph takes two series and fills the area between them.",
                    2, 2, false, true, false,
                    DataRange
                )
            },
            {
                GraphGroupType.Range, new GraphGroupInformation(
                    GraphGroupType.Range,
                    "Range",
                    "Add a new range graph with the selected input series or graphs.\n" +
                        "A range graph takes two series and draws a bar between them.",
                    2, 2, false, true, false,
                    DataRange
                )
            },
            {
                GraphGroupType.StackedArea, new GraphGroupInformation(
                    GraphGroupType.StackedArea,
                    "Stacked area",
                    "Add a new stacked area group with the selected input series or graphs.\n" +
                        "The area between positive values of the series and the previous series or the x-axis is filled.",
                    0, int.MaxValue, true, true, false,
                    DataRange
                )
            },
            {
                GraphGroupType.StackedBar, new GraphGroupInformation(
                    GraphGroupType.StackedBar,
                    "Stacked column",
                    "Add a new stacked column group with the selected input series or graphs.\n" +
                        "Multiple series will be drawn as stacked columns.",
                    0, int.MaxValue, true, true, false,
                    DataRange
                )
            },
            {
                GraphGroupType.Area, new GraphGroupInformation(
                    GraphGroupType.Area,
                    "Area",
                    "Add a new area group with the selected input series or graphs.\n" +
                        "The area between the values of the series and the x-axis will be filled.",
                    0, int.MaxValue, true, false, false,
                    DataRange
                )
            },
            {
                GraphGroupType.OpenHighLowClose, new GraphGroupInformation(
                    GraphGroupType.OpenHighLowClose,
                    "Open-high-low-close",
                    "Add a new open-high-low-close group with the selected input series or graphs.",
                    3, 4, false, true, false,
                    DataRange
                )
            },
            {
                GraphGroupType.Candlestick, new GraphGroupInformation(
                    GraphGroupType.Candlestick,
                    "Candlestick",
                    "Add a new candlestick group with the selected input series or graphs.",
                    4, 4, false, true, false,
                    DataRange
                )
            },
            {
                GraphGroupType.Bubble, new GraphGroupInformation(
                    GraphGroupType.Bubble,
                    "Bubble",
                    "Add a new bubble group with the selected input series or graphs.\n" +
                        "A bubble graph takes two series.",
                    2, 2, false, true, false,
                    BubbleDataRange
                )
            },
            {
                GraphGroupType.ScatterLine, new GraphGroupInformation(
                    GraphGroupType.ScatterLine,
                    "Line",
                    "Add a new line group with the selected input series or graphs.\n" +
                        "A line graph takes two series.",
                    2, 2, false, true, true,
                    ScatterDataRange
                )
            },
            {
                GraphGroupType.ScatterBubble, new GraphGroupInformation(
                    GraphGroupType.ScatterBubble,
                    "Bubble",
                    "Add a new bubble group with the selected input series or graphs.\n" +
                        "A bubble graph takes three series.",
                    3, 3, false, true, true,
                    ScatterBubbleDataRange
                )
            },
        };

        /// <summary>
        /// Groups offered by the time and category charts; NotUsed, ScatterLine and ScatterBubble
        /// are left out. AsReadOnly wraps the list, so adding or removing items throws
        /// NotSupportedException.
        /// </summary>
        public static readonly IList<GraphGroupInformation> TimeChartGroupInformationInstances =
            new List<GraphGroupInformation>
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
                GroupInformationInstances[GraphGroupType.Bubble],
            }.AsReadOnly();

        /// <summary>
        /// Groups offered by both scatter presentations; both need separate horizontal and vertical
        /// series.
        /// </summary>
        public static readonly IList<GraphGroupInformation> ScatterChartGroupInformationInstances =
            new List<GraphGroupInformation>
            {
                GroupInformationInstances[GraphGroupType.ScatterLine],
                GroupInformationInstances[GraphGroupType.ScatterBubble],
            }.AsReadOnly();
    }
}
