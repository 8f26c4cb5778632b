namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

	using System.Collections.Generic;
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

	/// <summary>
	/// Source-generated JSON serializer context for Belnetor analytics types.
	/// </summary>
	public partial class ReadOnlyCalculationResultContext : JsonSerializerContext {
	}
