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

    // Resultat

    // Grafer





    // Variabler


    // Dokument

    // Sidor


    // Serie och kalender: Anslutning till serieanalysen och serieanalysens kalenderannotering

    //// TranslationsJsonConverter

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
