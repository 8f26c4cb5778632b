#pragma warning disable CS0618
namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    using ZallaRen.Analytics;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
    using ZallaRen.AnalyticsProperties.PublishedAssets;


    /// <summary>
    /// JSON serialization context for parsing JSON manuscript for the UI.
    /// </summary>
    public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext
    {
        // ReSharper disable once InconsistentNaming
        private JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.VariableRestriction> Create_VariableRestriction(JsonSerializerOptions options)
        {
            // A converter registered on the options for VariableRestriction wins here. TryGet then
            // returns true with a type info that wraps that converter, and the object metadata
            // below is skipped entirely.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, out JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>? jsonTypeInfo))
            {
                // Both creators are null, so this metadata supplies no way to construct a
                // VariableRestriction. Because SerializeHandler is also null, writing walks the
                // property list from VariableRestrictionPropInit rather than a direct-write
                // method.
                JsonObjectInfoValues<ZallaRen.AnalyticsProperties.Analyses.VariableRestriction> objectInfo = new JsonObjectInfoValues<ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => VariableRestrictionPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = null
                };
                // CreateObjectInfo stores the initializer lambda without running it.
                // VariableRestrictionPropInit is invoked only when the library first needs the
                // property list, and it receives the same options instance.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, objectInfo);
                // A null NumberHandling means this type sets no override of its own, so the number
                // handling configured on the options is used.
                jsonTypeInfo.NumberHandling = null;
            }

            // This runs on both branches, so a type info wrapping a runtime converter is also
            // attributed to this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        // ReSharper disable once InconsistentNaming
        private static JsonPropertyInfo[] VariableRestrictionPropInit(JsonSerializerOptions options)
        {
            // The array holds exactly one slot because VariableRestriction exposes only Enabled
            // here. If a property were added, the array size and the index assignments would both
            // have to grow.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[1];

            // Enabled has both a getter and a setter, so it can be read and written.
            // JsonPropertyName is null, so its JSON name comes from "Enabled" after any naming
            // policy on the options is applied. The AttributeProviderFactory looks the property up
            // by reflection only when something asks for its attributes.
            JsonPropertyInfoValues<bool> info0 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.VariableRestriction),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled,
                Setter = static (obj, value) => ((ZallaRen.AnalyticsProperties.Analyses.VariableRestriction)obj).Enabled = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Enabled",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.VariableRestriction).GetProperty("Enabled", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), Array.Empty<Type>(), null),
            };

            // CreatePropertyInfo binds these values to the options, giving the JsonPropertyInfo
            // that the object metadata uses to read and write Enabled.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<bool>(options, info0);

            return properties;
        }

        // ReSharper disable once InconsistentNaming
        /// <summary>Provides overridden <see cref="VariableType"/> VariableType info.</summary>
        public JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.VariableType> VariableType => _VariableType ?? (_VariableType = (JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.VariableType>)Options.GetTypeInfo(typeof(ZallaRen.AnalyticsProperties.Analyses.VariableType)));

        // ReSharper disable once InconsistentNaming
        private JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.VariableType> Create_VariableType(JsonSerializerOptions options)
        {
            // VariableType is an enum, so any enum converter registered on the options takes
            // precedence over the default built below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, out JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.VariableType>? jsonTypeInfo))
            {
                // CreateValueInfo wraps the library's built-in enum converter, so VariableType is
                // treated as a single JSON value and has no property list.
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, JsonMetadataServices.GetEnumConverter<ZallaRen.AnalyticsProperties.Analyses.VariableType>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        // ReSharper disable once InconsistentNaming
        /// <summary>Provides overridden <see cref="AnalysisChannelProperties"/> AnalysisChannelProperties info.</summary>
        public JsonTypeInfo<ZallaRen.AnalyticsProperties.AnalysisChannelProperties> AnalysisChannelProperties => _AnalysisChannelProperties ?? (_AnalysisChannelProperties = (JsonTypeInfo<ZallaRen.AnalyticsProperties.AnalysisChannelProperties>)Options.GetTypeInfo(typeof(ZallaRen.AnalyticsProperties.AnalysisChannelProperties)));

        // ReSharper disable once InconsistentNaming
        private JsonTypeInfo<ZallaRen.AnalyticsProperties.AnalysisChannelProperties> Create_AnalysisChannelProperties(JsonSerializerOptions options)
        {
            // As with the other types, a runtime converter for AnalysisChannelProperties bypasses
            // all of the constructor and property metadata below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ZallaRen.AnalyticsProperties.AnalysisChannelProperties>(options, out JsonTypeInfo<ZallaRen.AnalyticsProperties.AnalysisChannelProperties>? jsonTypeInfo))
            {
                // Reading goes through the two-argument constructor. args[0] is cast to string and
                // args[1] to ImmutableSearchTree<string, object>. These casts only hold while the
                // Position values in AnalysisChannelPropertiesCtorParamInit stay 0 and 1 in that
                // order. The ConstructorAttributeProviderFactory looks up that same (string, tree)
                // constructor by reflection.
                JsonObjectInfoValues<ZallaRen.AnalyticsProperties.AnalysisChannelProperties> objectInfo = new JsonObjectInfoValues<ZallaRen.AnalyticsProperties.AnalysisChannelProperties>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new ZallaRen.AnalyticsProperties.AnalysisChannelProperties((string)args[0], (ZallaRen.Common.Collections.ImmutableSearchTree<string, object>)args[1]),
                    PropertyMetadataInitializer = _ => AnalysisChannelPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = AnalysisChannelPropertiesCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.AnalysisChannelProperties).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { typeof(string), typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>) }, null),
                    SerializeHandler = AnalysisChannelPropertiesSerializeHandler
                };
                // SerializeHandler is set here, so the object metadata includes the direct-write
                // AnalysisChannelPropertiesSerializeHandler alongside the property list.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ZallaRen.AnalyticsProperties.AnalysisChannelProperties>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        // ReSharper disable once InconsistentNaming
        private static JsonPropertyInfo[] AnalysisChannelPropertiesPropInit(JsonSerializerOptions options)
        {
            // Three entries: Id is declared on AnalysisChannelProperties itself, while
            // ManuscriptPropertyStore and Channels are declared on ManuscriptPropertiesBase. The
            // getters for the last two therefore cast the object to the base type. None of the
            // three has a setter.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[3];

            // Id is get-only, so on reading its value can reach the object only through the
            // constructor parameter named "id".
            JsonPropertyInfoValues<string> info0 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.AnalysisChannelProperties),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.AnalysisChannelProperties)obj).Id,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Id",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.AnalysisChannelProperties).GetProperty("Id", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), Array.Empty<Type>(), null),
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
            // This marks the Id getter as non-nullable in the metadata the library consults for
            // its nullable-annotation checks.
            properties[0].IsGetNullable = false;

            // The property store has no setter either. On reading, it is supplied through the
            // "manuscriptPropertyStore" constructor parameter at position 1.
            JsonPropertyInfoValues<ZallaRen.Common.Collections.ImmutableSearchTree<string, object>> info1 = new JsonPropertyInfoValues<ZallaRen.Common.Collections.ImmutableSearchTree<string, object>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)obj).ManuscriptPropertyStore,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ManuscriptPropertyStore",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase).GetProperty("ManuscriptPropertyStore", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>), Array.Empty<Type>(), null),
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<ZallaRen.Common.Collections.ImmutableSearchTree<string, object>>(options, info1);
            // The store is marked non-nullable for both the get and set directions, matching the
            // non-nullable constructor parameter.
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;

            // Channels is typed as IEnumerable<AnalysisChannelProperties>, so each element is
            // described by this same AnalysisChannelProperties metadata. It has no setter and no
            // matching constructor parameter.
            JsonPropertyInfoValues<IEnumerable<ZallaRen.AnalyticsProperties.AnalysisChannelProperties>> info2 = new JsonPropertyInfoValues<IEnumerable<ZallaRen.AnalyticsProperties.AnalysisChannelProperties>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)obj).Channels,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Channels",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase).GetProperty("Channels", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Collections.Generic.IEnumerable<ZallaRen.AnalyticsProperties.AnalysisChannelProperties>), Array.Empty<Type>(), null),
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo<IEnumerable<ZallaRen.AnalyticsProperties.AnalysisChannelProperties>>(options, info2);
            // Only the get direction is marked non-nullable for Channels, because it has no set
            // path.
            properties[2].IsGetNullable = false;

            return properties;
        }

        // ReSharper disable once InconsistentNaming
        private void AnalysisChannelPropertiesSerializeHandler(Utf8JsonWriter writer, ZallaRen.AnalyticsProperties.AnalysisChannelProperties value)
        {
            // A null instance is written as a JSON null literal instead of an object, so a null
            // nested in a collection still produces valid JSON.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // Members are written in a fixed order: Id, then ManuscriptPropertyStore, then
            // Channels. The names come from the PropName_ fields rather than from the property
            // metadata above.
            writer.WriteString(PropName_Id, value.Id);
            writer.WritePropertyName(PropName_ManuscriptPropertyStore);
            // The store goes through the full serializer with the ImmutableSearchTreeStringObject
            // type info, so whatever metadata or converter applies to that tree type is used here.
            JsonSerializer.Serialize(writer, value.ManuscriptPropertyStore, ImmutableSearchTreeStringObject);
            writer.WritePropertyName(PropName_Channels);
            // Channels is written by a separate handler of this class that is typed for the
            // enumerable. The object is closed only after that handler returns, so nested channels
            // end up inside this object.
            IEnumerableAnalysisChannelPropertiesSerializeHandler(writer, value.Channels);
            writer.WriteEndObject();
        }

        // ReSharper disable once InconsistentNaming
        private static JsonParameterInfoValues[] AnalysisChannelPropertiesCtorParamInit() => new JsonParameterInfoValues[]
        {
            new JsonParameterInfoValues
            {
                // Names and positions describe the two constructor parameters so that JSON members
                // can be matched to them. For example, the Id value binds to "id" at position 0,
                // becomes args[0], and is cast to string by the creator. Neither parameter has a
                // default value.
                Name = "id",
                ParameterType = typeof(string),
                Position = 0,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            },
            new JsonParameterInfoValues
            {
                Name = "manuscriptPropertyStore",
                ParameterType = typeof(ZallaRen.Common.Collections.ImmutableSearchTree<string, object>),
                Position = 1,
                HasDefaultValue = false,
                DefaultValue = null,
                IsNullable = false
            }
        };

        // ReSharper disable once InconsistentNaming
        /// <summary>Provides overridden <see cref="NestedItemsListRestrictionItem"/> NestedItems`1 info.</summary>
        public JsonTypeInfo<ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> NestedItemsListRestrictionItem => _NestedItemsListRestrictionItem ?? (_NestedItemsListRestrictionItem = (JsonTypeInfo<ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>)Options.GetTypeInfo(typeof(ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>)));

        // ReSharper disable once InconsistentNaming
        private JsonTypeInfo<ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> Create_NestedItemsListRestrictionItem(JsonSerializerOptions options)
        {
            // A converter on the options for NestedItems<ListRestrictionItem> replaces everything
            // built below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>(options, out JsonTypeInfo<ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>? jsonTypeInfo))
            {
                // Unlike AnalysisChannelProperties, this type is created through its parameterless
                // constructor, so no constructor parameter metadata is needed.
                JsonObjectInfoValues<ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> objectInfo = new JsonObjectInfoValues<ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>
                {
                    ObjectCreator = static () => new ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => NestedItemsListRestrictionItemPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, Array.Empty<Type>(), null),
                    SerializeHandler = NestedItemsListRestrictionItemSerializeHandler
                };
                // As with the other object types, CreateObjectInfo keeps the property initializer
                // lambda until the library first asks for the properties.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        // ReSharper disable once InconsistentNaming
        private static JsonPropertyInfo[] NestedItemsListRestrictionItemPropInit(JsonSerializerOptions options)
        {
            // The single slot holds Items, the only property described for
            // NestedItems<ListRestrictionItem>.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[1];

            // Items is an ObservableCollection<ListRestrictionItem> with a getter and no setter.
            JsonPropertyInfoValues<System.Collections.ObjectModel.ObservableCollection<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>> info0 = new JsonPropertyInfoValues<System.Collections.ObjectModel.ObservableCollection<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>),
                Converter = null,
                Getter = static obj => ((ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>)obj).Items,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Items",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>).GetProperty("Items", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.Collections.ObjectModel.ObservableCollection<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>), Array.Empty<Type>(), null),
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<System.Collections.ObjectModel.ObservableCollection<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem>>(options, info0);
            // The Items getter is marked non-nullable in the metadata used for nullable-annotation
            // checks.
            properties[0].IsGetNullable = false;

            return properties;
        }

        // ReSharper disable once InconsistentNaming
        private void NestedItemsListRestrictionItemSerializeHandler(Utf8JsonWriter writer, ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.ListRestrictionItem> value)
        {
            // Null is written as a JSON null literal instead of an object, matching the other
            // handler.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // The output has the shape {"Items": [...]}. The array itself is produced by
            // ObservableCollectionListRestrictionItemSerializeHandler, which writes into the
            // object opened just above.
            writer.WritePropertyName(PropName_Items);
            ObservableCollectionListRestrictionItemSerializeHandler(writer, value.Items);
            writer.WriteEndObject();
        }

        // ReSharper disable once InconsistentNaming
        /// <summary>Provides overridden <see cref="ObservableNestedItemsEnumEntryRateOfChangeMethod"/> ObservableNestedItems`1 info.</summary>
        public JsonTypeInfo<ZallaRen.AnalyticsProperties.ObservableNestedItems<ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>> ObservableNestedItemsEnumEntryRateOfChangeMethod => _ObservableNestedItemsEnumEntryRateOfChangeMethod ?? (_ObservableNestedItemsEnumEntryRateOfChangeMethod = (JsonTypeInfo<ZallaRen.AnalyticsProperties.ObservableNestedItems<ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>)Options.GetTypeInfo(typeof(ZallaRen.AnalyticsProperties.ObservableNestedItems<ZallaRen.AnalyticsProperties.Analyses.EnumEntry<ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>)));
    }
}
