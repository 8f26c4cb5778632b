namespace ZallaRen.Analytics.Analyses.Aggregate
{
	/// <summary>
	/// Provide aggregate period enumeration values.
	/// </summary>
	public enum AggregatePeriod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// All
        /// </summary>
        All,

        /// <summary>
        /// Period
        /// </summary>
        Period
    }
}
