/*
 * Entry point for resolving entity lists: one list yields one task, several lists yield a list of
 * tasks, and an attribute value list yields values plus a cached flag.
 */
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.EntityList
{
    public interface IEntityListManager
    {
        Task<ResolveEntityListResult> ResolveEntityList(IEntityList entityList, CachePreference cachePreference, CancellationToken cancellationToken);
        /// <summary>
        /// Returns tasks rather than awaited results, matching the task-list parameters that the
        /// execution interfaces take for parent data.
        /// </summary>
        IReadOnlyList<Task<ResolveEntityListResult>> ResolveEntityList(IReadOnlyList<IEntityList> entityLists, CachePreference cachePreference, CancellationToken cancellationToken);
        Task<(IReadOnlyList<DictionaryAttributeValue> attributeValues, bool cached)> ResolveAttributeValueList(IEntityList entityList, CancellationToken cancellationToken);
    }
}
