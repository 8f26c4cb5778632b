using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;

using System.Windows;

using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Source-generated metadata for every type reached when saving and loading analytics
    // properties; a type missing from this list has no generated metadata, and serializing through
    // this context fails for it.
    [JsonSourceGenerationOptions(
    PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
    NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
    PropertyNameCaseInsensitive = true)]
    // Analytics Properties Models
    [JsonSerializable(typeof(ReadOnlyCalculationResult))]
    [JsonSerializable(typeof(PieChartPresentationSettings))]
    [JsonSerializable(typeof(ChartPresentationSettings))]
    [JsonSerializable(typeof(BarChartPresentationSettings))]
    [JsonSerializable(typeof(SeriesTableFormattingInstruction))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ListVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ListItemVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.IntegerVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DecimalVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TextVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BooleanVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LineWidthVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.MarkerStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisMinimumDetailVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ScaleModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DockVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LineEndStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BalloonStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BorderSidesVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.OrientationVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ChartTextModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DateTimeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LagVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.HPFilterFactorTypeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.ColorVariable))]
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
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [JsonSerializable(typeof(LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
    [JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [JsonSerializable(typeof(LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [JsonSerializable(typeof(MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
    [JsonSerializable(typeof(ISliceTemplate))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
