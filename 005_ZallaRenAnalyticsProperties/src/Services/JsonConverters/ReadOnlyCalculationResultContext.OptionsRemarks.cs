namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
	using System.Collections.Generic;
	using System.Text.Json.Serialization;
	using ZallaRen.AnalyticsProperties.Analyses;
	using ZallaRen.AnalyticsProperties.Analyses.BarChart;
	using ZallaRen.AnalyticsProperties.Analyses.PieChart;
	using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
	using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
	using ZallaRen.AnalyticsProperties.Variables;
	using ZallaRen.Common;
	using ZallaRen.Common.Translations;

	// These options apply to every type registered below, so changing one changes how all saved
	// results are read. Populate makes the reader fill objects that a property already holds, such
	// as collections created by a constructor or getter-only properties, instead of replacing
	// them; without it, getter-only collections would be left empty. Named floating-point literals
	// let "NaN", "Infinity" and "-Infinity" in quoted form round-trip through float and double
	// values, which plain JSON numbers cannot carry. Case-insensitive matching lets a stored
	// property name bind regardless of its letter case. A type has generated metadata only if it
	// is listed here, so a new variable or settings type must be added before it can be read or
	// written through this context. The TimeChart and BarChart types that share a simple name are
	// given distinct TypeInfoPropertyName values, because otherwise the generated properties on
	// this context would collide.
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
