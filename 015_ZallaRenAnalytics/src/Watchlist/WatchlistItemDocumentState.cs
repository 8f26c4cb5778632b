/*
 * State of a watchlist item's document: present, in the recycle bin, or deleted.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Watchlist;

public enum WatchlistItemDocumentState
{
    Ok,
    Recycled,
    Deleted
}
