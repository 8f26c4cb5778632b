using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.RateOfChange;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.Smoothing;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;


namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

// Variables/*

//Reused with custom converters


//Presentation Settings types

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
