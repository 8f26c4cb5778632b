namespace ZallaRen.WpfClient.Controls
{
	/// <summary>
	/// The web browser hosted from Windows Forms in the add-ins' windows.
	/// </summary>
	public static class FormsWebBrowser
	{
		/// <summary>
		/// Set from the error settings (FormsWebBrowserFallbackMode) when the add-in starts.
		/// </summary>
		public static bool IsInFallbackMode { get; set; }
	}
}
