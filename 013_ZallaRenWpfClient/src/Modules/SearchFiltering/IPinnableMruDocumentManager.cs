/*
 * Exposes recent files as an observable collection of PinnableMri, with methods that add or remove
 * whole batches of Mri entries.
 */
namespace ZallaRen.WpfClient.Modules.SearchFiltering {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using ZallaRen.Common;
    using ZallaRen.WpfClient.Utilities;

    public interface IPinnableMruDocumentManager {
        ObservableCollection<PinnableMri> RecentFiles { get;  }
        void AddToRecentlyUsedFiles(IEnumerable<Mri> files);
        void RemoveFromRecentlyUsedFiles(IEnumerable<Mri> files);
    }
}
