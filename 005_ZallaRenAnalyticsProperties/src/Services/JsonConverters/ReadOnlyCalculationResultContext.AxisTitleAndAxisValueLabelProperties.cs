/*
 * Turns AxisTitleProperties values into JSON objects and builds the serializer metadata for
 * AxisValueLabelProperties inside this JsonSerializerContext, with warnings about obsolete members
 * turned off for the whole file. The write handler passes nested values either to sibling handlers
 * in the context or to JsonSerializer along with the context's type-info properties. The metadata
 * factory is reached through the AxisValueLabelProperties property. That property resolves the
 * type once through Options and caches the result.
 */
#pragma warning disable CS0612
#pragma warning disable CS0618

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters {
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver {
#region Type metadata init methods
        /// <summary>
        /// Writes one JSON object whose keys come from the shared PropName_ fields, in a fixed
        /// order from TextAlignment to TextColor.
        /// </summary>
        private void AxisTitlePropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties value)
        {
            // The object cast makes this a reference null check, so a user-defined == operator is
            // never called.
            if ((object)value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // Serialize TextAlignment
            writer.WritePropertyName(PropName_TextAlignment);
            // Enum-like values go through JsonSerializer with this context's type info, so any
            // converter registered in that metadata is applied.
            JsonSerializer.Serialize(writer, value.@TextAlignment, TextAlignment);
            // Serialize Location
            writer.WritePropertyName(PropName_Location);
            JsonSerializer.Serialize(writer, value.@Location, AxisTitleLocation);
            // Serialize Distance
            writer.WriteNumber(PropName_Distance, value.@Distance);
            // Serialize FontStyle
            writer.WritePropertyName(PropName_FontStyle);
            // Font and colour parts are written by sibling handlers right after their property
            // name, so each handler must write exactly one JSON value.
            FontStyleSerializeHandler(writer, value.@FontStyle);
            // Serialize FontWeight
            writer.WritePropertyName(PropName_FontWeight);
            FontWeightSerializeHandler(writer, value.@FontWeight);
            // Serialize FontStretch
            writer.WritePropertyName(PropName_FontStretch);
            FontStretchSerializeHandler(writer, value.@FontStretch);
            // Serialize FontFamily
            writer.WritePropertyName(PropName_FontFamily);
            FontFamilySerializeHandler(writer, value.@FontFamily);
            // Serialize FontSize
            writer.WriteNumber(PropName_FontSize, value.@FontSize);
            // Serialize SelectedFontUnit
            writer.WritePropertyName(PropName_SelectedFontUnit);
            JsonSerializer.Serialize(writer, value.@SelectedFontUnit, FontUnit);
            // Serialize TextColor
            writer.WritePropertyName(PropName_TextColor);
            ColorSerializeHandler(writer, value.@TextColor);

            writer.WriteEndObject();
        }

        /// <summary>
        /// The JsonTypeInfo for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties"/>.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties> AxisValueLabelProperties
        {
            // The first get asks Options for the metadata and stores it in the field, so later
            // gets return the same instance.
            get => _AxisValueLabelProperties ?? (_AxisValueLabelProperties = (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties)));
        }

        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties> Create_AxisValueLabelProperties(JsonSerializerOptions options)
        {
            // When the options hold a custom converter for this type, the metadata built from that
            // converter is used and the object description below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties> jsonTypeInfo))
            {
                // Only the parameterless constructor is described, and the property list is built
                // lazily from the same options.
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties> objectInfo = new()
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => AxisValueLabelPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisValueLabelProperties).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder:null, System.Array.Empty<Type>(), modifiers:null),
                    SerializeHandler = AxisValueLabelPropertiesSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null value adds no number-handling override of its own for this type.
                jsonTypeInfo.NumberHandling = null;
            }

            // This runs on both paths, so every instance reports this context as its source.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        #endregion
    }
}

#pragma warning restore CS0612
#pragma warning restore CS0618
