/*
 * Groups the channels whose discontinued series are suppressed into one get-only observable
 * collection. Each channel is added to or removed from that same instance, which raises
 * ObservableCollection change events.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListSuppressedDiscontinuedProperties : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<SeriesListSuppressedDiscontinuedSeriesChannelProperties> Channels { get; } = new ObservableCollection<SeriesListSuppressedDiscontinuedSeriesChannelProperties>();
    }
}
