#nullable enable

using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	/// <summary>   Serialization context for serializing VariableBase-derived classes for analysis result. </summary>
	//Template metadata wrappers:
	// - TimeChart
	// - PieChart
	// - BarChart
	public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
	{
	}
}
