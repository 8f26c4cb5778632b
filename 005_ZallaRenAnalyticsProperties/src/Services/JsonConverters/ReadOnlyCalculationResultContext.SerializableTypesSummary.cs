#nullable enable
#pragma warning disable CS0618 // Type or member is obsolete
#pragma warning disable IL2026 // Suppress warnings about calling RequiresUnreferencedCode members
#pragma warning disable IL2111 // Suppress warnings about RequiresDynamicCodeAttribute from same-assembly sources
#pragma warning disable IL3050 // Suppress warnings about calling RequiresDynamicCodeAttribute members
#pragma warning disable SYSLIB1216 // disable warning "DefaultJsonTypeInfoResolver is not supported with the source generator"

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    /// <summary>
    /// Source-generation context enabling reflection-free serialization and deserialization for:
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.PieChart.PieChartPresentationSettings"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartPresentationSettings"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartPresentationSettings"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SeriesTableFormattingInstruction"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.ListVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.DecimalVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TextVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.BooleanVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.LineWidthVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.MarkerStyleVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.AxisMinimumDetailVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.ScaleModeVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.DockVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.LineEndStyleVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.BalloonStyleVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.BorderSidesVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.OrientationVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.ChartTextModeVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.DateTimeVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.LagVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.HPFilterFactorTypeVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Variables.ColorVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Variables.FontVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Variables.GradientVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Variables.MarginVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Variables.PatternVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Variables.SizeVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Variables.TextAlignmentVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodVariable"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodVariable"/>
    /// <br/><see cref="SeriesJsonConverter.SerializableSeries"/>
    /// <br/><see cref="SeriesCalendarJsonConverter.SerializableSeriesCalendar"/>
    /// <br/><see cref="ValueLabelsJsonConverter.SerializableValueLabels"/>
    /// <br/><see cref="global::System.Collections.Generic.List{SerializableMetaAttributeValue}"/>
    /// <br/><see cref="global::System.Collections.Generic.IEnumerable{SerializableMetaAttributeValue}"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings"/>
    /// <br/><see cref="global::System.Collections.Generic.Dictionary{string, object}"/>
    /// <br/><see cref="global::ZallaRen.Common.Translations.TitleWithMetadata"/>
    /// <br/><see cref="global::ZallaRen.Common.Mri"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.CopyrightProperties"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LocalizedFrequencyNameProperties"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaProperties"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaBorderSide"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate"/>
    /// <br/><see cref="global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide"/>
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
