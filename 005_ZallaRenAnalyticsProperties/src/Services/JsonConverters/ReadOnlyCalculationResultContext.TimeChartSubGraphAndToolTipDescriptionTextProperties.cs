/*
 * Describes two time chart types to System.Text.Json. The first method writes a
 * TimeChartSubGraphProperties as a JSON object in a fixed member order. Simple members are written
 * directly. Nested members go to the sibling serialize handlers or to JsonSerializer with one of
 * this context's JsonTypeInfo properties, so nested output follows the same options. The
 * ToolTipDescriptionTextProperties property asks Options for its type info once and keeps it in a
 * backing field. Create_ToolTipDescriptionTextProperties builds that info when no runtime custom
 * converter supplies it, and in every case records this context as the info's originating
 * resolver.
 */
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
#pragma warning disable CS1591
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Property names come from the context's PropName_ members rather than string literals.
        /// Renaming a JSON key therefore happens there, and the order of members in the output is
        /// the order of the calls below.
        /// </summary>
        private void TimeChartSubGraphPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartSubGraphProperties value)
        {
            // A null sub-graph becomes a single JSON null and no object is opened. This keeps the
            // writer balanced when the value sits under a property name the caller has already
            // written.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // Every member after this call is written unconditionally. Null strings come out as
            // JSON null rather than being skipped, so the object always carries the full key set.
            writer.WriteStartObject();
            writer.WriteNumber(PropName_AutoSortOrder, value.AutoSortOrder);
            writer.WriteString(PropName_ListId, value.ListId);
            writer.WriteString(PropName_InputChannelId, value.InputChannelId);
            // Nested values take two steps: the name here, then the handler for that type.
            // Utf8JsonWriter requires exactly one value after a property name, so each handler
            // must write one complete value or the writer's structure breaks.
            writer.WritePropertyName(PropName_AxisLabel);
            AxisValueLabelPropertiesSerializeHandler(writer, value.AxisLabel);
            writer.WriteString(PropName_LegendText, value.LegendText);
            writer.WriteBoolean(PropName_IsAutomatic, value.IsAutomatic);
            writer.WriteBoolean(PropName_HasInputError, value.HasInputError);
            writer.WriteBoolean(PropName_HasChartError, value.HasChartError);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionSuffix, value.DescriptionSuffix);
            writer.WriteBoolean(PropName_HasForecast, value.HasForecast);
            writer.WriteNumber(PropName_DataRangeStart, value.DataRangeStart);
            writer.WriteNumber(PropName_DataRangeEnd, value.DataRangeEnd);
            writer.WriteNumber(PropName_ActualDisplayRangeStart, value.ActualDisplayRangeStart);
            writer.WriteNumber(PropName_ActualDisplayRangeEnd, value.ActualDisplayRangeEnd);
            writer.WritePropertyName(PropName_DisplayRangeCalendar);
            SeriesCalendarSerializeHandler(writer, value.DisplayRangeCalendar);
            writer.WritePropertyName(PropName_GraphStyleSource);
            // Members with no direct handler in this method are passed to JsonSerializer with the
            // context's type info for their type. This means any converter or settings attached to
            // that info apply here.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.GraphStyleSource, GraphStyleSource);
            writer.WriteNumber(PropName_BubbleSize, value.BubbleSize);
            writer.WriteNumber(PropName_RelativeValue, value.RelativeValue);
            writer.WritePropertyName(PropName_DisplayRangeStart);
            // DisplayRangeStart and DisplayRangeEnd go through the PointInTime handler as nested
            // values. By contrast, DataRangeStart, DataRangeEnd and the ActualDisplayRange pair
            // above are plain numbers.
            PointInTimeSerializeHandler(writer, value.DisplayRangeStart);
            writer.WritePropertyName(PropName_DisplayRangeEnd);
            PointInTimeSerializeHandler(writer, value.DisplayRangeEnd);
            writer.WritePropertyName(PropName_ShowDirection);
            // The type info passed must match the member's type, not its name. ShowDirection is
            // written with LineEndStyle, so changing the member's type means changing the info
            // used here.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.ShowDirection, LineEndStyle);
            writer.WritePropertyName(PropName_GradientColor);
            GradientColorSerializeHandler(writer, value.GradientColor);
            writer.WritePropertyName(PropName_UpColor);
            ColorSerializeHandler(writer, value.UpColor);
            writer.WritePropertyName(PropName_DownColor);
            ColorSerializeHandler(writer, value.DownColor);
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
            // The forecast members use the same handlers and type infos as the regular style
            // members above. Both sets therefore serialize in the same shape.
            writer.WritePropertyName(PropName_ForecastColor);
            ColorSerializeHandler(writer, value.ForecastColor);
            writer.WritePropertyName(PropName_ForecastGradientColor);
            GradientColorSerializeHandler(writer, value.ForecastGradientColor);
            writer.WritePropertyName(PropName_ForecastUpColor);
            ColorSerializeHandler(writer, value.ForecastUpColor);
            writer.WritePropertyName(PropName_ForecastDownColor);
            ColorSerializeHandler(writer, value.ForecastDownColor);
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
            writer.WriteNumber(PropName_GraphIndex, value.GraphIndex);
            writer.WriteBoolean(PropName_UseAlternateScale, value.UseAlternateScale);
            writer.WriteBoolean(PropName_IncludeNegativeValues, value.IncludeNegativeValues);
            writer.WritePropertyName(PropName_LegendTextMode);
            // LegendTextMode is written with the ChartTitleMode type info, a type shared with
            // other chart title settings.
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.LegendTextMode, ChartTitleMode);
            writer.WriteString(PropName_CustomLegendText, value.CustomLegendText);
            writer.WritePropertyName(PropName_LegendLabelProperties);
            ChartLabelPropertiesSerializeHandler(writer, value.LegendLabelProperties);
            writer.WritePropertyName(PropName_ValueLabels);
            ChartLabelPropertiesSerializeHandler(writer, value.ValueLabels);
            // Each UseCustom flag is written next to its value, and the value is written whatever
            // the flag holds. A reader has to consult the flag itself to decide whether
            // AnimateState, AnimationDelay, AnimationDuration or ShowValuesOnHover apply.
            writer.WriteBoolean(PropName_UseCustomAnimateState, value.UseCustomAnimateState);
            writer.WritePropertyName(PropName_AnimateState);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.AnimateState, AnimateWhenState);
            writer.WriteBoolean(PropName_UseCustomAnimationDelay, value.UseCustomAnimationDelay);
            writer.WriteNumber(PropName_AnimationDelay, value.AnimationDelay);
            writer.WriteBoolean(PropName_UseCustomAnimationDuration, value.UseCustomAnimationDuration);
            writer.WriteNumber(PropName_AnimationDuration, value.AnimationDuration);
            writer.WriteBoolean(PropName_UseCustomShowValuesOnHover, value.UseCustomShowValuesOnHover);
            writer.WriteBoolean(PropName_ShowValuesOnHover, value.ShowValuesOnHover);
            writer.WriteString(PropName_AnalysisChannelId, value.AnalysisChannelId);
            // Closes the object opened at the start. There is no early return between the two
            // calls, so the object is always closed.
            writer.WriteEndObject();
        }

        /// <summary>
        /// The <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties> ToolTipDescriptionTextProperties => _ToolTipDescriptionTextProperties ?? (_ToolTipDescriptionTextProperties = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties)));

        /// <summary>
        /// Builds the metadata for ToolTipDescriptionTextProperties from the given options. When
        /// TryGetTypeInfoForRuntimeCustomConverter finds a converter-based info, that info is
        /// returned and none of the object metadata below is built.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties> Create_ToolTipDescriptionTextProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The out variable is filled either by the converter lookup or by CreateObjectInfo
            // inside the branch. Both paths reach the shared lines at the end with a non-null
            // info.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties>
                {
                    // Deserialization creates instances through the parameterless constructor and
                    // sets members afterwards. The parameterized creator and constructor-parameter
                    // metadata are null, so no JSON values are bound to constructor arguments.
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ToolTipDescriptionTextPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ToolTipDescriptionTextPropertiesSerializeHandler
                };

                // Combines the creator, property metadata and SerializeHandler into one object
                // info. Serialization can then call
                // ToolTipDescriptionTextPropertiesSerializeHandler directly instead of walking
                // property metadata.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ToolTipDescriptionTextProperties>(options, objectInfo);
                // A null NumberHandling sets no per-type override, so number handling falls back
                // to the options' setting.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set after the branch so that it applies to both the converter-based info and the
            // newly built one.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
