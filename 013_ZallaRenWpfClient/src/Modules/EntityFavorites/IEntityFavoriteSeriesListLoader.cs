/*
 * Loads favorites into grouped series list results asynchronously; flags choose sorting, raw list
 * output and whether highlights may load asynchronously, and the token cancels the load.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	public interface IEntityFavoriteSeriesListLoader {
		Task<FavoriteEntityListResult> LoadGroups(IReadOnlyList<EntityFavorite> favorites, Boolean isSorted, Boolean rawList, Boolean canLoadHighlightsAsync, System.Threading.CancellationToken cancellationToken);
	}
}
