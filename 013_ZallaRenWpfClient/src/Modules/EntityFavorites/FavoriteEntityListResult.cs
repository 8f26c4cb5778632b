using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	/// <summary>
	/// What IEntityFavoriteSeriesListLoader.LoadGroups gives: the favourites' entities in the
	/// order asked for, and the favourites whose entity was not found.
	/// </summary>
	public sealed record FavoriteEntityListResult(IReadOnlyList<IEntity> Entities, IReadOnlyList<EntityFavorite> NotFound);
}
