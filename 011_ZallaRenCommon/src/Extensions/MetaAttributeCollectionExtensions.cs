/*
 * Converts entity metadata between two forms. In one, Chinese translations sit in a JSON
 * "Translations" attribute keyed by attribute name, then language. In the other, each translated
 * attribute holds a single StringWithTranslation. ConvertToStringWithTranslations parses the JSON
 * and lets InsertTranslations add the paired values to a copy. ConvertFromStringWithTranslations
 * turns the pairs back into English values plus rebuilt JSON. Both directions share one static
 * options instance that leaves non-ASCII text unescaped in the JSON.
 */
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.Common.Translations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace ZallaRen.Common.Extensions
{
	public static class MetaAttributeCollectionExtensions
	{
		/// <summary>
		/// True when the series keeps a revision history (StoresRevisionHistory).
		/// </summary>
		public static bool HasRevisions(this MetaAttributeCollection @this) =>
			@this.TryGetFirstValue(WellKnownAttributeNames.SeriesStoresRevisionHistory, out bool storesRevisionHistory) && storesRevisionHistory;

		/// <summary>
		/// An entity is active unless its "EntityState" says otherwise (0 is active; disabled
		/// and discontinued entities are not); without the attribute it counts as active.
		/// </summary>
		public static bool IsEntityActive(this MetaAttributeCollection @this) =>
			!@this.TryGetFirstValue<int>(WellKnownAttributeNames.EntityState, out var state) || state == 0;

		public static bool ConvertToStringWithTranslations(this MetaAttributeCollection @this,
				out MetaAttributeCollection adjustedMeta, ILogger logger)
		{
			// Without the attribute, the input itself is returned and false tells callers that no
			// copy was made.
			if (!@this.TryGetFirstValue<string>("Translations", out var translationsValue))
			{
				adjustedMeta = @this;
				return false;
			}

			// All writes below go to this copy, not to @this.
			adjustedMeta = new MetaAttributeCollection(@this, false);

			var translations = JsonSerializer.Deserialize<Dictionary<string,
					Dictionary<string, string>>>(translationsValue, UnsafeRelaxedJsonEscaping);

			if (translations is not null)
			{
				InsertTranslations(adjustedMeta, logger, translations);

				adjustedMeta.Hide("Translations");
			}
			else
			{
				logger.LogError("Failed to deserialize translations");
			}

			// True is returned whenever the attribute exists, even when the JSON deserialized to
			// null and nothing was inserted. Malformed JSON makes Deserialize throw before this
			// point.
			return true;
		}

		public static MetaAttributeCollection ConvertFromStringWithTranslations(
				this MetaAttributeCollection @this)
		{
			Dictionary<string, Dictionary<string, string>>? attributeLanguageValue = null;
			if (@this.TryGetFirstValue<string>("Translations", out var translationsValue))
			{
				attributeLanguageValue = JsonSerializer.Deserialize<Dictionary<string,
						Dictionary<string, string>>>(translationsValue, UnsafeRelaxedJsonEscaping);
			}

			MetaAttributeCollection? newMetaCollection;

			newMetaCollection = null;
			// The copy is made lazily on the first StringWithTranslation. For example, Title
			// holding StringWithTranslation("Foo", X) becomes Title = "Foo", and the dictionary
			// gains {"Title":{"zh":X}}, replacing any earlier entry for Title. If X is empty,
			// Title is still reduced to "Foo" but no translation entry is written.
			foreach(var pair in @this)
			{
				if (pair.Value is { Count: 1 } &&
						pair.Value[0] is StringWithTranslation translation)
				{
					if(newMetaCollection is null)
					{
						newMetaCollection = new MetaAttributeCollection(@this, false);
					}
					newMetaCollection.Add(pair.Key, translation.English);
					if (!translation.Chinese.IsNullOrEmpty())
					{
						attributeLanguageValue ??= new();
						attributeLanguageValue[pair.Key] = new() { { "zh", translation.Chinese } };
					}
				}
			}

			if (attributeLanguageValue is not null)
			{
				// An existing Translations attribute forces a copy here, so the JSON is
				// re-serialized even if no pair was found in the loop.
				newMetaCollection ??= new MetaAttributeCollection(@this, false);
				newMetaCollection.Add("Translations",
						JsonSerializer.Serialize(attributeLanguageValue, UnsafeRelaxedJsonEscaping));
			}

			newMetaCollection?.MakeReadOnly();

			return newMetaCollection ?? @this;
		}

		private static readonly JsonSerializerOptions UnsafeRelaxedJsonEscaping = new()
		{
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
		};

		private static void InsertTranslations(MetaAttributeCollection @this, ILogger logger,
				Dictionary<string, Dictionary<string, string>> attributeToLanguageToValue)
		{
			foreach (var (attribute, languageToValue) in attributeToLanguageToValue)
			{
				// Entries without a "zh" key, or that name an attribute missing from the
				// collection, are skipped without logging. For example, {"Title":{"zh":"X"}} with
				// Title = ["Foo"] adds StringWithTranslation("Foo","X") under Title.
				if (languageToValue.TryGetValue("zh", out var translatedValue) &&
						@this.TryGetValues(attribute, out var originalValues))
				{
					if (originalValues?.Count == 1)
					{
						@this.Add(attribute, new StringWithTranslation(
								(string)originalValues[0], translatedValue));
					}
					else
					{
						logger.LogError(
								$"Expected one value for attribute '{attribute}' but found {originalValues?.Count}");
					}
				}
			}
		}
	}
}
