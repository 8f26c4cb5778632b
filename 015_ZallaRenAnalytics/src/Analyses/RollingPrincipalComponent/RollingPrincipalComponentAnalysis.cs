/*
 * Runs a rolling or expanding principal component analysis over a set of time series in two
 * phases. DoAnnounce decides which input channels are included or passed through and records those
 * choices in a private InternalSettings object stored on the result. It also creates one empty
 * output channel per included channel, with its description and meta attributes. DoCalculate reads
 * that settings object back, copies the pass-through series, runs RollingPCACalculator over the
 * included series and fills the output channels, in order, with the columns of explained variance.
 * DoAnnounce must run before DoCalculate on the same result, and each announcement allows one
 * calculation unless that calculation is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.RollingPrincipalComponent;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Entity;
using ZallaRen.Numerical;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Analyses.RollingPrincipalComponent
{
    public class RollingPrincipalComponentAnalysis : IAnalysis
    {
        private readonly ITitleGenerator m_titleGenerator;
        private readonly ILogger m_logger;
        private readonly IConverter m_converter;
        private readonly IEntityDefinitionCollectionSource m_definitionCollectionSource;

        public RollingPrincipalComponentAnalysis(IConverter converter, IUsageCounter counter, IEntityDefinitionCollectionSource definitionCollectionSource,
            ITitleGenerator titleGenerator, ILogger logger)
        {
            m_titleGenerator = titleGenerator;
            m_logger = logger;
            m_converter = converter;
            m_definitionCollectionSource = definitionCollectionSource;
            counter.Increment("Framework.Analysis.RollingPrincipalComponentAnalysis");
        }

        public static RollingPrincipalComponentAnalysisInformation Information { get; } = new RollingPrincipalComponentAnalysisInformation();

        public IAnalysisInformation AnalysisInformation => Information;

        public bool NeedDataForAnnouncement => false;

        public async Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            // When no input time series has changed, the earlier announcement in result is kept as
            // it is and reported as successful.
            if (!AnalysisHelper.HasSomeTimeSeriesChanged(analysisProperties, inputData, result))
            {
                return true;
            }

            // Everything from a previous announcement is discarded. A fresh InternalSettings, with
            // ShouldCalculate set to true, is attached so that the next DoCalculate will run.
            result.ClearAll();

            var settings = new InternalSettings();
            result.InternalSettings = settings;
            result.InitiateForNewData(analysisProperties, inputData.VariableLookup);

            // Stores the input's non-ordinal lists as internal settings, using the channel
            // property record type.
            AnalysisHelper.StoreListsAsInternalSettings<RollingPrincipalComponentChannelProperties>(m_converter, inputData, analysisProperties, result,
                list => !list.IsOrdinal);

            var properties = new RollingPrincipalComponentProperties();
            analysisProperties.LoadRecord(properties, m_converter);

            var channels = new List<ChannelCalculationResult>();
            var metaAttributes = new List<MetaAttributeCollection>();
            foreach (var calculationResult in inputData.TimeSeries.ChannelCalculationResults)
            {
                // On cancellation the method stops with false, leaving result only partly rebuilt.
                if (coordinator.CancellationPending)
                {
                    return false;
                }

                var channelProperties = analysisProperties.GetOrCreateChannelProperties(calculationResult.Id);
                var rollingPrincipalComponentChannelProperties = new RollingPrincipalComponentChannelProperties();
                channelProperties.LoadRecord(rollingPrincipalComponentChannelProperties, m_converter);

                // A channel is included when it is explicitly marked, or when it has no choice yet
                // (null) and new series are included automatically. An explicit false always
                // excludes it.
                if (rollingPrincipalComponentChannelProperties.IsIncluded == true || (rollingPrincipalComponentChannelProperties.IsIncluded == null && properties.IncludeNewSeriesAutomatically))
                {
                    var meta = calculationResult.MetaAttributes;
                    if (meta != null)
                    {
                        // Only non-null meta attributes join this list, which feeds the common
                        // title and the attribute intersection, so it can be shorter than
                        // channels.
                        metaAttributes.Add(meta);
                    }
                    channels.Add(calculationResult);
                    settings.IncludedChannelIds.Add(calculationResult.Id);
                    result.StoreInternalChannelSettings(new InternalChannelSettings(channelProperties, calculationResult, null, null));
                    // With NoUsedSeriesPassThrough set, an included channel is not copied to the
                    // output; otherwise included channels are both passed through and analysed.
                    // Excluded channels always fall through to the pass-through copy below.
                    if (properties.NoUsedSeriesPassThrough)
                    {
                        continue;
                    }
                }
                else
                {
                    result.StoreInternalChannelSettings(new InternalChannelSettings(channelProperties, calculationResult, null, null));
                }
                result.TimeSeries.StoreChannelCalculationResult(new ChannelCalculationResult(calculationResult));
                settings.PassThroughChannelIds.Add(calculationResult.Id);
            }

            // Copies only the lists that belong to the pass-through channels.
            inputData.CopyPassThroughLists(result, inputData.TimeSeries.ChannelCalculationResults.Where(c => settings.PassThroughChannelIds.Contains(c.Id)));

            var metaIntersect = MetaAttributeCollectionUtilities.IntersectAttributesForCalculatedSeries(metaAttributes, m_definitionCollectionSource);

            if (properties.CumulativeProportion)
            {
                // Cumulative proportions are percentages, so the percent unit is added before the
                // collection is made read-only on the next line.
                AnalysisUnits.Add(metaIntersect, AnalysisUnits.PercentageSign);
            }

            metaIntersect.MakeReadOnly();

            // When the intersected attributes hold no frequency value, the Daily default of
            // InternalSettings is kept.
            if (metaIntersect.TryGetFirstValue(WellKnownAttributeNames.SeriesFrequency, out string freqName))
            {
                settings.Frequency = WellKnownAttributeNames.ParseFrequency(freqName);
            }

            settings.IncludedTitleGeneratorResult = await m_titleGenerator.GetCommonAndUniqueTitlesForEntities("TimeSeries", metaAttributes).ConfigureAwait(false);

            // One output channel is created per included channel, numbered from 1. Its position
            // here is what DoCalculate later pairs with the explained variance column of the same
            // index.
            for (int i = 1; i <= channels.Count; i++)
            {
                var rollingPrincipalComponentEvAnalysisDescription = "rolling pc ev " + i;

                // An explicit OutputSeriesDescription wins over the common title. For example, a
                // common title of "Rates" gives "Rates, rolling pc ev 2" for i = 2, while no
                // description at all gives "Rolling pc ev 2".
                var description = properties.OutputSeriesDescription ?? settings.IncludedTitleGeneratorResult?.CommonTitle ?? string.Empty;

                if (string.IsNullOrEmpty(description))
                {
                    description = "Rolling pc ev " + i;
                }
                else
                {
                    description += ", " + rollingPrincipalComponentEvAnalysisDescription;
                }

                // The output id joins the included channel's id with the analysis id, so different
                // analyses over the same input produce distinct ids.
                var id = channels[i - 1].Id + analysisProperties.Id;
                result.TimeSeries.StoreChannelCalculationResult(new ChannelCalculationResult(id, id, description,
                    CreateChannelMetaAttributes(description, rollingPrincipalComponentEvAnalysisDescription, metaIntersect), false, null));
            }

            return true;
        }

        /// <summary>
        /// Builds an output channel's attributes from the shared parent attributes and sets its
        /// full description. It appends the analysis step to any existing analyses description, so
        /// an existing "log" becomes "log, rolling pc ev 1", and returns the collection read-only.
        /// </summary>
        private static MetaAttributeCollection CreateChannelMetaAttributes(string seriesDescription, string analysisDescription, MetaAttributeCollection parentMetaAttributes)
        {
            var rolling_PCMetaAttributes = new MetaAttributeCollection(parentMetaAttributes, true)
            {
                { WellKnownAttributeNames.EntityFullDescription, seriesDescription }
            };

            if (rolling_PCMetaAttributes.TryGetFirstValue(WellKnownAttributeNames.SeriesAnalysesDescription, out string description))
            {
                description += ", " + analysisDescription;
            }
            else
            {
                description = analysisDescription;
            }

            rolling_PCMetaAttributes.Add(WellKnownAttributeNames.SeriesAnalysesDescription, description);
            rolling_PCMetaAttributes.MakeReadOnly();
            return rolling_PCMetaAttributes;
        }

        public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
        {
            var settings = result.InternalSettings as InternalSettings;

            // If there are no settings from DoAnnounce, or a calculation has already run for this
            // announcement, nothing is done and the call succeeds.
            if (settings == null || !settings.ShouldCalculate)
            {
                return TaskUtilities.CompletedTrue;
            }

            // Cleared before the work starts so that a failed run is not retried; only the
            // cancellation path below sets it back.
            settings.ShouldCalculate = false;
            var properties = new RollingPrincipalComponentProperties();
            analysisProperties.LoadRecord(properties, m_converter);
            var allInputChannels = inputData.AllChannelCalculationResults.ToList();
            SetupPassThroughChannels(settings.PassThroughChannelIds, allInputChannels, result);
            var inputChannels = allInputChannels.Where(ccr => settings.IncludedChannelIds.Contains(ccr.Id)).ToList();
            // Output channels are every result channel that is not a pass-through, in the order
            // DoAnnounce stored them.
            var outputChannels = result.TimeSeries.ChannelCalculationResults.Where(ccr => !settings.PassThroughChannelIds.Contains(ccr.Id)).ToArray();
            var metaAttributes = inputChannels.Select(c => c.MetaAttributes).ToList();
            // If any included input carries an error, the first such message is copied to every
            // output channel and no PCA is run.
            var firstErrorMessage = inputChannels.FirstOrDefault(t => t.ErrorMessage != null)?.ErrorMessage;
            if (firstErrorMessage != null)
            {
                foreach (var channel in outputChannels)
                {
                    channel.ErrorMessage = firstErrorMessage;
                }

                return TaskUtilities.CompletedTrue;
            }

            var series = inputChannels.Select(r => r.Series).ToList();
            // With no included series there is nothing to compute, and the output channels are
            // left untouched.
            if (series.Count <= 0)
            {
                return TaskUtilities.CompletedTrue;
            }

            var seriesCalendar = series.First().Calendar;
            // The latest start index among the inputs marks where the common data begins, and it
            // anchors the output index.
            int offset = series.Max(s => s.Observations.StartIndex);

            try
            {
                int observationsLength;
                // In expanding mode the window length is taken from the count of included series.
                // Otherwise it is converted from the configured length and unit using the first
                // series' calendar, and a negative result throws, which the catch below turns into
                // channel error messages.
                if (properties.UsingExpandingWindow)
                {
                    observationsLength = series.Count;
                }
                else
                {
                    observationsLength = ObservationLengthEvaluator.GetObservationLength(seriesCalendar, properties.Length, properties.Unit);
                    if (observationsLength < 0)
                    {
                        throw new ArgumentException("The moving windows length must be zero or greater");
                    }
                }

                var prinComp = new RollingPCACalculator(series.Select(s => s.Observations).ToList(), seriesCalendar, PointInTime.Empty, PointInTime.Empty);

                // Both calculator methods receive the length minus one, the same options and the
                // cancellation token. The resulting columns are matched one per output channel.
                var explainedVariance = properties.UsingExpandingWindow
                    ? prinComp.ExpandingPCA(observationsLength - 1, 50, properties.UsingCorrelation, properties.CumulativeProportion, coordinator.CancellationToken)
                    : prinComp.RollingPCA(observationsLength - 1, 50, properties.UsingCorrelation, properties.CumulativeProportion, coordinator.CancellationToken);

                // Zip pairs channels and columns by position and stops at the shorter sequence, so
                // any surplus columns or channels get no new series.
                foreach (var (channel, column) in outputChannels.Zip(explainedVariance.GetColumns(), ValueTuple.Create))
                {
                    channel.MetaAttributes.PropagateCalculatedAttributesForCalculatedSeries(metaAttributes);
                    // The first output observation sits at offset + observationsLength - 1, the
                    // end of the first full window. For example, an offset of 10 and a length of
                    // 20 start the output at index 29.
                    channel.Series = new Series(channel.Id, null, column.AsObservations(offset + observationsLength - 1), seriesCalendar, channel.MetaAttributes);
                }
            }
            catch (Exception e)
            {
                // A cancellation caused by the coordinator re-arms ShouldCalculate and returns
                // false, so the calculation can run again later.
                if (e.IsOperationCanceled() && coordinator.CancellationPending)
                {
                    settings.ShouldCalculate = true;
                    return TaskUtilities.CompletedFalse;
                }

                // Other failures mark only channels that still have neither a series nor an error,
                // which keeps results written before the exception, and the failure is logged.
                foreach (var channel in outputChannels)
                {
                    if (channel.Series == null && channel.ErrorMessage == null)
                    {
                        channel.ErrorMessage = e.Message;
                    }
                }

                m_logger.LogError(e, "Error in rolling PCA");
            }

            return TaskUtilities.CompletedTrue;
        }

        /// <summary>
        /// For each pass-through id found in both the inputs and the result, the result channel
        /// takes the input's series and error message. Ids missing on either side are skipped.
        /// </summary>
        private static void SetupPassThroughChannels(IEnumerable<string> passThroughChannelIds, List<ChannelCalculationResult> inputChannels, CalculationResult result)
        {
            foreach (var id in passThroughChannelIds)
            {
                var inputChannel = inputChannels.Find(ccr => ccr.Id == id);
                var resultChannel = result.TimeSeries.FindChannelCalculationResult(id);
                if (resultChannel != null && inputChannel != null)
                {
                    resultChannel.Series = inputChannel.Series;
                    resultChannel.ErrorMessage = inputChannel.ErrorMessage;
                }
            }
        }

        /// <summary>
        /// Carries the announcement's decisions to DoCalculate through result.InternalSettings.
        /// DoCalculate finds it there by type, so if another object replaces it, calculation is
        /// skipped.
        /// </summary>
        private sealed class InternalSettings : IRollingPCASettings
        {
            /// <summary>
            /// Starts as true so that the first DoCalculate after each announcement runs.
            /// </summary>
            public bool ShouldCalculate { get; set; } = true;

            public TitleGeneratorResult IncludedTitleGeneratorResult { get; set; }

            public HashSet<string> PassThroughChannelIds { get; } = new HashSet<string>();

            public HashSet<string> IncludedChannelIds { get; } = new HashSet<string>();

            public SeriesCalendarFrequency Frequency { get; set; } = SeriesCalendarFrequency.Daily;
        }
    }
}
