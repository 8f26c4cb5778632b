/*
 * Immutable record that bundles channel properties with a calculation result, an optional maturity
 * and rate type, and error text.
 */
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    public sealed record CalculationPackage(YieldCurveChannelProperties Properties, ChannelCalculationResult Result, double Maturity = 0.0d, YieldRateType YieldRate = default, string ErrorMessage = null)
    {
        /// <summary>
        /// The two-argument form copies the result's error message, so HasErrors reflects the
        /// result; maturity is zero and the rate type is default.
        /// </summary>
        public CalculationPackage(YieldCurveChannelProperties properties, ChannelCalculationResult result)
            : this(properties, result, 0.0, default, result.ErrorMessage)
        {
        }
        
        public bool HasErrors => !string.IsNullOrEmpty(ErrorMessage);
    }
}
