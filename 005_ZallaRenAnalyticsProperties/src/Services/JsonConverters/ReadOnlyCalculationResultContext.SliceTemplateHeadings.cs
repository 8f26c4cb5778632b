#pragma warning disable CS8669

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;

/// JsonSerializer Context

//TimeChart's GraphTemplate


//PieChart's SliceTemplate

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext { }

#pragma warning restore CS8669
