namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;


using System.Text.Json;
using System.Text.Json.Serialization;

// Source-generated serialization context: only types listed here (and types reachable from them)
// get generated metadata, so any new variable, settings or series type must be added here or
// serializing it through this context will fail at run time.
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
[JsonSerializable(typeof(Mri))]

[JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName="TimeChartIGraphTemplate")]
[JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName="TimeChartMainTitleProperties")]
[JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName="TimeChartSubtitleProperties")]
[JsonSerializable(typeof(LegendProperties), TypeInfoPropertyName="TimeChartLegendProperties")]
[JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName="TimeChartCopyrightProperties")]
[JsonSerializable(typeof(LocalizedFrequencyNameProperties), TypeInfoPropertyName="TimeChartLocalizedFrequencyNameProperties")]
[JsonSerializable(typeof(MagnitudeNameProperties), TypeInfoPropertyName="TimeChartMagnitudeNameProperties")]
[JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName="TimeChartGraphAreaProperties")]
[JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName="TimeChartGraphAreaBorderSide")]
[JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName="TimeChartOrnamentProperties")]
[JsonSerializable(typeof(ISliceTemplate))]

[JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName="BarChartIGraphTemplate")]
[JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName="BarChartGraphAreaBorderSide")]
[JsonSourceGenerationOptions(
	PropertyNameCaseInsensitive = true,
	NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
    PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate
)]
public partial class ReadOnlyCalculationResultContext: JsonSerializerContext;
