/*
 * Supplies System.Text.Json contract metadata and a direct writer for two time-chart property
 * types, as part of a partial JsonSerializerContext. ValueAxisProperties hands out type info that
 * Create_ValueAxisProperties builds, unless a runtime custom converter takes over.
 * ToolTipValueTextPropertiesSerializeHandler writes a ToolTipValueTextProperties object straight
 * to a Utf8JsonWriter. It hands nested font and enum values to other handlers and type-info
 * properties of the same context.
 */
#pragma warning disable CS8765, CS8767, CS8908, CS9270 // These are checks to make sure that the code works in a nullability-oblivious scenario - not needing adjustment

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties> ValueAxisProperties
        {
            // The first call fetches the info through Options, so converters set on those options
            // are honored, and caches it in _ValueAxisProperties for later calls.
            get => _ValueAxisProperties ?? (_ValueAxisProperties = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties)));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties> Create_ValueAxisProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options carry a custom converter for this type, that converter's type info
            // is used and none of the object metadata below is built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties>
                {
                    // Deserialization builds an instance with the parameterless constructor and
                    // then sets properties, since no parameterized-constructor creator is given.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ValueAxisPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = ValueAxisPropertiesSerializeHandler,
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties>(options, objectInfo);
                // A null NumberHandling lets the setting on the options apply to this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set in both branches, so even converter-supplied info is marked as coming from this
            // context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        private void ToolTipValueTextPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipValueTextProperties? value)
        {
            // A null object becomes a JSON null rather than being left out.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // The order of these writes fixes the property order in the output. A null string is
            // written as JSON null.
            writer.WriteString(PropName_TextOutputWithSuffix, value.TextOutputWithSuffix);
            writer.WritePropertyName(PropName_Font);
            FontPropertiesSerializeHandler(writer, value.Font);
            writer.WritePropertyName(PropName_DefaultTextAlignment);
            // Enum values go through this context's type-info properties, so whatever converters
            // those carry control their form.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.DefaultTextAlignment, NullableTextAlignment);
            writer.WriteString(PropName_TextOutput, value.TextOutput);
            writer.WriteString(PropName_TextSuffixOutput, value.TextSuffixOutput);
            writer.WritePropertyName(PropName_TextMode);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.TextMode, TextMode);
            writer.WriteString(PropName_Text, value.Text);
            // Written as a bare true or false literal.
            writer.WriteBoolean(PropName_UseCustomTextAlignment, value.UseCustomTextAlignment);
            writer.WritePropertyName(PropName_TextAlignment);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.TextAlignment, TextAlignment);
            writer.WriteEndObject();
        }
    }
}
