/*
 * Builds entities from parent entity list results supplied as tasks, and exposes a list of entity
 * names.
 */
using ZallaRen.Communication;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.EntityList
{
    public interface IEntityListFromEntitiesExecution
    {
        IReadOnlyList<string> EntityNames { get; }
        Task<ResolveEntityListResult> GetListOfEntities(IReadOnlyList<Task<ResolveEntityListResult>> parentEntityData, EntityListEvaluationContext context, CachePreference cachePreference, CancellationToken cancellationToken);
    }
}
