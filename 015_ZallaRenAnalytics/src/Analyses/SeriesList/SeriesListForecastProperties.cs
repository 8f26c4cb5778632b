namespace ZallaRen.Analytics.Analyses.SeriesList
{
	/// <summary>
	/// Provide forecast method enumeration values.
	/// </summary>
	public enum ForecastValueMethod
    {
        /// <summary>
        /// Fixed value for each forecasted period.
        /// </summary>
        AbsoluteValue,

        /// <summary>
        /// Change value for each forecasted period.
        /// </summary>
        AbsoluteChange,

        /// <summary>
        /// Percentage change for each forecasted period.
        /// </summary>
        RelativeChange
    }

	/// <summary>
	/// Provide forecast date method enumeration values.
	/// </summary>
	public enum ForecastDateMethod
    {
        /// <summary>
        /// Forecast from a specific date.
        /// </summary>
        PointInTime,

        /// <summary>
        /// Forecast from a specific number of years.
        /// </summary>
        RelativeYearly,

        /// <summary>
        /// Forecast from a specific number of quarters.
        /// </summary>
        RelativeQuarterly,

        /// <summary>
        /// Forecast from a specific number of months.
        /// </summary>
        RelativeMonthly,

        /// <summary>
        /// Forecast from a specific number of weeks.
        /// </summary>
        RelativeWeekly
    }
}
