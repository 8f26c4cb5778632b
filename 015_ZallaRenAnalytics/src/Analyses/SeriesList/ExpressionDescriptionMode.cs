namespace ZallaRen.Analytics.Analyses.SeriesList
{
	/// <summary>
	/// Provide expression description mode enumeration values.
	/// </summary>
	public enum ExpressionDescriptionMode
    {
        /// <summary>
        /// Auto.
        /// </summary>
        Auto,

        /// <summary>
        /// Expression.
        /// </summary>
        Expression,

        /// <summary>
        /// Custom.
        /// </summary>
        Custom,

        /// <summary>
        /// Entity.
        /// </summary>
        Entity
    }
}
