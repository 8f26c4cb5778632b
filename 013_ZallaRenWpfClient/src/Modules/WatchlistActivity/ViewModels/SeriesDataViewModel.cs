using ZallaRen.Analytics.Watchlist;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity.ViewModels
{
    /// <summary>
    /// A series of the watched document as listed in the watchlist item dialog: its metadata and
    /// whether the item monitors it.
    /// </summary>
    public sealed class SeriesDataViewModel
    {
        public SeriesDataViewModel(WatchlistSeriesMetadata metadata, bool isMonitored)
        {
            Metadata = metadata;
            IsMonitored = isMonitored;
        }

        public WatchlistSeriesMetadata Metadata { get; }

        public bool IsMonitored { get; set; }
    }
}
