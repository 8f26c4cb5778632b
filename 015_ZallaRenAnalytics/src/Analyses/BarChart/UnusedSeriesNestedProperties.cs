/*
 * Wraps an observable collection of unused-series entries. The collection is created empty in the
 * constructor, and its private setter stops outside code from replacing it.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class UnusedSeriesNestedProperties : PropertyChangedBase
    {
        public UnusedSeriesNestedProperties()
        {
            Channels = new ObservableCollection<UnusedSeriesProperties>();
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<UnusedSeriesProperties> Channels { get; private set; }
    }
}
