/*
 * Root analysis of a document. DoAnnounce loads the variables and lists, parses the channel
 * expressions, resolves and loads the entities they name, prepares the processor's conversions,
 * and stores one empty output per channel or per list member. The channels are then kept in
 * m_channels, and the processor in SeriesListInternalData. DoCalculate downloads the series that
 * are not embedded, lets the processor convert them, and evaluates each parsed expression against
 * the converted observations. Because of that shared state, DoCalculate does nothing until
 * DoAnnounce has run on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Antlr4.Runtime.Tree;
using ZallaRen.Analytics.Analyses.Formula;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.UsageStatistics;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    /// <summary>
    /// The source of series of a document: each channel holds a series expression. The announce
    /// parses the expressions, loads the lists and entities they name and prepares the
    /// conversions of the processor; each channel gives one time series, or one per member when it
    /// names a list. The calculation downloads the series, converts them to the common calendar
    /// (frequency, currency, missing values, data range) and evaluates the expressions on them.
    /// </summary>
    public sealed class SeriesListAnalysis : IAnalysis
    {
        private readonly IConverter m_converter;
        private readonly IRecordFactory m_recordFactory;
        private readonly RelativeReferenceHelper m_helper;
        private readonly IFunctionProviderSource m_functionProviderSource;
        private readonly ISeriesListProcessor m_processor;
        private readonly ISeriesCatalog m_seriesCatalog;
        private readonly IClock m_clock;

        public static SeriesListAnalysisInformation SeriesListAnalysisInformation { get; } = new SeriesListAnalysisInformation();

        public SeriesListAnalysis(IConverter converter, IRecordFactory recordFactory, RelativeReferenceHelper helper, IFunctionProviderSource functionProviderSource,
                                  ISeriesListProcessor processor, ISeriesCatalog seriesCatalog, IClock clock, IUsageCounter usageCounter)
        {
            m_converter = converter;
            m_recordFactory = recordFactory;
            m_helper = helper;
            m_functionProviderSource = functionProviderSource;
            m_processor = processor;
            m_seriesCatalog = seriesCatalog;
            m_clock = clock;
            usageCounter.Increment("Framework.Analysis.SeriesList");
        }

        public IAnalysisInformation AnalysisInformation => SeriesListAnalysisInformation;

        public bool NeedDataForAnnouncement => false;

        public async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            result.ClearAll();
            // The series list is the root of the document and holds its variables; its result hands
            // them on to the analyses below.
            var variables = analysisProperties.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.VariableProperties>(m_converter, m_recordFactory);
            // The lookup is rebuilt before it is read, so the result and the formulas see the
            // current variables.
            variables.UpdateLookup();
            result.InitiateForNewData(analysisProperties, variables.VariableLookup);

            var data = new SeriesListInternalData { Processor = m_processor };
            result.InternalSettings = data;
            SeriesListProperties properties = data.CalculationProperties;
            // Variables are applied before loading, so the loaded series list properties hold the
            // resolved values.
            analysisProperties.ApplyVariables(typeof(SeriesListProperties), variables.VariableLookup, m_converter);
            analysisProperties.LoadRecord(properties, m_converter, m_recordFactory);

            // Without a calculation context, or a preference in it, expired items are downloaded
            // again.
            CachePreference cachePreference = coordinator.CalculationContext?.CachePreference ?? CachePreference.DownloadIfExpired;
            var (listLookup, _) = await m_helper.PrepareLists(result, properties.Lists, properties.EmbeddedLists.Items, cachePreference, coordinator.CancellationToken).ConfigureAwait(false);
            // The formulas read the document variables as var:name, a list item variable as the picked item's expression of its list.
            data.DocumentVariables = FormulaAnalysisParseContext.ToVariableDefinitions(variables.VariableLookup.Values, listLookup.ToDictionary(l => l.Key, l => (IListProperties)l.Value, StringComparer.OrdinalIgnoreCase));
            IFunctionProvider functions = await m_functionProviderSource.FunctionsAsync().ConfigureAwait(false);

            List<InputChannel> channels = analysisProperties.Channels.Select(c => new InputChannel(c, m_converter)).ToList();
            // After this call, the code below reads each channel's ParsedFormula, EntityReferences
            // and ErrorMessage.
            await m_helper.ParseExpressions(result, properties, channels, listLookup, data.DocumentVariables, functions, cachePreference, coordinator.CancellationToken).ConfigureAwait(false);

            // Duplicates are removed before the entities are loaded, so a reference that several
            // channels share is requested once.
            List<EntityReference> references = channels.SelectMany(c => c.EntityReferences).Distinct().ToList();
            data.EmbeddedSeries = await m_helper.LoadReferencedEntities(references, null, "TimeSeries", properties, cachePreference, coordinator.CalculationContext, coordinator.CancellationToken).ConfigureAwait(false);
            data.EntityReferences = references;
            // Each channel id must be unique, or ToDictionary throws.
            data.ChannelIdToEntityReferences = channels.ToDictionary(c => c.AnalysisChannelProperties.Id, c => c.EntityReferences);

            // The members of the lists are among the references, after the lists themselves.
            var inputs = references.Where(r => r.Entity != null && !r.IsList && r.AnnounceError == null).ToList();
            var frequencies = inputs.Select(r => r.Entity.MetaAttributes.TryGetFirstValue("Frequency", out string f) ? WellKnownAttributeNames.ParseFrequency(f) : (SeriesCalendarFrequency?)null).ToList();
            // Max and Min skip the nulls of series without a frequency. If no frequency is known,
            // both are null and the chosen frequency falls back to properties.Frequency.
            data.HighestFrequencyInInput = frequencies.Max();
            data.LowestFrequencyInInput = frequencies.Min();
            SeriesCalendarFrequency frequency = properties.FrequencyMode switch
            {
                FrequencyMode.Highest => data.HighestFrequencyInInput ?? properties.Frequency,
                FrequencyMode.Lowest => data.LowestFrequencyInInput ?? properties.Frequency,
                _ => properties.Frequency,
            };
            using var tracker = new ProgressReportTracker(coordinator, taskId, 100);
            // An empty currency means no conversion of currency. A missing start or end of the
            // data range is passed as PointInTime.Empty.
            await m_processor.Prepare(inputs, properties.InputProperties, string.IsNullOrEmpty(properties.Currency) ? null : properties.Currency, m_helper.GetExchangeRateInformation, tracker,
                                      frequency, properties.MergeMode, properties.DayMask, properties.StartDataRange ?? PointInTime.Empty, properties.EndDataRange ?? PointInTime.Empty, cachePreference).ConfigureAwait(false);

            foreach (InputChannel channel in channels)
            {
                string channelId = channel.AnalysisChannelProperties.Id;
                string expression = channel.Properties.SeriesExpression ?? string.Empty;
                // The channel's own parse error comes first, then the first announcement error of
                // a reference that is not a list member. The errors of members stay on their own
                // outputs.
                string error = channel.ErrorMessage ?? channel.EntityReferences.Where(r => !r.IsListItem).Select(r => r.AnnounceError).FirstOrDefault(e => e != null);
                EntityReference list = channel.EntityReferences.FirstOrDefault(r => r.IsList);
                if (error != null || list == null)
                {
                    // Channels that failed, or that name no list, give one output. Only a bare
                    // single identifier takes its name and converted attributes from that one
                    // reference.
                    EntityReference single = channel.ParsedFormula?.IsSingleItemIdentifier == true ? channel.EntityReferences.FirstOrDefault() : null;
                    Store(result, channel, channelId, Describe(channel, single?.Entity?.PrimaryName ?? expression), single?.ProcessorResult?.MetaAttributes, frequency, null, error);
                    continue;
                }

                // One output per member of the list, in the list's order.
                var items = list.ListReferences.ToList();
                var outputs = new List<ChannelCalculationResult>();
                for (int i = 0; i < items.Count; i++)
                {
                    EntityReference item = items[i];
                    // Ids are the channel id plus the member's index padded to four digits. For
                    // example, member 5 of channel "abc" gets "abc_0005".
                    outputs.Add(Store(result, channel, $"{channelId}_{i:D4}", Describe(channel, item.Entity?.PrimaryName ?? item.Identifier.Name), item.ProcessorResult?.MetaAttributes, frequency, channelId, item.AnnounceError));
                }

                // The members' outputs make up the list that their list id names, each with the key
                // of its row.
                if (outputs.Count > 0)
                {
                    // Zip pairs each member with its output. The counts always match, because
                    // exactly one output was stored per member.
                    result.Lists.StoreListChannelCalculationResult(new ListChannelCalculationResult(channelId, Describe(channel, expression), false, outputs.Select(o => o.Id).ToList(),
                        new ListMetadata(list.List?.Family, list.List?.AttributeKey, items.Zip(outputs, (item, output) => new ListChannelMetadata(item.ListItem.KeyValue, output.MetaAttributes, output.MetaAttributes, item.AnnounceError)))));
                }
            }

            // Kept on the instance for DoCalculate, which relies on these same channel objects and
            // their outputs.
            m_channels = channels;
            return true;
        }

        private List<InputChannel> m_channels;

        public async Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            if (result.InternalSettings is not SeriesListInternalData data || m_channels == null)
            {
                return true;
            }

            CachePreference cachePreference = coordinator.CalculationContext?.CachePreference ?? CachePreference.DownloadIfExpired;

            // The series that are not embedded are downloaded once per name and revision.
            var toDownload = data.Processor.Results.SelectMany(r => r.EntityRefereces).Where(r => r.Series == null && r.Entity != null).ToList();
            var requests = toDownload.Select(r => r.ContextIdentifier ?? r.Identifier).Distinct().ToList();
            // All downloads are started before any is awaited. They are then awaited in the order
            // of the requests, so the results pair up by index.
            var downloads = m_seriesCatalog.LoadSeriesAsync(requests.Select(name => new ItemRequest(name)), coordinator.CalculationContext, coordinator.CancellationToken).ToList();
            var downloaded = new Dictionary<ItemIdentifier, DownloadResult<Series>>();
            for (int i = 0; i < requests.Count; i++)
            {
                downloaded[requests[i]] = await downloads[i].ConfigureAwait(false);
            }

            foreach (EntityReference reference in toDownload)
            {
                // Several references with the same identifier share one download result.
                DownloadResult<Series> download = downloaded[reference.ContextIdentifier ?? reference.Identifier];
                reference.Series = download.Data;
                reference.DownloadError = download.DownloadError?.Message;
            }

            using var tracker = new ProgressReportTracker(coordinator, taskId, 100);
            // Processing runs only after every reference has its series or its download error.
            await data.Processor.Process(tracker, cachePreference).ConfigureAwait(false);

            // All converted series share one calendar, taken from the first result that has a
            // series. Without one, every channel gets the error below.
            SeriesCalendar calendar = data.Processor.Results.Select(r => r.Series?.Calendar).FirstOrDefault(c => c != null);
            var context = calendar == null ? null : new FunctionEvaluationContext(calendar, m_clock, coordinator.CancellationToken);

            foreach (InputChannel channel in m_channels.Where(c => c.ParsedFormula != null && c.ErrorMessage == null))
            {
                // Outputs that already carry an announcement error are skipped. A channel whose
                // outputs all failed is not evaluated.
                var outputs = channel.ChannelCalculationResults.Where(r => r.ErrorMessage == null).ToList();
                if (outputs.Count == 0)
                {
                    continue;
                }

                // Each node of the expression gets the converted observations of its series, or of
                // every member of its list.
                var inputs = new Dictionary<IParseTree, object>();
                string error = null;
                // A list node gets the observations of each member, in list order. List members
                // and macro arguments are left out, because their list or macro supplies them.
                foreach (EntityReference reference in channel.EntityReferences.Where(r => !r.IsListItem && !r.IsMacroArgument))
                {
                    if (reference.IsList)
                    {
                        inputs[reference.Context] = reference.ListReferences.Select(item => item.ProcessorResult?.Series?.Observations).ToList();
                    }
                    else
                    {
                        // Only the first error among the channel's references is kept.
                        error ??= reference.DownloadError ?? reference.ProcessorResult?.Error;
                        inputs[reference.Context] = reference.ProcessorResult?.Series?.Observations;
                    }
                }

                if (error != null || context == null)
                {
                    outputs.ForEach(o => o.ErrorMessage = error ?? "No valid input series found.");
                    continue;
                }

                try
                {
                    object value = channel.ParsedFormula.Evaluate(context, inputs, null);
                    // A list expression gives one collection per member. A single result is
                    // wrapped, so it fills the channel's only output.
                    IReadOnlyList<ObservationValueCollection> values = value as IReadOnlyList<ObservationValueCollection> ?? new[] { (ObservationValueCollection)value };
                    // Values beyond the outputs, or outputs beyond the values, are left as they
                    // are.
                    for (int i = 0; i < outputs.Count && i < values.Count; i++)
                    {
                        if (values[i] == null)
                        {
                            outputs[i].ErrorMessage = "The expression gave no value.";
                            continue;
                        }

                        outputs[i].Series = new Series(outputs[i].Id, null, values[i], calendar, outputs[i].MetaAttributes);
                    }
                }
                catch (Exception e) when (e is FormulaEvaluationException or ArgumentException or InvalidOperationException)
                {
                    // One evaluation failure marks every output of the channel with the same
                    // message.
                    outputs.ForEach(o => o.ErrorMessage = e.Message);
                }
            }

            return true;
        }

        private static string Describe(InputChannel channel, string fallback)
        {
            return string.IsNullOrEmpty(channel.Properties.CustomDescription) ? fallback : channel.Properties.CustomDescription;
        }

        private static ChannelCalculationResult Store(CalculationResult result, InputChannel channel, string id, string description, MetaAttributeCollection seriesMeta, SeriesCalendarFrequency frequency, string listId, string error)
        {
            // The attributes of the converted series (as the processor gives them) describe a plain
            // series reference; a formula gets its own description only. Each is of the list's
            // frequency.
            var meta = seriesMeta is { IsImmutable: true } ? new MetaAttributeCollection(seriesMeta) : new MetaAttributeCollection();
            meta.Add("FullDescription", description);
            // SetValue replaces any frequency the series had with the frequency of the list, which
            // all converted series share.
            meta.SetValue("Frequency", WellKnownAttributeNames.FrequencyToString(frequency));
            meta.MakeImmutable();
            var output = new ChannelCalculationResult(id, channel.AnalysisChannelProperties.Id, description, meta, false, listId) { ErrorMessage = error };
            // The output is recorded on the channel as well as on the result, so DoCalculate can
            // reach it through the channel.
            channel.ChannelCalculationResults.Add(output);
            result.TimeSeries.StoreChannelCalculationResult(output);
            return output;
        }
    }
}
