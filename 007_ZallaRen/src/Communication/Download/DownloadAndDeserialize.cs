/*
 * Serves one XML download from the cache first, then from the web connector, and after any failure
 * except cancellation from a stale cached copy. The cache key joins the item path with the
 * unformatted upload XML, so the same item asked with different post data is cached separately.
 * The whole answer document is stored, and Deserialize runs on fresh and cached documents alike,
 * so the filter and the resolver apply the same way to either source.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.XPath;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;

namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// Downloads one XML item (posting the upload data when there is some), caches the answer under
    /// the item and its upload data, and loads the part that the filter selects into the result: an
    /// XDocument or XElement as it is, else an object made by the resolver (under the resolver name)
    /// that loads itself from XML. A failed download falls back on a stale cached copy.
    /// </summary>
    public sealed class DownloadAndDeserialize : IDownloadAndDeserialize
    {
        private readonly IWebConnector m_webConnector;
        private readonly IDataCache m_cache;
        private readonly IResolver m_resolver;
        private readonly ILogger m_logger;

        public DownloadAndDeserialize(IWebConnector webConnector, IDataCache cache, IResolver resolver, ILogger logger)
        {
            m_webConnector = webConnector;
            m_cache = cache;
            m_resolver = resolver;
            m_logger = logger;
        }

        /// <summary>
        /// Same as the overload below, with no request context.
        /// </summary>
        public Task<DownloadResult<TResult>> Download<TResult>(string item, XNode uploadData, XPathExpression itemFilter, string resolverName,
            string cachePolicyName, CachePreference cachePreference, CancellationToken cancellationToken) where TResult : class
        {
            return Download<TResult>(item, uploadData, itemFilter, resolverName, cachePolicyName, cachePreference, null, cancellationToken);
        }

        public async Task<DownloadResult<TResult>> Download<TResult>(string item, XNode uploadData, XPathExpression itemFilter, string resolverName,
            string cachePolicyName, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken) where TResult : class
        {
            // For item "orders" and upload data <q id="1"/>, the key is "orders#<q id="1" />";
            // without upload data it is just "orders".
            var key = uploadData == null ? item : item + "#" + uploadData.ToString(SaveOptions.DisableFormatting);
            // AvoidCache is set only for the AvoidCache preference. It skips the fresh-cache read
            // below, but not the stale fallback after a failure.
            var information = new UploadAndDownloadItemInformation(key, cachePolicyName, cachePreference == CachePreference.AvoidCache, requestContext);
            Func<System.IO.Stream, object> fromCache = stream => Deserialize<TResult>(XDocument.Load(stream), itemFilter, resolverName);
            if (!information.AvoidCache && m_cache.LoadFromCache(information, fromCache, LoadCacheAction.OnlyIfNotExpired, cachePreference.Cutoff) is TResult cached)
            {
                return new DownloadResult<TResult>(cached, DownloadItemCacheStatus.FromCache, null);
            }

            try
            {
                using var response = await m_webConnector.DownloadAsync(item, new XmlRequestData(postData: uploadData, requestContext: requestContext), cancellationToken).ConfigureAwait(false);
                // Error statuses become an exception so that they take the same stale-copy path as
                // network and parse failures.
                if ((int)response.StatusCode >= 400)
                {
                    throw new WebConnectorException(response.StatusCode, response.ErrorText ?? response.StatusCode.ToString());
                }
                var document = XDocument.Load(response.ResponseStream());
                var result = Deserialize<TResult>(document, itemFilter, resolverName);
                // The document is stored only after Deserialize succeeded, so an answer the filter
                // rejects is never cached. The writer saves the whole document, which the cache
                // reader loads back with XDocument.Load.
                m_cache.StoreInCache(item, information, document, (_, data, stream) => ((XDocument)data).Save(stream));
                return new DownloadResult<TResult>(result, DownloadItemCacheStatus.FromServer, response.LastModified);
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                // Cancellation is not caught by the filter above, so it reaches the caller instead
                // of falling back on the cache.
                m_logger.LogError(e, $"Download of {item} failed");
                if (m_cache.LoadFromCache(information, fromCache, LoadCacheAction.DownloadFailed, null) is TResult stale)
                {
                    return new DownloadResult<TResult>(stale, DownloadItemCacheStatus.FromCacheButStale, null);
                }
                // An exception that already is a DownloadException is passed on as it is; any
                // other is wrapped with its message.
                return new DownloadResult<TResult>(e as DownloadException ?? new DownloadException(e.Message, e));
            }
        }

        public Task ExpireItems(string cachePolicy) => m_cache.ExpireItems(cachePolicy);

        private TResult Deserialize<TResult>(XDocument document, XPathExpression itemFilter, string resolverName) where TResult : class
        {
            // Without a filter the root element is used. With one, the first node it selects must
            // be an element; an attribute, a text node or no match at all throws
            // DownloadException.
            var element = itemFilter == null
                ? document.Root
                : document.CreateNavigator().SelectSingleNode(itemFilter)?.UnderlyingObject as XElement
                    ?? throw new DownloadException("The answer holds no " + itemFilter.Expression);
            if (typeof(TResult) == typeof(XDocument))
            {
                // With a filter, the result is a new document around the selected element; without
                // one, the loaded document itself is returned.
                return (TResult)(object)(itemFilter == null ? document : new XDocument(element));
            }
            if (typeof(TResult) == typeof(XElement))
            {
                return (TResult)(object)element;
            }

            var result = resolverName == null ? m_resolver.Resolve<TResult>() : m_resolver.Resolve<TResult>(resolverName);
            ((IXmlLoadSave)result).LoadFromXml(element);
            return result;
        }
    }
}
