/*
 * Font favourite settings: caps on stored and displayed favourites, ratings keyed by font string,
 * and the last added entry.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Controls.FontPickerControl;

public interface IFontFavoriteSettings
{
	int MaximumNumberOfFavorites { get; set; }

	int MaximumNumberOfDisplayedFavorites { get; set; }

	IDictionary<string, int> RatedFontFavorites { get; }

	string LastAdded { get; set; }
}
