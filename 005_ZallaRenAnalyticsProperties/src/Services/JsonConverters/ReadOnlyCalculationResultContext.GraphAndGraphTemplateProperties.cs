/*
 * Provides System.Text.Json metadata and writing logic for two bar-chart types inside the
 * ReadOnlyCalculationResultContext serializer context. GraphProperties is written by a handler
 * that emits one JSON object in a fixed property order. It hands nested colors, gradient colors
 * and glyphs to sibling handlers of the same context, and it sends enum-like members to
 * JsonSerializer with the context's own type info. GraphTemplateProperties gets a lazily cached
 * JsonTypeInfo, resolved through the context's Options. That metadata is built on demand, either
 * from a runtime custom converter or from an object description that constructs instances through
 * an int constructor.
 */
#nullable enable annotations
#nullable disable warnings

// Suppress warnings about [Obsolete] member usage in generated code.
#pragma warning disable CS0612, CS0618

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes one GraphProperties as a JSON object straight to the writer, without reflection,
        /// so the member order below is exactly the order in the output. The PropName_ fields
        /// shared across the context supply the property names.
        /// </summary>
        private void GraphPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphProperties? value)
        {
            // A null graph becomes a JSON null literal instead of an object, so callers can pass
            // null members without checking first.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Every write after this point belongs to the object opened here, and the method only
            // returns normally after the matching WriteEndObject.
            writer.WriteStartObject();

            // Scalar members use the combined name-and-value writer overloads. Strings that are
            // null are written by the writer as JSON null.
            writer.WriteBoolean(PropName_HasInputError, value.HasInputError);
            writer.WriteBoolean(PropName_HasForecast, value.HasForecast);
            writer.WriteString(PropName_ErrorText, value.ErrorText);
            // After WritePropertyName the writer expects exactly one value, so the serializer call
            // or sibling handler that follows must always write something, even for null.
            writer.WritePropertyName(PropName_LegendMode);
            // LegendMode goes through JsonSerializer with the TextMode type info from this
            // context, so its format follows that metadata and any converter attached to it.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.LegendMode, TextMode);
            writer.WriteString(PropName_LegendText, value.LegendText);
            writer.WriteString(PropName_ToolTipText, value.ToolTipText);
            writer.WriteString(PropName_FullDescription, value.FullDescription);
            writer.WriteString(PropName_LegendSuffix, value.LegendSuffix);
            writer.WriteString(PropName_LegendTextWithSuffix, value.LegendTextWithSuffix);
            writer.WriteString(PropName_FullDescriptionWithSuffix, value.FullDescriptionWithSuffix);
            writer.WriteString(PropName_ToolTipTextWithSuffix, value.ToolTipTextWithSuffix);
            writer.WriteString(PropName_InputChannelId, value.InputChannelId);
            writer.WritePropertyName(PropName_Glyphs);
            // Nested glyph data is written inline by the sibling handler, which reuses this writer
            // rather than creating a new serialization pass.
            GlyphsPropertiesSerializeHandler(writer, value.Glyphs);
            writer.WriteString(PropName_CustomLegendText, value.CustomLegendText);
            writer.WritePropertyName(PropName_GraphStyleSource);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.GraphStyleSource, GraphStyleSource);
            writer.WriteBoolean(PropName_UseCustomHeight, value.UseCustomHeight);
            writer.WriteNumber(PropName_Height, value.Height);
            writer.WriteBoolean(PropName_UseCustomBubbleSize, value.UseCustomBubbleSize);
            writer.WriteNumber(PropName_BubbleSize, value.BubbleSize);
            writer.WriteBoolean(PropName_UseCustomOverhang, value.UseCustomOverhang);
            writer.WriteNumber(PropName_Overhang, value.Overhang);
            writer.WriteBoolean(PropName_UseCustomRelativeValue, value.UseCustomRelativeValue);
            writer.WriteNumber(PropName_RelativeValue, value.RelativeValue);
            writer.WriteBoolean(PropName_UseCustomIncludeNegativeValues, value.UseCustomIncludeNegativeValues);
            writer.WriteBoolean(PropName_IncludeNegativeValues, value.IncludeNegativeValues);
            // Each Actual* color member, and the forecast variants that follow, are paired with
            // their own property name and written by the color or gradient handler matching the
            // member's type.
            writer.WritePropertyName(PropName_ActualColor);
            ColorSerializeHandler(writer, value.ActualColor);
            writer.WritePropertyName(PropName_ActualGradientColor);
            GradientColorSerializeHandler(writer, value.ActualGradientColor);
            writer.WritePropertyName(PropName_ActualGradientColorTwo);
            GradientColorSerializeHandler(writer, value.ActualGradientColorTwo);
            writer.WritePropertyName(PropName_ActualBorderColor);
            ColorSerializeHandler(writer, value.ActualBorderColor);
            writer.WriteNumber(PropName_ActualLineWidth, value.ActualLineWidth);
            writer.WriteNumber(PropName_ActualBorderWidth, value.ActualBorderWidth);
            writer.WritePropertyName(PropName_ActualLineDashStyle);
            // LineDashStyle and MarkerStyle are serialized with their type info several times in
            // this method, once each for the actual, forecast, plain and forecast-plain sets.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.ActualLineDashStyle, LineDashStyle);
            writer.WritePropertyName(PropName_ActualMarkerStyle);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.ActualMarkerStyle, MarkerStyle);
            writer.WritePropertyName(PropName_ActualMarkerColor);
            ColorSerializeHandler(writer, value.ActualMarkerColor);
            writer.WriteNumber(PropName_ActualMarkerSize, value.ActualMarkerSize);
            writer.WritePropertyName(PropName_ActualForecastColor);
            ColorSerializeHandler(writer, value.ActualForecastColor);
            writer.WritePropertyName(PropName_ActualForecastGradientColor);
            GradientColorSerializeHandler(writer, value.ActualForecastGradientColor);
            writer.WritePropertyName(PropName_ActualForecastGradientColorTwo);
            GradientColorSerializeHandler(writer, value.ActualForecastGradientColorTwo);
            writer.WritePropertyName(PropName_ActualForecastBorderColor);
            ColorSerializeHandler(writer, value.ActualForecastBorderColor);
            writer.WriteNumber(PropName_ActualForecastLineWidth, value.ActualForecastLineWidth);
            writer.WriteNumber(PropName_ActualForecastBorderWidth, value.ActualForecastBorderWidth);
            writer.WritePropertyName(PropName_ActualForecastLineDashStyle);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.ActualForecastLineDashStyle, LineDashStyle);
            writer.WritePropertyName(PropName_ActualForecastMarkerStyle);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.ActualForecastMarkerStyle, MarkerStyle);
            writer.WritePropertyName(PropName_ActualForecastMarkerColor);
            ColorSerializeHandler(writer, value.ActualForecastMarkerColor);
            writer.WriteNumber(PropName_ActualForecastMarkerSize, value.ActualForecastMarkerSize);
            writer.WritePropertyName(PropName_GradientColor);
            GradientColorSerializeHandler(writer, value.GradientColor);
            writer.WritePropertyName(PropName_GradientColorTwo);
            GradientColorSerializeHandler(writer, value.GradientColorTwo);
            writer.WritePropertyName(PropName_BorderColor);
            ColorSerializeHandler(writer, value.BorderColor);
            writer.WriteNumber(PropName_LineWidth, value.LineWidth);
            writer.WriteNumber(PropName_BorderWidth, value.BorderWidth);
            writer.WritePropertyName(PropName_LineDashStyle);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.LineDashStyle, LineDashStyle);
            writer.WritePropertyName(PropName_MarkerStyle);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.MarkerStyle, MarkerStyle);
            writer.WritePropertyName(PropName_MarkerColor);
            ColorSerializeHandler(writer, value.MarkerColor);
            writer.WriteNumber(PropName_MarkerSize, value.MarkerSize);
            writer.WritePropertyName(PropName_ForecastGradientColor);
            GradientColorSerializeHandler(writer, value.ForecastGradientColor);
            writer.WritePropertyName(PropName_ForecastGradientColorTwo);
            GradientColorSerializeHandler(writer, value.ForecastGradientColorTwo);
            writer.WritePropertyName(PropName_ForecastBorderColor);
            ColorSerializeHandler(writer, value.ForecastBorderColor);
            writer.WriteNumber(PropName_ForecastLineWidth, value.ForecastLineWidth);
            writer.WriteNumber(PropName_ForecastBorderWidth, value.ForecastBorderWidth);
            writer.WritePropertyName(PropName_ForecastLineDashStyle);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.ForecastLineDashStyle, LineDashStyle);
            writer.WritePropertyName(PropName_ForecastMarkerStyle);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.ForecastMarkerStyle, MarkerStyle);
            writer.WritePropertyName(PropName_ForecastMarkerColor);
            ColorSerializeHandler(writer, value.ForecastMarkerColor);
            writer.WriteNumber(PropName_ForecastMarkerSize, value.ForecastMarkerSize);
            writer.WriteNumber(PropName_Index, value.Index);
            // The cast makes the compiler bind to the member declared on ChannelPropertiesBase. If
            // GraphProperties declared a same-named member, that member would not be read here.
            writer.WriteString(PropName_AnalysisChannelId, ((global::ZallaRen.AnalyticsProperties.ChannelPropertiesBase)value).AnalysisChannelId);

            // Closes the object opened at the start. Leaving it out would make the writer's output
            // invalid JSON.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Typed metadata accessor for GraphTemplateProperties that callers hand to JsonSerializer.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties> GraphTemplateProperties
        {
            // The first read asks Options to resolve the type, which can route back into
            // Create_GraphTemplateProperties. The result is stored in _GraphTemplateProperties, so
            // later reads return the cached instance.
            get => _GraphTemplateProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties));
        }

        /// <summary>
        /// Builds the metadata for GraphTemplateProperties against the given options. This is the
        /// entry point the resolver uses when Options.GetTypeInfo asks for this type.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties> Create_GraphTemplateProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            // If the options carry a custom converter for this type, the metadata comes from that
            // converter and the object description below is skipped.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties> jsonTypeInfo))
            {
                // ObjectCreator is null because the type is built only through its int
                // constructor, whose single argument arrives in args[0] and is cast to int.
                // Property metadata is deferred until first needed and captures these options. The
                // constructor lookup includes non-public constructors, matching on a single int
                // parameter, and serves attribute inspection.
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = static (args) => new global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties((int)args[0]),
                    PropertyMetadataInitializer = _ => GraphTemplatePropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = GraphTemplatePropertiesCtorParamInit,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, new global::System.Type[] { typeof(int) }, null),
                    SerializeHandler = GraphTemplatePropertiesSerializeHandler
                };

                // Combines the options with the object description into the final JsonTypeInfo.
                // From then on, serialization uses GraphTemplatePropertiesSerializeHandler as its
                // write path.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties>(options, objectInfo);
                // A null NumberHandling sets no per-type override, so the number handling
                // configured on the options applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both branches, so even converter-backed metadata records this context as the
            // resolver it came from.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
