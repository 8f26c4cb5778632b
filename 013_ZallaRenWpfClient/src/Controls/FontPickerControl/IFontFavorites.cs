/*
 * Lists favourite font families and accepts new ones through AddFont.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Controls.FontPickerControl;

public interface IFontFavorites
{
	IEnumerable<FontFamily> Favorites { get; }
	void AddFont(FontFamily fontFamily);
}
