using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

#nullable disable annotations // Nullable annotations of properties can vary throughout source code

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private void TemplateObservationLabelPropertiesSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateObservationLabelProperties value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteNumber(PropName_DistanceFromAnchor, value.DistanceFromAnchor);
            writer.WritePropertyName(PropName_AnchorLineColor);
            ColorSerializeHandler(writer, value.AnchorLineColor);
            writer.WriteNumber(PropName_AnchorLineWidth, value.AnchorLineWidth);
            writer.WriteNumber(PropName_AnchorLineEndStyle, value.AnchorLineEndStyle);
            writer.WritePropertyName(PropName_AnchorLineEndStyle2);
            JsonSerializer.Serialize(writer, value.AnchorLineEndStyle2, LineEndStyle);
            writer.WritePropertyName(PropName_BalloonStyle);
            JsonSerializer.Serialize(writer, value.BalloonStyle, BalloonStyle);
            writer.WritePropertyName(PropName_AnchorStyle);
            JsonSerializer.Serialize(writer, value.AnchorStyle, AnchorStyle);
            writer.WritePropertyName(PropName_AnchorBackgroundColor);
            ColorSerializeHandler(writer, value.AnchorBackgroundColor);
            writer.WritePropertyName(PropName_AnchorColor);
            ColorSerializeHandler(writer, value.AnchorColor);
            writer.WriteNumber(PropName_AnchorWidth, value.AnchorWidth);
            writer.WriteNumber(PropName_AnchorPadding, value.AnchorPadding);
            writer.WritePropertyName(PropName_Background);
            GradientColorSerializeHandler(writer, value.Background);
            writer.WritePropertyName(PropName_BorderColor);
            ColorSerializeHandler(writer, value.BorderColor);
            writer.WriteNumber(PropName_BorderWidth, value.BorderWidth);
            writer.WriteBoolean(PropName_BorderRounding, value.BorderRounding);
            writer.WriteNumber(PropName_Margin, value.Margin);
            writer.WritePropertyName(PropName_HorizontalAlignment);
            JsonSerializer.Serialize(writer, value.HorizontalAlignment, ContentAlignment);
            writer.WritePropertyName(PropName_VerticalAlignment);
            JsonSerializer.Serialize(writer, value.VerticalAlignment, ContentAlignment);
            writer.WritePropertyName(PropName_ArrowStyle);
            JsonSerializer.Serialize(writer, value.ArrowStyle, ArrowStyle);
            writer.WriteNumber(PropName_ArrowHeadSize, value.ArrowHeadSize);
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
            JsonSerializer.Serialize(writer, value.SelectedFontUnit, FontUnit);
            writer.WritePropertyName(PropName_TextColor);
            ColorSerializeHandler(writer, value.TextColor);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties> TemplateOrnamentProperties => _TemplateOrnamentProperties ?? (_TemplateOrnamentProperties = (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties)));

        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties> Create_TemplateOrnamentProperties(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties> objectInfo = new()
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TemplateOrnamentPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties).GetConstructor(global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = TemplateOrnamentPropertiesSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateOrnamentProperties>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
