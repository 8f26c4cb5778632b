#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used
#pragma warning disable CS8714 // Nullability of type argument doesn't match constraint

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System;
    using System.Buffers;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text.Encodings.Web;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.14.23019")]
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(PreferredObjectCreationHandling = global::System.Text.Json.Serialization.JsonObjectCreationHandling.Populate, NumberHandling = global::System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals, PropertyNameCaseInsensitive = true)]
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
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>? _IsReversed;
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable>? _LagVariable;

        private static readonly global::System.Text.Json.JsonEncodedText PropName_TypeName = global::System.Text.Json.JsonEncodedText.Encode("TypeName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_InstanceType = global::System.Text.Json.JsonEncodedText.Encode("InstanceType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Value = global::System.Text.Json.JsonEncodedText.Encode("Value");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Name = global::System.Text.Json.JsonEncodedText.Encode("Name");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Description = global::System.Text.Json.JsonEncodedText.Encode("Description");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DescriptionOrName = global::System.Text.Json.JsonEncodedText.Encode("DescriptionOrName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Restriction = global::System.Text.Json.JsonEncodedText.Encode("Restriction");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SupportsRestrictions = global::System.Text.Json.JsonEncodedText.Encode("SupportsRestrictions");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Error = global::System.Text.Json.JsonEncodedText.Encode("Error");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BaseName = global::System.Text.Json.JsonEncodedText.Encode("BaseName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ChannelId = global::System.Text.Json.JsonEncodedText.Encode("ChannelId");

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> DocumentVariable { get; }
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable> IntegerVariable { get; }
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction> VariableRestriction { get; }
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType> VariableType { get; }

        private void IntegerVariableSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.IntegerVariable? value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteString(PropName_TypeName, value.TypeName);
            writer.WriteString(PropName_BaseName, value.BaseName);
            writer.WritePropertyName(PropName_InstanceType);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.InstanceType, VariableType);
            writer.WriteNumber(PropName_Value, value.Value);
            writer.WriteString(PropName_Name, value.Name);
            writer.WriteString(PropName_Description, value.Description);
            writer.WriteString(PropName_DescriptionOrName, value.DescriptionOrName);
            writer.WritePropertyName(PropName_Restriction);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Restriction, VariableRestriction);
            writer.WriteBoolean(PropName_SupportsRestrictions, value.SupportsRestrictions);
            writer.WriteString(PropName_Error, value.Error);
            writer.WriteString(PropName_ChannelId, value.ChannelId);
            writer.WriteEndObject();
        }

        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed> IsReversed
        {
            get => _IsReversed ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.IsReversed));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed> Create_IsReversed(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::ZallaRen.AnalyticsProperties.Analyses.IsReversed>(options));
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable> LagVariable
        {
            get => _LagVariable ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.LagVariable));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable> Create_LagVariable(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable>
                {
                    ObjectCreator = static () => new global::ZallaRen.AnalyticsProperties.Analyses.LagVariable(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => LagVariablePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.LagVariable).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = LagVariableSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.LagVariable>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
