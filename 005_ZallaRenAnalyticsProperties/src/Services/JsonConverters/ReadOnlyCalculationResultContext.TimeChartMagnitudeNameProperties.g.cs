#nullable disable warnings
#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties> Create_TimeChartMagnitudeNameProperties(global::System.Text.Json.JsonSerializerOptions options)
{
    if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties> jsonTypeInfo))
    {
        global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties> objectInfo = new()
        {
            ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties(),
            ObjectWithParameterizedConstructorCreator = null,
            PropertyMetadataInitializer = _ => TimeChartMagnitudeNamePropertiesPropInit(options),
            ConstructorParameterMetadataInitializer = null,
            ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
            SerializeHandler = TimeChartMagnitudeNamePropertiesSerializeHandler
        };

        jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
        jsonTypeInfo.NumberHandling = null;
    }



    jsonTypeInfo.OriginatingResolver = this;
    return jsonTypeInfo;
}
    }
}
#pragma warning restore CS0162 // Unreachable code
#pragma warning restore CS0219 // Variable assigned but never used
#nullable restore
