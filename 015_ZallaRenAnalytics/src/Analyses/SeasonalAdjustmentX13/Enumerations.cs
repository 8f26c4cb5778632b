namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
	/// <summary>
	/// Provide seasonal adjustment X13 series type enumeration values.
	/// </summary>
	public enum SeasonalAdjustmentSeriesType
    {
        /// <summary>
        /// Auto
        /// </summary>
        Auto,

        /// <summary>
        /// Flow
        /// </summary>
        Flow,

        /// <summary>
        /// Stock
        /// </summary>
        Stock
    }

	/// <summary>
	/// Provide seasonal adjustment X13 method enumeration values.
	/// </summary>
	public enum SeasonalAdjustmentX13Method
    {
        /// <summary>
        /// None
        /// </summary>
        None,

        /// <summary>
        /// X11
        /// </summary>
        X11,

        /// <summary>
        /// SEATS
        /// </summary>
        SEATS,

        /// <summary>
        /// Auto
        /// </summary>
        Auto
    }
}
