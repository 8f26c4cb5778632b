/*
 * Opens a revision history dialog for a series by primary name. Value errors are off by default.
 */
namespace ZallaRen.WpfClient.Modules.SeriesRevisionHistory
{
    public interface ISeriesRevisionHistoryController
    {
        void ShowDialogForSeries(string primaryName, bool showValueErrors = false);
    }
}
