#nullable disable annotations
#nullable enable warnings

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext
    {
        private void TimeChartGraphPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphProperties value)
        {
            if ((object)value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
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
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.GraphStyleSource, GraphStyleSource);
            writer.WriteNumber(PropName_BubbleSize, value.BubbleSize);
            writer.WriteNumber(PropName_RelativeValue, value.RelativeValue);
            writer.WritePropertyName(PropName_DisplayRangeStart);
            PointInTimeSerializeHandler(writer, value.DisplayRangeStart);
            writer.WritePropertyName(PropName_DisplayRangeEnd);
            PointInTimeSerializeHandler(writer, value.DisplayRangeEnd);
            writer.WritePropertyName(PropName_ShowDirection);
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
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.LegendTextMode, ChartTitleMode);
            writer.WriteString(PropName_CustomLegendText, value.CustomLegendText);
            writer.WritePropertyName(PropName_LegendLabelProperties);
            ChartLabelPropertiesSerializeHandler(writer, value.LegendLabelProperties);
            writer.WritePropertyName(PropName_ValueLabels);
            ChartLabelPropertiesSerializeHandler(writer, value.ValueLabels);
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
            writer.WriteEndObject();
        }

        /// <summary>
        /// Metadata for type <see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties"/>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties> TimeChartProperties
        {
            get => _TimeChartProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties> Create_TimeChartProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties> objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties>()
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TimeChartPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = TimeChartPropertiesSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartProperties>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
