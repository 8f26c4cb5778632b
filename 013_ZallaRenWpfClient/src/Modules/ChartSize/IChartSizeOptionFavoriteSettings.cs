/*
 * Stored chart size favorites, plus a flag that records whether default favorites were imported.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.ChartSize {
	public interface IChartSizeOptionFavoriteSettings {
		IList<ChartSizeOptionsFavorite> Options { get; }
		bool HasImportedDefaultFavorites { get; set; }
	}
}
