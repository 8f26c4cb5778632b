using System.Collections.Generic;

namespace ZallaRen.Communication.Search
{
	/// <summary>
	/// A way to narrow a search that the server proposes: an attribute (Name) with the values that
	/// the found entities have, each with the number of entities that have it (Weight); Count found
	/// entities have the attribute, CountNotCovered do not.
	/// </summary>
	public sealed class SearchSuggestion
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public int Count { get; set; }

		public int CountNotCovered { get; set; }

		public List<SearchSuggestionEntry> Values { get; } = new List<SearchSuggestionEntry>();
	}

	/// <summary>
	/// A value of a <see cref="SearchSuggestion"/> and the number of found entities that have it.
	/// </summary>
	public sealed class SearchSuggestionEntry
	{
		public string Name { get; set; }

		public int Weight { get; set; }
	}
}
