using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    /// <summary>
    /// Source-generated JSON context for ReadOnlyCalculationResult serialization/deserialization.
    /// This provides AOT-safe serialization with type information preserved.
    /// </summary>








    // Multiple timeser/barcharts etc may have different channels, so we need to serialize them as well

    // For dynamic properties

    // For TitleWithMetadata




    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
