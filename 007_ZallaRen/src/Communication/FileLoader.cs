/*
 * Loads files from the server by path. XML goes to IDownloadAndDeserialize for parsing or mapping
 * onto a type, while raw bytes are read and cached here. The JSON methods reuse the byte download
 * and deserialize the bytes afterward. The synchronous methods run their async twins on a pool
 * thread and block until they end. For bytes, a fresh cache entry is served first and the server
 * is asked otherwise; a failed answer falls back to a stale cached copy before giving an error.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.XPath;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;

namespace ZallaRen.Communication
{
    /// <summary>
    /// Loads the server's files by path ("ClientsFile?a=get&amp;path=/client/config/..."): XML
    /// through <see cref="IDownloadAndDeserialize"/>, binary and JSON files straight, cached under
    /// the given cache policy.
    /// </summary>
    public sealed class FileLoader : IFileLoader
    {
        private readonly IDownloadAndDeserialize m_downloadAndDeserialize;
        private readonly IWebConnector m_webConnector;
        private readonly IDataCache m_cache;

        public FileLoader(IDownloadAndDeserialize downloadAndDeserialize, IWebConnector webConnector, IDataCache cache)
        {
            m_downloadAndDeserialize = downloadAndDeserialize;
            m_webConnector = webConnector;
            m_cache = cache;
        }

        /// <summary>
        /// The whole id is escaped, so its slashes travel as %2F inside the path parameter. For
        /// example, "/a b.xml" becomes "ClientsFile?a=get&amp;path=%2Fa%20b.xml".
        /// </summary>
        private static string FilePath(string fileId) => "ClientsFile?a=get&path=" + Uri.EscapeDataString(fileId);

        public DownloadResult<XDocument> DownloadXmlFile(string fileId, CachePreference cachePreference, string cachePolicyName)
        {
            // Task.Run starts the async call on a pool thread, so its continuations don't need the
            // caller's context while the caller blocks.
            return Task.Run(() => DownloadXmlFileAsync(fileId, cachePreference, cachePolicyName, CancellationToken.None)).GetAwaiter().GetResult();
        }

        public Task<DownloadResult<XDocument>> DownloadXmlFileAsync(string fileId, CachePreference cachePreference, string cachePolicyName, CancellationToken cancellationToken)
        {
            return m_downloadAndDeserialize.Download<XDocument>(FilePath(fileId), null, null, null, cachePolicyName, cachePreference, cancellationToken);
        }

        public DownloadResult<T> DownloadXmlFileAndDeserialize<T>(string id, CachePreference cachePreference, XPathExpression partFilter, string defaultCachePolicyName) where T : class
        {
            return Task.Run(() => DownloadXmlFileAndDeserializeAsync<T>(id, cachePreference, partFilter, defaultCachePolicyName, CancellationToken.None)).GetAwaiter().GetResult();
        }

        public Task<DownloadResult<T>> DownloadXmlFileAndDeserializeAsync<T>(string id, CachePreference cachePreference, XPathExpression partFilter, string defaultCachePolicyName, WebRequestContext requestContext, CancellationToken cancellationToken) where T : class
        {
            return m_downloadAndDeserialize.Download<T>(FilePath(id), null, partFilter, null, defaultCachePolicyName, cachePreference, requestContext, cancellationToken);
        }

        public Task<DownloadResult<T>> DownloadXmlFileAndDeserializeAsync<T>(string id, CachePreference cachePreference, XPathExpression partFilter, string defaultCachePolicyName, CancellationToken cancellationToken) where T : class
        {
            // Same as the overload above, with no request context.
            return DownloadXmlFileAndDeserializeAsync<T>(id, cachePreference, partFilter, defaultCachePolicyName, null, cancellationToken);
        }

        public async Task<DownloadResult<byte[]>> DownloadBinaryFileAsync(string fileId, string expectedMimeType, CachePreference cachePreference, string cachePolicyName, CancellationToken cancellationToken)
        {
            // AvoidCache is set only for CachePreference.AvoidCache. The same information object
            // keys both the cache reads and the later write.
            var information = new DownloadItemInformation(fileId, cachePreference == CachePreference.AvoidCache, cachePolicyName, null);
            // A cached entry is used only when it is not expired under the preference's cutoff and
            // ReadAll turns it into a byte array.
            if (!information.AvoidCache && m_cache.LoadFromCache(information, ReadAll, LoadCacheAction.OnlyIfNotExpired, cachePreference.Cutoff) is byte[] cached)
            {
                return new DownloadResult<byte[]>(cached, DownloadItemCacheStatus.FromCache, null);
            }

            using var response = await m_webConnector.DownloadAsync(FilePath(fileId), new RequestData(expectedMimeType), cancellationToken).ConfigureAwait(false);
            // Any status of 400 or more counts as failure. A stale cached copy is then preferred
            // to an error; the error uses the server's error text, or else the status name.
            if ((int)response.StatusCode >= 400)
            {
                return m_cache.LoadFromCache(information, ReadAll, LoadCacheAction.DownloadFailed, null) is byte[] stale
                    ? new DownloadResult<byte[]>(stale, DownloadItemCacheStatus.FromCacheButStale, null)
                    : new DownloadResult<byte[]>(new DownloadException(response.ErrorText ?? response.StatusCode.ToString()));
            }
            // The body is read fully into memory before it is cached and returned.
            var bytes = (byte[])ReadAll(response.ResponseStream());
            m_cache.StoreInCache(fileId, information, bytes, null);
            return new DownloadResult<byte[]>(bytes, DownloadItemCacheStatus.FromServer, response.LastModified);
        }

        public async Task<DownloadResult<T>> DownloadJsonFileAndDeserializeAsync<T>(string id, CachePreference cachePreference, string defaultCachePolicyName, CancellationToken cancellationToken) where T : class
        {
            // Asks for the JSON MIME type and shares the byte cache. A download error is returned
            // as is, and a stale fallback keeps its status.
            var file = await DownloadBinaryFileAsync(id, JsonRequestData.MimeType, cachePreference, defaultCachePolicyName, cancellationToken).ConfigureAwait(false);
            if (!file.Result(out var bytes, out var error))
            {
                return new DownloadResult<T>(error);
            }
            // The Web options match camelCase property names without regard to case. The cache
            // status and last-modified time are those of the byte download.
            return new DownloadResult<T>(JsonSerializer.Deserialize<T>(bytes, JsonSerializerOptions.Web), file.CacheStatus, file.LastModified);
        }

        /// <summary>
        /// Returns object so it can serve as the cache's reader delegate. It copies the stream to
        /// its end into a new array.
        /// </summary>
        private static object ReadAll(Stream stream)
        {
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            return memory.ToArray();
        }
    }
}
