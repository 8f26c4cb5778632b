using System.Collections.Generic;
using System.Text.Json.Serialization;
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
    // The options here apply to every type listed on this context, for both reading and writing.
    // Case-insensitive names let stored JSON load even when property casing differs from the C#
    // names. Named literals mean NaN and the infinities of float and double are written as JSON
    // strings such as "NaN" and can be read back. Plain JSON numbers cannot hold those values, so
    // without this, saving a result that contains them would throw. Populate makes the reader fill
    // objects and collections that a property already holds instead of replacing them, so
    // read-only properties still receive data. A collection that already holds items keeps them
    // and gets the JSON elements appended, so constructor defaults and stored items add up. The
    // TimeChart and BarChart prefixes are needed because both namespaces declare IGraphTemplate
    // and GraphAreaBorderSide, and the generated property names would clash without them. A type
    // that is not listed has no generated metadata, so it cannot be serialized through this
    // context.
    [JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals, PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate)]

    // Resultat
    [JsonSerializable(typeof(ReadOnlyCalculationResult))]

    // Grafer
    [JsonSerializable(typeof(PieChartPresentationSettings))]

    [JsonSerializable(typeof(ChartPresentationSettings))]
    [JsonSerializable(typeof(Analyses.TimeChart.IGraphTemplate), TypeInfoPropertyName = "TimeChartIGraphTemplate")]
    [JsonSerializable(typeof(MainTitleProperties), TypeInfoPropertyName = "TimeChartMainTitleProperties")]
    [JsonSerializable(typeof(SubtitleProperties), TypeInfoPropertyName = "TimeChartSubtitleProperties")]
    [JsonSerializable(typeof(LegendProperties), TypeInfoPropertyName = "TimeChartLegendProperties")]
    [JsonSerializable(typeof(CopyrightProperties), TypeInfoPropertyName = "TimeChartCopyrightProperties")]
    [JsonSerializable(typeof(LocalizedFrequencyNameProperties), TypeInfoPropertyName = "TimeChartLocalizedFrequencyNameProperties")]
    [JsonSerializable(typeof(MagnitudeNameProperties), TypeInfoPropertyName = "TimeChartMagnitudeNameProperties")]
    [JsonSerializable(typeof(GraphAreaProperties), TypeInfoPropertyName = "TimeChartGraphAreaProperties")]
    [JsonSerializable(typeof(Analyses.TimeChart.GraphAreaBorderSide), TypeInfoPropertyName = "TimeChartGraphAreaBorderSide")]
    [JsonSerializable(typeof(OrnamentProperties), TypeInfoPropertyName = "TimeChartOrnamentProperties")]

    [JsonSerializable(typeof(BarChartPresentationSettings))]
    [JsonSerializable(typeof(Analyses.BarChart.IGraphTemplate), TypeInfoPropertyName = "BarChartIGraphTemplate")]
    [JsonSerializable(typeof(Analyses.BarChart.GraphAreaBorderSide), TypeInfoPropertyName = "BarChartGraphAreaBorderSide")]

    [JsonSerializable(typeof(SeriesTableFormattingInstruction))]

    [JsonSerializable(typeof(ISliceTemplate))]

    // Variabler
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


    // Dokument
    [JsonSerializable(typeof(ColorVariable))]
    [JsonSerializable(typeof(FontVariable))]
    [JsonSerializable(typeof(GradientVariable))]
    [JsonSerializable(typeof(MarginVariable))]
    [JsonSerializable(typeof(PatternVariable))]
    [JsonSerializable(typeof(SizeAlignmentVariable))]
    [JsonSerializable(typeof(SizeVariable))]
    [JsonSerializable(typeof(TextAlignmentVariable))]
    [JsonSerializable(typeof(DocumentVariable[]))]

    // Sidor
    [JsonSerializable(typeof(StatisticsCalculationMethodVariable))]
    [JsonSerializable(typeof(SeasonalAdjustmentMethodVariable))]


    // Serie och kalender: Anslutning till serieanalysen och serieanalysens kalenderannotering
    [JsonSerializable(typeof(SeriesJsonConverter.SerializableSeries))]
    [JsonSerializable(typeof(SeriesCalendarJsonConverter.SerializableSeriesCalendar))]
    [JsonSerializable(typeof(ValueLabelsJsonConverter.SerializableValueLabels))]
    [JsonSerializable(typeof(List<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(IEnumerable<SerializableMetaAttributeValue>))]
    [JsonSerializable(typeof(ReadOnlyInternalChannelSettings))]
    [JsonSerializable(typeof(Dictionary<string, object>))]

    //// TranslationsJsonConverter
    [JsonSerializable(typeof(TitleWithMetadata))]
    [JsonSerializable(typeof(Mri))]

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
