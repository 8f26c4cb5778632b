/*
 * Declares asynchronous loading of a named navigation tree under a cache preference; one overload
 * also takes a web request context and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

namespace ZallaRen.Providers.DefaultDatabase
{
  public interface ITreeLoader
  {
    Task<INavigationTree> DownloadTree(string treeName, CachePreference cachePreference);

    Task<INavigationTree> DownloadTree(string treeName, CachePreference cachePreference, WebRequestContext requestContext, CancellationToken cancellationToken);
  }
}
