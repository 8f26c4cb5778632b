namespace ZallaRen.Analytics.Analyses.SeriesList
{
	/// <summary>
	/// Provide partial periods to lower method enumeration values.
	/// </summary>
	public enum PartialPeriodsToLowerMethod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Automatic
        /// </summary>
        Auto,

        /// <summary>
        /// Repeat last value
        /// </summary>
        RepeatLastValue,

        /// <summary>
        /// Flow current sum
        /// </summary>
        FlowCurrentSum,

        /// <summary>
        /// Past rate of change
        /// </summary>
        PastRateOfChange,

        /// <summary>
        /// Zero
        /// </summary>
        Zero
    }
}
