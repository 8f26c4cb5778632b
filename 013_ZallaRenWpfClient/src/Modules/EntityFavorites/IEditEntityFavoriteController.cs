/*
 * Opens the favorite editing dialog for a set of entities, a repository id and a location id.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	public interface IEditEntityFavoriteController {
		void ShowDialog(IReadOnlyCollection<String> entities, String repositoryId, String locationId);
	}
}
