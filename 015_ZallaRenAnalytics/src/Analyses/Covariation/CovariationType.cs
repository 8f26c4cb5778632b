namespace ZallaRen.Analytics.Analyses.Covariation
{
	/// <summary>
	/// Provide covariation type enumeration values.
	/// </summary>
	public enum CovariationType
    {
	    /// <summary>
	    /// None
	    /// </summary>
	    None,

	    /// <summary>
	    /// Standard deviation
	    /// </summary>
	    StandardDeviation,

	    /// <summary>
	    /// Correlation
	    /// </summary>
	    Correlation,

	    /// <summary>
	    /// Covariance
	    /// </summary>
	    Covariance,

	    /// <summary>
	    /// Polynomial regression intercept
	    /// </summary>
	    RegressionIntercept,

	    /// <summary>
	    /// Polynomial regression slope
	    /// </summary>
	    RegressionSlope
	}
}
