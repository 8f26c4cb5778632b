/*
 * Gathers watchlist metadata for a list of series names: last update times, discontinued state,
 * release name and next release time. Each series is downloaded once. Its download task is shared
 * by LoadRelease, which looks up the series' release, and by GetDataTimes, which waits for both
 * and builds the result. Download failures become metadata carrying an error message instead of
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataRelease;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Watchlist
{
    public sealed class WatchlistSeriesMetadataLoader : IWatchlistSeriesMetadataLoader
    {
        private readonly IReleaseCatalog m_releaseCatalog;
        private readonly ILogger m_logger;
        private readonly IEntityCatalog m_entityCatalog;

        public WatchlistSeriesMetadataLoader(IReleaseCatalog releaseCatalog, ILogger logger, IEntityCatalog entityCatalog)
        {
            m_releaseCatalog = releaseCatalog;
            m_logger = logger;
            m_entityCatalog = entityCatalog;
        }

        public IEnumerable<Task<WatchlistSeriesMetadata>> LoadSeriesData(IEnumerable<string> series)
        {
            // The names are read into a list once, so the same list feeds both the catalog request
            // and the pairing of each task with its name.
            var realSeries = series.AsReadOnlyList();
            return m_entityCatalog
                .LoadEntitiesAsync(realSeries)
                .ZipSafe(realSeries, (first, second) => GetDataTimes(second, first, LoadRelease(first)));
        }

        private static async Task<WatchlistSeriesMetadata> GetDataTimes(
           string seriesName,
           Task<DownloadResult<IEntity>> seriesTask,
           Task<Release> releaseTask)
        {
            var series = await seriesTask.ConfigureAwait(false);
            if (series.DownloadError != null)
            {
                // A failed series download ends early with only the name and the error message,
                // and the release task is not awaited.
                return new WatchlistSeriesMetadata(seriesName, series.DownloadError.Message);
            }

            IEntity entity = series.Data;
            bool hasLastEntityDate = entity.MetaAttributes.TryGetFirstValue<DateTime>("LastModifiedTimeStamp", out var lastModified);
            DateTimeOffset? lastUpdate = null;
            // LastRevisionTimeStamp takes precedence. For example, if an entity has only
            // LastModifiedTimeStamp, lastUpdate takes that value, and it is still passed on
            // separately as the last entity date.
            if (entity.MetaAttributes.TryGetFirstValue<DateTime>("LastRevisionTimeStamp", out var date))
            {
                lastUpdate = date;
            }
            else if (hasLastEntityDate)
            {
                lastUpdate = lastModified;
            }

            bool isDiscontinued = !entity.MetaAttributes.IsEntityActive();

            Release release = await releaseTask.ConfigureAwait(false);
            DateTimeOffset? nextRELTime = null;
            // A series with no release, or whose release could not be loaded, gets a null next
            // release time rather than an error.
            if (release != null)
            {
                if (release.MetaAttributes.TryGetFirstValue<DateTime>("NextReleaseEventTime", out var relTime))
                {
                    nextRELTime = relTime;
                }
            }

            return new WatchlistSeriesMetadata(seriesName, entity, release?.PrimaryName, lastUpdate, hasLastEntityDate ? lastModified : null, nextRELTime, isDiscontinued);
        }

        private async Task<Release> LoadRelease(Task<DownloadResult<IEntity>> entity)
        {
            var series = await entity.ConfigureAwait(false);
            // No entity data means the series download failed, and GetDataTimes reports that
            // failure itself.
            if (series.Data is null)
            {
                return null;
            }

            if (!series.Data.MetaAttributes.TryGetFirstValue<string>("Release", out string releaseName))
            {
                return null;
            }

            using IDisposable _ = EntityDownloadContext.SetReason(EntityDownloadReason.EntityUsage);

            // Only one release name is requested, so the first task is the only one.
            var releaseTask = m_releaseCatalog.LoadReleasesAsync(new[] { releaseName }).First();

            var release = await releaseTask.ConfigureAwait(false);
            if (release.Data is null)
            {
                m_logger.LogError(release.DownloadError, $"Failed to download release '{series.Data.PrimaryName}'");
                return null;
            }

            return release.Data;
        }
    }
}
