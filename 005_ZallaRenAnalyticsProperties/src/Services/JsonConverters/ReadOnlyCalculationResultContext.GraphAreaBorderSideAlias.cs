namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using global::System;
using global::System.Collections.Generic;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;
using global::System.Text.Json.Serialization.Metadata;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;

using AnalyticsProperties;
using Analyses.SeriesTable;

using Analyses.TimeChart;

using GraphAreaBorderSide = Analyses.BarChart.GraphAreaBorderSide;

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
