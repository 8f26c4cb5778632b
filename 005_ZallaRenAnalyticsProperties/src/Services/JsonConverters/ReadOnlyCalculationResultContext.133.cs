namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using ZallaRen.Common;
    using ZallaRen.Common.Translations;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Variables;
    using System.Collections.Generic;
    using System.Text.Json.Serialization;
    using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using PieChart = ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using SeriesTable = ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using TimeChart = ZallaRen.AnalyticsProperties.Analyses.TimeChart;

    /// <summary>
    /// Source generated JSON serialization context for calculation results,
    /// chart presentation settings and document variables.
    /// </summary>
    [JsonSourceGenerationOptions(PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(ReadOnlyCalculationResult))]
    [JsonSerializable(typeof(PieChart.PieChartPresentationSettings))]
    [JsonSerializable(typeof(TimeChart.ChartPresentationSettings))]
    [JsonSerializable(typeof(BarChart.BarChartPresentationSettings))]
    [JsonSerializable(typeof(SeriesTable.SeriesTableFormattingInstruction))]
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
    // Unique type info property names for types sharing a name across namespaces
    [JsonSerializable(typeof(TimeChart.IGraphTemplate),
        TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [JsonSerializable(typeof(TimeChart.MainTitleProperties),
        TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [JsonSerializable(typeof(TimeChart.SubtitleProperties),
        TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [JsonSerializable(typeof(TimeChart.LegendProperties),
        TypeInfoPropertyName = "TimeChartLegendProperties")]
    [JsonSerializable(typeof(TimeChart.CopyrightProperties),
        TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [JsonSerializable(typeof(TimeChart.LocalizedFrequencyNameProperties),
        TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [JsonSerializable(typeof(TimeChart.MagnitudeNameProperties),
        TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [JsonSerializable(typeof(TimeChart.GraphAreaProperties),
        TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [JsonSerializable(typeof(TimeChart.GraphAreaBorderSide),
        TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [JsonSerializable(typeof(TimeChart.OrnamentProperties),
        TypeInfoPropertyName = "TimeChartOrnamentProperties")]
    [JsonSerializable(typeof(PieChart.ISliceTemplate))]
    [JsonSerializable(typeof(BarChart.IGraphTemplate),
        TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(BarChart.GraphAreaBorderSide),
        TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
