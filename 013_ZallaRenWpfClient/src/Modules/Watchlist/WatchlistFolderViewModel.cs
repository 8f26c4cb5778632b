/*
 * An immutable node of the repository tree that WatchlistRepositoryService builds. A watchlist
 * becomes the root with its own path and items, and its folders are child nodes. The items of a
 * node are exactly those whose location equals Path.
 */
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.Watchlist.Service;

namespace ZallaRen.WpfClient.Modules.Watchlist
{
    /// <summary>
    /// A watchlist repository or a folder in it, with its items and subfolders.
    /// </summary>
    public sealed class WatchlistFolderViewModel
    {
        public WatchlistFolderViewModel(string repositoryId, string title, Mri path, IReadOnlyList<IWatchlistItem> items, IReadOnlyList<WatchlistFolderViewModel> folders)
        {
            RepositoryId = repositoryId;
            Title = title;
            Path = path;
            Items = items;
            Folders = folders;
        }

        public string RepositoryId { get; }
        public string Title { get; }
        public Mri Path { get; }
        public IReadOnlyList<IWatchlistItem> Items { get; }
        public IReadOnlyList<WatchlistFolderViewModel> Folders { get; }
    }
}
