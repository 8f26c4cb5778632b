using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZallaRen.Collections;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Controls.FontPickerControl;

/// <summary>
/// The stored font favourites of a program: a use counter per font name, the last font added,
/// and how many are kept and shown.
/// </summary>
public class FontFavoriteSettings : SettingsBase, IFontFavoriteSettings, ISettings
{
	private Dictionary<string, int>? m_ratings;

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

	/// <summary>
	/// The use counts, stored as "count:name" texts: the settings keep plain values, so the counts
	/// that callers change are written into the values that the settings repository saves.
	/// </summary>
	public IDictionary<string, int> RatedFontFavorites => m_ratings ??= (StoredRatings ?? Array.Empty<string>())
		.Select(r => r.Split(':', 2)).ToDictionary(r => r[1], r => int.Parse(r[0], CultureInfo.InvariantCulture));

	[Setting]
	private string[]? StoredRatings => GetValue<string[]?>();

	IImmutableMap<string, object> ISettings.Values => m_ratings == null ? Values
		: Values.AddOrReplace(nameof(StoredRatings), m_ratings.Select(r => FormattableString.Invariant($"{r.Value}:{r.Key}")).ToArray());

	[Setting("")]
	public string LastAdded
	{
		get => GetValue<string>();
		set => SetValue(value);
	}
}
