/*
 * Declares slice period and observation count usage choices; Year and Before are the defaults, and
 * Quarter follows QuarterLegacy at position 5.
 */
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Slice
{
    public enum SlicePeriod
    {
        Year,

        QuarterLegacy,

        Month,

        Custom,

        CustomPointsInTime,

        Quarter,

        FromSeries
    }

    public enum ObservationsCountUseType
    {
        Before,

        After,

        Around
    }
}
