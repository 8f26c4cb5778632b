/*
 * Turns calculated time series into the properties model of a time chart. DoAnnounce resets the
 * result buffer when inputs change and records one internal channel setting per input channel
 * result. DoCalculate then loads the saved chart properties, drops groups and graphs whose panes
 * or inputs are gone, and adds automatic graphs for inputs that no graph uses yet. It attaches
 * series and input errors, works out data and display ranges, value labels, axis gradings and axis
 * direction, and builds legend and tool tip descriptions through dynamic text. DoCalculate needs
 * the ChartPresentationSettings that DoAnnounce puts in result.InternalSettings, and its
 * IsCalculated flag makes later calls return at once until the next reset.
 */
#region

using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Collections;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.ChartCommon;
using ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using static ZallaRen.Analytics.Analyses.AnalysisHelper;

#endregion

namespace ZallaRen.WpfClient.Analyses.TimeChart {
    /// <summary>
    /// Subclasses supply the analysis information and may override the default frequency, the
    /// source of input channel results and the list filter.
    /// </summary>
    public abstract class ChartPresentationBase : IAnalysis {
        #region Private Fields

        /// <summary>
        /// Supplies the defaults for new groups and sub graphs (group type, line width, marker
        /// size) and flags such as HasHorizontalCalendarAxis and SupportsAxisValueLabels, which
        /// switch whole branches of the calculation.
        /// </summary>
        private readonly ChartPresentationInformationBase m_analysisInformation;
        private readonly IDictionaryAttributeCollectionSource m_attributeCollectionSource;
        /// <summary>
        /// Reads typed values out of stored properties and turns grading values into doubles.
        /// </summary>
        private readonly IConverter m_converter;
        /// <summary>
        /// Creates typed records while properties are loaded; the constructor registers the
        /// creators it needs for groups, sub graphs, template graphs, ornaments and variables.
        /// </summary>
        private readonly IRecordFactory m_recordFactory;
        private readonly IDynamicTextProcessor m_dynamicTextProcessor;
        private readonly ITitleGenerator m_titleGenerator;
        private readonly IUsageCounter m_usageCounter;

        /// <summary>
        /// A channel properties record with no saved values, loaded into each group and sub graph
        /// this class creates; it is static, so all instances share it.
        /// </summary>
        private static readonly AnalysisChannelProperties EmptyProperties = ManuscriptPropertiesBase.CreateChannelProperties();
        /// <summary>
        /// Splits a group hint value into several groups, so "A|B" places a channel in groups A and
        /// B; empty parts are dropped where the split is done.
        /// </summary>
        private static readonly char[] GraphHintGroupSeparator = { '|' };

        #endregion

        #region Construction

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="analysisInformation">Information about the analysis.</param>
        /// <param name="attributeCollectionSource"></param>
        /// <param name="converter"></param>
        /// <param name="recordFactory"></param>
        /// <param name="dynamicTextProcessor"></param>
        /// <param name="titleGenerator"></param>
        /// <param name="usageCounter"></param>
        protected ChartPresentationBase(
            ChartPresentationInformationBase analysisInformation,
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            IConverter converter,
            IRecordFactory recordFactory,
            IDynamicTextProcessor dynamicTextProcessor,
            ITitleGenerator titleGenerator,
            IUsageCounter usageCounter
        ) {
            m_analysisInformation = analysisInformation;
            m_attributeCollectionSource = attributeCollectionSource;
            m_converter = converter;
            m_recordFactory = recordFactory;
            m_dynamicTextProcessor = dynamicTextProcessor;
            m_titleGenerator = titleGenerator;
            m_usageCounter = usageCounter;

            // The creators registered below are the ones LoadRecord in DoCalculate uses for
            // records of these types.
            recordFactory.RegisterType<IGridLinesProperties, GridLinesProperties>();

            // A group record is created only when its stored GraphGroupType converts to a defined
            // enum value; otherwise the creator returns null and no group is made for that record.
            // A new group starts from the analysis defaults.
            recordFactory.RegisterType<TimeChartGraphGroupProperties>(
                (_, properties) => {
                    var type = properties.GetProperty<GraphGroupType>("GraphGroupType", m_converter);
                    return !typeof(GraphGroupType).IsEnumDefined(type)
                        ? null
                        : CreateNewGraphGroup();
                }
            );

            recordFactory.RegisterType<TimeChartSubGraphProperties>(name => CreateNewSubGraph());

            // Template graphs take their index from the last character of the record name: a name
            // ending in '3' gives index 2, and a name ending in a non-digit makes int.Parse throw.
            // A LineWidth of zero is passed on as a flag.
            recordFactory.RegisterType(
                name => new TemplateGraphProperties(
                    int.Parse(name.Substring(name.Length - 1), CultureInfo.InvariantCulture) - 1,
                    analysisInformation.LineWidth == 0,
                    analysisInformation.MarkerSize
                )
            );

            // An ornament record whose OrnamentType is not defined yields null.
            // RangeObservationLabel gets its own subclass, which lets DeleteOrnaments find these
            // labels later; every other defined type gets a plain OrnamentProperties.
            recordFactory.RegisterType<OrnamentProperties>((_, properties) => {
                var type = properties.GetProperty<OrnamentType>("OrnamentType", m_converter);

                if(!typeof(OrnamentType).IsEnumDefined(type))
                    return null;
                OrnamentProperties result;
                if(type == OrnamentType.RangeObservationLabel)
                    result = new RangeObservationLabelProperties();
                else
                    result = new OrnamentProperties();
                return result;
            });

            recordFactory.RegisterType<DocumentVariable>(EditVariablesViewModel.Instantiate);
        }

        #endregion

        #region Protected Virtual Properties

        /// <summary>
        /// Gets the default frequency setting of a pane calendar.
        /// </summary>
        protected virtual SeriesCalendarFrequency DefaultFrequency => SeriesCalendarFrequency.Monthly;

        #endregion

        #region IAnalysis Implementation

        /// <summary>
        /// Gets information about the analysis.
        /// </summary>
        public IAnalysisInformation AnalysisInformation => m_analysisInformation;

        /// <summary>
        /// Gets value indication whether analysis presentation needs data values during pre calculation.
        /// </summary>
        public bool NeedDataForAnnouncement => false;

        /// <summary>
        /// Performs the announcement.
        /// </summary>
        /// <param name="coordinator"></param>
        /// <param name="taskId">If the operation may run asynchronous the operations needs a task id.</param>
        /// <param name="analysisProperties">Document properties.</param>
        /// <param name="inputData">Input data used in for presentation of this analysis. The presentation include events charts and HighLow tables.</param>
        /// <param name="result">The calculation result buffer.</param>
        public Task<bool> DoAnnounce(
            ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result
        ) {
            // Nothing is reset unless the helper reports a change in properties, input data or the
            // filtered lists. On unchanged input the earlier settings stay, including their
            // calculated state, so DoCalculate can return early.
            if(HasSomethingChanged(analysisProperties, inputData, GetCalculationResults, ListFilter, result)) {
                result.ClearAll();
                result.InitiateForNewData(analysisProperties);
                // Replacing the settings object drops any properties and calculated state left
                // from an earlier DoCalculate.
                result.InternalSettings = new ChartPresentationSettings();

                StoreListsAsInternalSettings(inputData, analysisProperties, result, ListFilter);

                // Each input channel result becomes one internal channel setting keyed by its id
                // and carrying its list id; DoCalculate builds its input dictionary from these.
                foreach(var source in GetCalculationResults(inputData)) {
                    result.StoreInternalChannelSettings(
                        new InternalChannelSettings(source.Id, source) {
                            ListId = source.ListId
                        }
                    );
                }
            }

            // Announcement does no asynchronous work and always reports success with an already
            // completed task.
            return TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// Performs the presentation of calculation result.
        /// </summary>
        /// <param name="coordinator"></param>
        /// <param name="taskId">If the operation may run asynchronous the operations needs a task id.</param>
        /// <param name="analysisProperties">Document properties.</param>
        /// <param name="inputData">Input data used in for presentation of this analysis. The presentation include events charts and HighLow tables.</param>
        /// <param name="result">The calculation result buffer.</param>
        public async Task<bool> DoCalculate(
            ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result
        ) {
            // The cast depends on DoAnnounce having stored a ChartPresentationSettings. Once
            // IsCalculated is set, repeated calls return true without recalculating.
            var settings = (ChartPresentationSettings) result.InternalSettings;

            if(settings.IsCalculated)
                return true;

            // Only settings that are not lists count as input channels; ToDictionary throws if two
            // of them share an Id.
            var inputChannels = result.InternalChannelSettings.Where(s => !s.IsList).ToDictionary(i => i.Id);

            // Load properties lazy to allow deleting.
            var properties = settings.Properties ?? new TimeChartProperties<PaneProperties>();
            // Both callbacks apply only inside these using scopes, that is, during this one load.
            // The delete callback answers true for every item except a ChartLabelProperties. The
            // add callback accepts groups, any record that is not a sub graph, and sub graphs
            // whose input id, or analysis id when no input id is set, is among the current inputs.
            using(m_recordFactory.UseShouldDeleteCallback(item => !(item is ChartLabelProperties)))
            using(m_recordFactory.UseShouldAddCallback((name, item) => item is TimeChartGraphGroupProperties || !(item is TimeChartSubGraphProperties g) || inputChannels.ContainsKey(g.InputChannelId ?? g.AnalysisChannelId)))
                analysisProperties.LoadRecord(properties, m_converter, m_recordFactory);
            properties.UpdateLookup();

            // No valid pane id reference
            var paneIds = properties.Panes.Channels.ToHashSet(p => p.ChannelId);
            // Walks backwards so RemoveAt does not shift entries still to be visited. Separate
            // groups and groups without a pane id are kept; any other group whose pane no longer
            // exists is removed.
            for(var i = properties.Channels.Count - 1; i >= 0; i--) {
                var group = properties.Channels[i];
                if(group.GraphGroupType != GraphGroupType.Separate && group.PaneId != null && !paneIds.Contains(group.PaneId))
                    properties.Channels.RemoveAt(i);
            }

            // Assume graph inputs are input channels by default
            foreach(var graph in properties.Channels.SelectMany(g => g.SubGraphs)) {
                // A graph with no explicit input uses its own channel id as its input. The indexer
                // below needs that id in inputChannels, which the add callback ensured for sub
                // graphs admitted during the load.
                graph.InputChannelId = graph.InputChannelId ?? graph.AnalysisChannelId;
                graph.ListId = inputChannels[graph.InputChannelId].ListId;
            }

            // The pairs go into an array first, so sub graphs can be removed from their groups
            // without changing a collection that is being enumerated.
            var graphsToRemove = properties.Channels.SelectMany(g => g.SubGraphs.Select(sg => Pair.Create(g, sg)))
                                           .Where(x => !inputChannels.ContainsKey(x.Second.InputChannelId))
                                           .ToArray();
            foreach(var pair in graphsToRemove) {
                pair.First.SubGraphs.Remove(pair.Second);
            }

            // No double SubGraphs in Separate Group.
            var separateGroup = properties.Channels.FirstOrDefault(g => g.GraphGroupType == GraphGroupType.Separate);
            // The separate group keeps one sub graph per input channel. Scanning from the end
            // keeps the last occurrence: [A, B, A] keeps A at index 2, keeps B and removes index
            // 0, leaving [B, A]. Each removal sets SaveAllProperties.
            if(separateGroup != null) {
                var channelSet = new HashSet<string>();

                for(var i = separateGroup.SubGraphs.Count - 1; i >= 0; i--) {
                    var graph = separateGroup.SubGraphs[i];
                    if(channelSet.Add(graph.InputChannelId)) continue;

                    // Delete the second ++ instance.
                    separateGroup.SubGraphs.RemoveAt(i);
                    settings.SaveAllProperties = true;
                }
            }

            // Adjust order
            AdjustOrderOfPanesGroupsAndGraphs(properties);
            RenumberChannels(properties);
            ConfigureSubGraphs(properties, inputData, inputChannels);
            RenumberChannels(properties);

            // Delete empty groups.
            foreach(var group in properties.Channels.Where(x => !x.SubGraphs.Any()).ToArray()) {
                if(inputChannels.Count == 0 || properties.Channels.Count > 1)
                    properties.Channels.Remove(group);
            }

            // Holds every group id and sub graph analysis id still present; DeleteOrnaments uses
            // it to find range observation labels that no longer refer to any graph.
            var referencedChannels = properties.Channels.SelectMany(g => g.SubGraphs.Select(sg => sg.AnalysisChannelId).Prepend(g.AnalysisChannelId)).ToLookup(id => id);
            DeleteOrnaments(properties.OrnamentCollection2.Ornaments);
            properties.Panes.Channels.ForEach(pane => DeleteOrnaments(pane.OrnamentCollection2.Ornaments));

            // Collect Series.
            var horizontalLogScale = !m_analysisInformation.HasHorizontalCalendarAxis && properties.HorizontalValueScale.UseLogarithmicScale;

            // Holds only the graphs or groups that have a non-empty data range, each with its
            // group information and series.
            var values = ApplySeriesAndErrors(horizontalLogScale, properties, inputChannels);

            // DetermineDisplayRanges reads the first entry, so both steps are skipped when no
            // graph has data. The calendar comes from the first input channel that has a series.
            if(values.Count > 0) {
                DetermineDisplayRanges(properties, values, inputChannels.Values.Select(i => i.ParentCalculationResult.Series).FirstOrDefault(s => s != null)?.Calendar);
                ConfigureValueLabels(values, properties.Calendar);
            }

            var attributes = await m_attributeCollectionSource.AttributeCollectionAsync.ConfigureAwait(false);

            // Separate groups are not drawn against any scale, so they are left out of this
            // lookup. A pane with no groups gets an empty sequence from it.
            var groupsByPane = properties.Channels.Where(g => g.GraphGroupType != GraphGroupType.Separate).ToLookup(g => g.PaneId);
            // The chart properties act as the first pane, ahead of the pane list. Each of a pane's
            // two axes gets gradings and direction from the graphs plotted on it.
            foreach(var pane in properties.Panes.Channels.Prepend<IPaneProperties>(properties)) {
                var series = groupsByPane[pane.ChannelId];
                FindSeries(SelectScaleGraphs(series, false), pane.MainScale);
                FindSeries(SelectScaleGraphs(series, true), pane.AlternateScale);

                // With linked scales, an axis that has no graphs and no grading of its own takes
                // the gradings computed for the other axis of the same pane.
                if(pane.GraphArea.SyncScaleMode == SyncScaleMode.PrimaryAndLinkedSecondary) {
                    CopyActualGradings(pane.AlternateScale, pane.MainScale, () => SelectScaleGraphs(series, false).None());
                    CopyActualGradings(pane.MainScale, pane.AlternateScale, () => SelectScaleGraphs(series, true).None());
                }
            }

            // Without a calendar axis the horizontal axis is a value axis, so it takes gradings
            // and direction from the horizontally plotted sub graphs of every non-separate group.
            if(!m_analysisInformation.HasHorizontalCalendarAxis) {
                FindSeries(
                    properties.Channels.Where(g => g.GraphGroupType != GraphGroupType.Separate)
                              .SelectMany(g => g.GroupInformation.SelectHorizontal(g.SubGraphs)),
                    properties.HorizontalValueScale
                );
            }

            // A null calendar, as when no graph had data, falls back to DefaultFrequency, which is
            // monthly unless a subclass overrides it.
            properties.HorizontalScale.DocumentFrequency = ((GenesisCalendar) properties.Calendar)?.Frequency ?? DefaultFrequency;

            // Title and information for value label and tool tips.
            var sCounter = 1;
            var nameLookup = new Dictionary<string, string>();
            var iDictionary = new Dictionary<string, string>();

            foreach(var ic in inputChannels.OrderBy(i => i.Value.Id, StringComparer.Ordinal).Select(i => i.Value)) {
                var alias = "s" + sCounter;
                iDictionary.Add(ic.Id.ToUpperInvariant(), alias);
                nameLookup.Add(alias.ToUpperInvariant(), ic.Id);
                sCounter++;
            }

            // Found before dynamic text runs; it is non-null only when the chart has exactly one
            // legend entry.
            var singleGraph = FindSingleLegendItem(properties);

            var context = new ExpressionContext(
                properties.MagnitudeNameProperties,
                properties.FrequencyNameProperties,
                GetCulture(properties),
                new ReadOnlyDictionary<string, InternalChannelSettings>(inputChannels),
                new ReadOnlyDictionary<string, string>(nameLookup),
                properties.Calendar, properties.ThousandSeparator,
                inputData.Lists.ListChannelCalculationResults.ToDictionary(l => l.Id, l => l.Description),
                properties.Legend.ShowListDescriptionInLegend
            );

            // These document values are what dynamic text can refer to; DateTime.Now gives the
            // local time of this calculation.
            context.SetDocumentData(WellKnownDocumentProperties.NowMetadata, DateTime.Now);
            context.SetDocumentData(WellKnownDocumentProperties.DocumentSourcesMetadata, result.GlobalState.DocumentSourceEntityNames);
            context.SetDocumentData(WellKnownDocumentProperties.DocumentSourceAbbreviationsMetadata, result.GlobalState.DocumentSourceEntityNames);
            context.SetDocumentData(WellKnownDocumentProperties.DocumentDatabasesMetadata, result.GlobalState.DocumentDatabaseEntityNames);

            // AutomaticTitle is entered with a null value; whether any text refers to it is read
            // back from ReferencedDocumentData after processing.
            context.SetDocumentData(WellKnownChartDocumentProperties.AutomaticTitleMetadata, null);
            // The series list document name is used when present, otherwise the document name.
            context.SetDocumentData(WellKnownDocumentProperties.DocumentNameMetadata, result.GlobalState.SeriesListDocumentName ?? result.GlobalState.DocumentName);
            context.SetDocumentData(WellKnownDocumentProperties.DocumentLastDataRevisionMetadata, result.GlobalState.DocumentLastDataRevision);

            var keys = new TimeChartDynamicTextGroup(m_analysisInformation, properties, attributes["DisplayUnit"], m_analysisInformation.HasHorizontalCalendarAxis);
            // The processed text comes back as attribute sets keyed by input channel id, which
            // ApplyToolTipDescription reads. The cache preference is DownloadIfExpired when the
            // coordinator sets none.
            var toolTips = await m_dynamicTextProcessor.Process(context, keys, coordinator.CachePreference ?? CachePreference.DownloadIfExpired, coordinator.CancellationToken)
                                                        .ConfigureAwait(false);

            await ApplyToolTipDescriptions(toolTips, properties, coordinator.CancellationToken)
                .ConfigureAwait(false);

            // The legend shows when ShowLegend is on, unless there is exactly one legend item and
            // some dynamic text referred to AutomaticTitle.
            if(properties.Legend.ShowLegend)
                properties.Legend.ActualShowLegend = singleGraph == null || !context.ReferencedDocumentData.ContainsKey("AutomaticTitle");
            else
                properties.Legend.ActualShowLegend = false;

            // All results are stored on the settings before IsCalculated is set, so a later call
            // that sees the flag finds complete results.
            settings.Properties = properties;
            settings.AliasToIdMap = nameLookup;
            settings.IdToAliasMap = iDictionary;
            settings.Lists = inputData.Lists.ListChannelCalculationResults.ToDictionary(l => l.Id);
            settings.IsCalculated = true;

            return true;

            // Local Functions

            void DeleteOrnaments(IList<OrnamentProperties> ornaments) {
                // Removes a range observation label that names no graph, or whose named graphs are
                // all missing from referencedChannels; a label stays if any one of its graphs is
                // still referenced. Walks backwards for RemoveAt and sets SaveAllProperties on
                // each removal.
                for(var i = ornaments.Count - 1; i >= 0; i--) {
                    if(!(ornaments[i] is RangeObservationLabelProperties label))
                        continue;

                    if(label.Channels.Count != 0 && !label.Channels.All(r => !referencedChannels.Contains(r.GraphId)))
                        continue;

                    ornaments.RemoveAt(i);
                    settings.SaveAllProperties = true;
                }
            }

            // Sets an axis's ActualGradings and ActualIsReversed from the series of the given sub
            // graphs. The axis's own settings come first; series metadata hints are used only
            // where the axis leaves a choice open.
            void FindSeries(IEnumerable<TimeChartSubGraphProperties> graphs, ValueAxisProperties axis) {
                var grading = axis.Grading;
                var graphSeries = graphs.Where(sg => sg.HasSeries).Select(sg => sg.Series);

                // The series sequence is read twice only when both the grading and the direction
                // come from metadata, so only then is it turned into a list.
                if(string.IsNullOrEmpty(grading) && axis.IsReversed2 == IsReversed.Auto)
                    graphSeries = graphSeries.ToList();

                // Without a grading on the axis, the series' GradingHint values decide, combined
                // by AllSameOrDefault; a series without a hint contributes null.
                if(string.IsNullOrEmpty(grading))
                    grading = graphSeries.Select(s => s.MetaAttributes.TryGetFirstValue("GradingHint", out string hint) ? hint : null).AllSameOrDefault();

                DictionaryAttributeDefinition definition = default;
                // Value-list gradings apply only to a named attribute other than "None" that
                // exists in the collection, uses a value list and has Int32 or Double type; in any
                // other case ActualGradings is left as it was.
                var usesGradingValues = !string.IsNullOrEmpty(grading) && grading != "None" && attributes.TryGetValue(grading, out definition) && definition.UsesValueList;
                if(usesGradingValues) {
                    var typeCode = definition.TypeCode;
                    usesGradingValues = typeCode == TypeCode.Int32 || typeCode == TypeCode.Double;
                }

                if(usesGradingValues) {
                    // Each value-list entry becomes a grading at its value converted to double,
                    // keeping its description and comment, and the gradings are sorted by
                    // ascending value.
                    axis.ActualGradings = definition.GetValueList()
                                                    .Select(v => new Grading((double) m_converter.ChangeType(TypeCode.Double, v.Value), v.Description, v.Comment))
                                                    .OrderBy(g => g.Value)
                                                    .ToArray();
                    m_usageCounter.Increment("Framework.Analysis.Chart.Grading." + definition.Id);
                }

                // With Auto, direction comes from the series' IsReverseByDefault metadata, and no
                // shared answer means not reversed. A reversed result raises the document's
                // required version and is counted.
                if(axis.IsReversed2 == IsReversed.Auto) {
                    var isReverseByDefault = graphSeries.Select(s => s.MetaAttributes.TryGetFirstValue("IsReverseByDefault", out bool reversed) ? reversed : (bool?) null).AllSameOrDefault();
                    axis.ActualIsReversed = isReverseByDefault.GetValueOrDefault();
                    if(isReverseByDefault == true) {
                        result.RequiredVersion = DocumentUpgrade.AutoAxisDirectionVersion;
                        m_usageCounter.Increment("Framework.Analysis.Chart.IsReverseByDefault");
                    }
                } else {
                    // An explicit setting reverses the axis only for Yes.
                    axis.ActualIsReversed = axis.IsReversed2 == IsReversed.Yes;
                }
            }

            Task ApplyToolTipDescriptions(IDictionary<string, IList<Pair<string, object>>> titleAttributeSets, TimeChartProperties<PaneProperties> properties, CancellationToken cancellationToken) {
                // Descriptions for all groups are built at the same time and awaited together.
                return Task.WhenAll(properties.Channels.Select(groupProperties => ApplyToolTipDescription(titleAttributeSets, groupProperties, cancellationToken)));
            }

            async Task ApplyToolTipDescription(IDictionary<string, IList<Pair<string, object>>> titleAttributeSets, TimeChartGraphGroupProperties groupProperties, CancellationToken cancellationToken) {
                // A group with one legend entry gets a short description from the attributes all
                // its sub graphs share, and each sub graph gets a description from its own
                // remaining attributes.
                if(!groupProperties.GroupInformation.HasOneLegendPerSubGraph) {
                    if(!groupProperties.HasInputError && !groupProperties.SubGraphs.Any(sg => sg.HasInputError || !titleAttributeSets.ContainsKey(sg.InputChannelId))) {
                        var attributeSets = groupProperties.SubGraphs.Select(g => g.InputChannelId)
                                                           .Select(id => titleAttributeSets[id])
                                                           .ToList();

                        // The shared set starts as the first sub graph's attribute pairs and keeps
                        // only the pairs found in every other set; each set minus the shared pairs
                        // becomes that sub graph's unique part.
                        var common = attributeSets.First().ToList();

                        foreach(var attributeSet in attributeSets.Skip(1))
                            common = common.Intersect(attributeSet).ToList();

                        var unique = attributeSets.Select(attr => attr.Except(common).ToList()).ToList();

                        groupProperties.ShortDescription = await m_titleGenerator.AssembleTitle(common, cancellationToken)
                                                                                 .ConfigureAwait(false);

                        // unique is indexed in SubGraphs order, so the counter advances for every
                        // sub graph, including those that take their FullDescription instead.
                        var i = 0;
                        foreach(var graph in groupProperties.SubGraphs) {
                            if(graph.Series.MetaAttributes.TryGetFirstValue("FullDescription", out string description))
                                graph.Description = description;
                            else
                                graph.Description = await m_titleGenerator.AssembleTitle(unique[i], cancellationToken)
                                                                           .ConfigureAwait(false);

                            i++;
                        }
                    } else {
                        // When a sub graph has an input error or lacks an attribute set, titles
                        // come from the series metadata through the title generator instead.
                        var metaAttributeCollection = groupProperties.SubGraphs.Select(sg => sg.Series)
                                                                     .Where(s => s != null)
                                                                     .Select(s => s.MetaAttributes);

                        var titles = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities("TimeSeries", metaAttributeCollection, null, EmptyTitleTreatment.NotUsed, cancellationToken)
                            .ConfigureAwait(false);

                        // With an input error on the group, its error text stays as the short
                        // description.
                        groupProperties.ShortDescription = groupProperties.HasInputError
                            ? groupProperties.Description
                            : titles.CommonTitle;

                        var i = 0;
                        // UniqueTitles is matched by position to the sub graphs that have a
                        // series, in the order their metadata was passed in.
                        foreach(var graph in groupProperties.SubGraphs.Where(sg => sg.HasSeries)) {
                            graph.Description = titles.UniqueTitles[i];
                            i++;
                        }
                    }
                } else {
                    // With one legend entry per sub graph, only sub graphs whose legend text mode
                    // is Hidden get a description here; sub graphs with input errors keep their
                    // error text.
                    foreach(var graph in groupProperties.SubGraphs.Where(sg => sg.LegendTextMode == ChartTitleMode.Hidden)) {
                        if(!graph.HasInputError && titleAttributeSets.TryGetValue(graph.InputChannelId, out var attributeSet)) {
                            if(graph.Series.MetaAttributes.TryGetFirstValue("FullDescription", out string description))
                                graph.Description = description;
                            else
                                graph.Description = await m_titleGenerator.AssembleTitle(attributeSet, cancellationToken)
                                                                          .ConfigureAwait(false);
                        } else if(!graph.HasInputError) {
                            graph.Description = await m_titleGenerator.GetTitleForEntity("TimeSeries", graph.Series.MetaAttributes, null, cancellationToken)
                                                                      .ConfigureAwait(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A new group starts from the analysis defaults for group type, line width and marker
        /// size.
        /// </summary>
        private TimeChartGraphGroupProperties CreateNewGraphGroup() {
            return new TimeChartGraphGroupProperties(
                m_analysisInformation.GraphGroupType,
                m_analysisInformation.LineWidth,
                m_analysisInformation.MarkerSize
            );
        }

        private TimeChartSubGraphProperties CreateNewSubGraph() {
            return new TimeChartSubGraphProperties(m_analysisInformation.LineWidth, m_analysisInformation.MarkerSize);
        }

        /// <summary>
        /// Widens chart.Calendar to the union of all data ranges, then sets each graph's actual
        /// display range. With a calendar axis the chart's horizontal display range is used;
        /// without one, each graph's own display range. ranges skips the first graph, which seeds
        /// both aggregates.
        /// </summary>
        private void DetermineDisplayRanges(TimeChartProperties<PaneProperties> chart, List<(TimeChartGraphProperties, GraphGroupInformation, Series[])> graphs, SeriesCalendar calendar) {
            var ranges = graphs
                .Skip(1)
                .Select(graph => (start: graph.Item1.DataRangeStart, end: graph.Item1.DataRangeEnd));
            var first = graphs[0].Item1;
            // Data ranges 5..20 and 0..10 give a common range of 0..20. The calendar offsets are
            // the distances of that range's ends from the input calendar's first and last index:
            // for a calendar covering 3..12 they are -3 and +8.
            var commonRange = ranges.Aggregate(
                (start: first.DataRangeStart, end: first.DataRangeEnd),
                (p, c) => (
                    start: Math.Min(p.start, c.start),
                    end: Math.Max(p.end, c.end)));
            chart.Calendar = new SeriesCalendar(calendar, commonRange.start - calendar.StartIndex, commonRange.end - (calendar.StartIndex + calendar.Count - 1));

            if(m_analysisInformation.HasHorizontalCalendarAxis) {
                var displayRangeStart = chart.HorizontalScale.DisplayRangeStart;
                var displayRangeEnd = chart.HorizontalScale.DisplayRangeEnd;
                // The calendar is widened the same way, so that display range points below are
                // turned into indexes on the widened calendar.
                calendar = new SeriesCalendar(calendar, commonRange.start - calendar.StartIndex, commonRange.end - (calendar.StartIndex + calendar.Count - 1));

                int? displayStart = null;
                int? displayEnd = null;
                // A display range point is used only when it is set and not empty, and on a
                // single-observation calendar only when it works with ordinals; start and end pass
                // different flags to GetCalendarIndex.
                if(displayRangeStart != null && !displayRangeStart.IsEmpty)
                    if(((GenesisCalendar) calendar).Frequency != SeriesCalendarFrequency.SingleObservation || displayRangeStart.WorksWithOrdinal)
                        displayStart = displayRangeStart.GetCalendarIndex(calendar, false);
                if(displayRangeEnd != null && !displayRangeEnd.IsEmpty)
                    if(((GenesisCalendar) calendar).Frequency != SeriesCalendarFrequency.SingleObservation || displayRangeEnd.WorksWithOrdinal)
                        displayEnd = displayRangeEnd.GetCalendarIndex(calendar, true);

                // An explicit start after an explicit end stops here and leaves every graph's
                // actual display range and display range calendar as they were.
                if(displayStart != null && displayEnd != null && displayStart > displayEnd)
                    return;

                (int, int) displayRange;
                if(displayStart == null || displayEnd == null) {
                    Func<int, int, int> startOperation;
                    Func<int, int, int> endOperation;
                    // Missing points come from the graphs: StartAtShortest takes the latest start
                    // and EndAtShortest the earliest end, otherwise the earliest start and the
                    // latest end. For 0..10 and 5..20 both flags give 5..10, start only 5..20, end
                    // only 0..10, neither 0..20.
                    if(chart.HorizontalScale.StartAtShortest && chart.HorizontalScale.EndAtShortest) {
                        startOperation = Math.Max;
                        endOperation = Math.Min;
                    } else if(chart.HorizontalScale.StartAtShortest) {
                        startOperation = Math.Max;
                        endOperation = Math.Max;
                    } else if(chart.HorizontalScale.EndAtShortest) {
                        startOperation = Math.Min;
                        endOperation = Math.Min;
                    } else {
                        startOperation = Math.Min;
                        endOperation = Math.Max;
                    }

                    displayRange = ranges.Aggregate(
                                             (start: first.DataRangeStart, end: first.DataRangeEnd),
                                             (p, c) => (start: startOperation(p.start, c.start), end: endOperation(p.end, c.end))
                                         );

                    // A point the user set replaces its side of the computed range.
                    if(displayStart != null)
                        displayRange = (displayStart.Value, displayRange.Item2);
                    else if(displayEnd != null) {
                        displayRange = (displayRange.Item1, displayEnd.Value);
                    }

                    // A set point combined with a computed one can invert the range, such as start
                    // 30 with a computed end of 20; it is then swapped to 20..30.
                    if(displayRange.Item1 > displayRange.Item2)
                        displayRange = (displayRange.Item2, displayRange.Item1);
                } else {
                    displayRange = (displayStart.Value, displayEnd.Value);
                }

                displayRange = EnsureSaneRange(displayRange.Item1, displayRange.Item2);

                foreach(var graph in graphs) {
                    var gt = graph.Item1;
                    // Each graph shows the overlap of its data range and the display range; when
                    // they don't overlap, start ends up after end.
                    gt.ActualDisplayRangeStart = Math.Max(gt.DataRangeStart, displayRange.Item1);
                    gt.ActualDisplayRangeEnd = Math.Min(gt.DataRangeEnd, displayRange.Item2);
                }
            } else {
                // Without a calendar axis each graph is clipped by its own display range, turned
                // into indexes on a calendar fitted to that graph's data range; the range can only
                // shrink here.
                foreach(var graph in graphs) {
                    var gt = graph.Item1;
                    var dataRangeStart = gt.DataRangeStart;
                    var dataRangeEnd = gt.DataRangeEnd;
                    var graphCalendar = new SeriesCalendar(calendar, dataRangeStart - calendar.StartIndex, dataRangeEnd - (calendar.StartIndex + calendar.Count - 1));

                    var displayRangeStart = gt.DisplayRangeStart;
                    if(displayRangeStart != null && (((GenesisCalendar) graphCalendar).Frequency != SeriesCalendarFrequency.SingleObservation || displayRangeStart.WorksWithOrdinal)) {
                        var displayRangeStartIndex = displayRangeStart.GetCalendarIndex(graphCalendar, false);
                        if(dataRangeStart < displayRangeStartIndex) {
                            dataRangeStart = displayRangeStartIndex;
                        }
                    }

                    var displayRangeEnd = gt.DisplayRangeEnd;
                    if(displayRangeEnd != null && (((GenesisCalendar) graphCalendar).Frequency != SeriesCalendarFrequency.SingleObservation || displayRangeEnd.WorksWithOrdinal)) {
                        var displayRangeEndIndex = displayRangeEnd.GetCalendarIndex(graphCalendar, true);
                        if(dataRangeEnd > displayRangeEndIndex) {
                            dataRangeEnd = displayRangeEndIndex;
                        }
                    }

                    gt.ActualDisplayRangeStart = dataRangeStart;
                    gt.ActualDisplayRangeEnd = dataRangeEnd;
                }
            }

            // Display range calendars are built only for graphs whose actual range is not empty.
            if(m_analysisInformation.SupportsAxisValueLabels) {
                foreach(var graph in graphs) {
                    var gt = graph.Item1;
                    if(gt.ActualDisplayRangeStart <= gt.ActualDisplayRangeEnd)
                        gt.DisplayRangeCalendar = new SeriesCalendar(
                            calendar,
                            gt.ActualDisplayRangeStart - calendar.StartIndex,
                            gt.ActualDisplayRangeEnd - (calendar.StartIndex + calendar.Count - 1)
                        );
                }
            }
        }

        /// <summary>
        /// Caps the span at one million indexes past the start: 0..2,500,000 becomes 0..1,000,000,
        /// while shorter or inverted ranges pass unchanged.
        /// </summary>
        private static (int, int) EnsureSaneRange(int startIndex, int endIndex) {
            const int maximumAllowedViewSize = 1_000_000;

            if(endIndex - startIndex > maximumAllowedViewSize)
                endIndex = startIndex + maximumAllowedViewSize;

            return (startIndex, endIndex);
        }

        /// <summary>
        /// An empty locale name, or one that CreateSpecificCulture rejects with an
        /// ArgumentException (CultureNotFoundException is one), falls back to the current culture.
        /// </summary>
        private static CultureInfo GetCulture(TimeChartProperties<PaneProperties> properties) {
            var localeName = properties.LocaleName;

            if(string.IsNullOrEmpty(localeName))
                return CultureInfo.CurrentCulture;

            try {
                return CultureInfo.CreateSpecificCulture(localeName);
            } catch(ArgumentException) {
                return CultureInfo.CurrentCulture;
            }
        }

        /// <summary>
        /// Returns the chart's only legend entry, or null when there are none or more than one.
        /// Separate groups are skipped; a group with one legend entry per sub graph counts each sub
        /// graph not hidden from the legend, and any other group counts as one entry.
        /// </summary>
        private static TimeChartGraphProperties FindSingleLegendItem(TimeChartProperties<PaneProperties> properties) {
            TimeChartGraphProperties result = null;
            foreach(var group in properties.Channels.Where(group => group.GraphGroupType != GraphGroupType.Separate)) {
                if(group.GroupInformation.HasOneLegendPerSubGraph) {
                    foreach(var graph in group.SubGraphs.Where(subGraph => !subGraph.HideFromLegend)) {
                        if(result != null)
                            return null;
                        result = graph;
                    }
                } else {
                    if(result != null)
                        return null;
                    result = group;
                }
            }

            return result;
        }

        /// <summary>
        /// Attaches each sub graph's series or input error and checks series counts, then returns
        /// every graph or group with a non-empty data range together with its group information and
        /// series. Groups with one legend per sub graph are ranged per sub graph; other groups are
        /// ranged as one unit.
        /// </summary>
        private static List<(TimeChartGraphProperties, GraphGroupInformation, Series[])> ApplySeriesAndErrors(bool horizontalLogScale, TimeChartProperties<PaneProperties> properties, Dictionary<string, InternalChannelSettings> inputChannels) {
            // Maps each pane id, the chart's own pane included, to its main and alternate log
            // flags; the Single calls below need exactly one pane for each group's PaneId.
            var usesLogaritmicScale = properties.Panes.Channels.Prepend<IPaneProperties>(properties)
                                                .ToLookup(
                                                    p => p.ChannelId,
                                                    p => (p.MainScale.UseLogarithmicScale, p.AlternateScale.UseLogarithmicScale)
                                                );
            // Marks a graph as failed, uses the message as its description and clears its value
            // labels.
            void SetError(TimeChartGraphProperties graph, string description) {
                graph.HasInputError = true;
                graph.Description = description;
                graph.ValueLabels.Labels.Clear();
            }

            var result = new List<(TimeChartGraphProperties, GraphGroupInformation, Series[])>();
            foreach(var group in properties.Channels) {
                var groupInformation = group.GroupInformation;
                // Separate groups only get series or errors attached and are never added to the
                // result, so they get no data range.
                if(groupInformation.GroupType == GraphGroupType.Separate) {
                    foreach(var subGraph in group.SubGraphs) {
                        var inputChannel = inputChannels[subGraph.InputChannelId];
                        if(inputChannel.IsError) {
                            SetError(subGraph, inputChannel.Description);
                            subGraph.Series = null;
                            continue;
                        }

                        subGraph.HasInputError = false;
                        subGraph.Series = inputChannel.ParentCalculationResult.Series;
                    }
                } else if(groupInformation.HasOneLegendPerSubGraph) {
                    foreach(var subGraph in group.SubGraphs) {
                        var inputChannel = inputChannels[subGraph.InputChannelId];

                        if(inputChannel.IsError) {
                            SetError(subGraph, inputChannel.Description);
                            subGraph.Series = null;
                            continue;
                        }

                        subGraph.HasInputError = false;
                        subGraph.Series = inputChannel.ParentCalculationResult.Series;
                        subGraph.HasForecast = subGraph.Series != null && subGraph.Series.Observations.Any(o => o.IsForecast);
                        // Series count limits apply to the whole group, but the error is set on
                        // each sub graph, which keeps its series and gets no data range.
                        if(group.SubGraphs.Count < groupInformation.MinimumRequiredSeries) {
                            SetError(subGraph, "Too few time series in graph. ");
                        } else if(group.SubGraphs.Count > groupInformation.MaximumAllowedSeries) {
                            SetError(subGraph, "Too many time series in graph. ");
                        } else {
                            var (main, alternate) = usesLogaritmicScale[group.PaneId].Single();
                            // Whether the alternate scale is chosen per group or per sub graph
                            // depends on the group type; the chosen scale's log flag goes into the
                            // data range.
                            var useAlternateScale = groupInformation.AlternateScaleIsSetPerGroup ? group.UseAlternateScale : subGraph.UseAlternateScale;
                            var usesLogarithmicScale = useAlternateScale ? alternate : main;
                            (subGraph.DataRangeStart, subGraph.DataRangeEnd) = groupInformation.DetermineDataRange(
                                horizontalLogScale,
                                usesLogarithmicScale,
                                subGraph.IncludeNegativeValues,
                                new[] { subGraph.Series });
                            // Only sub graphs with a non-empty data range reach the result.
                            if(subGraph.DataRangeStart <= subGraph.DataRangeEnd) {
                                result.Add((subGraph, groupInformation, new[] { subGraph.Series }));
                            }
                        }
                    }
                } else {
                    foreach(var subGraph in group.SubGraphs) {
                        var inputChannel = inputChannels[subGraph.InputChannelId];
                        if(inputChannel.IsError) {
                            SetError(subGraph, inputChannel.Description);
                            subGraph.Series = null;
                            continue;
                        }

                        subGraph.HasInputError = false;
                        subGraph.Series = inputChannel.ParentCalculationResult.Series;
                    }

                    // One failed input fails the whole group, which takes the first failing sub
                    // graph's description.
                    var inputErrorGraph = group.SubGraphs.FirstOrDefault(subGraph => subGraph.HasInputError);
                    if(inputErrorGraph != null) {
                        SetError(group, inputErrorGraph.Description);
                        group.ShortDescription = inputErrorGraph.Description;
                        continue;
                    }

                    if(group.SubGraphs.Count < groupInformation.MinimumRequiredSeries) {
                        SetError(group, "Too few time series in graph. ");
                        group.ShortDescription = "Too few time series in graph. ";
                        continue;
                    }

                    if(group.SubGraphs.Count > groupInformation.MaximumAllowedSeries) {
                        SetError(group, "Too many time series in graph. ");
                        group.ShortDescription = "Too many time series in graph. ";
                        continue;
                    }

                    var series = group.SubGraphs.Select(sg => sg.Series).ToArray();

                    group.HasInputError = false;
                    // The group is marked as having a forecast if any observation of any of its
                    // series is a forecast.
                    group.HasForecast = series
                        .Where(s => s != null)
                        .SelectMany(s => s.Observations)
                        .Any(o => o.IsForecast);

                    // A group with no sub graphs has nothing to range and only loses its value
                    // labels.
                    if(series.Length == 0) {
                        group.ValueLabels.Labels.Clear();
                        continue;
                    }

                    var (main, alternate) = usesLogaritmicScale[group.PaneId].Single();
                    var usesLogarithmicScale = group.UseAlternateScale ? alternate : main;

                    (group.DataRangeStart, group.DataRangeEnd) = groupInformation.DetermineDataRange(horizontalLogScale, usesLogarithmicScale, group.IncludeNegativeValues, series);

                    if(group.DataRangeStart <= group.DataRangeEnd) {
                        result.Add((group, groupInformation, series));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Brings the stored value labels in line with the labels the series carry, for graph types
        /// that generate value labels, over each graph's actual display range.
        /// </summary>
        private static void ConfigureValueLabels(List<(TimeChartGraphProperties, GraphGroupInformation, Series[])> graphs, SeriesCalendar calendar) {
            foreach(var (properties, _, series) in graphs.Where(g => g.Item2.GenerateValueLabels)) {
                if(!properties.ValueLabels.ShowLabels) {
                    properties.ValueLabels.Labels.Clear();
                    continue;
                }

                // All series of a graph have to agree on one labels object as combined by
                // AllSameOrDefault; otherwise all labels are cleared.
                var labels = series.Select(x => x.Labels).AllSameOrDefault();
                if(labels == null) {
                    properties.ValueLabels.Labels.Clear();
                    continue;
                }

                // Existing labels are keyed by point in time, so they need distinct points. A
                // label matched in the range gets its text updated and leaves the dictionary;
                // whatever remains at the end is deleted, including a label at a point whose
                // description is now empty.
                var dictionary = properties.ValueLabels.Labels.ToDictionary(x => x.PointInTime);
                for(var i = (int) properties.ActualDisplayRangeStart; i <= properties.ActualDisplayRangeEnd; i++) {
                    var description = labels.GetFullDescription(i);
                    var pointInTime = new PointInTime(calendar, i);
                    if(string.IsNullOrEmpty(description))
                        continue;

                    if(dictionary.TryGetValue(pointInTime, out var existingLabel)) {
                        existingLabel.LabelText = description;
                        dictionary.Remove(pointInTime);
                    } else {
                        properties.ValueLabels.Labels.Add(new ValueLabelProperties { PointInTime = pointInTime, LabelText = description });
                    }
                }

                dictionary.Values.ForEach(x => properties.ValueLabels.Labels.Remove(x));
            }
        }

        /// <summary>
        /// Reorders with Move on the existing collections rather than replacing them. The sorted
        /// order is computed once, and moving each item to its target position in turn leaves all
        /// earlier positions already correct.
        /// </summary>
        private static void AdjustOrderOfPanesGroupsAndGraphs(TimeChartProperties<PaneProperties> properties) {
            properties.Panes.Channels.OrderBy(pane => pane.PaneIndex).ToList().ForEachWithIndex((pane, index) => {
                var currentIndex = properties.Panes.Channels.IndexOf(pane);
                if(currentIndex != index)
                    properties.Panes.Channels.Move(currentIndex, index);
            });

            // The separate group sorts first through int.MinValue; other groups sort by
            // GraphIndex, with ties broken by AnalysisChannelId under the default string comparer.
            // Sub graphs sort by GraphIndex, then by ordinal input id.
            properties.Channels.OrderBy(group => group.GraphGroupType == GraphGroupType.Separate ? int.MinValue : group.GraphIndex)
                      .ThenBy(group => group.AnalysisChannelId)
                      .ToList()
                      .ForEachWithIndex((group, index) => {
                          group.SubGraphs.OrderBy(graph => graph.GraphIndex)
                               .ThenBy(graph => graph.InputChannelId, StringComparer.Ordinal)
                               .ToList()
                               .ForEachWithIndex((graph, graphIndex) => {
                                   var currentGraphIndex = group.SubGraphs.IndexOf(graph);
                                   if(currentGraphIndex != graphIndex)
                                       group.SubGraphs.Move(currentGraphIndex, graphIndex);
                               });

                          var currentIndex = properties.Channels.IndexOf(group);
                          if(currentIndex != index)
                              properties.Channels.Move(currentIndex, index);
                      });
        }

        /// <summary>
        /// Gives the non-separate groups GraphIndex 0, 1, 2 … in collection order, and the sub
        /// graphs of each such group 0, 1, 2 … in their own order; the separate group and its sub
        /// graphs keep their indexes.
        /// </summary>
        private static void RenumberChannels(TimeChartProperties<PaneProperties> properties) {
            var index = 0;
            foreach(var group in properties.Channels.Where(g => g.GraphGroupType != GraphGroupType.Separate)) {
                group.GraphIndex = index;
                index++;

                var graphIndex = 0;
                foreach(var graph in group.SubGraphs) {
                    graph.GraphIndex = graphIndex;
                    graphIndex++;
                }
            }
        }

        /// <summary>
        /// Creates automatic sub graphs for input channels that no sub graph uses yet and places
        /// them in groups chosen from the channels' graph hint metadata.
        /// </summary>
        private void ConfigureSubGraphs(TimeChartProperties<PaneProperties> properties, CalculationResult input, Dictionary<string, InternalChannelSettings> channelSettings) {
            // Yields tuples of grouping key, group id, suggested type and channel. Without
            // automatic inclusion a channel goes to the separate group; a channel with no metadata
            // gets no key, id or type.
            static IEnumerable<(string, string, GraphGroupType?, InternalChannelSettings)> GenerateAutomaticRelations(InternalChannelSettings channel, bool includeSeriesAutomatically, ChartPresentationInformationBase provider) {
                if(!includeSeriesAutomatically) {
                    yield return (null, null, GraphGroupType.Separate, channel);
                    yield break;
                }

                if(channel.MetaAttributes == null) {
                    yield return (null, null, null, channel);
                    yield break;
                }

                GraphGroupType? graphGroupType = null;
                string graphHintType = null;
                if(provider.GraphHintTypeAttributeName != null && channel.MetaAttributes.TryGetFirstValue(provider.GraphHintTypeAttributeName, out graphHintType))
                    graphGroupType = GraphGroupTypeHelper.ParseGraphGroupType(graphHintType);

                // Each group hint yields a relation whose key and id are that hint; "A|B" yields
                // two. Without group hints, a known type yields its raw hint text as the key with
                // no group id, so channels with the same type hint share one batch.
                if(provider.GraphHintGroupAttributeName != null && channel.MetaAttributes.TryGetFirstValue(provider.GraphHintGroupAttributeName, out string graphHintGroups))
                    foreach(var graphHintGroup in graphHintGroups.Split(ChartPresentationBase.GraphHintGroupSeparator, StringSplitOptions.RemoveEmptyEntries))
                        yield return (graphHintGroup, graphHintGroup, graphGroupType, channel);
                else
                    yield return graphGroupType != null
                        ? (graphHintType, null, graphGroupType, channel)
                        : ((string) null, (string) null, (GraphGroupType?) null, channel);
            }

            TimeChartSubGraphProperties CreateSubGraphFromAnalysisGivenRelation(InternalChannelSettings x) {
                // Builds the sub graph through the record factory, takes a sort order from series
                // metadata when present, and loads the empty properties before the ids are
                // assigned, so the ids are written last.
                var child = (TimeChartSubGraphProperties) m_recordFactory.Create(typeof(TimeChartSubGraphProperties), x.Id, null);
                child.IsAutomatic = true;
                child.ListId = x.ListId;

                var series = x.ParentCalculationResult.Series;
                if(series != null && m_analysisInformation.GraphHintSortOrderAttributeName != null && series.MetaAttributes.TryGetFirstValue(m_analysisInformation.GraphHintSortOrderAttributeName, out int order))
                    child.AutoSortOrder = order;

                EmptyProperties.LoadRecord(child, m_converter, m_recordFactory);
                child.AnalysisChannelId = x.Id;
                child.InputChannelId = x.Id;
                return child;
            }

            // Input channels already used by a graph.
            var usedInputChannels = properties.Channels.SelectMany(g => g.SubGraphs)
                                              .Select(sg => sg.InputChannelId)
                                              .ToHashSet();

            // Only channels that no sub graph in any group, the separate one included, uses as
            // input get automatic graphs; when there are none, nothing changes.
            var newInputChannelSettings = new List<InternalChannelSettings>();
            foreach(var channel in channelSettings.Values)
                if(!usedInputChannels.Contains(channel.Id))
                    newInputChannelSettings.Add(channel);

            if(newInputChannelSettings.Count > 0) {
                // Relations are batched by their key: a group hint, the raw type hint text, or
                // null for channels without hints. A channel with several group hints yields one
                // sub graph in each of those groups.
                var newGraphRelations =
                    newInputChannelSettings.SelectMany(channel => GenerateAutomaticRelations(channel, properties.IncludeSeriesAutomatically, m_analysisInformation))
                                           .GroupBy(x => x.Item1, x => (x.Item2, x.Item3, x.Item4));

                foreach(var graphRelation in newGraphRelations) {
                    var graphRelationList = graphRelation.AsList();
                    // The batch's type is the one its relations agree on as combined by
                    // AllSameOrDefault; its group id comes from the first relation.
                    var suggestedType = graphRelationList.Select(x => x.Item2).AllSameOrDefault();
                    var groupId = graphRelationList.Select(x => x.Item1).First();

                    var subGraphs = graphRelationList.Select(x => x.Item3)
                                                     .Select(CreateSubGraphFromAnalysisGivenRelation)
                                                     .ToList();
                    AddAutoSubGraphs(input, channelSettings, properties, subGraphs, groupId, suggestedType);
                }
            }
            
            
            // Local Functions

            void AddAutoSubGraphs(CalculationResult input, IDictionary<string, InternalChannelSettings> channelSettings, TimeChartProperties<PaneProperties> properties, List<TimeChartSubGraphProperties> subGraphs, string groupId, GraphGroupType? suggestedType) {
                // For a named group of a type with a series limit, an automatic group without a
                // pane that already has this group id can overflow. If it would, its sub graphs
                // join the new batch, it is removed, and the batch is placed with no group id and
                // no type.
                if(groupId != null && suggestedType != null) {
                    var groupInformation = GraphGroupInformation.GroupInformationFromType((GraphGroupType) suggestedType);
                    if(groupInformation.MaximumAllowedSeries < int.MaxValue) {
                        var analysisGroup = properties.Channels.FirstOrDefault(c => c.PaneId == null
                                                                                    && c.IsAutomatic
                                                                                    && c.AutoGroupId == groupId);
                        // With a limit of 2, an existing group holding 1 sub graph and a batch of
                        // 2 make 3, which is over the limit.
                        if((analysisGroup?.SubGraphs.Count ?? 0) + subGraphs.Count > groupInformation.MaximumAllowedSeries) {
                            if(analysisGroup != null) {
                                subGraphs.AddRange(analysisGroup.SubGraphs);
                                properties.Channels.Remove(analysisGroup);
                            }

                            groupId = null;
                            suggestedType = null;
                        }
                    }
                }

                // For a named group that is not separate, each manually added sub graph whose
                // series lists this group in its group hint is copied into the batch as a new
                // automatic sub graph.
                if(groupId != null && suggestedType != GraphGroupType.Separate) // place graphs in existing group or merge with existing
                    foreach(var analysisChild in properties.Channels.SelectMany(g => g.SubGraphs)
                                                           .Where(sg => {
                                                               var groupSeries = channelSettings[sg.InputChannelId].ParentCalculationResult.Series;
                                                               return !sg.IsAutomatic && groupSeries != null && groupSeries.MetaAttributes.TryGetFirstValue(m_analysisInformation.GraphHintGroupAttributeName, out string groups) && groups.Split(ChartPresentationBase.GraphHintGroupSeparator, StringSplitOptions.RemoveEmptyEntries).Contains(groupId);
                                                           })) {
                        var child = (TimeChartSubGraphProperties) m_recordFactory.Create(typeof(TimeChartSubGraphProperties), analysisChild.InputChannelId, null);
                        child.IsAutomatic = true;
                        child.ListId = analysisChild.ListId;

                        var series = channelSettings[analysisChild.InputChannelId].ParentCalculationResult.Series;
                        int order;
                        if(series != null && m_analysisInformation.GraphHintSortOrderAttributeName != null && series.MetaAttributes.TryGetFirstValue(m_analysisInformation.GraphHintSortOrderAttributeName, out order))
                            child.AutoSortOrder = order;

                        EmptyProperties.LoadRecord(child, m_converter, m_recordFactory);
                        child.AnalysisChannelId = analysisChild.InputChannelId;
                        child.InputChannelId = analysisChild.InputChannelId;
                        subGraphs.Add(child);
                    }

                // Only groups without a pane that still have room are candidates to receive the
                // new sub graphs; groups created in this call are not yet in Channels.
                var generatedGroups = properties.Channels
                                                .Where(c => c.PaneId == null)
                                                .Where(g => g.SubGraphs.Count < g.GroupInformation.MaximumAllowedSeries)
                                                .ToList();

                TimeChartGraphGroupProperties ownerGroup;
                // No id and no type: the last ordinary ungrouped group; type only: the last
                // matching type with no series limit, or the separate group; id only: the last
                // automatic group with that id; id and type: the last automatic group matching
                // both, or the separate group.
                if(groupId == null && suggestedType == null) {
                    ownerGroup = generatedGroups.LastOrDefault(g => g.GraphGroupType != GraphGroupType.Separate && g.AutoGroupId == null);
                } else if(suggestedType == null) {
                    ownerGroup = generatedGroups.LastOrDefault(g => g.IsAutomatic && g.AutoGroupId == groupId);
                } else if(groupId == null) {
                    if(suggestedType != GraphGroupType.Separate) {
                        ownerGroup = generatedGroups.LastOrDefault(g => g.GraphGroupType == suggestedType
                                                                                 && g.GroupInformation.MaximumAllowedSeries == int.MaxValue);
                    } else {
                        ownerGroup = FindOrCreateNotUsedGroup(properties);
                    }
                } else {
                    if(suggestedType != GraphGroupType.Separate) {
                        ownerGroup = generatedGroups.LastOrDefault(g => g.GraphGroupType == suggestedType
                                                                                 && g.IsAutomatic
                                                                                 && g.AutoGroupId == groupId);
                    } else {
                        ownerGroup = FindOrCreateNotUsedGroup(properties);
                    }
                }

                var createdInCurrentCall = false;

                // Sub graphs are added in the order input.Sort returns, keyed by input id and list
                // id.
                foreach(var subGraph in input.Sort(subGraphs, sg => sg.InputChannelId, sg => sg.ListId)) {
                    // A missing or full owner is replaced. A group created in this call is
                    // inserted into Channels first; without id and type another ungrouped group
                    // with room is tried, and otherwise a new group is created.
                    if(ownerGroup == null || ownerGroup.SubGraphs.Count >= ownerGroup.GroupInformation.MaximumAllowedSeries) {
                        if(createdInCurrentCall)
                            InsertAutoGroup(properties, ownerGroup, groupId);
                        ownerGroup = null;
                        if(groupId == null && suggestedType == null) {
                            createdInCurrentCall = false;
                            ownerGroup = generatedGroups.Where(g => g.SubGraphs.Count < g.GroupInformation.MaximumAllowedSeries)
                                                        .LastOrDefault(g => g.AutoGroupId == null && g.GraphGroupType != GraphGroupType.Separate);
                        }

                        if(ownerGroup == null) {
                            createdInCurrentCall = true;
                            ownerGroup = CreateNewGraphGroup();
                            EmptyProperties.LoadRecord(ownerGroup, m_converter, m_recordFactory);

                            var s = 0;
                            var channelId = subGraph.AnalysisChannelId;
                            // Finds an id no group uses: for channel "x", if "x" is taken, "x0",
                            // then "x1" and so on; the counter replaces the suffix rather than
                            // adding to it.
                            while(properties.Channels.IndexOf(g => string.Equals(g.AnalysisChannelId, channelId, StringComparison.Ordinal)) >= 0) {
                                channelId = subGraph.AnalysisChannelId + s;
                                s++;
                            }

                            ownerGroup.AnalysisChannelId = channelId;
                            ownerGroup.IsAutomatic = true;
                            ownerGroup.AutoGroupId = groupId;

                            if(suggestedType != null)
                                ownerGroup.GraphGroupType = (GraphGroupType) suggestedType;
                        }
                    }

                    var inserted = false;
                    // The sub graph goes before the first existing one that should come after it,
                    // or at the end when there is none.
                    for(var i = 0; i < ownerGroup.SubGraphs.Count; i++) {
                        var groupSubGraph = ownerGroup.SubGraphs[i];
                        var func = groupId != null ? (Func<TimeChartSubGraphProperties, int>) (g => g.AutoSortOrder) : (g => g.GraphIndex);

                        // Compares AutoSortOrder for named groups and GraphIndex otherwise. On a
                        // tie within the same list, list order decides; otherwise the ordinal
                        // order of list id, or input id when there is no list.
                        bool IsAfter() {
                            if(func(groupSubGraph) > func(subGraph))
                                return true;
                            if(func(groupSubGraph) != func(subGraph))
                                return false;
                            if(groupSubGraph.ListId != null && subGraph.ListId == groupSubGraph.ListId) {
                                var list = input.Lists.ListFromListId(groupSubGraph.ListId).ChannelIds;
                                return list.IndexOf(groupSubGraph.InputChannelId) > list.IndexOf(subGraph.InputChannelId);
                            }

                            return string.CompareOrdinal(groupSubGraph.ListId ?? groupSubGraph.InputChannelId, subGraph.ListId ?? subGraph.InputChannelId) > 0;
                        }

                        if(IsAfter()) {
                            ownerGroup.SubGraphs.Insert(i, subGraph);
                            inserted = true;
                            break;
                        }
                    }

                    if(!inserted)
                        ownerGroup.SubGraphs.Add(subGraph);
                }

                // The last group created in this call is inserted once all sub graphs have been
                // placed.
                if(createdInCurrentCall)
                    InsertAutoGroup(properties, ownerGroup, groupId);
            }

            // Ungrouped groups are appended. A named group goes right after the last group that is
            // manual, holds a manual sub graph, or has an automatic group id ordinally not above
            // its own; with groups [manual, "A", "C"], "B" goes at position 2, and with no such
            // group at the start.
            void InsertAutoGroup(TimeChartProperties<PaneProperties> properties, TimeChartGraphGroupProperties group, string groupId) {
                if(groupId == null) {
                    properties.Channels.Add(group);
                } else {
                    var index = properties.Channels.LastIndexOf(x => {
                        if(!x.IsAutomatic || !x.SubGraphs.All(sg => sg.IsAutomatic))
                            return true;

                        var autoGroupId = x.AutoGroupId;
                        return autoGroupId != null && string.CompareOrdinal(autoGroupId, groupId) <= 0;
                    }) + 1;
                    if(index < 0)
                        index = 0;

                    properties.Channels.Insert(index, group);
                }
            }

            // Returns the first separate group, creating one at the front with a fresh channel id
            // when the chart has none.
            TimeChartGraphGroupProperties FindOrCreateNotUsedGroup(TimeChartProperties<PaneProperties> properties) {
                var notUsedGroup = properties.Channels.FirstOrDefault(x => x.GraphGroupType == GraphGroupType.Separate);

                if(notUsedGroup == null) {
                    notUsedGroup = CreateNewGraphGroup();
                    EmptyProperties.LoadRecord(notUsedGroup, m_converter, m_recordFactory);
                    notUsedGroup.GraphGroupType = GraphGroupType.Separate;
                    notUsedGroup.AnalysisChannelId = ManuscriptPropertiesBase.CreateChannelProperties().Id;
                    properties.Channels.Insert(0, notUsedGroup);
                }

                return notUsedGroup;
            }
        }

        /// <summary>
        /// Input channels come from the time series results unless a subclass overrides this.
        /// </summary>
        protected virtual IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult) {
            return inputCalculationResult.TimeSeries.ChannelCalculationResults;
        }

        /// <summary>
        /// Ordinal lists are left out by default.
        /// </summary>
        protected virtual bool ListFilter(ListChannelCalculationResult list) {
            return !list.IsOrdinal;
        }

        /// <summary>
        /// The target takes the source's gradings only when it has no grading setting and no
        /// gradings of its own, the source has some, and none reports no graphs on the target axis.
        /// </summary>
        internal static void CopyActualGradings(ValueAxisProperties source, ValueAxisProperties target, Func<bool> none) {
            if(string.IsNullOrEmpty(target.Grading) && target.ActualGradings == null && source.ActualGradings != null && none())
                target.ActualGradings = source.ActualGradings;
        }

        /// <summary>
        /// Picks the sub graphs plotted on the main or the alternate scale, leaving out separate
        /// groups. For group types where the scale is set per group, the group's flag filters;
        /// otherwise each sub graph's own flag does.
        /// </summary>
        internal static IEnumerable<TimeChartSubGraphProperties> SelectScaleGraphs(IEnumerable<TimeChartGraphGroupProperties> groups, bool isAlternateScale) {
            return groups.Where(g => g.GraphGroupType != GraphGroupType.Separate)
                         .Where(g => !g.GroupInformation.AlternateScaleIsSetPerGroup || g.UseAlternateScale == isAlternateScale)
                         .SelectMany(g => g.GroupInformation.SelectVertical(g.SubGraphs).Select(sg => (g: g, sg: sg)))
                         .Where(t => t.g.GroupInformation.AlternateScaleIsSetPerGroup || t.sg.UseAlternateScale == isAlternateScale)
                         .Select(t => t.sg);
        }
        #endregion
    }
}
