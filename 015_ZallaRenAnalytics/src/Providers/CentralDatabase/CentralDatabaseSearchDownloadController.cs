/*
 * Base for central database searches. Each query becomes a single request made of the subclass's
 * command, the URL-encoded query text, and the filter appended unchanged. Search builds the items
 * and passes them to the base DownloadAsync. BuildQuery then takes queued items one at a time, and
 * the query_result element of each reply becomes a CentralDatabaseSearchResultCollection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.XPath;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Search;
using ZallaRen.Utilities;
using Unity;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public abstract class CentralDatabaseSearchDownloadController :
        XmlFragmentDownloadController<CentralDatabaseSearchResultCollection, DownloadItemInformation>
    {
        private static readonly XPathExpression ResultXPath = XPathExpression.Compile("//query_result");
        /// <summary>
        /// Request prefix supplied by the subclass; the encoded query is appended directly after
        /// it.
        /// </summary>
        private readonly string m_command;

        protected CentralDatabaseSearchDownloadController(string command, IResolver resolver, IWebConnector webConnector, IDataCache cache, IClock clock, IErrorSink errorSink, ILogger logger, IForeground foreground)
            : base(webConnector, cache, clock, resolver, errorSink, logger, foreground)
        {
            m_command = command;
        }

        public IEnumerable<Task<DownloadResult<CentralDatabaseSearchResultCollection>>> Search(ICollection<FilteredQuery> queries, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var items = queries.Select(x => (DownloadItemInformation)new UploadAndDownloadItemInformation(m_command + UrlEncodeWithSpaceAddition.EncodeString(x.Query) + x.Filter, "cdb.Search", cachePreference == CachePreference.AvoidCache));
            return DownloadAsync(items.ToList(), cachePreference, cancellationToken);
        }

        protected override XPathExpression ResultFilter
        {
            get { return ResultXPath; }
        }

        protected override DownloadTask<DownloadItemInformation> BuildQuery(IQueue<RequestItem<DownloadItemInformation>> items)
        {
            // There is no batching: each task carries one dequeued item, whose Id is already the
            // full request, and an empty queue yields null.
            var peeked = items.Dequeue();

            if (peeked == null)
            {
                return null;
            }

            return new DownloadTask<DownloadItemInformation>(peeked.Item.Id, new List<DownloadItemInformation> { peeked.Item }, peeked.RequestContext);
        }
    }
}
