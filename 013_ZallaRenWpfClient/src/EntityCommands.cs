using System.Windows.Input;

namespace ZallaRen.WpfClient
{
	/// <summary>
	/// Routed commands on entities (series) picked in a browser; the parameter is the picked
	/// entities. ReplaceLast puts them in place of the last series of the open quick view.
	/// </summary>
	public static class EntityCommands
	{
		public static readonly RoutedCommand ReplaceLast = new RoutedUICommand(
			"Replace last",
			"ReplaceLast",
			typeof(EntityCommands));
	}
}
