using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    [JsonSourceGenerationOptions(
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
        NumberHandling = JsonNumberHandling.AllowReadingFromString,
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
    [JsonSerializable(typeof(ZallaRen.Common.Translations.TitleWithMetadata))]
    [JsonSerializable(typeof(ZallaRen.Common.Mri))]
    // --- TimeChart ---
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
    // --- PieChart ---
    [JsonSerializable(typeof(ISliceTemplate))]
    // --- BarChart ---
    [JsonSerializable(typeof(Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
