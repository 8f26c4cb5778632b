/*
 * Kinds of executable for alert actions, with NotFound as a separate member.
 */
#nullable enable


namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
	public enum WatchListAlertActionExecutableType
	{
		Program,
		Python,
		R,
		NotFound,
	}
}
