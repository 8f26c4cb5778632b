using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.EntityHighlighting
{
    /// <summary>
    /// Asks every registered highlight provider about the entities and gives each entity the
    /// highlights found for its primary name, replacing those the same kind of provider gave before.
    /// </summary>
    public sealed class EntityHighlightManager : IEntityHighlightManager
    {
        private readonly IEntityHighlightProvider[] m_providers;

        public EntityHighlightManager(IEntityHighlightProvider[] providers)
        {
            m_providers = providers;
        }

        public async Task AssignHighlights(IReadOnlyCollection<EntityInstanceThatHasAnInstanceViewModel> entities, CancellationToken cancellationToken)
        {
            var results = await Task.WhenAll(m_providers.Select(p => p.GetHighlightsForEntities(entities, cancellationToken))).ConfigureAwait(true);
            cancellationToken.ThrowIfCancellationRequested();

            foreach (var entity in entities.Where(e => e.PrimaryName != null))
            {
                foreach (var highlights in results)
                {
                    if (highlights.TryGetValue(entity.PrimaryName, out var highlight))
                    {
                        entity.RemoveHighlights(highlight.ProviderType);
                        entity.AddHighlight(highlight);
                    }
                }
            }
        }
    }
}
