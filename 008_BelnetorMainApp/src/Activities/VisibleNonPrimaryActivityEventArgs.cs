/*
 * Event data holding one activity name string, fixed at construction.
 */
namespace Belnetor.MainApp.Activities;

public sealed class VisibleNonPrimaryActivityEventArgs : EventArgs
{
	public VisibleNonPrimaryActivityEventArgs(string activity)
	{
		Activity = activity;
	}

	public string Activity { get; }
}
