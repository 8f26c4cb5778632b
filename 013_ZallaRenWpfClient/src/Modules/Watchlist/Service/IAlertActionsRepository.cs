/*
 * Asynchronous store of WatchlistAlertActions keyed by string id. LoadActions may yield null, and
 * AnyActions and CleanActions take no id.
 */
#nullable enable

using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
	public interface IAlertActionsRepository
	{
		Task<bool> AnyActions();
		Task<WatchlistAlertActions?> LoadActions( string id );
		Task SaveActions( string id, WatchlistAlertActions action );
		Task RemoveActions( string id );
		Task CleanActions();
	}
}
