/*
 * Declares series definition and usage type choices; UsageType numbers are explicit, and no member
 * has the value 1.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{
    public enum VectorAutoregressionSeriesDefinitionType
    {
        Channel,

        Intercept,

        LinearTrend
    }

    public enum UsageType
    {
        None = 0,

        Endogenous = 2,

        Exogenous = 3,

        Default = 4
    }
}
