/*
 * Receives batches of links to open, either as actions or as files with cancellation, and each
 * call returns a link collection. Closing reports whether the target accepts being closed in a
 * given mode.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.Activities {
    public interface ILinkTarget {

        Task<IReadOnlyCollection<Mri>> OpenActionLinks(IReadOnlyCollection<Mri> links);

        Task<IReadOnlyCollection<Mri>> OpenFileLinks(IReadOnlyCollection<Mri> links, CancellationToken cancellationToken);

        CancelResult Closing(CloseMode mode);
    }
}
