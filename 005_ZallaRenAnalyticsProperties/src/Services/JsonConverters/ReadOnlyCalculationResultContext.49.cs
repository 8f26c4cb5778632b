using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using TimeChart = ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    [JsonSourceGenerationOptions(
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
        PropertyNameCaseInsensitive = true
    )]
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
    [JsonSerializable(typeof(TitleWithMetadata))]
    [JsonSerializable(typeof(Mri))]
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
    [JsonSerializable(typeof(IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
