/*
 * Contract for a recent-files list: callers add or remove batches of Mri values, and views observe
 * the pinnable RecentFiles collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.MruBrowser
{
    public interface IMruDocumentManager
    {
        ObservableCollection<PinnableMri> RecentFiles { get; }

        void AddToRecentlyUsedFiles(IEnumerable<Mri> files);
        void RemoveFromRecentlyUsedFiles(IEnumerable<Mri> files);
    }
}
