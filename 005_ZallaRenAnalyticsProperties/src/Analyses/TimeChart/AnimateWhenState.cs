namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	/// <summary>
	/// Defines available states for animate when
	/// </summary>
	public enum AnimateWhenState
	{
		/// <summary>
		/// Animate after previous
		/// </summary>
		AfterPrevious,

		/// <summary>
		/// Animate with previous
		/// </summary>
		WithPrevious,

		/// <summary>
		/// Never animate
		/// </summary>
		Never
	}
}
