// ReSharper disable StringLiteralTypo
#region Using Directives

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

#endregion Using Directives

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

#region Type Declarations





// PieChart Property Types

// TimeChart Property Types

// PieChart & BarChart

// BarChart Property Types

// SeriesTable Property Types



// Common Property Types



// Series Table

public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}

#endregion Type Declarations
