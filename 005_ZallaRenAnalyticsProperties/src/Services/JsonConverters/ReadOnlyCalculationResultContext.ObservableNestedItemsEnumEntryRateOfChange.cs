/*
 * Supplies System.Text.Json metadata for two closed forms of ObservableNestedItems, one holding
 * EnumEntry<RateOfChangeMethod> values and one holding EnumEntry<RateOfChangeMode> values. Each
 * public property caches its JsonTypeInfo in a backing field on first read, which it gets by
 * asking Options for the type. Each Create_ method builds that metadata from a
 * parameterless-constructor creator, a property initializer and a serialize handler, unless a
 * converter registered in the options takes over. For the Method form the serialize handler writes
 * the object as a single Items member and hands the collection to the matching
 * ObservableItemCollection handler.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
    /// <summary>
    /// Cached metadata for the RateOfChangeMethod form; the backing field is state shared by every
    /// read of this property.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>> ObservableNestedItemsEnumEntryRateOfChangeMethod
    {
        // The ??= stores the first resolved instance so later reads return it without another
        // lookup; the cast is needed because GetTypeInfo returns the non-generic JsonTypeInfo.
        get => _ObservableNestedItemsEnumEntryRateOfChangeMethod ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>)Options.GetTypeInfo(typeof(ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>));
    }

    /// <summary>
    /// Builds the metadata for the RateOfChangeMethod form, taking the property list and serialize
    /// handler defined below.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>> Create_ObservableNestedItemsEnumEntryRateOfChangeMethod(global::System.Text.Json.JsonSerializerOptions options)
    {
        // When the options carry a custom converter for this type, that converter-based metadata
        // is returned and the object description below is skipped.
        if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>> jsonTypeInfo))
        {
            var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>
            {
                // Deserialization creates instances through the parameterless constructor; with no
                // parameterized creator and no constructor parameter metadata, no JSON values are
                // bound to constructor arguments.
                ObjectCreator = () => new ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => ObservableNestedItemsEnumEntryRateOfChangeMethodPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = ObservableNestedItemsEnumEntryRateOfChangeMethodSerializeHandler
            };
            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>(options, objectInfo);
            // A null NumberHandling means no per-type setting, so number handling comes from the
            // options.
            jsonTypeInfo.NumberHandling = null;
        }
        // Set in both branches, so the metadata records this context as its source whether or not
        // a runtime converter supplied it.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Describes the one serialized member, Items, so the returned array always has exactly one
    /// element.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ObservableNestedItemsEnumEntryRateOfChangeMethodPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[1];
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>),
            Converter = null,
            Getter = static obj => ((ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>)obj).Items,
            Setter = null,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Items",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>).GetProperty("Items", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>), global::System.Array.Empty<global::System.Type>(), null)
        };
        // The property is typed as ObservableItemCollection of the enum entries, the same type the
        // serialize handler passes on.
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>>(options, info0);
        // Marks the getter's result as non-nullable for the serializer's nullability handling.
        properties[0].IsGetNullable = false;

        return properties;
    }

    /// <summary>
    /// Writes one RateOfChangeMethod container to the writer; it is the handler named in the
    /// metadata above.
    /// </summary>
    private void ObservableNestedItemsEnumEntryRateOfChangeMethodSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMethod>>? value)
    {
        // A null container becomes a JSON null literal, and nothing else is written for it.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        // A non-null container always produces an object with one member, shaped {"Items": ...}.
        writer.WriteStartObject();
        // PropName_Items is used here as the member name, so this fast path does not look up the
        // name from the property metadata.
        writer.WritePropertyName(PropName_Items);
        // The contents of Items are written entirely by the collection's own handler, which must
        // leave the writer positioned so the closing brace below is valid.
        ObservableItemCollectionEnumEntryRateOfChangeMethodSerializeHandler(writer, value.Items);



        writer.WriteEndObject();
    }

    /// <summary>
    /// Cached metadata for the RateOfChangeMode form, resolved and stored the same way as the
    /// RateOfChangeMethod property above.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>> ObservableNestedItemsEnumEntryRateOfChangeMode
    {
        get => _ObservableNestedItemsEnumEntryRateOfChangeMode ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>>)Options.GetTypeInfo(typeof(ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>));
    }

    /// <summary>
    /// Builds the metadata for the RateOfChangeMode form with the same steps as the Method version,
    /// but uses the Mode property initializer and Mode serialize handler.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>> Create_ObservableNestedItemsEnumEntryRateOfChangeMode(global::System.Text.Json.JsonSerializerOptions options)
    {
        // As above, a custom converter found in the options replaces the object description.
        if (!TryGetTypeInfoForRuntimeCustomConverter<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>> jsonTypeInfo))
        {
            var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>>
            {
                // Instances are created through the parameterless constructor, and no values are
                // bound to constructor arguments.
                ObjectCreator = () => new ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => ObservableNestedItemsEnumEntryRateOfChangeModePropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                SerializeHandler = ObservableNestedItemsEnumEntryRateOfChangeModeSerializeHandler
            };
            // Only reached when no runtime converter applies; the metadata is built from the
            // description above.
            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<ObservableNestedItems<global::ZallaRen.AnalyticsProperties.Analyses.EnumEntry<global::ZallaRen.AnalyticsProperties.Analyses.RateOfChange.RateOfChangeMode>>>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }
        // Records this context as the source of the returned metadata in both branches.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
