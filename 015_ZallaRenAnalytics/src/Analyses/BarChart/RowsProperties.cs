/*
 * Wraps the row settings in one observable collection created in the constructor; its private
 * setter keeps outside code from swapping the collection.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public class RowsProperties : PropertyChangedBase
    {
        public RowsProperties()
        {
            Channels = new ObservableCollection<RowProperties>();
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<RowProperties> Channels { get; private set; }
    }
}
