/*
 * Resolves "System"-store names to entity-related macro types. One-part names map to the fixed
 * MacroType.Entities or MacroType.Query. Two-part names build an EntityType or an
 * EntityDefinitionType only when the second part is a key in the entity definition collection,
 * which is fetched asynchronously on every such lookup. Unmatched input returns null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace ZallaRen.Analytics.Providers.Macro
{
    public class EntityTypeProvider : MacroTypeProvider
    {
        public EntityTypeProvider(IEntityDefinitionCollectionSource definitions)
        {
            Definitions = definitions;
        }

        public override async Task<MacroType> TryLoadType(LoaderContext loaderContext, string store, IReadOnlyList<string> names, CachePreference cachePreference)
        {
            if (store != "System")
                return null;
            // Zero or more than two name parts skip both branches and return null.
            switch (names.Count)
            {
                case 1:
                    switch (names[0])
                    {
                        case "Entities":
                            return MacroType.Entities;
                        case "Query":
                            return MacroType.Query;
                    }
                    break;

                case 2:
                    switch (names[0])
                    {
                        case "EntityTypes":
                            {
                                // Nothing is cached here, so each two-part lookup awaits the
                                // collection again.
                                var entityDefinitions = await Definitions.EntityDefinitionCollectionAsync.ConfigureAwait(false);
                                // Only the key's presence matters and the definition itself is
                                // discarded: ["EntityTypes","Bond"] gives EntityType("Bond") only
                                // if "Bond" is a key, and null otherwise.
                                if (entityDefinitions.TryGetValue(names[1], out _))
                                {
                                    return new EntityType(names[1]);
                                }

                                break;
                            }

                        case "EntityDefinitions":
                            {
                                var entityDefinitions = await Definitions.EntityDefinitionCollectionAsync.ConfigureAwait(false);
                                if (entityDefinitions.TryGetValue(names[1], out _))
                                {
                                    return new EntityDefinitionType(names[1]);
                                }

                                break;
                            }
                    }

                    break;
            }
            return null;
        }

        /// <summary>
        /// Set once in the constructor and read only by TryLoadType.
        /// </summary>
        private IEntityDefinitionCollectionSource Definitions { get; }
    }
}
