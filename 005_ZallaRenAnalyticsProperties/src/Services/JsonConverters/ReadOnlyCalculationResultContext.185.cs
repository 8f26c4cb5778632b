using ZallaRen.Common.Entities;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using static SeriesJsonConverter;
using static SeriesCalendarJsonConverter;
using static ValueLabelsJsonConverter;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters {



    // Graph Templates stuff
    // TimeChart

    // PieChart

    // BarChart
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext {
    }
}
