namespace ZallaRen.Analytics.Analyses.Regression
{
	/// <summary>
	/// Provide regression diff calculation method enumeration values.
	/// </summary>
	public enum RegressionDiffCalculationMethod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Legacy
        /// </summary>
        Legacy,

        /// <summary>
        /// Aggregated
        /// </summary>
        Aggregated
    }
}
