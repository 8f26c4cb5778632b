namespace ZallaRen;

/// <summary>
/// enumerates the priorities on which an action is placed on the foreground message queue
/// </summary>
public enum ForegroundPriority
{
	/// <summary>
	/// use very sparingly as this priority can cause delays in the UI if used incorrectly
	/// </summary>
	Highest,
	/// <summary>
	/// standard priority that should be used by most actions
	/// </summary>
	Normal,
	/// <summary>
	/// for actions that are known to block for a longer duration they may execute on background thread with
	/// manual blocks to switch to executing on the foreground thread (using the dispatcher)
	/// </summary>
	Background,
	/// <summary>
	/// with the rendering work, after the pending layout (a refresh of what is shown)
	/// </summary>
	Render,
	/// <summary>
	/// with the user's input: work that the user waits on, ahead of rendering and background work
	/// </summary>
	UserInteraction
}
