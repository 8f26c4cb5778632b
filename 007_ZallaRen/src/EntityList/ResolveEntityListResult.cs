using System.Collections.Generic;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Search;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// The entities an entity list resolves to, in the order found, with the search's suggestions
    /// (null when the search gave none), whether the server cut the result short, and what
    /// reports the use of the result.
    /// </summary>
    public class ResolveEntityListResult
    {
        public ResolveEntityListResult(IReadOnlyList<IEntity> entities, IReadOnlyList<SearchSuggestion>? suggestions, bool truncated,
            bool isNaturalLanguageSearchResult = false, string? searchTraceId = null, ISearchResultUsageReporter? reporter = null)
        {
            Entities = entities;
            Suggestions = suggestions;
            Truncated = truncated;
            IsNaturalLanguageSearchResult = isNaturalLanguageSearchResult;
            SearchTraceId = searchTraceId;
            Reporter = reporter;
        }

        public IReadOnlyList<IEntity> Entities { get; }

        public IReadOnlyList<SearchSuggestion>? Suggestions { get; }

        public bool Truncated { get; }

        public bool IsNaturalLanguageSearchResult { get; }

        public string? SearchTraceId { get; }

        public ISearchResultUsageReporter? Reporter { get; }
    }
}
