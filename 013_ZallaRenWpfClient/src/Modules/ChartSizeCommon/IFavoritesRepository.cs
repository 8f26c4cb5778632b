/*
 * Loads the favorites locations asynchronously, with the location type left generic.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.ChartSizeCommon {
	public interface IFavoritesRepository<TLocation> {
		Task<IEnumerable<TLocation>> LoadFavoriteLocations();
	}
}
