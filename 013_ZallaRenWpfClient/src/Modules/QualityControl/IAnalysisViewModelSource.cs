/*
 * Builds an analysis view model from a set of series asynchronously. The cancellation token lets a
 * caller abandon the build before it completes.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.QualityControl
{
    public interface IAnalysisViewModelSource
    {
        Task<IAnalysisViewModel> CreateViewModelAsync(IEnumerable<Series> series, CancellationToken cancellationToken);
    }
}
