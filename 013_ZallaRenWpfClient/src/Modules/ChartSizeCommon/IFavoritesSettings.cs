/*
 * Settings that hold favorites by name twice, as raw and as transformed values, matching Add on a
 * location, plus a read-only flag.
 */
using ZallaRen.Settings2;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.ChartSizeCommon {
	public interface IFavoritesSettings<TValue> : ISettings{

		IDictionary<string, TValue> Favorites { get; }
		IDictionary<string, TValue> TransformedFavorites { get; }

		bool IsReadOnly { get; }
	}
}
