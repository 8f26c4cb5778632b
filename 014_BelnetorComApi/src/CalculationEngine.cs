/*
 * Answers a series request by building a one-off SeriesList analysis, calculating it and turning
 * each requested series into a download result. InitializeManuscriptDataModel adds a root analysis
 * to a resolved document model. For each requested series it adds a root channel, which holds the
 * series expression, and a matching input channel, which holds the conversion settings. It also
 * records the series name with the root channel id. RequestSeries calculates the model with a
 * download-if-older cache preference, then looks up each recorded root channel id in the primary
 * analysis result. The results keep the order in which the series were requested.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;

namespace Belnetor.ComApi
{
    public sealed class CalculationEngine : ICalculationEngine
    {
        public CalculationEngine(IResolver resolver, IConverter converter)
        {
            m_resolver = resolver;
            m_converter = converter;
        }

        /// <summary>
        /// The returned list has one entry per AddedSeries element, in the same order. An entry
        /// holds either a series or a DownloadException, and every entry is marked as not cached.
        /// </summary>
        async Task<List<DownloadResult<Series>>> ICalculationEngine.RequestSeries(ISeriesRequest seriesRequest)
        {
            Tuple<ManuscriptDataModel, List<Pair<string, string>>> manuscriptAndList = InitializeManuscriptDataModel(seriesRequest);
            ManuscriptDataModel model = manuscriptAndList.Item1;

            await model.CalculateAsync(new CalculationContext(CachePreference.DownloadIfOlder), CancellationToken.None).ConfigureAwait(false);

            // The primary analysis is the root built for this request only when the model had no
            // primary analysis before; see InitializeManuscriptDataModel.
            FullReadOnlyCalculationResult analysisResult = model.GetCalculationResult(model.PrimaryAnalysisId);

            if (analysisResult == null)
                throw new InvalidOperationException("analysisResult == null");

            int siriesRequestCount = manuscriptAndList.Item2.Count;

            List<DownloadResult<Series>> downloadResults = new List<DownloadResult<Series>>(siriesRequestCount);

            for (int i = 0; i < siriesRequestCount; ++i)
            {
                Pair<string, string> pair = manuscriptAndList.Item2[i];
                // Second holds the root channel id created for this series; the series name in
                // First is not used here.
                ReadOnlyChannelCalculationResult result = analysisResult.TimeSeries.FindChannelCalculationResult(pair.Second);
                if (result == null)
                    throw new InvalidOperationException("result == null");

                // A channel that reports an error becomes a failed entry and does not abort the
                // request, so the other series still return. A channel with no result at all
                // throws and fails the whole request.
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    downloadResults.Add(new DownloadResult<Series>(null, new DownloadException(result.ErrorMessage), DownloadItemCacheStatus.NoCaching, null, false));
                }
                else
                {
                    downloadResults.Add(new DownloadResult<Series>(result.Series, null, DownloadItemCacheStatus.NoCaching, null, false));
                }
            }

            return downloadResults;
        }

        private Tuple<ManuscriptDataModel, List<Pair<string, string>>> InitializeManuscriptDataModel(ISeriesRequest seriesRequest)
        {
            ManuscriptDataModel model = m_resolver.Resolve<ManuscriptDataModel>();
            AnalysisProperties root = DataModel.CreateNewAnalysis("SeriesList");
            model.AddRootAnalysis(root);
            // The merge mode, weekday mask and, further down, the per-series method values are
            // cast straight from the request's enums. Their numeric values must therefore line up
            // with the analysis enums.
            SeriesListProperties seriesListProperties = new SeriesListProperties
            {
                MergeMode = (SeriesCalendarMergeMode)seriesRequest.CalendarMergeMode,
                DayMask = (Weekdays)seriesRequest.Weekdays,
                FrequencyMode = FrequencyMode.Custom,
                InputProperties = new SeriesListInputProperties
                {
                    ConversionMode = SeriesListConversionMode.PerSeries
                }
            };
            // Only Lowest and Highest map to their own frequency modes. Any other request value
            // stays in Custom mode and is cast to a calendar frequency.
            if (seriesRequest.Frequency == SeriesFrequency.Lowest)
                seriesListProperties.FrequencyMode = FrequencyMode.Lowest;
            else if (seriesRequest.Frequency == SeriesFrequency.Highest)
                seriesListProperties.FrequencyMode = FrequencyMode.Highest;
            else
            {
                seriesListProperties.FrequencyMode = FrequencyMode.Custom;
                seriesListProperties.Frequency = (SeriesCalendarFrequency)seriesRequest.Frequency;
            }

            if (!string.IsNullOrWhiteSpace(seriesRequest.Currency))
            {
                // A non-blank currency is stored in lower case ("USD" becomes "usd"); a blank one
                // leaves the currency unset.
                seriesListProperties.Currency = seriesRequest.Currency.ToLowerInvariant();
            }

            ISeriesExpression[] addedSeries = seriesRequest.AddedSeries;
            List<Pair<string, string>> channelResultIds = new List<Pair<string, string>>(addedSeries.Length);
            foreach (ISeriesExpression series in addedSeries)
            {
                // SpecifyKind only relabels the vintage as UTC and does not shift it, so 09:00
                // stays 09:00. Revision number 0 is used, and a vintage that is not a DateTime
                // gives a null revision.
                Revision? revision = series.Vintage is DateTime revisionDateTime ? (Revision?)new Revision(new DateTimeOffset(DateTime.SpecifyKind(revisionDateTime, DateTimeKind.Utc)), 0) : null;

                SeriesListChannelProperties channelProperties = new SeriesListChannelProperties
                {
                    SeriesExpression = Identifier.CreateSeriesExpression(series.Name, revision)
                };
                // The root channel has no parent, and its id is the key RequestSeries uses to find
                // this series' result.
                AnalysisChannelProperties rootChannel = StoreChannelSettings(channelProperties, null, root, model);
                channelResultIds.Add(Pair.Create(series.Name, rootChannel.Id));

                // The input channel gets its own new channel id, separate from the root channel,
                // but carries the same name and revision.
                SeriesListInputChannelProperties inputChannelProperties = new SeriesListInputChannelProperties
                {
                    ChannelId = Manuscript.CreateChannelId(),
                    PrimaryName = series.Name,
                    Revision = revision,
                    MissingValueMethod = (MissingValueMethod)series.MissingValueMethod,
                    ToLowerFrequencyConversionMethod = (ToLowerFrequencyConversionMethod)series.ToLowerFrequencyMethod,
                    ToHigherFrequencyConversionMethod = (ToHigherFrequencyConversionMethod)series.ToHigherFrequencyMethod,
                    PartialPeriodsMethod = (PartialPeriodsToLowerMethod)series.PartialPeriodsMethod
                };
                seriesListProperties.InputProperties.Channels.Add(inputChannelProperties);
            }

            // The nested record is stored only after the loop, so it contains every input channel
            // added above.
            root.StoreNestedRecord(seriesListProperties, m_converter);

            model.UpdateManuscriptProperties(root);

            // An existing primary analysis is kept; the new root becomes primary only when none
            // was set.
            if (model.PrimaryAnalysisId.Equals(Guid.Empty))
                model.PrimaryAnalysisId = root.Id;


            return Tuple.Create(model, channelResultIds);
        }

        /// <summary>
        /// Creates a channel, nested under parentChannel when one is given, and stores the record
        /// in it. It then adds the channel to the analysis and pushes the updated analysis into the
        /// document, so the document is refreshed once per series as well as at the end.
        /// </summary>
        private AnalysisChannelProperties StoreChannelSettings(object channelProperties, AnalysisChannelProperties parentChannel, AnalysisProperties propertyStore, ManuscriptDataModel document)
        {
            AnalysisChannelProperties channel;
            if (parentChannel == null)
                channel = ManuscriptPropertiesBase.CreateChannelProperties();
            else
                channel = ManuscriptPropertiesBase.CreateChannelProperties(parentChannel.Id);

            channel.StoreRecord(channelProperties, m_converter);
            propertyStore.StoreChannelProperties(channel);
            document.UpdateManuscriptProperties(propertyStore);

            return channel;
        }

        private readonly IResolver m_resolver;

        private readonly IConverter m_converter;
    }
}
