using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common.Translations;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ContentAlignmentVariable = ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable;
using Mri = ZallaRen.Common.Mri;
using PointInTimeVariable = ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable;
using ReadOnlyCalculationResult = ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult;
using ReadOnlyInternalChannelSettings = ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings;
using SeriesJsonConverter = ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesJsonConverter;
using TimeChart = ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ValueLabelsJsonConverter = ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

#region Analysis calculation context

[JsonSourceGenerationOptions(
	PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
	NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
	PropertyNameCaseInsensitive = true
)]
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
[JsonSerializable(typeof(Variables.ColorVariable))]
[JsonSerializable(typeof(Variables.FontVariable))]
[JsonSerializable(typeof(Variables.GradientVariable))]
[JsonSerializable(typeof(Variables.MarginVariable))]
[JsonSerializable(typeof(Variables.PatternVariable))]
[JsonSerializable(typeof(Variables.SizeAlignmentVariable))]
[JsonSerializable(typeof(Variables.SizeVariable))]
[JsonSerializable(typeof(Variables.TextAlignmentVariable))]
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
// Common dependent types
[JsonSerializable(typeof(TitleWithMetadata))]
[JsonSerializable(typeof(Mri))]
// Time chart
[JsonSerializable(typeof(TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
[JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
[JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
[JsonSerializable(typeof(LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
[JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
[JsonSerializable(typeof(LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
[JsonSerializable(typeof(MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
[JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
[JsonSerializable(typeof(TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
[JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
// Pie chart
[JsonSerializable(typeof(ISliceTemplate))]
// Bar chart
[JsonSerializable(typeof(BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
[JsonSerializable(typeof(BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext { }

#endregion
