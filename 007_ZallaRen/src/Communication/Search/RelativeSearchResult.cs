using System.Collections.Generic;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Communication.Search
{
    /// <summary>
    /// The entities that a relative search path finds, the suggestions that go with them, and
    /// whether the server cut the list short.
    /// </summary>
    public sealed record RelativeSearchResult(IReadOnlyList<IEntity> Results, IReadOnlyList<SearchSuggestion>? Suggestions, bool IsTruncated);

    /// <summary>
    /// One value that an attribute path reaches, with the definition of the attribute it belongs to.
    /// </summary>
    public sealed record ResolveAttributePathResult(DictionaryAttributeDefinition Definition, object Value);
}
