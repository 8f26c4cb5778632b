namespace ZallaRen.Analytics.Analyses.Performance
{
	/// <summary>
	/// Provide performance change period enumeration values.
	/// </summary>
	public enum ChangePeriod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Year to date
        /// </summary>
        YearToDate,

        /// <summary>
        /// Quarter to date
        /// </summary>
        QuarterToDate,

        /// <summary>
        /// Month to date
        /// </summary>
        MonthToDate,

        /// <summary>
        /// Week to date
        /// </summary>
        WeekToDate,

        /// <summary>
        /// Years back
        /// </summary>
        YearsBack,

        /// <summary>
        /// Quarters back
        /// </summary>
        QuartersBack,

        /// <summary>
        /// Months back
        /// </summary>
        MonthsBack,

        /// <summary>
        /// Weeks back
        /// </summary>
        WeeksBack,

        /// <summary>
        /// Specific date
        /// </summary>
        SpecificDate
    }
    
	/// <summary>
	/// Provide performance method enumeration values.
	/// </summary>
	public enum PerformanceMethod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Value
        /// </summary>
        Value,

        /// <summary>
        /// Percentage
        /// </summary>
        Percentage,

        /// <summary>
        /// Logarithmic
        /// </summary>
        Logarithmic,

        /// <summary>
        /// Annual rate
        /// </summary>
        AnnualRate
    }
}
