#nullable enable

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
	/// <summary>
	/// What happens when a watchlist item is alerted: the choices of the item's alert settings
	/// (start page, Windows notification, a program to run, e-mail). For Python and R the program
	/// path is the script and the interpreter is the chosen installation's.
	/// </summary>
	public sealed record WatchlistAlertActions
	{
		public bool ShowOnStartPage { get; init; }
		public bool WindowsNotification { get; init; }
		public bool ExecuteProgram { get; init; }
		public WatchListAlertActionExecutableType ExecutableType { get; init; }
		public string? InterpreterPath { get; init; }
		public string? ExecuteProgramPath { get; init; }
		public string? ExecuteProgramCommand { get; init; }
		public string? ExecuteProgramWorkingDirectory { get; init; }
		public bool SendEmail { get; init; }
	}

	/// <summary>
	/// A Python or R installation found in the registry, offered as the interpreter of an alert
	/// program.
	/// </summary>
	public sealed record WatchlistAlertActionsRegistryInformation(string DisplayName, string ExecutablePath)
	{
		public override string ToString() => DisplayName;
	}
}
