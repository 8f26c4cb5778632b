namespace ZallaRen.AnalyticsProperties.Analyses.Common
{
	/// <summary>
	/// Text mode for text property
	/// </summary>
	public enum TextMode
	{
		/// <summary>
		/// Use the default text from template
		/// </summary>
		Default,

		/// <summary>
		/// Use custom text
		/// </summary>
		Custom,
		/// <summary>
		/// Do not show
		/// </summary>
		None,

		/// <summary>
		/// Use logo instead of text
		/// </summary>
		Logo
	}
}
