#pragma warning disable CS0105
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common.Translations;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using DocumentVariable = ZallaRen.AnalyticsProperties.Analyses.DocumentVariable;
using TimeChart = ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// A code-generated <see cref="JsonSerializerContext" />.
    /// </summary>
    [JsonSerializable(typeof(ReadOnlyCalculationResult))]
    [JsonSourceGenerationOptions(PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate, PropertyNameCaseInsensitive = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals)]
    [JsonSerializable(typeof(PieChartPresentationSettings))]
    [JsonSerializable(typeof(TimeChart.ChartPresentationSettings))]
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
    [JsonSerializable(typeof(TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [JsonSerializable(typeof(TimeChart.MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [JsonSerializable(typeof(TimeChart.SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [JsonSerializable(typeof(TimeChart.LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
    [JsonSerializable(typeof(TimeChart.CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [JsonSerializable(typeof(TimeChart.LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [JsonSerializable(typeof(TimeChart.MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [JsonSerializable(typeof(TimeChart.GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [JsonSerializable(typeof(TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [JsonSerializable(typeof(TimeChart.OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
    [JsonSerializable(typeof(ISliceTemplate))]
    [JsonSerializable(typeof(BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        // Cached after the first read; until then the getter goes through Options.GetTypeInfo, so
        // the instance returned is the one the options resolve and cache, not a fresh object each
        // time.
        private JsonTypeInfo<SeasonalAdjustmentMethodVariable>? _SeasonalAdjustmentMethodVariable;
        /// <summary>Defines a <see cref="JsonTypeInfo" /> for <see cref="SeasonalAdjustmentMethodVariable" />.</summary> 
        public JsonTypeInfo<SeasonalAdjustmentMethodVariable> SeasonalAdjustmentMethodVariable => _SeasonalAdjustmentMethodVariable ?? (_SeasonalAdjustmentMethodVariable = (JsonTypeInfo<SeasonalAdjustmentMethodVariable>)Options.GetTypeInfo(typeof(SeasonalAdjustmentMethodVariable)));

        // Builds object metadata for SeasonalAdjustmentMethodVariable, which the serializer
        // reaches through the JsonSerializable registration on this context; the options passed in
        // must be the ones the returned metadata is used with.
        private JsonTypeInfo<SeasonalAdjustmentMethodVariable> Create_SeasonalAdjustmentMethodVariable(JsonSerializerOptions options)
        {
            // A converter registered on the options at runtime takes precedence over the generated
            // object metadata; when one is found, the object creator, property initializer and
            // fast-path serializer below are never built.
            if (!TryGetTypeInfoForRuntimeCustomConverter<SeasonalAdjustmentMethodVariable>(options, out JsonTypeInfo<SeasonalAdjustmentMethodVariable> jsonTypeInfo))
            {
                // Deserialization always goes through the parameterless constructor; with no
                // parameterized creator and no constructor parameter metadata, values arrive only
                // by setting members after construction, which is what the Populate creation
                // handling relies on.
                JsonObjectInfoValues<SeasonalAdjustmentMethodVariable> objectInfo = new()
                {
                    ObjectCreator = static () => new Analyses.SeasonalAdjustmentMethodVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SeasonalAdjustmentMethodVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(SeasonalAdjustmentMethodVariable).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, Array.Empty<Type>(), modifiers: null),
                    SerializeHandler = SeasonalAdjustmentMethodVariableSerializeHandler
                };
                // CreateObjectInfo applies the options to the metadata; property metadata is not
                // built here but later through PropertyMetadataInitializer, which captures these
                // same options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SeasonalAdjustmentMethodVariable>(options, objectInfo);
                // Null here means this type sets no number handling of its own, so the
                // context-wide AllowNamedFloatingPointLiterals from the source generation options
                // applies to its numeric members. Setting a value would override that for every
                // number on this type.
                jsonTypeInfo.NumberHandling = null;
            }
            // Runs on both paths, including when a runtime custom converter supplied the metadata,
            // so every JsonTypeInfo handed out for this type reports this context as the resolver
            // that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
