using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common.Translations;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ContentAlignmentVariable = ZallaRen.AnalyticsProperties.Analyses.ContentAlignmentVariable;
using Mri = ZallaRen.Common.Mri;
using PointInTimeVariable = ZallaRen.AnalyticsProperties.Analyses.PointInTimeVariable;
using ReadOnlyCalculationResult = ZallaRen.AnalyticsProperties.Analyses.ReadOnlyCalculationResult;
using ReadOnlyInternalChannelSettings = ZallaRen.AnalyticsProperties.Analyses.ReadOnlyInternalChannelSettings;
using SeriesJsonConverter = ZallaRen.AnalyticsProperties.Services.JsonConverters.SeriesJsonConverter;
using TimeChart = ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ValueLabelsJsonConverter = ZallaRen.AnalyticsProperties.Services.JsonConverters.ValueLabelsJsonConverter;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

#region Analysis calculation context

// Common dependent types
// Time chart
// Pie chart
// Bar chart
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext { }

#endregion
