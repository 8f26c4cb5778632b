/*
 * Sends move or copy requests for a set of central database series to a target repository, packing
 * several series into one request where the query length limit allows. MoveOrCopyFile turns each
 * path into an item whose Id is a complete request URL and passes the list to the base
 * DownloadAsync, avoiding the cache. BuildQuery joins queued items into one URL. GetXmlId,
 * ResultFilter and the primname index then match each item to its series element in the XML reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.XPath;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using Unity;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class CentralDatabaseMoveOrCopyDownloadController :
        XmlFragmentDownloadController<MoveOrCopyCentralDatabaseResponse, DownloadItemInformation>,
        ICentralDatabaseMoveOrCopyDownloadController
    {
        private const string MoveServlet = "InHouse?a=move";
        private const string CopyServlet = "InHouse?a=copy";
        private const string FromToken = "&from=";

        private static readonly XPathExpression ResultXPath = XPathExpression.Compile("//series[@primname=$id]");

        public CentralDatabaseMoveOrCopyDownloadController(IResolver resolver, IWebConnector webConnector, IDataCache cache, IClock clock, IErrorSink errorSink, ILogger logger, IForeground foreground)
            : base(webConnector, cache, clock, resolver, errorSink, logger, foreground)
        {
        }

        protected override string GetXmlId(DownloadItemInformation item)
        {
            // Returns the text after the last '&from='. For example, Id
            // 'InHouse?a=move&to=R&from=A' gives 'A', which is the value the reply's primname is
            // matched against.
            return item.Id.Substring(item.Id.LastIndexOf(FromToken, StringComparison.Ordinal) + FromToken.Length);
        }

        protected override XPathExpression ResultFilter
        {
            get { return ResultXPath; }
        }

        protected override Func<XDocument, Dictionary<string, XElement>> FragmentIndexFactory
        {
            get
            {
                return doc =>
                {
                    // Maps each series element's primname to that element, using ordinal
                    // comparison. Elements without a primname are skipped, and a repeated name
                    // keeps the last element.
                    var index = new Dictionary<string, XElement>(StringComparer.Ordinal);
                    foreach (var element in doc.Descendants("series"))
                    {
                        var name = (string)element.Attribute("primname");
                        if (name != null)
                        {
                            index[name] = element;
                        }
                    }
                    return index;
                };
            }
        }

        IEnumerable<Task<DownloadResult<MoveOrCopyCentralDatabaseResponse>>> ICentralDatabaseMoveOrCopyDownloadController.MoveOrCopyFile(ICollection<string> itemsToMove, string targetRepository, bool isCopy, bool overwrite, CancellationToken cancellationToken)
        {
            var servlet = isCopy ? CopyServlet : MoveServlet;
            // All items from one call share the same command, target and overwrite flag, so
            // BuildQuery can reuse the first item's prefix for the whole batch.
            var prefix = "&to=" + targetRepository;
            if (overwrite)
            {
                prefix += "&overwrite=1";
            }

            return DownloadAsync(itemsToMove.Select(x => (DownloadItemInformation)new UploadAndDownloadItemInformation(servlet + prefix + FromToken + x, "entity.TimeSeries", true)).ToList(), CachePreference.AvoidCache, cancellationToken);
        }

        protected sealed override DownloadTask<DownloadItemInformation> BuildQuery(IQueue<RequestItem<DownloadItemInformation>> items)
        {
            StringBuilder builder = null;
            List<DownloadItemInformation> result = null;
            WebRequestContext requestContext = null;

            for (RequestItem<DownloadItemInformation> peeked = items.Peek();
                peeked != null;
                peeked = items.Peek())
            {
                if (builder == null)
                {
                    // The first item's whole Id becomes the base of the URL and is always taken,
                    // even when it is longer than the limit on its own.
                    builder = new StringBuilder(peeked.Item.Id);
                    result = new List<DownloadItemInformation>();
                    requestContext = peeked.RequestContext;
                }
                else
                {
                    var xmlId = GetXmlId(peeked.Item);

                    // An item that would reach MaxQueryLength stays in the queue, because Pop has
                    // not run, and it starts the next task. For example,
                    // 'InHouse?a=copy&to=R&from=A' followed by B and C becomes '...&from=A;B;C'.
                    if (builder.Length + 1 + xmlId.Length >= MaxQueryLength)
                    {
                        break;
                    }

                    builder.Append(';');
                    builder.Append(xmlId);
                    requestContext = WebRequestContext.Merge(requestContext, peeked.RequestContext);
                }


                items.Pop();
                result.Add(peeked.Item);
            }

            if (builder == null)
            {
                return null;
            }

            return new DownloadTask<DownloadItemInformation>(builder.ToString(), result, requestContext);
        }
    }
}
