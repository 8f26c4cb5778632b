using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	[JsonSourceGenerationOptions(
		PropertyNameCaseInsensitive = true,
		NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
		PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate
	)]
	// On the main type
	[JsonSerializable(typeof(ReadOnlyCalculationResult))]
	// Presentation settings
	[JsonSerializable(typeof(Analyses.PieChart.PieChartPresentationSettings))]
	[JsonSerializable(typeof(Analyses.TimeChart.ChartPresentationSettings))]
	[JsonSerializable(typeof(Analyses.BarChart.BarChartPresentationSettings))]
	[JsonSerializable(typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction))]
	[JsonSerializable(typeof(Analyses.ListVariable))]
	[JsonSerializable(typeof(Analyses.ListItemVariable))]
	[JsonSerializable(typeof(Analyses.IntegerVariable))]
	[JsonSerializable(typeof(Analyses.DecimalVariable))]
	[JsonSerializable(typeof(Analyses.TextVariable))]
	[JsonSerializable(typeof(Analyses.BooleanVariable))]
	[JsonSerializable(typeof(Analyses.LineStyleVariable))]
	[JsonSerializable(typeof(Analyses.LineWidthVariable))]
	[JsonSerializable(typeof(Analyses.MarkerStyleVariable))]
	[JsonSerializable(typeof(Analyses.MarkerSizeVariable))]
	[JsonSerializable(typeof(Analyses.ContentAlignmentVariable))]
	[JsonSerializable(typeof(Analyses.AxisMinimumDetailVariable))]
	[JsonSerializable(typeof(Analyses.AxisTickModeVariable))]
	[JsonSerializable(typeof(Analyses.AxisManualStepUnitVariable))]
	[JsonSerializable(typeof(Analyses.ScaleModeVariable))]
	[JsonSerializable(typeof(Analyses.DockVariable))]
	[JsonSerializable(typeof(Analyses.SyncScaleModeVariable))]
	[JsonSerializable(typeof(Analyses.AxisTitleLocationVariable))]
	[JsonSerializable(typeof(Analyses.ArrowStyleVariable))]
	[JsonSerializable(typeof(Analyses.LegendLayoutModeVariable))]
	[JsonSerializable(typeof(Analyses.LegendLocationVariable))]
	[JsonSerializable(typeof(Analyses.LineEndStyleVariable))]
	[JsonSerializable(typeof(Analyses.BalloonStyleVariable))]
	[JsonSerializable(typeof(Analyses.AnchorStyleVariable))]
	[JsonSerializable(typeof(Analyses.BorderSidesVariable))]
	[JsonSerializable(typeof(Analyses.OrientationVariable))]
	[JsonSerializable(typeof(Analyses.AxisLocationVariable))]
	[JsonSerializable(typeof(Analyses.ChartTextModeVariable))]
	[JsonSerializable(typeof(Analyses.DateTimeVariable))]
	[JsonSerializable(typeof(Analyses.DateTimeOffsetVariable))]
	[JsonSerializable(typeof(Analyses.LagVariable))]
	[JsonSerializable(typeof(Analyses.RateOfChangeMethodVariable))]
	[JsonSerializable(typeof(Analyses.RateOfChangeModeVariable))]
	[JsonSerializable(typeof(Analyses.HPFilterFactorTypeVariable))]
	[JsonSerializable(typeof(Analyses.PointInTimeVariable))]
	[JsonSerializable(typeof(Analyses.FrequencyVariable))]
	[JsonSerializable(typeof(ColorVariable))]
	[JsonSerializable(typeof(FontVariable))]
	[JsonSerializable(typeof(GradientVariable))]
	[JsonSerializable(typeof(MarginVariable))]
	[JsonSerializable(typeof(PatternVariable))]
	[JsonSerializable(typeof(SizeAlignmentVariable))]
	[JsonSerializable(typeof(SizeVariable))]
	[JsonSerializable(typeof(TextAlignmentVariable))]
	[JsonSerializable(typeof(Analyses.DocumentVariable[]))]
	[JsonSerializable(typeof(StatisticsCalculationMethodVariable))]
	[JsonSerializable(typeof(SeasonalAdjustmentMethodVariable))]
	[JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
	[JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
	[JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]
	// Additional types for Meta Attributes
	[JsonSerializable(typeof(System.Collections.Generic.List<SerializableMetaAttributeValue>))]
	[JsonSerializable(typeof(System.Collections.Generic.IEnumerable<SerializableMetaAttributeValue>))]
	[JsonSerializable(typeof(Analyses.ReadOnlyInternalChannelSettings))]
	[JsonSerializable(typeof(System.Collections.Generic.Dictionary<string, object>))]
	[JsonSerializable(typeof(Common.Translations.TitleWithMetadata))]
	// Additional types
	[JsonSerializable(typeof(Common.Mri))]
	[JsonSerializable(typeof(Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
	[JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
	[JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
	[JsonSerializable(typeof(LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
	[JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
	[JsonSerializable(typeof(LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
	[JsonSerializable(typeof(Analyses.TimeChart.MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
	[JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
	[JsonSerializable(typeof(Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
	[JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
	[JsonSerializable(typeof(Analyses.PieChart.ISliceTemplate))]
	[JsonSerializable(typeof(Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
	[JsonSerializable(typeof(Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
	public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
	{
	}
}
