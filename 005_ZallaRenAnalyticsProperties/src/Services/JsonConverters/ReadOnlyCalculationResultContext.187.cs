using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    [JsonSourceGenerationOptions(
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(ReadOnlyCalculationResult))]
    [JsonSerializable(typeof(PieChartPresentationSettings))]
    [JsonSerializable(typeof(ChartPresentationSettings))]
    [JsonSerializable(typeof(BarChartPresentationSettings))]
    [JsonSerializable(typeof(SeriesTableFormattingInstruction))]
    [JsonSerializable(typeof(ListVariable))]
    [JsonSerializable(typeof(ListItemVariable))]
    [JsonSerializable(typeof(IntegerVariable))]
    [JsonSerializable(typeof(DecimalVariable))]
    [JsonSerializable(typeof(TextVariable))]
    [JsonSerializable(typeof(BooleanVariable))]
    [JsonSerializable(typeof(LineStyleVariable))]
    [JsonSerializable(typeof(LineWidthVariable))]
    [JsonSerializable(typeof(MarkerStyleVariable))]
    [JsonSerializable(typeof(MarkerSizeVariable))]
    [JsonSerializable(typeof(ContentAlignmentVariable))]
    [JsonSerializable(typeof(AxisMinimumDetailVariable))]
    [JsonSerializable(typeof(AxisTickModeVariable))]
    [JsonSerializable(typeof(AxisManualStepUnitVariable))]
    [JsonSerializable(typeof(ScaleModeVariable))]
    [JsonSerializable(typeof(DockVariable))]
    [JsonSerializable(typeof(SyncScaleModeVariable))]
    [JsonSerializable(typeof(AxisTitleLocationVariable))]
    [JsonSerializable(typeof(ArrowStyleVariable))]
    [JsonSerializable(typeof(LegendLayoutModeVariable))]
    [JsonSerializable(typeof(LegendLocationVariable))]
    [JsonSerializable(typeof(LineEndStyleVariable))]
    [JsonSerializable(typeof(BalloonStyleVariable))]
    [JsonSerializable(typeof(AnchorStyleVariable))]
    [JsonSerializable(typeof(BorderSidesVariable))]
    [JsonSerializable(typeof(OrientationVariable))]
    [JsonSerializable(typeof(AxisLocationVariable))]
    [JsonSerializable(typeof(ChartTextModeVariable))]
    [JsonSerializable(typeof(DateTimeVariable))]
    [JsonSerializable(typeof(DateTimeOffsetVariable))]
    [JsonSerializable(typeof(LagVariable))]
    [JsonSerializable(typeof(RateOfChangeMethodVariable))]
    [JsonSerializable(typeof(RateOfChangeModeVariable))]
    [JsonSerializable(typeof(HPFilterFactorTypeVariable))]
    [JsonSerializable(typeof(PointInTimeVariable))]
    [JsonSerializable(typeof(FrequencyVariable))]
    [JsonSerializable(typeof(ColorVariable))]
    [JsonSerializable(typeof(FontVariable))]
    [JsonSerializable(typeof(GradientVariable))]
    [JsonSerializable(typeof(MarginVariable))]
    [JsonSerializable(typeof(PatternVariable))]
    [JsonSerializable(typeof(SizeAlignmentVariable))]
    [JsonSerializable(typeof(SizeVariable))]
    [JsonSerializable(typeof(TextAlignmentVariable))]
    [JsonSerializable(typeof(DocumentVariable[]))]
    [JsonSerializable(typeof(StatisticsCalculationMethodVariable))]
    [JsonSerializable(typeof(SeasonalAdjustmentMethodVariable))]
    [JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
    [JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
    [JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]
    [JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(ReadOnlyInternalChannelSettings))]
    [JsonSerializable(typeof(Dictionary<string, object>))]
    [JsonSerializable(typeof(TitleWithMetadata))]
    [JsonSerializable(typeof(Common.Mri))]
    [JsonSerializable(typeof(Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [JsonSerializable(typeof(LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
    [JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [JsonSerializable(typeof(LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [JsonSerializable(typeof(MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [JsonSerializable(typeof(Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
    [JsonSerializable(typeof(ISliceTemplate))]
    [JsonSerializable(typeof(Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    [GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.23019")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
        private JsonTypeInfo<PointInTime>? _PointInTime;

        public JsonTypeInfo<ObservationValue> ObservationValue { get; }

        public JsonTypeInfo<ObservationValueCollection> ObservationValueCollection { get; }

        private JsonTypeInfo<ObservationValueCollection> Create_ObservationValueCollection(JsonSerializerOptions options)
        {

            if (!TryGetTypeInfoForRuntimeCustomConverter<ObservationValueCollection>(options, out JsonTypeInfo<ObservationValueCollection> jsonTypeInfo))
            {
                JsonCollectionInfoValues<ObservationValueCollection> collectionInfo = new()
                {
                    ObjectCreator = null,
                    SerializeHandler = ObservationValueCollectionSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateIEnumerableInfo<ObservationValueCollection, ObservationValue>(options, collectionInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }


        private void ObservationValueCollectionSerializeHandler(Utf8JsonWriter writer, ObservationValueCollection? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartArray();
            foreach (var element in value)
                ObservationValueSerializeHandler(writer, element);
            writer.WriteEndArray();
        }
        public JsonTypeInfo<PointInTime> PointInTime => _PointInTime ??= (JsonTypeInfo<PointInTime>)Options.GetTypeInfo(typeof(PointInTime));
        private JsonTypeInfo<PointInTime> Create_PointInTime(JsonSerializerOptions options)
        {

            if (!TryGetTypeInfoForRuntimeCustomConverter<PointInTime>(options, out JsonTypeInfo<PointInTime> jsonTypeInfo))
            {
                JsonObjectInfoValues<PointInTime> objectInfo = new()
                {
                    ObjectCreator = null,
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => PointInTimePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = null,
                    SerializeHandler = PointInTimeSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<PointInTime>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
