#nullable enable
#pragma warning disable CS8669
#pragma warning disable CS8618
#pragma warning disable CS0618
#pragma warning disable CA1830

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(
        PreferredObjectCreationHandling = global::System.Text.Json.Serialization.JsonObjectCreationHandling.Populate,
        NumberHandling = global::System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
        PropertyNameCaseInsensitive = true)]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.PieChartPresentationSettings))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartPresentationSettings))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartPresentationSettings))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SeriesTableFormattingInstruction))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DecimalVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TextVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BooleanVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineWidthVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.MarkerStyleVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisMinimumDetailVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ScaleModeVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DockVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineEndStyleVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BalloonStyleVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BorderSidesVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartTextModeVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LagVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.HPFilterFactorTypeVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Variables.ColorVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Variables.FontVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Variables.GradientVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Variables.MarginVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Variables.TextAlignmentVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodVariable))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::SeriesJsonConverter.SerializableSeries))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ValueLabelsJsonConverter.SerializableValueLabels))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.List<global::SerializableMetaAttributeValue>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.IEnumerable<global::SerializableMetaAttributeValue>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.Dictionary<string, object>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.Common.Translations.TitleWithMetadata))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.Common.Mri))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate),
        TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties),
        TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties),
        TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties),
        TypeInfoPropertyName = "TimeChartLegendProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.CopyrightProperties),
        TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LocalizedFrequencyNameProperties),
        TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties),
        TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaProperties),
        TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaBorderSide),
        TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties),
        TypeInfoPropertyName = "TimeChartOrnamentProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate),
        TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide),
        TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
