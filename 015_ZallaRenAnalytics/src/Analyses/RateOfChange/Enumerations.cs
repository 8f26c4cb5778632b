namespace ZallaRen.Analytics.Analyses.RateOfChange
{
	/// <summary>
	/// Provide rate of change method enumeration values.
	/// </summary>
	public enum RateOfChangeMethod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Change over period value
        /// </summary>
        ChangeOverPeriodValue,

        /// <summary>
        /// Change over period percentage
        /// </summary>
        ChangeOverPeriodPercentage,

        /// <summary>
        /// Annual rate value
        /// </summary>
        AnnualRateValue,

        /// <summary>
        /// Annual rate percentage
        /// </summary>
        AnnualRatePercentage,

        /// <summary>
        /// Log
        /// </summary>
        LogChangeOverPeriod        
    }

	/// <summary>
	/// Provide rate of change mode enumeration values.
	/// </summary>
	public enum RateOfChangeMode
    {
        /// <summary>
        /// Fixed Period
        /// </summary>
        FixedPeriod,

        /// <summary>
        /// Calendar date
        /// </summary>
        CalendarDate        
    }
}
