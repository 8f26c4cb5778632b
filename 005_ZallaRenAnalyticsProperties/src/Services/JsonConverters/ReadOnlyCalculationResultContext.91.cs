using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;

using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
  // Source generation emits metadata only for the types listed here, so every type read or written
  // through this context needs its own entry; List<T> and IEnumerable<T> of the same element are
  // separate entries for that reason. TimeChart and BarChart both declare IGraphTemplate and
  // GraphAreaBorderSide, and the generated property names come from simple type names, so the
  // TypeInfoPropertyName prefixes keep those pairs from colliding; PieChart.ISliceTemplate has no
  // twin and needs none. Unlike the settings context, numbers may not be read from quoted strings,
  // except that NaN, Infinity and -Infinity are accepted and written as the strings "NaN",
  // "Infinity" and "-Infinity", so non-finite doubles survive a round trip. Populate makes
  // deserialization fill the objects and collections a property already holds rather than
  // assigning new ones, so instances created by constructors or initializers are kept and filled.
  // Property names match regardless of case, so "title" and "Title" bind to the same member.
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

  [JsonSerializable(typeof(Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
  [JsonSerializable(typeof(Analyses.TimeChart.MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
  [JsonSerializable(typeof(Analyses.TimeChart.SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
  [JsonSerializable(typeof(Analyses.TimeChart.LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
  [JsonSerializable(typeof(Analyses.TimeChart.CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
  [JsonSerializable(typeof(Analyses.TimeChart.LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
  [JsonSerializable(typeof(Analyses.TimeChart.MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
  [JsonSerializable(typeof(Analyses.TimeChart.GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
  [JsonSerializable(typeof(Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
  [JsonSerializable(typeof(Analyses.TimeChart.OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]

  [JsonSerializable(typeof(Analyses.PieChart.ISliceTemplate))]

  [JsonSerializable(typeof(Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
  [JsonSerializable(typeof(Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
  [JsonSourceGenerationOptions(
    NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
    PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
    PropertyNameCaseInsensitive = true
  )]
  public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext
  {
  }
}
