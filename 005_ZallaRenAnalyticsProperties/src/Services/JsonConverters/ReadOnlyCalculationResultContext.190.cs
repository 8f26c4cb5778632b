namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using Analyses;
using Analyses.BarChart;
using Analyses.PieChart;
using Analyses.SeriesTable;
using Analyses.TimeChart;
using System.Collections.Generic;
using System.Windows.Markup;
using ZallaRen.Common.Translations;
using Variables;
using Common;
using ZallaRen.Common;
using System.Text.Json.Serialization;

[JsonSourceGenerationOptions(
	PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
	NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
	PropertyNameCaseInsensitive = true
)]
#region Types of complex properties
// Channel calculation results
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

// Properties
//// SeriesJsonConverter
[JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
//// SeriesCalendarJsonConverter
[JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
//// ValueLabelsJsonConverter
[JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]
//// DocumentConverter.cs
[JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
[JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
//// AnalysesJsonConverter.cs
[JsonSerializable(typeof(ReadOnlyInternalChannelSettings))]
[JsonSerializable(typeof(Dictionary<string, object>))]
//// MultiLocalizedJsonConverter
[JsonSerializable(typeof(TitleWithMetadata))]
//// MriJsonConverter
[JsonSerializable(typeof(Mri))]
//// TimeChart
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
//// PieChart
[JsonSerializable(typeof(ISliceTemplate))]
//// BarChart
[JsonSerializable(typeof(Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
[JsonSerializable(typeof(Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
#endregion
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
