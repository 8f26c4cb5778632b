/*
 * Shows a dialog that edits a ResourceLink and synchronously returns a ResourceLink.
 */
using ZallaRen.Analytics.Watchlist;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IEditResourceLinkItemController
    {
        ResourceLink ShowDialog(ResourceLink resource);
    }
}
