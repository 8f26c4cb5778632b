namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
	/// <summary>
	/// Item type
	/// </summary>
	public enum BinderItemType
	{
		/// <summary>
		/// Folder
		/// </summary>
		Folder,

		/// <summary>
		/// Pages
		/// </summary>
		Page,

		/// <summary>
		/// Presentations
		/// </summary>
		Presentation
	}
}
