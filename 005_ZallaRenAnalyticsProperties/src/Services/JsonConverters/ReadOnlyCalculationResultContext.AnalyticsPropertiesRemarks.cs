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
using ZallaRen.Common.Collections;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Translations;

using System.Windows;

using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Source-generated metadata for every type reached when saving and loading analytics
    // properties; a type missing from this list has no generated metadata, and serializing through
    // this context fails for it.
    // Analytics Properties Models
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
