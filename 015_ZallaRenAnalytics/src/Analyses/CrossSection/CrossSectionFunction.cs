namespace ZallaRen.Analytics.Analyses.CrossSection
{
	/// <summary>
	/// Provide cross-section function enumeration values.
	/// </summary>
	public enum CrossSectionFunction
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// The series with highest close value
        /// </summary>
        High,

        /// <summary>
        /// The series with lowest close value
        /// </summary>
        Low,

        /// <summary>
        /// The arithmetic average of all series
        /// </summary>
        Mean,

        /// <summary>
        /// The median of all series
        /// </summary>
        Median,

        /// <summary>
        /// The standard deviation of all series
        /// </summary>
        StandardDeviation,

        /// <summary>
        /// The sum of all series
        /// </summary>
        Sum,

        /// <summary>
        /// The product of all series
        /// </summary>
        Product,

        /// <summary>
        /// A specified percentile value
        /// </summary>
        Percentile,

        /// <summary>
        /// The number of valid series values (not missing or NaN).
        /// </summary>
        CountValid,

        /// <summary>
        /// The number of series.
        /// </summary>
        Count,
        
        /// <summary>
        /// The average correlation between all series pairs.
        /// </summary>
        AverageCorrelation,

        /// <summary>
        /// The average absolute correlation between all series pairs.
        /// </summary>
        AverageAbsoluteCorrelation,

        /// <summary>
        /// The average of the lower percentile series.
        /// </summary>
        LowerPercentileMean,

        /// <summary>
        /// The average of the upper percentile series.
        /// </summary>
        UpperPercentileMean
    }
}
