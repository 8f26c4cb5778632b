using System.Text;
using ZallaRen.Common.Translations;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Extensions related to <see cref="StringWithTranslation"/>.
/// </summary>
public static class StringWithTranslationExtensions
{
	/// <summary>
	/// Gets a value indicating whether the string is empty or null.
	/// </summary>
	/// <param name="this">The string.</param>
	/// <returns><c>true</c> if the string is empty or null; otherwise <c>false</c>.</returns>
	public static bool IsNullOrEmpty(this StringWithTranslation? @this)
	{
		// Only the English text decides, so a value with only a translation still counts as empty.
		return @this == null || @this.English.IsNullOrEmpty();
	}

	/// <summary>
	/// Gets the tooltip for the provided language.
	/// </summary>
	/// <param name="this">The string.</param>
	/// <param name="language">The desired language.</param>
	/// <returns>The localized string followed by the English string, or only the English string if <paramref name="language"/> was English or has no translation.</returns>
	public static string GetTooltip(this StringWithTranslation @this, Language language)
	{
		// The translated line comes first, then the English text on the next line. English never
		// repeats itself.
		if (@this.HasTranslation(language) &&
			language != Language.English)
		{
			StringBuilder sb = StringBuilderCache.GetOrCreate(16);
			sb.AppendLine(@this.GetTranslation(language));
			sb.Append(@this.English);
			return sb.GetStringAndReturn();
		}

		return @this.English;
	}

	/// <summary>
	/// Aggregates translations.
	/// </summary>
	/// <param name="this">The sequence to aggregate.</param>
	/// <param name="separator">The separator.</param>
	/// <returns>An aggregated <see cref="StringWithTranslation"/>.</returns>
	public static StringWithTranslation AggregateTranslations(this IEnumerable<StringWithTranslation> @this, string separator)
	{
		StringBuilder English = new();
		StringBuilder? Chinese = null;
		IEnumerator<StringWithTranslation> enumerator = @this.GetEnumerator();
		bool next = enumerator.MoveNext();
		while (next)
		{
			// The translated builder is started at the first item that has a translation. It is
			// seeded with all English text so far, separators included, so earlier items fall back
			// to English.
			if (Chinese == null)
			{
				if (enumerator.Current.Chinese != null)
				{
					Chinese = new(2 * English.Length);
					Chinese.Append(English);
					Chinese.Append(enumerator.Current.Chinese);
				}
			}
			else
			{
				// Once translated output exists, each later item without a translation contributes
				// its English text.
				Chinese.Append(enumerator.Current.Chinese ?? enumerator.Current.English);
			}

			English.Append(enumerator.Current.English);
			next = enumerator.MoveNext();
			// Separators go only between items and are added to both builders, so their parts stay
			// aligned.
			if (next)
			{
				English.Append(separator);
				Chinese?.Append(separator);
			}
		}

		// E.g. ("A", none) and ("B", "b") with "/" give English "A/B" and translation "A/b". The
		// translation is null only when no item had one.
		return new StringWithTranslation(English.ToString(), Chinese != null ? Chinese.ToString() : null);
	}
}
