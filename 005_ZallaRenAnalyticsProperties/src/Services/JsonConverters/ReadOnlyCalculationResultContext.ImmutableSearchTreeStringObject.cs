/*
 * Describes to System.Text.Json how to read the public properties of ImmutableSearchTree<string,
 * object>, and gives cached access to metadata for a collection of rate-of-change method entries.
 * The property builder returns an array of eight property descriptions, each pairing a property
 * name with a typed getter and a lazy reflection lookup for its attributes. Every description has
 * a null setter, so these properties are written when serializing but never filled when
 * deserializing. The type-info accessor defers to the context's Options, so the options' resolver
 * chain decides which metadata is returned.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Translations;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesJsonConverter;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesCalendarJsonConverter;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Source generation context for System.Text.Json serialization.
    /// All serializable types are explicitly declared.
    /// </summary>
    // Result objects
    // Analysis property types
    // Variable types
    // Additional variable types for deserialization
    // Additional types for optimization
    // TimeChart template types - explicitly name TimeChart IGraphTemplate
      // PieChart template types
    // BarChart template types - explicitly name BarChart IGraphTemplate
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the property list for ImmutableSearchTree&lt;string, object&gt; against the given
        /// options. Array order sets the order in which the properties are written: IsEmpty, Value,
        /// Left, Right, Key, Keys, Values, Pairs.
        /// </summary>
        private static JsonPropertyInfo[] ImmutableSearchTreeStringObjectPropInit(JsonSerializerOptions options)
        {
            // The size is fixed at eight, one slot per property below. Adding a property to the
            // tree needs both a larger array and a new filled slot, or serialization will meet a
            // null entry.
            var properties = new JsonPropertyInfo[8];

            // Each values block follows the same rules. Converter, NumberHandling and
            // IgnoreCondition are null, so the options' defaults apply. JsonPropertyName is null,
            // so the written name is PropertyName after the options' naming policy. The getter
            // casts the boxed instance back to the tree type before reading the property.
            var info0 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static obj => ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).IsEmpty,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsEmpty",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("IsEmpty",
                    System.Reflection.BindingFlags.Instance | 
                    System.Reflection.BindingFlags.Public | 
                    System.Reflection.BindingFlags.NonPublic, 
                    binder: null,
                    returnType: typeof(bool),
                    types: System.Array.Empty<System.Type>(),
                    modifiers: null),
            };

            // CreatePropertyInfo binds the description to these options, so the result belongs
            // only to this options instance. The bool type means IsEmpty is never null.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(
                options,
                info0
            );

            // Value is declared as object, so System.Text.Json writes it using the runtime type of
            // the stored value. A value whose runtime type the options can't resolve will make
            // serialization fail.
            var info1 = new JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static obj => ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Value,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Value",
                    System.Reflection.BindingFlags.Instance | 
                    System.Reflection.BindingFlags.Public | 
                    System.Reflection.BindingFlags.NonPublic, 
                    binder: null,
                    returnType: typeof(object),
                    types: System.Array.Empty<System.Type>(),
                    modifiers: null),
            };

            // IsGetNullable is left at its default here, so a null Value is written as JSON null.
            properties[1] = JsonMetadataServices.CreatePropertyInfo(
                options,
                info1
            );

            // Left has the same type as its declaring tree, so writing one node writes its whole
            // left subtree recursively. A deep tree counts against the options' maximum depth.
            var info2 = new JsonPropertyInfoValues<ZallaRen.Common.Collections.ImmutableSearchTree<string, object>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static obj => ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Left,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Left",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Left",
                    System.Reflection.BindingFlags.Instance | 
                    System.Reflection.BindingFlags.Public | 
                    System.Reflection.BindingFlags.NonPublic, 
                    binder: null,
                    returnType: typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                    types: System.Array.Empty<System.Type>(),
                    modifiers: null),
            };

            // The attribute lookup passes an empty parameter-type array, so it finds only the
            // non-indexed Left property with the exact return type. Non-public members are also
            // searched.
            properties[2] = JsonMetadataServices.CreatePropertyInfo(
                options,
                info2
            );
            // Marks the Left getter as non-nullable. When the options respect nullable
            // annotations, a null Left makes serialization throw instead of writing null.
            properties[2].IsGetNullable = false;

            // Right mirrors Left: it has the same tree type and recurses into the right subtree.
            // With both children present, one node expands into two nested objects.
            var info3 = new JsonPropertyInfoValues<ZallaRen.Common.Collections.ImmutableSearchTree<string, object>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static obj => ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Right,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Right",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Right",
                    System.Reflection.BindingFlags.Instance | 
                    System.Reflection.BindingFlags.Public | 
                    System.Reflection.BindingFlags.NonPublic, 
                    binder: null,
                    returnType: typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                    types: System.Array.Empty<System.Type>(),
                    modifiers: null),
            };

            // Bound to the same options as the other seven, so every property of the tree shares
            // one naming policy and one set of converters.
            properties[3] = JsonMetadataServices.CreatePropertyInfo(
                options,
                info3
            );
            // Right is non-nullable like Left. A null Right fails under nullable-annotation
            // checking, while an empty tree node is still allowed.
            properties[3].IsGetNullable = false;

            // Key is a string, and IsGetNullable is not set for it, so a node without a key writes
            // JSON null instead of failing.
            var info4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static obj => ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Key,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Key",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Key",
                    System.Reflection.BindingFlags.Instance | 
                    System.Reflection.BindingFlags.Public | 
                    System.Reflection.BindingFlags.NonPublic, 
                    binder: null,
                    returnType: typeof(string),
                    types: System.Array.Empty<System.Type>(),
                    modifiers: null),
            };

            // No converter is named, so the key is written with the options' string converter.
            properties[4] = JsonMetadataServices.CreatePropertyInfo(
                options,
                info4
            );

            // Keys is an IEnumerable<string> with no setter, so it is written as a JSON array but
            // can't be read back into the tree through this description.
            var info5 = new JsonPropertyInfoValues<IEnumerable<string>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static obj => ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Keys,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Keys",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Keys",
                    System.Reflection.BindingFlags.Instance | 
                    System.Reflection.BindingFlags.Public | 
                    System.Reflection.BindingFlags.NonPublic, 
                    binder: null,
                    returnType: typeof(IEnumerable<string>),
                    types: System.Array.Empty<System.Type>(),
                    modifiers: null),
            };

            // The enumerable is walked while the node is being written, so the keys are taken from
            // the tree at that moment.
            properties[5] = JsonMetadataServices.CreatePropertyInfo(
                options,
                info5
            );
            // Keys must not be null when nullable annotations are respected. An empty sequence is
            // allowed and writes [].
            properties[5].IsGetNullable = false;

            // Values holds object elements, so each element is written by its runtime type, just
            // like Value.
            var info6 = new JsonPropertyInfoValues<IEnumerable<object>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static obj => ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Values,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Values",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Values",
                    System.Reflection.BindingFlags.Instance | 
                    System.Reflection.BindingFlags.Public | 
                    System.Reflection.BindingFlags.NonPublic, 
                    binder: null,
                    returnType: typeof(IEnumerable<object>),
                    types: System.Array.Empty<System.Type>(),
                    modifiers: null),
            };

            // Binds the Values description to the options. Every element type reached at runtime
            // must be resolvable by them.
            properties[6] = JsonMetadataServices.CreatePropertyInfo(
                options,
                info6
            );
            // Values must be non-null under nullable-annotation checking. An empty node should
            // return an empty sequence rather than null.
            properties[6].IsGetNullable = false;

            // Pairs is written as an array of KeyValuePair objects. Under default naming, each
            // pair carries a Key and a Value property.
            var info7 = new JsonPropertyInfoValues<IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static obj => ((ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Pairs,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Pairs",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Pairs",
                    System.Reflection.BindingFlags.Instance | 
                    System.Reflection.BindingFlags.Public | 
                    System.Reflection.BindingFlags.NonPublic, 
                    binder: null,
                    returnType: typeof(IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>),
                    types: System.Array.Empty<System.Type>(),
                    modifiers: null),
            };

            // Binding to the options applies the naming policy to the Key and Value names of each
            // pair as well.
            properties[7] = JsonMetadataServices.CreatePropertyInfo(
                options,
                info7
            );
            // Pairs has the same non-null rule as Keys and Values.
            properties[7].IsGetNullable = false;

            // Returns the filled array. Slots 0 to 7 are all set, so no entry is null.
            return properties;
        }

        /// <summary>
        /// Exposes the type metadata for an ObservableItemCollection of EnumEntry values over
        /// RateOfChangeMethod.
        /// </summary>
        public JsonTypeInfo<ZallaRen.Common.Collections.ObservableItemCollection<EnumEntry<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>> ObservableItemCollectionEnumEntryRateOfChangeMethod
        {
            // The first read resolves the metadata through the options, and later reads return the
            // stored value.
            get
            {
                // ??= stores the result in the backing field only while that field is null. The
                // cast assumes that GetTypeInfo returns the generic JsonTypeInfo for exactly this
                // collection type.
                return _ObservableItemCollectionEnumEntryRateOfChangeMethod ??= (JsonTypeInfo<ZallaRen.Common.Collections.ObservableItemCollection<EnumEntry<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>)Options.GetTypeInfo(
                    typeof(ZallaRen.Common.Collections.ObservableItemCollection<EnumEntry<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>));
            }
        }}
}
