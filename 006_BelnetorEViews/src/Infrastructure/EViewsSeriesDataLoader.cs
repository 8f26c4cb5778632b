/*
 * Loads series for EViews, either one id at a time or as a batch. Ids are stripped of surrounding
 * quotes and lower-cased before the catalog is queried. For each series found, the release named
 * by its "Release" attribute is loaded so its metadata can supply release attributes.
 * CreateEViewsSeriesData then converts quad-monthly series to monthly before building the values
 * and the attribute string.
 */
using ZallaRen;
using ZallaRen.Common.Entities;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Belnetor.EViews.Infrastructure
{
    /// <inheritdoc/>
    public sealed class EViewsSeriesDataLoader : IEViewsSeriesLoader
    {
        private readonly IErrorSink m_errorSink;
        private readonly ILogger m_logger;
        private readonly IEViewsSeriesAttributeCreator m_seriesAttributeCreator;
        private readonly ISeriesCatalog m_seriesCatalog;
        private readonly IEntityCatalog m_entityCatalog;
        private readonly IEViewsObservationValueCreator m_valueCreator;
        private readonly IQuadMonthlyToMonthlyFrequencyConverter m_frequencyConverter;

        public EViewsSeriesDataLoader(
            ILogger logger,
            IErrorSink errorSink,
            IEViewsSeriesAttributeCreator seriesAttributeCreator,
            IEViewsObservationValueCreator valueCreator,
            ISeriesCatalog seriesCatalog,
            IEntityCatalog entityCatalog,
            IQuadMonthlyToMonthlyFrequencyConverter frequencyConverter)
        {
            m_logger = logger;
            m_errorSink = errorSink;
            m_seriesAttributeCreator = seriesAttributeCreator;
            m_seriesCatalog = seriesCatalog;
            m_entityCatalog = entityCatalog;
            m_valueCreator = valueCreator;
            m_frequencyConverter = frequencyConverter;
        }

        async Task<IEViewsSeriesData> IEViewsSeriesLoader.LoadSeries(string objectId, string destFreqInfo, bool includeEnd, EntityDownloadReason downloadReason)
        {
            ArgumentNullException.ThrowIfNull(objectId);

            m_logger?.LogDebug($"Loading objectId={objectId}, destFreqInfo={destFreqInfo}");

            // The same context is reused for the release download, so both requests carry the
            // caller's download reason.
            CalculationContext calculationContext = new(cachePreference: null, downloadReason: downloadReason);
            var seriesResults = m_seriesCatalog.LoadSeriesAsync(
                new string[] { objectId.Trim('"').ToLowerInvariant() },
                calculationContext,
                CancellationToken.None);

            // One id goes in, so exactly one result comes back; Single would throw if that ever
            // changed.
            ZallaRen.Communication.DownloadResult<Series> seriesResult = await seriesResults.Single().ConfigureAwait(false);
            Series series = seriesResult.Data;
            if (series == null)
            {
                // A "Not found" error returns null silently, while any other error is first
                // reported to the error sink. Both paths return null.
                if (seriesResult.DownloadError.Message.Equals("Not found", StringComparison.Ordinal))
                {
                    return null;
                }

                m_errorSink.ReportError(seriesResult.DownloadError);
                return null;
            }

            MetaAttributeCollection releaseMeta = null;
            // If the release cannot be loaded, only the failure is logged and releaseMeta stays
            // null. The attribute creator then falls back to the series' own metadata.
            if (series.MetaAttributes.TryGetFirstValue("Release", out string releaseId))
            {
                var releaseResult = await m_entityCatalog.LoadEntitiesAsync(
                    new string[] { releaseId },
                    calculationContext,
                    CancellationToken.None).Single().ConfigureAwait(false);

                if (releaseResult.Data == null)
                {
                    m_logger?.LogError(releaseResult.DownloadError, $"Failed to download release '{releaseId}' associated with series '{objectId}'");
                }
                else
                {
                    releaseMeta = releaseResult.Data.MetaAttributes;
                }
            }

            return CreateEViewsSeriesData(series, releaseMeta, includeEnd);
        }

        /// <inheritdoc/>
        async Task<ZallaRen.Communication.DownloadResult<IEViewsSeriesData>[]> IEViewsSeriesLoader.LoadSeries(string[] objectIds, string destFreqInfo, bool includeEnd)
        {
            ArgumentNullException.ThrowIfNull(objectIds);
            // An empty request returns at once, without querying the catalog.
            if (objectIds.Length == 0)
            {
                return Array.Empty<ZallaRen.Communication.DownloadResult<IEViewsSeriesData>>();
            }

            // Make sure to clear away surrounding '"'s and convert to lower case
            string[] cleanedSeriesIds = new string[objectIds.Length];
            // For example "\"ABC:X\"" becomes "abc:x", which matches how the single-id method
            // cleans ids.
            for (int i = 0; i < objectIds.Length; i++)
            {
                cleanedSeriesIds[i] = objectIds[i].Trim('"').ToLowerInvariant();
            }

            CalculationContext calculationContext = new(cachePreference: null, downloadReason: EntityDownloadReason.EViewsObjectRead);
            // WhenAll keeps input order, so each result lines up with the id at the same position
            // in objectIds.
            var seriesResults = await Task.WhenAll(m_seriesCatalog.LoadSeriesAsync(
                cleanedSeriesIds,
                calculationContext,
                CancellationToken.None)).ConfigureAwait(false);

            // Each distinct release id is downloaded only once, even when many series share it.
            // Null ids from failed series and ids from series without a release are dropped.
            List<string> releaseIds = seriesResults
                .Select(x => x.Data == null ? null : x.Data.MetaAttributes.TryGetFirstValue("Release", out string releaseAttr) ? releaseAttr : null)
                .Distinct()
                .Where(x => !string.IsNullOrEmpty(x))
                .ToList();

            Dictionary<string, IEntity> releaseLookup;
            if (releaseIds.Count > 0)
            {
                // Releases that fail to download are dropped here without logging. Keys are the
                // release's PrimaryName, so a series only gets release metadata if its "Release"
                // value equals that name exactly.
                var releases = (await Task.WhenAll(m_entityCatalog.LoadEntitiesAsync(
                    releaseIds,
                    calculationContext,
                    CancellationToken.None)).ConfigureAwait(false))
                    .Where(x => x.Data != null)
                    .Select(x => x.Data)
                    .ToDictionary(x => x.PrimaryName);
                
                releaseLookup = releases;
            }
            else
            {
                releaseLookup = null;
            }

            var results = new List<ZallaRen.Communication.DownloadResult<IEViewsSeriesData>>();
            // One result is produced per requested id. Failed series keep their download error and
            // have null data.
            foreach (var singleResult in seriesResults)
            {
                if (singleResult.Data == null)
                {
                    results.Add(new ZallaRen.Communication.DownloadResult<IEViewsSeriesData>(null, singleResult.DownloadError));
                }
                else
                {
                    MetaAttributeCollection releaseMeta = null;
                    if (releaseLookup != null && singleResult.Data.MetaAttributes.TryGetFirstValue("Release", out string releaseId) && releaseLookup.TryGetValue(releaseId, out var release))
                    {
                        releaseMeta = release.MetaAttributes;
                    }

                    var eViewsSeries = CreateEViewsSeriesData(singleResult.Data, releaseMeta, includeEnd);
                    results.Add(new ZallaRen.Communication.DownloadResult<IEViewsSeriesData>(eViewsSeries, (DownloadException)null));
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// Both the single and the batch path build their output through this method.
        /// </summary>
        private EViewsSeriesData CreateEViewsSeriesData(Series series, MetaAttributeCollection releaseMeta, bool includeEnd)
        {
            // Convert observation intervals of "quad monthly" time series to "monthly" ones, so that EViews can consume them.
            if (series.Calendar.Frequency == SeriesCalendarFrequency.QuadMonthly)
            {
                // This conversion must happen first, because the frequency converter throws for
                // QuadMonthly and the attribute creator asks it for a code.
                series = m_frequencyConverter.Convert(series);
            }

            IObservationValueCreatorResult values = m_valueCreator.CreateValuesFromSeries(series);
            var attributes = m_seriesAttributeCreator.CreateAttributes(series, releaseMeta, includeEnd);

            // Values and dates come from the same creator result, so they have the same length and
            // order.
            return new EViewsSeriesData(values.Values, attributes, values.AllDates);
        }
    }
}
