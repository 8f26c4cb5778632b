using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Services;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    [JsonSourceGenerationOptions(
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
        PropertyNameCaseInsensitive = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals)]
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
    [JsonSerializable(typeof(ISliceTemplate))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
    [JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
    [JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]
    [JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(ReadOnlyInternalChannelSettings))]
    [JsonSerializable(typeof(Dictionary<string, object>))]
    [JsonSerializable(typeof(TitleWithMetadata))]
    [JsonSerializable(typeof(Mri))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    [GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.23019")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        [global::System.Serializable]
        private sealed partial class PropertyAccessors
        {
            internal void SetGraphTemplate4(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).GraphTemplate4 = value;
            internal global::System.Reflection.ICustomAttributeProvider GetGraphTemplate4Provider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("GraphTemplate4", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties GetGraphTemplate5(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).GraphTemplate5;
            internal void SetGraphTemplate5(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).GraphTemplate5 = value;
            internal global::System.Reflection.ICustomAttributeProvider GetGraphTemplate5Provider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("GraphTemplate5", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties GetGraphTemplate6(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).GraphTemplate6;
            internal void SetGraphTemplate6(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).GraphTemplate6 = value;
            internal global::System.Reflection.ICustomAttributeProvider GetGraphTemplate6Provider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("GraphTemplate6", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties GetGraphTemplate7(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).GraphTemplate7;
            internal void SetGraphTemplate7(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).GraphTemplate7 = value;
            internal global::System.Reflection.ICustomAttributeProvider GetGraphTemplate7Provider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("GraphTemplate7", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties GetGraphTemplate8(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).GraphTemplate8;
            internal void SetGraphTemplate8(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).GraphTemplate8 = value;
            internal global::System.Reflection.ICustomAttributeProvider GetGraphTemplate8Provider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("GraphTemplate8", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorProperties GetColumnSeparator(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).ColumnSeparator;
            internal global::System.Reflection.ICustomAttributeProvider GetColumnSeparatorProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("ColumnSeparator", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartTemplateProperties GetTemplate(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).Template;
            internal void SetTemplate(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).Template = value;
            internal global::System.Reflection.ICustomAttributeProvider GetTemplateProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("Template", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties GetColumnSeparatorTemplate(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).ColumnSeparatorTemplate;
            internal global::System.Reflection.ICustomAttributeProvider GetColumnSeparatorTemplateProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("ColumnSeparatorTemplate", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnSeparatorTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties GetCustomGraphColumnTemplate(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).CustomGraphColumnTemplate;
            internal void SetCustomGraphColumnTemplate(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).CustomGraphColumnTemplate = value;
            internal global::System.Reflection.ICustomAttributeProvider GetCustomGraphColumnTemplateProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("CustomGraphColumnTemplate", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties GetCustomTextColumnTemplate(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).CustomTextColumnTemplate;
            internal void SetCustomTextColumnTemplate(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).CustomTextColumnTemplate = value;
            internal global::System.Reflection.ICustomAttributeProvider GetCustomTextColumnTemplateProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("CustomTextColumnTemplate", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties GetCustomSymbolColumnTemplate(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).CustomSymbolColumnTemplate;
            internal void SetCustomSymbolColumnTemplate(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).CustomSymbolColumnTemplate = value;
            internal global::System.Reflection.ICustomAttributeProvider GetCustomSymbolColumnTemplateProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("CustomSymbolColumnTemplate", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties GetGraphColumnTemplate(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).GraphColumnTemplate;
            internal void SetGraphColumnTemplate(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).GraphColumnTemplate = value;
            internal global::System.Reflection.ICustomAttributeProvider GetGraphColumnTemplateProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("GraphColumnTemplate", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties GetTextColumnTemplate(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).TextColumnTemplate;
            internal void SetTextColumnTemplate(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).TextColumnTemplate = value;
            internal global::System.Reflection.ICustomAttributeProvider GetTextColumnTemplateProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("TextColumnTemplate", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties GetSymbolColumnTemplate(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).SymbolColumnTemplate;
            internal void SetSymbolColumnTemplate(object obj, ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).SymbolColumnTemplate = value;
            internal global::System.Reflection.ICustomAttributeProvider GetSymbolColumnTemplateProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("SymbolColumnTemplate", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.ColumnTemplateProperties), global::System.Array.Empty<global::System.Type>(), null);
            internal global::System.Boolean GetIsReversed(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).IsReversed;
            internal void SetIsReversed(object obj, global::System.Boolean value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).IsReversed = value;
            internal global::System.Reflection.ICustomAttributeProvider GetIsReversedProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("IsReversed", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null);
            internal global::ZallaRen.Common.Enums.WidthMode GetWidthMode(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).WidthMode;
            internal void SetWidthMode(object obj, ZallaRen.Common.Enums.WidthMode value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).WidthMode = value;
            internal global::System.Reflection.ICustomAttributeProvider GetWidthModeProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("WidthMode", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::ZallaRen.Common.Enums.WidthMode), global::System.Array.Empty<global::System.Type>(), null);
            internal global::System.Double GetDisplayWidth(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).DisplayWidth;
            internal void SetDisplayWidth(object obj, global::System.Double value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).DisplayWidth = value;
            internal global::System.Reflection.ICustomAttributeProvider GetDisplayWidthProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("DisplayWidth", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null);
            internal global::System.Double GetMaxWidth(object obj) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).MaxWidth;
            internal void SetMaxWidth(object obj, global::System.Double value) => ((global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties)obj).MaxWidth = value;
            internal global::System.Reflection.ICustomAttributeProvider GetMaxWidthProvider() => typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartProperties).GetProperty("MaxWidth", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null);
        }
    }
}
