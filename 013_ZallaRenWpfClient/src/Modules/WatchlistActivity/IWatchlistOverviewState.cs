/*
 * Adds several selected repositories and string pane widths to the grid state.
 */
namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IWatchlistOverviewState: IWatchlistGridState
    {
        string[] SelectedRepositories { get; set; }
        string LeftWidth { get; set; }
        string RightWidth { get; set; }
    }
}
