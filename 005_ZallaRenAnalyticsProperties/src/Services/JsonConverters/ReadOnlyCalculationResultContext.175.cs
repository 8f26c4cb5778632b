using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters {
    [System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(PreferredObjectCreationHandling=System.Text.Json.Serialization.JsonObjectCreationHandling.Populate, NumberHandling=System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals, PropertyNameCaseInsensitive=true)]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.PieChart.PieChartPresentationSettings))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartPresentationSettings))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartPresentationSettings))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SeriesTableFormattingInstruction))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ListVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ListItemVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.IntegerVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DecimalVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TextVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BooleanVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LineWidthVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.MarkerStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisMinimumDetailVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ScaleModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DockVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LineEndStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BalloonStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BorderSidesVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.OrientationVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ChartTextModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DateTimeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LagVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.HPFilterFactorTypeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.ColorVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.FontVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.GradientVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.MarginVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.PatternVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.SizeVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.TextAlignmentVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodVariable))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesJsonConverter.SerializableSeries))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(System.Collections.Generic.List<ZallaRen.AnalyticsProperties.Services.JsonConverters.SerializableMetaAttributeValue>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(System.Collections.Generic.IEnumerable<ZallaRen.AnalyticsProperties.Services.JsonConverters.SerializableMetaAttributeValue>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(System.Collections.Generic.Dictionary<string, object>))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.Common.Translations.TitleWithMetadata))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.Common.Mri))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName="TimeChartIGraphTemplate")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties), TypeInfoPropertyName="TimeChartMainTitleProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties), TypeInfoPropertyName="TimeChartSubtitleProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties), TypeInfoPropertyName="TimeChartLegendProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.CopyrightProperties), TypeInfoPropertyName="TimeChartCopyrightProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.LocalizedFrequencyNameProperties), TypeInfoPropertyName="TimeChartLocalizedFrequencyNameProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties), TypeInfoPropertyName="TimeChartMagnitudeNameProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaProperties), TypeInfoPropertyName="TimeChartGraphAreaProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName="TimeChartGraphAreaBorderSide")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties), TypeInfoPropertyName="TimeChartOrnamentProperties")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate))]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName="BarChartIGraphTemplate")]
    [System.Text.Json.Serialization.JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName="BarChartGraphAreaBorderSide")]
    [System.CodeDom.Compiler.GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.23019")]
    public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver {
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable> _SizeAlignmentVariable;
        private static readonly System.Text.Json.JsonEncodedText PropName_TypeName = System.Text.Json.JsonEncodedText.Encode("TypeName");
        private static readonly System.Text.Json.JsonEncodedText PropName_InstanceType = System.Text.Json.JsonEncodedText.Encode("InstanceType");
        private static readonly System.Text.Json.JsonEncodedText PropName_Name = System.Text.Json.JsonEncodedText.Encode("Name");
        private static readonly System.Text.Json.JsonEncodedText PropName_Description = System.Text.Json.JsonEncodedText.Encode("Description");
        private static readonly System.Text.Json.JsonEncodedText PropName_DescriptionOrName = System.Text.Json.JsonEncodedText.Encode("DescriptionOrName");
        private static readonly System.Text.Json.JsonEncodedText PropName_Restriction = System.Text.Json.JsonEncodedText.Encode("Restriction");
        private static readonly System.Text.Json.JsonEncodedText PropName_SupportsRestrictions = System.Text.Json.JsonEncodedText.Encode("SupportsRestrictions");
        private static readonly System.Text.Json.JsonEncodedText PropName_Error = System.Text.Json.JsonEncodedText.Encode("Error");
        private static readonly System.Text.Json.JsonEncodedText PropName_BaseName = System.Text.Json.JsonEncodedText.Encode("BaseName");
        private static readonly System.Text.Json.JsonEncodedText PropName_ChannelId = System.Text.Json.JsonEncodedText.Encode("ChannelId");
        private static readonly System.Text.Json.JsonEncodedText PropName_PatternColor = System.Text.Json.JsonEncodedText.Encode("PatternColor");
        
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.VariableRestriction> VariableRestriction { get; }
        
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<ZallaRen.AnalyticsProperties.Analyses.VariableType> VariableType { get; }
        
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<ZallaRen.AnalyticsProperties.Variables.PatternVariable> PatternVariable { get; }
        
        private void PatternVariableSerializeHandler(Utf8JsonWriter writer, ZallaRen.AnalyticsProperties.Variables.PatternVariable value) {
            if ((value == null)) {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            writer.WritePropertyName(PropName_PatternColor);
            this.GradientColorSerializeHandler(writer, value.PatternColor);
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WritePropertyName(PropName_InstanceType);
            JsonSerializer.Serialize(writer, value.InstanceType, this.VariableType);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            JsonSerializer.Serialize(writer, value.Restriction, this.VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_BaseName, value.BaseName);
            writer.WriteString(PropName_ChannelId, ((ZallaRen.AnalyticsProperties.Analyses.ChannelIdPropertiesBase)(value)).ChannelId);
            writer.WriteEndObject();
        }
        
        public System.Text.Json.Serialization.Metadata.JsonTypeInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable> SizeAlignmentVariable {
            get {
                return this._SizeAlignmentVariable ?? (this._SizeAlignmentVariable = (System.Text.Json.Serialization.Metadata.JsonTypeInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable>)Options.GetTypeInfo(typeof(ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable)));
            }
        }
        
        private System.Text.Json.Serialization.Metadata.JsonTypeInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable> Create_SizeAlignmentVariable(JsonSerializerOptions options) {
            if (!TryGetTypeInfoForRuntimeCustomConverter<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable>(options, out JsonTypeInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable> jsonTypeInfo))
            {
                JsonObjectInfoValues<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable> objectInfo = new JsonObjectInfoValues<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable>()
                {
                    ObjectCreator = static () => new ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable(),
                    PropertyMetadataInitializer = _ => SizeAlignmentVariablePropInit(options),
                    ConstructorAttributeProviderFactory = static () => typeof(ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, System.Type.EmptyTypes, modifiers: null),
                    SerializeHandler = SizeAlignmentVariableSerializeHandler,
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
