/*
 * Wraps an observable list of ScalarGroup items created in the constructor; the get-only property
 * means callers change its contents but never replace it.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    public class ScalarGroups : PropertyChangedBase
    {
        public ScalarGroups()
        {
            Groups = new ObservableCollection<ScalarGroup>();
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<ScalarGroup> Groups { get; }
    }
}
