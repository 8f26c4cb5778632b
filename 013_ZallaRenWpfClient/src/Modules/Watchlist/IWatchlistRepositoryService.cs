/*
 * Declares the service that manages watchlist repositories. It lists repositories as folder view
 * models, loads data on demand, and adds, moves, updates and deletes items and folders in
 * repositories named by string ids. Most operations return Tasks, but AddFolder, DeleteFolders,
 * Reload and SetActive are synchronous. ReloadAsTask is the awaitable form of Reload.
 */
using ZallaRen.Analytics.Watchlist;
using ZallaRen.Common;
using ZallaRen.EntityList;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.Watchlist.Service;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static ZallaRen.WpfClient.Modules.Watchlist.Service.WatchlistService;

namespace ZallaRen.WpfClient.Modules.Watchlist
{
    public interface IWatchlistRepositoryService
    {
        /// <summary>
        /// The optional now parameter lets a caller supply the reference time; when it is null, the
        /// implementation picks the time.
        /// </summary>
        IEnumerable<WatchlistFolderViewModel> GetRepositories( DateTimeOffset? now = null );
        Task EnsureLoaded();
        /// <summary>
        /// Each tuple gives the directory, location and document Mri of an entry tied to the named
        /// release.
        /// </summary>
        Task<IEnumerable<(Mri Directory, Mri Location, Mri Document)>> LoadDocumentsForRelease( string release );
        void Reload();
        Task ReloadAsTask();
        Task<IList<Mri>> AddItems( string repoId, IEnumerable<WatchlistEntityData> items );
        Task<Mri> AddItem( string repoId, WatchlistEntityData data );
        Task AddItem( string repoId, string itemId, Mri directory );
        void AddFolder( string repoId, Mri folderPath );
        Task MoveItems( string sourceRepositoryId, string targetRepositoryId, IEnumerable<(string Id, Mri DestinationFolderPath)> items );
        Task<Mri> UpdateItem( string repoId, string itemId, WatchlistEntityData data );
        Task DeleteItems( string repoId, IEnumerable<string> itemIds );
        void DeleteFolders( string repositoryId, IEnumerable<Mri> folders );
        Task<IWatchlistItemDetails> LoadWatchlistItemDetails( string repoId, string itemId );
        void SetActive( bool isActive );
    }
}
