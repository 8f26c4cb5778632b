/*
 * Describes a single watchlist and its items. It loads items, optionally forcing a refresh, reads
 * item details, and adds, moves, changes and deletes items. It can also find the items that
 * monitor a release. IWatchlistItem carries an item's document, location, data-update and release
 * timing, and alert state. IWatchlistItemDetails adds the comment, author, related documents,
 * monitored series and a link. ListChanged signals list changes, and EnableAutomaticUpdates hands
 * the caller an IDisposable to dispose.
 */
using ZallaRen.Analytics.Watchlist;
using ZallaRen.Common;
using ZallaRen.EntityList;
using ZallaRen.FileStorage;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static ZallaRen.WpfClient.Modules.Watchlist.Service.WatchlistService;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
    public interface IWatchlist
    {
        Task<IReadOnlyList<IWatchlistItem>> LoadItems(bool forceRefresh);
        string Id { get; }
        string Title { get; }
        Task<(Mri Path, ShareLevel ShareLevel)> LocationAndShareLevel { get; }
        Task<IWatchlistItemDetails> LoadItemDetails(string itemId);
        Task<bool> DeleteItem(string id);
        Task<IWatchlistItem> AddItem(Mri documentPath, Mri location, IReadOnlyList<string> monitoredSeries, string comment, IReadOnlyList<ResourceLink> relatedDocuments, bool alertOnUpdated, int dayInterval);
        Task<IWatchlistItem> MoveItem(string itemId, Mri location);
        /// <summary>
        /// ChangeItem takes the same values as AddItem, plus the id of the item to change.
        /// </summary>
        Task<IWatchlistItem> ChangeItem(string itemId, Mri documentPath, Mri location, IReadOnlyList<string> monitoredSeries, string comment, IReadOnlyList<ResourceLink> relatedDocuments, bool alertOnUpdated, int dayInterval);
        Task<IReadOnlyList<IWatchlistItem>> FindItemsForRelease(string releaseName);

        event EventHandler<EventArgs> ListChanged;

        IDisposable EnableAutomaticUpdates();
    }

    public interface IWatchlistItem
    {
        string Id { get; }
        Mri DocumentPath { get; }
        WatchlistItemDocumentState DocumentState { get; }
        DateTimeOffset? DataLastUpdated { get; }
        DateTimeOffset? NextRelease { get; }
        bool IsAnySeriesDiscontinued { get; }
        IReadOnlyCollection<string> MonitoredReleases { get; }
        Mri LocationPath { get; }
        DateTimeOffset ItemLastModified { get; }
        DateTimeOffset? OldestDataUpdated { get; }
        bool IsAlerted { get; }
        bool AlertOnUpdated { get; }
        /// <summary>
        /// ActionsFailed is the only settable member of IWatchlistItem, so code outside the item
        /// can mark it.
        /// </summary>
        bool ActionsFailed { get; set; }
        int DayInterval { get; }
    }

    public interface IWatchlistItemDetails : IWatchlistItem
    {
        string Comment { get; }
        string Author { get; }
        IReadOnlyList<ResourceLink> RelatedDocumentPaths { get; }
        IReadOnlyList<string> MonitoredSeriesNames { get; }
        Mri Link { get; }
    }
}
