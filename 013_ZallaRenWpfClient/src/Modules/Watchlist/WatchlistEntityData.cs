using System.Collections.Generic;
using ZallaRen.Analytics.Watchlist;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.Watchlist
{
    /// <summary>
    /// What a new or changed watchlist item holds: the document it watches, its folder in the
    /// watchlist, the series it monitors and its alert settings.
    /// </summary>
    public sealed record WatchlistEntityData(
        Mri DocumentPath,
        Mri Location,
        IReadOnlyList<string> MonitoredSeries,
        string Comment,
        IReadOnlyList<ResourceLink> RelatedDocuments,
        bool AlertOnUpdated,
        int DayInterval);
}
