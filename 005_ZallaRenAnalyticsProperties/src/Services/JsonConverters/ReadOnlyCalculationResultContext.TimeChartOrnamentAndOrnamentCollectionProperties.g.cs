#pragma warning disable CS0162, CS8601, CS8602, CS8603, CS8604, CS8605, CS8618, CS8619, CS8620, CS8631, CS8633, CS8767, CS8714, SYSLIB1222
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>? _TimeChartOrnamentProperties;
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] OrnamentCollectionPropertiesPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties =
            [
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties)obj).Ornaments,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Ornaments",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties).GetProperty("Ornaments", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>), global::System.Array.Empty<global::System.Type>(), null),
                }),
            ];
            properties[0].IsGetNullable = false;
            return properties;
        }

        private void OrnamentCollectionPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Ornaments);
            ObservableItemCollectionOrnamentPropertiesSerializeHandler(writer, value.Ornaments);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source-generated JsonTypeInfo for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties" />
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties> TimeChartOrnamentProperties
        {
            get => _TimeChartOrnamentProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties> Create_TimeChartOrnamentProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>? jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TimeChartOrnamentPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = null
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS0162, CS8601, CS8602, CS8603, CS8604, CS8605, CS8618, CS8619, CS8620, CS8631, CS8633, CS8767, CS8714, SYSLIB1222
