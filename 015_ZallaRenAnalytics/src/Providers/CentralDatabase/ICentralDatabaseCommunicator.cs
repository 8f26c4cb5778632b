/*
 * Gathers central database operations behind one interface: deleting, fetching, updating, copying
 * or moving entities by primary name, searching by text or path, listing databases and in-house
 * categories, and downloading or expiring the navigation tree. Batch operations return a sequence
 * of tasks rather than one task, so a caller can await each part on its own; the database,
 * category and tree lookups return a single task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public interface ICentralDatabaseCommunicator
    {
        /// <summary>
        /// Delete and UpdateEntities take no cache preference, unlike the read operations.
        /// </summary>
        IEnumerable<Task<DownloadResult<CentralDatabaseResponse>>> Delete(IEnumerable<string> primaryNames, CancellationToken cancellationToken);
        IEnumerable<Task<DownloadResult<Series>>> GetEntities(IEnumerable<string> primaryNames, CachePreference cachePreference, CancellationToken cancellationToken);
        IEnumerable<Task<DownloadResult<CentralDatabaseResponse>>> UpdateEntities(IReadOnlyCollection<Series> seriesToUpdate, CancellationToken cancellationToken);

        Task<DownloadResult<CentralDatabaseDefinitionCollection>> GetDatabases(CachePreference cachePreference);

        Task<DownloadResult<NavigationTree>> DownloadTree(string treeName, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);

        /// <summary>
        /// Search results come back as collections directly, without a download result wrapper.
        /// </summary>
        IEnumerable<Task<CentralDatabaseSearchResultCollection>> PerformTextSearch(
            ICollection<ZallaRen.Communication.Search.FilteredQuery> queries,
            CachePreference cachePreference,
            CancellationToken cancellationToken);

        IEnumerable<Task<CentralDatabaseSearchResultCollection>> PerformPathSearch(
            ICollection<ZallaRen.Communication.Search.FilteredQuery> paths,
            CachePreference cachePreference,
            CancellationToken cancellationToken);
        Task<DownloadResult<InHouseCategoryCollection>> GetInHouseCategoryList(CachePreference cachePreference);
        Task ExpireTreeCache();

        /// <summary>
        /// isCopy selects copying instead of moving; it and overwrite are passed through as given.
        /// </summary>
        IEnumerable<Task<DownloadResult<MoveOrCopyCentralDatabaseResponse>>> CopyOrMoveEntities(ICollection<string> series, string targetRepository, bool isCopy, bool overwrite, CancellationToken cancellationToken);
    }
}
