/*
 * Rate calculation kinds; Spot is zero and so the default value.
 */
namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    public enum YieldRateCalculationType
    {
        Spot,
        Forward,
        ForwardFixed,
        ForwardBetweenInstruments
    }
}
