using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using System.Collections.ObjectModel;

namespace ZallaRen.Analytics.Analyses.Smoothing
{
    /// <summary>
    /// Container for ma definitions
    /// </summary>
    public class SmoothingMethodCollection : PropertyChangedBase
    {
        /// <summary>
        /// The ma definitions
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<SmoothingMethodDefinition> Definitions { get; } = new ObservableCollection<SmoothingMethodDefinition>();
    }
}
