/*
 * Tree node holding one list's properties, with child nodes in an observable collection so bound
 * views see additions and removals.
 */
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties;

namespace Belnetor.MainApp.Documents.Lists
{
    public class ListsTreeViewModel : PropertyChangedBase
    {
        public ListViewProperties List { get; }
        public ObservableCollection<ListsTreeViewModel> Children { get; } = new ObservableCollection<ListsTreeViewModel>();

        public ListsTreeViewModel(ListViewProperties list)
        {
            List = list;
        }
    }
}
