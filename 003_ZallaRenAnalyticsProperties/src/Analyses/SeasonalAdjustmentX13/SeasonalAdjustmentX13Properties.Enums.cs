/*
 * Declares X13 seasonal adjustment series type and method choices; Auto and None are the zero
 * defaults.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13
{
    public enum SeasonalAdjustmentSeriesType
    {
        Auto,

        Flow,

        Stock,
    }

    public enum SeasonalAdjustmentX13Method
    {
        None,

        X11,

        SEATS,

        Auto
    }
}
