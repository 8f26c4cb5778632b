/*
 * Maturity setting, automatic or custom period; Automatic is the default zero.
 */
namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    public enum ZeroCouponMaturitySettingType
    {
        Automatic,
        CustomPeriod
    }
}
