namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
using System.Text.Json.Serialization;

/// <summary>
/// JSON source-generation context used for high-performance serialization.
/// All ReadOnlyCalculationResult types + their dependent models
/// except WPF colors/brushes (handled by dedicated converters) are declared here.
/// </summary>
// Core serialized types
// Variables (polymorphic)
// Series types
// Attributes
// Inline-converter presentation models
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
}
