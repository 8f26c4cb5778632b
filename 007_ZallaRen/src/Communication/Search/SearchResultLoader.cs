/*
 * Runs searches through a download controller, where one query may expand into several item
 * downloads, one per set. All items of all queries go to the controller in one call. The results
 * are then cut back into per-query slices, and Union merges each slice. Raw query strings map to
 * one item each and skip merging. The natural-language method runs a single query and yields one
 * message along with the item ids it sent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication.Search
{
    /// <summary>
    /// Runs searches through the search download controller: a query's result is the union of the
    /// results of its sets, in order, each entity once; it fails when one of its sets fails.
    /// </summary>
    public sealed class SearchResultLoader : ISearchResultLoader
    {
        private readonly IDownloadController<SearchResultCollection, DownloadItemInformation> m_controller;
        private readonly IWebConnector m_webConnector;

        public SearchResultLoader(IDownloadController<SearchResultCollection, DownloadItemInformation> controller, IWebConnector webConnector)
        {
            m_controller = controller;
            m_webConnector = webConnector;
        }

        public int MaxQueryLength => m_webConnector.MaxQueryLength;

        public IEnumerable<DownloadResult<SearchResultCollection>> Search(ICollection<SearchQuery> queries, CachePreference cachePreference)
        {
            // Blocks the caller until the async search ends.
            return SearchAsync(queries, cachePreference, null, CancellationToken.None).GetAwaiter().GetResult();
        }

        public Task<IReadOnlyList<DownloadResult<SearchResultCollection>>> SearchAsync(ICollection<SearchQuery> queries, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            return SearchAsync(queries, cachePreference, null, cancellationToken);
        }

        public async Task<IReadOnlyList<DownloadResult<SearchResultCollection>>> SearchAsync(ICollection<SearchQuery> queries, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            // Keeps one list of items per query, so the counts below can slice the flat download
            // list back apart.
            var items = queries.Select(q => SearchDownloadController.CreateItems(q, cachePreference == CachePreference.AvoidCache).ToList()).ToList();
            // The tasks are materialized here, so the controller's sequence is enumerated once and
            // the slicing below reuses the same downloads.
            var downloads = m_controller.DownloadAsync(items.SelectMany(i => i).ToList(), cachePreference, requestContext, cancellationToken).ToList();
            var results = new List<DownloadResult<SearchResultCollection>>(items.Count);
            int next = 0;
            foreach (var setItems in items)
            {
                // Downloads come back in item order. For example, queries of 2 and 1 sets take
                // tasks 0 to 1, then task 2.
                var sets = await Task.WhenAll(downloads.Skip(next).Take(setItems.Count)).ConfigureAwait(false);
                next += setItems.Count;
                results.Add(Union(sets));
            }
            return results;
        }

        public Task<IEnumerable<DownloadResult<SearchResultCollection>>> SearchAsync(ICollection<string> rawQueries, SeriesCalendarFrequency? frequencyFilter, bool includeDiscontinued, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            return SearchAsync(rawQueries, frequencyFilter, includeDiscontinued, cachePreference, null, cancellationToken);
        }

        public async Task<IEnumerable<DownloadResult<SearchResultCollection>>> SearchAsync(ICollection<string> rawQueries, SeriesCalendarFrequency? frequencyFilter, bool includeDiscontinued, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken)
        {
            // Each raw string is one item, filtered by frequency and by the discontinued flag, and
            // its result is returned unmerged.
            var items = rawQueries.Select(q => SearchDownloadController.CreateItem(q, frequencyFilter, includeDiscontinued, null, cachePreference == CachePreference.AvoidCache)).ToList();
            return await Task.WhenAll(m_controller.DownloadAsync(items, cachePreference, requestContext, cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs the query and gives its result as one message, with the query as the server got it.
        /// </summary>
        public async IAsyncEnumerable<(SearchResponseMessage Response, string NaturalLanguageQuery)> NaturalLanguageSearchAsync(SearchQuery searchQuery, [EnumeratorCancellation] CancellationToken cancellationToken)
        {
            // Always runs with CachePreference.DownloadIfExpired and takes the one query's result.
            var result = (await SearchAsync(new[] { searchQuery }, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(false))[0];
            // The query text is the ids of the query's items joined by " | ".
            var query = string.Join(" | ", SearchDownloadController.CreateItems(searchQuery, false).Select(i => i.Id));
            yield return (new SearchResponseMessage(result.Data, result.DownloadError), query);
        }

        private static DownloadResult<SearchResultCollection> Union(IReadOnlyList<DownloadResult<SearchResultCollection>> sets)
        {
            // A single set passes through unchanged, keeping its error or its cache status and
            // last-modified time.
            if (sets.Count == 1)
            {
                return sets[0];
            }
            // The first failed set fails the whole query.
            var failed = sets.FirstOrDefault(s => s.DownloadError != null);
            if (failed != null)
            {
                return failed;
            }
            // Entities are kept once per PrimaryName, the first occurrence winning, in order of
            // first appearance.
            var union = new SearchResultCollection(sets.SelectMany(s => s.Data).GroupBy(e => e.PrimaryName).Select(g => g.First()))
            {
                // The result is truncated when any set was truncated.
                IsTruncated = sets.Any(s => s.Data.IsTruncated),
            };
            // The cache status is the smallest of the sets' values, and no last-modified time is
            // kept. A query with no sets gives an empty result marked FromServer.
            return new DownloadResult<SearchResultCollection>(union, sets.Count == 0 ? DownloadItemCacheStatus.FromServer : sets.Min(s => s.CacheStatus), null);
        }
    }
}
