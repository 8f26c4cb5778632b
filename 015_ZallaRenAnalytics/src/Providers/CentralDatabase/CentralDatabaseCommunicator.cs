/*
 * Implements the central database communicator as a thin dispatcher that keeps no data of its own.
 * Single-request calls (database list, navigation tree, category list and cache expiry) go to the
 * shared downloader with a fixed InHouse query string and a cache policy name. Per-entity batch
 * work (series download, delete, update, move or copy, text and path search) is forwarded to the
 * controller injected for that operation. Tree and category downloads share one cache policy name,
 * so expiring the tree cache targets both kinds of entry. Search results are unwrapped so callers
 * receive result collections instead of download results.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.XPath;

using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Search;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    /// <summary>
    /// Contains the logic needed to communicate with the Core.
    /// </summary>
    public sealed class CentralDatabaseCommunicator : ICentralDatabaseCommunicator
    {
        #region Fields

        /// <summary>
        /// Used by the single-request methods; the other six fields are per-operation controllers
        /// that each take a batch of items and hand back a sequence of tasks.
        /// </summary>
        private IDownloadAndDeserialize _downloader;
        private ICentralDatabaseDeleteDownloadController _deleteDownloader;
        private ICentralDatabaseSeriesDownloadController _seriesDownloader;
        private ICentralDatabasePathSearchDownloadController _pathSearchDownloader;
        private ICentralDatabaseTextSearchDownloadController _textSearchDownloader;
        private ICentralDatabaseUpdateDownloadController _updateDownloader;
        private ICentralDatabaseMoveOrCopyDownloadController _moveOrCopyDownloader;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="CentralDatabaseCommunicator"/> class
        /// </summary>
        /// <param name="downloadAndDeserialize">The <see cref="IDownloadAndDeserialize"/>.</param>
        /// <param name="inHouseDeleteDownloadController">Service request handling deletion of entities from central database</param>
        /// <param name="inHouseSeriesDownloadController">Service request handling the series downloading of the central database</param>
        /// <param name="inHousePathSearchDownloadController">Service request handling search by path in the central database</param>
        /// <param name="inHouseTextSearchDownloadController">Service request handling free-text search in the central database</param>
        /// <param name="inHouseUpdateDownloadController">Service request handling the update of series in the central database</param>
        /// <param name="inHouseMoveOrCopyDownloadController">Service request handling move or copy operations of entities in the central database</param>
        public CentralDatabaseCommunicator(
            IDownloadAndDeserialize downloadAndDeserialize,
            ICentralDatabaseDeleteDownloadController inHouseDeleteDownloadController,
            ICentralDatabaseSeriesDownloadController inHouseSeriesDownloadController,
            ICentralDatabasePathSearchDownloadController inHousePathSearchDownloadController,
            ICentralDatabaseTextSearchDownloadController inHouseTextSearchDownloadController,
            ICentralDatabaseUpdateDownloadController inHouseUpdateDownloadController,
            ICentralDatabaseMoveOrCopyDownloadController inHouseMoveOrCopyDownloadController)
        {
            _downloader = downloadAndDeserialize;
            _deleteDownloader = inHouseDeleteDownloadController;
            _seriesDownloader = inHouseSeriesDownloadController;
            _pathSearchDownloader = inHousePathSearchDownloadController;
            _textSearchDownloader = inHouseTextSearchDownloadController;
            _updateDownloader = inHouseUpdateDownloadController;
            _moveOrCopyDownloader = inHouseMoveOrCopyDownloadController;
        }
        #endregion

        #region Constants

        /// <summary>
        /// Compiled once and reused by every GetDatabases call as the filter applied to the
        /// downloaded XML.
        /// </summary>
        private static readonly XPathExpression DatabasesXPath = XPathExpression.Compile("databases");

        /// <summary>
        /// Shared by DownloadTree and GetInHouseCategoryList. ExpireTreeCache passes the same name
        /// to ExpireItems, so entries stored under it by either method are targeted.
        /// </summary>
        private const string TreeCachePolicyName = "cdb.TreeFile";
        #endregion

        #region Public Methods

        /// <summary>
        /// Always passes CancellationToken.None, so callers cannot cancel this download. It is
        /// cached under "config.repository" rather than the tree policy, so ExpireTreeCache does
        /// not target it.
        /// </summary>
        Task<DownloadResult<CentralDatabaseDefinitionCollection>> ICentralDatabaseCommunicator.GetDatabases(CachePreference cachePreference)
        {
            return _downloader.Download<CentralDatabaseDefinitionCollection>(
                "InHouse?a=getDatabases",
                null,
                DatabasesXPath,
                null,
                "config.repository",
                cachePreference,
                CancellationToken.None);
        }
        #endregion

        #region Download Series

        IEnumerable<Task<DownloadResult<Series>>> ICentralDatabaseCommunicator.GetEntities(IEnumerable<string> primaryNames, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // Throws before delegating, so a null argument fails at the call rather than inside
            // the controller. An empty sequence is still passed through, unlike in UpdateEntities
            // and CopyOrMoveEntities.
            primaryNames.ThrowIfNull(nameof(primaryNames));
            return _seriesDownloader.Download(primaryNames, cachePreference, cancellationToken);
        }

        #endregion

        #region Delete Series

        IEnumerable<Task<DownloadResult<CentralDatabaseResponse>>> ICentralDatabaseCommunicator.Delete(IEnumerable<string> primaryNames, CancellationToken cancellationToken)
        {
            // Same eager null check as GetEntities. Each name is handed to the delete controller
            // unchanged.
            primaryNames.ThrowIfNull(nameof(primaryNames));
            return _deleteDownloader.Delete(primaryNames, cancellationToken);
        }

        #endregion

        #region Update Series

        IEnumerable<Task<DownloadResult<CentralDatabaseResponse>>> ICentralDatabaseCommunicator.UpdateEntities(IReadOnlyCollection<Series> seriesToUpdate, CancellationToken cancellationToken)
        {
            seriesToUpdate.ThrowIfNull(nameof(seriesToUpdate));
            // An empty batch returns an empty sequence without calling the update controller, so
            // no request is built for it.
            if (seriesToUpdate.Count == 0)
            {
                return [];
            }
            return _updateDownloader.Update(seriesToUpdate, cancellationToken);
        }

        #endregion

        #region MoveOrCopy Entities

        IEnumerable<Task<DownloadResult<MoveOrCopyCentralDatabaseResponse>>> ICentralDatabaseCommunicator.CopyOrMoveEntities(ICollection<string> series, string targetRepository, bool isCopy, bool overwrite, CancellationToken cancellationToken)
        {
            series.ThrowIfNull(nameof(series));
            // An empty list short-circuits as in UpdateEntities. targetRepository is not checked
            // here and is passed on unchanged.
            if (series.Count == 0)
            {
                return [];
            }            
            return _moveOrCopyDownloader.MoveOrCopyFile(series, targetRepository, isCopy, overwrite, cancellationToken);
        }
        #endregion

        #region Download Tree

        Task<DownloadResult<NavigationTree>> ICentralDatabaseCommunicator.DownloadTree(string tree, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            tree.ThrowIfNull(nameof(tree));

            // The tree path is encoded before being appended, so characters that are special in a
            // query string do not break the request.
            string queryString = "InHouse?a=getTree&path=" + UrlEncodeWithSpaceAddition.EncodeString(tree);

            // Unlike GetDatabases, this overload forwards the caller's request context and
            // cancellation token. The result is cached under the tree policy name.
            return _downloader.Download<NavigationTree>(
                queryString,
                null,
                null,
                "CentralDatabaseSeriesProvider",
                TreeCachePolicyName, 
                cachePreference,
                requestContext,
                cancellationToken);
        }
        #endregion

        #region Download Text And Path Search Result Tree

        IEnumerable<Task<CentralDatabaseSearchResultCollection>> ICentralDatabaseCommunicator.PerformTextSearch(ICollection<FilteredQuery> queries, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // The Select is lazy, so each task is wrapped with UnwrapDownloadResult only when the
            // returned sequence is enumerated. Search itself runs immediately. queries is passed
            // on without a null check.
            return _textSearchDownloader.Search(queries, cachePreference, cancellationToken).Select(t => t.UnwrapDownloadResult());
        }

        IEnumerable<Task<CentralDatabaseSearchResultCollection>> ICentralDatabaseCommunicator.PerformPathSearch(ICollection<FilteredQuery> paths, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // Same unwrapping as PerformTextSearch, applied to the path-search controller's tasks.
            return _pathSearchDownloader.Search(paths, cachePreference, cancellationToken).Select(t => t.UnwrapDownloadResult());
        }
        #endregion

        #region Download InHouse Categories

        Task<DownloadResult<InHouseCategoryCollection>> ICentralDatabaseCommunicator.GetInHouseCategoryList(CachePreference cachePreference)
        {
            // Uses the tree cache policy and no cancellation, so ExpireTreeCache also targets
            // cached category lists.
            return _downloader.Download<InHouseCategoryCollection>(
                "InHouse?a=getIHCategories",
                null,
                null,
                null,
                TreeCachePolicyName,
                cachePreference,
                CancellationToken.None);
        }
        #endregion

        #region Expire Series
        Task ICentralDatabaseCommunicator.ExpireTreeCache()
        {
            // Returns the downloader's expiry task; callers must await it to know when the entries
            // are gone.
            return _downloader.ExpireItems(TreeCachePolicyName);
        }
        #endregion
    }
}
