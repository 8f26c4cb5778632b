/*
 * Holds yield curve model settings as a get-only observable collection, which the property store
 * maps one setting per channel.
 */
using System.Collections.ObjectModel;

namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{
    /// <summary>
    /// Settings for multiple yield curve calculation
    /// </summary>
    public partial class YieldCurveModelSettings : PropertyChangedBase
    {
        [ManuscriptChannelsProperty]
        public new ObservableCollection<YieldCurveModelSetting> Settings { get; } = new ObservableCollection<YieldCurveModelSetting>();

    }
}
