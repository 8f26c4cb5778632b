using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using BarChartPresentationSettings = ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartPresentationSettings;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

[JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true,
    NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
    PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate
)]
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
[JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
[JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
[JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]
[JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
[JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
[JsonSerializable(typeof(ReadOnlyInternalChannelSettings))]
[JsonSerializable(typeof(Dictionary<string, object>))]
[JsonSerializable(typeof(TitleWithMetadata))]
[JsonSerializable(typeof(Mri))]
// Time chart strongly-typed properties
[JsonSerializable(typeof(IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
[JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
[JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
[JsonSerializable(typeof(LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
[JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
[JsonSerializable(typeof(LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
[JsonSerializable(typeof(MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
[JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
[JsonSerializable(typeof(GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
[JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
// Pie chart strongly-typed properties
[JsonSerializable(typeof(ISliceTemplate))]
// Bar chart strongly-typed properties
[JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
[JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
[GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.23019")]
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    private JsonTypeInfo<MarkerSizeVariable>? _MarkerSizeVariable;

    private static readonly JsonEncodedText PropName_TypeName = JsonEncodedText.Encode("TypeName");
    private static readonly JsonEncodedText PropName_InstanceType = JsonEncodedText.Encode("InstanceType");
    private static readonly JsonEncodedText PropName_Value = JsonEncodedText.Encode("Value");
    private static readonly JsonEncodedText PropName_Name = JsonEncodedText.Encode("Name");
    private static readonly JsonEncodedText PropName_Description = JsonEncodedText.Encode("Description");
    private static readonly JsonEncodedText PropName_DescriptionOrName = JsonEncodedText.Encode("DescriptionOrName");
    private static readonly JsonEncodedText PropName_Restriction = JsonEncodedText.Encode("Restriction");
    private static readonly JsonEncodedText PropName_SupportsRestrictions = JsonEncodedText.Encode("SupportsRestrictions");
    private static readonly JsonEncodedText PropName_Error = JsonEncodedText.Encode("Error");
    private static readonly JsonEncodedText PropName_BaseName = JsonEncodedText.Encode("BaseName");
    private static readonly JsonEncodedText PropName_ChannelId = JsonEncodedText.Encode("ChannelId");

    public JsonTypeInfo<DocumentVariable> DocumentVariable { get; }
    public JsonTypeInfo<ListVariable> ListVariable { get; }
    public JsonTypeInfo<VariableRestriction> VariableRestriction { get; }
    public JsonTypeInfo<VariableType> VariableType { get; }

    private void ListVariableSerializeHandler(Utf8JsonWriter writer, ListVariable? value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();

        writer.WriteString(PropName_Value, value.Value);
        writer.WriteString(PropName_TypeName, value.TypeName);
        writer.WriteString(PropName_BaseName, value.BaseName);
        writer.WritePropertyName(PropName_InstanceType);
        JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
        writer.WriteString(PropName_Name, value.Name);
        writer.WriteString(PropName_Description, value.Description);
        writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
        writer.WritePropertyName(PropName_Restriction);
        JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
        writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
        writer.WriteString(PropName_Error, value.Error);
        writer.WriteString(PropName_ChannelId, value.ChannelId);
        writer.WriteEndObject();
    }

    public JsonTypeInfo<MarkerSizeVariable> MarkerSizeVariable => _MarkerSizeVariable ??= (JsonTypeInfo<MarkerSizeVariable>)Options.GetTypeInfo(typeof(MarkerSizeVariable));

    private JsonTypeInfo<MarkerSizeVariable> Create_MarkerSizeVariable(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<MarkerSizeVariable>(options, out JsonTypeInfo<MarkerSizeVariable> jsonTypeInfo))
        {
            JsonObjectInfoValues<MarkerSizeVariable> objectInfo = new JsonObjectInfoValues<MarkerSizeVariable>
            {
                ObjectCreator = static () => new MarkerSizeVariable(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => MarkerSizeVariablePropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(MarkerSizeVariable).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Array.Empty<Type>(), null),
                SerializeHandler = MarkerSizeVariableSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<MarkerSizeVariable>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }

        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
