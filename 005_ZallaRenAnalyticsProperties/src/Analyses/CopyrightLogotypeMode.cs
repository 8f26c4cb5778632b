namespace ZallaRen.AnalyticsProperties.Analyses
{
	/// <summary>
	/// Copyright logotype mode enumeration
	/// </summary>
	public enum CopyrightLogotypeMode
	{
		/// <summary>
		/// Use Quanovel logotype
		/// </summary>
		Quanovel,
		/// <summary>
		/// Use custom logotype
		/// </summary>
		Custom,
		/// <summary>
		/// Do not show logotype
		/// </summary>
		None,
	}
}
