/*
 * Builds the render-ready properties of a bar chart from the stored analysis properties and the
 * time series of the input channels. DoAnnounce calls CheckAndPreparePartialCalculations, which
 * refreshes the per-channel settings and replaces the result's settings object whenever the inputs
 * or the properties changed. DoCalculate then loads the chart record, removes graphs for deleted
 * channels, adds graphs for new ones, validates graph groups, and derives the shared display range
 * and each column's value axis range. It then aligns cells to that range, applies style templates,
 * and resolves aliases, dynamic text, tooltips, legend texts and legend visibility. The settings'
 * IsCalculated flag makes later DoCalculate calls return at once until the settings object is
 * replaced.
 */
using ZallaRen.AnalyticsProperties;
namespace ZallaRen.Analytics.Analyses.BarChart
{
    #region Using Directives

    using ZallaRen.Analytics.Analyses.CommonProperties;
    using ZallaRen.Analytics.Analyses.TextPresentation;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Analytics.DynamicText;
    using ZallaRen.Collections;
    using ZallaRen.Communication;
    using ZallaRen.Communication.Entity;
    using ZallaRen.DataSeries;
    using ZallaRen.Logging;
    using ZallaRen.Utilities;
    using ZallaRen.Utilities.Async;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    #endregion

    /// <summary>
    /// Bar chart. Combines multiple times series into the same chart with bars side by side or stacked.
    /// </summary>
    public abstract class BarChartPresentationBase : IAnalysis
    {
        /// <summary>
        /// Created once and shared by all instances. Each newly created column, graph, group or
        /// cell record is loaded from it, so the new record starts from a channel-properties set
        /// that has no stored values loaded into it.
        /// </summary>
        private static readonly AnalysisChannelProperties EmptyProperties = ManuscriptPropertiesBase.CreateChannelProperties();

        /// <summary>
        /// Used only to write debug messages when stale channel settings are removed in
        /// CheckAndPreparePartialCalculations.
        /// </summary>
        private readonly ILogger m_logger;
        /// <summary>
        /// Passed to every LoadRecord and GetProperty call to convert stored property values into
        /// typed values.
        /// </summary>
        private readonly IConverter m_converter;
        /// <summary>
        /// The constructor registers factories for five record types on it; LoadRecord and the
        /// explicit Create calls in this class build records through those factories.
        /// </summary>
        private readonly IRecordFactory m_recordFactory;
        /// <summary>
        /// Called once per calculation to evaluate dynamic texts; its result supplies the
        /// per-channel title attribute sets used for tooltips and legend texts.
        /// </summary>
        private readonly IDynamicTextProcessor m_dynamicTextProcessor;

        // ReSharper disable PossiblyMistakenUseOfParamsMethod
        private readonly ITitleGenerator m_titleGenerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="BarChartPresentationBase"/> class.
        /// </summary>
        /// <param name="analysisInformation">Analysis information.</param>
        /// <param name="logger">A logger.</param>
        /// <param name="converter">A converter.</param>
        /// <param name="recordFactory">A record factory.</param>
        /// <param name="dynamicTextProcessor">A dynamic text processor.</param>
        /// <param name="titleGenerator">A title generator.</param>
        protected BarChartPresentationBase(
            BarChartPresentationInformationBase analysisInformation,
            ILogger logger,
            IConverter converter,
            IRecordFactory recordFactory,
            IDynamicTextProcessor dynamicTextProcessor,
            ITitleGenerator titleGenerator)
        {
            this.m_logger = logger;
            this.m_converter = converter;
            this.m_recordFactory = recordFactory;
            this.m_dynamicTextProcessor = dynamicTextProcessor;
            this.m_titleGenerator = titleGenerator;
            // Fields are assigned before the factory registrations below; the registered lambdas
            // read m_converter when they run, not when they are registered.
            this.AnalysisInformation = analysisInformation;

            // Reads the last character of the property name as a one-based digit and turns it into
            // a zero-based template index. For example, a name such as GraphTemplate3 gives "3",
            // then 3 - 1 = 2. Only one trailing character is read, so names must end in a single
            // digit 1 to 9; a non-digit makes int.Parse throw a FormatException.
            this.m_recordFactory.RegisterType<GraphTemplateProperties>(
                propertyName => new GraphTemplateProperties(
                    int.Parse(
                        string.Empty + propertyName[propertyName.Length - 1],
                        NumberStyles.Integer,
                        CultureInfo.InvariantCulture) - 1));
            // The header flag is true only when the property name is exactly "Header" (ordinal,
            // case-sensitive comparison).
            this.m_recordFactory.RegisterType<ColumnHeaderProperties>(
                propertyName => new ColumnHeaderProperties(propertyName == "Header"));
            // Every cell record gets its own new FontProperties instance, so no two cells share
            // font state.
            this.m_recordFactory.RegisterType<CellProperties>(
                propertyName => new CellProperties(new FontProperties()));
            // When stored properties are given, the stored ColumnType must be a defined member of
            // the enum; otherwise the factory returns null instead of a record. With null
            // properties, as in the Create calls in this class, a new column is always returned.
            this.m_recordFactory.RegisterType<ColumnProperties>(
                (name, properties) =>
                    {
                        if (properties != null)
                        {
                            var columnType = properties.GetProperty<ColumnType>("ColumnType", this.m_converter);
                            if (!typeof(ColumnType).IsEnumDefined(columnType))
                            {
                                return null;
                            }
                        }

                        return new ColumnProperties();
                    });
            // Same check as for columns, on the stored GraphType against BarChartGraphGroupType:
            // an undefined value yields null, and null properties always yield a new group record.
            this.m_recordFactory.RegisterType<GraphGroupProperties>(
                (name, properties) =>
                {
                    if (properties != null)
                    {
                        var graphType = properties.GetProperty<BarChartGraphGroupType>("GraphType", this.m_converter);
                        if (!typeof(BarChartGraphGroupType).IsEnumDefined(graphType))
                        {
                            return null;
                        }
                    }

                    return new GraphGroupProperties();
                });
        }

        /// <inheritdoc/>
        public IAnalysisInformation AnalysisInformation { get; }

        /// <inheritdoc/>
        public bool NeedDataForAnnouncement => false;

        /// <inheritdoc />
        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, IReadOnlyCollection<CalculationResult> inputData, CalculationResult result)
        {
            // Preparation is synchronous, so already-completed tasks are returned.
            // CheckAndPreparePartialCalculations returns true on every path, so the task completes
            // with true.
            if (!this.CheckAndPreparePartialCalculations(analysisProperties, inputData, result))
            {
                return TaskUtilities.CompletedFalse;
            }

            return TaskUtilities.CompletedTrue;
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", Justification = "Life of a complex algorithm")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:VariableNamesShouldNotMatchFieldNames", Justification = "Readability")]
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", Justification = "Readability")]
        [SuppressMessage("Microsoft.Style", "IDE0046:Convert to conditional expression", Justification = "Readability")]
        [SuppressMessage("Microsoft.Style", "IDE0078:Use pattern matching", Justification = "Readability")]
        [SuppressMessage("Microsoft.Style", "IDE0059:Unnecessary assignment of a value", Justification = "Readability")]
        public async Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, IReadOnlyCollection<CalculationResult> inputData, CalculationResult result)
        {
            // The cast requires InternalSettings to be a BarChartPresentationSettings, which
            // CheckAndPreparePartialCalculations creates whenever it resets the result. A settings
            // object that is already calculated is reused unchanged.
            BarChartPresentationSettings settings = (BarChartPresentationSettings)result.InternalSettings;
            if (settings.IsCalculated)
            {
                return true;
            }

            // Keyed by channel Id; ToDictionary throws on duplicate Ids. The graph lookups below
            // index this dictionary directly and would throw for an unknown id. They do not throw
            // because RemoveItemsForDeletedInputChannels first drops graphs and unused entries
            // whose channel is gone, and automatic graphs are created only from ids in this
            // dictionary.
            var inputChannels = result.InternalChannelSettings.ToDictionary(i => i.Id);

            // These nested instances are the defaults that LoadRecord fills from the stored
            // analysis properties on the next step: subtitles with their orientation, alternating
            // rows 0 and 1, and a template with a bold main title.
            var properties = new BarChartProperties
                                 {
                                     SubtitleTop = new SubtitleProperties(Orientation.Horizontal),
                                     SubtitleLeft = new SubtitleProperties(Orientation.Vertical),
                                     SubtitleRight = new SubtitleProperties(Orientation.Vertical),
                                     SubtitleBottom = new SubtitleProperties(Orientation.Horizontal),
                                     GraphArea = new GraphAreaProperties
                                                     {
                                                         AlternatingRow1 = new AlternatingRowProperties(0),
                                                         AlternatingRow2 = new AlternatingRowProperties(1),
                                                     },
                                     Template = new BarChartTemplateProperties<
                                             TitleTemplateProperties,
                                             SubtitleTemplateProperties,
                                             CopyrightTemplateProperties,
                                             FontTemplateProperties,
                                             BorderTemplateProperties,
                                             LocalizedFrequencyNameTemplateProperties,
                                             MagnitudeNameTemplateProperties,
                                             LegendTemplateProperties<
                                                 BorderTemplateProperties,
                                                 FontTemplateProperties>,
                                             GraphAreaTemplateProperties<
                                                 BorderTemplateProperties,
                                                 AlternatingRowTemplateProperties>,
                                             AlternatingRowTemplateProperties>
                                                    {
                                                        MainTitle = new TitleTemplateProperties(FontWeights.Bold),
                                                        SubtitleLeft = new SubtitleTemplateProperties(Orientation.Vertical),
                                                        SubtitleRight = new SubtitleTemplateProperties(Orientation.Vertical),
                                                        SubtitleTop = new SubtitleTemplateProperties(Orientation.Horizontal),
                                                        SubtitleBottom = new SubtitleTemplateProperties(Orientation.Horizontal),
                                                        GraphArea = new GraphAreaTemplateProperties<
                                                                BorderTemplateProperties,
                                                                AlternatingRowTemplateProperties>
                                                                        {
                                                                            AlternatingRow1 =
                                                                                new AlternatingRowTemplateProperties(0),
                                                                            AlternatingRow2 =
                                                                                new AlternatingRowTemplateProperties(1)
                                                                        }
                                                    }
                                 };

            // Fills the record from the stored properties; nested columns, groups, graphs and
            // cells are created through the factories registered in the constructor.
            analysisProperties.LoadRecord(properties, this.m_converter, this.m_recordFactory);

            // List position equals the zero-based template index used by ApplyGraphTemplate.
            // TemplateStyle1 to TemplateStyle8 map to positions 0 to 7, and Automatic cycles
            // through them with modulo 8.
            var graphTemplates = new List<GraphTemplateProperties>(8)
                               {
                                   properties.GraphTemplate1,
                                   properties.GraphTemplate2,
                                   properties.GraphTemplate3,
                                   properties.GraphTemplate4,
                                   properties.GraphTemplate5,
                                   properties.GraphTemplate6,
                                   properties.GraphTemplate7,
                                   properties.GraphTemplate8
                               };

            // allSeries holds the distinct series that widen the display range; a series used by
            // several graphs counts once. displayStart and displayEnd start at the opposite
            // extremes so the first Min or Max replaces them. The firstSeries check further down
            // keeps these initial values from ever being used.
            var allSeries = new HashSet<Series>();
            int displayStart = Int32.MaxValue;
            int displayEnd = Int32.MinValue;

            // For a new chart, two columns are seeded: a text column with an empty custom header
            // and a graph column. Both have AddNewSeriesAutomatically set, so the loop below
            // places each input channel into each column. Clearing IsNew and setting
            // SaveAllProperties persists the seeded columns, so seeding happens only once.
            if (properties.IsNew)
            {
                // With null properties, the registered factory skips its enum check and always
                // returns a record; loading EmptyProperties then initialises it before the fields
                // below are set.
                ColumnProperties graphingSeries = (ColumnProperties)this.m_recordFactory.Create(typeof(ColumnProperties), null);
                EmptyProperties.LoadRecord(graphingSeries, this.m_converter, this.m_recordFactory);
                graphingSeries.AnalysisChannelId = "54db11bc00037f74c8b48dea4ad6a7b2d4e1f52121b2";
                graphingSeries.ColumnType = ColumnType.Text;
                graphingSeries.Header.TextMode = TextMode.Custom;
                graphingSeries.Header.Text = String.Empty;
                graphingSeries.AddNewSeriesAutomatically = true;
                properties.Channels.Add(graphingSeries);

                graphingSeries = (ColumnProperties)this.m_recordFactory.Create(typeof(ColumnProperties), null);
                EmptyProperties.LoadRecord(graphingSeries, this.m_converter, this.m_recordFactory);
                graphingSeries.AnalysisChannelId = "54db11ea000456b2eece1a1c4fe4bd41702f595456d0";
                graphingSeries.ColumnType = ColumnType.Graph;
                graphingSeries.AddNewSeriesAutomatically = true;
                properties.Channels.Add(graphingSeries);

                properties.IsNew = false;
                properties.SaveAllProperties = true;
            }

            // Per column, in order: prune records for deleted channels, add graphs for new
            // channels, attach series and error state, then widen the display range from valid
            // series.
            foreach (ColumnProperties columnProperties in properties.Channels)
            {
                // Returns the sorted ids of input channels that appear neither in this column's
                // graphs nor in its unused-series list, after records for deleted channels have
                // been removed.
                var unused = RemoveItemsForDeletedInputChannels(properties, columnProperties, inputChannels);

                // Columns without the flag ignore new input channels; those channels are not added
                // to the column.
                if (columnProperties.AddNewSeriesAutomatically)
                {
                    foreach (var id in unused)
                    {
                        // Each id is appended to the column's last group, or to a new group when
                        // there is none or the last one is full.
                        this.AddAutomaticGraph(id, columnProperties);
                    }
                }

                foreach (GraphGroupProperties graphGroupProperties in columnProperties.Channels)
                {
                    // GroupInformation decides whether each graph is judged on its own
                    // (IsLegendPerGraph) or the whole group is judged at once.
                    GraphGroupInformation groupInfo = graphGroupProperties.GroupInformation;

                    // In per-graph mode, each graph carries its own error state, while the series
                    // count limits are checked against the group's graph count. For example, with
                    // MinimumRequiredSeries 2 and one graph in the group, that graph is marked
                    // "Too few" but keeps its Series and HasForecast. Only graphs without an error
                    // widen the display range and join allSeries.
                    if (groupInfo.IsLegendPerGraph)
                    {
                        foreach (GraphProperties graph in graphGroupProperties.Channels)
                        {
                            var inputChannel = inputChannels[graph.InputChannelId];
                            // An input in error clears the series and takes the channel's
                            // description as error text; the count checks below are skipped for
                            // it.
                            if (inputChannel.IsError)
                            {
                                graph.HasInputError = true;
                                graph.ErrorText = inputChannel.Description;
                                graph.Series = null;
                            }
                            else
                            {
                                var series = inputChannel.ParentCalculationResult.Series;
                                graph.HasInputError = false;
                                graph.Series = inputChannel.ParentCalculationResult.Series;
                                // HasForecast is true when any observation of the series is
                                // flagged as a forecast.
                                graph.HasForecast = series.Observations.Any(o => o.IsForecast);

                                if (graphGroupProperties.Channels.Count < groupInfo.MinimumRequiredSeries)
                                {
                                    graph.HasInputError = true;
                                    graph.ErrorText = string.Format("Too few time series in graph. ");
                                }
                                else if (graphGroupProperties.Channels.Count > groupInfo.MaximumAllowedSeries)
                                {
                                    graph.HasInputError = true;
                                    graph.ErrorText = string.Format("Too many time series in graph. ");
                                }
                                else
                                {
                                    displayStart = Math.Min(displayStart, series.Observations.StartIndex);
                                    displayEnd = Math.Max(displayEnd, series.Observations.StartIndex + series.Observations.Count - 1);
                                    allSeries.Add(series);
                                }
                            }
                        }
                    }
                    else
                    {
                        // In group mode, the first pass attaches series or input errors to every
                        // graph; the group is then judged once as a whole.
                        foreach (GraphProperties graph in graphGroupProperties.Channels)
                        {
                            var inputChannel = inputChannels[graph.InputChannelId];
                            if (inputChannel.IsError)
                            {
                                graph.HasInputError = true;
                                graph.ErrorText = inputChannel.Description;
                                graph.Series = null;
                            }
                            else
                            {
                                Series series = inputChannel.ParentCalculationResult.Series;
                                graph.HasInputError = false;
                                graph.Series = series;
                            }
                        }

                        // The first graph with an input error supplies the group's error text;
                        // input errors take precedence over the too-few and too-many checks.
                        var inputError = graphGroupProperties.Channels.FirstOrDefault(graph => graph.HasInputError);
                        if (inputError != null)
                        {
                            graphGroupProperties.HasInputError = true;
                            graphGroupProperties.ErrorText = inputError.ErrorText;
                        }
                        else if (graphGroupProperties.Channels.Count < groupInfo.MinimumRequiredSeries)
                        {
                            graphGroupProperties.HasInputError = true;
                            graphGroupProperties.ErrorText = string.Format("Too few time series in group. ");
                        }
                        else if (graphGroupProperties.Channels.Count > groupInfo.MaximumAllowedSeries)
                        {
                            graphGroupProperties.HasInputError = true;
                            graphGroupProperties.ErrorText = string.Format("Too many time series in group. ");
                        }
                        else
                        {
                            graphGroupProperties.HasInputError = false;
                            // All graphs have a series here because none has an input error; the
                            // group has a forecast when any observation of any graph is a
                            // forecast.
                            graphGroupProperties.HasForecast = (from graph in graphGroupProperties.Channels
                                                                from observation in graph.Series.Observations
                                                                where observation.IsForecast
                                                                select observation).Any();

                            // When every series must have an observation, the group contributes
                            // only the overlap of its series spans: the latest start and the
                            // earliest end. For example, spans 10–20 and 15–30 contribute 15–20.
                            if (groupInfo.RequiresObservationForAllSeries)
                            {
                                int maxStart = Int32.MinValue;
                                int minEnd = Int32.MaxValue;

                                foreach (Series graphSeries in graphGroupProperties.Channels.Select(graph => graph.Series))
                                {
                                    maxStart = Math.Max(maxStart, graphSeries.Observations.StartIndex);
                                    minEnd = Math.Min(minEnd, graphSeries.Observations.StartIndex + graphSeries.Observations.Count - 1);
                                    allSeries.Add(graphSeries);
                                }

                                displayStart = Math.Min(displayStart, maxStart);
                                displayEnd = Math.Max(displayEnd, minEnd);
                            }
                            else
                            {
                                // Otherwise the group contributes the union of its series spans;
                                // spans 10–20 and 15–30 widen the range to 10–30.
                                foreach (Series graphSeries in graphGroupProperties.Channels.Select(graph => graph.Series))
                                {
                                    displayStart = Math.Min(displayStart, graphSeries.Observations.StartIndex);
                                    displayEnd = Math.Max(displayEnd, graphSeries.Observations.StartIndex + graphSeries.Observations.Count - 1);
                                    allSeries.Add(graphSeries);
                                }
                            }
                        }
                    }
                }

                // Series not placed in any group still get their series or error state attached,
                // but they do not affect the display range or allSeries.
                foreach (UnusedSeriesProperties graphProperties in columnProperties.UnusedSeries.Channels)
                {
                    var inputChannel = inputChannels[graphProperties.InputChannelId];
                    if (inputChannel.IsError)
                    {
                        graphProperties.HasInputError = true;
                        graphProperties.ErrorText = inputChannel.Description;
                        graphProperties.Series = null;
                    }
                    else
                    {
                        _ = inputChannel.ParentCalculationResult.Series;
                        graphProperties.HasInputError = false;
                        graphProperties.Series = inputChannel.ParentCalculationResult.Series;
                    }
                }
            }

            // A HashSet has no defined order, so the calendar comes from whichever contributing
            // series it yields first; that calendar is used for every cell index and alias context
            // below. When no graph contributed, firstSeries is null and range, axis, cell, alias,
            // dynamic text and legend work is all skipped, but the settings are still stored.
            Series firstSeries = allSeries.FirstOrDefault();
            if (firstSeries != null)
            {
                SeriesCalendar calendar = firstSeries.Calendar;

                // The stored range is in calendar indices, the same scale as
                // Observations.StartIndex.
                properties.ActualDisplayRangeStart = displayStart;
                properties.ActualDisplayRangeEnd = displayEnd;

                foreach (ColumnProperties columnProperties in properties.Channels)
                {
                    // Recalculate value range...
                    double actualMinimum = double.MaxValue;
                    double actualMaximum = double.MinValue;
                    // The value range is computed only when at least one axis bound is NaN. When
                    // both are set, this loop is skipped and both bounds are taken from the axis
                    // below; when only one is set, the computed value supplies the other.
                    if (Double.IsNaN(columnProperties.Axis.ValueRangeMinimum) || Double.IsNaN(columnProperties.Axis.ValueRangeMaximum))
                    {
                        foreach (GraphGroupProperties graphGroupProperties in columnProperties.Channels)
                        {
                            GraphGroupInformation info = graphGroupProperties.GroupInformation;
                            // In group mode, groups with an error are skipped entirely. In
                            // per-graph mode, the group is always visited and only graphs without
                            // an error are taken in the next step.
                            if (info.IsLegendPerGraph || !graphGroupProperties.HasInputError)
                            {
                                Series[] graphSeries = (from graph in graphGroupProperties.Channels
                                                        where !info.IsLegendPerGraph || !graph.HasInputError
                                                        select graph.Series).ToArray();

                                // actualMinimum and actualMaximum run across all groups of the
                                // column; each branch below only widens them.
                                if (info.RequiresObservationForAllSeries)
                                {
                                    // Stacked with all series required: per date, positive and
                                    // negative values are summed separately, and a date where any
                                    // series is missing is skipped. Values 3, -2 and 5 give sums 8
                                    // and -2. Both sums start at 0, so 3 and 5 give 8 and 0, and 0
                                    // enters the range.
                                    if (info.ObservationsAreStacked)
                                    {
                                        for (int date = displayStart; date <= displayEnd; ++date)
                                        {
                                            var containsMissing = false;
                                            var positiveSum = new ObservationValue(0.0);
                                            var negativeSum = new ObservationValue(0.0);
                                            for (int i = 0; i < graphSeries.Length; ++i)
                                            {
                                                ObservationValue overall = graphSeries[i].Observations[date];
                                                if (overall.IsMissing)
                                                {
                                                    containsMissing = true;
                                                    break;
                                                }

                                                if (overall >= new ObservationValue(0.0))
                                                {
                                                    positiveSum += overall;
                                                }
                                                else
                                                {
                                                    negativeSum += overall;
                                                }
                                            }

                                            if (!containsMissing && !positiveSum.IsMissing && !negativeSum.IsMissing)
                                            {
                                                actualMinimum = Math.Min(actualMinimum, positiveSum.Value);
                                                actualMaximum = Math.Max(actualMaximum, positiveSum.Value);
                                                actualMinimum = Math.Min(actualMinimum, negativeSum.Value);
                                                actualMaximum = Math.Max(actualMaximum, negativeSum.Value);
                                            }
                                        }
                                    }
                                    else if (info.UseFirstSeriesForValueScale)
                                    {
                                        for (int date = displayStart; date <= displayEnd; ++date)
                                        {
                                            var containsMissing = false;
                                            double localMinimum = double.MaxValue;
                                            double localMaximum = double.MinValue;

                                            for (int i = 0; i < graphSeries.Length; ++i)
                                            {
                                                ObservationValue overall = graphSeries[i].Observations[date];
                                                if (overall.IsMissing)
                                                {
                                                    containsMissing = true;
                                                    break;
                                                }

                                                if (i == 0)
                                                {
                                                    localMinimum = Math.Min(localMinimum, overall.Value);
                                                    localMaximum = Math.Max(localMaximum, overall.Value);
                                                }
                                            }

                                            if (!containsMissing)
                                            {
                                                actualMinimum = Math.Min(actualMinimum, localMinimum);
                                                actualMaximum = Math.Max(actualMaximum, localMinimum);
                                                actualMinimum = Math.Min(actualMinimum, localMaximum);
                                                actualMaximum = Math.Max(actualMaximum, localMaximum);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Unstacked with all series required: per date, the
                                        // smallest and largest values across the series widen the
                                        // range, unless any series is missing at that date.
                                        for (int date = displayStart; date <= displayEnd; ++date)
                                        {
                                            var containsMissing = false;
                                            double localMinimum = double.MaxValue;
                                            double localMaximum = double.MinValue;

                                            for (int i = 0; i < graphSeries.Length; ++i)
                                            {
                                                ObservationValue overall = graphSeries[i].Observations[date];
                                                if (overall.IsMissing)
                                                {
                                                    containsMissing = true;
                                                    break;
                                                }

                                                localMinimum = Math.Min(localMinimum, overall.Value);
                                                localMaximum = Math.Max(localMaximum, overall.Value);
                                            }

                                            if (!containsMissing)
                                            {
                                                actualMinimum = Math.Min(actualMinimum, localMinimum);
                                                actualMaximum = Math.Max(actualMaximum, localMinimum);
                                                actualMinimum = Math.Min(actualMinimum, localMaximum);
                                                actualMaximum = Math.Max(actualMaximum, localMaximum);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Stacked without the requirement: missing values are left out
                                    // of the sums, and every date contributes. A date where all
                                    // values are missing still adds 0 through both sums.
                                    if (info.ObservationsAreStacked)
                                    {
                                        for (int date = displayStart; date <= displayEnd; ++date)
                                        {
                                            var positiveSum = new ObservationValue(0.0);
                                            var negativeSum = new ObservationValue(0.0);
                                            for (int i = 0; i < graphSeries.Length; ++i)
                                            {
                                                ObservationValue overall = graphSeries[i].Observations[date];
                                                if (!overall.IsMissing)
                                                {
                                                    if (overall >= new ObservationValue(0.0))
                                                    {
                                                        positiveSum += overall;
                                                    }
                                                    else
                                                    {
                                                        negativeSum += overall;
                                                    }
                                                }
                                            }

                                            actualMinimum = Math.Min(actualMinimum, positiveSum.Value);
                                            actualMaximum = Math.Max(actualMaximum, positiveSum.Value);
                                            actualMinimum = Math.Min(actualMinimum, negativeSum.Value);
                                            actualMaximum = Math.Max(actualMaximum, negativeSum.Value);
                                        }
                                    }
                                    else
                                    {
                                        // Unstacked: with UseFirstSeriesForValueScale the array is
                                        // cut to the first series. Then every non-missing value on
                                        // every date widens the range.
                                        if (info.UseFirstSeriesForValueScale)
                                        {
                                            graphSeries = graphSeries.Take(1).ToArray();
                                        }

                                        for (int date = displayStart; date <= displayEnd; ++date)
                                        {
                                            for (int i = 0; i < graphSeries.Length; ++i)
                                            {
                                                ObservationValue overall = graphSeries[i].Observations[date];
                                                if (!overall.IsMissing)
                                                {
                                                    actualMinimum = Math.Min(actualMinimum, overall.Value);
                                                    actualMaximum = Math.Max(actualMaximum, overall.Value);
                                                }
                                            }
                                        }
                                    }
                                }

                                // Anchoring widens the running range to include zero: 5..12
                                // becomes 0..12 and -8..-3 becomes -8..0.
                                if (info.AnchoredToOrigin)
                                {
                                    if (actualMaximum < 0.0)
                                    {
                                        actualMaximum = 0.0;
                                    }

                                    if (actualMinimum > 0.0)
                                    {
                                        actualMinimum = 0.0;
                                    }
                                }
                            }
                        }
                    }

                    // A bound set on the axis overrides the computed one and marks the range as
                    // user-defined; the flag is only ever set here, never cleared.
                    if (!Double.IsNaN(columnProperties.Axis.ValueRangeMinimum))
                    {
                        actualMinimum = columnProperties.Axis.ValueRangeMinimum;
                        columnProperties.Axis.HasUserDefinedValueRange = true;
                    }

                    if (!Double.IsNaN(columnProperties.Axis.ValueRangeMaximum))
                    {
                        actualMaximum = columnProperties.Axis.ValueRangeMaximum;
                        columnProperties.Axis.HasUserDefinedValueRange = true;
                    }

                    // If there is no variance in the display data, adjust the limits so there is some area to draw the line in...
                    var delta = Math.Max(Math.Abs(actualMinimum), Math.Abs(actualMaximum));
                    // If the span is below a billionth of the larger magnitude, both ends move out
                    // by 1% of it. Min and max 50 give delta 50 and a range of 49.5..50.5. When
                    // both are 0, delta is 0, the test 0 < 0 fails and the range stays 0 to 0.
                    var epsilon = delta / 1000000000.0;
                    if (Math.Abs(actualMaximum - actualMinimum) < epsilon)
                    {
                        actualMinimum -= delta * 0.01;
                        actualMaximum += delta * 0.01;
                    }

                    columnProperties.Axis.ActualValueRangeMinimum = actualMinimum;
                    columnProperties.Axis.ActualValueRangeMaximum = actualMaximum;

                    // Here, also adjust the cell observed display range...
                    var orderedData = columnProperties.Cells.Channels;
                    // Cell indices are recomputed from each cell's PointInTime on the chosen
                    // calendar. Cells outside the display range are dropped. The loop runs
                    // backwards so that RemoveAt does not shift cells not yet visited.
                    for (int i = orderedData.Count - 1; i >= 0; --i)
                    {
                        CellProperties cellProperties = orderedData[i];
                        cellProperties.Index = cellProperties.PointInTime.GetCalendarIndex(calendar, true);
                        if (cellProperties.Index < properties.ActualDisplayRangeStart || cellProperties.Index > properties.ActualDisplayRangeEnd)
                        {
                            orderedData.RemoveAt(i);
                            properties.SaveAllProperties = true;
                        }
                    }

                    // Sorts the existing collection in place with Move, using a sorted snapshot.
                    // For indices [7,5,6] the snapshot is [5,6,7]: i=0 moves 5 to front giving
                    // [5,7,6], and i=1 moves 6 to position 1 giving [5,6,7].
                    orderedData.OrderBy(r => r.Index).ToList().ForEachWithIndex((r, i) =>
                        {
                            int oldIndex = orderedData.IndexOf(r);
                            if (oldIndex != i)
                            {
                                orderedData.Move(oldIndex, i);
                            }
                        });
                    // For text columns, exactly one cell per display index is made. orderedData is
                    // the same collection as Cells.Channels, so inserts and adds change it
                    // directly. For range 3..6 with cells 4 and 6: a blank 3 is inserted before 4,
                    // a blank 5 is inserted before 6, and the result is 3,4,5,6.
                    if (columnProperties.ColumnInformation.HasCellText)
                    {
                        int index = 0;
                        for (int i = properties.ActualDisplayRangeStart; i <= properties.ActualDisplayRangeEnd; i++)
                        {
                            if (index >= orderedData.Count)
                            {
                                // When the existing cells run out, a new cell is appended with a
                                // freshly generated channel id and a PointInTime built from the
                                // calendar index.
                                var data = (CellProperties)this.m_recordFactory.Create(typeof(CellProperties), null);
                                EmptyProperties.LoadRecord(data, this.m_converter, this.m_recordFactory);
                                data.AnalysisChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                                data.Index = i;
                                data.PointInTime = new PointInTime(calendar, i);

                                columnProperties.Cells.Channels.Add(data);
                            }
                            else
                            {
                                CellProperties data;
                                // The assignment inside the condition re-reads the cell at index
                                // after each insert. Because index is advanced with each insert,
                                // it keeps pointing at the same existing cell until i reaches its
                                // Index.
                                while (i < (data = orderedData[index]).Index)
                                {
                                    var emptyData = (CellProperties)this.m_recordFactory.Create(typeof(CellProperties), null);
                                    EmptyProperties.LoadRecord(emptyData, this.m_converter, this.m_recordFactory);
                                    emptyData.AnalysisChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
                                    emptyData.Index = i;
                                    emptyData.PointInTime = new PointInTime(calendar, i);

                                    columnProperties.Cells.Channels.Insert(index, emptyData);
                                    index++;
                                    i++;
                                }
                            }

                            index++;
                        }

                        // The cell count is capped at the range length, for example 4 cells for
                        // range 3..6; surplus cells are removed from the end.
                        int excessCount = (properties.ActualDisplayRangeEnd - properties.ActualDisplayRangeStart + 1);
                        while (excessCount < orderedData.Count)
                        {
                            orderedData.RemoveAt(excessCount);
                            properties.SaveAllProperties = true;
                        }
                    }
                }
            }

            // Templates are applied after pruning and automatic additions, so automatic style
            // numbering follows the final graph order; this also runs when no series contributed.
            ApplyTemplates(graphTemplates, properties);

            if (firstSeries != null)
            {
                SeriesCalendar calendar = firstSeries.Calendar;

                // Input channels sorted by Id get aliases s1, s2 and so on: ids "b" and "a" give
                // "a"→s1 and "b"→s2. Both maps use upper-invariant keys ("S1", the uppercased id),
                // so two ids differing only in case would make Add throw an ArgumentException.
                int n = 1;
                var aliasToId = new Dictionary<string, string>();
                var idToAlias = new Dictionary<string, string>();
                foreach (InternalChannelSettings setting in inputChannels.OrderBy(i => i.Value.Id).Select(i => i.Value))
                {
                    string alias = "s" + n;
                    idToAlias.Add(setting.Id.ToUpperInvariant(), alias);
                    aliasToId.Add(alias.ToUpperInvariant(), setting.Id);
                    ++n;
                }

                properties.IdToAliasMap = new ReadOnlyDictionary<string, string>(idToAlias);
                properties.AliasToIdMap = new ReadOnlyDictionary<string, string>(aliasToId);

                // Computed before dynamic text processing; the legend decision at the end uses it.
                GraphProperties singleLegendItem = FindSingleLegendItem(properties);

                // Custom magnitude and frequency names are used only when their Use flags are set;
                // otherwise the template's providers are used. The culture comes from LocaleName
                // through GetCulture.
                var rootContext = new ExpressionContext(
                    properties.MagnitudeName.UseCustomMagnitudeNames ? (IScaleMagnitudeNameProvider)properties.MagnitudeName : properties.Template.MagnitudeName,
                    properties.FrequencyName.UseCustomFrequencyNames ? (IFrequencyLanguageProvider)properties.FrequencyName : properties.Template.FrequencyName,
                    GetCulture(properties),
                    new ReadOnlyDictionary<string, InternalChannelSettings>(inputChannels),
                    new ReadOnlyDictionary<string, string>(aliasToId),
                    calendar);
                // Document data available to dynamic texts: the current local time,
                // DocumentSourceEntityNames (passed for both the sources and the abbreviations
                // entries), a null automatic title, and the document name, which prefers the
                // series-list document name.
                rootContext.SetDocumentData(WellKnownChartDocumentProperties.NowMetadata, DateTime.Now);
                rootContext.SetDocumentData(WellKnownChartDocumentProperties.DocumentSourcesMetadata, result.GlobalState.DocumentSourceEntityNames);
                rootContext.SetDocumentData(WellKnownChartDocumentProperties.DocumentSourceAbbreviationsMetadata, result.GlobalState.DocumentSourceEntityNames);
                rootContext.SetDocumentData(WellKnownChartDocumentProperties.AutomaticTitleMetadata, null);
                rootContext.SetDocumentData(WellKnownChartDocumentProperties.DocumentNameMetadata, result.GlobalState.SeriesListDocumentName ?? result.GlobalState.DocumentName);
                // Labels come from all contributing series through AllSameOrDefault and are used
                // both by the dynamic text group and the stored properties.
                ValueLabels valueLabels = allSeries.Select(s => s.Labels).AllSameOrDefault();
                var dynamicTextGroup = new BarChartDynamicTextGroup(properties, calendar, valueLabels);
                dynamicTextGroup.Initialize();
                // The result maps input channel ids to title attribute lists, which the tooltip
                // code looks up by InputChannelId. When the coordinator gives no cache preference,
                // DownloadIfExpired is used. Because of ConfigureAwait(false), the remaining steps
                // may run on a thread-pool thread.
                IDictionary<string, IList<Pair<string, object>>> titleAttributeSets
                    = await this.m_dynamicTextProcessor.Process(
                        rootContext,
                        dynamicTextGroup,
                        coordinator.CachePreference ?? CachePreference.DownloadIfExpired,
                        coordinator.CancellationToken)
                        .ConfigureAwait(false);
                properties.ValueLabels = valueLabels;
                properties.Calendar = calendar;

                // Runs after dynamic text processing because it needs the title attribute sets it
                // returned.
                await this.ApplyToolTipDescriptions(titleAttributeSets, properties, coordinator.CancellationToken).ConfigureAwait(false);

                // Compute the ShowLegend flag...
                if (properties.Legend.UseCustomShowLegend ? properties.Legend.ShowLegend : properties.Template.Legend.ShowLegend)
                {
                    // When the legend is enabled (custom flag or template), it is hidden only if
                    // there is exactly one legend item and the processed dynamic text referenced
                    // AutomaticTitleUpper. Both conditions depend on processing having run.
                    properties.Legend.ActualShowLegendOverride = singleLegendItem == null || !rootContext.ReferencedDocumentData.ContainsKey(WellKnownChartDocumentProperties.AutomaticTitleUpper);
                }
                else
                {
                    properties.Legend.ActualShowLegendOverride = false;
                }
            }

            // Stored and flagged even when no series contributed, so the next DoCalculate call
            // returns at once.
            settings.Properties = properties;
            settings.IsCalculated = true;
            return true;
        }

        /// <summary>
        /// Only groups in columns of type Graph get tooltips and legend texts. All groups are
        /// processed at once through Task.WhenAll, and each task writes only its own group and that
        /// group's graphs.
        /// </summary>
        private Task ApplyToolTipDescriptions(
            IDictionary<string, IList<Pair<string, object>>> titleAttributeSets,
            BarChartProperties properties,
            CancellationToken cancellationToken)
            => Task.WhenAll(
                properties.Channels
                    .Where(c => c.ColumnType == ColumnType.Graph)
                    .SelectMany(c => c.Channels)
                    .Select(groupProperties => this.ApplyToolTipDescription(titleAttributeSets, groupProperties, cancellationToken)));

        private async Task ApplyToolTipDescription(
            IDictionary<string, IList<Pair<string, object>>> titleAttributeSets,
            GraphGroupProperties groupProperties,
            CancellationToken cancellationToken)
        {
            if (!groupProperties.GroupInformation.IsLegendPerGraph)
            {
                // If the input channel fulfills the minimum requirement, and all the title attribute sets
                if (!groupProperties.HasInputError &&
                     !groupProperties.Channels.Any(
                            sg =>
                            sg.HasInputError ||
                            !titleAttributeSets.ContainsKey(sg.InputChannelId)))
                {
                    // Attribute lists are taken in graph order. common is their intersection
                    // (Intersect also drops duplicates), and unique is each list minus common.
                    // [A,B,C] and [A,B,D] give common [A,B] and unique [C] and [D]. The tooltip is
                    // built from common and each legend from its own unique list. First requires
                    // at least one graph.
                    List<IList<Pair<string, object>>> metaTitleAttributeSets = groupProperties.Channels
                        .Select(g => g.InputChannelId)
                        .Select(id => titleAttributeSets[id])
                        .ToList();

                    IList<Pair<string, object>> common = metaTitleAttributeSets.First().ToList();
                    foreach (var attributes in metaTitleAttributeSets.Skip(1))
                    {
                        common = common.Intersect(attributes).ToList();
                    }

                    List<List<Pair<string, object>>> unique
                        = metaTitleAttributeSets
                            .Select(attr => attr.Except(common).ToList())
                            .ToList();

                    groupProperties.ToolTipText = await this.m_titleGenerator.AssembleTitle(common, cancellationToken).ConfigureAwait(false);
                    var i = 0;
                    foreach (GraphProperties graph in groupProperties.Channels)
                    {
                        // A FullDescription meta attribute on the series takes priority over the
                        // generated legend text.
                        if (graph.Series.MetaAttributes.TryGetFirstValue("FullDescription", out string fullDescription))
                        {
                            graph.LegendText = fullDescription;
                        }
                        else
                        {
                            graph.LegendText = await this.m_titleGenerator.AssembleTitle(unique[i], cancellationToken).ConfigureAwait(false);
                        }

                        i++;
                    }
                }
                else
                {
                    // Reached when the group has an error, or some graph has an error or no
                    // attribute set. Titles are built from the meta attributes of graphs that have
                    // a series.
                    IEnumerable<MetaAttributeCollection> metaAttributeCollections
                        = groupProperties.Channels
                            .Select(sg => sg.Series)
                            .Where(s => s != null)
                            .Select(s => s.MetaAttributes);

                    var titles = await this.m_titleGenerator.GetCommonAndUniqueTitlesForEntities(
                        "TimeSeries",
                        metaAttributeCollections,
                        cancellationToken: cancellationToken)
                        .ConfigureAwait(false);

                    // An errored group shows its error text as tooltip instead of the common
                    // title.
                    if (groupProperties.HasInputError)
                    {
                        groupProperties.ToolTipText = groupProperties.ErrorText;
                    }
                    else
                    {
                        groupProperties.ToolTipText = titles.CommonTitle;
                    }

                    var i = 0;
                    // UniqueTitles are matched by position, so this filter must stay identical to
                    // the non-null filter used to build metaAttributeCollections.
                    foreach (GraphProperties graph in groupProperties.Channels.Where(sg => sg.Series != null))
                    {
                        graph.LegendText = titles.UniqueTitles[i];
                        i++;
                    }
                }
            }
            else
            {
                // In per-graph mode, only graphs whose LegendMode is None get a generated legend
                // text, and graphs with an error are skipped. The text is FullDescription if
                // present, otherwise the dynamic text attributes, otherwise a title built from the
                // series' meta attributes.
                foreach (var graph in groupProperties.Channels.Where(sg => sg.LegendMode == TextMode.None))
                {
                    // If the input channel fulfills the minimum requirement, and all the title attribute sets
                    if (!graph.HasInputError &&
                        titleAttributeSets.ContainsKey(graph.InputChannelId))
                    {
                        if (graph.Series.MetaAttributes.TryGetFirstValue("FullDescription", out string fullDescription))
                        {
                            graph.LegendText = fullDescription;
                        }
                        else
                        {
                            graph.LegendText = await this.m_titleGenerator.AssembleTitle(titleAttributeSets[graph.InputChannelId], cancellationToken).ConfigureAwait(false);
                        }
                    }
                    else if (!graph.HasInputError)
                    {
                        graph.LegendText = await this.m_titleGenerator.GetTitleForEntity("TimeSeries", graph.Series.MetaAttributes, cancellationToken: cancellationToken).ConfigureAwait(false);
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Style", "IDE0078:Use pattern matching", Justification = "Readability")]
        private static void ApplyTemplates(List<GraphTemplateProperties> graphTemplates, BarChartProperties properties)
        {
            // One counter runs across all template-using columns. A per-graph group uses one slot
            // per graph, and any other group uses one slot for itself. For example, a per-graph
            // group with two graphs followed by a plain group gives slots 0, 1 and 2, and the
            // count continues into the next column. Other columns do not advance the counter.
            int i = 0;
            foreach (ColumnProperties columnProperties in properties.Channels)
            {
                if (columnProperties.ColumnInformation.UsesGraphTemplates)
                {
                    foreach (GraphGroupProperties graphGroupProperties in columnProperties.Channels)
                    {
                        if (graphGroupProperties.GroupInformation.IsLegendPerGraph)
                        {
                            foreach (GraphProperties graph in graphGroupProperties.Channels)
                            {
                                ApplyGraphTemplate(i, graphTemplates, graph);
                                i++;
                            }

                            continue;
                        }

                        ApplyGraphTemplate(i, graphTemplates, graphGroupProperties);
                        i++;
                    }
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", Justification = "Life of a complex algorithm")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:VariableNamesShouldNotMatchFieldNames", Justification = "Readability")]
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", Justification = "Readability")]
        [SuppressMessage("Microsoft.Style", "IDE0046:Convert to conditional expression", Justification = "Readability")]
        [SuppressMessage("Microsoft.Style", "IDE0078:Use pattern matching", Justification = "Readability")]
        [SuppressMessage("Microsoft.Style", "IDE0059:Unnecessary assignment of a value", Justification = "Readability")]
        private static void ApplyGraphTemplate(int index, List<GraphTemplateProperties> graphTemplates, GraphProperties graph)
        {
            // Automatic uses the slot modulo the template count, so slot 9 of 8 templates gives 1
            // (GraphTemplate2). Custom uses the graph's own style values as its template.
            // TemplateStyle1..8 fix indices 0..7, and any other value falls back to 0.
            IGraphTemplate graphTemplate = null;

            switch (graph.GraphStyleSource)
            {
                case GraphStyleSource.Automatic:
                    {
                        index = index % graphTemplates.Count;
                        break;
                    }

                case GraphStyleSource.Custom:
                    {
                        graphTemplate = graph;
                        break;
                    }

                case GraphStyleSource.TemplateStyle1:
                    {
                        index = 0;
                        break;
                    }

                case GraphStyleSource.TemplateStyle2:
                    {
                        index = 1;
                        break;
                    }

                case GraphStyleSource.TemplateStyle3:
                    {
                        index = 2;
                        break;
                    }

                case GraphStyleSource.TemplateStyle4:
                    {
                        index = 3;
                        break;
                    }

                case GraphStyleSource.TemplateStyle5:
                    {
                        index = 4;
                        break;
                    }

                case GraphStyleSource.TemplateStyle6:
                    {
                        index = 5;
                        break;
                    }

                case GraphStyleSource.TemplateStyle7:
                    {
                        index = 6;
                        break;
                    }

                case GraphStyleSource.TemplateStyle8:
                    {
                        index = 7;
                        break;
                    }

                default:
                    {
                        index = 0;
                        break;
                    }
            }

            if (graphTemplate == null)
            {
                graphTemplate = graphTemplates[index];
            }

            // Copies the chosen style into the Actual values, so normal and forecast drawing read
            // one resolved set; Template keeps a reference to the source of the style.
            graph.ActualColor = graphTemplate.Color;
            graph.ActualBorderColor = graphTemplate.BorderColor;
            graph.ActualLineWidth = graphTemplate.LineWidth;
            graph.ActualBorderWidth = graphTemplate.BorderWidth;
            graph.ActualLineDashStyle = graphTemplate.LineDashStyle;
            graph.ActualMarkerColor = graphTemplate.MarkerColor;
            graph.ActualMarkerSize = graphTemplate.MarkerSize;
            graph.ActualMarkerStyle = graphTemplate.MarkerStyle;
            graph.ActualForecastColor = graphTemplate.ForecastColor;
            graph.ActualForecastBorderColor = graphTemplate.ForecastBorderColor;
            graph.ActualForecastLineWidth = graphTemplate.ForecastLineWidth;
            graph.ActualForecastBorderWidth = graphTemplate.ForecastBorderWidth;
            graph.ActualForecastLineDashStyle = graphTemplate.ForecastLineDashStyle;
            graph.ActualForecastMarkerColor = graphTemplate.ForecastMarkerColor;
            graph.ActualForecastMarkerSize = graphTemplate.ForecastMarkerSize;
            graph.ActualForecastMarkerStyle = graphTemplate.ForecastMarkerStyle;

            graph.Template = graphTemplate;
        }

        /// <summary>
        /// The new graph uses the input channel id as both its own channel id and its input id. It
        /// is appended to the column's last group unless there is none or that group already holds
        /// MaximumAllowedSeries graphs. With a maximum of 3 and a full last group, a new group of
        /// the column's default type is created.
        /// </summary>
        private void AddAutomaticGraph(string inputChannelId, ColumnProperties column)
        {
            GraphProperties graphProperties = (GraphProperties)this.m_recordFactory.Create(typeof(GraphProperties), null);
            EmptyProperties.LoadRecord(graphProperties, this.m_converter, this.m_recordFactory);
            graphProperties.AnalysisChannelId = inputChannelId;
            graphProperties.InputChannelId = inputChannelId;

            GraphGroupProperties graphGroupProperties = column.Channels.LastOrDefault();
            if (graphGroupProperties == null || graphGroupProperties.Channels.Count >= graphGroupProperties.GroupInformation.MaximumAllowedSeries)
            {
                graphGroupProperties = (GraphGroupProperties)this.m_recordFactory.Create(typeof(GraphGroupProperties), null);
                EmptyProperties.LoadRecord(graphGroupProperties, this.m_converter, this.m_recordFactory);
                // The first group of an empty column takes the input channel id as its channel id;
                // later groups get a generated id.
                graphGroupProperties.AnalysisChannelId = column.Channels.Count == 0
                    ? inputChannelId
                    : ManuscriptPropertiesBase.CreateChannelPropertiesId();
                graphGroupProperties.GraphType = column.ColumnInformation.DefaultGroupType;
                column.Channels.Add(graphGroupProperties);
            }

            graphGroupProperties.Channels.Add(graphProperties);
        }

        private static List<string> RemoveItemsForDeletedInputChannels(BarChartProperties properties, ColumnProperties columnProperties, Dictionary<string, InternalChannelSettings> inputChannels)
        {
            // Unused entries are keyed by input channel id (ToDictionary throws on duplicates);
            // entries whose channel no longer exists are removed from the column.
            var unusedProps = columnProperties.UnusedSeries.Channels
                .ToDictionary(s => s.InputChannelId);
            var removedIds = new HashSet<string>();

            foreach (string id in unusedProps.Keys)
            {
                if (!inputChannels.ContainsKey(id))
                {
                    removedIds.Add(id);
                }
            }

            foreach (string id in removedIds)
            {
                UnusedSeriesProperties channels = unusedProps[id];
                columnProperties.UnusedSeries.Channels.Remove(channels);
                unusedProps.Remove(id);
            }

            // Any removal marks all properties for saving; an earlier true value is kept.
            properties.SaveAllProperties = properties.SaveAllProperties || removedIds.Count > 0;

            var usedChannelIds = new HashSet<string>();
            var foundDeleted = false;
            // Walks groups and graphs backwards so that RemoveAt does not shift items not yet
            // visited. Graphs with a deleted channel are removed, and groups left empty are
            // removed too, including groups that were already empty. Ids of surviving graphs are
            // collected as used.
            for (int i = columnProperties.Channels.Count - 1; i >= 0; --i)
            {
                var groupProperties = columnProperties.Channels[i];
                for (int j = groupProperties.Channels.Count - 1; j >= 0; --j)
                {
                    var graphProperties = groupProperties.Channels[j];
                    if (!inputChannels.ContainsKey(graphProperties.InputChannelId))
                    {
                        groupProperties.Channels.RemoveAt(j);
                        foundDeleted = true;
                    }
                    else
                    {
                        usedChannelIds.Add(graphProperties.InputChannelId);
                    }
                }

                if (groupProperties.Channels.Count == 0)
                {
                    columnProperties.Channels.RemoveAt(i);
                    foundDeleted = true;
                }
            }

            properties.SaveAllProperties = properties.SaveAllProperties | foundDeleted;

            // Ids parked as unused also count as used, so they are not added to the column again
            // as new series.
            unusedProps.Keys.ForEach(unused => usedChannelIds.Add(unused));

            // Inputs a, b and c, with a graph for a and c parked as unused, return [b]; the result
            // is sorted by id.
            return inputChannels.Keys.Except(usedChannelIds).OrderBy(id => id).ToList();
        }

        [SuppressMessage("Microsoft.Design", "CA1502:AvoidExcessiveComplexity", Justification = "Do not need this warning, eventually we want to move this to a separate legend generator. ")]
        private static GraphProperties FindSingleLegendItem(BarChartProperties properties)
        {
            // Counts legend entries among groups with IncludeInLegend, counting only entries whose
            // LegendMode is not None: each graph in per-graph groups, otherwise the group itself.
            // Returns the entry only when there is exactly one; it returns null for none or as
            // soon as a second entry is found.
            GraphProperties singleLegendItem = null;
            foreach (GraphGroupProperties info in properties.Channels.SelectMany(c => c.Channels).Where(g => g.GroupInformation.IncludeInLegend))
            {
                if (info.GroupInformation.IsLegendPerGraph)
                    {
                    foreach (GraphProperties graphProperties in info.Channels)
                    {
                        if (graphProperties.LegendMode != TextMode.None)
                    {
                            if (singleLegendItem != null)
                            {
                                return null;
                            }

                            singleLegendItem = graphProperties;
                        }
                    }

                    continue;
                    }

                if (info.LegendMode != TextMode.None)
                {
                    if (singleLegendItem != null)
                    {
                        return null;
                    }

                    singleLegendItem = info;
                }
            }

            return singleLegendItem;
        }

        private static CultureInfo GetCulture(BarChartProperties properties)
        {
            // An empty or null LocaleName uses the current culture. CreateSpecificCulture turns a
            // neutral name into a specific one, such as "de" into "de-DE". An unknown name throws
            // an ArgumentException (CultureNotFoundException derives from it) and also falls back
            // to the current culture.
            var localeName = properties.LocaleName;
            if (string.IsNullOrEmpty(localeName))
            {
                return CultureInfo.CurrentCulture;
            }

            try
            {
                return CultureInfo.CreateSpecificCulture(localeName);
            }
            catch (ArgumentException)
            {
                return CultureInfo.CurrentCulture;
            }
        }

        private bool CheckAndPreparePartialCalculations(AnalysisProperties analysisProperties, IEnumerable<CalculationResult> inputData, CalculationResult result)
        {
            // Starts with every stored channel setting. Each id seen in the inputs is removed, so
            // the entries left over at the end are stale.
            var internalChannelSettingsLookUp = result.InternalChannelSettings.ToDictionary(x => x.Id, x => x);

            // The result is dirty when the global state is dirty, nothing is stored yet, or the
            // analysis properties differ. forceRefresh keeps this initial value: a dirty result
            // rebuilds every channel setting, and otherwise only missing settings or settings with
            // a changed calculation tag are rebuilt.
            var isDirty = result.GlobalState.IsDirty || result.AnalysisProperties == null || result.InternalSettings == null || !result.AnalysisProperties.Equals(analysisProperties);
            bool forceRefresh = isDirty;
            foreach (CalculationResult inputCalculationResult in inputData)
            {
                foreach (ChannelCalculationResult channelCalculationResult in this.GetCalculationResults(inputCalculationResult))
                {
                    internalChannelSettingsLookUp.Remove(channelCalculationResult.Id);

                    InternalChannelSettings settings = result.FindInternalChannelSettings(channelCalculationResult.Id);

                    if (forceRefresh || settings == null || channelCalculationResult.CalculationTag != settings.ParentCalculationTag)
                    {
                        isDirty = true;

                        // Replaces the channel's stored settings with new ones built from its
                        // current calculation result.
                        result.StoreInternalChannelSettings(new InternalChannelSettings(channelCalculationResult.Id, channelCalculationResult));
                    }
                }
            }

            // Any dirtiness or stale channel yields a new settings object whose IsCalculated is
            // not yet set, so the next DoCalculate recomputes. The result is re-initiated with the
            // current analysis properties.
            if (isDirty || result.AnalysisProperties == null || internalChannelSettingsLookUp.Count > 0)
            {
                result.InternalSettings = new BarChartPresentationSettings();
                result.InitiateForNewData(analysisProperties);
            }

            foreach (var channelToRemove in internalChannelSettingsLookUp.Values)
            {
                // The IsDebugEnabled check avoids formatting the message when debug logging is
                // off.
                if (this.m_logger.IsDebugEnabled)
                {
                    this.m_logger.LogDebugFormat("InternalChannelSetting no longer used. Removing: AnalysisChannelId={0}", channelToRemove.Id);
                }

                result.RemoveInternalChannelSettings(channelToRemove);
            }

            // No check in this method fails, so true is returned on every path.
            return true;
        }

        /// <summary>
        /// Derived classes can choose which channel results of an input count; by default, the
        /// time-series channel results are used.
        /// </summary>
        protected virtual IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult)
        {
            return inputCalculationResult.TimeSeries.ChannelCalculationResults;
        }
    }
}
