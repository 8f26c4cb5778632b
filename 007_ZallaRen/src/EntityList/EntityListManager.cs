/*
 * Dispatches an entity list to the execution interface it implements and hands that execution the
 * resolutions of its parent lists. Entity-list parents recurse through the batch overload, which
 * yields one task per parent. Attribute-value parents go through the attribute-value resolver
 * instead. Every call shares the single evaluation context built in the constructor. The child
 * gets tasks rather than finished results, so its execution decides when to await them.
 */
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.EntityList
{
    /// <summary>
    /// Resolves entity lists and attribute value lists. A list that builds on other lists
    /// (<see cref="IEntityListOperation"/>) has its parents resolved first: entity lists into their
    /// entities (<see cref="IEntityListFromEntitiesExecution"/>), attribute value lists into their
    /// values (<see cref="IEntityListFromAttributeValuesExecution"/>); the list then makes its own
    /// result from them.
    /// </summary>
    public sealed class EntityListManager : IEntityListManager
    {
        private readonly EntityListEvaluationContext m_context;

        public EntityListManager(IEntityCatalog entityCatalog, IEntityDefinitionCollectionSource entityDefinitionCollectionSource,
            IDictionaryAttributeCollectionSource attributeDictionarySource, ISearchResultLoader searchResultLoader, ITitleGenerator titleGenerator)
        {
            m_context = new EntityListEvaluationContext(entityCatalog, entityDefinitionCollectionSource, attributeDictionarySource, searchResultLoader, titleGenerator);
        }

        public Task<ResolveEntityListResult> ResolveEntityList(IEntityList entityList, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            switch (entityList)
            {
                case IEntityListFromEntitiesExecution fromEntities:
                    // A list that is no operation has an empty parent list, so its execution
                    // receives zero parent tasks and the recursion stops there.
                    return fromEntities.GetListOfEntities(ResolveEntityList(Parents(entityList), cachePreference, cancellationToken), m_context, cachePreference, cancellationToken);
                case IEntityListFromAttributeValuesExecution fromAttributeValues:
                    // ToList starts each parent's attribute-value resolution once, here, instead
                    // of again on every enumeration. A parent that is no attribute-value list
                    // throws NotSupportedException synchronously at this point, before the child's
                    // execution runs.
                    var parentValues = Parents(entityList).Select(parent => ResolveAttributeValueList(parent, cancellationToken)).ToList();
                    return fromAttributeValues.GetListOfEntities(parentValues, m_context, cachePreference, cancellationToken);
                default:
                    // Any other list type throws synchronously rather than returning a faulted
                    // task.
                    throw new NotSupportedException($"The entity list {entityList.Id} of type {entityList.GetType().Name} cannot be resolved into entities.");
            }
        }

        /// <summary>
        /// Returns one task per input list, in input order; ToList starts them all at once.
        /// </summary>
        public IReadOnlyList<Task<ResolveEntityListResult>> ResolveEntityList(IReadOnlyList<IEntityList> entityLists, CachePreference cachePreference, CancellationToken cancellationToken) =>
            entityLists.Select(entityList => ResolveEntityList(entityList, cachePreference, cancellationToken)).ToList();

        public Task<(IReadOnlyList<DictionaryAttributeValue> attributeValues, bool cached)> ResolveAttributeValueList(IEntityList entityList, CancellationToken cancellationToken) =>
            entityList is IAttributeValueListExecution execution
                ? execution.GetListOfAttributeValues(m_context, cancellationToken)
                : throw new NotSupportedException($"The entity list {entityList.Id} of type {entityList.GetType().Name} is no attribute value list.");

        /// <summary>
        /// A list that is not an operation, or whose ParentEntityList is null, yields an empty
        /// array rather than null.
        /// </summary>
        private static IReadOnlyList<IEntityList> Parents(IEntityList entityList) =>
            (entityList as IEntityListOperation)?.ParentEntityList ?? Array.Empty<IEntityList>();
    }
}
