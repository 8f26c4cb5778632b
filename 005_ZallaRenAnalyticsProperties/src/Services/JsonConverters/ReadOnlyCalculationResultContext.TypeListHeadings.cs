using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{

    //Analysis types:

    //Document Variable types:

    // Additional special document variable types

    // New variable types

    //Statistics variable types




    

    // Additional statistics result types

    //Others

    //Timechart templates:

    //Pie chart templates:

    //Bar chart templates:
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    { }
}
