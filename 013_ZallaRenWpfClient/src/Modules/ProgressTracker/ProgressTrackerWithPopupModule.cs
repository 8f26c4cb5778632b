namespace ZallaRen.WpfClient.Modules.ProgressTracker
{
	/// <summary>
	/// The progress tracker module that the add-ins name in place of <see cref="ProgressTrackerModule"/>:
	/// the same view and controller.
	/// </summary>
	public sealed class ProgressTrackerWithPopupModule : ProgressTrackerModule
	{
	}
}
