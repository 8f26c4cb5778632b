/*
 * Standalone container of segments; the channels attribute lets PropertyChangeListener follow
 * adds, removals and replacements and name each segment by its ChannelId.
 */
namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    using System.Collections.ObjectModel;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    public class ZeroCouponSegments : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public ObservableCollection<ZeroCouponSegment> Segments { get; } = new ObservableCollection<ZeroCouponSegment>();
    }
}
