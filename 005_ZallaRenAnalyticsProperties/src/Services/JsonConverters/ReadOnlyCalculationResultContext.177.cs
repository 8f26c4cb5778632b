using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    [JsonSourceGenerationOptions(
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        PropertyNameCaseInsensitive = true
        )]
    [JsonSerializable(typeof(Analyses.ReadOnlyCalculationResult))]
    [JsonSerializable(typeof(Analyses.PieChart.PieChartPresentationSettings))]
    [JsonSerializable(typeof(Analyses.TimeChart.ChartPresentationSettings))]
    [JsonSerializable(typeof(Analyses.BarChart.BarChartPresentationSettings))]
    [JsonSerializable(typeof(Analyses.SeriesTable.SeriesTableFormattingInstruction))]
    [JsonSerializable(typeof(Analyses.ListVariable))]
    [JsonSerializable(typeof(Analyses.ListItemVariable))]
    [JsonSerializable(typeof(Analyses.IntegerVariable))]
    [JsonSerializable(typeof(Analyses.DecimalVariable))]
    [JsonSerializable(typeof(Analyses.TextVariable))]
    [JsonSerializable(typeof(Analyses.BooleanVariable))]
    [JsonSerializable(typeof(Analyses.LineStyleVariable))]
    [JsonSerializable(typeof(Analyses.LineWidthVariable))]
    [JsonSerializable(typeof(Analyses.MarkerStyleVariable))]
    [JsonSerializable(typeof(Analyses.MarkerSizeVariable))]
    [JsonSerializable(typeof(Analyses.ContentAlignmentVariable))]
    [JsonSerializable(typeof(Analyses.AxisMinimumDetailVariable))]
    [JsonSerializable(typeof(Analyses.AxisTickModeVariable))]
    [JsonSerializable(typeof(Analyses.AxisManualStepUnitVariable))]
    [JsonSerializable(typeof(Analyses.ScaleModeVariable))]
    [JsonSerializable(typeof(Analyses.DockVariable))]
    [JsonSerializable(typeof(Analyses.SyncScaleModeVariable))]
    [JsonSerializable(typeof(Analyses.AxisTitleLocationVariable))]
    [JsonSerializable(typeof(Analyses.ArrowStyleVariable))]
    [JsonSerializable(typeof(Analyses.LegendLayoutModeVariable))]
    [JsonSerializable(typeof(Analyses.LegendLocationVariable))]
    [JsonSerializable(typeof(Analyses.LineEndStyleVariable))]
    [JsonSerializable(typeof(Analyses.BalloonStyleVariable))]
    [JsonSerializable(typeof(Analyses.AnchorStyleVariable))]
    [JsonSerializable(typeof(Analyses.BorderSidesVariable))]
    [JsonSerializable(typeof(Analyses.OrientationVariable))]
    [JsonSerializable(typeof(Analyses.AxisLocationVariable))]
    [JsonSerializable(typeof(Analyses.ChartTextModeVariable))]
    [JsonSerializable(typeof(Analyses.DateTimeVariable))]
    [JsonSerializable(typeof(Analyses.DateTimeOffsetVariable))]
    [JsonSerializable(typeof(Analyses.LagVariable))]
    [JsonSerializable(typeof(Analyses.RateOfChangeMethodVariable))]
    [JsonSerializable(typeof(Analyses.RateOfChangeModeVariable))]
    [JsonSerializable(typeof(Analyses.HPFilterFactorTypeVariable))]
    [JsonSerializable(typeof(Analyses.PointInTimeVariable))]
    [JsonSerializable(typeof(Analyses.FrequencyVariable))]
    [JsonSerializable(typeof(Variables.ColorVariable))]
    [JsonSerializable(typeof(Variables.FontVariable))]
    [JsonSerializable(typeof(Variables.GradientVariable))]
    [JsonSerializable(typeof(Variables.MarginVariable))]
    [JsonSerializable(typeof(Variables.PatternVariable))]
    [JsonSerializable(typeof(Variables.SizeAlignmentVariable))]
    [JsonSerializable(typeof(Variables.SizeVariable))]
    [JsonSerializable(typeof(Variables.TextAlignmentVariable))]
    [JsonSerializable(typeof(Analyses.DocumentVariable[]))]
    [JsonSerializable(typeof(Analyses.StatisticsCalculationMethodVariable))]
    [JsonSerializable(typeof(Analyses.SeasonalAdjustmentMethodVariable))]
    [JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
    [JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
    [JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]
    [JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(Analyses.ReadOnlyInternalChannelSettings))]
    [JsonSerializable(typeof(Dictionary<string, object>))]
    [JsonSerializable(typeof(TitleWithMetadata))]
    [JsonSerializable(typeof(Mri))]
    [JsonSerializable(typeof(Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [JsonSerializable(typeof(Analyses.TimeChart.MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [JsonSerializable(typeof(Analyses.TimeChart.SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [JsonSerializable(typeof(Analyses.TimeChart.LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
    [JsonSerializable(typeof(Analyses.TimeChart.CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [JsonSerializable(typeof(Analyses.TimeChart.LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [JsonSerializable(typeof(Analyses.TimeChart.MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [JsonSerializable(typeof(Analyses.TimeChart.GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [JsonSerializable(typeof(Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [JsonSerializable(typeof(Analyses.TimeChart.OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
    [JsonSerializable(typeof(Analyses.PieChart.ISliceTemplate))]
    [JsonSerializable(typeof(Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    [GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.23019")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private JsonTypeInfo<SizeVariable>? _SizeVariable;

        private static readonly JsonEncodedText PropName_TypeName;
        private static readonly JsonEncodedText PropName_InstanceType;
        private static readonly JsonEncodedText PropName_Value;
        private static readonly JsonEncodedText PropName_Name;
        private static readonly JsonEncodedText PropName_Description;
        private static readonly JsonEncodedText PropName_DescriptionOrName;
        private static readonly JsonEncodedText PropName_Restriction;
        private static readonly JsonEncodedText PropName_SupportsRestrictions;
        private static readonly JsonEncodedText PropName_Error;
        private static readonly JsonEncodedText PropName_BaseName;
        private static readonly JsonEncodedText PropName_ChannelId;
        public JsonTypeInfo<DocumentVariable> DocumentVariable { get; }
        public JsonTypeInfo<VariableRestriction> VariableRestriction { get; }
        public JsonTypeInfo<VariableType> VariableType { get; }
        public JsonTypeInfo<SizeAlignmentVariable> SizeAlignmentVariable { get; }
        public JsonTypeInfo<HorizontalAlignment> HorizontalAlignment { get; }

        private void SizeAlignmentVariableSerializeHandler(Utf8JsonWriter writer, SizeAlignmentVariable? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WriteString(PropName_TypeName, ((DocumentVariable)value).TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            JsonSerializer.Serialize(writer, ((DocumentVariable)value).InstanceType, this.VariableType);
            writer.WritePropertyName(PropName_Value);
            JsonSerializer.Serialize(writer, ((PrimitiveVariable<HorizontalAlignment>)value).Value, this.HorizontalAlignment);
            writer.WriteString(PropName_Name, ((DocumentVariable)value).Name);
            writer.WriteString(PropName_Description, ((DocumentVariable)value).Description);
            writer.WriteString(PropName_DescriptionOrName, ((DocumentVariable)value).DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            JsonSerializer.Serialize(writer, ((DocumentVariable)value).Restriction, this.VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, ((DocumentVariable)value).SupportsRestrictions);
            writer.WriteString(PropName_Error, ((DocumentVariable)value).Error);
            writer.WriteString(PropName_BaseName, ((DocumentVariable)value).BaseName);
            writer.WriteString(PropName_ChannelId, ((ChannelIdPropertiesBase)value).ChannelId);
            writer.WriteEndObject();
        }

        public JsonTypeInfo<SizeVariable> SizeVariable => _SizeVariable ?? (_SizeVariable = (JsonTypeInfo<SizeVariable>)Options.GetTypeInfo(typeof(SizeVariable)));
        private JsonTypeInfo<SizeVariable> Create_SizeVariable(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<SizeVariable>(options, out JsonTypeInfo<SizeVariable> jsonTypeInfo))
            {
                JsonObjectInfoValues<SizeVariable> objectInfo = new JsonObjectInfoValues<SizeVariable>
                {
                    ObjectCreator = () => new SizeVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SizeVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(SizeVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = SizeVariableSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<SizeVariable>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
