/*
 * Contract that asynchronously computes highlight results for a collection of entities, returning
 * a dictionary keyed by string, with cancellation supported.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EntityHighlighting
{
    public interface IEntityHighlightProvider
    {
        Task<IDictionary<string, EntityHighlightResult>> GetHighlightsForEntities(
            IReadOnlyCollection<EntityInstanceThatHasAnInstanceViewModel> entities, CancellationToken cancellationToken);
    }
}
