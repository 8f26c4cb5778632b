using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ZallaRen.Settings2;

namespace ZallaRen.WpfClient.Controls.FontPickerControl;

/// <summary>
/// The font favourites that the charts offer, from the stored font favourite settings: the font
/// added last, then the most used, as many as are shown. A font added counts once more, and the
/// least used fall out of the stored ones beyond their maximum.
/// </summary>
public sealed class FontFavorites : IFontFavorites
{
	private readonly ISettingsRepository m_settingsRepository;
	private IFontFavoriteSettings? m_settings;

	public FontFavorites(ISettingsRepository settingsRepository)
	{
		m_settingsRepository = settingsRepository;
	}

	/// <summary>
	/// Read on first use: every program's charts take the favourites, the program that shows a
	/// font picker registers their settings.
	/// </summary>
	private IFontFavoriteSettings Settings => m_settings ??= m_settingsRepository.Load<IFontFavoriteSettings>().Result;

	public IEnumerable<FontFamily> Favorites => Settings.RatedFontFavorites
		.OrderByDescending(r => r.Key == Settings.LastAdded).ThenByDescending(r => r.Value)
		.Take(Settings.MaximumNumberOfDisplayedFavorites)
		.Select(r => new FontFamily(r.Key))
		.ToList();

	public void AddFont(FontFamily fontFamily)
	{
		var settings = Settings;
		var ratings = settings.RatedFontFavorites;
		ratings[fontFamily.Source] = ratings.TryGetValue(fontFamily.Source, out var count) ? count + 1 : 1;
		foreach (var name in ratings.Where(r => r.Key != fontFamily.Source).OrderBy(r => r.Value)
			.Take(ratings.Count - settings.MaximumNumberOfFavorites).Select(r => r.Key).ToList())
			ratings.Remove(name);
		settings.LastAdded = fontFamily.Source;
		m_settings = m_settingsRepository.Save(settings).Result;
	}
}
