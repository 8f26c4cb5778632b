namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Common.Enums;
    using ZallaRen.Common.Translations;
    using System.Windows;
    using System.Windows.Media;

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private void TimeAxisPropertiesSerializeHandler(Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeAxisProperties? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_DocumentFrequency);
            JsonSerializer.Serialize(writer, value.DocumentFrequency, this.SeriesCalendarFrequency);
            writer.WriteString(PropName_CustomTitle, value.CustomTitle);
            writer.WritePropertyName(PropName_TitleMode);
            JsonSerializer.Serialize(writer, value.TitleMode, this.ChartTitleMode);
            writer.WritePropertyName(PropName_AxisTitle);
            this.AxisTitlePropertiesSerializeHandler(writer, value.AxisTitle);
            writer.WritePropertyName(PropName_DisplayRangeStart);
            this.PointInTimeSerializeHandler(writer, value.DisplayRangeStart);
            writer.WritePropertyName(PropName_DisplayRangeEnd);
            this.PointInTimeSerializeHandler(writer, value.DisplayRangeEnd);
            writer.WriteBoolean(PropName_StartAtShortest, value.StartAtShortest);
            writer.WriteBoolean(PropName_EndAtShortest, value.EndAtShortest);
            writer.WritePropertyName(PropName_TickMarkColor);
            this.ColorSerializeHandler(writer, value.TickMarkColor);
            writer.WritePropertyName(PropName_GridLines);
            this.MajorGridLinesPropertiesSerializeHandler(writer, value.GridLines);
            writer.WritePropertyName(PropName_MinorGridLines);
            this.MinorGridLinesPropertiesSerializeHandler(writer, value.MinorGridLines);
            writer.WriteBoolean(PropName_AutomaticLabels, value.AutomaticLabels);
            writer.WritePropertyName(PropName_MinimumDetail);
            JsonSerializer.Serialize(writer, value.MinimumDetail, this.TimeAxisMinimumDetail);
            writer.WriteNumber(PropName_ManualStepLength, value.ManualStepLength);
            writer.WritePropertyName(PropName_ManualStepUnit);
            JsonSerializer.Serialize(writer, value.ManualStepUnit, this.TimeAxisManualStepUnit);
            writer.WriteBoolean(PropName_IncludeCentury, value.IncludeCentury);
            writer.WriteBoolean(PropName_AlignToLastYear, value.AlignToLastYear);
            writer.WriteString(PropName_MajorFormat, value.MajorFormat);
            writer.WriteString(PropName_MinorFormat, value.MinorFormat);
            writer.WritePropertyName(PropName_AbbreviationLevel);
            JsonSerializer.Serialize(writer, value.AbbreviationLevel, this.TimeAxisAbbreviationLevel);
            writer.WriteBoolean(PropName_AllowMonthInitials, value.AllowMonthInitials);
            writer.WriteNumber(PropName_DisplayRangeEndMargin, value.DisplayRangeEndMargin);
            writer.WriteString(PropName_Title, value.Title);
            writer.WriteBoolean(PropName_ShowValueLabels, value.ShowValueLabels);
            writer.WritePropertyName(PropName_TickMode);
            JsonSerializer.Serialize(writer, value.TickMode, this.AxisTickMode);
            writer.WriteBoolean(PropName_ShowLabels, value.ShowLabels);
            writer.WriteNumber(PropName_Spacing, value.Spacing);
            writer.WriteNumber(PropName_Distance, value.Distance);
            writer.WritePropertyName(PropName_FontStyle);
            this.FontStyleSerializeHandler(writer, value.FontStyle);
            writer.WritePropertyName(PropName_FontWeight);
            this.FontWeightSerializeHandler(writer, value.FontWeight);
            writer.WritePropertyName(PropName_FontStretch);
            this.FontStretchSerializeHandler(writer, value.FontStretch);
            writer.WritePropertyName(PropName_FontFamily);
            this.FontFamilySerializeHandler(writer, value.FontFamily);
            writer.WriteNumber(PropName_FontSize, value.FontSize);
            writer.WritePropertyName(PropName_SelectedFontUnit);
            JsonSerializer.Serialize(writer, value.SelectedFontUnit, this.FontUnit);
            writer.WritePropertyName(PropName_TextColor);
            this.ColorSerializeHandler(writer, value.TextColor);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphGroupProperties> TimeChartGraphGroupProperties => this._TimeChartGraphGroupProperties ??= (JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphGroupProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphGroupProperties));

        private JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphGroupProperties> Create_TimeChartGraphGroupProperties(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphGroupProperties>(options, out JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphGroupProperties> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphGroupProperties> objectInfo = new JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphGroupProperties>
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphGroupProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TimeChartGraphGroupPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.TimeChartGraphGroupProperties).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = TimeChartGraphGroupPropertiesSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
