using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries
{
    /// <summary>
    /// Description of MyCalculatedSeriesProperties.
    /// </summary>
    public class MyCalculatedSeriesProperties : PropertyChangedBase
    {
    }
}
