using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.WpfClient.Controls.ColorPickerControl;

/// <summary>
/// A colour that the favourites offer: the stored favourite brush it stands for.
/// </summary>
public sealed class ColorViewModel
{
	public ColorViewModel(FavoriteBrush brush)
	{
		Brush = brush;
	}

	public FavoriteBrush Brush { get; }
}
