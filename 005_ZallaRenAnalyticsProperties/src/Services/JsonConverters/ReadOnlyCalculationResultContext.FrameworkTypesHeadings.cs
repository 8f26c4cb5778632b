using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{

    // Variables -- Analyses
    
    // Variables -- Shared

    // Serializable converter types

    // General framework types

    // Time Chart related types

    // Bar Chart related types

    // Charts
    
    // Series Tables
    
    // Misc

    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
