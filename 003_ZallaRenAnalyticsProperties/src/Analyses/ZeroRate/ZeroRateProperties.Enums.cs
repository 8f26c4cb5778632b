/*
 * Declares zero-coupon segment and maturity setting choices; None and Automatic are the zero
 * defaults.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.ZeroRate
{
    public enum ZeroCouponSegmentType
    {
        None,

        FraImm,

        Interest,

        Swap
    }

    public enum ZeroCouponMaturitySettingType
    {
        Automatic,

        CustomPeriod
    }
}
