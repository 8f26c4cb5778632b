/*
 * Loads series from the series catalog by id, fetches the release entity each series links to, and
 * packs values, dates and attributes into EViewsSeriesData. Ids are stripped of double quotes and
 * lowercased before the lookup. The single-id overload returns null when it fails. The batch
 * overload returns one result per loaded series, and failures keep their error. Both overloads
 * share CreateEViewsSeriesData, which changes quad-monthly series to monthly before the values and
 * attributes are built. destFreqInfo is only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.DataSeries;

namespace Belnetor.EViews.Infrastructure
{
    /// <summary>
    /// Downloads, converts, prepares and returns data from/for EViews.
    /// </summary>
    public sealed class EViewsSeriesDataLoader : IEViewsSeriesLoader
    {
        // ReSharper disable once InconsistentNaming
        private readonly IErrorSink m_errorSink;

        // ReSharper disable once InconsistentNaming
        private readonly ILogger m_logger;

        // ReSharper disable once InconsistentNaming
        private readonly IEViewsSeriesAttributeCreator m_seriesAttributeCreator;

        // ReSharper disable once InconsistentNaming
        private readonly ISeriesCatalog m_seriesCatalog;

        // ReSharper disable once InconsistentNaming
        private readonly IEntityCatalog m_entityCatalog;

        // ReSharper disable once InconsistentNaming
        private readonly IEViewsObservationValueCreator m_valueCreator;
        /// <summary>
        /// This converter is only used for series whose frequency is QuadMonthly.
        /// </summary>
        private readonly IQuadMonthlyToMonthlyFrequencyConverter m_frequencyConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="EViewsSeriesDataLoader"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="errorSink">The error sink.</param>
        /// <param name="seriesAttributeCreator">The series attribute creator.</param>
        /// <param name="valueCreator">The value creator.</param>
        /// <param name="seriesCatalog">The series catalog.</param>
        /// <param name="entityCatalog">The entity catalog.</param>
        /// <param name="frequencyConverter">The frequency converter.</param>
        public EViewsSeriesDataLoader(
            ILogger logger,
            IErrorSink errorSink,
            IEViewsSeriesAttributeCreator seriesAttributeCreator,
            IEViewsObservationValueCreator valueCreator,
            ISeriesCatalog seriesCatalog,
            IEntityCatalog entityCatalog,
            IQuadMonthlyToMonthlyFrequencyConverter frequencyConverter)
        {
            this.m_logger = logger;
            this.m_errorSink = errorSink;
            this.m_seriesAttributeCreator = seriesAttributeCreator;
            this.m_seriesCatalog = seriesCatalog;
            this.m_entityCatalog = entityCatalog;
            this.m_valueCreator = valueCreator;
            this.m_frequencyConverter = frequencyConverter;
        }

        /// <inheritdoc />
        async Task<IEViewsSeriesData> IEViewsSeriesLoader.LoadSeries(string objectId, string destFreqInfo, bool includeEnd)
        {
            if (objectId == null)
            {
                throw new ArgumentNullException(nameof(objectId));
            }

            this.m_logger.LogDebug($"Loading objectId={objectId}, destFreqInfo={destFreqInfo}");
            // Only one id is requested, and Single takes the one task the catalog returns for it.
            // This call passes null for the context, where the batch overload passes
            // CalculationContext.RootInstance.
            var result = await this.m_seriesCatalog
                .LoadSeriesAsync(new[] { objectId.Trim('\"').ToLowerInvariant() }, null, CancellationToken.None).Single().ConfigureAwait(false);

            var series = result.Data;
            if (series == null)
            {
                // A "Not found" error, compared exactly, returns null without a report. Any other
                // error is sent to the error sink and also gives null, so the caller cannot tell
                // the two cases apart.
                if (result.DownloadError.Message.Equals("Not found", StringComparison.Ordinal))
                {
                    return null;
                }

                this.m_errorSink.ReportError(result.DownloadError);
                return null;
            }

            // <= Extracting time stamps and generating in EViews udf format.
            MetaAttributeCollection releaseMeta = null;
            // Release metadata is optional. When the release fails to download, the error is
            // logged and loading goes on with a null releaseMeta.
            if (series.MetaAttributes.TryGetFirstValue("Release", out string releaseName))
            {
                // most, if not all series will link to a release.
                var releaseResult = await this.m_entityCatalog
                    .LoadEntitiesAsync(new[] { releaseName }, null, CancellationToken.None).Single().ConfigureAwait(false);

                var release = releaseResult.Data;
                if (release == null)
                {
                    this.m_logger.LogError(releaseResult.DownloadError, $"Failed to download release '{releaseName}' associated with series '{objectId}'");
                }
                else
                {
                    releaseMeta = release.MetaAttributes;
                }
            }

            // => Extracting time stamps and generating in EViews udf format.
            return CreateEViewsSeriesData(series, releaseMeta, includeEnd);
        }

        /// <inheritdoc />
        async Task<DownloadResult<IEViewsSeriesData>[]> IEViewsSeriesLoader.LoadSeries(string[] objectIds, string destFreqInfo, bool includeEnd)
        {
            if (objectIds == null)
            {
                throw new ArgumentNullException(nameof(objectIds));
            }

            // An empty input returns an empty array without calling the catalog.
            if (objectIds.Length == 0)
            {
                return Array.Empty<DownloadResult<IEViewsSeriesData>>();
            }

            // The ids are normalised into a copy, so the caller's array is left unchanged.
            var objectIdCopy = new string[objectIds.Length];
            for (int i = 0; i < objectIds.Length; i++)
            {
                objectIdCopy[i] = objectIds[i].Trim('\"').ToLowerInvariant();
            }

            var results = await Task.WhenAll(
                this.m_seriesCatalog.LoadSeriesAsync(objectIdCopy, CalculationContext.RootInstance, CancellationToken.None)).ConfigureAwait(false);

            // Only successful loads with a non-empty release name are kept. Distinct ensures that
            // a release shared by several series is fetched once.
            var releaseNames = results
                .Select(
                    x =>
                    {
                        if (x.Data == null)
                        {
                            return null;
                        }

                        x.Data.MetaAttributes.TryGetFirstValue("Release", out string val);
                        return val;
                    })
                .Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();

            Dictionary<string, IEntity> releaseEntities;
            if (releaseNames.Count > 0)
            {
                var releaseResults = await Task.WhenAll(this.m_entityCatalog.LoadEntitiesAsync(releaseNames, null, CancellationToken.None)).ConfigureAwait(false);
                // Releases that failed to load are dropped without a report. Lookups at 587 match
                // a series' release name against PrimaryName with the default string comparer.
                releaseEntities = releaseResults.Where(x => x.Data != null).Select(x => x.Data).ToDictionary(x => x.PrimaryName);
            }
            else
            {
                // null means no release lookup was needed, and it stops the per-series lookup
                // below.
                releaseEntities = null;
            }

            var coll = new List<DownloadResult<IEViewsSeriesData>>();
            foreach (var result in results)
            {
                if (result.Data == null)
                {
                    // A failed series still takes a slot holding its original download error, so
                    // the output keeps one entry per catalog result.
                    coll.Add(new DownloadResult<IEViewsSeriesData>(
                        null,
                        result.DownloadError,
                        DownloadItemCacheStatus.Updated,
                        null,
                        false));
                    continue;
                }

                MetaAttributeCollection releaseMeta = null;
                if (releaseEntities != null
                    && result.Data.MetaAttributes.TryGetFirstValue("Release", out string val)
                    && releaseEntities.TryGetValue(val, out var entity))
                {
                    releaseMeta = entity.MetaAttributes;
                }

                // When the release was not found, releaseMeta stays null and the attribute creator
                // falls back to the series metadata.
                var item = CreateEViewsSeriesData(result.Data, releaseMeta, includeEnd);

                coll.Add(new DownloadResult<IEViewsSeriesData>(item, null, DownloadItemCacheStatus.Updated, null, false));
            }

            return coll.ToArray();
        }

        private EViewsSeriesData CreateEViewsSeriesData(Series series, MetaAttributeCollection releaseMeta, bool includeEnd)
        {
            // http://www.eviews.com/help/helpintro.html#page/content%2Fole-OLE_Automation.html%23ww1243147
            // We need to support getting data in arrays instead of propertybag for efficiency reasons.
            if (series.Calendar.Frequency == SeriesCalendarFrequency.QuadMonthly)
            {
                // Quanovel has quad-monthly, convert to Monthly to make it possible for EViews to deal with.
                series = this.m_frequencyConverter.Convert(series);
            }

            // Values and attributes are both built from the same series, which may have been
            // converted, so the date array and the start and end attributes agree.
            var valuesResult = this.m_valueCreator.CreateValuesFromSeries(series);
            object attributes = this.m_seriesAttributeCreator.CreateAttributes(series, releaseMeta, includeEnd);

            return new EViewsSeriesData(valuesResult.Values, attributes, valuesResult.AllDates);
        }
    }
}
