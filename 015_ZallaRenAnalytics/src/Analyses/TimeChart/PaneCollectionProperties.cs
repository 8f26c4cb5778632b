/*
 * Holds the list of panes of one chart as an observable collection, created once in the
 * constructor and exposed without a setter.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class PaneCollectionProperties<TPaneProperties> : PropertyChangedBase where TPaneProperties : PaneProperties
    {
        public PaneCollectionProperties()
        {
            Channels = new ObservableCollection<TPaneProperties>();
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<TPaneProperties> Channels { get; }
    }
}
