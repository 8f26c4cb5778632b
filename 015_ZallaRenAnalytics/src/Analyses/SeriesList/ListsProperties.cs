/*
 * Holds the document's top-level lists in an observable collection that can be filled but not
 * replaced.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class ListsProperties : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<ListProperties> Lists { get; } = new ObservableCollection<ListProperties>();
    }
}
