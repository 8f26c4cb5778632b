/*
 * Obtains an Update asynchronously from a forcedUpdate flag and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    public interface IUpdateProvider
    {
        Task<Update> DownloadUpdate(bool forcedUpdate, CancellationToken cancellationToken);
    }
}
