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
using ZallaRen.Communication.Download;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class CentralDatabaseDeleteDownloadController : XmlFragmentDownloadController<CentralDatabaseResponse, DownloadItemInformation>, ICentralDatabaseDeleteDownloadController
    {
        /// <summary>
        /// $id is bound to GetXmlId for each item, so each item's response is its own entity
        /// element.
        /// </summary>
        private static readonly XPathExpression ResultXPath = XPathExpression.Compile("//entity[@primname=$id]");
        /// <summary>
        /// GetXmlId strips exactly this prefix from each Id, so the two must stay in sync.
        /// </summary>
        private const String DeleteServlet = "InHouse?a=delEntities&ids=";

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="CentralDatabaseDeleteDownloadController"/> class.
        /// </summary>
        public CentralDatabaseDeleteDownloadController(
            IResolver resolver,
            IWebConnector webConnector,
            Communication.Cache.IDataCache cache,
            IClock clock,
            IErrorSink errorSink,
            ILogger logger,
            IForeground foreground)
            : base(webConnector, cache, clock, resolver, errorSink, logger, foreground)
        {
        }
        #endregion

        #region ICentralDatabaseDeleteDownloadController Members

        IEnumerable<Task<DownloadResult<CentralDatabaseResponse>>> ICentralDatabaseDeleteDownloadController.Delete(IEnumerable<string> items, CancellationToken cancellationToken)
        {
            // Each Id is the full servlet URL plus one name. AvoidCache keeps a delete from ever
            // being answered from the cache.
            return base.DownloadAsync(items.Select(x => (DownloadItemInformation)new UploadAndDownloadItemInformation(DeleteServlet + x, "entity.TimeSeries", true)).ToList(), CachePreference.AvoidCache, cancellationToken);
        }

        #endregion

        #region XmlFragmentDownloadController

        protected override XPathExpression ResultFilter => ResultXPath;

        protected override Func<XDocument, Dictionary<string, XElement>> FragmentIndexFactory
        {
            get { return doc =>
            {
                // The lookup is ordinal and case-sensitive. When a primary name repeats, the last
                // element wins.
                var dictionary = new Dictionary<string, XElement>(StringComparer.Ordinal);
                foreach (var entityElement in doc.Descendants("entity"))
                {
                    // usually this should throw if null (it would indicate a bug), but in this case it is skipped as a mean of defensive programming and forward compatible code
                    var primaryNameAttribute = (string)entityElement.Attribute("primname");
                    if (primaryNameAttribute != null)
                    {
                        dictionary[primaryNameAttribute] = entityElement;
                    }
                }
                return dictionary;
            }; }
        }

        /// <summary>
        /// Gets the xml identifier.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The xml id to search for.</returns>
        protected override string GetXmlId(DownloadItemInformation item)
        {
            return item.Id.Substring(DeleteServlet.Length);
        }

        /// <summary>
        /// The first item's full Id starts the URL and later names are appended as ";name", e.g.
        /// "InHouse?a=delEntities&amp;ids=A;B". Their request contexts are merged. This returns
        /// null once the queue is empty.
        /// </summary>
        protected override DownloadTask<DownloadItemInformation> BuildQuery(IQueue<RequestItem<DownloadItemInformation>> items)
        {
            StringBuilder builder = null;
            List<DownloadItemInformation> list = null; // this allocates a little bit however this is the price we pay so that we are able to update partially too if the error occurs later in the request.
            WebRequestContext context = null;
            for (var item = items.Peek(); item != null; item = items.Peek())
            {
                if (builder == null) // this is the first item
                {
                    // The first item is always taken, even when its Id alone reaches
                    // MaxQueryLength.
                    builder = new StringBuilder(item.Item.Id);
                    list = new List<DownloadItemInformation>();
                    context = item.RequestContext;
                }
                else
                {
                    var xmlId = GetXmlId(item.Item);
                    // The 1 counts the ';' separator, and >= keeps the query strictly shorter than
                    // MaxQueryLength. The item that would overflow stays queued for the next
                    // batch.
                    if (builder.Length + 1 + xmlId.Length >= MaxQueryLength)
                    {
                        break;
                    }
                    builder.Append(';');
                    builder.Append(xmlId);
                    context = WebRequestContext.Merge(context, item.RequestContext);
                }
                // An item is popped only after it has been added, so anything left in the queue is
                // untouched.
                items.Pop();
                list.Add(item.Item);
            }

            if (builder == null) // we have nothing anymore to process
            {
                return null;
            }

            return new DownloadTask<DownloadItemInformation>(builder.ToString(), list, context);
        }


        #endregion
    }
}
