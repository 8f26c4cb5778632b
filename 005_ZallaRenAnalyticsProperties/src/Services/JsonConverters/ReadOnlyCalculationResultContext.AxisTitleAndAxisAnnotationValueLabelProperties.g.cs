namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private void AxisAnnotationValueLabelPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisAnnotationValueLabelProperties? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteBoolean(PropName_UseCustomStyle, value.UseCustomStyle);
            writer.WritePropertyName(PropName_HorizontalOrientation);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.HorizontalOrientation, Orientation);
            writer.WriteString(PropName_TextResult, value.TextResult);
            writer.WritePropertyName(PropName_State);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.State, AxisValueLabelState);
            writer.WritePropertyName(PropName_Background);
            GradientColorSerializeHandler(writer, value.Background);
            writer.WritePropertyName(PropName_Alignment);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Alignment, TextAlignment);
            writer.WritePropertyName(PropName_BorderColor);
            ColorSerializeHandler(writer, value.BorderColor);
            writer.WriteNumber(PropName_BorderWidth, value.BorderWidth);
            writer.WriteBoolean(PropName_BorderRounding, value.BorderRounding);
            writer.WriteNumber(PropName_Margin, value.Margin);
            writer.WriteString(PropName_Text, value.Text);
            writer.WritePropertyName(PropName_TextMode);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.TextMode, ChartTitleMode);
            writer.WritePropertyName(PropName_HorizontalAlignment);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.HorizontalAlignment, HorizontalAlignment);
            writer.WriteBoolean(PropName_AlignHorizontally, value.AlignHorizontally);
            writer.WritePropertyName(PropName_VerticalAlignment);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.VerticalAlignment, VerticalAlignment);
            writer.WriteBoolean(PropName_AlignVertically, value.AlignVertically);
            writer.WritePropertyName(PropName_FontStyle);
            FontStyleSerializeHandler(writer, value.FontStyle);
            writer.WritePropertyName(PropName_FontWeight);
            FontWeightSerializeHandler(writer, value.FontWeight);
            writer.WritePropertyName(PropName_FontStretch);
            FontStretchSerializeHandler(writer, value.FontStretch);
            writer.WritePropertyName(PropName_FontFamily);
            FontFamilySerializeHandler(writer, value.FontFamily);
            writer.WriteNumber(PropName_FontSize, value.FontSize);
            writer.WritePropertyName(PropName_SelectedFontUnit);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.SelectedFontUnit, FontUnit);
            writer.WritePropertyName(PropName_TextColor);
            ColorSerializeHandler(writer, value.TextColor);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the type information for the <see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties" /> type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties> AxisTitleProperties => _AxisTitleProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties));

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties> Create_AxisTitleProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties> jsonTypeInfo))
            {
                jsonTypeInfo.OriginatingResolver = this;
                return jsonTypeInfo;
            }

            var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties>
            {
                ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => AxisTitlePropertiesPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.AxisTitleProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                SerializeHandler = AxisTitlePropertiesSerializeHandler
            };

            jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
