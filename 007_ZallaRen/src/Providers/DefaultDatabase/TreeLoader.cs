using System;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Communication;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Download;

namespace ZallaRen.Providers.DefaultDatabase
{
    /// <summary>
    /// Downloads the database's named navigation trees (Tree?name=N) through the client's
    /// downloader, which keeps each tree in the cache under the configuration policy; a failed
    /// download, or a name the server does not know, fails the task with the download error.
    /// </summary>
    public sealed class TreeLoader : ITreeLoader
    {
        private readonly IDownloadAndDeserialize m_downloadAndDeserialize;

        public TreeLoader(IDownloadAndDeserialize downloadAndDeserialize)
        {
            m_downloadAndDeserialize = downloadAndDeserialize;
        }

        public Task<INavigationTree> DownloadTree(string treeName, CachePreference cachePreference) =>
            DownloadTree(treeName, cachePreference, null!, CancellationToken.None);

        public Task<INavigationTree> DownloadTree(string treeName, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken) =>
            m_downloadAndDeserialize.Download<NavigationTree>("Tree?name=" + Uri.EscapeDataString(treeName), null!, null!, null!,
                    WellKnownCachePolicyNames.Config, cachePreference, requestContext, cancellationToken)
                .UnwrapDownloadResult<NavigationTree, INavigationTree>();
    }
}
