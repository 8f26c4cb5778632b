/*
 * Declares yield rate calculation, rate type and output unit choices; Spot, Effective and Rate are
 * the zero defaults.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{
    public enum YieldRateCalculationType
    {
        Spot,

        Forward,

        ForwardFixed,

        ForwardBetweenInstruments
    }

    public enum YieldRateType
    {
        Effective,

        Simple
    }

    public enum YieldCurveOutputUnitType
    {
        Rate,

        DiscountFactors
    }
}
