#pragma warning disable CS0162, CS8601, CS8602, CS8603, CS8604, CS8605, CS8618, CS8619, CS8620, CS8631, CS8633, CS8767, CS8714, SYSLIB1222
namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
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
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesJsonConverter.SerializableSeries))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.List<global::ZallaRen.AnalyticsProperties.Services.JsonConverters.SerializableMetaAttributeValue>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.Services.JsonConverters.SerializableMetaAttributeValue>))]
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
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>? _TimeChartOrnamentProperties;
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Ornaments = global::System.Text.Json.JsonEncodedText.Encode("Ornaments");
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties> OrnamentCollectionProperties { get; }
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] OrnamentCollectionPropertiesPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties =
            [
                global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties),
                    Converter = null,
                    Getter = static obj => ((global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties)obj).Ornaments,
                    Setter = null,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Ornaments",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties).GetProperty("Ornaments", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, typeof(global::ZallaRen.Common.Collections.ObservableItemCollection<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>), global::System.Array.Empty<global::System.Type>(), null),
                }),
            ];
            properties[0].IsGetNullable = false;
            return properties;
        }

        private void OrnamentCollectionPropertiesSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentCollectionProperties? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WritePropertyName(PropName_Ornaments);
            ObservableItemCollectionOrnamentPropertiesSerializeHandler(writer, value.Ornaments);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source-generated JsonTypeInfo for <see cref="global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties" />
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties> TimeChartOrnamentProperties
        {
            get => _TimeChartOrnamentProperties ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>)Options.GetTypeInfo(typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties> Create_TimeChartOrnamentProperties(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>? jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>
                {
                    ObjectCreator = () => new global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TimeChartOrnamentPropertiesPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = null
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::ZallaRen.AnalyticsProperties.Analyses.TimeChart.OrnamentProperties>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS0162, CS8601, CS8602, CS8603, CS8604, CS8605, CS8618, CS8619, CS8620, CS8631, CS8633, CS8767, CS8714, SYSLIB1222
