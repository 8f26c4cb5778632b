using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Utilities;

using System.Collections.Generic;

using static ZallaRen.AnalyticsProperties.Analyses.BarChart.BarDataSeriesProperties;
using static ZallaRen.AnalyticsProperties.Analyses.SeriesTable.SeriesTableFormattingInstruction;
using static ZallaRen.AnalyticsProperties.Analyses.TimeChart.DataSeriesProperties;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // The generator fills in this partial class with metadata for each type listed below.
    // Serializing or deserializing a type through this context only works if that exact declared
    // type is registered here. A type that is reachable only through an unregistered declared type
    // has no metadata. Add new variable or settings types to this list as well as to the classes
    // that use them.






    public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
