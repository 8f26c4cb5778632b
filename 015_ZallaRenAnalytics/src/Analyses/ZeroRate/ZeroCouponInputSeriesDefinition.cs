/*
 * Marks whether one input series takes part in the yield curve model, keyed by a channel id;
 * unlike ZeroCouponSegment, nothing here assigns ChannelId, so it is null until set.
 */
namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class ZeroCouponInputSeriesDefinition : PropertyChangedBase
    {
        private bool m_isIncluded;

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("Whether to include a series in the yield curve model", Default = false)]
        public bool IsIncluded 
        {
            get => this.m_isIncluded;
            set => this.UpdateProperty(ref this.m_isIncluded, value);
        }
    }
}
