using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Variables;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	// Only the types listed below get generated metadata. Serializing a type through this context
	// that is not listed, or that is not reachable from a listed type, fails at runtime, so each
	// new variable or settings type must be added here.

	// Analyses

	// Analysis Variables


	// Variables


	// Series

	// Series Values

	// Series Meta Attributes


	// InternalChannel

	// Presentation Settings
	public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
	{
	}
}
