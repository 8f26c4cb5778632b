using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

/// <summary>
/// A type containing all of the types used in the custom json converters.
/// </summary>
/// <remarks>
/// Ensuring every type used in the custom json converters is in this type allows for everything to be compiled for AOT.
/// </remarks>
[JsonSourceGenerationOptions(NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate, PropertyNameCaseInsensitive = true)]
[JsonSerializable(typeof(ReadOnlyCalculationResult))]
[JsonSerializable(typeof(Analyses.PieChart.PieChartPresentationSettings))]
[JsonSerializable(typeof(Analyses.TimeChart.ChartPresentationSettings))]
[JsonSerializable(typeof(Analyses.BarChart.BarChartPresentationSettings))]
[JsonSerializable(typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction))]
// (custom) json converter for icf document types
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
// (custom) json converters
[JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
[JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
[JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]
[JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
[JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
[JsonSerializable(typeof(ReadOnlyInternalChannelSettings))]
[JsonSerializable(typeof(Dictionary<string, object>))]
[JsonSerializable(typeof(TitleWithMetadata))]
[JsonSerializable(typeof(Mri))]
// Time Chart Templates - types directly contained in Object lists (distinct names to avoid conflict with Bar Chart, see SettingsDeserializationHelper)
[JsonSerializable(typeof(IGraphTemplate), TypeInfoPropertyName = "TimeChart" + nameof(IGraphTemplate))]
[JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName = "TimeChart" + nameof(MainTitleProperties))]
[JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName = "TimeChart" + nameof(SubtitleProperties))]
[JsonSerializable(typeof(LegendProperties), TypeInfoPropertyName = "TimeChart" + nameof(LegendProperties))]
[JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName = "TimeChart" + nameof(CopyrightProperties))]
[JsonSerializable(typeof(LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChart" + nameof(LocalizedFrequencyNameProperties))]
[JsonSerializable(typeof(MagnitudeNameProperties), TypeInfoPropertyName = "TimeChart" + nameof(MagnitudeNameProperties))]
[JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName = "TimeChart" + nameof(GraphAreaProperties))]
[JsonSerializable(typeof(GraphAreaBorderSide), TypeInfoPropertyName = "TimeChart" + nameof(GraphAreaBorderSide))]
[JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName = "TimeChart" + nameof(OrnamentProperties))]
// Pie Chart Templates
[JsonSerializable(typeof(Analyses.PieChart.ISliceTemplate))]
// Bar Chart Templates - types directly contained in Object lists (distinct names to avoid conflict with Time Chart, see SettingsDeserializationHelper)
[JsonSerializable(typeof(Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChart" + nameof(Analyses.BarChart.IGraphTemplate))]
[JsonSerializable(typeof(Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChart" + nameof(Analyses.BarChart.GraphAreaBorderSide))]
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
