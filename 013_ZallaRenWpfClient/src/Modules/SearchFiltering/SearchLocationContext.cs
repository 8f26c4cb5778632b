using System.Threading;

namespace ZallaRen.WpfClient.Modules.SearchFiltering
{
	/// <summary>
	/// The screen a search runs in (the Search activity, the Analytics activity's search panel, ...),
	/// set by that screen around its search and read by the result processing in the same flow.
	/// </summary>
	public static class SearchLocationContext
	{
		public static AsyncLocal<string?> Location { get; } = new();
	}
}
