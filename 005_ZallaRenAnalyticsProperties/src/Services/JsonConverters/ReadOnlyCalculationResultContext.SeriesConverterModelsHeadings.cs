using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{

    /// <summary>
    /// The JsonSerializerContext for the ReadOnlyCalculationResult.
    /// This gets used everywhere in series so we have to have it in the compile of every consumer.
    /// </summary>

    //
    // ReadOnlyCalculationResult
    //

    //
    // Presentation
    //

    //
    // Variables
    //


    //
    // Series JSON converter models
    //

    //
    // Misc
    //

    //
    // Time Chart
    //

    //
    // Pie Chart
    //

    //
    // Bar Chart
    //
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
