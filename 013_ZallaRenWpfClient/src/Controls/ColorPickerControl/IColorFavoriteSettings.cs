/*
 * Colour favourite settings: ratings keyed by string, pinned entries, favourite brushes, and the
 * last added entry as a string and as a settable brush.
 */
using System.Collections.Generic;

using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.WpfClient.Controls.ColorPickerControl;

public interface IColorFavoriteSettings
{
	IDictionary<string, int> RatedColorFavorites { get; }
	IList<string> PinnedFavorites { get; }
	IList<FavoriteBrush> FavoriteBrushes { get; }
	string LastAdded { get; }
	FavoriteBrush LastAddedBrush { get; set; }
}
