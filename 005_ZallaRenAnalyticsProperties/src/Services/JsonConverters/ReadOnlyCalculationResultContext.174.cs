namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using global::System;
using global::System.Buffers;
using global::System.Buffers.Binary;
using global::System.CodeDom.Compiler;
using global::System.Collections.Generic;
using global::System.Collections.Immutable;
using global::System.Diagnostics;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Diagnostics.SymbolStore;
using global::System.Globalization;
using global::System.Linq.Expressions;
using global::System.Numerics;
using global::System.Reflection;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::System.Runtime.Serialization;
using global::System.Text.Encodings.Web;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;
using global::System.Text.Json.Serialization.Metadata;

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
[JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesJsonConverter.SerializableSeries))]
[JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
[JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels))]
[JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
[JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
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
[GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.23019")]
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    private static JsonPropertyInfo[] PatternVariablePropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] properties = new JsonPropertyInfo[13];
        var info0 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Variables.PatternVariable)obj).PatternColor,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Variables.PatternVariable)obj).PatternColor = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "PatternColor",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable).GetProperty("PatternColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.GradientColor), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.GradientColor>(options, info0);
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;
        var info1 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Variables.PatternVariable)obj).TypeName,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TypeName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable).GetProperty("TypeName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
        properties[1].IsGetNullable = false;
        var info2 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Variables.PatternVariable)obj).InstanceType,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "InstanceType",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Variables.PatternVariable).GetProperty("InstanceType", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info2);
        var info3 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Name = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Name",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Name", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
        properties[3].IsGetNullable = false;
        properties[3].IsSetNullable = false;
        var info4 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Description = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Description",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Description", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
        properties[4].IsGetNullable = false;
        properties[4].IsSetNullable = false;
        var info5 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).DescriptionOrName,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DescriptionOrName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("DescriptionOrName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
        properties[5].IsGetNullable = false;
        var info6 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction,
            Setter = static (obj, value) => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Restriction = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Restriction",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Restriction", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableRestriction>(options, info6);
        properties[6].IsGetNullable = false;
        properties[6].IsSetNullable = false;
        var info7 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).SupportsRestrictions,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "SupportsRestrictions",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("SupportsRestrictions", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(bool), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info7);
        var info8 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).Error,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Error",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("Error", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info8);
        properties[8].IsGetNullable = false;
        var info9 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).TypeName,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "TypeName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("TypeName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info9);
        properties[9].IsGetNullable = false;
        var info10 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).BaseName,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "BaseName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("BaseName", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info10);
        properties[10].IsGetNullable = false;
        var info11 = new JsonPropertyInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = true,
            DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable),
            Converter = null,
            Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable)obj).InstanceType,
            Setter = null,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "InstanceType",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable).GetProperty("InstanceType", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(global::ZallaRen.AnalyticsProperties.Analyses.VariableType), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.AnalyticsProperties.Analyses.VariableType>(options, info11);
        var info12 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(ChannelIdPropertiesBase),
            Converter = null,
            Getter = static obj => ((ChannelIdPropertiesBase)obj).ChannelId,
            Setter = static (obj, value) => ((ChannelIdPropertiesBase)obj).ChannelId = value,
            IgnoreCondition = default,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "ChannelId",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(ChannelIdPropertiesBase).GetProperty("ChannelId", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, returnType: typeof(string), types: global::System.Array.Empty<global::System.Type>(), modifiers: null),
        };
        properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info12);
        return properties;
    }
}
