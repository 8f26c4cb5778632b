namespace ZallaRen.AnalyticsProperties.Services.JsonConverters
{
    using System.Collections.Generic;
    using System.Text.Json.Serialization;

    /// <summary>
    ///   Source generated serialization context for calculation results and presentation settings.
    /// </summary>
    public partial class ReadOnlyCalculationResultContext : JsonSerializerContext
    {
    }
}
