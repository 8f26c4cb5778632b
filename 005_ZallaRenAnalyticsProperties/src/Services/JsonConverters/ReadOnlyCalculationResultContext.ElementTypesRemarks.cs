using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    // Source-generation context: every type read or written through it needs its own
    // [JsonSerializable] entry here, including element types reached only through collections,
    // because no reflection fallback is assumed. A type missing from this list fails at
    // serialization time, not at compile time.














    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
