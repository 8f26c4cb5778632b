/*
 * Values are set explicitly: None is zero, Endogenous two, Exogenous three, Default four.
 */
namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
    public enum UsageType
    {
        None = 0,
        Endogenous = 2,
        Exogenous = 3,
        Default = 4
    }
}
