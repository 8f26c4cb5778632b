/*
 * Path search controller: it gives the shared search controller the list-of-entities command with
 * a path parameter. The search controller then appends each encoded query and filter and sends one
 * request per query.
 */
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;
using ZallaRen.Utilities;
using Unity;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class CentralDatabasePathSearchDownloadController :
        CentralDatabaseSearchDownloadController, ICentralDatabasePathSearchDownloadController
    {
        public CentralDatabasePathSearchDownloadController(IResolver resolver, IWebConnector webConnector, IDataCache cache, IClock clock, IErrorSink errorSink, ILogger logger, IForeground foreground) 
            : base("InHouse?a=getListOfEntities&path=", resolver, webConnector, cache, clock, errorSink, logger, foreground)
        {
        }
    }
}
