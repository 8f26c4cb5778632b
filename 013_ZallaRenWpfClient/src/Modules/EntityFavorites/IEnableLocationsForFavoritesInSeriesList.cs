/*
 * Flag that tells whether favorite locations are enabled in the series list.
 */
namespace ZallaRen.WpfClient.Modules.EntityFavorites {
	public interface IEnableLocationsForFavoritesInSeriesList {
		bool IsEnabled { get; }
	}
}
