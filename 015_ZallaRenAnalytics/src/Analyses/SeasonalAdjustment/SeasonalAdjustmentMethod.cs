namespace ZallaRen.Analytics.Analyses.SeasonalAdjustment
{
	/// <summary>
	/// Provide seasonal adjustment method enumeration values.
	/// </summary>
	public enum SeasonalAdjustmentMethod
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// Multiplicative
        /// </summary>
        Multiplicative,

        /// <summary>
        /// Additive
        /// </summary>
        Additive
    }
}
