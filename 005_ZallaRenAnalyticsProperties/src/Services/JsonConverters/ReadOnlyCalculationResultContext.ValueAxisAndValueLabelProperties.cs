/*
 * Writes a `ValueAxisProperties` instance as a JSON object and supplies the JSON metadata for
 * `ValueLabelProperties`. The axis writer emits each member under a fixed name, in a fixed order.
 * Plain strings, numbers and booleans are written directly. Nested objects are handed to sibling
 * `*SerializeHandler` methods, and enum-like values go to `JsonSerializer` with the context's
 * cached type-info properties. The label metadata is resolved once through `Options` and cached in
 * `_ValueLabelProperties`. `Create_ValueLabelProperties` either takes a runtime custom converter's
 * metadata or builds object metadata whose fast-path writer is
 * `ValueLabelPropertiesSerializeHandler`.
 */
#pragma warning disable CS0612, CS0618, CS1591, SYSLIB0020, SYSLIB0050, SYSLIB0051

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private void ValueAxisPropertiesSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueAxisProperties value)
        {
            // A null axis becomes a JSON `null` token, and the early return keeps any property
            // from being written, so a parent holding no axis gets `"ValueAxis": null` rather than
            // an empty object.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Keys come out in exactly this statement order, so reordering lines changes the
            // produced JSON text, though not its meaning to a name-based reader.
            writer.WriteStartObject();
            writer.WriteString(PropName_CustomTitle, value.CustomTitle);
            writer.WriteString(PropName_Title, value.Title);
            // `JsonSerializer.Serialize` writes only a value, so the name must be written first;
            // passing the `ChartScaleMode` type info applies whatever converter that metadata
            // carries.
            writer.WritePropertyName(PropName_ScaleMode);
            JsonSerializer.Serialize(writer, value.ScaleMode, ChartScaleMode);
            writer.WriteBoolean(PropName_ShowScaleInTitle, value.ShowScaleInTitle);
            writer.WriteBoolean(PropName_ShowScaleOnLabels, value.ShowScaleOnLabels);
            writer.WritePropertyName(PropName_TitleMode);
            JsonSerializer.Serialize(writer, value.TitleMode, ChartTitleMode);
            writer.WriteString(PropName_LabelPrefix, value.LabelPrefix);
            writer.WriteString(PropName_LabelSuffix, value.LabelSuffix);
            writer.WriteString(PropName_FormattedLabelPrefix, value.FormattedLabelPrefix);
            writer.WriteString(PropName_FormattedLabelSuffix, value.FormattedLabelSuffix);
            writer.WritePropertyName(PropName_TickMarkColor);
            // `ColorSerializeHandler` writes only the value for the name written just before it,
            // so these two calls must stay paired.
            ColorSerializeHandler(writer, value.TickMarkColor);
            writer.WriteNumber(PropName_DisplayRangeStart, value.DisplayRangeStart);
            writer.WriteNumber(PropName_DisplayRangeEnd, value.DisplayRangeEnd);
            writer.WriteNumber(PropName_StepLength, value.StepLength);
            writer.WriteNumber(PropName_Decimals, value.Decimals);
            writer.WriteBoolean(PropName_IsReversed, value.IsReversed);
            writer.WritePropertyName(PropName_IsReversed2);
            // `IsReversed2` goes through the `IsReversed` type-info property, while the boolean
            // `IsReversed` above is written directly with `WriteBoolean`.
            JsonSerializer.Serialize(writer, value.IsReversed2, IsReversed);
            writer.WriteBoolean(PropName_ActualIsReversed, value.ActualIsReversed);
            writer.WritePropertyName(PropName_GridLines);
            // Each nested handler writes either a whole object or `null` for its value, so the
            // axis object stays well formed when a child is missing.
            MajorGridLinesPropertiesSerializeHandler(writer, value.GridLines);
            writer.WritePropertyName(PropName_MinorGridLines);
            MinorGridLinesPropertiesSerializeHandler(writer, value.MinorGridLines);
            writer.WriteBoolean(PropName_ShowMinorTickMarks, value.ShowMinorTickMarks);
            writer.WriteNumber(PropName_MinorTickMarkDivisions, value.MinorTickMarkDivisions);
            writer.WriteBoolean(PropName_UseLogarithmicScale, value.UseLogarithmicScale);
            writer.WriteNumber(PropName_LogarithmicScaleStep, value.LogarithmicScaleStep);
            writer.WritePropertyName(PropName_AxisTitle);
            AxisTitlePropertiesSerializeHandler(writer, value.AxisTitle);
            writer.WriteString(PropName_Grading, value.Grading);
            writer.WritePropertyName(PropName_ActualGradings);
            // The gradings collection is written by its own list handler, which produces the array
            // value for `ActualGradings`.
            IReadOnlyListGradingSerializeHandler(writer, value.ActualGradings);
            writer.WriteBoolean(PropName_CanUseLogarithmicScale, value.CanUseLogarithmicScale);
            writer.WritePropertyName(PropName_TickMode);
            JsonSerializer.Serialize(writer, value.TickMode, AxisTickMode);
            writer.WriteBoolean(PropName_ShowLabels, value.ShowLabels);
            writer.WriteNumber(PropName_Spacing, value.Spacing);
            writer.WriteNumber(PropName_Distance, value.Distance);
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
            // This closes the object opened above; without it the writer is left inside an
            // unfinished object and the output is not valid JSON.
            writer.WriteEndObject();
        }

        /// <summary>
        /// On first access the metadata is fetched from `Options.GetTypeInfo` and cast to the typed
        /// form, then stored in `_ValueLabelProperties`. Later reads return the stored instance
        /// without asking `Options` again.
        /// </summary>
        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueLabelProperties> ValueLabelProperties => _ValueLabelProperties ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueLabelProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueLabelProperties));

        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueLabelProperties> Create_ValueLabelProperties(JsonSerializerOptions options)
        {
            // If the options supply a runtime custom converter for this type, its metadata is used
            // and the object metadata below is never built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueLabelProperties>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueLabelProperties> jsonTypeInfo))
            {
                // Deserialization uses the parameterless constructor. The property list is built
                // lazily from `ValueLabelPropertiesPropInit(options)`. The attribute provider
                // looks up the parameterless instance constructor by reflection, whether public or
                // not.
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueLabelProperties> objectInfo = new()
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueLabelProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ValueLabelPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ValueLabelProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ValueLabelPropertiesSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null `NumberHandling` sets no per-type override, so the number handling
                // configured on the options applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set in both branches, so the returned metadata is marked as coming from this
            // context even when a custom converter supplied it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
