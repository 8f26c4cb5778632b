/*
 * Supplies System.Text.Json metadata and write logic for three ObservableNestedItems wrappers of
 * EnumEntry values (SeasonalAdjustmentMethod, HPFilterFactorType, CalculationMethod) and for
 * ResourceReferencesDto. Each Create_ method builds a JsonTypeInfo from object and property
 * descriptions, unless TryGetTypeInfoForRuntimeCustomConverter already supplies one, and then
 * stamps this context as its resolver. Each PropInit method describes the single Items property as
 * read-only. Each SerializeHandler writes the wrapper as an object holding only that property and
 * hands the collection to the matching ObservableItemCollection handler. The public properties
 * fetch a type info from Options once and keep it in a backing field.
 */
#nullable disable annotations
#nullable enable warnings
namespace ZallaRen.Analytics.PublishedAssetDtoService
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.Analytics;
    using ZallaRen.Common.Collections;
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
    using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
    using ZallaRen.AnalyticsProperties.Analyses.Statistics2;
    using ZallaRen.AnalyticsProperties.PublishedAssets;

    public partial class PublishedAssetDtoSerializationContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the property list for the SeasonalAdjustmentMethod wrapper: one entry for Items,
        /// read through a getter with no setter, so reading JSON cannot assign a new Items
        /// instance.
        /// </summary>
        private static JsonPropertyInfo[] ObservableNestedItemsEnumEntrySeasonalAdjustmentMethodPropInit(JsonSerializerOptions options)
        {
            // The array length of 1 matches the single property described below; adding a property
            // means enlarging it and filling the next slot.
            var properties = new JsonPropertyInfo[1];
            // AttributeProviderFactory finds the public or non-public instance Items property by
            // name and exact type through reflection, and is called only when attributes are
            // needed.
            var info0 = new JsonPropertyInfoValues<ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>),
                Converter = null,
                Getter = static (obj) => ((ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>)obj).Items,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Items",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>).GetProperty("Items", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>), global::System.Array.Empty<global::System.Type>(), null)!,
            };
            // CreatePropertyInfo turns the plain values into a JsonPropertyInfo bound to these
            // options, so the same options must be used for the type info that owns it.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Declares the Items getter non-nullable for the serializer's nullability checks.
            properties[0].IsGetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes a SeasonalAdjustmentMethod wrapper straight to the writer using the shared
        /// property name field, which avoids the per-property metadata path.
        /// </summary>
        private void ObservableNestedItemsEnumEntrySeasonalAdjustmentMethodSerializeHandler(Utf8JsonWriter writer, ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>? value)
        {
            // A null wrapper becomes the JSON literal null and nothing else is written; a non-null
            // one becomes an object with a single Items property.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // PropName_Items is used as the key, so the output name follows that field rather than
            // the PropertyName string in the metadata.
            writer.WritePropertyName(PropName_Items);
            // The collection handler is responsible for its own null check and layout; this method
            // only opens and closes the surrounding object.
            ObservableItemCollectionEnumEntrySeasonalAdjustmentMethodSerializeHandler(writer, value.Items);

            // Every WriteStartObject must be matched here, or the writer is left inside an
            // unclosed object.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Produces the type info for the HPFilterFactorType wrapper, used when Options.GetTypeInfo
        /// asks this context for that type.
        /// </summary>
        private JsonTypeInfo<ObservableNestedItems<EnumEntry<HPFilterFactorType>>> Create_ObservableNestedItemsEnumEntryHPFilterFactorType(JsonSerializerOptions options)
        {
            // When this returns true, the type info it provides is used as is and none of the
            // values below are built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableNestedItems<EnumEntry<HPFilterFactorType>>>(options, out JsonTypeInfo<ObservableNestedItems<EnumEntry<HPFilterFactorType>>> jsonTypeInfo))
            {
                // ObjectCreator calls the parameterless constructor; PropertyMetadataInitializer
                // defers PropInit until the property list is first needed, capturing the options
                // passed in here.
                var objectInfo = new JsonObjectInfoValues<ObservableNestedItems<EnumEntry<HPFilterFactorType>>>
                {
                    ObjectCreator = static () => new ObservableNestedItems<EnumEntry<HPFilterFactorType>>(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ObservableNestedItemsEnumEntryHPFilterFactorTypePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(ObservableNestedItems<EnumEntry<HPFilterFactorType>>).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ObservableNestedItemsEnumEntryHPFilterFactorTypeSerializeHandler
                };

                // CreateObjectInfo combines the creator, lazy property list and fast write handler
                // into one JsonTypeInfo.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Null leaves number handling to the options rather than overriding it for this
                // type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Runs on both paths, so a type info from a custom converter is also recorded as
            // coming from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Same single, setter-less Items description as the other wrappers, typed for
        /// HPFilterFactorType.
        /// </summary>
        private static JsonPropertyInfo[] ObservableNestedItemsEnumEntryHPFilterFactorTypePropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];
            var info0 = new JsonPropertyInfoValues<ObservableItemCollection<EnumEntry<HPFilterFactorType>>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ObservableNestedItems<EnumEntry<HPFilterFactorType>>),
                Converter = null,
                Getter = static (obj) => ((ObservableNestedItems<EnumEntry<HPFilterFactorType>>)obj).Items,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Items",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ObservableNestedItems<EnumEntry<HPFilterFactorType>>).GetProperty("Items", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ObservableItemCollection<EnumEntry<HPFilterFactorType>>), global::System.Array.Empty<global::System.Type>(), null)!,
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // As for the other wrappers, the getter is marked non-nullable.
            properties[0].IsGetNullable = false;
            return properties;
        }

        /// <summary>
        /// Null writes JSON null; otherwise writes an object whose only key is PropName_Items.
        /// </summary>
        private void ObservableNestedItemsEnumEntryHPFilterFactorTypeSerializeHandler(Utf8JsonWriter writer, ObservableNestedItems<EnumEntry<HPFilterFactorType>>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName(PropName_Items);
            // Delegates the collection body to the HPFilterFactorType collection handler.
            ObservableItemCollectionEnumEntryHPFilterFactorTypeSerializeHandler(writer, value.Items);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Lazily cached entry point: the first read asks Options for the type info and stores it,
        /// later reads return the stored value.
        /// </summary>
        public JsonTypeInfo<ObservableNestedItems<EnumEntry<HPFilterFactorType>>> ObservableNestedItemsEnumEntryHPFilterFactorType
        {
            // The cast relies on Options returning the typed JsonTypeInfo for this exact type; a
            // different instance type would throw InvalidCastException.
            get => _ObservableNestedItemsEnumEntryHPFilterFactorType ?? (_ObservableNestedItemsEnumEntryHPFilterFactorType = (JsonTypeInfo<ObservableNestedItems<EnumEntry<HPFilterFactorType>>>)Options.GetTypeInfo(typeof(ObservableNestedItems<EnumEntry<HPFilterFactorType>>)));
        }

        /// <summary>
        /// Builds the CalculationMethod wrapper type info in the same way as the HPFilterFactorType
        /// one, falling back to a runtime custom converter when present.
        /// </summary>
        private JsonTypeInfo<ObservableNestedItems<EnumEntry<CalculationMethod>>> Create_ObservableNestedItemsEnumEntryCalculationMethod(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableNestedItems<EnumEntry<CalculationMethod>>>(options, out JsonTypeInfo<ObservableNestedItems<EnumEntry<CalculationMethod>>> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<ObservableNestedItems<EnumEntry<CalculationMethod>>>
                {
                    ObjectCreator = static () => new ObservableNestedItems<EnumEntry<CalculationMethod>>(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ObservableNestedItemsEnumEntryCalculationMethodPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(ObservableNestedItems<EnumEntry<CalculationMethod>>).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ObservableNestedItemsEnumEntryCalculationMethodSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Number handling stays with the options, as for the other types.
                jsonTypeInfo.NumberHandling = null;
            }

            // Marks the result as coming from this context whichever branch produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes Items for the CalculationMethod wrapper as a public, non-virtual, read-only
        /// property.
        /// </summary>
        private static JsonPropertyInfo[] ObservableNestedItemsEnumEntryCalculationMethodPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[1];
            var info0 = new JsonPropertyInfoValues<ObservableItemCollection<EnumEntry<CalculationMethod>>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ObservableNestedItems<EnumEntry<CalculationMethod>>),
                Converter = null,
                Getter = static (obj) => ((ObservableNestedItems<EnumEntry<CalculationMethod>>)obj).Items,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Items",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ObservableNestedItems<EnumEntry<CalculationMethod>>).GetProperty("Items", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(ObservableItemCollection<EnumEntry<CalculationMethod>>), global::System.Array.Empty<global::System.Type>(), null)!,
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            properties[0].IsGetNullable = false;
            return properties;
        }

        /// <summary>
        /// Null input gives JSON null; otherwise an object with Items, whose body comes from the
        /// CalculationMethod collection handler.
        /// </summary>
        private void ObservableNestedItemsEnumEntryCalculationMethodSerializeHandler(Utf8JsonWriter writer, ObservableNestedItems<EnumEntry<CalculationMethod>>? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WritePropertyName(PropName_Items);
            ObservableItemCollectionEnumEntryCalculationMethodSerializeHandler(writer, value.Items);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Cached on first access through Options.GetTypeInfo, like the other public type info
        /// properties.
        /// </summary>
        public JsonTypeInfo<ObservableNestedItems<EnumEntry<CalculationMethod>>> ObservableNestedItemsEnumEntryCalculationMethod
        {
            get => _ObservableNestedItemsEnumEntryCalculationMethod ?? (_ObservableNestedItemsEnumEntryCalculationMethod = (JsonTypeInfo<ObservableNestedItems<EnumEntry<CalculationMethod>>>)Options.GetTypeInfo(typeof(ObservableNestedItems<EnumEntry<CalculationMethod>>)));
        }

        /// <summary>
        /// Cached accessor for ResourceReferencesDto metadata; the value comes from Options and is
        /// kept in _ResourceReferencesDto after the first read.
        /// </summary>
        public JsonTypeInfo<ResourceReferencesDto> ResourceReferencesDto
        {
            get => _ResourceReferencesDto ?? (_ResourceReferencesDto = (JsonTypeInfo<ResourceReferencesDto>)Options.GetTypeInfo(typeof(ResourceReferencesDto)));
        }

        /// <summary>
        /// Unlike the wrappers, ResourceReferencesDto has no parameterless creator, so reading JSON
        /// must collect constructor arguments before the instance exists.
        /// </summary>
        private JsonTypeInfo<ResourceReferencesDto> Create_ResourceReferencesDto(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<ResourceReferencesDto>(options, out JsonTypeInfo<ResourceReferencesDto> jsonTypeInfo))
            {
                // ObjectCreator is null and the parameterized creator casts args[0] to
                // List<string>; the argument order comes from ResourceReferencesDtoCtorParamInit,
                // so position 0 must stay the List<string> parameter.
                var objectInfo = new JsonObjectInfoValues<ResourceReferencesDto>
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static args => new ResourceReferencesDto((List<string>)args[0]),
                    PropertyMetadataInitializer = _ => ResourceReferencesDtoPropInit(options),
                    ConstructorParameterMetadataInitializer = ResourceReferencesDtoCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(ResourceReferencesDto).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, new global::System.Type[] { typeof(List<string>) }, null),
                    SerializeHandler = ResourceReferencesDtoSerializeHandler
                };

                // The resulting type info writes through ResourceReferencesDtoSerializeHandler and
                // reads by binding JSON values to the constructor parameter, with remaining
                // properties described by ResourceReferencesDtoPropInit.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // Recorded as originating from this context, as for every type info built here.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
