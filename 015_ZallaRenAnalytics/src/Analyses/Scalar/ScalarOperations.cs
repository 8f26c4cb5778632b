/*
 * Wraps an observable list of ScalarOperation items created in the constructor; since the property
 * is get-only, that list instance stays for the object's whole life.
 */
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Analyses.Scalar.Operations;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Scalar
{
    public class ScalarOperations : PropertyChangedBase
    {
        public ScalarOperations()
        {
            Operations = new ObservableCollection<ScalarOperation>();
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<ScalarOperation> Operations { get; }
    }
}
