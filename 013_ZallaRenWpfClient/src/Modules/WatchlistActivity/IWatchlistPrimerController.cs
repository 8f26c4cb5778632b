/*
 * Shows the primer dialog, given the document Mris already present and the target repository id.
 */
using ZallaRen.Common;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Modules.WatchlistActivity
{
    public interface IWatchlistPrimerController
    {
        Task ShowDialog( HashSet<Mri> existingDocuments, string targetRepositoryId );
    }
}
