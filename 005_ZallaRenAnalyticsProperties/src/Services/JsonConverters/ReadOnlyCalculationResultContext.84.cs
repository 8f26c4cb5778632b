namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System.Buffers;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Nodes;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Translations;
    using ZallaRen.AnalyticsProperties.Services.JsonConverters;
    using VariableRestriction = ZallaRen.AnalyticsProperties.Analyses.VariableRestriction;

    [JsonSourceGenerationOptions(PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, PropertyNameCaseInsensitive = true)]

    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.PieChartPresentationSettings))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartPresentationSettings))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartPresentationSettings))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SeriesTableFormattingInstruction))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DecimalVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TextVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BooleanVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineWidthVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.MarkerStyleVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisMinimumDetailVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ScaleModeVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DockVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LineEndStyleVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BalloonStyleVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BorderSidesVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ChartTextModeVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LagVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.HPFilterFactorTypeVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Variables.ColorVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Variables.FontVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Variables.GradientVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Variables.MarginVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Variables.SizeVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Variables.TextAlignmentVariable))]
    
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodVariable))]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodVariable))]
    
    [JsonSerializable(typeof(global::SeriesJsonConverter.SerializableSeries))]
    [JsonSerializable(typeof(global::SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
    [JsonSerializable(typeof(global::ValueLabelsJsonConverter.SerializableValueLabels))]
    
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(global::System.Collections.Generic.IEnumerable<global::SerializableMetaAttributeValue>))]
    
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings))]
    [JsonSerializable(typeof(global::System.Collections.Generic.Dictionary<string, object>))]
    [JsonSerializable(typeof(global::ZallaRen.Common.Translations.TitleWithMetadata))]
    [JsonSerializable(typeof(global::ZallaRen.Common.Mri))]

    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]

    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate))]

    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]

    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
    }
}
