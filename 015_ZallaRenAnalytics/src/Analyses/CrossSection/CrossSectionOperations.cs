/*
 * Holds the list of cross-section operations in a get-only observable collection created in the
 * constructor, so it is never null and never replaced.
 */
namespace ZallaRen.Analytics.Analyses.CrossSection
{
    using System.Collections.ObjectModel;

    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class CrossSectionOperations : PropertyChangedBase
    {
        public CrossSectionOperations()
        {
            Operations = new ObservableCollection<CrossSectionOperation>();
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<CrossSectionOperation> Operations { get; }
    }
}
