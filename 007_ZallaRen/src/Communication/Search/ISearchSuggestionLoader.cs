namespace ZallaRen.Communication.Search
{
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// Defines a service to get search suggestions.
    /// </summary>
    public interface ISearchSuggestionLoader
    {
        /// <summary>
        /// Gets the search suggestions for a search query.
        /// </summary>
        /// <param name="query">Specifies the search query.</param>
        /// <param name="cachePreference">The cache preference.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A future providing a collection of search suggestions.</returns>
        Task<DownloadResult<SearchSuggestionCollection>> GetSearchSuggestionsAsync(SearchQuery query,
            CachePreference cachePreference, CancellationToken cancellationToken);
    }
}
