#pragma warning disable TUD00002

using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.AnalyticsProperties.Services.JsonConverters;
using ZallaRen.AnalyticsProperties.Variables;
using ZallaRen.Common;
using ZallaRen.Common.Translations;


namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
   // Source-generated JSON context: System.Text.Json emits type metadata at compile time only for
   // the types listed below, so any type reached during serialization that is not listed here (or
   // reachable from a listed type) has no generated metadata in this context. Adding a new
   // variable or settings type means adding a JsonSerializable line for it.





   public partial class ReadOnlyCalculationResultContext : JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
   {
   }
}

#pragma warning restore TUD00002
