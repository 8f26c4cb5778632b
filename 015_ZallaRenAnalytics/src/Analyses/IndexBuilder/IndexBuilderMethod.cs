namespace ZallaRen.Analytics.Analyses.IndexBuilder
{
	/// <summary>
	/// Provide index builder method enumeration values.
	/// </summary>
	public enum IndexBuilderMethod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Index with fixed constant weights
        /// </summary>
        IndexConstantWeights,

        /// <summary>
        /// Index with weights from series
        /// </summary>
        IndexSeriesWeights,

        /// <summary>
        /// Index with market capitalization weights from series
        /// </summary>
        IndexMarketCapWeights,

        /// <summary>
        /// Index with price weights from series
        /// </summary>
        IndexPriceWeights,

        /// <summary>
        /// Index with custom fixed weights
        /// </summary>
        IndexCustomWeights,

        /// <summary>
        /// Index with weights from series and additional custom unit weights
        /// </summary>
        IndexCustomUnits,

        /// <summary>
        /// Aggregation of the series
        /// </summary>
        AggregateSeriesWeights,

        /// <summary>
        /// Weighted aggregation of the series, using custom weights
        /// </summary>
        AggregateCustomWeights,     
        
        /// <summary>
        /// Divide each series with the first series
        /// </summary>
        AggregateDivision 
    }
}
