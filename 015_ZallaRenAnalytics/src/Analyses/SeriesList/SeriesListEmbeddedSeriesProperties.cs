/*
 * Holds the embedded series of a document in an observable collection of channel entries that can
 * be filled but not replaced.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListEmbeddedSeriesProperties : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<SeriesListEmbeddedSeriesChannelProperties> Channels { get; } = new ObservableCollection<SeriesListEmbeddedSeriesChannelProperties>();
    }
}
