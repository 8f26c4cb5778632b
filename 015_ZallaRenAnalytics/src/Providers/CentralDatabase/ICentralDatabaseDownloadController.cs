/*
 * Splits central database work into narrow interfaces, one per operation: delete, move or copy,
 * path search, text search, series download, update, a search result loader and a tree loader. The
 * controllers return a sequence of tasks of download results. The search result loader and the
 * tree loader return a single task of entities or of a tree, with no download result wrapper.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public interface ICentralDatabaseDeleteDownloadController
    {
        IEnumerable<Task<DownloadResult<CentralDatabaseResponse>>> Delete(IEnumerable<string> items, CancellationToken cancellationToken);
    }

    public interface ICentralDatabaseMoveOrCopyDownloadController
    {
        IEnumerable<Task<DownloadResult<MoveOrCopyCentralDatabaseResponse>>> MoveOrCopyFile(ICollection<string> itemsToMove, string targetRepository, bool isCopy, bool overwrite, CancellationToken cancellationToken);
    }

    public interface ICentralDatabasePathSearchDownloadController
    {
        IEnumerable<Task<DownloadResult<CentralDatabaseSearchResultCollection>>> Search(
            ICollection<ZallaRen.Communication.Search.FilteredQuery> queries,
            CachePreference cachePreference,
            CancellationToken cancellationToken);
    }

    /// <summary>
    /// Unlike the controllers, it takes one query string and an optional frequency filter, and
    /// yields entities directly.
    /// </summary>
    public interface ICentralDatabaseSearchResultLoader
    {
        Task<IEnumerable<IEntity>> Search(
            string query, 
            SeriesCalendarFrequency? frequencyFilter, 
            CachePreference cachePreference,
            CancellationToken cancellationToken);
    }

    public interface ICentralDatabaseSeriesDownloadController
    {
        IEnumerable<Task<DownloadResult<Series>>> Download(IEnumerable<string> items, CachePreference cachePreference, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Its signature is the same as that of the path search controller.
    /// </summary>
    public interface ICentralDatabaseTextSearchDownloadController
    {
        IEnumerable<Task<DownloadResult<CentralDatabaseSearchResultCollection>>> Search(
            ICollection<ZallaRen.Communication.Search.FilteredQuery> queries,
            CachePreference cachePreference,
            CancellationToken cancellationToken);
    }

    /// <summary>
    /// Returns the tree through its interface, whereas the communicator returns a concrete tree
    /// wrapped in a download result.
    /// </summary>
    public interface ICentralDatabaseTreeLoader
    {
        Task<INavigationTree> DownloadTree(string treeName, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);
    }

    public interface ICentralDatabaseUpdateDownloadController
    {
        /// <summary>
        /// Takes a read-only collection, as the communicator's update does, and no cache
        /// preference.
        /// </summary>
        IEnumerable<Task<DownloadResult<CentralDatabaseResponse>>> Update(IReadOnlyCollection<Series> items, CancellationToken cancellationToken);
    }
}
