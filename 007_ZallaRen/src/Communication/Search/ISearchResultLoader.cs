/*
 * Declares search over batches of queries, with each result a DownloadResult wrapping a
 * SearchResultCollection. Overloads take either structured SearchQuery objects or raw strings, the
 * latter with a frequency filter and discontinued flag. Every variant takes a CachePreference, and
 * some also accept a WebRequestContext.
 */
namespace ZallaRen.Communication.Search
{
    public interface ISearchResultLoader
    {
        /// <summary>
        /// Read-only length limit for queries; the interface itself enforces nothing with it.
        /// </summary>
        int MaxQueryLength { get; }

        /// <summary>
        /// Synchronous variant returning IEnumerable, so whether results are produced eagerly or
        /// during enumeration is up to the implementation.
        /// </summary>
        System.Collections.Generic.IEnumerable<ZallaRen.Communication.Download.DownloadResult<SearchResultCollection>> Search(System.Collections.Generic.ICollection<SearchQuery> queries, CachePreference cachePreference);

        System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<ZallaRen.Communication.Download.DownloadResult<SearchResultCollection>>> SearchAsync(System.Collections.Generic.ICollection<SearchQuery> queries, CachePreference cachePreference, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Same as the preceding overload, but it also takes a WebRequestContext for the request.
        /// </summary>
        System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<ZallaRen.Communication.Download.DownloadResult<SearchResultCollection>>> SearchAsync(System.Collections.Generic.ICollection<SearchQuery> queries, CachePreference cachePreference, ZallaRen.Communication.Download.WebRequestContext requestContext, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Raw-string form; frequencyFilter is nullable, so callers may pass null.
        /// </summary>
        System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<ZallaRen.Communication.Download.DownloadResult<SearchResultCollection>>> SearchAsync(System.Collections.Generic.ICollection<string> rawQueries, ZallaRen.Common.Entities.SeriesCalendarFrequency? frequencyFilter, bool includeDiscontinued, CachePreference cachePreference, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<ZallaRen.Communication.Download.DownloadResult<SearchResultCollection>>> SearchAsync(System.Collections.Generic.ICollection<string> rawQueries, ZallaRen.Common.Entities.SeriesCalendarFrequency? frequencyFilter, bool includeDiscontinued, CachePreference cachePreference, ZallaRen.Communication.Download.WebRequestContext requestContext, System.Threading.CancellationToken cancellationToken);
    }
}
