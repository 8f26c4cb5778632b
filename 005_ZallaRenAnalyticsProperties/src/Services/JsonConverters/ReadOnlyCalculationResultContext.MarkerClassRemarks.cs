using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using Mri = ZallaRen.Common.Mri;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

/// <summary>
/// Source-generated JSON context for ReadOnlyCalculationResult serialization.
/// </summary>
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
    // This class is a marker class - the source generator will generate
    // the Default property with all the serialization metadata
}
