using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

// Ugly, but JsonSourceGenerationOptions copies/clones the list, which would make any attempt to read the cached data variables impossible, beause the copy is a different and empty list.
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
