/*
 * Builds watchlist metadata for a list of series names, one task per series. Entities are
 * requested from the entity catalog in one call. Each entity task feeds two steps: a release
 * lookup and the metadata assembly. Both await the same entity task, so each entity is downloaded
 * only once. Failures become an error message in the metadata, or a logged error with no release.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.DataRelease;
using ZallaRen.DataSeries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Watchlist;

public sealed class WatchlistSeriesMetadataLoader : IWatchlistSeriesMetadataLoader
{
    public WatchlistSeriesMetadataLoader(
        IReleaseCatalog releaseCatalog,
        ILogger logger,
        IEntityCatalog entityCatalog)
    {
        m_releaseCatalog = releaseCatalog;
        m_logger = logger;
        m_entityCatalog = entityCatalog;
    }

    public IEnumerable<Task<WatchlistSeriesMetadata>> LoadSeriesData(
        IEnumerable<string> series)
    {
        var seriesList = series.AsReadOnlyList();
        var seriesTasks = m_entityCatalog.LoadEntitiesAsync(
            seriesList, null, CancellationToken.None);
        // Pairs each entity task with its name by position, so the catalog's tasks must come back
        // in the same order as seriesList.
        return seriesTasks.ZipSafe(
            seriesList,
            (seriesTask, seriesName) =>
                GetDataTimes(seriesName, seriesTask, LoadRelease(seriesTask)));
    }

    private static async Task<WatchlistSeriesMetadata> GetDataTimes(
        string seriesName,
        Task<DownloadResult<IEntity>> seriesTask,
        Task<Release?> releaseTask)
    {
        var series = await seriesTask.ConfigureAwait(false);
        // A failed download gives metadata carrying only the name and error message; the release
        // task is then never awaited.
        if (series.DownloadError != null)
            return new WatchlistSeriesMetadata(
                seriesName,
                series.DownloadError.Message);

        // The revision time stamp wins when present; otherwise the modified time stamp is used,
        // and lastUpdate stays null if neither exists.
        var hasLastEntityDate = series.Data!.MetaAttributes
            .TryGetFirstValue(
                "LastModifiedTimeStamp",
                out DateTime lastModified);
        DateTimeOffset? lastUpdate = null;
        if (series.Data.MetaAttributes.TryGetFirstValue(
                "LastRevisionTimeStamp", out DateTime lastRevision))
            lastUpdate = lastRevision;
        else if (hasLastEntityDate)
            lastUpdate = lastModified;

        var isDiscontinued =
            !series.Data.MetaAttributes.IsEntityActive();

        // The release is awaited only after the entity checks, so a missing or failed release
        // leaves nextRelease null but still gives full metadata.
        var release = await releaseTask.ConfigureAwait(false);
        DateTimeOffset? nextRelease = null;
        if (release != null &&
            release.MetaAttributes.TryGetFirstValue(
                "NextReleaseEventTime",
                out DateTime releaseDateTime))
            nextRelease = releaseDateTime;

        return new WatchlistSeriesMetadata(
            seriesName,
            series.Data,
            release?.PrimaryName,
            lastUpdate,
            hasLastEntityDate ? lastModified : null,
            nextRelease,
            isDiscontinued);
    }

    /// <summary>
    /// Returns null when the entity has no data or no "Release" meta attribute. Otherwise it loads
    /// the single release by that URI. Download failures are logged with the entity's name and also
    /// give null, so they never fail the metadata task.
    /// </summary>
    private async Task<Release?> LoadRelease(Task<DownloadResult<IEntity>> entity)
    {
        var entityData = await entity.ConfigureAwait(false);
        if (entityData.Data == null)
            return null;

        if (!entityData.Data.MetaAttributes.TryGetFirstValue(
                "Release", out string? releaseUri))
            return null;

        // A single URI is requested, so the first task in the result is the only one.
        var releaseData = await m_releaseCatalog.LoadReleasesAsync(
                new[] { releaseUri },
                false,
                CancellationToken.None)
            .First()
            .ConfigureAwait(false);

        if (releaseData.Data != null)
            return releaseData.Data;

        m_logger.LogError(
            releaseData.DownloadError,
            $"Failed to download release '{entityData.Data.PrimaryName}'");

        return null;
    }

    private readonly IReleaseCatalog m_releaseCatalog;
    private readonly ILogger m_logger;
    private readonly IEntityCatalog m_entityCatalog;
}
