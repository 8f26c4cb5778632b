namespace Belnetor.MainApp.Activities;

/// <summary>
/// Defines constants for names of actions that can be invoked by a navigation MRI
/// </summary>
public static class WellKnownMriActionNames
{
	/// <summary>
	/// These values appear in navigation MRIs, so renaming one breaks links that already use it.
	/// </summary>
	public const string BrowseToTreeLocation = "browse";
	public const string Search = "search";
	public const string OpenSeries = "series";
	public const string ReleaseDetails = "release";
	public const string ShowNotifications = "shownotifications";
	public const string Login = "login";
}
