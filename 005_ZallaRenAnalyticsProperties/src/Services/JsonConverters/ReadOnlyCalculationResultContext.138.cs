using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
