/*
 * Layout state of the edit view: tree width and upper and lower tree heights as strings, plus
 * column widths keyed by name.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IEditWatchlistItemViewState
    {
        string TreeWidth { get; set; }
        string TreeHeightUpper { get; set; }
        string TreeHeightLower { get; set; }

        IDictionary<string, double> ColumnWidths { get; }
    }
}
