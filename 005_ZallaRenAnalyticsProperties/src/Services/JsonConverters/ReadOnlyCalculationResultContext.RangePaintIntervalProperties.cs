/*
 * Describes how RangePaintIntervalProperties is written to and read from JSON, as part of the
 * ReadOnlyCalculationResultContext serializer context. Create_RangePaintIntervalProperties builds
 * the type's metadata for one options instance, unless the runtime converter check already hands
 * back a type info. The metadata it builds has three parts: a parameterless creator, a property
 * list built on demand by RangePaintIntervalPropertiesPropInit, and a direct write handler. The
 * property list describes six properties, the last of which, ChannelId, is declared on
 * ChannelIdPropertiesBase. RangePaintIntervalPropertiesSerializeHandler writes those same six
 * properties in the same order and passes the nested Start, End and Color values to other handlers
 * of this class. The file also exposes a lazily cached type info for the time chart's
 * SubtitleProperties.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
    /// <summary>
    /// Creates metadata for the <see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties"/> type.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties> Create_RangePaintIntervalProperties(global::System.Text.Json.JsonSerializerOptions options)
    {
        // When this check succeeds, its out value is used as it is and none of the metadata below
        // is built; only the OriginatingResolver assignment after the block still applies.
        if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties> jsonTypeInfo))
        {
            var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties>
            {
                // Reading JSON first creates an empty instance through the parameterless
                // constructor and then fills it through the property setters, because no
                // parameterized constructor creator is supplied.
                ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => RangePaintIntervalPropertiesPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SerializeHandler = RangePaintIntervalPropertiesSerializeHandler
            };

            // This combines the options with the values above into the type info that is returned.
            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties>(options, objectInfo);
            // A null NumberHandling leaves number handling to whatever the options specify.
            jsonTypeInfo.NumberHandling = null;
        }
        // This is set on both paths, so a type info obtained from the runtime converter check is
        // also marked as coming from this context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
    /// <summary>
    /// Returns one entry per serialized property in a fixed order: SortOrder, Start, End, Color,
    /// UseCustomStyle, ChannelId. RangePaintIntervalPropertiesSerializeHandler writes the same
    /// order, so a property added or moved here needs the matching change there.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] RangePaintIntervalPropertiesPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        // The length must equal the number of entries filled below; adding a property means
        // raising it, or the new index throws at runtime.
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[6];
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties)obj).SortOrder,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties)obj).SortOrder = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "SortOrder",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties).GetProperty("SortOrder", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info0);
        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.PointInTime>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties)obj).Start,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties)obj).Start = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Start",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties).GetProperty("Start", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Common.Entities.PointInTime), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.PointInTime>(options, info1);
        // Start is marked as non-nullable for both reading and writing, so options that enforce
        // nullability annotations reject a null Start; End gets the same marking below, while the
        // other four properties get none.
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;
        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Entities.PointInTime>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties)obj).End,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties)obj).End = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "End",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties).GetProperty("End", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.Common.Entities.PointInTime), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Entities.PointInTime>(options, info2);
        properties[2].IsGetNullable = false;
        properties[2].IsSetNullable = false;
        // Color is the WPF media color type, and the serialize handler writes it through
        // ColorSerializeHandler instead of a plain value write.
        var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Windows.Media.Color>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties)obj).Color,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties)obj).Color = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Color",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties).GetProperty("Color", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(global::System.Windows.Media.Color), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.Media.Color>(options, info3);
        // UseCustomStyle is a bool, so the serialize handler writes it directly as a JSON true or
        // false.
        var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties),
            Converter = null,
            Getter = static (obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties)obj).UseCustomStyle,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties)obj).UseCustomStyle = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "UseCustomStyle",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties).GetProperty("UseCustomStyle", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info4);
        var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            // ChannelId is declared on ChannelIdPropertiesBase, so its getter, setter and
            // attribute lookup use that base type, and the casts also accept
            // RangePaintIntervalProperties through inheritance.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ChannelIdPropertiesBase),
            Converter = null,
            Getter = static (obj) => ((ChannelIdPropertiesBase)obj).ChannelId,
            Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value!,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ChannelId",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, returnType: typeof(string), global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
        return properties;
    }

    /// <summary>
    /// Writes a single JSON object for value, or a JSON null when value is null, with property
    /// names taken from the PropName_ fields of this class.
    /// </summary>
    private void RangePaintIntervalPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.RangePaintIntervalProperties? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }

        // For any non-null value the output always has all six properties; no ignore condition is
        // applied, so nothing is skipped.
        writer.WriteStartObject();
        // SortOrder is written as a plain JSON number in a single call, together with its name.
        writer.WriteNumber(PropName_SortOrder, value.SortOrder);
        // The property name is written before the nested handler is called, so
        // PointInTimeSerializeHandler must write exactly one JSON value to keep the object well
        // formed.
        writer.WritePropertyName(PropName_Start);
        PointInTimeSerializeHandler(writer, value.Start);
        writer.WritePropertyName(PropName_End);
        PointInTimeSerializeHandler(writer, value.End);
        writer.WritePropertyName(PropName_Color);
        // Color goes through its own handler in the same way as Start and End, producing one
        // nested value after the name.
        ColorSerializeHandler(writer, value.Color);
        writer.WriteBoolean(PropName_UseCustomStyle, value.UseCustomStyle);
        // Utf8JsonWriter writes a JSON null here when ChannelId is null, so a missing channel id
        // still appears in the output.
        writer.WriteString(PropName_ChannelId, value.ChannelId);
        // This closes the object opened by WriteStartObject; every non-null path reaches it, so
        // each start has a matching end.
        writer.WriteEndObject();
    }

    /// <summary>
    /// The associated <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties"/>.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties> TimeChartSubtitleProperties => _TimeChartSubtitleProperties ?? (_TimeChartSubtitleProperties = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties)));
}
