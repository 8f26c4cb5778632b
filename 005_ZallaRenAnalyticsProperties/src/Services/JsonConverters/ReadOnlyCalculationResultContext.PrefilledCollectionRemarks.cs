using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using BarChart = ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters;

// Source-generated metadata exists only for the types listed here, so serializing or deserializing
// any other type through this context fails at run time and needs a new JsonSerializable entry.
// Populate fills objects and collections already created by constructors instead of replacing
// them, which lets get-only properties be read, but it also means items read into a collection
// that was pre-filled are added to the defaults. Named literals let NaN and the infinities be
// written and read as JSON strings; without them, writing such a value throws. Case-insensitive
// matching applies only when reading, since names are still written in their declared case.
public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
{
}
