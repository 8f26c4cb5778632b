/*
 * Extends the series list state with a sort column and direction, and a flag that filters to
 * monitored series.
 */
using ZallaRen.WpfClient.Modules.EntityBrowser;
using System.ComponentModel;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IWatchlistItemDetailsState: ISeriesListState
    {
        string SortColumn { get; set; }
        ListSortDirection SortDirection { get; set; }
        bool FilterMonitored { get; set; }
    }
}
