using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;

using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
  // Source generation emits metadata only for the types listed here, so every type read or written
  // through this context needs its own entry; List<T> and IEnumerable<T> of the same element are
  // separate entries for that reason. TimeChart and BarChart both declare IGraphTemplate and
  // GraphAreaBorderSide, and the generated property names come from simple type names, so the
  // TypeInfoPropertyName prefixes keep those pairs from colliding; PieChart.ISliceTemplate has no
  // twin and needs none. Unlike the settings context, numbers may not be read from quoted strings,
  // except that NaN, Infinity and -Infinity are accepted and written as the strings "NaN",
  // "Infinity" and "-Infinity", so non-finite doubles survive a round trip. Populate makes
  // deserialization fill the objects and collections a property already holds rather than
  // assigning new ones, so instances created by constructors or initializers are kept and filled.
  // Property names match regardless of case, so "title" and "Title" bind to the same member.



  public partial class ReadOnlyCalculationResultContext : System.Text.Json.Serialization.JsonSerializerContext
  {
  }
}
