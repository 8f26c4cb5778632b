using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	// On the main type
	// Presentation settings
	// Additional types for Meta Attributes
	// Additional types
	public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
	{
	}
}
