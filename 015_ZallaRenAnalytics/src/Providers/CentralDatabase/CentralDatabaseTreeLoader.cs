/*
 * Loads a named navigation tree by logging the request and delegating to the central-database
 * communicator, then unwraps the download result into the tree interface. It holds no state beyond
 * the two injected collaborators, so concurrent calls share nothing in this class.
 */
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using Unity;

using ZallaRen.Utilities.Async;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public sealed class CentralDatabaseTreeLoader : ICentralDatabaseTreeLoader
    {
        private readonly ILogger m_logger;
        private readonly ICentralDatabaseCommunicator m_communicator;

        public CentralDatabaseTreeLoader(ILogger logger, ICentralDatabaseCommunicator communicator)
        {
            m_logger = logger;
            m_communicator = communicator;
        }

        public Task<INavigationTree> DownloadTree(string treeName, CachePreference cachePreference,
            WebRequestContext? requestContext, CancellationToken cancellationToken)
        {
            m_logger.LogDebug($"Request for tree with name '{treeName}'");
            // UnwrapDownloadResult turns the communicator's NavigationTree download result into
            // the INavigationTree task that the interface promises.
            return m_communicator.DownloadTree(treeName, cachePreference, requestContext, cancellationToken)
                .UnwrapDownloadResult<NavigationTree, INavigationTree>();
        }
    }
}
