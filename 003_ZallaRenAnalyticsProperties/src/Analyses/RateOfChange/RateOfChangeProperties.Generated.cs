/*
 * Declares an empty rate-of-change property class that adds nothing to PropertyChangedBase.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.RateOfChange
{
    public class RateOfChangeProperties : global::ZallaRen.AnalyticsProperties.PropertyChangedBase
    {
    }
}
