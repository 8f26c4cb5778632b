namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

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
using ZallaRen.Common.Translations;

/// <summary>
/// Serialization context for ReadOnlyCalculationResult JSON serialization.
/// </summary>
/// <remarks>
/// This context handles the types that can appear in the CalculationResult graph.
/// If a new type is added to the graph and not registered here, serialization will fail.
/// </remarks>
// Core models

// Variables

// UI Elements

// Collections

// Channel internal data

// Generic collections used in JSON

// TimeChart template types

// BarChart template types (separate JSON type names)

// Metadata
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
