using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.Smoothing
{
    /// <summary>
    /// The root properties for smoothing
    /// </summary>
    public class SmoothingProperties : PropertyChangedBase
    {
        /// <summary>
        /// The ma methods
        /// </summary>
        [ManuscriptNestedProperty]
        public SmoothingMethodCollection Methods { get; set; } = new SmoothingMethodCollection();
    }
}
