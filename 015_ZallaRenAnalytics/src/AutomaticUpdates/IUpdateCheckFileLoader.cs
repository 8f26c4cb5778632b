/*
 * Downloads the update-check file as an XML document, wrapped in a DownloadResult and cancellable
 * through the token.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.AutomaticUpdates
{
    public interface IUpdateCheckFileLoader
    {
        Task<DownloadResult<XDocument>> DownloadUpdateCheckFile(CancellationToken cancellationToken);
    }
}
