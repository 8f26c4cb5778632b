/*
 * Supplies System.Text.Json metadata and write routines for three shapes: ResourceReferencesDto,
 * ImmutableSearchTree<string, object>, and ObservableItemCollection lists of EnumEntry values.
 * Each public JsonTypeInfo property resolves its metadata once through Options.GetTypeInfo and
 * caches it in a backing field. The Create_ methods build that metadata, unless a converter
 * registered at runtime in the options takes over. The PropInit methods describe each property for
 * the general reflection-free path. The SerializeHandler methods write JSON directly with a
 * Utf8JsonWriter, calling each other for nested values.
 */
namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
		/// <summary>
		/// Describes the single References property, which is written under the JSON name
		/// "resource_references" rather than its CLR name. The getter casts the boxed object back
		/// to ResourceReferencesDto. The setter always throws InvalidOperationException because the
		/// property is init-only. Reading therefore has to fill References through the constructor
		/// parameter described in ResourceReferencesDtoCtorParamInit, whose Name matches
		/// PropertyName here.
		/// </summary>
		private static JsonPropertyInfo[] ResourceReferencesDtoPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];

            // AttributeProviderFactory looks the property up by reflection only when attributes
            // are requested. It matches the exact signature: an instance property, public or not,
            // returning List<string> and taking no index parameters.
            var info0 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<string>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.PublishedAssets.ResourceReferencesDto),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.PublishedAssets.ResourceReferencesDto)obj).References,
                Setter = static (obj, value) => throw new global::System.InvalidOperationException("Setting init-only properties is not supported in source generation mode."),
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "References",
                JsonPropertyName = "resource_references",
                AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.PublishedAssets.ResourceReferencesDto).GetProperty("References", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::System.Collections.Generic.List<string>), types: global::System.Array.Empty<Type>(), modifiers: null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Marking both directions non-nullable lets the serializer reject a JSON null for
            // References, or a null value when writing, when the options enforce nullable
            // annotations.
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
            return properties;
        }

        /// <summary>
        /// Describes the one constructor parameter at Position 0. HasDefaultValue is false and
        /// DefaultValue is null, so no default is substituted from the parameter declaration.
        /// IsNullable false applies the same null rule as the property metadata above.
        /// </summary>
        private static JsonParameterInfoValues[] ResourceReferencesDtoCtorParamInit()
        {
            return new JsonParameterInfoValues[]
            {
				new JsonParameterInfoValues
				{
					Name = "References",
					ParameterType = typeof(global::System.Collections.Generic.List<string>),
					Position = 0,
					HasDefaultValue = false,
					DefaultValue = null,
					IsNullable = false,
				},
            };
        }

        /// <summary>
        /// Fast write path for ResourceReferencesDto that bypasses the property metadata. A null
        /// DTO becomes the JSON literal null. Otherwise it writes an object holding exactly one
        /// key, taken from the PropName_resource_references field. The References list itself is
        /// written by ListStringSerializeHandler.
        /// </summary>
        private void ResourceReferencesDtoSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.PublishedAssets.ResourceReferencesDto value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // The key and the list must come between WriteStartObject and WriteEndObject,
            // otherwise the writer would produce an unbalanced object.
            writer.WriteStartObject();

            writer.WritePropertyName(PropName_resource_references);
			this.ListStringSerializeHandler(writer, value.References);

			writer.WriteEndObject();
        }

        /// <summary>
        /// The first read asks Options for the type info, which routes back to this resolver. Later
        /// reads return the cached instance through ??=. If two threads read at the same moment,
        /// both may resolve it, and either result is the one kept.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>> ImmutableSearchTreeStringObject
        {
            get => this._ImmutableSearchTreeStringObject ??= (JsonTypeInfo<global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>>)this.Options.GetTypeInfo(typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>));
        }

        /// <summary>
        /// When TryGetTypeInfoForRuntimeCustomConverter finds a converter for the tree type in the
        /// options, that converter's info is used as is. Otherwise plain object metadata is built.
        /// With both ObjectCreator and ObjectWithParameterizedConstructorCreator null, there is no
        /// way to construct a tree, so this metadata only supports writing. SerializeHandler is
        /// null, so writing goes through the property list from
        /// ImmutableSearchTreeStringObjectPropInit.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>> Create_ImmutableSearchTreeStringObject(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>>(options, out JsonTypeInfo<global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ImmutableSearchTreeStringObjectPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = null,
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>>(options, objectInfo);
                // A null NumberHandling leaves number handling to whatever the options specify.
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }

            // Set on both branches, so even converter-backed info records this context as its
            // source.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Lists eight read-only properties: IsEmpty, Value, Left, Right, Key, Keys, Values and
        /// Pairs. Every Setter is null. Every JsonPropertyName is null, so the names come from the
        /// CLR names, adjusted by any naming policy in the options. Left and Right are themselves
        /// trees, so writing one node recurses through its children. Keys, Values and Pairs are
        /// enumerables that are written out alongside them.
        /// </summary>
        private static JsonPropertyInfo[] ImmutableSearchTreeStringObjectPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[8];

            var info0 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).IsEmpty,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsEmpty",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("IsEmpty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<Type>(), modifiers: null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // Value is typed as object, so each stored value is written according to its runtime
            // type, not a fixed contract.
            var info1 = new JsonPropertyInfoValues<object>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Value,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Value",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Value", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(object), types: global::System.Array.Empty<Type>(), modifiers: null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // Left uses the tree type itself, so its metadata points back to this same type info.
            // Nesting depth in the output follows the depth of the tree.
            var info2 = new JsonPropertyInfoValues<global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Left,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Left",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Left", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>), types: global::System.Array.Empty<Type>(), modifiers: null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            // IsGetNullable false marks the getter as never returning null. Under enforced
            // nullable annotations, a null child here would make writing fail.
            properties[2].IsGetNullable = false;

            var info3 = new JsonPropertyInfoValues<global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Right,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Right",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Right", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>), types: global::System.Array.Empty<Type>(), modifiers: null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // Same non-null rule as Left, applied to the right child.
            properties[3].IsGetNullable = false;

            var info4 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Key,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Key",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Key", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<Type>(), modifiers: null),
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            // Keys is exposed as IEnumerable<string>. The serializer enumerates it at write time
            // and emits a JSON array.
            var info5 = new JsonPropertyInfoValues<global::System.Collections.Generic.IEnumerable<string>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Keys,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Keys",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Keys", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::System.Collections.Generic.IEnumerable<string>), types: global::System.Array.Empty<Type>(), modifiers: null),
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            // Declared non-null for reading, as are Values and Pairs below.
            properties[5].IsGetNullable = false;

            // Values is exposed as IEnumerable<object>, so each element is written by its runtime
            // type, as with Value.
            var info6 = new JsonPropertyInfoValues<global::System.Collections.Generic.IEnumerable<object>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Values,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Values",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Values", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::System.Collections.Generic.IEnumerable<object>), types: global::System.Array.Empty<Type>(), modifiers: null),
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            properties[6].IsGetNullable = false;

            // Pairs is an enumerable of KeyValuePair<string, object>. Each pair is written as an
            // object with Key and Value members, subject to the naming policy.
            var info7 = new JsonPropertyInfoValues<global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object>>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Converter = null,
                Getter = static (obj) => ((global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)obj).Pairs,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Pairs",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>).GetProperty("Pairs", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, object>>), types: global::System.Array.Empty<Type>(), modifiers: null),
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);
            properties[7].IsGetNullable = false;

            return properties;
        }

        /// <summary>
        /// Same lazy caching as ImmutableSearchTreeStringObject, here for the list of
        /// EnumEntry&lt;RateOfChangeMethod&gt; items.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>> ObservableItemCollectionEnumEntryRateOfChangeMethod
        {
            get => this._ObservableItemCollectionEnumEntryRateOfChangeMethod ??= (JsonTypeInfo<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>)this.Options.GetTypeInfo(typeof(global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>));
        }

        /// <summary>
        /// If no runtime converter applies, the list is described as an IList whose elements are
        /// EnumEntry&lt;RateOfChangeMethod&gt;. ObjectCreator is null, so no instance factory is
        /// supplied for reading. Writing uses the fast handler
        /// ObservableItemCollectionEnumEntryRateOfChangeMethodSerializeHandler.
        /// </summary>
        private JsonTypeInfo<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>> Create_ObservableItemCollectionEnumEntryRateOfChangeMethod(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>(options, out JsonTypeInfo<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>> jsonTypeInfo))
            {
                var collectionInfo = new JsonCollectionInfoValues<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>
                {
                    ObjectCreator = null,
                    SerializeHandler = this.ObservableItemCollectionEnumEntryRateOfChangeMethodSerializeHandler,
                };

                jsonTypeInfo = JsonMetadataServices.CreateIListInfo<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>, global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>(options, collectionInfo);
                // A null NumberHandling defers to the options, as in the tree metadata.
                jsonTypeInfo.NumberHandling = default(JsonNumberHandling?);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Writes a null collection as JSON null and anything else as an array. For example, a list
        /// of two entries becomes [e0,e1], and an empty list becomes [].
        /// </summary>
        private void ObservableItemCollectionEnumEntryRateOfChangeMethodSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>> value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartArray();

            // The loop walks the list by index up to Count rather than with an enumerator. Each
            // element is written by EnumEntryRateOfChangeMethodSerializeHandler, which decides how
            // an individual entry, including a null one, appears.
            for (int i = 0; i < value.Count; i++)
            {
                this.EnumEntryRateOfChangeMethodSerializeHandler(writer, value[i]);
            }

            writer.WriteEndArray();
        }

        /// <summary>
        /// Same lazy, cached lookup through Options.GetTypeInfo, here for the list of
        /// EnumEntry&lt;RateOfChangeMode&gt; items.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>> ObservableItemCollectionEnumEntryRateOfChangeMode
        {
            get => this._ObservableItemCollectionEnumEntryRateOfChangeMode ??= (JsonTypeInfo<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>>)this.Options.GetTypeInfo(typeof(global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>));
        }
    }
}
