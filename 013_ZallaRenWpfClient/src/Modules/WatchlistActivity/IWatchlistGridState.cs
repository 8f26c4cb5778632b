/*
 * Grid state inherited by the watchlist items and overview states: column widths by name, sort
 * column and group, and sort direction.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IWatchlistGridState
    {
        IDictionary<string, double> ColumnWidth { get; }
        string SortColumn { get; set; }
        string SortGroup { get; set; }
        ListSortDirection SortDirection { get; set; }
    }
}
