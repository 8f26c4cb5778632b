namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System.Collections.Generic; /* IEnumerable, List, Dictionary */
    using System.Reflection; /* BindingFlags */
    using System.Text.Json; /* JsonSerializerOptions */
    using System.Text.Json.Serialization; /* JsonSerializerContext, JsonSerializable, JsonSourceGenerationOptions */
    using System.Text.Json.Serialization.Metadata; /* IJsonTypeInfoResolver, JsonPropertyInfoValues, JsonMetadataServices, JsonPropertyInfo */
    using System.Windows; /* FontStyle, FontWeight, FontStretch */
    using System.Windows.Markup; /* XmlLanguage */
    using System.Windows.Media; /* CharacterMetricsDictionary */
    [JsonSourceGenerationOptions(PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.PieChart.PieChartPresentationSettings))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TimeChart.ChartPresentationSettings))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.BarChartPresentationSettings))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SeriesTableFormattingInstruction))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ListVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ListItemVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.IntegerVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DecimalVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.TextVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BooleanVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LineStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LineWidthVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.MarkerStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.MarkerSizeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisMinimumDetailVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisTickModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisManualStepUnitVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ScaleModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DockVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.SyncScaleModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisTitleLocationVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ArrowStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LegendLayoutModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LegendLocationVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LineEndStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BalloonStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AnchorStyleVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BorderSidesVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.OrientationVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.AxisLocationVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ChartTextModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DateTimeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DateTimeOffsetVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.LagVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.RateOfChangeMethodVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.RateOfChangeModeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.HPFilterFactorTypeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.FrequencyVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.ColorVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.FontVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.GradientVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.MarginVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.PatternVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.SizeAlignmentVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.SizeVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Variables.TextAlignmentVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.DocumentVariable[]))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.StatisticsCalculationMethodVariable))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentMethodVariable))]
    [JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
    [JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
    [JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]
    [JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings))]
    [JsonSerializable(typeof(Dictionary<string, object>))]
    [JsonSerializable(typeof(ZallaRen.Common.Translations.TitleWithMetadata))]
    [JsonSerializable(typeof(ZallaRen.Common.Mri))]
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
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.PieChart.ISliceTemplate))]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    [System.CodeDom.Compiler.GeneratedCode("System.Text.Json.SourceGeneration", "10.0.14.23019")]
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        private static JsonPropertyInfo[] FamilyTypefacePropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[12];

            var info0 = new JsonPropertyInfoValues<global::System.Windows.FontStyle>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).Style,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).Style = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Style",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "Style",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(global::System.Windows.FontStyle),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new JsonPropertyInfoValues<global::System.Windows.FontWeight>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).Weight,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).Weight = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Weight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "Weight",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(global::System.Windows.FontWeight),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new JsonPropertyInfoValues<global::System.Windows.FontStretch>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).Stretch,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).Stretch = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Stretch",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "Stretch",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(global::System.Windows.FontStretch),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).UnderlinePosition,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).UnderlinePosition = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UnderlinePosition",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "UnderlinePosition",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).UnderlineThickness,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).UnderlineThickness = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "UnderlineThickness",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "UnderlineThickness",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).StrikethroughPosition,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).StrikethroughPosition = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StrikethroughPosition",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "StrikethroughPosition",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).StrikethroughThickness,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).StrikethroughThickness = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StrikethroughThickness",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "StrikethroughThickness",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            var info7 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).CapsHeight,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).CapsHeight = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "CapsHeight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "CapsHeight",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            var info8 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).XHeight,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).XHeight = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "XHeight",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "XHeight",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(double),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            var info9 = new JsonPropertyInfoValues<global::System.Collections.Generic.IDictionary<global::System.Windows.Markup.XmlLanguage, string>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).AdjustedFaceNames,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AdjustedFaceNames",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "AdjustedFaceNames",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(global::System.Collections.Generic.IDictionary<global::System.Windows.Markup.XmlLanguage, string>),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            var info10 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).DeviceFontName,
                Setter = static (obj, value) => ((global::System.Windows.Media.FamilyTypeface)obj).DeviceFontName = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DeviceFontName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "DeviceFontName",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(string),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);

            var info11 = new JsonPropertyInfoValues<global::System.Windows.Media.CharacterMetricsDictionary>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::System.Windows.Media.FamilyTypeface),
                Converter = null,
                Getter = static obj => ((global::System.Windows.Media.FamilyTypeface)obj).DeviceFontCharacterMetrics,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DeviceFontCharacterMetrics",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::System.Windows.Media.FamilyTypeface).GetProperty(
                    "DeviceFontCharacterMetrics",
                    global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Public,
                    binder: null,
                    returnType: typeof(global::System.Windows.Media.CharacterMetricsDictionary),
                    types: global::System.Array.Empty<global::System.Type>(),
                    modifiers: null),
            };
            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);

            return properties;
        }
    }
}
