/*
 * Supplies System.Text.Json metadata and write logic for two time chart types: the grid-lines
 * interface and the legend class. Each public property caches its JsonTypeInfo in a backing field
 * and fetches it through Options on first use. The Create_ methods build the metadata, unless a
 * converter registered in the options at runtime already covers the type. For the interface, a
 * property initializer describes its two members, and a handler writes them straight to a
 * Utf8JsonWriter. That handler delegates to the handlers for the two concrete grid-lines types and
 * uses the shared PropName_ fields.
 */
#nullable disable
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using global::ZallaRen.AnalyticsProperties.Analyses;
    using global::ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using global::ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using global::ZallaRen.AnalyticsProperties.Variables;
    using global::ZallaRen.Common;
    using global::ZallaRen.Common.Translations;
    using global::System;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using MajorGridLinesProperties = global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MajorGridLinesProperties;
    using MinorGridLinesProperties = global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MinorGridLinesProperties;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// The cached field is checked first. Only while it is null does Options.GetTypeInfo
        /// resolve the type, and the result is stored for later reads.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties> IGridLinesProperties
        {
            get => _IGridLinesProperties ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties));
        }

        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties> Create_IGridLinesProperties(JsonSerializerOptions options)
        {
            // When the options carry a custom converter for this type, the helper returns metadata
            // built around that converter. Only the else path builds property-based object
            // metadata.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties> objectInfo = new JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties>
                {
                    // The target is an interface, so there is no creator of either kind. This
                    // means the metadata provides no way to make an instance when reading JSON.
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => IGridLinesPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = IGridLinesPropertiesSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null NumberHandling leaves number handling to whatever the options specify.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both paths, so the returned info, whether converter-based or
            // object-based, is tied to this context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Builds exactly two descriptors in a fixed order: index 0 is MajorGridLines and index 1
        /// is MinorGridLines.
        /// </summary>
        private static JsonPropertyInfo[] IGridLinesPropertiesPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] array = new JsonPropertyInfo[2];
            JsonPropertyInfoValues<MajorGridLinesProperties> info = new JsonPropertyInfoValues<MajorGridLinesProperties>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties),
                Converter = null,
                Getter = (object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties)obj).MajorGridLines,
                Setter = delegate (object obj, MajorGridLinesProperties value)
                {
                    ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties)obj).MajorGridLines = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MajorGridLines",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties).GetProperty("MajorGridLines", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(MajorGridLinesProperties), Array.Empty<Type>(), null)
            };
            array[0] = JsonMetadataServices.CreatePropertyInfo(options, info);
            // Both directions are flagged as non-nullable, so the serializer can reject null for
            // this member when it enforces nullable annotations.
            array[0].IsGetNullable = false;
            array[0].IsSetNullable = false;
            JsonPropertyInfoValues<MinorGridLinesProperties> info2 = new JsonPropertyInfoValues<MinorGridLinesProperties>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = true,
                DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties),
                Converter = null,
                Getter = (object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties)obj).MinorGridLines,
                Setter = delegate (object obj, MinorGridLinesProperties value)
                {
                    ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties)obj).MinorGridLines = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "MinorGridLines",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties).GetProperty("MinorGridLines", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(MinorGridLinesProperties), Array.Empty<Type>(), null)
            };
            array[1] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            // This applies the same non-nullable flags as for MajorGridLines.
            array[1].IsGetNullable = false;
            array[1].IsSetNullable = false;
            return array;
        }

        /// <summary>
        /// Writes an object whose two members always appear in the same order. For an instance the
        /// output is {"MajorGridLines":…,"MinorGridLines":…}, and each value is produced by the
        /// handler for its concrete type. A null instance becomes the JSON literal null with no
        /// object wrapper.
        /// </summary>
        private void IGridLinesPropertiesSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGridLinesProperties value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // The precomputed PropName_ values supply the member names, so no name is built per
            // call.
            writer.WritePropertyName(PropName_MajorGridLines);
            MajorGridLinesPropertiesSerializeHandler(writer, value.MajorGridLines);
            writer.WritePropertyName(PropName_MinorGridLines);
            MinorGridLinesPropertiesSerializeHandler(writer, value.MinorGridLines);
            writer.WriteEndObject();
        }

        /// <summary>
        /// This uses the same lazy caching as the grid-lines property, keyed to the legend class.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties> TimeChartLegendProperties
        {
            get => _TimeChartLegendProperties ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties));
        }

        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties> Create_TimeChartLegendProperties(JsonSerializerOptions options)
        {
            // The runtime-converter check comes first here as well, and the object metadata below
            // is used only when no such converter exists.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties> objectInfo = new JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties>
                {
                    // Unlike the interface, the legend class has a public parameterless
                    // constructor. That gives the serializer a factory for creating instances when
                    // reading.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = (JsonSerializerContext _) => TimeChartLegendPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, Array.Empty<Type>(), null),
                    SerializeHandler = TimeChartLegendPropertiesSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Number handling is left unset, so the options decide it, as for the interface.
                jsonTypeInfo.NumberHandling = null;
            }

            // The resolver is marked as this context no matter which branch produced the info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
