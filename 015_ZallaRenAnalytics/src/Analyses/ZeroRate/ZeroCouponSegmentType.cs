/*
 * Segment kinds; None is zero and so the default value.
 */
namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    public enum ZeroCouponSegmentType
    {
        None,
        FraImm,
        Interest,
        Swap
    }
}
