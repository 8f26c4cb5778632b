using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Modules.SearchFiltering
{
	/// <summary>
	/// Turns the suggestions of a search into one entry per suggested value, grouped by suggestion in
	/// the server's order: for an entity attribute, the entities' titles (entities that fail to load
	/// are left out) with the attribute's description followed by their common title; otherwise the
	/// value's description and comment (values the dictionary does not know are left out). A
	/// suggestion that some found entities do not cover gets a "Not any" entry with a null id.
	/// The arguments of create are id, title, comment, count, attribute, attribute description and
	/// whether the entry is a value (false for "Not any").
	/// </summary>
	public static class SearchSuggestionTransformer
	{
		public static async Task<IReadOnlyList<T>> GatherSuggestions<T>(IReadOnlyList<SearchSuggestion> suggestions,
			IEntityCatalog entityCatalog, IDictionaryAttributeCollection attributes, ITitleGenerator titleGenerator,
			Func<string?, StringWithTranslation, string?, int, string, StringWithTranslation, bool, T> create,
			CalculationContext calculationContext, CancellationToken cancellationToken)
		{
			var perSuggestion = await Task.WhenAll(suggestions.Select(async suggestion =>
			{
				var values = new List<T>();
				if (!attributes.TryGetValue(suggestion.Name, out var definition))
					throw new InvalidOperationException("Could not find attribute '" + suggestion.Name + "' for filter");

				var category = new StringWithTranslation(definition.Description);
				if (definition.IsEntity)
				{
					var entities = await Task.WhenAll(entityCatalog.LoadEntitiesAsync(
						suggestion.Values.Select(v => new ItemRequest(v.Name)), calculationContext, cancellationToken)).ConfigureAwait(false);
					// The index into the suggestion's values is kept for the weight of each loaded entity.
					var loaded = entities.Select((entity, index) => (entity, index)).Where(e => e.entity.Data != null).ToArray();
					var titles = await titleGenerator.GetCommonAndUniqueTitlesWithTranslationsForEntities(suggestion.Name,
						loaded.Select(e => e.entity.Data.MetaAttributes), null, EmptyTitleTreatment.AvoidButShort, cancellationToken).ConfigureAwait(false);
					if (!titles.CommonTitle.IsNullOrEmpty())
						category = category.AppendTranslations(titles.CommonTitle, (s, t) => s + " (" + t + ")");

					for (var i = 0; i < loaded.Length; i++)
					{
						values.Add(create(loaded[i].entity.Data.PrimaryName, titles.UniqueTitles[i], null,
							suggestion.Values[loaded[i].index].Weight, suggestion.Name, category, true));
					}
				}
				else
				{
					var known = await definition.TryGetValues(suggestion.Values.Select(v => v.Name), cancellationToken).ConfigureAwait(false);
					for (var i = 0; i < suggestion.Values.Count; i++)
					{
						if (known[i] != null)
						{
							values.Add(create(suggestion.Values[i].Name, new StringWithTranslation(known[i].Description), known[i].Comment,
								suggestion.Values[i].Weight, suggestion.Name, category, true));
						}
					}
				}

				if (suggestion.CountNotCovered > 0)
				{
					values.Add(create(null, StaticTranslations.Filter.Quick.NotAnyTitlePrefix.AppendTranslations(category, " "), null,
						suggestion.CountNotCovered, suggestion.Name, category, false));
				}

				return values;
			})).ConfigureAwait(false);

			return perSuggestion.SelectMany(v => v).ToList();
		}
	}
}
