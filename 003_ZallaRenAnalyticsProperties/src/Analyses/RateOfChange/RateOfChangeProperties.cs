/*
 * Declares rate of change method and mode choices; the method defaults to None and the mode to
 * FixedPeriod, their first members.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.RateOfChange
{
    public enum RateOfChangeMethod
    {
        None,

        ChangeOverPeriodValue,

        ChangeOverPeriodPercentage,

        AnnualRateValue,

        AnnualRatePercentage,

        LogChangeOverPeriod
    }

    public enum RateOfChangeMode
    {
        FixedPeriod,

        CalendarDate
    }
}
