using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// A channel item that shows its channel reference as ChannelId and maps the interface member
    /// onto it.
    /// </summary>
    public class ChannelIdPropertiesBase : PropertyChangedBase, IChannelItem
    {
        /// <summary>
        /// Get or set the name of the analysis channel.
        /// </summary>
        string IChannelItem.AnalysisChannelId 
        { 
            get
            {
                // Both names read and write the same value, so the store sees a single channel id.
                return ChannelId;
            }
            set
            {
                ChannelId = value;
            }
        } 

        /// <summary>
        /// Get or set the name of the analysis channel.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }
    }
}
