/*
 * Series definition kinds; Channel is zero, the default value.
 */
namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
    public enum VectorAutoregressionSeriesDefinitionType
    {
        Channel,
        Intercept,
        LinearTrend
    }
}
