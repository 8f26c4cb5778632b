/*
 * Binds the shared central-database search download logic to the text search request prefix. The
 * class adds no members, so all download, caching and dispatch behaviour comes from the base
 * class.
 */
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using Unity;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class CentralDatabaseTextSearchDownloadController : CentralDatabaseSearchDownloadController, ICentralDatabaseTextSearchDownloadController
    {
        /// <summary>
        /// The prefix ends in an open text= parameter, so the search value has to follow it
        /// directly in the request string.
        /// </summary>
        public CentralDatabaseTextSearchDownloadController(IResolver resolver, IWebConnector webConnector, IDataCache cache,
            IClock clock, IErrorSink errorSink, ILogger logger, IForeground foreground)
            : base("InHouse?a=getListOfEntities&text=", resolver, webConnector, cache,
                clock, errorSink, logger, foreground)
        {
        }
    }
}
