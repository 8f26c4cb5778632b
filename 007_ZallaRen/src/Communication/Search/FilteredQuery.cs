namespace ZallaRen.Communication.Search
{
    /// <summary>
    /// A search text with the filter that goes with it; the filter is the query-string part that
    /// follows the text in the request ("&amp;freq=..."), empty for an unfiltered search.
    /// </summary>
    public sealed class FilteredQuery
    {
        public FilteredQuery(string query, string filter = "")
        {
            Query = query;
            Filter = filter;
        }

        public string Query { get; }

        public string Filter { get; }
    }
}
