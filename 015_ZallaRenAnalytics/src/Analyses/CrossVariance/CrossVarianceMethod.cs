namespace ZallaRen.Analytics.Analyses.CrossVariance
{
	/// <summary>
	/// Provide cross-variance method enumeration values.
	/// </summary>
	public enum CrossVarianceMethod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Covariance
        /// </summary>
        Covariance,

        /// <summary>
        /// Correlation
        /// </summary>
        Correlation,

        /// <summary>
        /// Regression slope
        /// </summary>
        RegressionSlope
    }
}
