/*
 * Adds to the grid state the selected repository, left and upper pane sizes as WPF GridLengths,
 * and a show-children flag.
 */
using System.Windows;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IWatchlistItemsState: IWatchlistGridState
    {
        string SelectedRepository { get; set; }
        GridLength LeftWidth { get; set; }
        GridLength ItemsHeightUpper { get; set; }
        bool ShowChildren { get; set; }
    }
}
