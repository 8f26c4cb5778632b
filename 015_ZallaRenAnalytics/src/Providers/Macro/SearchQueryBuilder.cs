using System.Collections.Generic;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;

namespace ZallaRen.Analytics.Providers.Macro {
	/// <summary>
	/// A generic entity search query builder
	/// </summary>
	public class SearchQueryBuilder {
		/// <summary>
		/// Each value is wrapped in its own one-element collection, so every value added becomes a
		/// separate group in the query.
		/// </summary>
		private readonly List<IReadOnlyCollection<DictionaryAttributeValue>> m_include = new List<IReadOnlyCollection<DictionaryAttributeValue>>();

		/// <summary>
		/// HashSet drops repeated attributes, using the definition type's equality.
		/// </summary>
		private readonly HashSet<DictionaryAttributeDefinition> m_includedAttributes = new HashSet<DictionaryAttributeDefinition>();

		/// <summary>
		/// Include an attribute in the results
		/// </summary>
		public SearchQueryBuilder Include(DictionaryAttributeDefinition attribute) {
			m_includedAttributes.Add(attribute);							//Add an attribute to the list

			return this;													//Return the same object for chaining
		} //Include

		/// <summary>
		/// Include an attribute value in the results
		/// </summary>
		public SearchQueryBuilder Include(DictionaryAttributeValue value) {
			m_include.Add(new List<DictionaryAttributeValue>{value});		//Add an attribute value to the list

			return this;													//Return the same object for chaining
		} //Include

		/// <summary>
		/// Convert the search into its corresponding search query
		/// </summary>
		public SearchQuery ToSearchQuery(EntityDefinition definition) {
			var set = new QuerySet();										//Create a new search query set

			set.EntityTypes.Add(definition);								//Set the entity type

			// Sets are emitted in HashSet enumeration order, which is not the order Include was
			// called.
			foreach (var attrib in m_includedAttributes) {					//Foreach included attribute
				set.IncludedAttributes.Add(attrib);								//Add the attribute to the whitelist
			} //foreach

			foreach (var col in m_include) {
				set.IncludedAttributeValues.Add(col);
			} //foreach

			// The query always holds exactly one set, for the single entity definition passed in;
			// calling this again builds a new set from the same stored includes.
			return new SearchQuery {										//Return the search query
				Sets = { set }
			};
		} //ToSearchQuery
	} //SearchQueryBuilder
} //namespace ZallaRen.Analytics.Providers.Macro
