/*
 * Contract for running searches and returning one DownloadResult of SearchResultCollection per
 * item of an ordered sequence. A search takes either structured SearchQuery objects or raw query
 * strings, and the raw form adds a frequency filter and a discontinued flag. Async overloads
 * optionally take a WebRequestContext, and all of them take a CancellationToken. Natural-language
 * search streams its responses back one at a time.
 */
namespace ZallaRen.Communication.Search;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using ZallaRen.Common.Entities;
using ZallaRen.Communication.Download;

public interface ISearchResultLoader
{
	int MaxQueryLength { get; }

	/// <summary>
	/// The synchronous form returns a plain IEnumerable, while the async structured forms return an
	/// IReadOnlyList.
	/// </summary>
	IEnumerable<DownloadResult<SearchResultCollection>> Search(ICollection<SearchQuery> queries, CachePreference cachePreference);

	Task<IReadOnlyList<DownloadResult<SearchResultCollection>>> SearchAsync(ICollection<SearchQuery> queries, CachePreference cachePreference, CancellationToken cancellationToken);

	Task<IReadOnlyList<DownloadResult<SearchResultCollection>>> SearchAsync(ICollection<SearchQuery> queries, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);

	Task<IEnumerable<DownloadResult<SearchResultCollection>>> SearchAsync(ICollection<string> rawQueries, SeriesCalendarFrequency? frequencyFilter, bool includeDiscontinued, CachePreference cachePreference, CancellationToken cancellationToken);

	Task<IEnumerable<DownloadResult<SearchResultCollection>>> SearchAsync(ICollection<string> rawQueries, SeriesCalendarFrequency? frequencyFilter, bool includeDiscontinued, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);

	/// <summary>
	/// Each streamed item pairs a response message with a natural-language query string, as an
	/// IAsyncEnumerable to be consumed with await foreach.
	/// </summary>
	IAsyncEnumerable<(SearchResponseMessage Response, string NaturalLanguageQuery)> NaturalLanguageSearchAsync(SearchQuery searchQuery, CancellationToken cancellationToken);
}
