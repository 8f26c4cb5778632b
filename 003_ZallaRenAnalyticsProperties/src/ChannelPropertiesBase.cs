using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// A channel item that stores its channel reference directly in AnalysisChannelId.
    /// </summary>
    public class ChannelPropertiesBase : PropertyChangedBase, IChannelItem
    {
        /// <summary>
        /// Get or set the reference to the analysis channel properties.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string AnalysisChannelId { get; set; }
    }
}
