using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    /// <summary>
    /// Fetches the update file from the signed-in server ("UpdateChecker"), never from the cache,
    /// so that a new release is seen on the next check.
    /// </summary>
    public sealed class UpdateCheckFileLoader : IUpdateCheckFileLoader
    {
        private readonly IDownloadAndDeserialize m_downloadAndDeserialize;

        public UpdateCheckFileLoader(IDownloadAndDeserialize downloadAndDeserialize)
        {
            m_downloadAndDeserialize = downloadAndDeserialize;
        }

        public Task<DownloadResult<XDocument>> DownloadUpdateCheckFile(CancellationToken cancellationToken)
        {
            return m_downloadAndDeserialize.Download<XDocument>("UpdateChecker", null, null, null, "config.general", CachePreference.AvoidCache, cancellationToken);
        }
    }
}
