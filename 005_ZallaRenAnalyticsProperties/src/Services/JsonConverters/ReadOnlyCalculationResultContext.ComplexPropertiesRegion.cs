namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

using Analyses;
using Analyses.BarChart;
using Analyses.PieChart;
using Analyses.SeriesTable;
using Analyses.TimeChart;
using System.Collections.Generic;
using System.Windows.Markup;
using ZallaRen.Common.Translations;
using Variables;
using Common;
using ZallaRen.Common;
using System.Text.Json.Serialization;

#region Types of complex properties
// Channel calculation results

// Properties
//// SeriesJsonConverter
//// SeriesCalendarJsonConverter
//// ValueLabelsJsonConverter
//// DocumentConverter.cs
//// AnalysesJsonConverter.cs
//// MultiLocalizedJsonConverter
//// MriJsonConverter
//// TimeChart
//// PieChart
//// BarChart
#endregion
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
