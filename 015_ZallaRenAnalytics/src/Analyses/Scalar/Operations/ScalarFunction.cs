namespace ZallaRen.Analytics.Analyses.Scalar.Operations
{
	/// <summary>
	/// Denote scalar function method enumeration values.
	/// </summary>
	public enum ScalarFunction
    {
        /// <summary>
        /// Information is not provided
        /// </summary>
        None,

        /// <summary>
        /// The close value of a series 
        /// </summary>
        Close,

        /// <summary>
        /// The highest close value of all the series
        /// </summary>
        High,

        /// <summary>
        /// The lowest close value of all the series
        /// </summary>
        Low,

        /// <summary>
        /// The average close value of all series
        /// </summary>
        Mean,

        /// <summary>
        /// Picks the median close value of all series
        /// </summary>
        Median,

        /// <summary>
        /// The open value of a series 
        /// </summary>
        Open,

        /// <summary>
        /// Performance values measured from the start of the current year, quarter, month or week,
        /// from a specific date, or over a number of periods back.
        /// </summary>
        PerformanceYearToDate,

        PerformanceQuarterToDate,

        PerformanceMonthToDate,

        PerformanceWeekToDate,

        PerformanceSpecificDate,

        PerformanceYearBack,

        PerformanceQuartersBack,

        PerformanceMonthsBack,

        PerformanceWeeksBack,

        /// <summary>
        /// The standard deviation of all series
        /// </summary>
        StandardDeviation,

        /// <summary>
        /// Value at a given point; the member has no documentation.
        /// </summary>
        ValueAt,

        /// <summary>
        /// The close value of all series in a group
        /// </summary>
        Last,

        /// <summary>
        /// A specified percentile value
        /// </summary>
        Percentile,

        /// <summary>
        /// The average of the upper percentile series
        /// </summary>
        UpperPercentileMean,

        /// <summary>
        /// The average of the lower percentile series
        /// </summary>
        LowerPercentileMean,

        /// <summary>
        /// Calculate the rate of change since a specified date
        /// </summary>
        RateOfChangeSince,

        /// <summary>
        /// Calculate the proercentage proportion of the input series 
        /// </summary>
        PercentageProportion,
        
        /// <summary>
        /// The last common date on the series comparison 
        /// </summary>
        LastCommon,

        /// <summary>
        /// The last non-forecast date of the series
        /// </summary>
        LastNonForecast,

        /// <summary>
        /// Value counted back from the last observation; the member has no documentation.
        /// </summary>
        NthLastValue,
        
        /// <summary>
        /// Calculate the mean of the series but trim a percentile of the result both sides
        /// </summary>
        TrimPercentileMean,

        /// <summary>
        /// Standardize the values of a series
        /// </summary>
        Standardize
    }
}
