/*
 * Sends changed series back to the central database in batched update requests. Update wraps each
 * series in an item whose id is the update servlet prefix plus the series primary name. It hands
 * these items to the base XML fragment download controller and asks it to avoid the cache.
 * BuildQuery drains as many queued items as fit under MaxQueryLength into one semicolon-separated
 * id list, plus an 'updates' XML body holding each serialized series. Responses are split per item
 * by indexing entity elements on their primname attribute and matching them to the id that
 * GetXmlId extracts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.XPath;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Logging;
using ZallaRen.DataSeries;
using Unity;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class CentralDatabaseUpdateDownloadController :
        XmlFragmentDownloadController<CentralDatabaseResponse, DownloadItemInformation>,
        ICentralDatabaseUpdateDownloadController
    {
        private readonly ISeriesSerializer m_seriesSerializer;

        private const string UpdateServlet = "InHouse?a=updateEntities&ids=";
        /// <summary>
        /// Selects entity elements whose primname equals the $id variable, the same attribute
        /// FragmentIndexFactory uses as its key.
        /// </summary>
        private static readonly XPathExpression ResultXPath = XPathExpression.Compile("//entity[@primname=$id]");

        public CentralDatabaseUpdateDownloadController(IResolver resolver, IWebConnector webConnector,
            ISeriesSerializer seriesSerializer, IDataCache cache, IClock clock, IErrorSink errorSink, ILogger logger,
            IForeground foreground) :
            base(webConnector, cache, clock, resolver, errorSink, logger, foreground)
        {
            m_seriesSerializer = seriesSerializer;
        }

        IEnumerable<Task<DownloadResult<CentralDatabaseResponse>>> ICentralDatabaseUpdateDownloadController.
            Update(IReadOnlyCollection<Series> items, CancellationToken cancellationToken)
        {
            // CachePreference.AvoidCache asks that no cached response be reused for an update, and
            // ToList builds every servlet id once, before the download starts.
            return DownloadAsync(items.Select(x => (DownloadItemInformation)
                    new UpdateItemInformation(UpdateServlet + x.PrimaryName, x)).ToList(), CachePreference.AvoidCache,
                cancellationToken);
        }

        protected override XPathExpression ResultFilter => ResultXPath;

        protected override Func<XDocument, Dictionary<string, XElement>> FragmentIndexFactory
        {
            get
            {
                return (XDocument doc) =>
                {
                    // Ordinal comparison keeps primary names case-sensitive. A later entity with
                    // the same primname replaces an earlier one, and entities without primname are
                    // skipped.
                    var fragmentIndex = new Dictionary<string, XElement>(StringComparer.Ordinal);
                    foreach (var entity in doc.Descendants("entity"))
                    {
                        var primaryName = (string)entity.Attribute("primname");
                        if (primaryName != null)
                            fragmentIndex[primaryName] = entity;
                    }

                    return fragmentIndex;
                };
            }
        }

        protected override string GetXmlId(DownloadItemInformation item)
        {
            // Strips the servlet prefix, so 'InHouse?a=updateEntities&ids=ABC' yields 'ABC'. This
            // only works for ids built by Update with that prefix.
            return item.Id.Substring(UpdateServlet.Length);
        }

        protected override DownloadTask<DownloadItemInformation> BuildQuery(IQueue<RequestItem<DownloadItemInformation>> items)
        {
            // All builder state stays null until the first queued item is taken, which is how an
            // empty queue is detected and turned into a null task.
            var query = (StringBuilder)null;
            var queryList = (List<DownloadItemInformation>)null;
            var queryDocument = (XDocument?)null;
            var queryContext = (WebRequestContext)null;
            for (var nextRequestItem = items.Peek(); nextRequestItem != null; nextRequestItem = items.Peek())
            {
                if (query == null)
                {
                    // The first item contributes its full id with the prefix included, so the
                    // query starts as the servlet request carrying one name.
                    query = new StringBuilder(nextRequestItem.Item.Id);
                    queryList = new List<DownloadItemInformation>();

                    queryDocument = new XDocument();
                    queryDocument.Add(new XElement("updates"));

                    queryContext = nextRequestItem.RequestContext;
                }
                else
                {
                    var xmlId = GetXmlId(nextRequestItem.Item);
                    // Stops when the semicolon and the next name would bring the query to
                    // MaxQueryLength or beyond, and leaves that item queued for the next batch.
                    // The first item is never checked, so one long name still goes out alone.
                    if (query.Length + 1 + xmlId.Length >= MaxQueryLength)
                        break;

                    query.Append(';');
                    query.Append(xmlId);
                    // The request contexts of all batched items are merged, so the single request
                    // carries all of them.
                    queryContext = WebRequestContext.Merge(queryContext, nextRequestItem.RequestContext);
                }

                // Every item, the first included, adds its serialized series to the updates
                // document in the same order as queryList.
                var seriesElement = m_seriesSerializer.SaveToXml(((UpdateItemInformation)nextRequestItem.Item).Series,
                    true, false, false, false);

                (queryDocument.Root ?? throw new InvalidOperationException("Missing root")).Add(seriesElement);

                queryList.Add(nextRequestItem.Item);
                // Pop runs only after the item has been fully added, so a break leaves the
                // rejected item at the head of the queue.
                items.Pop();
            }

            if (query is null)
                return null;

            return new DownloadTask<DownloadItemInformation>(query.ToString(), queryDocument.Root, queryList,
                queryContext);
        }


        /// <summary>
        /// Carries the Series together with its download id so BuildQuery can serialize it. Every
        /// queued item must be of this type, or the cast in BuildQuery throws.
        /// </summary>
        private sealed class UpdateItemInformation : DownloadItemInformation
        {
            public UpdateItemInformation(string id, Series series)
                : base(id, true, "cdb." + "Update", null)
            {
                Series = series;
            }

            public Series Series { get; }
        }
    }
}
