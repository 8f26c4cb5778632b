/*
 * Holds a search suggestion as an immutable record and converts it back: Create copies its fields
 * and snapshots Values into a list, and ToSearchSuggestion builds a new SearchSuggestion from
 * those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Communication.Search;

namespace ZallaRen.WpfClient.Modules.SearchFiltering;

public sealed record SearchResultCaptureSuggestion(int Id, string Name, int Count, int CountNotCovered, IReadOnlyList<SearchSuggestionEntry> Values)
{
    public static SearchResultCaptureSuggestion Create(SearchSuggestion suggestion)
    {
        ArgumentNullExceptionEx.ThrowIfNull(suggestion, nameof(suggestion));
        return new SearchResultCaptureSuggestion(suggestion.Id, suggestion.Name, suggestion.Count, suggestion.CountNotCovered, suggestion.Values.ToList());
    }

    public SearchSuggestion ToSearchSuggestion()
    {
        var result = new SearchSuggestion
        {
            Id = Id,
            Name = Name,
            Count = Count,
            CountNotCovered = CountNotCovered
        };

        // Values is not set in the initializer, so the entries are appended to the collection that
        // the new object already exposes.
        result.Values.AddRange(Values);
        return result;
    }
}
