using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.GenericTimeSeries;
using ZallaRen.Common.Extensions;
using ZallaRen.Manuscript;
using ZallaRen.Values;

namespace ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries
{
    /// <summary>
    /// Description of MyCalculatedSeriesProperties.
    /// </summary>
    public class MyCalculatedSeriesProperties : PropertyChangedBase
    {
    }
}
