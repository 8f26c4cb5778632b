/*
 * Exposes yield curve output as its latest evaluation date, held as a string, plus its properties.
 */
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    public interface IYieldCurveOutputData
    {
        string LatestDateEvaluation { get; }
        YieldCurveProperties Properties { get; }
    }
}
