/*
 * One segment of an epoch, holding a segment type, a preference flag and the input series it draws
 * on; it is itself an item of a channels collection, so it carries its own ChannelId.
 */
namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    using System.Collections.ObjectModel;

    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public sealed class ZeroCouponSegment : PropertyChangedBase
    {
        private ZeroCouponSegmentType m_segmentType;

        private bool m_preferBeforePrevious;

        public ZeroCouponSegment()
        {
            // Assigned at construction so each segment has a distinct id from the start; the
            // listener reads it lazily when building paths, so a later reassignment changes the
            // names reported.
            this.ChannelId = ManuscriptPropertiesBase.CreateChannelPropertiesId();
        }

        [ManuscriptChannelsProperty]
        public ObservableCollection<ZeroCouponInputSeriesDefinition> SeriesCollection { get; } = new ObservableCollection<ZeroCouponInputSeriesDefinition>();

        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        [ManuscriptProperty("Part type", Default = ZeroCouponSegmentType.None)]
        public ZeroCouponSegmentType SegmentType
        {
            get => this.m_segmentType;
            set => this.UpdateProperty(ref this.m_segmentType, value);
        }

        [ManuscriptProperty("Prefer this segment before previous", Default = false)]
        public bool PreferBeforePrevious
        {
            get => this.m_preferBeforePrevious;
            set => this.UpdateProperty(ref this.m_preferBeforePrevious, value);
        }
    }
}
