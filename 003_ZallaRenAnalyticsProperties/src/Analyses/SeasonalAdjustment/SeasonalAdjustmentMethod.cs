/*
 * Declares seasonal adjustment methods; None, at zero, is the default value.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment
{
    public enum SeasonalAdjustmentMethod
    {
        None,

        Multiplicative,

        Additive,
    }
}
