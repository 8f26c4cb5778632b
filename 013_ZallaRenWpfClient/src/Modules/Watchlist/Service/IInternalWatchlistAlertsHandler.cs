/*
 * Commands that maintain watchlist alert items by id: replacing a repository's items from a list,
 * updating or removing one item, and activating.
 */
#nullable enable

using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.Watchlist.Service
{
	public interface IInternalWatchlistAlertsHandler
	{
		Task ReplaceItems( List<string> itemIds, string repositoryId );
		Task UpdateItem( string itemId, string repositoryId );
		void RemoveItem( string itemId );
		void Activate();
	}
}
