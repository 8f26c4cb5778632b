/*
 * Keeps the recent search phrases in the settings repository, loading them on each read and
 * rewriting the whole stored list on each add.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Settings2;

namespace ZallaRen.RecentSearches
{
	/// <summary>
	/// The recent search phrases, latest first, each once; the oldest go beyond the last
	/// <see cref="MaxPhrases"/>.
	/// </summary>
	public sealed class RecentSearchPhraseSettingsManager : IRecentSearchPhraseSettingsManager
	{
		public const int MaxPhrases = 20;

		private readonly ISettingsRepository m_settings;

		public RecentSearchPhraseSettingsManager(ISettingsRepository settings)
		{
			m_settings = settings;
		}

		public async Task<IEnumerable<string>> GetRecentSearches()
		{
			var settings = await m_settings.Load<IRecentSearchPhraseSettings>().ConfigureAwait(false);
			// ToList copies the phrases, so the caller gets a snapshot that later adds do not
			// change.
			return settings.SearchPhrases.ToList();
		}

		public async Task AddSearchTerm(string search)
		{
			// Blank input is ignored. Other input is trimmed before comparison, so " abc " and
			// "abc" count as one phrase.
			if (string.IsNullOrWhiteSpace(search))
				return;
			search = search.Trim();
			var settings = (RecentSearchPhraseSettings)await m_settings.Load<IRecentSearchPhraseSettings>().ConfigureAwait(false);
			// Comparison is case-sensitive. For example, adding "a" to [b, a, c] gives [a, b, c],
			// and adding a new phrase to a full list of 20 drops the oldest.
			settings.SearchPhrases = settings.SearchPhrases.Where(phrase => phrase != search).Prepend(search).Take(MaxPhrases).ToArray();
			await m_settings.Save<IRecentSearchPhraseSettings>(settings).ConfigureAwait(false);
		}
	}
}
