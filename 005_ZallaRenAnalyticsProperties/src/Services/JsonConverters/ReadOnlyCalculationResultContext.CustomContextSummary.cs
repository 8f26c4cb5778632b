namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System.Collections.Generic;
    using System.Text.Json.Serialization;

    /// <summary>
    /// Custom JsonSerializerContext for serializing ReadOnlyCalculationResult types.
    /// Explicitly lists all types that need to be serialized.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
