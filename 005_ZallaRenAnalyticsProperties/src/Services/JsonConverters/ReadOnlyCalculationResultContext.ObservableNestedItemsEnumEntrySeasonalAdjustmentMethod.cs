/*
 * Supplies System.Text.Json metadata and direct writers for ObservableNestedItems wrappers around
 * enum-entry collections of rate-of-change modes, seasonal adjustment methods and HP filter factor
 * types. Public type-info properties resolve their metadata once through Options and cache it in
 * backing fields. The Create_ method builds object metadata from a parameterless creator, a
 * deferred initializer for the single Items property, and a serialize handler. Each serialize
 * handler writes an object with one Items member and hands the collection to the matching
 * ObservableItemCollection handler on this same context.
 */
#nullable disable

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
    using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustment;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Services.JsonConverters;
    using ZallaRen.Common;
    using ZallaRen.Common.Collections;
    using ZallaRen.Common.Translations;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Describes the only serialized member of the rate-of-change wrapper, Items. The getter
        /// casts the boxed instance, and the Setter is null, so this metadata gives no way to
        /// assign Items. The attribute provider finds the property by reflection only when its
        /// attributes are requested.
        /// </summary>
        private static JsonPropertyInfo[] ObservableNestedItemsEnumEntryRateOfChangeModePropInit(JsonSerializerOptions options)
        {
            // The length of one matches the single Items entry filled in below.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[1];
            JsonPropertyInfoValues<ObservableItemCollection<EnumEntry<RateOfChangeMode>>> info0 = new JsonPropertyInfoValues<ObservableItemCollection<EnumEntry<RateOfChangeMode>>>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ObservableNestedItems<EnumEntry<RateOfChangeMode>>),
                Converter = null,
                Getter = static obj => ((ObservableNestedItems<EnumEntry<RateOfChangeMode>>)obj).Items,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Items",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ObservableNestedItems<EnumEntry<RateOfChangeMode>>).GetProperty("Items", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, Type.DefaultBinder, typeof(ObservableItemCollection<EnumEntry<RateOfChangeMode>>), Array.Empty<Type>(), Array.Empty<System.Reflection.ParameterModifier>())
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Marks the Items getter as not returning null, which the serializer checks when the
            // options respect nullable annotations.
            properties[0].IsGetNullable = false;
            return properties;
        }

        /// <summary>
        /// A null wrapper is written as a JSON null literal. Any other wrapper is written as an
        /// object with exactly one member, for example {"Items": [...]}.
        /// </summary>
        private void ObservableNestedItemsEnumEntryRateOfChangeModeSerializeHandler(Utf8JsonWriter writer, ObservableNestedItems<EnumEntry<RateOfChangeMode>> value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Items);
            // The collection is written by the rate-of-change collection handler, so the whole
            // nested structure goes out in one pass through the same writer.
            this.ObservableItemCollectionEnumEntryRateOfChangeModeSerializeHandler(writer, value.Items);
            writer.WriteEndObject();
        }

        /// <summary>
        /// The first read asks Options for the metadata and stores the cast result in the backing
        /// field. Later reads return the cached instance without another lookup.
        /// </summary>
        public JsonTypeInfo<ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>> ObservableNestedItemsEnumEntrySeasonalAdjustmentMethod
        {
            get => this._ObservableNestedItemsEnumEntrySeasonalAdjustmentMethod ??= (JsonTypeInfo<ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>>)this.Options.GetTypeInfo(typeof(ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>));
        }

        private JsonTypeInfo<ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>> Create_ObservableNestedItemsEnumEntrySeasonalAdjustmentMethod(JsonSerializerOptions options)
        {
            // If the options give this type a runtime custom converter, that type info is used as
            // it is and the object metadata below is not built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>>(options, out JsonTypeInfo<ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>> jsonTypeInfo))
            {
                JsonObjectInfoValues<ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>> objectInfo = new JsonObjectInfoValues<ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>>()
                {
                    ObjectCreator = static () => new ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ObservableNestedItemsEnumEntrySeasonalAdjustmentMethodPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, Type.DefaultBinder, Array.Empty<Type>(), Array.Empty<System.Reflection.ParameterModifier>()),
                    SerializeHandler = this.ObservableNestedItemsEnumEntrySeasonalAdjustmentMethodSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Leaving number handling null lets the options-level setting apply to this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // This runs on both branches, so converter-based and object-based type info alike
            // record this context as the resolver that produced them.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Has the same shape as the rate-of-change initializer, but is bound to the
        /// seasonal-adjustment wrapper and its Items collection type.
        /// </summary>
        private static JsonPropertyInfo[] ObservableNestedItemsEnumEntrySeasonalAdjustmentMethodPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[1];
            JsonPropertyInfoValues<ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>> info0 = new JsonPropertyInfoValues<ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>),
                Converter = null,
                Getter = static obj => ((ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>)obj).Items,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Items",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>>).GetProperty("Items", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, Type.DefaultBinder, typeof(ObservableItemCollection<EnumEntry<SeasonalAdjustmentMethod>>), Array.Empty<Type>(), Array.Empty<System.Reflection.ParameterModifier>())
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            // Declares the getter non-nullable for the nullable-annotation checks, as the
            // rate-of-change variant does.
            properties[0].IsGetNullable = false;
            return properties;
        }

        /// <summary>
        /// Writes null for a null wrapper and otherwise writes a one-member object whose Items
        /// value is produced by the seasonal-adjustment collection handler.
        /// </summary>
        private void ObservableNestedItemsEnumEntrySeasonalAdjustmentMethodSerializeHandler(Utf8JsonWriter writer, ObservableNestedItems<EnumEntry<SeasonalAdjustmentMethod>> value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Items);
            this.ObservableItemCollectionEnumEntrySeasonalAdjustmentMethodSerializeHandler(writer, value.Items);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Uses the same lazy resolve-and-cache pattern for the HP filter factor wrapper. The first
        /// access fetches the metadata from Options, and later reads return the stored instance.
        /// </summary>
        public JsonTypeInfo<ObservableNestedItems<EnumEntry<HPFilterFactorType>>> ObservableNestedItemsEnumEntryHPFilterFactorType
        {
            get => this._ObservableNestedItemsEnumEntryHPFilterFactorType ??= (JsonTypeInfo<ObservableNestedItems<EnumEntry<HPFilterFactorType>>>)this.Options.GetTypeInfo(typeof(ObservableNestedItems<EnumEntry<HPFilterFactorType>>));
        }
    }
}
