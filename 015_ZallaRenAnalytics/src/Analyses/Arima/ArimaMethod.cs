namespace ZallaRen.Analytics.Analyses.Arima
{
	/// <summary>
	/// Provide arima filtering method enumeration values.
	/// </summary>
	public enum ArimaMethod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Gaussian
        /// </summary>
        Gaussian,

        /// <summary>
        /// Laplacian
        /// </summary>
        Laplacian
    }
}
