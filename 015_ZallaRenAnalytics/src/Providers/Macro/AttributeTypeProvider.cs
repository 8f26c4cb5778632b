/*
 * Resolves macro type names in the "System" store that refer to attributes and attribute sources,
 * checking each name against the attribute and entity-definition collections. A single name
 * "Attributes" yields the attribute collection type. Two-part names pick a category by the first
 * part and look up the second. Unknown stores, unknown categories, other name counts and names
 * missing from the collections all return null, so another provider can try.
 */
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Providers.Macro;

public class AttributeTypeProvider : MacroTypeProvider
{
    public AttributeTypeProvider(
        IDictionaryAttributeCollectionSource attributes,
        IEntityDefinitionCollectionSource entities)
    {
        Attributes = attributes;
        Entities = entities;
    }

    public override async Task<MacroType?> TryLoadType(
        LoaderContext loaderContext,
        string store,
        IReadOnlyList<string> names,
        CachePreference cachePreference)
    {
        // Check if types is in the right store
        if (store != "System")
            return null;

        // The one-part name is handled before the count check because every other form needs
        // exactly two parts.
        if (names.Count == 1 && names[0] == "Attributes")
            return MacroType.Attributes;

        // Check if types has the correct number of entries
        if (names.Count != 2)
            return null;

        var axisName = names[0];

        // The first part picks which collection the second part is looked up in, for example
        // ["AttributeTypes", "Price"].
        if (axisName == "AttributeTypes")
        {
            var collection = await Attributes.AttributeCollectionAsync
                .ConfigureAwait(false);

            var name = names[1];
            if (collection.TryGetValue(name, out var definition))
            {
                // The attribute's TypeCode picks the generic argument. A Double attribute named
                // "Price" gives AttributeType<double>("Price"). A String attribute named
                // "Frequency" returns the shared Frequency type instead. Any other code, including
                // String, falls back to AttributeType<string>.
                return definition.TypeCode switch
                {
                    TypeCode.Int32 => new AttributeType<int>(name),
                    TypeCode.Double => new AttributeType<double>(name),
                    TypeCode.Boolean => new AttributeType<bool>(name),
                    TypeCode.DateTime => new AttributeType<DateTime>(name),
                    TypeCode.String when name == "Frequency" =>
                        MacroType.Frequency,
                    _ => new AttributeType<string>(name)
                };
            }
        }
        else if (axisName == "AttributeSources")
        {
            var collection = await Entities.EntityDefinitionCollectionAsync
                .ConfigureAwait(false);

            var name = names[1];
            // Only the presence of the entity definition is checked; its value is not used.
            if (collection.TryGetValue(name, out _))
            {
                return new AttributeSourceType(name);
            }
        }
        else if (axisName == "AttributeDefinitions")
        {
            var collection = await Attributes.AttributeCollectionAsync
                .ConfigureAwait(false);

            var name = names[1];
            // Unlike "AttributeTypes", the definition's TypeCode is ignored here; presence alone
            // yields the type.
            if (collection.TryGetValue(name, out _))
                return new AttributeDefinitionType(name);
        }

        return null;
    }

    private IDictionaryAttributeCollectionSource Attributes { get; }

    private IEntityDefinitionCollectionSource Entities { get; }
}
