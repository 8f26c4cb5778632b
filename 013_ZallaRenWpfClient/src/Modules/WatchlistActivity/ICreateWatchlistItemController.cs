/*
 * Shows a dialog that creates a watchlist item for a file document, and asynchronously returns an
 * Mri.
 */
using ZallaRen.Common;
using ZallaRen.WpfClient.Documents;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface ICreateWatchlistItemController
    {
        Task<Mri> ShowDialog( IFileDocument document );
    }
}
