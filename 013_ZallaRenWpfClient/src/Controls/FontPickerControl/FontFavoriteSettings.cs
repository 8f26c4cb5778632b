using System.Collections.Generic;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Controls.FontPickerControl;

/// <summary>
/// The stored font favourites of a program: a use counter per font name, the last font added,
/// and how many are kept and shown.
/// </summary>
public class FontFavoriteSettings : SettingsBase, IFontFavoriteSettings
{
	[Setting(10)]
	public int MaximumNumberOfFavorites
	{
		get => GetValue<int>();
		set => SetValue(value);
	}

	[Setting(5)]
	public int MaximumNumberOfDisplayedFavorites
	{
		get => GetValue<int>();
		set => SetValue(value);
	}

	[Setting(0)]
	public IDictionary<string, int> RatedFontFavorites => GetValue<IDictionary<string, int>>();

	[Setting("")]
	public string LastAdded
	{
		get => GetValue<string>();
		set => SetValue(value);
	}
}
