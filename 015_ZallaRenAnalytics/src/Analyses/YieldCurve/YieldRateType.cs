/*
 * Effective or simple rate; Effective is zero, the default value.
 */
namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    public enum YieldRateType
    {
        Effective,
        Simple
    }
}
