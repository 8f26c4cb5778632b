namespace ZallaRen.Communication.Entity
{
    using ZallaRen.Communication.Download;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// Specifies a loader for entities.
    /// </summary>
    public interface IEntityLoader
    {
        /// <summary>
        /// Downloads the entities from the server and deserializes them.
        /// </summary>
        /// <param name="names">The collection of entity names to download.</param>
        /// <param name="expectedEntityType">An optional value specifying the expected entity type to download.</param>
        /// <param name="includeRevisionHistory">If <see langword="true"/>, the full revision history shall be included.</param>
        /// <param name="cachePreference">Specifies the cache preference.</param>
        /// <param name="cancellationToken">Specifies a token to cancel the download operation.</param>
        /// <remarks>If entity with the same name was downloaded multiple time, any instance is returned.</remarks>
        IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<string> names,
            string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, CancellationToken cancellationToken);

        /// <summary>
        /// Downloads the entities from the server and deserializes them.
        /// </summary>
        /// <param name="names">The collection of entity names to download.</param>
        /// <param name="expectedEntityType">An optional value specifying the expected entity type to download.</param>
        /// <param name="includeRevisionHistory">If <see langword="true"/>, the full revision history shall be included.</param>
        /// <param name="cachePreference">Specifies the cache preference.</param>
        /// <param name="requestContext">The request context.</param>
        /// <param name="cancellationToken">Specifies a token to cancel the download operation.</param>
        /// <remarks>If entity with the same name was downloaded multiple time, any instance is returned.</remarks>
        IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<string> names,
            string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);

        /// <summary>
        /// Downloads the entities from the server and deserializes them.
        /// </summary>
        /// <param name="names">The collection of entity names to download.</param>
        /// <param name="expectedEntityType">An optional value specifying the expected entity type to download.</param>
        /// <param name="includeRevisionHistory">If <see langword="true"/>, the full revision history shall be included.</param>
        /// <param name="cachePreference">Specifies the cache preference.</param>
        /// <param name="cancellationToken">Specifies a token to cancel the download operation.</param>
        /// <remarks>If entity with the same name was downloaded multiple time, any instance is returned.</remarks>
        IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<ItemRequest> names,
            string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, CancellationToken cancellationToken);

        /// <summary>
        /// Downloads the entities from the server and deserializes them.
        /// </summary>
        /// <param name="names">The collection of entity names to download.</param>
        /// <param name="expectedEntityType">An optional value specifying the expected entity type to download.</param>
        /// <param name="includeRevisionHistory">If <see langword="true"/>, the full revision history shall be included.</param>
        /// <param name="cachePreference">Specifies the cache preference.</param>
        /// <param name="requestContext">The request context.</param>
        /// <param name="cancellationToken">Specifies a token to cancel the download operation.</param>
        /// <remarks>If entity with the same name was downloaded multiple time, any instance is returned.</remarks>
        IEnumerable<Task<DownloadResult<EntityData>>> DownloadEntitiesAndDeserializeAsync(IEnumerable<ItemRequest> names,
            string expectedEntityType, bool includeRevisionHistory, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);
    }
}
