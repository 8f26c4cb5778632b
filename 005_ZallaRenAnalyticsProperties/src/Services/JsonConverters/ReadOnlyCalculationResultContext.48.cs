using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Only types listed below get generated metadata, so serializing or loading a type through
    // this context fails at runtime unless it, or the exact declared collection type, is
    // registered here.
    [JsonSourceGenerationOptions(PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(ReadOnlyCalculationResult))]
    [JsonSerializable(typeof(Analyses.PieChart.PieChartPresentationSettings))]
    [JsonSerializable(typeof(ChartPresentationSettings))]
    [JsonSerializable(typeof(Analyses.BarChart.BarChartPresentationSettings))]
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
    [JsonSerializable(typeof(System.Collections.Generic.List<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(System.Collections.Generic.IEnumerable<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(ReadOnlyInternalChannelSettings))]
    [JsonSerializable(typeof(System.Collections.Generic.Dictionary<string, object>))]
    [JsonSerializable(typeof(TitleWithMetadata))]
    [JsonSerializable(typeof(Mri))]
    [JsonSerializable(typeof(IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [JsonSerializable(typeof(Analyses.TimeChart.LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
    [JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [JsonSerializable(typeof(Analyses.TimeChart.LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [JsonSerializable(typeof(MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [JsonSerializable(typeof(GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
    [JsonSerializable(typeof(Analyses.PieChart.ISliceTemplate))]
    [JsonSerializable(typeof(Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
