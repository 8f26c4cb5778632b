namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using ZallaRen.AnalyticsProperties.Analyses;
    using ZallaRen.AnalyticsProperties.Analyses.BarChart;
    using ZallaRen.AnalyticsProperties.Analyses.PieChart;
    using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.AnalyticsProperties.Variables;
    using ZallaRen.Common;
    using ZallaRen.Common.Enums;
    using ZallaRen.Common.Translations;

    // Source-generated metadata for every type that saved results and presentation settings may
    // contain. A type that is not listed has no metadata here, so serializing or reading it
    // through this context throws at run time rather than falling back to reflection; add a
    // JsonSerializable entry whenever a new variable or settings type can be stored.
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
