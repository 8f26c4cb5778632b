namespace ZallaRen.Communication.EntityLocations
{
    using ZallaRen.Communication.Download;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// Specifies a downloader for title node locations.
    /// </summary>
    public interface IEntityLocationDownloader
    {
        /// <summary>
        /// Downloads an entity location definition.
        /// </summary>
        /// <param name="primaryName">The primary name for which to download the definition.</param>
        /// <param name="cachePreference">Specifies the cache preference.</param>
        Task<DownloadResult<EntityLocationDefinitionCollection>> Download(string primaryName, CachePreference cachePreference);

        /// <summary>
        /// Downloads an entity location definition.
        /// </summary>
        /// <param name="primaryName">The primary name for which to download the definition.</param>
        /// <param name="cachePreference">Specifies the cache preference.</param>
        /// <param name="requestContext">Specifies the request context.</param>
        /// <param name="cancellationToken">Specifies a token to cancel the download operation.</param>
        Task<DownloadResult<EntityLocationDefinitionCollection>> Download(string primaryName, CachePreference cachePreference,
            WebRequestContext requestContext, CancellationToken cancellationToken);

        /// <summary>
        /// Downloads an entity location definition.
        /// </summary>
        /// <param name="primaryNames">The primary names for which to download the definitions.</param>
        /// <param name="cachePreference">Specifies the cache preference.</param>
        Task<DownloadResult<EntityLocationDefinitionCollection>> Download(IReadOnlyCollection<string> primaryNames, CachePreference cachePreference);

        /// <summary>
        /// Downloads an entity location definition.
        /// </summary>
        /// <param name="primaryNames">The primary names for which to download the definitions.</param>
        /// <param name="cachePreference">Specifies the cache preference.</param>
        /// <param name="requestContext">Specifies the request context.</param>
        /// <param name="cancellationToken">Specifies a token to cancel the download operation.</param>
        Task<DownloadResult<EntityLocationDefinitionCollection>> Download(IReadOnlyCollection<string> primaryNames, CachePreference cachePreference,
            WebRequestContext requestContext, CancellationToken cancellationToken);
    }
}
