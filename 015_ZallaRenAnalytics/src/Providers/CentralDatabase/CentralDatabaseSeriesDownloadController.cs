/*
 * Downloads central database time series in batches and caches each one separately. The base class
 * queues the items created by Download and calls BuildQuery, which packs as many escaped ids as
 * fit into one getEntities URL, with optional timestamps. The reply holds one result element per
 * id. GetXmlFragment finds an item's element through a per-document index, falling back to XPath.
 * CacheStoreProcessor stores that element, and ProcessItemDownloadResult turns it into a Series or
 * null, or raises the server's error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class CentralDatabaseSeriesDownloadController : DownloadController<Series, XDocument, DownloadItemInformation>, ICentralDatabaseSeriesDownloadController
    {
        private readonly ISeriesSerializer m_seriesSerializer;
        /// <summary>
        /// Indexes result elements by their identifier attribute, using ordinal comparison.
        /// Elements without an identifier are skipped, and a repeated identifier keeps the last
        /// element.
        /// </summary>
        private static readonly ConditionalWeakTable<XDocument, Dictionary<string, XElement>>.CreateValueCallback IndexFactory =
            doc =>
            {
                var index = new Dictionary<string, XElement>(StringComparer.Ordinal);
                foreach (var element in doc.Descendants("result"))
                {
                    var name = (string)element.Attribute("identifier");
                    if (name != null)
                    {
                        index[name] = element;
                    }
                }
                return index;
            };


        /// <summary>
        /// The table is keyed weakly by the received document. Each reply is indexed once however
        /// many items read from it, and its index is released when the document is collected.
        /// </summary>
        private static readonly ConditionalWeakTable<XDocument, Dictionary<string, XElement>> FragmentIndex =
            new ConditionalWeakTable<XDocument, Dictionary<string, XElement>>();

        private static readonly DownloadedXmlDataTransformer XmlTransformer = new DownloadedXmlDataTransformer();

        private static readonly XPathExpression ResultXPath = XPathExpression.Compile("//result[@identifier=$id]");
        private static readonly XPathExpression IsNotModifiedXPath = XPathExpression.Compile("boolean(@unchanged='1')");

        public CentralDatabaseSeriesDownloadController(IWebConnector webConnector, IDataCache cache, IClock clock, ISeriesSerializer seriesSerializer, IErrorSink errorSink, ILogger logger, IForeground foreground)
            : base(webConnector, cache, clock, errorSink, logger, foreground)
        {
            m_seriesSerializer = seriesSerializer;
        }

        IEnumerable<Task<DownloadResult<Series>>> ICentralDatabaseSeriesDownloadController.Download(IEnumerable<string> items, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            return DownloadAsync(items.Select(x => (DownloadItemInformation)new UploadAndDownloadItemInformation(x, "cdb.TimeSeries", cachePreference == CachePreference.AvoidCache)).ToList(), cachePreference, cancellationToken);
        }

        private static XElement GetXmlFragment(DownloadItemInformation item, XDocument receivedData)
        {
            var index = FragmentIndex.GetValue(receivedData, IndexFactory);

            XElement fragment;
            if (index.TryGetValue(item.Id, out fragment))
            {
                return fragment;
            }

            // Some series ID names will fail miserably and produce an incorrect
            // xpath query e.g. names with single quotes.
            var xsltId = new XsltIdContext(item.Id);
            // The shared static expression is cloned before a context is set, so each call binds
            // its own id rather than changing an expression other threads use.
            var tempExpression = ResultXPath.Clone();
            tempExpression.SetContext(xsltId);

            var selectXml = receivedData.CreateNavigator().SelectSingleNode(tempExpression)?.UnderlyingObject as XElement;
            if (selectXml == null)
            {
                // An id that is missing from the reply ends here. ProcessItemDownloadResult
                // rethrows this exception as it is, because it has no inner DownloadException.
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Could not find identifier '{0}' in received data", item.Id));
            }

            return selectXml;
        }

        protected override void CacheStoreProcessor(DownloadItemInformation id, XDocument receivedData, Stream outputCacheStore)
        {
            // Only this item's result element is written, not the whole batch reply.
            var selectXml = GetXmlFragment(id, receivedData);

            // Disposing the writer flushes it. With default settings, XmlWriter.Create leaves the
            // cache stream open.
            using (XmlWriter writer = XmlWriter.Create(outputCacheStore))
            {
                selectXml.WriteTo(writer);
            }
        }

        protected override IDownloadedDataTransformer<XDocument> DownloadTransformer
        {
            get
            {
                return XmlTransformer;
            }
        }

        protected override bool StoreInCache
        {
            get { return true; }
        }

        protected sealed override DownloadTask<DownloadItemInformation> BuildQuery(IQueue<RequestItem<DownloadItemInformation>> items)
        {
            StringBuilder builder = null;
            StringBuilder timeStamps = null;
            WebRequestContext requestContext = null;
            List<DownloadItemInformation> result = null;
            // Set once any item supplies a timestamp. Without it, the '&ts=' part is left off
            // entirely.
            var conditionalFlag = false;

            for (var peeked = items.Peek();
                peeked != null;
                peeked = items.Peek())
            {
                // Escaping turns characters such as ';' into %3B, so an id cannot split the
                // ';'-separated list.
                var escapedId = Uri.EscapeDataString(peeked.Item.Id);
                if (builder == null)
                {
                    builder = new StringBuilder("InHouse?a=getEntities&ids=");
                    timeStamps = new StringBuilder("&ts=");
                    result = new List<DownloadItemInformation>();
                    requestContext = peeked.RequestContext;
                }
                else
                {
                    // The first item is always taken. Each later item is checked before anything
                    // is appended, counting its separator, its escaped id, the timestamp text so
                    // far and 12 more characters. A rejected item stays queued for the next task.
                    if (builder.Length + 1 + escapedId.Length + timeStamps.Length + 12 >= MaxQueryLength)
                    {
                        break;
                    }

                    builder.Append(';');
                    // Separators are added to both lists together, so the n-th timestamp slot
                    // belongs to the n-th id even when a slot stays empty.
                    timeStamps.Append(';');
                    requestContext = WebRequestContext.Merge(requestContext, peeked.RequestContext);
                }

                builder.Append(escapedId);
                // If a timestamp fails to convert, the error is logged and the item is still
                // requested, with an empty slot.
                try
                {
                    var localTimeStamp = peeked.Item.ToUnixTimeStamp();
                    if (localTimeStamp != null)
                    {
                        timeStamps.Append(localTimeStamp);
                        conditionalFlag = true;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(e, $"Error converting conditional time '{peeked.Item.ConditionalTime}' for item {peeked.Item}");
                }

                result.Add(peeked.Item);
                items.Pop();

                // Stops after an item that reaches the limit on its own, such as a very long first
                // id.
                if (builder.Length >= MaxQueryLength)
                {
                    break;
                }
            }

            if (builder == null)
            {
                return null;
            }

            // For example, ids 'a' and 'b' where only 'b' has timestamp 42 give
            // 'InHouse?a=getEntities&ids=a;b&ts=;42'. With no timestamps, the URL ends after 'b'.
            if (conditionalFlag)
            {
                builder.Append(timeStamps);
            }
            return new DownloadTask<DownloadItemInformation>(builder.ToString(), result, requestContext);
        }

        private static bool IsNotModified(XElement fragment)
        {
            var navigator = fragment.CreateNavigator();
            var result = navigator.Evaluate(IsNotModifiedXPath);
            return result != null && (bool)result;
        }

        protected override Series ProcessItemDownloadResult(DownloadItemInformation id, XDocument receivedData)
        {
            try
            {
                var fragment = GetXmlFragment(id, receivedData);
                if (IsNotModified(fragment))
                {
                    return null;
                }

                // A result that holds an entity element counts as a failure. A non-empty message
                // with type Error becomes the DownloadException text; anything else becomes a
                // generic error.
                var entity = fragment.Element("entity");
                if (entity != null)
                {
                    var status = (string)fragment.AttributeOrThrow("type");
                    if (status == "Error" && !string.IsNullOrEmpty(entity.Value))
                    {
                        throw new DownloadException(entity.Value);
                    }

                    throw new DownloadException("Unknown entity received from server");
                }

                var lastModified = EntityData.GetLastModified(fragment);
                var lastModifiedBy = EntityData.GetLastModifiedBy(fragment);

                // The callback returns false for a series that is not embedded. For an embedded
                // series it replaces LastModifiedTimeStamp and LastModifiedBy when the reply
                // supplies them, removing each one first so it is not added twice.
                var series = m_seriesSerializer.LoadFromXml(fragment.Elements().First(), meta =>
                {
                    if (!CentralDatabaseSeriesProvider.IsEmbeddedSeries(meta))
                    {
                        return false;
                    }

                    if (lastModified.HasValue)
                    {
                        meta.Remove("LastModifiedTimeStamp");
                        meta.Add("LastModifiedTimeStamp", lastModified.Value);
                    }

                    if (lastModifiedBy != null)
                    {
                        meta.Remove("LastModifiedBy");
                        meta.Add("LastModifiedBy", lastModifiedBy);
                    }
                    return true;
                });

                if (series == null)
                {
                    throw new DownloadException("Not found");
                }

                return series;
            }
            catch (InvalidOperationException e)
            {
                // An InvalidOperationException that wraps a DownloadException is unwrapped, so
                // callers see the download error itself; any other one is rethrown unchanged.
                var innerException = e.InnerException as DownloadException;
                if (innerException != null)
                {
                    throw innerException;
                }

                throw;
            }
        }
    }
}
