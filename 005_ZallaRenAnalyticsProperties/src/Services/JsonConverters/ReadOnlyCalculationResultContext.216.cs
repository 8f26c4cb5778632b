using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Schema;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesJsonConverter;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesCalendarJsonConverter;
using static ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter;
using System.Windows;
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Compile-time System.Text.Json metadata for every type listed below and the types reachable
    // from them; the class must stay partial so the generator can supply its other half.
    [JsonSourceGenerationOptions(NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, PreferredObjectCreationHandling =JsonObjectCreationHandling.Populate, PropertyNameCaseInsensitive =true)]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.PieChart.PieChartPresentationSettings))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartPresentationSettings))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartPresentationSettings))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SeriesTableFormattingInstruction))]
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
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.FontVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.GradientVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.MarginVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.PatternVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.SizeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.TextAlignmentVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodVariable))]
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
