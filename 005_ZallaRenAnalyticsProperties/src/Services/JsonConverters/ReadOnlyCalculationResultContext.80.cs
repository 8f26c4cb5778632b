using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Source-generated System.Text.Json context: only the types listed here, and the types
    // reachable from their members, get generated metadata, so a new type that is saved or loaded
    // must be added as its own attribute or reached through a listed type.
    [JsonSerializable(typeof(Analyses.ReadOnlyCalculationResult))]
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
    [JsonSerializable(typeof(Variables.ColorVariable))]
    [JsonSerializable(typeof(Variables.FontVariable))]
    [JsonSerializable(typeof(Variables.GradientVariable))]
    [JsonSerializable(typeof(Variables.MarginVariable))]
    [JsonSerializable(typeof(Variables.PatternVariable))]
    [JsonSerializable(typeof(Variables.SizeAlignmentVariable))]
    [JsonSerializable(typeof(Variables.SizeVariable))]
    [JsonSerializable(typeof(Variables.TextAlignmentVariable))]
    [JsonSerializable(typeof(Analyses.DocumentVariable[]))]
    [JsonSerializable(typeof(Analyses.StatisticsCalculationMethodVariable))]
    [JsonSerializable(typeof(Analyses.SeasonalAdjustmentMethodVariable))]
    [JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
    [JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
    [JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]
    [JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(Analyses.ReadOnlyInternalChannelSettings))]
    [JsonSerializable(typeof(Dictionary<string, object>))]
    [JsonSerializable(typeof(ZallaRen.Common.Translations.TitleWithMetadata))]
    [JsonSerializable(typeof(ZallaRen.Common.Mri))]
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
    [JsonSerializable(typeof(ISliceTemplate))]
    [JsonSerializable(typeof(Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    [JsonSourceGenerationOptions(
      PropertyNameCaseInsensitive = true,
      NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
      PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate)]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
    }
}
