using System.Collections.Generic;

namespace ZallaRen.Communication.Search
{
    /// <summary>
    /// A search for entities: the union of the results of its sets.
    /// </summary>
    public sealed class SearchQuery
    {
        public List<QuerySet> Sets { get; } = new();

        public bool IncludeDiscontinuedSeries { get; set; }
    }
}
