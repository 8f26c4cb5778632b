/*
 * Empty class deriving from PropertyChangedBase; it declares no members.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Detrend
{
    using ZallaRen.AnalyticsProperties;


    public class DetrendProperties : PropertyChangedBase
    {
    }
}
