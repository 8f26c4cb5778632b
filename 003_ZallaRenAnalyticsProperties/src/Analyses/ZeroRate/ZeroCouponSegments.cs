using System.Collections.ObjectModel;

namespace ZallaRen.AnalyticsProperties.Analyses.ZeroRate;

public partial class ZeroCouponSegments : PropertyChangedBase
{
    ///<summary>
    /// Collection of segments to properties on.
    /// </summary>
    [ManuscriptChannelsProperty]
    public ObservableCollection<ZeroCouponSegment> Segments { get; } = new();
}
