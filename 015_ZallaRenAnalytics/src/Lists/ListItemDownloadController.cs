using ZallaRen.AnalyticsProperties.Lists;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using System;
using System.Linq;
using System.Xml.Linq;

namespace ZallaRen.Analytics.Lists
{
    /// <summary>
    /// Downloads a list item from the server.
    /// </summary>
    public sealed class ListItemDownloadController : XmlItemDownloadController<DownloadedListProperties, FileDownloadItemIdentity>
    {
        /// <summary>
        /// The servlet that the request is sent to.
        /// </summary>
        const string ListFileServlet = "ClientsFile?a=get&path=";

        readonly IApplicationInformation m_applicationInformation;
        /// <summary>
        /// Initializes a new instance of the <see cref="ListItemDownloadController"/> class.
        /// </summary>
        /// <param name="webConnector">The web service connection object to use.</param>
        /// <param name="cache">The cache to use for storing query responses.</param>
        /// <param name="errorSink">The error sink to push errors to.</param>
        public ListItemDownloadController(IWebConnector webConnector, IDataCache cache, IClock clock, IResolver resolver, IErrorSink errorSink, ILogger logger, IForeground foreground, IApplicationInformation applicationInformation)
            : base(webConnector, cache, clock, resolver, errorSink, logger, foreground)
        {
            m_applicationInformation = applicationInformation;
        }

        /// <summary>
        /// Returns a GET URI based on the given list of requests (which must all be the same type).
        /// </summary>
        /// <param name="items">The list of requests to check.</param>
        /// <returns>A GET URI file name to download.</returns>
        protected override DownloadTask<FileDownloadItemIdentity> BuildQuery(IQueue<RequestItem<FileDownloadItemIdentity>> items)
        {
            // Only one request is taken per task, so each file is fetched with its own GET.
            var request = items.Dequeue();

            if (request == null)
            {
                return null;
            }

            // The item id is appended as is to the path query parameter, with no encoding here.
            return new DownloadTask<FileDownloadItemIdentity>(ListFileServlet + request.Item.Id, new[] { request.Item }, request.RequestContext);
        }

        /// <summary>
        /// Converts the given XML document from the server into a document.
        /// </summary>
        /// <param name="id">The file name requested.</param>
        /// <param name="receivedData">The data received from the server.</param>
        /// <returns>The file data.</returns>
        protected override DownloadedListProperties ProcessItemDownloadResult(FileDownloadItemIdentity id, XDocument receivedData)
        {
            // A missing or unparsable RequiredVersion is ignored and the document is loaded
            // normally.
            if (Version.TryParse((string)receivedData.Root?.Element(DownloadedListProperties.DocumentXmlNamespace + "RequiredVersion"), out var requiredVersion))
            {
                // For example, client 2.3 against required 2.4 throws, while client 2.4 or later
                // goes on to load.
                if (m_applicationInformation.ClientApplicationVersion < requiredVersion)
                {
                    throw new DownloadException("Requries version " + requiredVersion.Description());
                }
            }

            // The version check must run before the base parse so documents for newer clients are
            // never loaded.
            return base.ProcessItemDownloadResult(id, receivedData);
        }
    }
}
