/*
 * Holds a pane's range-paint intervals as an observable collection, created inline and exposed
 * without a setter.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class RangePaintCollectionProperties : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<RangePaintIntervalProperties> Intervals { get; } = new ObservableCollection<RangePaintIntervalProperties>();
    }
}
