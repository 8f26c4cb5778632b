/*
 * Builds a time chart's display model from its stored chart properties and the channels calculated
 * upstream, as an abstract analysis that derived charts specialise. DoAnnounce compares the
 * incoming channel results and properties with what the result already holds, and replaces the
 * result's settings when anything changed. DoCalculate then loads the chart record through the
 * record factory, using the type registrations made in the constructor. It prunes and reorders
 * panes, graph groups and subgraphs, and adds automatic subgraphs for inputs nobody references. It
 * then attaches series and errors, works out display ranges, value labels, channel aliases,
 * dynamic titles and tooltip descriptions, and stores the finished chart in
 * ChartPresentationSettings. DoCalculate casts result.InternalSettings to
 * ChartPresentationSettings, which DoAnnounce creates whenever it resets the result, and its
 * IsCalculated flag turns repeated calls into no-ops until the next reset.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Parameters;
using ZallaRen.Collections;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Logging;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    /// <summary>
    /// Analysis base class for time charts: subclasses supply the chart information and may
    /// override the default calendar frequency and the source of channel results.
    /// </summary>
    [SuppressMessage("ReSharper", "PartialTypeWithSinglePart")]
    public abstract class ChartPresentationBase : IAnalysis
    {
        #region Fields

        /// <summary>
        /// An empty channel properties object shared by all instances. Loading a freshly created
        /// group or subgraph from it sends the new record through the same LoadRecord path used for
        /// stored records, but with no stored values.
        /// </summary>
        private static readonly AnalysisChannelProperties EmptyProperties = ManuscriptPropertiesBase.CreateChannelProperties();
        /// <summary>
        /// Splits a graph hint group attribute into group ids, so a value of "A|B" places the
        /// channel in groups A and B; empty pieces such as the middle of "A||B" are dropped.
        /// </summary>
        private static readonly char[] GraphHintGroupSeparator = {'|'};

        /// <summary>
        /// Supplies line width, marker size, default group type, axis capabilities and the metadata
        /// attribute names used for graph hints.
        /// </summary>
        private readonly ChartPresentationInformationBase m_analysisInformation;
        private readonly ILogger m_logger;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private readonly IDynamicTextProcessor m_dynamicTextProcessor;
        private readonly ITitleGenerator m_titleGenerator;

        #endregion

        #region Constructors

        /// <summary>
        /// Keeps the dependencies and registers with the record factory how each property type
        /// inside a chart record is built. The lambdas capture this instance, so records loaded
        /// through this factory get this chart's line width, marker size and group type.
        /// </summary>
        protected ChartPresentationBase(ChartPresentationInformationBase analysisInformation, ILogger logger, IDictionaryAttributeCollectionSource attributeCollectionSource, IConverter converter, IRecordFactory recordFactory, IDynamicTextProcessor dynamicTextProcessor, ITitleGenerator titleGenerator)
        {
            m_analysisInformation = analysisInformation;
            m_logger = logger;
            m_attributeCollectionSource = attributeCollectionSource;
            m_converter = converter;
            m_recordFactory = recordFactory;
            m_dynamicTextProcessor = dynamicTextProcessor;
            m_titleGenerator = titleGenerator;
            recordFactory.RegisterType<IGridLinesProperties, GridLinesProperties>();
            // A group record is only created when the stored GraphGroupType is a defined enum
            // value; any other value makes the factory return null instead of a group.
            recordFactory.RegisterType<TimeChartGraphGroupProperties>((_, properties) =>
            {
                GraphGroupType graphGroupType = properties.GetProperty<GraphGroupType>("GraphGroupType", m_converter);
                return typeof(GraphGroupType).IsEnumDefined(graphGroupType) ? CreateNewGraphGroup() : null;
            });
            recordFactory.RegisterType<TimeChartSubGraphProperties>(_ => CreateNewSubGraph());
            // The template index comes from the last character of the record name only, minus one:
            // a name ending in "3" gives index 2. int.Parse throws if that character is not a
            // digit. The second argument is true exactly when the chart's line width is zero.
            recordFactory.RegisterType<TemplateGraphProperties>(name => new TemplateGraphProperties(int.Parse(name.Substring(name.Length - 1), CultureInfo.InvariantCulture) - 1, analysisInformation.LineWidth == 0, analysisInformation.MarkerSize));
            // RangeObservationLabel ornaments get their own subclass, other defined ornament types
            // get the base class, and an undefined type yields null.
            recordFactory.RegisterType<OrnamentProperties>((name, properties) =>
            {
                OrnamentType ornamentType = properties.GetProperty<OrnamentType>("OrnamentType", m_converter);
                return !typeof(OrnamentType).IsEnumDefined(ornamentType) ? null : (ornamentType == OrnamentType.RangeObservationLabel ? new RangeObservationLabelProperties() : new OrnamentProperties());
            });
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Used as the document frequency when no input series supplies a calendar.
        /// </summary>
        protected virtual SeriesCalendarFrequency DefaultFrequency => SeriesCalendarFrequency.Monthly;

        #endregion

        #region IAnalysis Members

        public IAnalysisInformation AnalysisInformation => m_analysisInformation;
        public bool NeedDataForAnnouncement => false;

        /// <summary>
        /// Runs synchronously. Its real work is the side effect of preparing result for
        /// DoCalculate; the returned boolean is mapped onto cached completed tasks.
        /// </summary>
        public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, IReadOnlyCollection<CalculationResult> inputData, CalculationResult result)
        {
            return !CheckAndPreparePartialCalculations(analysisProperties, inputData, result) ? TaskUtilities.CompletedFalse : TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// Builds the complete chart model for this result. Every pruning and renumbering step
        /// below works on the freshly loaded record, so the order of the steps matters: ids must be
        /// defaulted before subgraphs are checked against inputs, and numbering must be current
        /// before automatic subgraphs are inserted by index.
        /// </summary>
        public async Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, IReadOnlyCollection<CalculationResult> inputData, CalculationResult result)
        {
            // The settings object is created by CheckAndPreparePartialCalculations during
            // announcement. Once IsCalculated is set at the end of this method, later calls return
            // at once until announcement replaces the settings.
            ChartPresentationSettings settings = (ChartPresentationSettings) result.InternalSettings;
            if (settings.IsCalculated)
            {
                return true;
            }

            // Keyed by channel Id; ToDictionary throws if two channel settings share an Id.
            Dictionary<string, InternalChannelSettings> inputChannels = result.InternalChannelSettings.ToDictionary(i => i.Id);

            TimeChartProperties<PaneProperties> chart = new TimeChartProperties<PaneProperties>();
            // Both callbacks are scoped by the using blocks, so they only affect this one
            // LoadRecord call. The delete callback answers false for ChartLabelProperties and true
            // for every other item.
            using (m_recordFactory.UseShouldDeleteCallback(item => !(item is ChartLabelProperties)))
            using (m_recordFactory.UseShouldAddCallback((channelId, item) =>
            {
                // Groups and all non-subgraph records are always accepted; only subgraphs are
                // filtered against the available inputs.
                if (item is TimeChartGraphGroupProperties)
                {
                    return true;
                }
                TimeChartSubGraphProperties subGraphProperties = item as TimeChartSubGraphProperties;
                if (subGraphProperties == null)
                {
                    return true;
                }
                // A subgraph without an input channel id is checked by its analysis channel id,
                // the same fallback that is written back into the record below.
                return inputChannels.ContainsKey(subGraphProperties.InputChannelId ?? subGraphProperties.AnalysisChannelId);
            }))
            {
                analysisProperties.LoadRecord(chart, m_converter, m_recordFactory);
            }

            // Set of existing pane ids, used to detect groups that point at a pane that no longer
            // exists.
            HashSet<string> paneIds = chart.Panes.Channels.ToHashSet(p => p.ChannelId);

            // Remove graph properties without parents
            for (int i = chart.Channels.Count - 1; i >= 0; i--)
            {
                TimeChartGraphGroupProperties channel = chart.Channels[i];
                if (channel.GraphGroupType != GraphGroupType.NotUsed && channel.PaneId != null && !paneIds.Contains(channel.PaneId))
                {
                    chart.Channels.RemoveAt(i);
                }
            }

            // If input channel id isn't set, use the channel id.
            foreach (TimeChartSubGraphProperties subGraph in chart.Channels.SelectMany(g => g.SubGraphs))
            {
                // From here on every subgraph has a non-null InputChannelId, which the dictionary
                // lookups below rely on.
                if (subGraph.InputChannelId == null)
                {
                    subGraph.InputChannelId = subGraph.AnalysisChannelId;
                }
            }

            // Remove graphs that don't reference an input channel.
            foreach (Pair<TimeChartGraphGroupProperties, TimeChartSubGraphProperties> pair in chart.Channels.SelectMany(g => g.SubGraphs.Select(sg => Pair.Create(g, sg))).Where(x => !inputChannels.ContainsKey(x.Second.InputChannelId)).ToArray())
            {
                pair.First.SubGraphs.Remove(pair.Second);
            }

            // Remove any duplicate subgraphs in the not-used group (if it exists).
            TimeChartGraphGroupProperties notUsedGroup = chart.Channels.FirstOrDefault(g => g.GraphGroupType == GraphGroupType.NotUsed);
            if (notUsedGroup != null)
            {
                HashSet<string> inputChannelIds = new HashSet<string>();
                // Scanning from the end keeps the last occurrence of each input id: [A, B, A]
                // loses the A at index 0 and becomes [B, A]. SaveAllProperties is raised so the
                // cleaned record gets written back.
                for (int i = notUsedGroup.SubGraphs.Count - 1; i >= 0; i--)
                {
                    TimeChartSubGraphProperties subGraph = notUsedGroup.SubGraphs[i];
                    if (inputChannelIds.Contains(subGraph.InputChannelId))
                    {
                        notUsedGroup.SubGraphs.RemoveAt(i);
                        settings.SaveAllProperties = true;
                    }
                    else
                    {
                        inputChannelIds.Add(subGraph.InputChannelId);
                    }
                }
            }

            // Adjust the order of panes, graph groups, and graphs
            AdjustOrderOfPanesGroupsAndGraphs(chart);

            RenumberChannels(chart);

            ConfigureSubGraphs(chart, result, inputChannels);

            // Numbering is refreshed because ConfigureSubGraphs may have added or removed groups
            // and subgraphs.
            RenumberChannels(chart);

            // Remove any graph groups without sub graphs that were in the document originally (i.e. they were not added above for URL-based input).
            foreach (TimeChartGraphGroupProperties channel in chart.Channels.Where(x => !x.SubGraphs.Any()).ToArray())
            {
                // Chart.Channels.Count is read on each pass, so with inputs present the last empty
                // group survives: two empty groups with inputs lose the first (count 2 > 1) and
                // keep the second (count 1). With no inputs every empty group is removed.
                if (inputChannels.Count == 0 || chart.Channels.Count > 1)
                {
                    chart.Channels.Remove(channel);
                }
            }

            // Holds every group's own analysis channel id plus the ids of all its subgraphs;
            // Prepend adds the group id ahead of its subgraph ids.
            ILookup<string, string> lookup = chart.Channels.SelectMany(g => g.SubGraphs.Select(sg => sg.AnalysisChannelId).Prepend(g.AnalysisChannelId)).ToLookup(id => id);
            Func<GraphReferenceProperties, bool> doesNotReferenceValidGraph = r => !lookup.Contains(r.GraphId);
            // Only range observation labels are checked. One is dropped when it references no
            // graph at all or when every reference points at an id missing from the lookup; a
            // single valid reference keeps it.
            void RemoveOrnamentsWithInvalidGraphReferences(IList<OrnamentProperties> ornaments)
            {
                for (int c = ornaments.Count - 1; c >= 0; c--)
                {
                    RangeObservationLabelProperties ornament = ornaments[c] as RangeObservationLabelProperties;
                    if (ornament != null && (ornament.Channels.Count == 0 || ornament.Channels.All(doesNotReferenceValidGraph)))
                    {
                        ornaments.RemoveAt(c);
                        settings.SaveAllProperties = true;
                    }
                }
            }
            // Ornaments live both on the chart and on each pane, so both levels are cleaned.
            RemoveOrnamentsWithInvalidGraphReferences(chart.OrnamentCollection2.Ornaments);
            chart.Panes.Channels.ForEach(p => RemoveOrnamentsWithInvalidGraphReferences(p.OrnamentCollection2.Ornaments));

            // Now we have actual data, configure series and error bars
            List<(TimeChartGraphProperties graph, GraphGroupInformation graphGroup, Series[] seriesForDataRange)> graphs = ApplySeriesAndErrors(!m_analysisInformation.HasHorizontalCalendarAxis && chart.HorizontalValueScale.UseLogarithmicScale, chart, inputChannels);

            // Get the calendar
            chart.Calendar = result.InternalChannelSettings.Select(i => i.ParentCalculationResult.Series).FirstOrDefault(s => s != null)?.Calendar;

            // Determine the minimum of the display ranges
            if (graphs.Count > 0)
            {
                DetermineDisplayRanges(chart, graphs, chart.Calendar);

                ConfigureValueLabels(graphs, chart.Calendar);
            }

            // Determine the document frequency from the calendar
            chart.HorizontalScale.DocumentFrequency = chart.Calendar?.Frequency ?? DefaultFrequency;

            // Save the id and alias names and compute alias names
            int aliasIndex = 1;
            Dictionary<string, string> aliasToId = new Dictionary<string, string>();
            Dictionary<string, string> idToAlias = new Dictionary<string, string>();
            foreach (InternalChannelSettings channelSetting in inputChannels.OrderBy(x => x.Value.Id).Select(x => x.Value))
            {
                string alias = "s" + aliasIndex;
                idToAlias.Add(channelSetting.Id.ToUpperInvariant(), alias);
                aliasToId.Add(alias.ToUpperInvariant(), channelSetting.Id);
                aliasIndex++;
            }

            // Taken before dynamic text runs, so the legend decision below sees the chart's own
            // legend entries.
            TimeChartGraphProperties singleLegendItem = FindSingleLegendItem(chart);
            ExpressionContext context = new ExpressionContext(chart.MagnitudeNameProperties, chart.FrequencyNameProperties, GetCulture(chart), new ReadOnlyDictionary<string, InternalChannelSettings>(inputChannels), new ReadOnlyDictionary<string, string>(aliasToId), chart.Calendar);

            // The two source entries are filled from the same list of document source entity
            // names. The automatic title entry starts as null.
            context.SetDocumentData(WellKnownChartDocumentProperties.NowMetadata, DateTime.Now);
            context.SetDocumentData(WellKnownChartDocumentProperties.DocumentSourcesMetadata, result.GlobalState.DocumentSourceEntityNames);
            context.SetDocumentData(WellKnownChartDocumentProperties.DocumentSourceAbbreviationsMetadata, result.GlobalState.DocumentSourceEntityNames);
            context.SetDocumentData(WellKnownChartDocumentProperties.AutomaticTitleMetadata, null);
            context.SetDocumentData(WellKnownChartDocumentProperties.DocumentNameMetadata, result.GlobalState.SeriesListDocumentName ?? result.GlobalState.DocumentName);

            TimeChartDynamicTextGroup dynamicTextGroup = new TimeChartDynamicTextGroup(m_analysisInformation, chart, m_attributeCollectionSource.AttributeCollection["DisplayUnit"], m_analysisInformation.HasHorizontalCalendarAxis);
            // Returns title attribute sets keyed by input channel id; ApplyToolTipDescription
            // looks them up by each subgraph's InputChannelId.
            IDictionary<string, IList<Pair<string, object>>> titleAttributeSets = await m_dynamicTextProcessor.Process(context, dynamicTextGroup, coordinator.CachePreference ?? CachePreference.DownloadIfExpired, coordinator.CancellationToken).ConfigureAwait(false);
            await ApplyToolTipDescriptions(titleAttributeSets, chart, coordinator.CancellationToken).ConfigureAwait(false);
            // A configured legend is only suppressed when there is exactly one legend entry and
            // the dynamic text referenced the upper-case automatic title, since that title then
            // already names the single graph.
            if (chart.Legend.ShowLegend)
            {
                chart.Legend.ActualShowLegend = singleLegendItem == null || !context.ReferencedDocumentData.ContainsKey(WellKnownChartDocumentProperties.AutomaticTitleUpper);
            }
            else
            {
                chart.Legend.ActualShowLegend = false;
            }

            // The finished model, both alias maps and the calculated flag are published together
            // at the end.
            settings.Properties = chart;
            settings.AliasToIdMap = aliasToId;
            settings.IdToAliasMap = idToAlias;
            settings.IsCalculated = true;

            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets ActualDisplayRangeStart and ActualDisplayRangeEnd for every graph. With a calendar
        /// axis all graphs share one range. That range comes from the explicit display range where
        /// both ends resolve, and otherwise from combining the graphs' data ranges. Without a
        /// calendar axis each graph narrows its own data range by its own display range.
        /// </summary>
        private void DetermineDisplayRanges(TimeChartProperties<PaneProperties> chart, List<(TimeChartGraphProperties graph, GraphGroupInformation graphGroup, Series[] seriesForDataRange)> graphs, SeriesCalendar calendar)
        {
            if (m_analysisInformation.HasHorizontalCalendarAxis)
            {
                PointInTime displayRangeStart = chart.HorizontalScale.DisplayRangeStart, displayRangeEnd = chart.HorizontalScale.DisplayRangeEnd;

                int? startIndex = null, endIndex = null;
                // A start point is only resolved when it is set, not empty, and either the
                // calendar has a frequency or the point can work with ordinals. The false and true
                // arguments separate the start lookup from the end lookup.
                if (displayRangeStart != null && !displayRangeStart.IsEmpty && (calendar.Frequency != SeriesCalendarFrequency.None || displayRangeStart.WorksWithOrdinal))
                {
                    startIndex = displayRangeStart.GetCalendarIndex(calendar, false);
                }
                if (displayRangeEnd != null && !displayRangeEnd.IsEmpty && (calendar.Frequency != SeriesCalendarFrequency.None || displayRangeEnd.WorksWithOrdinal))
                {
                    endIndex = displayRangeEnd.GetCalendarIndex(calendar, true);
                }
                // An inverted explicit range leaves every graph's actual range and display
                // calendar untouched.
                if (startIndex.HasValue && endIndex.HasValue && startIndex > endIndex)
                {
                    return;
                }
                (int DataRangeStart, int DataRangeEnd) range;
                if (!startIndex.HasValue || !endIndex.HasValue)
                {
                    Func<int, int, int> startOperation, endOperation;
                    // StartAtShortest takes the latest start and EndAtShortest the earliest end.
                    // With graphs 10..50 and 20..40, both flags give 20..40, neither gives 10..50,
                    // start only gives 20..50 and end only gives 10..40.
                    if (chart.HorizontalScale.StartAtShortest && chart.HorizontalScale.EndAtShortest)
                    {
                        startOperation = Math.Max;
                        endOperation = Math.Min;
                    }
                    else if (chart.HorizontalScale.StartAtShortest)
                    {
                        startOperation = Math.Max;
                        endOperation = Math.Max;
                    }
                    else if (chart.HorizontalScale.EndAtShortest)
                    {
                        startOperation = Math.Min;
                        endOperation = Math.Min;
                    }
                    else
                    {
                        startOperation = Math.Min;
                        endOperation = Math.Max;
                    }
                    // The aggregate is seeded with the first graph's data range; the caller only
                    // gets here when the list is non-empty.
                    range = graphs.Skip(1).Select(graph => (graph.graph.DataRangeStart, graph.graph.DataRangeEnd)).Aggregate((graphs[0].graph.DataRangeStart, graphs[0].graph.DataRangeEnd), (p, c) => (startOperation(p.DataRangeStart, c.DataRangeStart), endOperation(p.DataRangeEnd, c.DataRangeEnd)));
                    // Only one explicit bound can be present in this branch, and it replaces the
                    // matching computed bound.
                    if (startIndex.HasValue)
                    {
                        range = (startIndex.Value, range.DataRangeEnd);
                    }
                    else if (endIndex.HasValue)
                    {
                        range = (range.DataRangeStart, endIndex.Value);
                    }
                    // Swapped so that a single explicit bound lying beyond the combined other
                    // bound still gives an ascending range.
                    if (range.DataRangeStart > range.DataRangeEnd)
                    {
                        range = (range.DataRangeEnd, range.DataRangeStart);
                    }
                }
                else
                {
                    range = (startIndex.Value, endIndex.Value);
                }
                range = EnsureSaneRange(range.DataRangeStart, range.DataRangeEnd);

                foreach ((TimeChartGraphProperties graphProperties, _, _) in graphs)
                {
                    // Each graph is clipped to the shared range. A graph with no overlap ends up
                    // with start greater than end, which later steps treat as an empty range.
                    graphProperties.ActualDisplayRangeStart = Math.Max(graphProperties.DataRangeStart, range.DataRangeStart);
                    graphProperties.ActualDisplayRangeEnd = Math.Min(graphProperties.DataRangeEnd, range.DataRangeEnd);
                }
            }
            else
            {
                foreach ((TimeChartGraphProperties graphProperties, _, _) in graphs)
                {
                    int startIndex = graphProperties.DataRangeStart, endIndex = graphProperties.DataRangeEnd;
                    // Offsets relative to the calendar's first and last index: with StartIndex 0,
                    // Count 100 and data range 10..80 the arguments are 10 and 80 − 99 = −19.
                    SeriesCalendar dataRangeCalendar = new SeriesCalendar(calendar, startIndex - calendar.StartIndex, endIndex - (calendar.StartIndex + calendar.Count - 1));
                    PointInTime displayRangeStart = graphProperties.DisplayRangeStart;
                    // Display bounds can only narrow the data range, never widen it; unlike the
                    // calendar-axis branch there is no IsEmpty check here.
                    if (displayRangeStart != null && (dataRangeCalendar.Frequency != SeriesCalendarFrequency.None || displayRangeStart.WorksWithOrdinal))
                    {
                        int displayRangeStartIndex = displayRangeStart.GetCalendarIndex(dataRangeCalendar, false);
                        if (startIndex < displayRangeStartIndex)
                        {
                            startIndex = displayRangeStartIndex;
                        }
                    }
                    PointInTime displayRangeEnd = graphProperties.DisplayRangeEnd;
                    if (displayRangeEnd != null && (dataRangeCalendar.Frequency != SeriesCalendarFrequency.None || displayRangeEnd.WorksWithOrdinal))
                    {
                        int displayRangeEndIndex = displayRangeEnd.GetCalendarIndex(dataRangeCalendar, true);
                        if (endIndex > displayRangeEndIndex)
                        {
                            endIndex = displayRangeEndIndex;
                        }
                    }
                    graphProperties.ActualDisplayRangeStart = startIndex;
                    graphProperties.ActualDisplayRangeEnd = endIndex;
                }
            }

            if (m_analysisInformation.SupportsAxisValueLabels)
            {
                foreach ((TimeChartGraphProperties graphProperties, _, _) in graphs)
                {
                    // A display calendar is only built for non-empty ranges, with the same offset
                    // arithmetic as the per-graph calendar above.
                    if (graphProperties.ActualDisplayRangeStart <= graphProperties.ActualDisplayRangeEnd)
                    {
                        graphProperties.DisplayRangeCalendar = new SeriesCalendar(calendar, graphProperties.ActualDisplayRangeStart - calendar.StartIndex, graphProperties.ActualDisplayRangeEnd - (calendar.StartIndex + calendar.Count - 1));
                    }
                }
            }
        }

        /// <summary>
        /// Caps the span at one million indices by moving the end: 5..2000000 becomes 5..1000005.
        /// The start and inverted spans are left as they are.
        /// </summary>
        private static (int startIndex, int endIndex) EnsureSaneRange(int startIndex, int endIndex)
        {
            if (endIndex - startIndex > 1000000)
            {
                endIndex = startIndex + 1000000;
            }
            return (startIndex, endIndex);
        }

        /// <summary>
        /// An empty locale name or one CreateSpecificCulture rejects with ArgumentException falls
        /// back to the current culture.
        /// </summary>
        private static CultureInfo GetCulture(TimeChartProperties<PaneProperties> chart)
        {
            string localeName = chart.LocaleName;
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

        /// <summary>
        /// Returns the only legend entry of the chart, or null when there are none or more than
        /// one. A per-subgraph group contributes each subgraph not hidden from the legend, any
        /// other group counts once, and not-used groups are skipped.
        /// </summary>
        private static TimeChartGraphProperties FindSingleLegendItem(TimeChartProperties<PaneProperties> chart)
        {
            TimeChartGraphProperties output = null;
            foreach (TimeChartGraphGroupProperties group in chart.Channels.Where(group => group.GraphGroupType != GraphGroupType.NotUsed))
            {
                if (group.GroupInformation.HasOneLegendPerSubGraph)
                {
                    foreach (TimeChartSubGraphProperties subGraph in group.SubGraphs.Where(subGraph => !subGraph.HideFromLegend))
                    {
                        if (output != null)
                        {
                            return null;
                        }
                        output = subGraph;
                    }
                }
                else
                {
                    if (output != null)
                    {
                        return null;
                    }
                    output = group;
                }
            }
            return output;
        }

        /// <summary>
        /// Fills descriptions for all groups concurrently and completes when every group is done.
        /// </summary>
        private Task ApplyToolTipDescriptions(IDictionary<string, IList<Pair<string, object>>> titleAttributeSets, TimeChartProperties<PaneProperties> chart, CancellationToken cancellationToken)
        {
            return Task.WhenAll(chart.Channels.Select(groupProperties => ApplyToolTipDescription(titleAttributeSets, groupProperties, cancellationToken)));
        }

        /// <summary>
        /// Chooses one of three paths. Per-subgraph legend groups describe each hidden-title
        /// subgraph on its own. Other groups whose subgraphs all have attribute sets split the
        /// attributes into a shared group title and per-subgraph remainders. All other groups fall
        /// back to the title generator's common and unique titles over the series metadata.
        /// </summary>
        private async Task ApplyToolTipDescription(IDictionary<string, IList<Pair<string, object>>> titleAttributeSets, TimeChartGraphGroupProperties groupProperties, CancellationToken cancellationToken)
        {
            if (groupProperties.GroupInformation.HasOneLegendPerSubGraph)
            {
                foreach (TimeChartSubGraphProperties subGraph in groupProperties.SubGraphs.Where(subGraph => subGraph.LegendTextMode == ChartTitleMode.Hidden))
                {
                    // A FullDescription meta attribute wins over generated text. Subgraphs without
                    // an attribute set get a title built from their series metadata, and subgraphs
                    // with input errors keep their error description.
                    if (!subGraph.HasInputError && titleAttributeSets.ContainsKey(subGraph.InputChannelId))
                    {
                        string description;
                        if (subGraph.Series.MetaAttributes.TryGetFirstValue("FullDescription", out description))
                        {
                            subGraph.Description = description;
                        }
                        else
                        {
                            subGraph.Description = await m_titleGenerator.AssembleTitle(titleAttributeSets[subGraph.InputChannelId], cancellationToken).ConfigureAwait(false);
                        }
                    }
                    else if (!subGraph.HasInputError)
                    {
                        subGraph.Description = await m_titleGenerator.GetTitleForEntity("TimeSeries", subGraph.Series.MetaAttributes, null, cancellationToken).ConfigureAwait(false);
                    }
                }
            }
            else
            {
                // Example: A has {region X, unit Y} and B has {region Z, unit Y}. The common set
                // {unit Y} becomes ShortDescription, and the remainders {region X} and {region Z}
                // become the subgraph descriptions. Matching relies on the equality of the
                // attribute pairs.
                if (!groupProperties.HasInputError && !groupProperties.SubGraphs.Any(sg => sg.HasInputError || !titleAttributeSets.ContainsKey(sg.InputChannelId)))
                {
                    List<IList<Pair<string, object>>> allSubgraphTitleAttributeSets = groupProperties.SubGraphs.Select(g => g.InputChannelId).Select(id => titleAttributeSets[id]).ToList();
                    IList<Pair<string, object>> common = allSubgraphTitleAttributeSets.First().ToList();
                    foreach (IList<Pair<string, object>> attributeSet in allSubgraphTitleAttributeSets.Skip(1))
                    {
                        common = common.Intersect(attributeSet).ToList();
                    }
                    List<List<Pair<string, object>>> unique = allSubgraphTitleAttributeSets.Select(attr => attr.Except(common).ToList()).ToList();
                    groupProperties.ShortDescription = await m_titleGenerator.AssembleTitle(common, cancellationToken).ConfigureAwait(false);
                    // The counter follows SubGraphs order, the same order used to build the unique
                    // lists.
                    int attributesIndex = 0;
                    foreach (TimeChartSubGraphProperties subGraph in groupProperties.SubGraphs)
                    {
                        string description;
                        if (subGraph.Series.MetaAttributes.TryGetFirstValue("FullDescription", out description))
                        {
                            subGraph.Description = description;
                        }
                        else
                        {
                            subGraph.Description = await m_titleGenerator.AssembleTitle(unique[attributesIndex], cancellationToken).ConfigureAwait(false);
                        }
                        attributesIndex++;
                    }
                }
                else
                {
                    var metaAttributeCollectionList = groupProperties.SubGraphs.Select(sg => sg.Series).Where(s => s != null).Select(s => s.MetaAttributes);
                    TitleGeneratorResult titleGeneratorResult = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities("TimeSeries", metaAttributeCollectionList, null, EmptyTitleTreatment.UseTimeSeriesGroup, cancellationToken).ConfigureAwait(false);
                    if (groupProperties.HasInputError)
                    {
                        // A group with an input error shows its error text as the short
                        // description instead of the common title.
                        groupProperties.ShortDescription = groupProperties.Description;
                    }
                    else
                    {
                        groupProperties.ShortDescription = titleGeneratorResult.CommonTitle;
                    }
                    int attributesIndex = 0;
                    // The counter walks UniqueTitles in step with subgraphs whose HasSeries is
                    // set, matching the series-only list passed to the generator.
                    foreach (TimeChartSubGraphProperties subGraph in groupProperties.SubGraphs.Where(sg => sg.HasSeries))
                    {
                        subGraph.Description = titleGeneratorResult.UniqueTitles[attributesIndex];
                        attributesIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// New groups start with the chart's default group type, line width and marker size.
        /// </summary>
        private TimeChartGraphGroupProperties CreateNewGraphGroup()
        {
            return new TimeChartGraphGroupProperties(m_analysisInformation.GraphGroupType, m_analysisInformation.LineWidth, m_analysisInformation.MarkerSize);
        }

        private TimeChartSubGraphProperties CreateNewSubGraph()
        {
            return new TimeChartSubGraphProperties(m_analysisInformation.LineWidth, m_analysisInformation.MarkerSize);
        }

        /// <summary>
        /// Attaches each subgraph's series or error from its input channel, checks group sizes
        /// against the group type's limits, and computes data ranges. A subgraph goes into the
        /// returned list on its own in per-subgraph legend groups; in ordinary groups the whole
        /// group goes in as one entry. Not-used groups never produce entries, and nothing with an
        /// error is returned.
        /// </summary>
        private static List<(TimeChartGraphProperties graph, GraphGroupInformation graphGroup, Series[] seriesForDataRange)> ApplySeriesAndErrors(bool horizontalLogScale, TimeChartProperties<PaneProperties> properties, Dictionary<string, InternalChannelSettings> inputChannels)
        {
            // PaneId, (UseMainLogScale, UseAlternateLogScale)
            var panesLogScaleInformation = properties.Panes.Channels.Prepend<IPaneProperties>(properties).ToLookup(p => p.ChannelId, p => (p.MainScale.UseLogarithmicScale, p.AlternateScale.UseLogarithmicScale));
            // Marks a graph as failed, shows the failure text as its description and drops its
            // value labels.
            void SetError(TimeChartGraphProperties graph, string description)
            {
                graph.HasInputError = true;
                graph.Description = description;
                graph.ValueLabels.Labels.Clear();
            }
            List<(TimeChartGraphProperties graph, GraphGroupInformation graphGroup, Series[] seriesForDataRange)> graphInformation = new List<(TimeChartGraphProperties graph, GraphGroupInformation graphGroup, Series[] seriesForDataRange)>();
            foreach (TimeChartGraphGroupProperties groupProperties in properties.Channels)
            {
                GraphGroupInformation graphGroup = groupProperties.GroupInformation;
                if (graphGroup.GroupType == GraphGroupType.NotUsed)
                {
                    foreach (TimeChartSubGraphProperties subGraphProperties in groupProperties.SubGraphs)
                    {
                        // The indexer cannot miss here because earlier pruning left only subgraphs
                        // whose input id is a key.
                        InternalChannelSettings graphInfo = inputChannels[subGraphProperties.InputChannelId];
                        if (graphInfo.IsError)
                        {
                            SetError(subGraphProperties, graphInfo.Description);
                            subGraphProperties.Series = null;
                        }
                        else
                        {
                            subGraphProperties.HasInputError = false;
                            subGraphProperties.Series = graphInfo.ParentCalculationResult.Series;
                        }
                    }
                }
                else if (graphGroup.HasOneLegendPerSubGraph)
                {
                    foreach (TimeChartSubGraphProperties subGraphProperties in groupProperties.SubGraphs)
                    {
                        InternalChannelSettings graphInfo = inputChannels[subGraphProperties.InputChannelId];
                        if (graphInfo.IsError)
                        {
                            SetError(subGraphProperties, graphInfo.Description);
                            subGraphProperties.Series = null;
                        }
                        else
                        {
                            subGraphProperties.HasInputError = false;
                            subGraphProperties.Series = graphInfo.ParentCalculationResult.Series;
                            subGraphProperties.HasForecast = subGraphProperties.Series is not null && subGraphProperties.Series.Observations.Any(o => o.IsForecast);

                            // The check uses the group's total subgraph count, so every subgraph
                            // in an over- or under-filled group gets the same error.
                            if (groupProperties.SubGraphs.Count < graphGroup.MinimumRequiredSeries)
                            {
                                SetError(subGraphProperties, "Too few time series in graph. ");
                            }
                            else if (groupProperties.SubGraphs.Count > graphGroup.MaximumAllowedSeries)
                            {
                                SetError(subGraphProperties, "Too many time series in graph. ");
                            }
                            else
                            {
                                var (mainHorizontalLogScale, alternateHorizontalLogScale) = panesLogScaleInformation[groupProperties.PaneId].Single();
                                // Depending on the group type, the alternate-scale choice is read
                                // from the group or from the subgraph, and it picks which of the
                                // pane's two log flags applies.
                                bool verticalLogScale = (graphGroup.AlternateScaleIsSetPerGroup ? groupProperties.UseAlternateScale : subGraphProperties.UseAlternateScale) ? alternateHorizontalLogScale : mainHorizontalLogScale;
                                (subGraphProperties.DataRangeStart, subGraphProperties.DataRangeEnd) = graphGroup.DetermineDataRange(horizontalLogScale, verticalLogScale, subGraphProperties, new[] { subGraphProperties.Series });
                                graphInformation.Add((subGraphProperties, graphGroup, new[] { subGraphProperties.Series }));
                            }
                        }
                    }
                }
                else
                {
                    foreach (TimeChartSubGraphProperties subGraphProperties in groupProperties.SubGraphs)
                    {
                        InternalChannelSettings graphInfo = inputChannels[subGraphProperties.InputChannelId];
                        if (graphInfo.IsError)
                        {
                            SetError(subGraphProperties, graphInfo.Description);
                            subGraphProperties.Series = null;
                        }
                        else
                        {
                            subGraphProperties.HasInputError = false;
                            subGraphProperties.Series = graphInfo.ParentCalculationResult.Series;
                        }
                    }
                    // The first failing subgraph's text becomes the group's error and short
                    // description.
                    TimeChartSubGraphProperties inputError = groupProperties.SubGraphs.FirstOrDefault(subGraph => subGraph.HasInputError);
                    if (inputError != null)
                    {
                        SetError(groupProperties, inputError.Description);
                        groupProperties.ShortDescription = inputError.Description;
                    }
                    else if (groupProperties.SubGraphs.Count < graphGroup.MinimumRequiredSeries)
                    {
                        SetError(groupProperties, "Too few time series in graph. ");
                        groupProperties.ShortDescription = "Too few time series in graph. ";
                    }
                    else if (groupProperties.SubGraphs.Count > graphGroup.MaximumAllowedSeries)
                    {
                        SetError(groupProperties, "Too many time series in graph. ");
                        groupProperties.ShortDescription = "Too many time series in graph. ";
                    }
                    else
                    {
                        Series[] seriesForDataRange = groupProperties.SubGraphs.Select(sg => sg.Series).ToArray();
                        groupProperties.HasInputError = false;
                        groupProperties.HasForecast = seriesForDataRange.SelectMany(s => s.Observations).Any(o => o.IsForecast);
                        // An empty group only reaches here when the group type's minimum is zero
                        // or less; it gets no entry and loses its labels.
                        if (seriesForDataRange.Length > 0)
                        {
                            var (mainHorizontalLogScale, alternateHorizontalLogScale) = panesLogScaleInformation[groupProperties.PaneId].Single();
                            bool verticalLogScale = groupProperties.UseAlternateScale ? alternateHorizontalLogScale : mainHorizontalLogScale;
                            (groupProperties.DataRangeStart, groupProperties.DataRangeEnd) = graphGroup.DetermineDataRange(horizontalLogScale, verticalLogScale, groupProperties, seriesForDataRange);
                            graphInformation.Add((groupProperties, graphGroup, seriesForDataRange));
                        }
                        else
                        {
                            groupProperties.ValueLabels.Labels.Clear();
                        }
                    }
                }
            }
            return graphInformation;
        }

        /// <summary>
        /// Keeps each labelled graph's value labels in step with its series labels over its actual
        /// display range. Graphs with labels switched off, or whose series give no common labels,
        /// lose all labels.
        /// </summary>
        private static void ConfigureValueLabels(List<(TimeChartGraphProperties graph, GraphGroupInformation graphGroup, Series[] seriesForDataRange)> graphs, SeriesCalendar calendar)
        {
            foreach ((TimeChartGraphProperties properties, _, Series[] seriesForDataRange) in graphs.Where(g => g.graphGroup.GenerateValueLabels))
            {
                if (!properties.ValueLabels.ShowLabels)
                {
                    properties.ValueLabels.Labels.Clear();
                    continue;
                }
                ValueLabels commonValueLabels = seriesForDataRange.Select(x => x.Labels).AllSameOrDefault();
                if (commonValueLabels == null)
                {
                    properties.ValueLabels.Labels.Clear();
                    continue;
                }
                // Reconciles by point in time. Example: existing labels at t3 and t7, range 0..5,
                // text at 3 and 4 → t3 gets new text, t4 is added and t7 is removed. A point with
                // empty text drops its old label. ToDictionary throws if two labels share a point.
                Dictionary<PointInTime, ValueLabelProperties> existingValueLabelsByPointInTime = properties.ValueLabels.Labels.ToDictionary(x => x.PointInTime);
                for (int i = properties.ActualDisplayRangeStart; i <= properties.ActualDisplayRangeEnd; i++)
                {
                    string newDescription = commonValueLabels.GetFullDescription(i);
                    PointInTime pointInTime = new PointInTime(calendar, i);
                    if (!string.IsNullOrEmpty(newDescription))
                    {
                        if (existingValueLabelsByPointInTime.TryGetValue(pointInTime, out ValueLabelProperties item))
                        {
                            item.LabelText = newDescription;
                            existingValueLabelsByPointInTime.Remove(pointInTime);
                        }
                        else
                        {
                            properties.ValueLabels.Labels.Add(new ValueLabelProperties { PointInTime = pointInTime, LabelText = newDescription});
                        }
                    }
                }
                existingValueLabelsByPointInTime.Values.ForEach(x => properties.ValueLabels.Labels.Remove(x));
            }
        }

        private static void AdjustOrderOfPanesGroupsAndGraphs(TimeChartProperties<PaneProperties> properties)
        {
            // Sorts a snapshot and moves each item into its sorted slot in turn; earlier slots are
            // already final, so the live collection ends in sorted order. OrderBy is stable, so
            // equal PaneIndex values keep their current order.
            properties.Panes.Channels.ToList().OrderBy(pane => pane.PaneIndex).ForEachWithIndex((pane, index) =>
            {
                int panesIndex = properties.Panes.Channels.IndexOf(pane);
                if (panesIndex != index)
                {
                    properties.Panes.Channels.Move(panesIndex, index);
                }
            });
            properties.Channels.ToList()
                .OrderBy(group => group.GraphGroupType == GraphGroupType.NotUsed ? int.MinValue : group.GraphIndex)
                .ThenBy(group => group.AnalysisChannelId)
                .ForEachWithIndex((group, index) =>
                {
                    group.SubGraphs.ToList().OrderBy(graph => graph.GraphIndex).ThenBy(graph => graph.InputChannelId).ForEachWithIndex((graph, graphIndex) =>
                    {
                        int graphsIndex = group.SubGraphs.IndexOf(graph);
                        if (graphsIndex != graphIndex)
                        {
                            group.SubGraphs.Move(graphsIndex, graphIndex);
                        }
                    });
                    int groupsIndex = properties.Channels.IndexOf(group);
                    if (groupsIndex != index)
                    {
                        properties.Channels.Move(groupsIndex, index);
                    }
                });
        }

        /// <summary>
        /// Gives groups and their subgraphs contiguous indices from zero: groups [NotUsed, G(5),
        /// H(9)] become G=0, H=1. Subgraphs of the not-used group keep their old indices.
        /// </summary>
        private static void RenumberChannels(TimeChartProperties<PaneProperties> properties)
        {
            int graphIndex = 0;
            foreach (TimeChartGraphGroupProperties group in properties.Channels.Where(g => g.GraphGroupType != GraphGroupType.NotUsed))
            {
                group.GraphIndex = graphIndex;
                graphIndex++;
                int subGraphIndex = 0;
                foreach (TimeChartSubGraphProperties subGraph in group.SubGraphs)
                {
                    subGraph.GraphIndex = subGraphIndex;
                    subGraphIndex++;
                }
            }
        }

        /// <summary>
        /// Turns every input channel that no subgraph references into an automatic subgraph and
        /// places it according to the graph hint attributes in its metadata.
        /// </summary>
        private void ConfigureSubGraphs(TimeChartProperties<PaneProperties> properties, CalculationResult result, IDictionary<string, InternalChannelSettings> channelSettings)
        {
            // Yields one or more (groupId, paneId, type, channel) hints. With automatic inclusion
            // off the channel goes to the not-used group, and without metadata it gets no hint. A
            // group attribute "A|B" yields group ids A and B with the same pane ids. A parsed type
            // alone uses the raw type string as group id, with no pane.
            IEnumerable<(string groupId, string paneId, GraphGroupType? suggestedGraphGroupType, InternalChannelSettings input)> GetGroupHintsForChannel(InternalChannelSettings channel)
            {
                if (!properties.IncludeSeriesAutomatically)
                {
                    yield return (null, null, GraphGroupType.NotUsed, channel);
                    yield break;
                }
                if (channel.MetaAttributes == null)
                {
                    yield return (null, null, null, channel);
                    yield break;
                }

                GraphGroupType? graphGroupType = null;
                string graphTypeStringValue = null;
                if (m_analysisInformation.GraphHintTypeAttributeName != null && channel.MetaAttributes.TryGetFirstValue(m_analysisInformation.GraphHintTypeAttributeName, out graphTypeStringValue))
                {
                    graphGroupType = GraphGroupTypeHelper.ParseGraphGroupType(graphTypeStringValue);
                }

                if (m_analysisInformation.GraphHintGroupAttributeName != null && channel.MetaAttributes.TryGetFirstValue(m_analysisInformation.GraphHintGroupAttributeName, out string graphValue))
                {
                    foreach (string graphId in graphValue.Split(GraphHintGroupSeparator, StringSplitOptions.RemoveEmptyEntries))
                    {
                        yield return (graphId, graphId, graphGroupType, channel);
                    }
                    yield break;
                }
                if (graphGroupType.HasValue)
                {
                    yield return (graphTypeStringValue, null, graphGroupType, channel);
                }
                else
                {
                    yield return (null, null, null, channel);
                }
            }
            // Inputs already referenced by some subgraph are left alone.
            List<InternalChannelSettings> additionalSubGraphs = new List<InternalChannelSettings>();
            foreach (InternalChannelSettings calc in result.InternalChannelSettings)
            {
                if (!properties.Channels.SelectMany(g => g.SubGraphs).Where(x => x.InputChannelId == calc.Id).Any())
                {
                    additionalSubGraphs.Add(calc);
                }
            }
            if (additionalSubGraphs.Count > 0)
            {
                // Hints sharing a group id are handled together; channels with no group id form
                // one batch. The suggested type is AllSameOrDefault over the members' suggestions.
                foreach (var group in additionalSubGraphs.SelectMany(GetGroupHintsForChannel).GroupBy(x => x.groupId))
                {
                    var subset = group.AsList();
                    GraphGroupType? suggestedType = subset.Select(x => x.suggestedGraphGroupType).AllSameOrDefault();
                    // The first member's pane id is passed on as AddAutoSubGraphs' group id. It
                    // equals the hint group id for group-attribute hints and is null for type-only
                    // hints.
                    string paneId = subset.Select(x => x.paneId).First();
                    List<TimeChartSubGraphProperties> subGraphs = subset.Select(x => x.input).Select(x =>
                            {
                                // The factory name is the channel id. The sort order attribute is
                                // read as an int into AutoSortOrder, which orders subgraphs inside
                                // hinted groups.
                                var subGraph = (TimeChartSubGraphProperties) m_recordFactory.Create(typeof(TimeChartSubGraphProperties), x.Id);
                                subGraph.IsAutomatic = true;
                                Series series = x.ParentCalculationResult.Series;
                                if (series != null && m_analysisInformation.GraphHintSortOrderAttributeName != null && series.MetaAttributes.TryGetFirstValue(m_analysisInformation.GraphHintSortOrderAttributeName, out int sortOrder))
                                {
                                    subGraph.AutoSortOrder = sortOrder;
                                }
                                EmptyProperties.LoadRecord(subGraph, m_converter, m_recordFactory);
                                // Ids are assigned only after the empty load.
                                subGraph.AnalysisChannelId = x.Id;
                                subGraph.InputChannelId = x.Id;
                                return subGraph;
                            }).ToList();
                    AddAutoSubGraphs(channelSettings, properties, subGraphs, paneId, suggestedType);
                }
            }
        }

        /// <summary>
        /// Chooses or creates the groups that receive the new automatic subgraphs and inserts the
        /// subgraphs in sorted position. Both the group id and the suggested type decide which
        /// existing groups can be reused.
        /// </summary>
        private void AddAutoSubGraphs(IDictionary<string, InternalChannelSettings> channelSettings, TimeChartProperties<PaneProperties> properties, List<TimeChartSubGraphProperties> subGraphs, string groupId, GraphGroupType? suggestedType)
        {
            if (groupId != null && suggestedType.HasValue)
            {
                GraphGroupInformation suggestedGraphGroupInformation = GraphGroupInformation.GroupInformationFromType(suggestedType.Value);
                // For group types with a finite maximum, an existing automatic group with the same
                // id is merged back when the total would overflow. Example: maximum 2, existing
                // group with 1 and 2 new → 3 > 2, so the old subgraph joins the list, the group is
                // removed and all three are placed without a hint.
                if (suggestedGraphGroupInformation.MaximumAllowedSeries < int.MaxValue)
                {
                    TimeChartGraphGroupProperties matchingGroup = properties.Channels.FirstOrDefault(c => c.PaneId == null && c.IsAutomatic && c.AutoGroupId == groupId);
                    if ((matchingGroup?.SubGraphs.Count ?? 0) + subGraphs.Count > suggestedGraphGroupInformation.MaximumAllowedSeries)
                    {
                        if (matchingGroup != null)
                        {
                            subGraphs.AddRange(matchingGroup.SubGraphs);
                            properties.Channels.Remove(matchingGroup);
                        }
                        groupId = null;
                        suggestedType = null;
                    }
                }
            }
            if (groupId != null && suggestedType != GraphGroupType.NotUsed)
            {
                // User-placed subgraphs whose series metadata names this group also get an
                // automatic copy in it. This also runs when no type is suggested, because null
                // differs from NotUsed.
                foreach (TimeChartSubGraphProperties existingSubGraph in properties.Channels.SelectMany(g => g.SubGraphs).Where(sg =>
                {
                    Series sourceSeries = channelSettings[sg.InputChannelId].ParentCalculationResult.Series;
                    return !sg.IsAutomatic && sourceSeries != null && sourceSeries.MetaAttributes.TryGetFirstValue(m_analysisInformation.GraphHintGroupAttributeName, out string autoGroup) && autoGroup.Split(GraphHintGroupSeparator, StringSplitOptions.RemoveEmptyEntries).Contains(groupId);
                }))
                {
                    TimeChartSubGraphProperties subGraphProperties = (TimeChartSubGraphProperties) m_recordFactory.Create(typeof(TimeChartSubGraphProperties), existingSubGraph.InputChannelId);
                    subGraphProperties.IsAutomatic = true;
                    Series series = channelSettings[existingSubGraph.InputChannelId].ParentCalculationResult.Series;
                    if (series != null && m_analysisInformation.GraphHintSortOrderAttributeName != null && series.MetaAttributes.TryGetFirstValue(m_analysisInformation.GraphHintSortOrderAttributeName, out int sortOrder))
                    {
                        subGraphProperties.AutoSortOrder = sortOrder;
                    }
                    EmptyProperties.LoadRecord(subGraphProperties, m_converter, m_recordFactory);
                    subGraphProperties.AnalysisChannelId = existingSubGraph.InputChannelId;
                    subGraphProperties.InputChannelId = existingSubGraph.InputChannelId;
                    subGraphs.Add(subGraphProperties);
                }
            }

            // Candidates are groups not bound to a pane that still have room.
            List<TimeChartGraphGroupProperties> autoGroups = properties.Channels.Where(c => c.PaneId == null).Where(g => g.SubGraphs.Count < g.GroupInformation.MaximumAllowedSeries).ToList();

            TimeChartGraphGroupProperties groupProperties;
            // Unhinted subgraphs go to the last non-full group that is in use. A group id alone
            // matches an automatic group with that id, and a type alone matches an unbounded group
            // of that type. Both together must match type and id, and NotUsed always goes to the
            // single not-used group.
            if (groupId == null && !suggestedType.HasValue)
            {
                groupProperties = autoGroups.LastOrDefault(g => g.GraphGroupType != GraphGroupType.NotUsed);
            }
            else if (!suggestedType.HasValue)
            {
                groupProperties = autoGroups.LastOrDefault(c => c.IsAutomatic && c.AutoGroupId == groupId);
            }
            else if (groupId == null)
            {
                if (suggestedType != GraphGroupType.NotUsed)
                {
                    groupProperties = autoGroups.LastOrDefault(g => g.GroupInformation.MaximumAllowedSeries == int.MaxValue && g.GraphGroupType == suggestedType);
                }
                else
                {
                    groupProperties = FindOrCreateNotUsedGroup(properties);
                }
            }
            else
            {
                if (suggestedType != GraphGroupType.NotUsed)
                {
                    groupProperties = autoGroups.LastOrDefault(g => g.GraphGroupType == suggestedType && g.IsAutomatic && g.AutoGroupId == groupId);
                }
                else
                {
                    groupProperties = FindOrCreateNotUsedGroup(properties);
                }
            }

            bool newGroup = false;
            foreach (TimeChartSubGraphProperties subGraph in subGraphs.OrderBy(sg => sg.AnalysisChannelId))
            {
                // When the target is missing or full, any group built so far is inserted first.
                // Unhinted subgraphs then try another non-full group, and otherwise a new group is
                // created.
                if (groupProperties == null || groupProperties.SubGraphs.Count >= groupProperties.GroupInformation.MaximumAllowedSeries)
                {
                    string[] channelId;

                    if (newGroup)
                    {
                        InsertAutoGroup(properties, groupProperties, groupId);
                    }
                    groupProperties = null;
                    if (groupId == null && !suggestedType.HasValue)
                    {
                        newGroup = false;
                        groupProperties = autoGroups.Where(g => g.SubGraphs.Count < g.GroupInformation.MaximumAllowedSeries).LastOrDefault(g => g.GraphGroupType != GraphGroupType.NotUsed);
                    }
                    if (groupProperties == null)
                    {
                        newGroup = true;
                        groupProperties = CreateNewGraphGroup();
                        EmptyProperties.LoadRecord(groupProperties, m_converter, m_recordFactory);
                        int i = 0;
                        channelId = new[] { subGraph.AnalysisChannelId };
                        // Keeps the new group's id unique by appending a counter: if "X" is taken,
                        // "X0", then "X1" and so on are tried. The one-element array is written
                        // inside the loop and read by the lambda.
                        while (properties.Channels.IndexOf(g => string.Equals(g.AnalysisChannelId, channelId[0], StringComparison.Ordinal)) >= 0)
                        {
                            channelId[0] = subGraph.AnalysisChannelId + i++;
                        }
                        groupProperties.AnalysisChannelId = channelId[0];
                        groupProperties.IsAutomatic = true;
                        groupProperties.AutoGroupId = groupId;
                        if (suggestedType.HasValue)
                        {
                            groupProperties.GraphGroupType = suggestedType.Value;
                        }
                    }
                }

                bool inserted = false;
                for (int i = 0; i < groupProperties.SubGraphs.Count; i++)
                {
                    TimeChartSubGraphProperties existing = groupProperties.SubGraphs[i];
                    // Hinted groups order members by AutoSortOrder and then ordinal input id;
                    // other groups use GraphIndex and then ordinal input id. A subgraph that sorts
                    // after all members is appended.
                    if (groupId != null)
                    {
                        if (existing.AutoSortOrder > subGraph.AutoSortOrder || (existing.AutoSortOrder == subGraph.AutoSortOrder && string.CompareOrdinal(existing.InputChannelId, subGraph.InputChannelId) > 0))
                        {
                            groupProperties.SubGraphs.Insert(i, subGraph);
                            inserted = true;
                            break;
                        }
                    }
                    else
                    {
                        if (existing.GraphIndex > subGraph.GraphIndex || (existing.GraphIndex == subGraph.GraphIndex && string.CompareOrdinal(existing.InputChannelId, subGraph.InputChannelId) > 0))
                        {
                            groupProperties.SubGraphs.Insert(i, subGraph);
                            inserted = true;
                            break;
                        }
                    }
                }
                if (!inserted)
                {
                    groupProperties.SubGraphs.Add(subGraph);
                }
            }

            // The last group created in the loop is inserted here, since the loop only inserts a
            // group when it moves on to the next one.
            if (newGroup)
            {
                InsertAutoGroup(properties, groupProperties, groupId);
            }
        }

        /// <summary>
        /// Unhinted groups go to the end. Hinted groups go right after the last group that is
        /// user-made, holds any user-made subgraph, or is an automatic group whose id sorts
        /// ordinally at or before groupId, so hinted automatic groups stay in id order. Without
        /// such a group the insert goes to index 0.
        /// </summary>
        private static void InsertAutoGroup(TimeChartProperties<PaneProperties> properties, TimeChartGraphGroupProperties group, string groupId)
        {
            if (groupId == null)
            {
                properties.Channels.Add(group);
            }
            else
            {
                int insertIndex = properties.Channels.LastIndexOf(x => !x.IsAutomatic || !x.SubGraphs.All(sg => sg.IsAutomatic) || x.AutoGroupId != null && string.CompareOrdinal(x.AutoGroupId, groupId) <= 0) + 1;
                if (insertIndex < 0)
                {
                    insertIndex = 0;
                }
                properties.Channels.Insert(insertIndex, group);
            }
        }

        /// <summary>
        /// Returns the first not-used group, or creates one with a new channel id, loads it from
        /// empty properties and puts it at the front.
        /// </summary>
        private TimeChartGraphGroupProperties FindOrCreateNotUsedGroup(TimeChartProperties<PaneProperties> properties)
        {
            TimeChartGraphGroupProperties group = properties.Channels.FirstOrDefault(x => x.GraphGroupType == GraphGroupType.NotUsed);
            if (group == null)
            {
                group = CreateNewGraphGroup();
                EmptyProperties.LoadRecord(group, m_converter, m_recordFactory);
                group.GraphGroupType = GraphGroupType.NotUsed;
                group.AnalysisChannelId = ManuscriptPropertiesBase.CreateChannelProperties().Id;
                properties.Channels.Insert(0, group);
            }
            return group;
        }

        /// <summary>
        /// Compares this run's channel results with the channel settings stored on result. Changed
        /// or new channels are stored again, and channels that have disappeared are removed. The
        /// whole result is reset when anything changed, so DoCalculate rebuilds the chart.
        /// </summary>
        private bool CheckAndPreparePartialCalculations(AnalysisProperties analysisProperties, IEnumerable<CalculationResult> inputData, CalculationResult result)
        {
            // Find and remove calculations that no longer exist for this analysis
            var removedInternalChannelSettings = result.InternalChannelSettings.ToDictionary(x => x.Id, x => x);
            // A full recalculation is needed when the global state is dirty, nothing was stored
            // yet, or the properties differ from the stored ones.
            bool recalculate = result.GlobalState.IsDirty || result.AnalysisProperties == null || result.InternalSettings == null || !result.AnalysisProperties.Equals(analysisProperties);
            // Captured before the loop, so only a change in the document properties forces every
            // channel to be stored again; otherwise only new channels or ones with a changed
            // calculation tag are.
            bool knowledgeOfAnalysisProperties = recalculate;
            foreach (CalculationResult inputCalculationResult in inputData)
            {
                foreach (ChannelCalculationResult channelCalculationResult in GetCalculationResults(inputCalculationResult))
                {
                    removedInternalChannelSettings.Remove(channelCalculationResult.Id);
                    InternalChannelSettings internalSettings = result.FindInternalChannelSettings(channelCalculationResult.Id);
                    if (knowledgeOfAnalysisProperties || (internalSettings == null || channelCalculationResult.CalculationTag != internalSettings.ParentCalculationTag))
                    {
                        recalculate = true;
                        result.StoreInternalChannelSettings(new InternalChannelSettings(channelCalculationResult.Id, channelCalculationResult));
                    }
                }
            }

            // The fresh settings have IsCalculated unset, which makes the next DoCalculate rebuild
            // the chart.
            if (recalculate || result.AnalysisProperties == null || removedInternalChannelSettings.Count > 0)
            {
                result.InternalSettings = new ChartPresentationSettings();
                result.InitiateForNewData(analysisProperties);
            }

            // Handle removed graphs
            foreach (InternalChannelSettings removedInternalSetting in removedInternalChannelSettings.Values)
            {
                if (m_logger.IsDebugEnabled)
                {
                    m_logger.LogDebugFormat("InternalChannelSetting no longer used. Removing: AnalysisChannelId={0}", removedInternalSetting.Id);
                }
                // Stale channels are dropped after the reset, and the debug message is only
                // formatted when debug logging is on.
                result.RemoveInternalChannelSettings(removedInternalSetting);
            }
            return true;
        }

        /// <summary>
        /// Supplies the channel results to compare; the base version reads the time series channels
        /// of each input, and derived classes may choose others.
        /// </summary>
        protected virtual IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult)
        {
            return inputCalculationResult.TimeSeries.ChannelCalculationResults;
        }

        #endregion
    }
}
