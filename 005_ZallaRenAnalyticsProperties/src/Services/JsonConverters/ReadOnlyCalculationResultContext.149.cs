namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.PieChartPresentationSettings))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartPresentationSettings))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartPresentationSettings))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SeriesTableFormattingInstruction))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ListItemVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(IntegerVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(DecimalVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(TextVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(BooleanVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(LineStyleVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(LineWidthVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(MarkerStyleVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(MarkerSizeVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(ContentAlignmentVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(AxisMinimumDetailVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(AxisTickModeVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(AxisManualStepUnitVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(ScaleModeVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(DockVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(SyncScaleModeVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(AxisTitleLocationVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(ArrowStyleVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(LegendLayoutModeVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(LegendLocationVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(LineEndStyleVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(BalloonStyleVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(AnchorStyleVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(BorderSidesVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(OrientationVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(AxisLocationVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(ChartTextModeVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(DateTimeVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(DateTimeOffsetVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(LagVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(RateOfChangeMethodVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(RateOfChangeModeVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(HPFilterFactorTypeVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(PointInTimeVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(FrequencyVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(ColorVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(FontVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(GradientVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(MarginVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(PatternVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(SizeAlignmentVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(SizeVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(TextAlignmentVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(StatisticsCalculationMethodVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(SeasonalAdjustmentMethodVariable))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(Dictionary<string, object>))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.Common.Translations.TitleWithMetadata))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(Mri))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate))]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
[global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
[global::System.Text.Json.Serialization.JsonSourceGenerationOptions(PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, PropertyNameCaseInsensitive = true)]
[GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.23019")]
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    public JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties> FontProperties { get; }

    public JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.Common.TextMode> TextMode { get; }

    public JsonTypeInfo<System.Windows.TextAlignment> TextAlignment { get; }

    private static JsonPropertyInfo[] ToolTipTextPropertiesPropInit(JsonSerializerOptions options)
    {
        var properties = new JsonPropertyInfo[10];

        var info0 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutputWithSuffix,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TextOutputWithSuffix",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextOutputWithSuffix", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
        properties[0].IsGetNullable = false;

        var info1 = new JsonPropertyInfoValues<object>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = null,
            Setter = null,
            IgnoreCondition = JsonIgnoreCondition.Always,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ExpressionContext",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => null,
        };

        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object>(options, info1);

        var info2 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Font,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Font",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("Font", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties>(options, info2);
        properties[2].IsGetNullable = false;

        var info3 = new JsonPropertyInfoValues<global::System.Nullable<global::System.Windows.TextAlignment>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).DefaultTextAlignment,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DefaultTextAlignment",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("DefaultTextAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Nullable<global::System.Windows.TextAlignment>), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Nullable<global::System.Windows.TextAlignment>>(options, info3);

        var info4 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutput,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextOutput = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TextOutput",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextOutput", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);

        var info5 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextSuffixOutput,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextSuffixOutput = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TextSuffixOutput",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextSuffixOutput", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);

        var info6 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextMode,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextMode = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TextMode",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextMode", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextMode), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.Common.TextMode>(options, info6);

        var info7 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Text,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).Text = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Text",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("Text", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info7);

        var info8 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).UseCustomTextAlignment,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).UseCustomTextAlignment = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "UseCustomTextAlignment",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("UseCustomTextAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(bool), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info8);

        var info9 = new JsonPropertyInfoValues<global::System.Windows.TextAlignment>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextAlignment,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties)obj).TextAlignment = value!,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TextAlignment",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties).GetProperty("TextAlignment", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::System.Windows.TextAlignment), global::System.Array.Empty<global::System.Type>(), null),
        };

        properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Windows.TextAlignment>(options, info9);

        return properties;
    }
}
