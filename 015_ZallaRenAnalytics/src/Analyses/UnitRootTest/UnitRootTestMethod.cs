/*
 * Unit root test choice; None is zero and AugmentedDickeyFuller is one.
 */
namespace ZallaRen.Analytics.Analyses.UnitRootTest
{
    public enum UnitRootTestMethod
    {
        None,
        AugmentedDickeyFuller
    }
}
