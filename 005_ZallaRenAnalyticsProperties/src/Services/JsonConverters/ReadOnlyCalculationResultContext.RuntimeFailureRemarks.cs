namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;


using System.Text.Json;
using System.Text.Json.Serialization;

// Source-generated serialization context: only types listed here (and types reachable from them)
// get generated metadata, so any new variable, settings or series type must be added here or
// serializing it through this context will fail at run time.





public partial class ReadOnlyCalculationResultContext: JsonSerializerContext;
