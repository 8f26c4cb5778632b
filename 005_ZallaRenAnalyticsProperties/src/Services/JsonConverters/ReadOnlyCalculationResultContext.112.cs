using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;

using System.Collections.Generic;

using static ZallaRen.AnalyticsProperties.Analyses.BarChart.BarDataSeriesProperties;
using static ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SeriesTableFormattingInstruction;
using static ZallaRen.AnalyticsProperties.Analyses.TimeChart.DataSeriesProperties;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // The generator fills in this partial class with metadata for each type listed below.
    // Serializing or deserializing a type through this context only works if that exact declared
    // type is registered here. A type that is reachable only through an unregistered declared type
    // has no metadata. Add new variable or settings types to this list as well as to the classes
    // that use them.
    [System.Text.Json.Serialization.JsonSourceGenerationOptions(PreferredObjectCreationHandling = System.Text.Json.Serialization.JsonObjectCreationHandling.Populate, PropertyNameCaseInsensitive = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals)]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ReadOnlyCalculationResult))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(PieChartPresentationSettings))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ChartPresentationSettings))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(BarChartPresentationSettings))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SeriesTableFormattingInstruction))]

    [System.Text.Json.Serialization.JsonSerializable(typeof(ListVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ListItemVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(IntegerVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(DecimalVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(TextVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(BooleanVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(LineStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(LineWidthVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(MarkerStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(MarkerSizeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ContentAlignmentVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(AxisMinimumDetailVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(AxisTickModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(AxisManualStepUnitVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ScaleModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(DockVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SyncScaleModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(AxisTitleLocationVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ArrowStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(LegendLayoutModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(LegendLocationVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(LineEndStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(BalloonStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(AnchorStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(BorderSidesVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(OrientationVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(AxisLocationVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ChartTextModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(DateTimeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(DateTimeOffsetVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(LagVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RateOfChangeMethodVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(RateOfChangeModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(HPFilterFactorTypeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(PointInTimeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(FrequencyVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ColorVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(FontVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(GradientVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(MarginVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(PatternVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SizeAlignmentVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SizeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(TextAlignmentVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(DocumentVariable[]))]

    [System.Text.Json.Serialization.JsonSerializable(typeof(StatisticsCalculationMethodVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SeasonalAdjustmentMethodVariable))]

    [System.Text.Json.Serialization.JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]

    [System.Text.Json.Serialization.JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ReadOnlyInternalChannelSettings))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Dictionary<string, object>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(TitleWithMetadata))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Mri))]

    [System.Text.Json.Serialization.JsonSerializable(typeof(Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]

    [System.Text.Json.Serialization.JsonSerializable(typeof(ISliceTemplate))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
