/*
 * Favorite dialog state: tree width, last selected location and selected repository, each kept as
 * a string.
 */
using System;

namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	public interface IEditEntityFavoriteState {
		String TreeWidth { get; set; }
		String LastSelectedLocation { get; set; }
		String SelectedRepository { get; set; }
	}
}
