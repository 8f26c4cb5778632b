using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	/// <summary>
	/// JSON serialization context with compile-time source generation support.
	/// </summary>
	public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
	{ }
}
