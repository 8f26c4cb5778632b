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
using IGraphTemplate = ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate;
using IGraphTemplateBarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart.IGraphTemplate;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
#pragma warning disable CS8618
	// Source-generated metadata exists only for the types listed below, so a type serialized
	// through this context needs its own entry here, even when it only appears inside a custom
	// converter.
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
	{
	}
#pragma warning restore CS8618
}
