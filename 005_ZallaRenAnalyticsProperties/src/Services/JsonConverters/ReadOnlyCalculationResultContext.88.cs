using ZallaRen.AnalyticsProperties.Analyses;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    [JsonSourceGenerationOptions(
    PropertyNameCaseInsensitive = true,
    PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
    NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals)]

    /// <summary>
    ///     This class contains all properties which should be serializable, and conversely
    ///     excludes all the non-serializable properties for our various models. This class is produced by JSON Source Generation which will
    ///     then allow all serializable properties to be judiciously included.
    /// </summary>
    [JsonSerializable(typeof(ReadOnlyCalculationResult))]
    [JsonSerializable(typeof(Analyses.PieChart.PieChartPresentationSettings))]
    [JsonSerializable(typeof(Analyses.TimeChart.ChartPresentationSettings))]
    [JsonSerializable(typeof(Analyses.BarChart.BarChartPresentationSettings))]
    [JsonSerializable(typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction))]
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
    [JsonSerializable(typeof(Common.Translations.TitleWithMetadata))]
    [JsonSerializable(typeof(Common.Mri))]

    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate))]

    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
