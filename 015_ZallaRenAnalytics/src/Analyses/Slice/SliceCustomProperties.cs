using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.Slice
{
    /// <summary>
    /// Container for custom slices
    /// </summary>
    public class SliceCustomProperties : PropertyChangedBase
    {
        /// <summary>
        /// Creates a new instance of the <see cref="SliceCustomProperties"/> class.
        /// </summary>
        public SliceCustomProperties()
        {
            // Created once and never replaced, so anything bound to Periods keeps tracking the
            // same collection.
            Periods = new ObservableCollection<CustomSlicePeriod>();
        }

        /// <summary>
        /// The slice periods
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<CustomSlicePeriod> Periods { get; }
    }
}
