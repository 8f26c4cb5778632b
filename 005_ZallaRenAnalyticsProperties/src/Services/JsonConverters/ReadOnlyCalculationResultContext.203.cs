using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

// Source-generated metadata exists only for the types listed here, so serializing or deserializing
// any other type through this context fails at run time and needs a new JsonSerializable entry.
// Populate fills objects and collections already created by constructors instead of replacing
// them, which lets get-only properties be read, but it also means items read into a collection
// that was pre-filled are added to the defaults. Named literals let NaN and the infinities be
// written and read as JSON strings; without them, writing such a value throws. Case-insensitive
// matching applies only when reading, since names are still written in their declared case.
[JsonSourceGenerationOptions(PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, PropertyNameCaseInsensitive = true)]
[JsonSerializable(typeof(ReadOnlyCalculationResult))]
[JsonSerializable(typeof(PieChartPresentationSettings))]
[JsonSerializable(typeof(ChartPresentationSettings))]
[JsonSerializable(typeof(BarChart.BarChartPresentationSettings))]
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
[JsonSerializable(typeof(Mri))]
[JsonSerializable(typeof(IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
[JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
[JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
[JsonSerializable(typeof(LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
[JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
[JsonSerializable(typeof(LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
[JsonSerializable(typeof(MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
[JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
[JsonSerializable(typeof(GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
[JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
[JsonSerializable(typeof(ISliceTemplate))]
[JsonSerializable(typeof(BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
[JsonSerializable(typeof(BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
