/*
 * Colour favourites are held as read-only lists: all favourites, a list without gradients,
 * patterns, and everything. Adding, pinning and unpinning run as tasks, and IsLoading reports
 * loading state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Controls.ColorPickerControl;

public interface IColorFavorites
{
	IReadOnlyList<ColorViewModel> Favorites { get; }

	IReadOnlyList<ColorViewModel> FavoritesNoGradient { get; }

	IReadOnlyList<ColorViewModel> FavoritesPattern { get; }

	IReadOnlyList<ColorViewModel> FavoritesAll { get; }

	Task AddColor(ColorViewModel color);

	Task PinColor(ColorViewModel color);

	Task UnpinColor(ColorViewModel color);

	bool IsLoading { get; }
}

public enum SupportedBrushType
{
	Solid,
	Gradient,
	Pattern,
	GradientOrPattern
}
