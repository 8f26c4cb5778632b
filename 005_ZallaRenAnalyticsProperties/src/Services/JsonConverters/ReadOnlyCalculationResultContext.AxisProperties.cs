/*
 * Supplies System.Text.Json metadata for AxisProperties to this serializer context. When the
 * options carry no runtime custom converter for the type, it describes the type as an object built
 * by its parameterless constructor, with property metadata from a separate initializer and a
 * dedicated serialize handler. Either way, the result is stamped with this context as its
 * resolver.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        public JsonTypeInfo<AxisProperties> AxisProperties { get; }

        private JsonTypeInfo<AxisProperties> Create_AxisProperties(JsonSerializerOptions options)
        {
            // A converter registered in the options takes precedence, so the object description
            // below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<AxisProperties>(options, out JsonTypeInfo<AxisProperties> jsonTypeInfo))
            {
                JsonObjectInfoValues<AxisProperties> objectInfo = new JsonObjectInfoValues<AxisProperties>
                {
                    ObjectCreator = static () => new AxisProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => AxisPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(AxisProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = AxisPropertiesSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<AxisProperties>(options, objectInfo);
                // Null leaves number handling to the options.
                jsonTypeInfo.NumberHandling = null;
            }
            // Set on both paths, including converter-backed info.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
