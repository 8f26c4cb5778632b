/*
 * Declares performance method and change period choices; in both enums None is the first member,
 * so it is the zero and default value.
 */
using ZallaRen.Common;
using ZallaRen.Common.Utilities;

namespace ZallaRen.AnalyticsProperties.Analyses.Performance
{
    public enum PerformanceMethod
    {
        None,

        Value,

        Percentage,

        Logarithmic,

        AnnualRate
    }

    public enum ChangePeriod
    {
        None,

        YearToDate,

        QuarterToDate,

        MonthToDate,

        WeekToDate,

        YearsBack,

        QuartersBack,

        MonthsBack,

        WeeksBack,

        SpecificDate
    }
}
