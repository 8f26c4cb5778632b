using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Variables;
using System.Collections.Generic;
using Unity;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Source-generated metadata for every type written or read through this context; a type
    // reached only through this context must be listed here, or serializing it finds no generated
    // type info. The class must stay partial so the generator can add its members.
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
