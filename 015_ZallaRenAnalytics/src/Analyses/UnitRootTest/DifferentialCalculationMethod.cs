/*
 * Differencing order: none, first or second; None is the default zero.
 */
namespace ZallaRen.Analytics.Analyses.UnitRootTest
{
    public enum DifferentialCalculationMethod
    {
        None,
        FirstOrder,
        SecondOrder
    }
}
