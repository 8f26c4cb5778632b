namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Defines the corner the logotype is anchored to
	/// </summary>
	public enum LogotypeAnchorPoint
	{
		/// <summary>
		/// Top left corner
		/// </summary>
		TopLeft,

		/// <summary>
		/// Top right corner
		/// </summary>
		TopRight,

		/// <summary>
		/// Bottom left corner
		/// </summary>
		BottomLeft,

		/// <summary>
		/// Bottom right corner
		/// </summary>
		BottomRight
	}
}
