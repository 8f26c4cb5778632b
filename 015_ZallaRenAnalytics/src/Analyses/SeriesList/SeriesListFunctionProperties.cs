/*
 * Holds the series-list functions of a document in an observable collection that can be filled but
 * not replaced.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListFunctionProperties : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<SeriesListFunctionChannelProperties> Channels { get; } = new ObservableCollection<SeriesListFunctionChannelProperties>();
    }
}
