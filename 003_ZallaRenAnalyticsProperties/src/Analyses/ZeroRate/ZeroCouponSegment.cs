using System.Collections.ObjectModel;
using ZallaRen.Common.Entities;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;

namespace ZallaRen.AnalyticsProperties.Analyses.ZeroRate;

public sealed partial class ZeroCouponSegment : ChannelIdPropertiesBase
{
    private ZeroCouponSegmentType m_segmentType;
    private bool m_preferBeforePrevious;

    ///<summary>
    /// Segment rate configurations.
    /// </summary>
    [ManuscriptChannelsProperty]
    public ObservableCollection<ZeroCouponInputSeriesDefinition> SeriesCollection { get; } = new();

    ///<summary>
    /// Creates the segment with a new channel id.
    ///</summary>
    public ZeroCouponSegment()
    {
        // Each segment gets a fresh channel id when constructed, so two segments built through
        // this constructor do not start with the same id.
        ChannelId = Manuscript.CreateChannelId();
    }

    ///<summary>
    /// The way the boundaries are created for this segment.
    /// </summary>
    [ManuscriptProperty("Part type", Default = ZeroCouponSegmentType.None)]
    public ZeroCouponSegmentType SegmentType
    {
        get => m_segmentType;
        // Assigning through UpdateProperty rather than the field directly is what reports the
        // change to the interface.
        set => UpdateProperty(ref m_segmentType, value);
    }

    ///<summary>
    /// Flag to indicate boundaries from this segment are preferred over previous ones.
    /// </summary>
    [ManuscriptProperty("Prefer this segment before previous", Default = false)]
    public bool PreferBeforePrevious
    {
        get => m_preferBeforePrevious;
        // Defaults to false, so a new segment does not take precedence over earlier segments.
        set => UpdateProperty(ref m_preferBeforePrevious, value);
    }
}
