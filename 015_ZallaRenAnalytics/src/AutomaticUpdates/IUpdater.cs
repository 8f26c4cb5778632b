/*
 * Two steps: download an Update, reporting int progress through the callback with cancellation,
 * then launch the installation, which returns a bool.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    public interface IUpdater
    {
        Task DownloadAsync(Update update, Action<int> progressCallback, CancellationToken cancellationToken);

        bool LaunchInstallation();
    }
}
