namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Translations;
    using System.Collections.Generic;
    using System.Text.Json.Serialization;

    /// <summary>
    /// Contains source generation information used to quickly serialize instances of <see cref="ReadOnlyCalculationResult"/>.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
