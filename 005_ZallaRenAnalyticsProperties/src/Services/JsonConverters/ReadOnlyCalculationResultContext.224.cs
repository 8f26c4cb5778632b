using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesJsonConverter;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesCalendarJsonConverter;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

// Source-generated metadata for every type saved or loaded with this context: a type missing from
// this list has no metadata here, so the serializer cannot use the context for it, and each new
// type must be added. Populate makes reading fill an object's existing property values in place
// rather than replacing them, so values the JSON leaves out keep their current contents, and items
// read into an existing collection are appended to what it already holds. Named literals let NaN
// and Infinity values of float and double be written and read as the JSON strings "NaN",
// "Infinity" and "-Infinity". Name matching ignores case only when reading; writing keeps the
// declared property names. Values read into Dictionary<string, object> come back as JsonElement,
// not as numbers or strings. IGraphTemplate and GraphAreaBorderSide have the same simple name in
// the TimeChart and BarChart namespaces, so they need distinct TypeInfoPropertyName values for the
// generated properties of this context.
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
[JsonSerializable(typeof(SerializableSeries))]
[JsonSerializable(typeof(SerializableSeriesCalendar))]
[JsonSerializable(typeof(SerializableValueLabels))]
[JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
[JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
[JsonSerializable(typeof(ReadOnlyInternalChannelSettings))]
[JsonSerializable(typeof(Dictionary<string, object>))]
[JsonSerializable(typeof(TitleWithMetadata))]
[JsonSerializable(typeof(Mri))]
[JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
[JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
[JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
[JsonSerializable(typeof(LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
[JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
[JsonSerializable(typeof(LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
[JsonSerializable(typeof(MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
[JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
[JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
[JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
[JsonSerializable(typeof(ISliceTemplate))]
[JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
[JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
