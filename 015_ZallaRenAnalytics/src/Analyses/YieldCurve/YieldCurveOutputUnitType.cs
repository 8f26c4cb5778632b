/*
 * Output units, rate or discount factors; Rate is the default zero.
 */
namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    public enum YieldCurveOutputUnitType
    {
        Rate,
        DiscountFactors
    }
}
