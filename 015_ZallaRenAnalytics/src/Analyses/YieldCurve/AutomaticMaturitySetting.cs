/*
 * Plain mutable holder pairing an optional maturity date with a validity flag, a numeric count and
 * a yield rate type.
 */
using System;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    public sealed class AutomaticMaturitySetting
    {
        public DateTime? MaturityDate { get; set; }

        public bool IsValid { get; set; }

        public double Count { get; set; }

        public YieldRateType RateType { get; set; }
    }
}
