#pragma warning disable CS1591

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // The source generator reads these options at build time to shape the emitted metadata. They
    // must stay equal to s_defaultOptions below, or the generated contract and the runtime options
    // will disagree.
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(PropertyNameCaseInsensitive = true, NumberHandling = global::System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals, PreferredObjectCreationHandling = global::System.Text.Json.Serialization.JsonObjectCreationHandling.Populate)]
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
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter.SerializableValueLabels))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.List<global::ZallaRen.AnalyticsProperties.Services.JsonConverters.SerializableMetaAttributeValue>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.IEnumerable<global::ZallaRen.AnalyticsProperties.Services.JsonConverters.SerializableMetaAttributeValue>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.Dictionary<string, object>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.Common.Translations.TitleWithMetadata))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::ZallaRen.Common.Mri))]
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
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::ZallaRen.AnalyticsProperties.Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Text.Json.SourceGeneration", "10.0.14.23019")]
    public partial class ReadOnlyCalculationResultContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        // These are the runtime options for Default. They repeat the attribute settings so that
        // code using Default.Options gets the same behaviour as the generated metadata.
        private static readonly global::System.Text.Json.JsonSerializerOptions s_defaultOptions = new global::System.Text.Json.JsonSerializerOptions()
        {
            // Populate needs members that are writable or return a mutable instance. Read-only
            // value types and immutable collections cannot be populated, so the serializer raises
            // an error when it builds the metadata for them.
            PreferredObjectCreationHandling = global::System.Text.Json.Serialization.JsonObjectCreationHandling.Populate,
            NumberHandling = global::System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
            PropertyNameCaseInsensitive = true,
        };
        /// <summary>
        /// The default <see cref="global::System.Text.Json.JsonSerializerOptions"/> and rules for this context.
        /// </summary>
        public static global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ReadOnlyCalculationResultContext Default { get; } = new global::ZallaRen.AnalyticsProperties.Services.JsonConverters.ReadOnlyCalculationResultContext(new global::System.Text.Json.JsonSerializerOptions(s_defaultOptions));
        // The property names below are pre-encoded once, so the generated write paths can emit
        // them without escaping each one every time. The text of each name is the JSON wire name,
        // and renaming one changes the saved format. Documents already stored under the old name
        // would then no longer bind.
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
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ManualStepUnits = global::System.Text.Json.JsonEncodedText.Encode("ManualStepUnits");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MinimumDetailValues = global::System.Text.Json.JsonEncodedText.Encode("MinimumDetailValues");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TickModes = global::System.Text.Json.JsonEncodedText.Encode("TickModes");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BackgroundColor = global::System.Text.Json.JsonEncodedText.Encode("BackgroundColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SeparatorColor = global::System.Text.Json.JsonEncodedText.Encode("SeparatorColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomBackgroundColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomBackgroundColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomSeparatorColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomSeparatorColor");
        // This name and "Index" further down differ only in case. Each belongs to a different
        // type's contract. On read, case-insensitive matching resolves either spelling, while
        // writes keep the casing shown.
        private static readonly global::System.Text.Json.JsonEncodedText PropName_index = global::System.Text.Json.JsonEncodedText.Encode("index");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HasUserDefinedValueRange = global::System.Text.Json.JsonEncodedText.Encode("HasUserDefinedValueRange");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualValueRangeMinimum = global::System.Text.Json.JsonEncodedText.Encode("ActualValueRangeMinimum");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualValueRangeMaximum = global::System.Text.Json.JsonEncodedText.Encode("ActualValueRangeMaximum");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomLocation = global::System.Text.Json.JsonEncodedText.Encode("UseCustomLocation");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomGridLines = global::System.Text.Json.JsonEncodedText.Encode("UseCustomGridLines");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomMinorTickMarks = global::System.Text.Json.JsonEncodedText.Encode("UseCustomMinorTickMarks");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomTickMarkColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomTickMarkColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomTickMode = global::System.Text.Json.JsonEncodedText.Encode("UseCustomTickMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueRangeMinimum = global::System.Text.Json.JsonEncodedText.Encode("ValueRangeMinimum");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueRangeMaximum = global::System.Text.Json.JsonEncodedText.Encode("ValueRangeMaximum");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_StepLength = global::System.Text.Json.JsonEncodedText.Encode("StepLength");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Decimals = global::System.Text.Json.JsonEncodedText.Encode("Decimals");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsReversed = global::System.Text.Json.JsonEncodedText.Encode("IsReversed");
        // "IsReversed2" is a name of its own on the wire. It does not alias "IsReversed", and both
        // can appear on the same type.
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsReversed2 = global::System.Text.Json.JsonEncodedText.Encode("IsReversed2");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualIsReversed = global::System.Text.Json.JsonEncodedText.Encode("ActualIsReversed");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseLogarithmicScale = global::System.Text.Json.JsonEncodedText.Encode("UseLogarithmicScale");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LogarithmicScaleStep = global::System.Text.Json.JsonEncodedText.Encode("LogarithmicScaleStep");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ScaleMode = global::System.Text.Json.JsonEncodedText.Encode("ScaleMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Grading = global::System.Text.Json.JsonEncodedText.Encode("Grading");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualGradings = global::System.Text.Json.JsonEncodedText.Encode("ActualGradings");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Font = global::System.Text.Json.JsonEncodedText.Encode("Font");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TickMarkColor = global::System.Text.Json.JsonEncodedText.Encode("TickMarkColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TickMode = global::System.Text.Json.JsonEncodedText.Encode("TickMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowMinorTickMarks = global::System.Text.Json.JsonEncodedText.Encode("ShowMinorTickMarks");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MinorTickMarkDivisions = global::System.Text.Json.JsonEncodedText.Encode("MinorTickMarkDivisions");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowMajorGridLines = global::System.Text.Json.JsonEncodedText.Encode("ShowMajorGridLines");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MajorGridLines = global::System.Text.Json.JsonEncodedText.Encode("MajorGridLines");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowMinorGridLines = global::System.Text.Json.JsonEncodedText.Encode("ShowMinorGridLines");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MinorGridLines = global::System.Text.Json.JsonEncodedText.Encode("MinorGridLines");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisLocation = global::System.Text.Json.JsonEncodedText.Encode("AxisLocation");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsCalculated = global::System.Text.Json.JsonEncodedText.Encode("IsCalculated");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Properties = global::System.Text.Json.JsonEncodedText.Encode("Properties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActivatedVariableIds = global::System.Text.Json.JsonEncodedText.Encode("ActivatedVariableIds");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SaveAllProperties = global::System.Text.Json.JsonEncodedText.Encode("SaveAllProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualDisplayRangeStart = global::System.Text.Json.JsonEncodedText.Encode("ActualDisplayRangeStart");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualDisplayRangeEnd = global::System.Text.Json.JsonEncodedText.Encode("ActualDisplayRangeEnd");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabels = global::System.Text.Json.JsonEncodedText.Encode("ValueLabels");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Calendar = global::System.Text.Json.JsonEncodedText.Encode("Calendar");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AliasToIdMap = global::System.Text.Json.JsonEncodedText.Encode("AliasToIdMap");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IdToAliasMap = global::System.Text.Json.JsonEncodedText.Encode("IdToAliasMap");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Channels = global::System.Text.Json.JsonEncodedText.Encode("Channels");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsNew = global::System.Text.Json.JsonEncodedText.Encode("IsNew");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultHeaderText = global::System.Text.Json.JsonEncodedText.Encode("DefaultHeaderText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultFooterText = global::System.Text.Json.JsonEncodedText.Encode("DefaultFooterText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultCellText = global::System.Text.Json.JsonEncodedText.Encode("DefaultCellText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IncludeNewSeriesByDefault = global::System.Text.Json.JsonEncodedText.Encode("IncludeNewSeriesByDefault");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultLegendText = global::System.Text.Json.JsonEncodedText.Encode("DefaultLegendText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Rows = global::System.Text.Json.JsonEncodedText.Encode("Rows");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphTemplate1 = global::System.Text.Json.JsonEncodedText.Encode("GraphTemplate1");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphTemplate2 = global::System.Text.Json.JsonEncodedText.Encode("GraphTemplate2");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphTemplate3 = global::System.Text.Json.JsonEncodedText.Encode("GraphTemplate3");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphTemplate4 = global::System.Text.Json.JsonEncodedText.Encode("GraphTemplate4");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphTemplate5 = global::System.Text.Json.JsonEncodedText.Encode("GraphTemplate5");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphTemplate6 = global::System.Text.Json.JsonEncodedText.Encode("GraphTemplate6");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphTemplate7 = global::System.Text.Json.JsonEncodedText.Encode("GraphTemplate7");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphTemplate8 = global::System.Text.Json.JsonEncodedText.Encode("GraphTemplate8");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ColumnSeparator = global::System.Text.Json.JsonEncodedText.Encode("ColumnSeparator");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Template = global::System.Text.Json.JsonEncodedText.Encode("Template");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ColumnSeparatorTemplate = global::System.Text.Json.JsonEncodedText.Encode("ColumnSeparatorTemplate");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CustomGraphColumnTemplate = global::System.Text.Json.JsonEncodedText.Encode("CustomGraphColumnTemplate");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CustomTextColumnTemplate = global::System.Text.Json.JsonEncodedText.Encode("CustomTextColumnTemplate");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CustomSymbolColumnTemplate = global::System.Text.Json.JsonEncodedText.Encode("CustomSymbolColumnTemplate");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphColumnTemplate = global::System.Text.Json.JsonEncodedText.Encode("GraphColumnTemplate");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TextColumnTemplate = global::System.Text.Json.JsonEncodedText.Encode("TextColumnTemplate");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SymbolColumnTemplate = global::System.Text.Json.JsonEncodedText.Encode("SymbolColumnTemplate");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_WidthMode = global::System.Text.Json.JsonEncodedText.Encode("WidthMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DisplayWidth = global::System.Text.Json.JsonEncodedText.Encode("DisplayWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MaxWidth = global::System.Text.Json.JsonEncodedText.Encode("MaxWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_StandardSizes = global::System.Text.Json.JsonEncodedText.Encode("StandardSizes");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SelectedChartUnit = global::System.Text.Json.JsonEncodedText.Encode("SelectedChartUnit");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FormattingRules = global::System.Text.Json.JsonEncodedText.Encode("FormattingRules");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UnitOptions = global::System.Text.Json.JsonEncodedText.Encode("UnitOptions");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphArea = global::System.Text.Json.JsonEncodedText.Encode("GraphArea");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomDefaultFontFamily = global::System.Text.Json.JsonEncodedText.Encode("UseCustomDefaultFontFamily");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultFontFamily = global::System.Text.Json.JsonEncodedText.Encode("DefaultFontFamily");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomLocaleName = global::System.Text.Json.JsonEncodedText.Encode("UseCustomLocaleName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LocaleName = global::System.Text.Json.JsonEncodedText.Encode("LocaleName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomUseThousandSeparator = global::System.Text.Json.JsonEncodedText.Encode("UseCustomUseThousandSeparator");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseThousandSeparator = global::System.Text.Json.JsonEncodedText.Encode("UseThousandSeparator");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FrequencyName = global::System.Text.Json.JsonEncodedText.Encode("FrequencyName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MagnitudeName = global::System.Text.Json.JsonEncodedText.Encode("MagnitudeName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Border = global::System.Text.Json.JsonEncodedText.Encode("Border");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MainTitle = global::System.Text.Json.JsonEncodedText.Encode("MainTitle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SubtitleTop = global::System.Text.Json.JsonEncodedText.Encode("SubtitleTop");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SubtitleLeft = global::System.Text.Json.JsonEncodedText.Encode("SubtitleLeft");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SubtitleRight = global::System.Text.Json.JsonEncodedText.Encode("SubtitleRight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SubtitleBottom = global::System.Text.Json.JsonEncodedText.Encode("SubtitleBottom");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Copyright = global::System.Text.Json.JsonEncodedText.Encode("Copyright");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Legend = global::System.Text.Json.JsonEncodedText.Encode("Legend");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DataLanguage = global::System.Text.Json.JsonEncodedText.Encode("DataLanguage");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Variables = global::System.Text.Json.JsonEncodedText.Encode("Variables");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VariableLookup = global::System.Text.Json.JsonEncodedText.Encode("VariableLookup");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnalysisChannelId = global::System.Text.Json.JsonEncodedText.Encode("AnalysisChannelId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueId = global::System.Text.Json.JsonEncodedText.Encode("ValueId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PointInTime = global::System.Text.Json.JsonEncodedText.Encode("PointInTime");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Index = global::System.Text.Json.JsonEncodedText.Encode("Index");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForegroundColor = global::System.Text.Json.JsonEncodedText.Encode("ForegroundColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsBold = global::System.Text.Json.JsonEncodedText.Encode("IsBold");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsItalic = global::System.Text.Json.JsonEncodedText.Encode("IsItalic");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TextOutputWithSuffix = global::System.Text.Json.JsonEncodedText.Encode("TextOutputWithSuffix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultTextAlignment = global::System.Text.Json.JsonEncodedText.Encode("DefaultTextAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TextOutput = global::System.Text.Json.JsonEncodedText.Encode("TextOutput");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TextSuffixOutput = global::System.Text.Json.JsonEncodedText.Encode("TextSuffixOutput");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TextMode = global::System.Text.Json.JsonEncodedText.Encode("TextMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Text = global::System.Text.Json.JsonEncodedText.Encode("Text");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomTextAlignment = global::System.Text.Json.JsonEncodedText.Encode("UseCustomTextAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TextAlignment = global::System.Text.Json.JsonEncodedText.Encode("TextAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowScaling = global::System.Text.Json.JsonEncodedText.Encode("ShowScaling");
        // This name is written in lower case, so the member it maps to is serialized exactly as
        // "defaultShowScaling". Readers that match case-sensitively would need this exact
        // spelling.
        private static readonly global::System.Text.Json.JsonEncodedText PropName_defaultShowScaling = global::System.Text.Json.JsonEncodedText.Encode("defaultShowScaling");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ColumnType = global::System.Text.Json.JsonEncodedText.Encode("ColumnType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AddNewSeriesAutomatically = global::System.Text.Json.JsonEncodedText.Encode("AddNewSeriesAutomatically");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UnusedSeries = global::System.Text.Json.JsonEncodedText.Encode("UnusedSeries");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Header = global::System.Text.Json.JsonEncodedText.Encode("Header");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Footer = global::System.Text.Json.JsonEncodedText.Encode("Footer");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CellFont = global::System.Text.Json.JsonEncodedText.Encode("CellFont");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomMargin = global::System.Text.Json.JsonEncodedText.Encode("UseCustomMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MarginLeft = global::System.Text.Json.JsonEncodedText.Encode("MarginLeft");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MarginRight = global::System.Text.Json.JsonEncodedText.Encode("MarginRight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Axis = global::System.Text.Json.JsonEncodedText.Encode("Axis");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomCellText = global::System.Text.Json.JsonEncodedText.Encode("UseCustomCellText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomCellTextAlignment = global::System.Text.Json.JsonEncodedText.Encode("UseCustomCellTextAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultCellTextAlignment = global::System.Text.Json.JsonEncodedText.Encode("DefaultCellTextAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomSymbolHorizontalAlignment = global::System.Text.Json.JsonEncodedText.Encode("UseCustomSymbolHorizontalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SymbolHorizontalAlignment = global::System.Text.Json.JsonEncodedText.Encode("SymbolHorizontalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Cells = global::System.Text.Json.JsonEncodedText.Encode("Cells");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomWidth = global::System.Text.Json.JsonEncodedText.Encode("UseCustomWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Width = global::System.Text.Json.JsonEncodedText.Encode("Width");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseProportion = global::System.Text.Json.JsonEncodedText.Encode("UseProportion");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Proportion = global::System.Text.Json.JsonEncodedText.Encode("Proportion");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Separator = global::System.Text.Json.JsonEncodedText.Encode("Separator");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomSeparator = global::System.Text.Json.JsonEncodedText.Encode("UseCustomSeparator");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SeparatorWidth = global::System.Text.Json.JsonEncodedText.Encode("SeparatorWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SeparatorMode = global::System.Text.Json.JsonEncodedText.Encode("SeparatorMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateColumnType = global::System.Text.Json.JsonEncodedText.Encode("TemplateColumnType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ColumnMarginLeft = global::System.Text.Json.JsonEncodedText.Encode("ColumnMarginLeft");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ColumnMarginRight = global::System.Text.Json.JsonEncodedText.Encode("ColumnMarginRight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphHeight = global::System.Text.Json.JsonEncodedText.Encode("GraphHeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BubbleSize = global::System.Text.Json.JsonEncodedText.Encode("BubbleSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GlyphOverhang = global::System.Text.Json.JsonEncodedText.Encode("GlyphOverhang");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RelativeValue = global::System.Text.Json.JsonEncodedText.Encode("RelativeValue");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IncludeNegativeValues = global::System.Text.Json.JsonEncodedText.Encode("IncludeNegativeValues");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphMargin = global::System.Text.Json.JsonEncodedText.Encode("GraphMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GroupMargin = global::System.Text.Json.JsonEncodedText.Encode("GroupMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomGraphHeight = global::System.Text.Json.JsonEncodedText.Encode("UseCustomGraphHeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomBubbleSize = global::System.Text.Json.JsonEncodedText.Encode("UseCustomBubbleSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomGlyphOverhang = global::System.Text.Json.JsonEncodedText.Encode("UseCustomGlyphOverhang");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomRelativeValue = global::System.Text.Json.JsonEncodedText.Encode("UseCustomRelativeValue");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomIncludeNegativeValues = global::System.Text.Json.JsonEncodedText.Encode("UseCustomIncludeNegativeValues");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomGroupMargin = global::System.Text.Json.JsonEncodedText.Encode("UseCustomGroupMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomGraphMargin = global::System.Text.Json.JsonEncodedText.Encode("UseCustomGraphMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Targets = global::System.Text.Json.JsonEncodedText.Encode("Targets");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RuleType = global::System.Text.Json.JsonEncodedText.Encode("RuleType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RangeSource = global::System.Text.Json.JsonEncodedText.Encode("RangeSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MinimumType = global::System.Text.Json.JsonEncodedText.Encode("MinimumType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MaximumType = global::System.Text.Json.JsonEncodedText.Encode("MaximumType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Condition = global::System.Text.Json.JsonEncodedText.Encode("Condition");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Minimum = global::System.Text.Json.JsonEncodedText.Encode("Minimum");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Maximum = global::System.Text.Json.JsonEncodedText.Encode("Maximum");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ApplyToBackground = global::System.Text.Json.JsonEncodedText.Encode("ApplyToBackground");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Background1 = global::System.Text.Json.JsonEncodedText.Encode("Background1");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Background2 = global::System.Text.Json.JsonEncodedText.Encode("Background2");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ApplyToForeground = global::System.Text.Json.JsonEncodedText.Encode("ApplyToForeground");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Foreground1 = global::System.Text.Json.JsonEncodedText.Encode("Foreground1");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Foreground2 = global::System.Text.Json.JsonEncodedText.Encode("Foreground2");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AlwaysApplyRule = global::System.Text.Json.JsonEncodedText.Encode("AlwaysApplyRule");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RankType = global::System.Text.Json.JsonEncodedText.Encode("RankType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsRankPercent = global::System.Text.Json.JsonEncodedText.Encode("IsRankPercent");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AverageType = global::System.Text.Json.JsonEncodedText.Encode("AverageType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Rules = global::System.Text.Json.JsonEncodedText.Encode("Rules");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ColumnId = global::System.Text.Json.JsonEncodedText.Encode("ColumnId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GroupId = global::System.Text.Json.JsonEncodedText.Encode("GroupId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphId = global::System.Text.Json.JsonEncodedText.Encode("GraphId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Include = global::System.Text.Json.JsonEncodedText.Encode("Include");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SourceSeriesId = global::System.Text.Json.JsonEncodedText.Encode("SourceSeriesId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FillOverride = global::System.Text.Json.JsonEncodedText.Encode("FillOverride");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GradientColor = global::System.Text.Json.JsonEncodedText.Encode("GradientColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomGradientColorTwo = global::System.Text.Json.JsonEncodedText.Encode("UseCustomGradientColorTwo");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GradientColorTwo = global::System.Text.Json.JsonEncodedText.Encode("GradientColorTwo");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomBorderColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomBorderColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BorderColor = global::System.Text.Json.JsonEncodedText.Encode("BorderColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LineWidth = global::System.Text.Json.JsonEncodedText.Encode("LineWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomBorderWidth = global::System.Text.Json.JsonEncodedText.Encode("UseCustomBorderWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BorderWidth = global::System.Text.Json.JsonEncodedText.Encode("BorderWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LineDashStyle = global::System.Text.Json.JsonEncodedText.Encode("LineDashStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomMarkerStyle = global::System.Text.Json.JsonEncodedText.Encode("UseCustomMarkerStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MarkerStyle = global::System.Text.Json.JsonEncodedText.Encode("MarkerStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomMarkerColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomMarkerColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MarkerColor = global::System.Text.Json.JsonEncodedText.Encode("MarkerColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MarkerSize = global::System.Text.Json.JsonEncodedText.Encode("MarkerSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomForecastColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomForecastColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastColor = global::System.Text.Json.JsonEncodedText.Encode("ForecastColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastGradientColor = global::System.Text.Json.JsonEncodedText.Encode("ForecastGradientColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomForecastGradientColorTwo = global::System.Text.Json.JsonEncodedText.Encode("UseCustomForecastGradientColorTwo");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastGradientColorTwo = global::System.Text.Json.JsonEncodedText.Encode("ForecastGradientColorTwo");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomForecastBorderColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomForecastBorderColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastBorderColor = global::System.Text.Json.JsonEncodedText.Encode("ForecastBorderColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastLineWidth = global::System.Text.Json.JsonEncodedText.Encode("ForecastLineWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomForecastBorderWidth = global::System.Text.Json.JsonEncodedText.Encode("UseCustomForecastBorderWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastBorderWidth = global::System.Text.Json.JsonEncodedText.Encode("ForecastBorderWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastLineDashStyle = global::System.Text.Json.JsonEncodedText.Encode("ForecastLineDashStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomForecastMarkerStyle = global::System.Text.Json.JsonEncodedText.Encode("UseCustomForecastMarkerStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastMarkerStyle = global::System.Text.Json.JsonEncodedText.Encode("ForecastMarkerStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomForecastMarkerColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomForecastMarkerColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastMarkerColor = global::System.Text.Json.JsonEncodedText.Encode("ForecastMarkerColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastMarkerSize = global::System.Text.Json.JsonEncodedText.Encode("ForecastMarkerSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IndexToValueId = global::System.Text.Json.JsonEncodedText.Encode("IndexToValueId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BorderSides = global::System.Text.Json.JsonEncodedText.Encode("BorderSides");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowHeader = global::System.Text.Json.JsonEncodedText.Encode("ShowHeader");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowFooter = global::System.Text.Json.JsonEncodedText.Encode("ShowFooter");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HeaderColor = global::System.Text.Json.JsonEncodedText.Encode("HeaderColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HeaderSeparatorColor = global::System.Text.Json.JsonEncodedText.Encode("HeaderSeparatorColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HeaderSeparatorWidth = global::System.Text.Json.JsonEncodedText.Encode("HeaderSeparatorWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FooterColor = global::System.Text.Json.JsonEncodedText.Encode("FooterColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FooterSeparatorColor = global::System.Text.Json.JsonEncodedText.Encode("FooterSeparatorColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FooterSeparatorWidth = global::System.Text.Json.JsonEncodedText.Encode("FooterSeparatorWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RowSeparatorWidth = global::System.Text.Json.JsonEncodedText.Encode("RowSeparatorWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AlternatingRow1 = global::System.Text.Json.JsonEncodedText.Encode("AlternatingRow1");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AlternatingRow2 = global::System.Text.Json.JsonEncodedText.Encode("AlternatingRow2");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomBorderSides = global::System.Text.Json.JsonEncodedText.Encode("UseCustomBorderSides");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomShowHeader = global::System.Text.Json.JsonEncodedText.Encode("UseCustomShowHeader");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomShowFooter = global::System.Text.Json.JsonEncodedText.Encode("UseCustomShowFooter");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomHeaderColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomHeaderColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomHeaderSeparatorColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomHeaderSeparatorColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomHeaderSeparatorWidth = global::System.Text.Json.JsonEncodedText.Encode("UseCustomHeaderSeparatorWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomFooterColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomFooterColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomFooterSeparatorColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomFooterSeparatorColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomFooterSeparatorWidth = global::System.Text.Json.JsonEncodedText.Encode("UseCustomFooterSeparatorWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomRowSeparatorWidth = global::System.Text.Json.JsonEncodedText.Encode("UseCustomRowSeparatorWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GroupType = global::System.Text.Json.JsonEncodedText.Encode("GroupType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DisplayName = global::System.Text.Json.JsonEncodedText.Encode("DisplayName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MinimumRequiredSeries = global::System.Text.Json.JsonEncodedText.Encode("MinimumRequiredSeries");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MaximumAllowedSeries = global::System.Text.Json.JsonEncodedText.Encode("MaximumAllowedSeries");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsLegendPerGraph = global::System.Text.Json.JsonEncodedText.Encode("IsLegendPerGraph");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IncludeInLegend = global::System.Text.Json.JsonEncodedText.Encode("IncludeInLegend");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RequiresObservationForAllSeries = global::System.Text.Json.JsonEncodedText.Encode("RequiresObservationForAllSeries");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ObservationsAreStacked = global::System.Text.Json.JsonEncodedText.Encode("ObservationsAreStacked");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnchoredToOrigin = global::System.Text.Json.JsonEncodedText.Encode("AnchoredToOrigin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseFirstSeriesForValueScale = global::System.Text.Json.JsonEncodedText.Encode("UseFirstSeriesForValueScale");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GroupInformation = global::System.Text.Json.JsonEncodedText.Encode("GroupInformation");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphType = global::System.Text.Json.JsonEncodedText.Encode("GraphType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HasInputError = global::System.Text.Json.JsonEncodedText.Encode("HasInputError");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HasForecast = global::System.Text.Json.JsonEncodedText.Encode("HasForecast");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ErrorText = global::System.Text.Json.JsonEncodedText.Encode("ErrorText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendMode = global::System.Text.Json.JsonEncodedText.Encode("LegendMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendText = global::System.Text.Json.JsonEncodedText.Encode("LegendText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ToolTipText = global::System.Text.Json.JsonEncodedText.Encode("ToolTipText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FullDescription = global::System.Text.Json.JsonEncodedText.Encode("FullDescription");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendSuffix = global::System.Text.Json.JsonEncodedText.Encode("LegendSuffix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendTextWithSuffix = global::System.Text.Json.JsonEncodedText.Encode("LegendTextWithSuffix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FullDescriptionWithSuffix = global::System.Text.Json.JsonEncodedText.Encode("FullDescriptionWithSuffix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ToolTipTextWithSuffix = global::System.Text.Json.JsonEncodedText.Encode("ToolTipTextWithSuffix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_InputChannelId = global::System.Text.Json.JsonEncodedText.Encode("InputChannelId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Glyphs = global::System.Text.Json.JsonEncodedText.Encode("Glyphs");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CustomLegendText = global::System.Text.Json.JsonEncodedText.Encode("CustomLegendText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphStyleSource = global::System.Text.Json.JsonEncodedText.Encode("GraphStyleSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomHeight = global::System.Text.Json.JsonEncodedText.Encode("UseCustomHeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Height = global::System.Text.Json.JsonEncodedText.Encode("Height");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomOverhang = global::System.Text.Json.JsonEncodedText.Encode("UseCustomOverhang");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Overhang = global::System.Text.Json.JsonEncodedText.Encode("Overhang");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualColor = global::System.Text.Json.JsonEncodedText.Encode("ActualColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualGradientColor = global::System.Text.Json.JsonEncodedText.Encode("ActualGradientColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualGradientColorTwo = global::System.Text.Json.JsonEncodedText.Encode("ActualGradientColorTwo");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualBorderColor = global::System.Text.Json.JsonEncodedText.Encode("ActualBorderColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualLineWidth = global::System.Text.Json.JsonEncodedText.Encode("ActualLineWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualBorderWidth = global::System.Text.Json.JsonEncodedText.Encode("ActualBorderWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualLineDashStyle = global::System.Text.Json.JsonEncodedText.Encode("ActualLineDashStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualMarkerStyle = global::System.Text.Json.JsonEncodedText.Encode("ActualMarkerStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualMarkerColor = global::System.Text.Json.JsonEncodedText.Encode("ActualMarkerColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualMarkerSize = global::System.Text.Json.JsonEncodedText.Encode("ActualMarkerSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualForecastColor = global::System.Text.Json.JsonEncodedText.Encode("ActualForecastColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualForecastGradientColor = global::System.Text.Json.JsonEncodedText.Encode("ActualForecastGradientColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualForecastGradientColorTwo = global::System.Text.Json.JsonEncodedText.Encode("ActualForecastGradientColorTwo");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualForecastBorderColor = global::System.Text.Json.JsonEncodedText.Encode("ActualForecastBorderColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualForecastLineWidth = global::System.Text.Json.JsonEncodedText.Encode("ActualForecastLineWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualForecastBorderWidth = global::System.Text.Json.JsonEncodedText.Encode("ActualForecastBorderWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualForecastLineDashStyle = global::System.Text.Json.JsonEncodedText.Encode("ActualForecastLineDashStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualForecastMarkerStyle = global::System.Text.Json.JsonEncodedText.Encode("ActualForecastMarkerStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualForecastMarkerColor = global::System.Text.Json.JsonEncodedText.Encode("ActualForecastMarkerColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualForecastMarkerSize = global::System.Text.Json.JsonEncodedText.Encode("ActualForecastMarkerSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomStyle = global::System.Text.Json.JsonEncodedText.Encode("UseCustomStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LineColor = global::System.Text.Json.JsonEncodedText.Encode("LineColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Series = global::System.Text.Json.JsonEncodedText.Encode("Series");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VariableName = global::System.Text.Json.JsonEncodedText.Encode("VariableName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ListIdentifier = global::System.Text.Json.JsonEncodedText.Encode("ListIdentifier");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomBorderRounding = global::System.Text.Json.JsonEncodedText.Encode("UseCustomBorderRounding");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Background = global::System.Text.Json.JsonEncodedText.Encode("Background");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UniformMargin = global::System.Text.Json.JsonEncodedText.Encode("UniformMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Margin = global::System.Text.Json.JsonEncodedText.Encode("Margin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Margin2 = global::System.Text.Json.JsonEncodedText.Encode("Margin2");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BorderRounding = global::System.Text.Json.JsonEncodedText.Encode("BorderRounding");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultTextMode = global::System.Text.Json.JsonEncodedText.Encode("DefaultTextMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Svg = global::System.Text.Json.JsonEncodedText.Encode("Svg");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomSvg = global::System.Text.Json.JsonEncodedText.Encode("UseCustomSvg");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LogotypeMode = global::System.Text.Json.JsonEncodedText.Encode("LogotypeMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomLogotypeMode = global::System.Text.Json.JsonEncodedText.Encode("UseCustomLogotypeMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LogotypeAlignmentToText = global::System.Text.Json.JsonEncodedText.Encode("LogotypeAlignmentToText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomLogotypeAlignmentToText = global::System.Text.Json.JsonEncodedText.Encode("UseCustomLogotypeAlignmentToText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LogotypeHeight = global::System.Text.Json.JsonEncodedText.Encode("LogotypeHeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomLogotypeHeight = global::System.Text.Json.JsonEncodedText.Encode("UseCustomLogotypeHeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LogotypeMarginToText = global::System.Text.Json.JsonEncodedText.Encode("LogotypeMarginToText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomLogotypeMarginToText = global::System.Text.Json.JsonEncodedText.Encode("UseCustomLogotypeMarginToText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LogotypeHorizontalAlignment = global::System.Text.Json.JsonEncodedText.Encode("LogotypeHorizontalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomLogotypeHorizontalAlignment = global::System.Text.Json.JsonEncodedText.Encode("UseCustomLogotypeHorizontalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LogotypeVerticalAlignment = global::System.Text.Json.JsonEncodedText.Encode("LogotypeVerticalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomLogotypeVerticalAlignment = global::System.Text.Json.JsonEncodedText.Encode("UseCustomLogotypeVerticalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TextVerticalAlignment = global::System.Text.Json.JsonEncodedText.Encode("TextVerticalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomTextVerticalAlignment = global::System.Text.Json.JsonEncodedText.Encode("UseCustomTextVerticalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomTextStyle = global::System.Text.Json.JsonEncodedText.Encode("UseCustomTextStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomTextColor = global::System.Text.Json.JsonEncodedText.Encode("UseCustomTextColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomTextMargin = global::System.Text.Json.JsonEncodedText.Encode("UseCustomTextMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FontStyle = global::System.Text.Json.JsonEncodedText.Encode("FontStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FontWeight = global::System.Text.Json.JsonEncodedText.Encode("FontWeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FontStretch = global::System.Text.Json.JsonEncodedText.Encode("FontStretch");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FontFamily = global::System.Text.Json.JsonEncodedText.Encode("FontFamily");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FontSize = global::System.Text.Json.JsonEncodedText.Encode("FontSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SelectedFontUnit = global::System.Text.Json.JsonEncodedText.Encode("SelectedFontUnit");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TextColor = global::System.Text.Json.JsonEncodedText.Encode("TextColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualShowLegendOverride = global::System.Text.Json.JsonEncodedText.Encode("ActualShowLegendOverride");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomShowAnalysisInLegend = global::System.Text.Json.JsonEncodedText.Encode("UseCustomShowAnalysisInLegend");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomShowListDescriptionInLegend = global::System.Text.Json.JsonEncodedText.Encode("UseCustomShowListDescriptionInLegend");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomShowLegend = global::System.Text.Json.JsonEncodedText.Encode("UseCustomShowLegend");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomLayoutMode = global::System.Text.Json.JsonEncodedText.Encode("UseCustomLayoutMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomAlignment = global::System.Text.Json.JsonEncodedText.Encode("UseCustomAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomSampleSize = global::System.Text.Json.JsonEncodedText.Encode("UseCustomSampleSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomSampleWidth = global::System.Text.Json.JsonEncodedText.Encode("UseCustomSampleWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomHideForecast = global::System.Text.Json.JsonEncodedText.Encode("UseCustomHideForecast");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomIsReversed = global::System.Text.Json.JsonEncodedText.Encode("UseCustomIsReversed");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomDistance = global::System.Text.Json.JsonEncodedText.Encode("UseCustomDistance");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomSpacing = global::System.Text.Json.JsonEncodedText.Encode("UseCustomSpacing");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Location = global::System.Text.Json.JsonEncodedText.Encode("Location");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowAnalysisInLegend = global::System.Text.Json.JsonEncodedText.Encode("ShowAnalysisInLegend");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowListDescriptionInLegend = global::System.Text.Json.JsonEncodedText.Encode("ShowListDescriptionInLegend");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowLegend = global::System.Text.Json.JsonEncodedText.Encode("ShowLegend");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LayoutMode = global::System.Text.Json.JsonEncodedText.Encode("LayoutMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Alignment = global::System.Text.Json.JsonEncodedText.Encode("Alignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SampleSize = global::System.Text.Json.JsonEncodedText.Encode("SampleSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SampleWidth = global::System.Text.Json.JsonEncodedText.Encode("SampleWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HideForecast = global::System.Text.Json.JsonEncodedText.Encode("HideForecast");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Distance = global::System.Text.Json.JsonEncodedText.Encode("Distance");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Spacing = global::System.Text.Json.JsonEncodedText.Encode("Spacing");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomFrequencyNames = global::System.Text.Json.JsonEncodedText.Encode("UseCustomFrequencyNames");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_QuarterlyFrequencyPrefix = global::System.Text.Json.JsonEncodedText.Encode("QuarterlyFrequencyPrefix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_WeeklyFrequencyPrefix = global::System.Text.Json.JsonEncodedText.Encode("WeeklyFrequencyPrefix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualQuarterlyFrequencyPrefix = global::System.Text.Json.JsonEncodedText.Encode("ActualQuarterlyFrequencyPrefix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualWeeklyFrequencyPrefix = global::System.Text.Json.JsonEncodedText.Encode("ActualWeeklyFrequencyPrefix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_QuarterlyFrequencyPrefixSource = global::System.Text.Json.JsonEncodedText.Encode("QuarterlyFrequencyPrefixSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_WeeklyFrequencyPrefixSource = global::System.Text.Json.JsonEncodedText.Encode("WeeklyFrequencyPrefixSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomMagnitudeNames = global::System.Text.Json.JsonEncodedText.Encode("UseCustomMagnitudeNames");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SeptillionthName = global::System.Text.Json.JsonEncodedText.Encode("SeptillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SextillionthName = global::System.Text.Json.JsonEncodedText.Encode("SextillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_QuintillionthName = global::System.Text.Json.JsonEncodedText.Encode("QuintillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_QuadrillionthName = global::System.Text.Json.JsonEncodedText.Encode("QuadrillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TrillionthName = global::System.Text.Json.JsonEncodedText.Encode("TrillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BillionthName = global::System.Text.Json.JsonEncodedText.Encode("BillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MillionthName = global::System.Text.Json.JsonEncodedText.Encode("MillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ThousandthName = global::System.Text.Json.JsonEncodedText.Encode("ThousandthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ThousandName = global::System.Text.Json.JsonEncodedText.Encode("ThousandName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MillionName = global::System.Text.Json.JsonEncodedText.Encode("MillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BillionName = global::System.Text.Json.JsonEncodedText.Encode("BillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TrillionName = global::System.Text.Json.JsonEncodedText.Encode("TrillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_QuadrillionName = global::System.Text.Json.JsonEncodedText.Encode("QuadrillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_QuintillionName = global::System.Text.Json.JsonEncodedText.Encode("QuintillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SextillionName = global::System.Text.Json.JsonEncodedText.Encode("SextillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SeptillionName = global::System.Text.Json.JsonEncodedText.Encode("SeptillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualSeptillionthName = global::System.Text.Json.JsonEncodedText.Encode("ActualSeptillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualSextillionthName = global::System.Text.Json.JsonEncodedText.Encode("ActualSextillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualQuintillionthName = global::System.Text.Json.JsonEncodedText.Encode("ActualQuintillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualQuadrillionthName = global::System.Text.Json.JsonEncodedText.Encode("ActualQuadrillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualTrillionthName = global::System.Text.Json.JsonEncodedText.Encode("ActualTrillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualBillionthName = global::System.Text.Json.JsonEncodedText.Encode("ActualBillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualMillionthName = global::System.Text.Json.JsonEncodedText.Encode("ActualMillionthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualThousandthName = global::System.Text.Json.JsonEncodedText.Encode("ActualThousandthName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualThousandName = global::System.Text.Json.JsonEncodedText.Encode("ActualThousandName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualMillionName = global::System.Text.Json.JsonEncodedText.Encode("ActualMillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualBillionName = global::System.Text.Json.JsonEncodedText.Encode("ActualBillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualTrillionName = global::System.Text.Json.JsonEncodedText.Encode("ActualTrillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualQuadrillionName = global::System.Text.Json.JsonEncodedText.Encode("ActualQuadrillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualQuintillionName = global::System.Text.Json.JsonEncodedText.Encode("ActualQuintillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualSextillionName = global::System.Text.Json.JsonEncodedText.Encode("ActualSextillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualSeptillionName = global::System.Text.Json.JsonEncodedText.Encode("ActualSeptillionName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SeptillionthNameSource = global::System.Text.Json.JsonEncodedText.Encode("SeptillionthNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SextillionthNameSource = global::System.Text.Json.JsonEncodedText.Encode("SextillionthNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_QuintillionthNameSource = global::System.Text.Json.JsonEncodedText.Encode("QuintillionthNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_QuadrillionthNameSource = global::System.Text.Json.JsonEncodedText.Encode("QuadrillionthNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TrillionthNameSource = global::System.Text.Json.JsonEncodedText.Encode("TrillionthNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BillionthNameSource = global::System.Text.Json.JsonEncodedText.Encode("BillionthNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MillionthNameSource = global::System.Text.Json.JsonEncodedText.Encode("MillionthNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ThousandthNameSource = global::System.Text.Json.JsonEncodedText.Encode("ThousandthNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ThousandNameSource = global::System.Text.Json.JsonEncodedText.Encode("ThousandNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MillionNameSource = global::System.Text.Json.JsonEncodedText.Encode("MillionNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BillionNameSource = global::System.Text.Json.JsonEncodedText.Encode("BillionNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TrillionNameSource = global::System.Text.Json.JsonEncodedText.Encode("TrillionNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_QuadrillionNameSource = global::System.Text.Json.JsonEncodedText.Encode("QuadrillionNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_QuintillionNameSource = global::System.Text.Json.JsonEncodedText.Encode("QuintillionNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SextillionNameSource = global::System.Text.Json.JsonEncodedText.Encode("SextillionNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SeptillionNameSource = global::System.Text.Json.JsonEncodedText.Encode("SeptillionNameSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Orientation = global::System.Text.Json.JsonEncodedText.Encode("Orientation");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultOrientation = global::System.Text.Json.JsonEncodedText.Encode("DefaultOrientation");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VerticalAlignment = global::System.Text.Json.JsonEncodedText.Encode("VerticalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomOrientation = global::System.Text.Json.JsonEncodedText.Encode("UseCustomOrientation");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomVerticalAlignment = global::System.Text.Json.JsonEncodedText.Encode("UseCustomVerticalAlignment");
        // This is also lower case, so the emitted JSON key is "defaultText", unlike the
        // Pascal-case keys elsewhere in this context.
        private static readonly global::System.Text.Json.JsonEncodedText PropName_defaultText = global::System.Text.Json.JsonEncodedText.Encode("defaultText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Alignments = global::System.Text.Json.JsonEncodedText.Encode("Alignments");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Min = global::System.Text.Json.JsonEncodedText.Encode("Min");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Max = global::System.Text.Json.JsonEncodedText.Encode("Max");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Enabled = global::System.Text.Json.JsonEncodedText.Encode("Enabled");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Dockings = global::System.Text.Json.JsonEncodedText.Encode("Dockings");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HelpText = global::System.Text.Json.JsonEncodedText.Encode("HelpText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Unit = global::System.Text.Json.JsonEncodedText.Encode("Unit");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Length = global::System.Text.Json.JsonEncodedText.Encode("Length");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_StartColor = global::System.Text.Json.JsonEncodedText.Encode("StartColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_EndColor = global::System.Text.Json.JsonEncodedText.Encode("EndColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Style = global::System.Text.Json.JsonEncodedText.Encode("Style");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Angle = global::System.Text.Json.JsonEncodedText.Encode("Angle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GradientStopStart = global::System.Text.Json.JsonEncodedText.Encode("GradientStopStart");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GradientStopEnd = global::System.Text.Json.JsonEncodedText.Encode("GradientStopEnd");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PointX = global::System.Text.Json.JsonEncodedText.Encode("PointX");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PointY = global::System.Text.Json.JsonEncodedText.Encode("PointY");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Pattern = global::System.Text.Json.JsonEncodedText.Encode("Pattern");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Entries = global::System.Text.Json.JsonEncodedText.Encode("Entries");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CanDoLeadOrLagLengthSettings = global::System.Text.Json.JsonEncodedText.Encode("CanDoLeadOrLagLengthSettings");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ChildLists = global::System.Text.Json.JsonEncodedText.Encode("ChildLists");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ListKeyItems = global::System.Text.Json.JsonEncodedText.Encode("ListKeyItems");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Key = global::System.Text.Json.JsonEncodedText.Encode("Key");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Lists = global::System.Text.Json.JsonEncodedText.Encode("Lists");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Identifier = global::System.Text.Json.JsonEncodedText.Encode("Identifier");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsInside = global::System.Text.Json.JsonEncodedText.Encode("IsInside");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PresentationSizeInUnit = global::System.Text.Json.JsonEncodedText.Encode("PresentationSizeInUnit");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsFixedSize = global::System.Text.Json.JsonEncodedText.Encode("IsFixedSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SliceDefaults = global::System.Text.Json.JsonEncodedText.Encode("SliceDefaults");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomStartAngleDegrees = global::System.Text.Json.JsonEncodedText.Encode("UseCustomStartAngleDegrees");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_StartAngleDegrees = global::System.Text.Json.JsonEncodedText.Encode("StartAngleDegrees");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomFixedRadius = global::System.Text.Json.JsonEncodedText.Encode("UseCustomFixedRadius");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FixedRadius = global::System.Text.Json.JsonEncodedText.Encode("FixedRadius");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Slices = global::System.Text.Json.JsonEncodedText.Encode("Slices");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsForecast = global::System.Text.Json.JsonEncodedText.Encode("IsForecast");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FallbackLegendText = global::System.Text.Json.JsonEncodedText.Encode("FallbackLegendText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Label = global::System.Text.Json.JsonEncodedText.Encode("Label");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_InsideLabel = global::System.Text.Json.JsonEncodedText.Encode("InsideLabel");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomBorderDashStyle = global::System.Text.Json.JsonEncodedText.Encode("UseCustomBorderDashStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BorderDashStyle = global::System.Text.Json.JsonEncodedText.Encode("BorderDashStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomForecastBorderDashStyle = global::System.Text.Json.JsonEncodedText.Encode("UseCustomForecastBorderDashStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastBorderDashStyle = global::System.Text.Json.JsonEncodedText.Encode("ForecastBorderDashStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomOffset = global::System.Text.Json.JsonEncodedText.Encode("UseCustomOffset");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Offset = global::System.Text.Json.JsonEncodedText.Encode("Offset");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsOffset = global::System.Text.Json.JsonEncodedText.Encode("IsOffset");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Frequency = global::System.Text.Json.JsonEncodedText.Encode("Frequency");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Items = global::System.Text.Json.JsonEncodedText.Encode("Items");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Id = global::System.Text.Json.JsonEncodedText.Encode("Id");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SettingsId = global::System.Text.Json.JsonEncodedText.Encode("SettingsId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ErrorMessage = global::System.Text.Json.JsonEncodedText.Encode("ErrorMessage");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MetaAttributes = global::System.Text.Json.JsonEncodedText.Encode("MetaAttributes");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsOrdinal = global::System.Text.Json.JsonEncodedText.Encode("IsOrdinal");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ListId = global::System.Text.Json.JsonEncodedText.Encode("ListId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ChannelIds = global::System.Text.Json.JsonEncodedText.Encode("ChannelIds");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ListMeta = global::System.Text.Json.JsonEncodedText.Encode("ListMeta");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ScaleModes = global::System.Text.Json.JsonEncodedText.Encode("ScaleModes");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SuggestedStartIndex = global::System.Text.Json.JsonEncodedText.Encode("SuggestedStartIndex");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SuggestedEndIndex = global::System.Text.Json.JsonEncodedText.Encode("SuggestedEndIndex");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TitleResult = global::System.Text.Json.JsonEncodedText.Encode("TitleResult");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SeriesFormats = global::System.Text.Json.JsonEncodedText.Encode("SeriesFormats");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CommonTitle = global::System.Text.Json.JsonEncodedText.Encode("CommonTitle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UniqueTitles = global::System.Text.Json.JsonEncodedText.Encode("UniqueTitles");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AutomaticDecimalPlaces = global::System.Text.Json.JsonEncodedText.Encode("AutomaticDecimalPlaces");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AutomaticScale = global::System.Text.Json.JsonEncodedText.Encode("AutomaticScale");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SyncScaleModes = global::System.Text.Json.JsonEncodedText.Encode("SyncScaleModes");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Annotations = global::System.Text.Json.JsonEncodedText.Encode("Annotations");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsForeground = global::System.Text.Json.JsonEncodedText.Encode("IsForeground");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseAlternateScale = global::System.Text.Json.JsonEncodedText.Encode("UseAlternateScale");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DrawBetweenObservations = global::System.Text.Json.JsonEncodedText.Encode("DrawBetweenObservations");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PositionValue = global::System.Text.Json.JsonEncodedText.Encode("PositionValue");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PositionPointInTime = global::System.Text.Json.JsonEncodedText.Encode("PositionPointInTime");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Color = global::System.Text.Json.JsonEncodedText.Encode("Color");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisLabel = global::System.Text.Json.JsonEncodedText.Encode("AxisLabel");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HorizontalOrientation = global::System.Text.Json.JsonEncodedText.Encode("HorizontalOrientation");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TextResult = global::System.Text.Json.JsonEncodedText.Encode("TextResult");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_State = global::System.Text.Json.JsonEncodedText.Encode("State");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HorizontalAlignment = global::System.Text.Json.JsonEncodedText.Encode("HorizontalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AlignHorizontally = global::System.Text.Json.JsonEncodedText.Encode("AlignHorizontally");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AlignVertically = global::System.Text.Json.JsonEncodedText.Encode("AlignVertically");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_StyleSource = global::System.Text.Json.JsonEncodedText.Encode("StyleSource");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Labels = global::System.Text.Json.JsonEncodedText.Encode("Labels");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VerticalOffset = global::System.Text.Json.JsonEncodedText.Encode("VerticalOffset");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HorizontalOffset = global::System.Text.Json.JsonEncodedText.Encode("HorizontalOffset");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HorizontalRelativeAnchor = global::System.Text.Json.JsonEncodedText.Encode("HorizontalRelativeAnchor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VerticalRelativeAnchor = global::System.Text.Json.JsonEncodedText.Encode("VerticalRelativeAnchor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowLabels = global::System.Text.Json.JsonEncodedText.Encode("ShowLabels");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomShowLabels = global::System.Text.Json.JsonEncodedText.Encode("UseCustomShowLabels");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnalysisName = global::System.Text.Json.JsonEncodedText.Encode("AnalysisName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Title = global::System.Text.Json.JsonEncodedText.Encode("Title");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TitleMode = global::System.Text.Json.JsonEncodedText.Encode("TitleMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CustomTitle = global::System.Text.Json.JsonEncodedText.Encode("CustomTitle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsInsideChartArea = global::System.Text.Json.JsonEncodedText.Encode("IsInsideChartArea");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LogotypeAnchorPoint = global::System.Text.Json.JsonEncodedText.Encode("LogotypeAnchorPoint");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HorizontalLogoMargin = global::System.Text.Json.JsonEncodedText.Encode("HorizontalLogoMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VerticalLogoMargin = global::System.Text.Json.JsonEncodedText.Encode("VerticalLogoMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MainScaleToTheRight = global::System.Text.Json.JsonEncodedText.Encode("MainScaleToTheRight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SyncScaleMode = global::System.Text.Json.JsonEncodedText.Encode("SyncScaleMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DisablePixelMargin = global::System.Text.Json.JsonEncodedText.Encode("DisablePixelMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UniformPaneSize = global::System.Text.Json.JsonEncodedText.Encode("UniformPaneSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ActualShowLegend = global::System.Text.Json.JsonEncodedText.Encode("ActualShowLegend");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowLegendLabels = global::System.Text.Json.JsonEncodedText.Encode("ShowLegendLabels");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Left = global::System.Text.Json.JsonEncodedText.Encode("Left");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Right = global::System.Text.Json.JsonEncodedText.Encode("Right");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Top = global::System.Text.Json.JsonEncodedText.Encode("Top");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Bottom = global::System.Text.Json.JsonEncodedText.Encode("Bottom");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HorizontalFit = global::System.Text.Json.JsonEncodedText.Encode("HorizontalFit");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VerticalFit = global::System.Text.Json.JsonEncodedText.Encode("VerticalFit");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MajorLineColor = global::System.Text.Json.JsonEncodedText.Encode("MajorLineColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MajorLineWidth = global::System.Text.Json.JsonEncodedText.Encode("MajorLineWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MajorLineDashStyle = global::System.Text.Json.JsonEncodedText.Encode("MajorLineDashStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowGridLines = global::System.Text.Json.JsonEncodedText.Encode("ShowGridLines");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Ornaments = global::System.Text.Json.JsonEncodedText.Encode("Ornaments");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PaneIndex = global::System.Text.Json.JsonEncodedText.Encode("PaneIndex");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PaneHeight = global::System.Text.Json.JsonEncodedText.Encode("PaneHeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Subtitle = global::System.Text.Json.JsonEncodedText.Encode("Subtitle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MainScale = global::System.Text.Json.JsonEncodedText.Encode("MainScale");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AlternateScale = global::System.Text.Json.JsonEncodedText.Encode("AlternateScale");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ChartInkData = global::System.Text.Json.JsonEncodedText.Encode("ChartInkData");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_OrnamentCollection = global::System.Text.Json.JsonEncodedText.Encode("OrnamentCollection");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisAnnotationCollection = global::System.Text.Json.JsonEncodedText.Encode("AxisAnnotationCollection");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RangePaint = global::System.Text.Json.JsonEncodedText.Encode("RangePaint");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VerticalGridLines = global::System.Text.Json.JsonEncodedText.Encode("VerticalGridLines");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_VerticalValueGridLines = global::System.Text.Json.JsonEncodedText.Encode("VerticalValueGridLines");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultObservationLabelText = global::System.Text.Json.JsonEncodedText.Encode("DefaultObservationLabelText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultAxisValueLabelText = global::System.Text.Json.JsonEncodedText.Encode("DefaultAxisValueLabelText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultAxisValueLabelsIsEnabled = global::System.Text.Json.JsonEncodedText.Encode("DefaultAxisValueLabelsIsEnabled");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultAxisAnnotationLabelsIsEnabled = global::System.Text.Json.JsonEncodedText.Encode("DefaultAxisAnnotationLabelsIsEnabled");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RangeStart = global::System.Text.Json.JsonEncodedText.Encode("RangeStart");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RangeEnd = global::System.Text.Json.JsonEncodedText.Encode("RangeEnd");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DistanceFromAnchor = global::System.Text.Json.JsonEncodedText.Encode("DistanceFromAnchor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnchorLineColor = global::System.Text.Json.JsonEncodedText.Encode("AnchorLineColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnchorLineWidth = global::System.Text.Json.JsonEncodedText.Encode("AnchorLineWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BalloonStyle = global::System.Text.Json.JsonEncodedText.Encode("BalloonStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnchorLineEndStyle = global::System.Text.Json.JsonEncodedText.Encode("AnchorLineEndStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnchorStyle = global::System.Text.Json.JsonEncodedText.Encode("AnchorStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnchorBackgroundColor = global::System.Text.Json.JsonEncodedText.Encode("AnchorBackgroundColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnchorColor = global::System.Text.Json.JsonEncodedText.Encode("AnchorColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnchorWidth = global::System.Text.Json.JsonEncodedText.Encode("AnchorWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnchorPadding = global::System.Text.Json.JsonEncodedText.Encode("AnchorPadding");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PaneId = global::System.Text.Json.JsonEncodedText.Encode("PaneId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsAlternateScale = global::System.Text.Json.JsonEncodedText.Encode("IsAlternateScale");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_OrnamentType = global::System.Text.Json.JsonEncodedText.Encode("OrnamentType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Position = global::System.Text.Json.JsonEncodedText.Encode("Position");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LineDirection = global::System.Text.Json.JsonEncodedText.Encode("LineDirection");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DrawLineArrowhead = global::System.Text.Json.JsonEncodedText.Encode("DrawLineArrowhead");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ArrowStyle = global::System.Text.Json.JsonEncodedText.Encode("ArrowStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DoubleSidedArrow = global::System.Text.Json.JsonEncodedText.Encode("DoubleSidedArrow");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BezierLineCurvePoint1 = global::System.Text.Json.JsonEncodedText.Encode("BezierLineCurvePoint1");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BezierLineCurvePoint2 = global::System.Text.Json.JsonEncodedText.Encode("BezierLineCurvePoint2");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ArrowHeadSize = global::System.Text.Json.JsonEncodedText.Encode("ArrowHeadSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CircleRadius = global::System.Text.Json.JsonEncodedText.Encode("CircleRadius");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_OrnamentId = global::System.Text.Json.JsonEncodedText.Encode("OrnamentId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Intervals = global::System.Text.Json.JsonEncodedText.Encode("Intervals");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SortOrder = global::System.Text.Json.JsonEncodedText.Encode("SortOrder");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Start = global::System.Text.Json.JsonEncodedText.Encode("Start");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_End = global::System.Text.Json.JsonEncodedText.Encode("End");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UpColor = global::System.Text.Json.JsonEncodedText.Encode("UpColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DownColor = global::System.Text.Json.JsonEncodedText.Encode("DownColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastUpColor = global::System.Text.Json.JsonEncodedText.Encode("ForecastUpColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ForecastDownColor = global::System.Text.Json.JsonEncodedText.Encode("ForecastDownColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelBackground = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelBackground");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelBackgroundColor = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelBackgroundColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelTextColor = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelTextColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelFontFamily = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelFontFamily");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelFontSize = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelFontSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelFontStyle = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelFontStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelFontWeight = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelFontWeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelFontStretch = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelFontStretch");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelBorderColor = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelBorderColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelBorderWidth = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelBorderWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelBorderRounding = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelBorderRounding");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelMargin = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelBackgroundColor = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelBackgroundColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelBackground = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelBackground");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelTextColor = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelTextColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelFontFamily = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelFontFamily");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelFontSize = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelFontSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelFontStyle = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelFontStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelFontWeight = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelFontWeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelFontStretch = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelFontStretch");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelBorderColor = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelBorderColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelBorderWidth = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelBorderWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelBorderRounding = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelBorderRounding");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueLabelMargin = global::System.Text.Json.JsonEncodedText.Encode("ValueLabelMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelBackground = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelBackground");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelTextColor = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelTextColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelFontFamily = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelFontFamily");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelFontSize = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelFontSize");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelFontStyle = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelFontStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelFontWeight = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelFontWeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelFontStretch = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelFontStretch");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelAlignment = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelBorderColor = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelBorderColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelBorderWidth = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelBorderWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelBorderRounding = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelBorderRounding");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelMargin = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelHorizontalAlignment = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelHorizontalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisValueLabelAlignHorizontally = global::System.Text.Json.JsonEncodedText.Encode("AxisValueLabelAlignHorizontally");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnchorLineEndStyle2 = global::System.Text.Json.JsonEncodedText.Encode("AnchorLineEndStyle2");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DocumentFrequency = global::System.Text.Json.JsonEncodedText.Encode("DocumentFrequency");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AxisTitle = global::System.Text.Json.JsonEncodedText.Encode("AxisTitle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DisplayRangeStart = global::System.Text.Json.JsonEncodedText.Encode("DisplayRangeStart");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DisplayRangeEnd = global::System.Text.Json.JsonEncodedText.Encode("DisplayRangeEnd");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_StartAtShortest = global::System.Text.Json.JsonEncodedText.Encode("StartAtShortest");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_EndAtShortest = global::System.Text.Json.JsonEncodedText.Encode("EndAtShortest");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GridLines = global::System.Text.Json.JsonEncodedText.Encode("GridLines");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AutomaticLabels = global::System.Text.Json.JsonEncodedText.Encode("AutomaticLabels");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MinimumDetail = global::System.Text.Json.JsonEncodedText.Encode("MinimumDetail");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ManualStepLength = global::System.Text.Json.JsonEncodedText.Encode("ManualStepLength");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ManualStepUnit = global::System.Text.Json.JsonEncodedText.Encode("ManualStepUnit");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IncludeCentury = global::System.Text.Json.JsonEncodedText.Encode("IncludeCentury");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AlignToLastYear = global::System.Text.Json.JsonEncodedText.Encode("AlignToLastYear");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MajorFormat = global::System.Text.Json.JsonEncodedText.Encode("MajorFormat");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MinorFormat = global::System.Text.Json.JsonEncodedText.Encode("MinorFormat");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AbbreviationLevel = global::System.Text.Json.JsonEncodedText.Encode("AbbreviationLevel");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AllowMonthInitials = global::System.Text.Json.JsonEncodedText.Encode("AllowMonthInitials");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DisplayRangeEndMargin = global::System.Text.Json.JsonEncodedText.Encode("DisplayRangeEndMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowValueLabels = global::System.Text.Json.JsonEncodedText.Encode("ShowValueLabels");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AutoGroupId = global::System.Text.Json.JsonEncodedText.Encode("AutoGroupId");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShortDescription = global::System.Text.Json.JsonEncodedText.Encode("ShortDescription");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphGroupType = global::System.Text.Json.JsonEncodedText.Encode("GraphGroupType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SubGraphs = global::System.Text.Json.JsonEncodedText.Encode("SubGraphs");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ListDescription = global::System.Text.Json.JsonEncodedText.Encode("ListDescription");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultGraphGroupType = global::System.Text.Json.JsonEncodedText.Encode("DefaultGraphGroupType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsList = global::System.Text.Json.JsonEncodedText.Encode("IsList");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsAutomatic = global::System.Text.Json.JsonEncodedText.Encode("IsAutomatic");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HasChartError = global::System.Text.Json.JsonEncodedText.Encode("HasChartError");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DescriptionSuffix = global::System.Text.Json.JsonEncodedText.Encode("DescriptionSuffix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DataRangeStart = global::System.Text.Json.JsonEncodedText.Encode("DataRangeStart");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DataRangeEnd = global::System.Text.Json.JsonEncodedText.Encode("DataRangeEnd");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DisplayRangeCalendar = global::System.Text.Json.JsonEncodedText.Encode("DisplayRangeCalendar");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowDirection = global::System.Text.Json.JsonEncodedText.Encode("ShowDirection");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_GraphIndex = global::System.Text.Json.JsonEncodedText.Encode("GraphIndex");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendTextMode = global::System.Text.Json.JsonEncodedText.Encode("LegendTextMode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LegendLabelProperties = global::System.Text.Json.JsonEncodedText.Encode("LegendLabelProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomAnimateState = global::System.Text.Json.JsonEncodedText.Encode("UseCustomAnimateState");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnimateState = global::System.Text.Json.JsonEncodedText.Encode("AnimateState");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomAnimationDelay = global::System.Text.Json.JsonEncodedText.Encode("UseCustomAnimationDelay");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnimationDelay = global::System.Text.Json.JsonEncodedText.Encode("AnimationDelay");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomAnimationDuration = global::System.Text.Json.JsonEncodedText.Encode("UseCustomAnimationDuration");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnimationDuration = global::System.Text.Json.JsonEncodedText.Encode("AnimationDuration");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UseCustomShowValuesOnHover = global::System.Text.Json.JsonEncodedText.Encode("UseCustomShowValuesOnHover");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowValuesOnHover = global::System.Text.Json.JsonEncodedText.Encode("ShowValuesOnHover");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultGraphMargin = global::System.Text.Json.JsonEncodedText.Encode("DefaultGraphMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultGroupMargin = global::System.Text.Json.JsonEncodedText.Encode("DefaultGroupMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BorderPadding = global::System.Text.Json.JsonEncodedText.Encode("BorderPadding");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HorizontalScale = global::System.Text.Json.JsonEncodedText.Encode("HorizontalScale");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HorizontalValueScale = global::System.Text.Json.JsonEncodedText.Encode("HorizontalValueScale");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ToolTipStyle = global::System.Text.Json.JsonEncodedText.Encode("ToolTipStyle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateTextBoxOrnamentProperties = global::System.Text.Json.JsonEncodedText.Encode("TemplateTextBoxOrnamentProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateLineOrnamentProperties = global::System.Text.Json.JsonEncodedText.Encode("TemplateLineOrnamentProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateArrowOrnamentProperties = global::System.Text.Json.JsonEncodedText.Encode("TemplateArrowOrnamentProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateCircleOrnamentProperties = global::System.Text.Json.JsonEncodedText.Encode("TemplateCircleOrnamentProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateLineAxisAnnotationProperties = global::System.Text.Json.JsonEncodedText.Encode("TemplateLineAxisAnnotationProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateAxisAnnotationValueLabelProperties = global::System.Text.Json.JsonEncodedText.Encode("TemplateAxisAnnotationValueLabelProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateObservationLabelProperties = global::System.Text.Json.JsonEncodedText.Encode("TemplateObservationLabelProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateRangePaintProperties = global::System.Text.Json.JsonEncodedText.Encode("TemplateRangePaintProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateGraphProperties1 = global::System.Text.Json.JsonEncodedText.Encode("TemplateGraphProperties1");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateGraphProperties2 = global::System.Text.Json.JsonEncodedText.Encode("TemplateGraphProperties2");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateGraphProperties3 = global::System.Text.Json.JsonEncodedText.Encode("TemplateGraphProperties3");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateGraphProperties4 = global::System.Text.Json.JsonEncodedText.Encode("TemplateGraphProperties4");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateGraphProperties5 = global::System.Text.Json.JsonEncodedText.Encode("TemplateGraphProperties5");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateGraphProperties6 = global::System.Text.Json.JsonEncodedText.Encode("TemplateGraphProperties6");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateGraphProperties7 = global::System.Text.Json.JsonEncodedText.Encode("TemplateGraphProperties7");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TemplateGraphProperties8 = global::System.Text.Json.JsonEncodedText.Encode("TemplateGraphProperties8");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultHorizontalAxisValueLabelText = global::System.Text.Json.JsonEncodedText.Encode("DefaultHorizontalAxisValueLabelText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RightAxisDesignator = global::System.Text.Json.JsonEncodedText.Encode("RightAxisDesignator");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LeftAxisDesignator = global::System.Text.Json.JsonEncodedText.Encode("LeftAxisDesignator");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ThousandSeparator = global::System.Text.Json.JsonEncodedText.Encode("ThousandSeparator");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Panes = global::System.Text.Json.JsonEncodedText.Encode("Panes");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PaneMargin = global::System.Text.Json.JsonEncodedText.Encode("PaneMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FrequencyNameProperties = global::System.Text.Json.JsonEncodedText.Encode("FrequencyNameProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MagnitudeNameProperties = global::System.Text.Json.JsonEncodedText.Encode("MagnitudeNameProperties");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IncludeSeriesAutomatically = global::System.Text.Json.JsonEncodedText.Encode("IncludeSeriesAutomatically");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultHorizontalAxisValueLabelsIsEnabled = global::System.Text.Json.JsonEncodedText.Encode("DefaultHorizontalAxisValueLabelsIsEnabled");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AnimationEndDelay = global::System.Text.Json.JsonEncodedText.Encode("AnimationEndDelay");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MinimumIndentationLeft = global::System.Text.Json.JsonEncodedText.Encode("MinimumIndentationLeft");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MinimumIndentationRight = global::System.Text.Json.JsonEncodedText.Encode("MinimumIndentationRight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MinimumIndentationTop = global::System.Text.Json.JsonEncodedText.Encode("MinimumIndentationTop");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_MinimumIndentationBottom = global::System.Text.Json.JsonEncodedText.Encode("MinimumIndentationBottom");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsLegacyShowLabels = global::System.Text.Json.JsonEncodedText.Encode("IsLegacyShowLabels");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AutoSortOrder = global::System.Text.Json.JsonEncodedText.Encode("AutoSortOrder");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueHorizontalAlignment = global::System.Text.Json.JsonEncodedText.Encode("ValueHorizontalAlignment");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DescriptionAndValueMargin = global::System.Text.Json.JsonEncodedText.Encode("DescriptionAndValueMargin");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowScaleInTitle = global::System.Text.Json.JsonEncodedText.Encode("ShowScaleInTitle");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ShowScaleOnLabels = global::System.Text.Json.JsonEncodedText.Encode("ShowScaleOnLabels");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LabelPrefix = global::System.Text.Json.JsonEncodedText.Encode("LabelPrefix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LabelSuffix = global::System.Text.Json.JsonEncodedText.Encode("LabelSuffix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FormattedLabelPrefix = global::System.Text.Json.JsonEncodedText.Encode("FormattedLabelPrefix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FormattedLabelSuffix = global::System.Text.Json.JsonEncodedText.Encode("FormattedLabelSuffix");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CanUseLogarithmicScale = global::System.Text.Json.JsonEncodedText.Encode("CanUseLogarithmicScale");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LabelText = global::System.Text.Json.JsonEncodedText.Encode("LabelText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CustomLabelText = global::System.Text.Json.JsonEncodedText.Encode("CustomLabelText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ManuscriptPropertyStore = global::System.Text.Json.JsonEncodedText.Encode("ManuscriptPropertyStore");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_StartIndex = global::System.Text.Json.JsonEncodedText.Encode("StartIndex");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Count = global::System.Text.Json.JsonEncodedText.Encode("Count");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_StartDate = global::System.Text.Json.JsonEncodedText.Encode("StartDate");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DayMask = global::System.Text.Json.JsonEncodedText.Encode("DayMask");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_SkipDates = global::System.Text.Json.JsonEncodedText.Encode("SkipDates");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PrimaryName = global::System.Text.Json.JsonEncodedText.Encode("PrimaryName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Observations = global::System.Text.Json.JsonEncodedText.Encode("Observations");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ObservationsStartIndex = global::System.Text.Json.JsonEncodedText.Encode("ObservationsStartIndex");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ObservationsCount = global::System.Text.Json.JsonEncodedText.Encode("ObservationsCount");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CalendarStartIndex = global::System.Text.Json.JsonEncodedText.Encode("CalendarStartIndex");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DescriptionWithHelpText = global::System.Text.Json.JsonEncodedText.Encode("DescriptionWithHelpText");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Dummy = global::System.Text.Json.JsonEncodedText.Encode("Dummy");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Variable = global::System.Text.Json.JsonEncodedText.Encode("Variable");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Family = global::System.Text.Json.JsonEncodedText.Encode("Family");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Size = global::System.Text.Json.JsonEncodedText.Encode("Size");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Weight = global::System.Text.Json.JsonEncodedText.Encode("Weight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Stretch = global::System.Text.Json.JsonEncodedText.Encode("Stretch");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_PatternColor = global::System.Text.Json.JsonEncodedText.Encode("PatternColor");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_KeyValue = global::System.Text.Json.JsonEncodedText.Encode("KeyValue");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ResultMeta = global::System.Text.Json.JsonEncodedText.Encode("ResultMeta");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsInputError = global::System.Text.Json.JsonEncodedText.Encode("IsInputError");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Meta = global::System.Text.Json.JsonEncodedText.Encode("Meta");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AttributeKey = global::System.Text.Json.JsonEncodedText.Encode("AttributeKey");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueAsInteger = global::System.Text.Json.JsonEncodedText.Encode("ValueAsInteger");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValueAsZeroIfMissing = global::System.Text.Json.JsonEncodedText.Encode("ValueAsZeroIfMissing");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsMissing = global::System.Text.Json.JsonEncodedText.Encode("IsMissing");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsRevision = global::System.Text.Json.JsonEncodedText.Encode("IsRevision");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsError = global::System.Text.Json.JsonEncodedText.Encode("IsError");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsTrue = global::System.Text.Json.JsonEncodedText.Encode("IsTrue");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsEmpty = global::System.Text.Json.JsonEncodedText.Encode("IsEmpty");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HasDate = global::System.Text.Json.JsonEncodedText.Encode("HasDate");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HasMonth = global::System.Text.Json.JsonEncodedText.Encode("HasMonth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HasYear = global::System.Text.Json.JsonEncodedText.Encode("HasYear");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HasPeriod = global::System.Text.Json.JsonEncodedText.Encode("HasPeriod");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_HasIndex = global::System.Text.Json.JsonEncodedText.Encode("HasIndex");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsRelative = global::System.Text.Json.JsonEncodedText.Encode("IsRelative");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RelativeUnit = global::System.Text.Json.JsonEncodedText.Encode("RelativeUnit");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_WorksWithOrdinal = global::System.Text.Json.JsonEncodedText.Encode("WorksWithOrdinal");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_EntityType = global::System.Text.Json.JsonEncodedText.Encode("EntityType");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ValidIndexRange = global::System.Text.Json.JsonEncodedText.Encode("ValidIndexRange");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IsAnyTimeSkipped = global::System.Text.Json.JsonEncodedText.Encode("IsAnyTimeSkipped");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_English = global::System.Text.Json.JsonEncodedText.Encode("English");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Chinese = global::System.Text.Json.JsonEncodedText.Encode("Chinese");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TitleValues = global::System.Text.Json.JsonEncodedText.Encode("TitleValues");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DefaultTitle = global::System.Text.Json.JsonEncodedText.Encode("DefaultTitle");
        // "Item1" and "Item2" come from a tuple type somewhere in the graph. The positional names
        // are what appear on the wire, not any element names given in source.
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Item1 = global::System.Text.Json.JsonEncodedText.Encode("Item1");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Item2 = global::System.Text.Json.JsonEncodedText.Encode("Item2");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_IetfLanguageTag = global::System.Text.Json.JsonEncodedText.Encode("IetfLanguageTag");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Metrics = global::System.Text.Json.JsonEncodedText.Encode("Metrics");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BlackBoxWidth = global::System.Text.Json.JsonEncodedText.Encode("BlackBoxWidth");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BlackBoxHeight = global::System.Text.Json.JsonEncodedText.Encode("BlackBoxHeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Baseline = global::System.Text.Json.JsonEncodedText.Encode("Baseline");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LeftSideBearing = global::System.Text.Json.JsonEncodedText.Encode("LeftSideBearing");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_RightSideBearing = global::System.Text.Json.JsonEncodedText.Encode("RightSideBearing");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_TopSideBearing = global::System.Text.Json.JsonEncodedText.Encode("TopSideBearing");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BottomSideBearing = global::System.Text.Json.JsonEncodedText.Encode("BottomSideBearing");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ColorContext = global::System.Text.Json.JsonEncodedText.Encode("ColorContext");
        // The single-letter names from here through "ScB" are the channel members of a colour
        // value that the serializer walks. Both the byte-channel and the scRGB float-channel forms
        // are written, so a colour carries eight numeric fields.
        private static readonly global::System.Text.Json.JsonEncodedText PropName_A = global::System.Text.Json.JsonEncodedText.Encode("A");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_R = global::System.Text.Json.JsonEncodedText.Encode("R");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_G = global::System.Text.Json.JsonEncodedText.Encode("G");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_B = global::System.Text.Json.JsonEncodedText.Encode("B");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ScA = global::System.Text.Json.JsonEncodedText.Encode("ScA");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ScR = global::System.Text.Json.JsonEncodedText.Encode("ScR");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ScG = global::System.Text.Json.JsonEncodedText.Encode("ScG");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ScB = global::System.Text.Json.JsonEncodedText.Encode("ScB");
        // Together with the font metric names that follow, this shows that framework colour and
        // typeface objects are serialized member by member. Their public property names therefore
        // become part of the stored format.
        private static readonly global::System.Text.Json.JsonEncodedText PropName_ProfileUri = global::System.Text.Json.JsonEncodedText.Encode("ProfileUri");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UnderlinePosition = global::System.Text.Json.JsonEncodedText.Encode("UnderlinePosition");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_UnderlineThickness = global::System.Text.Json.JsonEncodedText.Encode("UnderlineThickness");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_StrikethroughPosition = global::System.Text.Json.JsonEncodedText.Encode("StrikethroughPosition");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_StrikethroughThickness = global::System.Text.Json.JsonEncodedText.Encode("StrikethroughThickness");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_CapsHeight = global::System.Text.Json.JsonEncodedText.Encode("CapsHeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_XHeight = global::System.Text.Json.JsonEncodedText.Encode("XHeight");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_AdjustedFaceNames = global::System.Text.Json.JsonEncodedText.Encode("AdjustedFaceNames");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DeviceFontName = global::System.Text.Json.JsonEncodedText.Encode("DeviceFontName");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_DeviceFontCharacterMetrics = global::System.Text.Json.JsonEncodedText.Encode("DeviceFontCharacterMetrics");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FamilyNames = global::System.Text.Json.JsonEncodedText.Encode("FamilyNames");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FamilyTypefaces = global::System.Text.Json.JsonEncodedText.Encode("FamilyTypefaces");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_FamilyMaps = global::System.Text.Json.JsonEncodedText.Encode("FamilyMaps");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Source = global::System.Text.Json.JsonEncodedText.Encode("Source");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_BaseUri = global::System.Text.Json.JsonEncodedText.Encode("BaseUri");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_LineSpacing = global::System.Text.Json.JsonEncodedText.Encode("LineSpacing");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Unicode = global::System.Text.Json.JsonEncodedText.Encode("Unicode");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Target = global::System.Text.Json.JsonEncodedText.Encode("Target");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Scale = global::System.Text.Json.JsonEncodedText.Encode("Scale");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Language = global::System.Text.Json.JsonEncodedText.Encode("Language");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_X = global::System.Text.Json.JsonEncodedText.Encode("X");
        private static readonly global::System.Text.Json.JsonEncodedText PropName_Y = global::System.Text.Json.JsonEncodedText.Encode("Y");
    }
}
#pragma warning restore CS1591
