namespace ZallaRen.AnalyticsProperties.Analyses
{
	/// <summary>
	/// The auto reversed property
	/// </summary>
	public enum IsReversed
	{
		/// <summary>
		/// The Value is Auto
		/// </summary>
		Auto,

		/// <summary>
		/// The value is no
		/// </summary>
		No,

		/// <summary>
		/// The value is yes
		/// </summary>
		Yes
	}
}
