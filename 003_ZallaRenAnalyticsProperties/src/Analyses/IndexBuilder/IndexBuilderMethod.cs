/*
 * Declares index and aggregate building methods; None is first and zero, so
 * default(IndexBuilderMethod) is None.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.IndexBuilder
{
    public enum IndexBuilderMethod
    {
        None,

        IndexConstantWeights,

        IndexSeriesWeights,

        IndexMarketCapWeights,

        IndexPriceWeights,

        IndexCustomWeights,

        IndexCustomUnits,

        AggregateSeriesWeights,

        AggregateCustomWeights,

        AggregateDivision
    }
}
