/*
 * Builds entities from parent attribute values supplied as unfinished tasks, so the implementation
 * chooses when to await each; cache preference and cancellation are passed through.
 */
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.EntityList
{
    public interface IEntityListFromAttributeValuesExecution
    {
        Task<ResolveEntityListResult> GetListOfEntities(IReadOnlyList<Task<(IReadOnlyList<DictionaryAttributeValue> attributeValues, bool cached)>> parentAttributeValues, EntityListEvaluationContext context, CachePreference cachePreference, CancellationToken cancellationToken);
    }
}
