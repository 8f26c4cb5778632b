/*
 * Macro type for one named entity definition. Property lookups resolve names found in the value
 * list of the context attribute keyed by this entity name, and each produces a getter that loads
 * the entity through the entity catalog. Instance function lookups first take the base == and !=
 * functions, then offer Search with a query argument, which returns a list of entities, and Load
 * with a string argument, which returns one entity or an empty value. Every catalog and search
 * call passes CancellationToken.None, so none of them can be cancelled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using ZallaRen.Communication.Entity;
using ZallaRen.Communication.Search;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    public class EntityDefinitionType : DotNetModuleType<EntityDefinition>
    {
        /// <summary>
        /// The type name embeds the entity name, so each entity definition gets its own distinct
        /// type name.
        /// </summary>
        public EntityDefinitionType(string entityName)
            : base("System", $"EntityDefinitions.{entityName}")
        {
            EntityName = entityName;
        }

        public string EntityName { get; }

        public override async Task<(MacroMember, MacroMember)> TryGetProperty(
            IMacroExecutionContext context,
            bool isStatic,
            string name)
        {
            // The attribute is looked up by EntityName, not by the property name, and isStatic is
            // never checked, so static and instance lookups behave the same.
            if (context.Attributes.TryGetValue(EntityName, out var attribute))
            {
                if (!attribute.IsHiddenFromUser)
                {
                    if (attribute.UsesValueList)
                    {
                        // The property name must be one of the attribute's values; a null lookup
                        // result means it is not, and the method then returns the default pair of
                        // two nulls.
                        if (await attribute.TryGetValue(name, CancellationToken.None).ConfigureAwait(false) != null)
                        {
                            var type = new EntityType(EntityName);
                            return (
                                new DotNetPropertyGetter<IEntity>(
                                    name,
                                    type,
                                    c => GetEntity(c, name)),
                                null);
                        }
                    }
                }
            }

            return default;
        }

        public override async Task<MacroMember> TryGetFunction(
            IMacroExecutionContext context,
            bool isStatic,
            string name,
            IReadOnlyList<MacroType> parameterTypes)
        {
            // The base ==/!= result is returned first, so those operator names never reach the
            // Search and Load checks.
            var result = await base.TryGetFunction(context, isStatic, name, parameterTypes).ConfigureAwait(false);
            if (result != null)
            {
                return result;
            }

            if (isStatic)
            {
                return null;
            }

            // string.Equals here is ordinal and case-sensitive, so "search" does not match.
            if ((string.Equals(name, "Search")) &&
                (parameterTypes.Count == 1) &&
                (parameterTypes[0] is QueryType))
            {
                var listType = new ListType(new EntityType(EntityName));
                // The list type is created once at lookup and captured, so every entity from the
                // search is wrapped with its item type.
                result = new DotNetFunction(
                    name,
                    listType,
                    parameterTypes,
                    (c, i, a) => Search(c, i, a, listType));
            }
            else if ((string.Equals(name, "Load")) &&
                (parameterTypes.Count == 1) &&
                (parameterTypes is IReadOnlyList<MacroType> parameters) &&
                (parameters.Count == 1) &&
                (parameters[0] is StringType parameter0))
            {
                var type = new EntityType(EntityName);
                // nullAsEmpty is set so that a failed load, which Load reports as null, comes back
                // as an empty entity instance instead of a wrapped null.
                result = new DotNetFunction<EntityDefinition, string, IEntity>(
                    name,
                    type,
                    parameterTypes,
                    Load,
                    nullAsEmpty: true);
            }

            return result;
        }

        /// <summary>
        /// The EntityDefinition receiver is not used; primaryName alone identifies the entity to
        /// load.
        /// </summary>
        private static async Task<IEntity> Load(
            IMacroExecutionContext context,
            EntityDefinition instance,
            string primaryName)
        {
            var resolver = context.Resolver;
            var request = new ItemRequest(primaryName);
            var ec = context.CalculationContext;
            var ct = CancellationToken.None;
            var entityCatalog = resolver.Resolve<IEntityCatalog>();
            // Only one request is sent, so Single expects exactly one task and throws if the
            // catalog returns any other count.
            var entityTask = entityCatalog.LoadEntitiesAsync(new[] { request }, ec, ct).Single();
            var result = await entityTask.ConfigureAwait(false);
            // On failure, the failures output is discarded and null is returned, which the
            // nullAsEmpty flag then turns into an empty instance.
            if (result.Result(out var value, out var failures))
            {
                return value;
            }

            return null;
        }

        private static async Task<MacroInstance> Search(
            IMacroExecutionContext context,
            MacroInstance instance,
            IReadOnlyList<MacroInstance> args,
            ListType listType)
        {
            var entityDefinition = instance.Unwrap<EntityDefinition>();
            // The query builder passed as the argument is turned into a query for this specific
            // entity definition.
            var query = args[0].Unwrap<SearchQueryBuilder>().ToSearchQuery(entityDefinition);
            // The context's cache preference is passed through, and the single query is wrapped in
            // a list with capacity one.
            var searchResults = await context.Resolver.Resolve<ISearchResultLoader>().SearchAsync(new List<SearchQuery>(1) { query }, context.CachePreference, CancellationToken.None).ConfigureAwait(false);
            // One query was sent, so Single expects exactly one result and throws otherwise.
            var searchResult = searchResults.Single();
            return new ListInstance(
                listType,
                searchResult.Result("Search failed.").Select(e => (MacroInstance)new DotNetInstance<IEntity>(listType.ItemType, (IEntity)e)).ToList());
        }

        /// <summary>
        /// This follows the same loading steps as Load, but unlike Load it does not turn a failure
        /// into null; it calls the parameterless Result and returns whatever that gives.
        /// </summary>
        private static async Task<IEntity> GetEntity(IMacroExecutionContext context, string name)
        {
            var resolver = context.Resolver;
            var request = new ItemRequest(name);
            var ec = context.CalculationContext;
            var ct = CancellationToken.None;
            var entityCatalog = resolver.Resolve<IEntityCatalog>();
            var entityTask = entityCatalog.LoadEntitiesAsync(new[] { request }, ec, ct).Single();
            var result = await entityTask.ConfigureAwait(false);
            return result.Result();
        }
    }
}
