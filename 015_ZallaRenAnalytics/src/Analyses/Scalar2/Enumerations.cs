namespace ZallaRen.Analytics.Analyses.Scalar2
{
	/// <summary>
	/// Denote scalar2 missing inputs enumeration values.
	/// </summary>
	public enum MissingInputMode
    {
        /// <summary>
        /// Calculate should fail.
        /// </summary>
        Error,

        /// <summary>
        /// Include missing inputs as a result with a missing tag.
        /// </summary>
        Missing,

        /// <summary>
        /// Exclude the missing inputs from display.
        /// </summary>
        Exclude
    }

    /// <summary>
    /// Denote scalar2 output type enumeration values.
    /// </summary>
    public enum Scalar2OutputType
    {
        /// <summary>
        /// Perform per calculation
        /// </summary>
        PerCalculation,

        /// <summary>
        /// Perform per input
        /// </summary>
        PerInput
    }
}
