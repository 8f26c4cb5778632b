/*
 * Per-channel correlation settings: the id of the channel to correlate against, null by default,
 * and an IsOrdinal flag.
 */
namespace ZallaRen.Analytics.Analyses.Correlation
{
    using ZallaRen.Analytics.Document;

    public class CorrelationChannelProperties : ListChannelBase
    {
        private string m_correlationChannelId;

        [ManuscriptProperty("Channel id for channel to correlate to", Default = null)]
        public string CorrelationChannelId
        {
            get => m_correlationChannelId;
            set => this.UpdateProperty(ref m_correlationChannelId, value);
        }

        private bool m_isOrdinal;

        /// <summary>
        /// IsOrdinal carries PresentationProperty, unlike CorrelationChannelId, which carries
        /// ManuscriptProperty.
        /// </summary>
        [PresentationProperty]
        public bool IsOrdinal
        {
            get => m_isOrdinal;
            set => this.UpdateProperty(ref m_isOrdinal, value);
        }
    }
}
